// Part of the management-server stand-in: where a machine's backup and restore software is set (its
// host's software at that point, else its group's: TBL_ScenarioRelation), and the empty VM made for a
// group's host whose OS is installed by hand. The stand-in commands no hypervisor: the VM is made in
// pvminf on its VM server as the job's end leaves it, and the job is recorded as finished.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The software set on the host or group at the point, or null when it has none there.</summary>
        private static ScenarioSetting SettingAt(Transaction t, Guid targetId, ProfileSource source, ScenarioPoint point)
        {
            List<Scenario> software = SoftwareOf(t, targetId).Where(p => p.Key.ScenarioPoint == point).Select(p => p.Value).ToList();
            return software.Count == 0 ? null : new ScenarioSetting { ScenarioPoint = point, Source = source, SourceId = targetId, Scenarios = software };
        }

        /// <summary>For each machine, the backup or restore software (the point) of the host it is: the host's own, else its group's; null where neither has any.</summary>
        public Dictionary<Guid, ScenarioSetting> EnumerateBackupRestoreSettingByMachineIds(Guid[] machineIds, ScenarioPoint scenarioPoint)
        {
            return Read(t => (machineIds ?? new Guid[0]).Distinct().ToDictionary(id => id, id =>
            {
                ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(ReadMachine(t, id));
                return host == null ? null
                    : SettingAt(t, host.Identifier, ProfileSource.Host, scenarioPoint) ?? SettingAt(t, host.OwnerGroupId, ProfileSource.Group, scenarioPoint);
            }));
        }

        /// <summary>Makes the VM, with no image deployed, on the VM server and datastore, and has the group's hosts run it.</summary>
        public string CreateEmptyMachineToGroup(Machine vm, Guid serverGroupId, Guid machineVmsId, Guid vmfsId, Guid[] serverDefinitionIds, Guid resourcePoolId, int osNameCode, DatastoreFile[] imageFiles)
        {
            string job = null;
            Change(t =>
            {
                Machine created = CreateVM(t, vm, PickVMServer(t, machineVmsId, serverGroupId, resourcePoolId), vmfsId);
                AssignHosts(t, created, serverGroupId, serverDefinitionIds);
                job = RecordJob(t, "CreateEmptyMachineToGroup", created.Identifier, created.Name);
            });
            return job;
        }
    }
}
