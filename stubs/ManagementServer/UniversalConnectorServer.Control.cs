// Part of the management-server stand-in: the machines' power control and the collects. It commands
// no machine: a job is accepted when its targets exist and their state allows it, recorded as finished
// in the job history, and what its end leaves is written to pvminf (a machine's power and OS status).
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>Records one job over the targets (the target's id when there is one, their names).</summary>
        private static string RecordJob(Transaction t, string job, IList<Guid> targetIds, IEnumerable<string> names)
        {
            return RecordJob(t, job, targetIds.Count == 1 ? targetIds[0] : Guid.Empty, string.Join(", ", names.ToArray()));
        }

        /// <summary>
        /// The power job over the machines: each must exist and be in a power state the job
        /// starts from (none given: any); at its end each is in the power and OS state given (null: unchanged).
        /// </summary>
        private static string PowerJob(string job, Guid[] machineIds, PowerStatus[] from, PowerStatus? power, OperatingSystemStatus? os)
        {
            string number = null;
            Change(t =>
            {
                List<Machine> machines = (machineIds ?? new Guid[0]).Select(id => ReadMachine(t, id)).ToList();
                if (machines.Count == 0)
                {
                    throw new FaultException<ArgumentException>(new ArgumentException("No machine is given."), "No machine is given.");
                }
                Machine refused = machines.FirstOrDefault(m => from != null && !from.Contains(m.PowerStatus));
                if (refused != null)
                {
                    string message = string.Format("The machine {0} is {1}: {2} does not start from that state.", refused.Name, refused.PowerStatus, job);
                    throw new FaultException<ExecuteException>(new ExecuteException { Message = message }, message);
                }
                foreach (Machine machine in machines)
                {
                    machine.PowerStatus = power ?? machine.PowerStatus;
                    machine.OperatingSystemStatus = os ?? machine.OperatingSystemStatus;
                    t.GetDao<Dao.Machine>().Update(machine);
                }
                number = RecordJob(t, job, machines.Select(m => m.Identifier).ToList(), machines.Select(m => m.Name));
            });
            return number;
        }

        private static readonly PowerStatus[] Running = { PowerStatus.On };
        private static readonly PowerStatus[] Stopped = { PowerStatus.Off, PowerStatus.Suspend, PowerStatus.Unknown };

        public string StartupMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("StartupMachine", machineIdentifierList, Stopped, PowerStatus.On, OperatingSystemStatus.On);
        }

        public string StartupMachineWithInfo(Guid[] machineIdentifierList, Dictionary<string, int> info)
        {
            return StartupMachine(machineIdentifierList);
        }

        public string PowerOnMachine(Guid[] machineIds)
        {
            return PowerJob("PowerOnMachine", machineIds, Stopped, PowerStatus.On, OperatingSystemStatus.On);
        }

        public string ShutdownMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("ShutdownMachine", machineIdentifierList, Running, PowerStatus.Off, OperatingSystemStatus.Off);
        }

        public string AcpiShutdownMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("AcpiShutdownMachine", machineIdentifierList, Running, PowerStatus.Off, OperatingSystemStatus.Off);
        }

        public string PowerOffMachine(Guid[] machineIds)
        {
            return PowerJob("PowerOffMachine", machineIds, null, PowerStatus.Off, OperatingSystemStatus.Off);
        }

        public string RebootMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("RebootMachine", machineIdentifierList, Running, PowerStatus.On, OperatingSystemStatus.On);
        }

        public string RebootMachineWithInfo(Guid[] machineIdentifierList, Dictionary<string, int> info)
        {
            return RebootMachine(machineIdentifierList);
        }

        public string ResetMachine(Guid[] machineIds)
        {
            return PowerJob("ResetMachine", machineIds, Running, PowerStatus.On, OperatingSystemStatus.On);
        }

        public string ForceResetMachine(Guid[] machineIds)
        {
            return PowerJob("ForceResetMachine", machineIds, null, PowerStatus.On, OperatingSystemStatus.On);
        }

        public string PowerCycleMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("PowerCycleMachine", machineIdentifierList, null, PowerStatus.On, OperatingSystemStatus.On);
        }

        public string SuspendMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("SuspendMachine", machineIdentifierList, Running, PowerStatus.Suspend, null);
        }

        /// <summary>A memory dump leaves the machine as it is.</summary>
        public string DumpMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("DumpMachine", machineIdentifierList, Running, null, null);
        }

        public string LedTurnOnMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("LedTurnOnMachine", machineIdentifierList, null, null, null);
        }

        public string LedTurnOffMachine(Guid[] machineIdentifierList)
        {
            return PowerJob("LedTurnOffMachine", machineIdentifierList, null, null, null);
        }

        /// <summary>Backs the machines' disks up (a job); the backup images are kept by the deployment manager, not in pvminf.</summary>
        public string BackupMachine(Guid[] machineIds, Dictionary<string, int> info)
        {
            return PowerJob("BackupMachine", machineIds, null, null, null);
        }

        public string BackupMachineWithDescription(Guid[] machineIds, Dictionary<string, int> info, Dictionary<string, string> backupInfo)
        {
            return BackupMachine(machineIds, info);
        }

        /// <summary>Restores the machines' disks from their backup (a job); they are off at its end.</summary>
        public string RestoreMachine(Guid[] machineIds, Dictionary<string, int> info)
        {
            return PowerJob("RestoreMachine", machineIds, null, PowerStatus.Off, OperatingSystemStatus.Off);
        }

        /// <summary>Changes the running machines' configuration (a job).</summary>
        public string ModifyRunningMachine(Guid[] machineIds, ModifyMachineType modifyType, Dictionary<string, int> info)
        {
            return PowerJob("ModifyRunningMachine " + modifyType, machineIds, null, null, null);
        }

        /// <summary>Gives the machines the machine profile (a job): it becomes each machine's own profile, with its parts, and sets their processors and memory.</summary>
        public string ChangeMachineConfiguration(Guid[] machineIds, MachineProfile machineProfile)
        {
            string number = PowerJob("ChangeMachineConfiguration", machineIds, null, null, null);
            Change(t =>
            {
                StorageProfile[] sent = machineProfile.StorageProfiles ?? new StorageProfile[0];
                foreach (Guid id in machineIds)
                {
                    // The request changes what it marks in the VM's kept profile; the parts it does not send or mark stay as they were
                    // (ssc sends only what changes).
                    MachineProfile profile = WithParts(t.GetDao<Dao.MachineProfile>().ReadByTargetId(id)) ?? new MachineProfile();
                    // A disk modified is one of its own disk partitions, resized and retyped.
                    foreach (DiskPartition partition in PartitionsOf(t, id).Where(p => (p.Type & DiskType.DataStore) != DiskType.DataStore))
                    {
                        StorageProfile modified = sent.FirstOrDefault(d => d.Request == ProfileRequest.Modify && d.DiskPartitionId == partition.Identifier);
                        if (modified != null)
                        {
                            partition.Size = modified.Size;
                            partition.Type = PartitionType(modified);
                            t.GetDao<Dao.DiskPartition>().Update(partition);
                        }
                    }
                    // Its cost, modified, is the machine's capacity (where the readers of a VM's cost find it).
                    ComputerSystemProfile system = machineProfile.ComputerSystemProfile;
                    if (system != null && system.Request == ProfileRequest.Modify)
                    {
                        Machine machine = ReadMachine(t, id);
                        machine.Capacity = system.Cost;
                        t.GetDao<Dao.Machine>().Update(machine);
                        if (profile.ComputerSystemProfile != null && !string.IsNullOrEmpty(system.Name))
                        {
                            profile.ComputerSystemProfile.Name = system.Name;
                        }
                    }
                    profile.ComputerSystemProfile = profile.ComputerSystemProfile ?? system;
                    // A cost not modified stays the machine's (027's reconfigure sends 0).
                    if (profile.ComputerSystemProfile != null)
                    {
                        profile.ComputerSystemProfile.Cost = ReadMachine(t, id).Capacity;
                    }
                    profile.CpuProfile = machineProfile.CpuProfile ?? profile.CpuProfile;
                    profile.MemoryProfile = machineProfile.MemoryProfile ?? profile.MemoryProfile;
                    profile.NetworkProfiles = machineProfile.NetworkProfiles ?? profile.NetworkProfiles;
                    profile.CustomSettingProfile = machineProfile.CustomSettingProfile ?? profile.CustomSettingProfile;
                    if (sent.Length > 0)
                    {
                        profile.StorageProfiles = ChangeDisks(t, id, profile.StorageProfiles, sent);
                    }
                    SetDeviceSlots(ReadMachine(t, id), profile);
                    SetProfile<MachineProfile, Dao.MachineProfile>(t, id, KeepParts(profile));
                    SetConfigurationParts(t, ReadMachine(t, id), machineProfile);
                }
            });
            return number;
        }

        /// <summary>
        /// The VM's disks (those its profile keeps, else those the request names as the client read them) as the request marks them:
        /// one added becomes one of its own disks (a disk partition, as an imported VM's are), one modified takes the place of its own
        /// (the same disk partition, else the same slot), one deleted goes with its disk partition and one disconnected leaves the
        /// machine, its disk partition kept (its file stays); neither is then one of its disks (nor is a drive removed).
        /// </summary>
        private static StorageProfile[] ChangeDisks(Transaction t, Guid id, StorageProfile[] kept, StorageProfile[] sent)
        {
            List<StorageProfile> disks = (kept ?? sent.Where(d => d.Request != ProfileRequest.Add)).ToList();
            foreach (StorageProfile marked in sent.Where(d => d.Request != ProfileRequest.None))
            {
                // A copy each machine's own (the request's marks stay for the next).
                StorageProfile disk = new StorageProfile();
                disk.Copy(marked);
                int index = disks.FindIndex(k => disk.DiskPartitionId != Guid.Empty ? k.DiskPartitionId == disk.DiskPartitionId
                    : k.ControllerType == disk.ControllerType && k.BusNumber == disk.BusNumber && k.Position == disk.Position);
                if (disk.Request == ProfileRequest.Add)
                {
                    if (disk.Type != StorageType.OpticalDrive)
                    {
                        OwnDisk(t, id, disk);
                    }
                    disks.Add(disk);
                }
                else if (disk.Request == ProfileRequest.Modify && index >= 0)
                {
                    disks[index] = disk;
                }
                else if (disk.Request == ProfileRequest.Remove || disk.Request == ProfileRequest.Disconnect)
                {
                    if (index >= 0)
                    {
                        disks.RemoveAt(index);
                    }
                    if (disk.DiskPartitionId != Guid.Empty)
                    {
                        SetRelation(t, "DiskPartition", disk.DiskPartitionId, id, false);
                        if (disk.Request == ProfileRequest.Remove)
                        {
                            t.GetDao<Dao.DiskPartition>().Delete(disk.DiskPartitionId);
                        }
                    }
                }
                disk.Request = ProfileRequest.None;
            }
            return disks.ToArray();
        }

        public string ChangeMachineConfigurationWithInfo(Guid[] machineIds, MachineProfile machineProfile, Dictionary<string, int> info)
        {
            return ChangeMachineConfiguration(machineIds, machineProfile);
        }

        /// <summary>Collects the machines' information again (their registration stays as pvminf holds it).</summary>
        public string RefreshMachine(Guid[] machineIdentifierList, CollectTargetMap collectTargetRequest, CollectPriority priority, bool isSync)
        {
            return PowerJob("RefreshMachine", machineIdentifierList, null, null, null);
        }

        /// <summary>Collects from every registered manager.</summary>
        public string CollectAll()
        {
            string number = null;
            Change(t =>
            {
                List<Manager> managers = t.GetDao<Dao.Manager>().Enumerate().ToList();
                number = RecordJob(t, "CollectAll", managers.Select(m => m.Identifier).ToList(), managers.Select(m => m.HostName ?? Convert.ToString(m.IpAddress)));
            });
            return number;
        }

        public string CollectManager(Guid[] managerIdentifierList)
        {
            string number = null;
            Change(t =>
            {
                List<Manager> managers = new List<Manager>();
                foreach (Guid id in managerIdentifierList ?? new Guid[0])
                {
                    Manager manager = t.GetDao<Dao.Manager>().Read(id);
                    if (manager == null)
                    {
                        throw NotFound("Manager", id);
                    }
                    managers.Add(manager);
                }
                number = RecordJob(t, "CollectManager", managers.Select(m => m.Identifier).ToList(), managers.Select(m => m.HostName ?? Convert.ToString(m.IpAddress)));
            });
            return number;
        }

        /// <summary>Collects the nodes of the views (groups, managers, machines) given.</summary>
        public string CollectResource(TreeNodeItem[] treeNodeitemList)
        {
            string number = null;
            Change(t =>
            {
                List<TreeNodeItem> items = (treeNodeitemList ?? new TreeNodeItem[0]).Where(i => i != null).ToList();
                number = RecordJob(t, "CollectResource", items.Select(i => i.Guid).ToList(), items.Select(i => i.Name));
            });
            return number;
        }

        public string CollectGroup(TreeNodeItem[] treeNodeitemList, CollectTargetMap collectTargetRequest, CollectPriority priority)
        {
            return CollectResource(treeNodeitemList);
        }

        /// <summary>
        /// Collects the management server's own information: the stand-in is the management server, so it records itself
        /// among the management servers (its machine's name, the address the caller reached it at) and the job in the job history.
        /// </summary>
        public void CollectManagementServerInformation()
        {
            Uri address = OperationContext.Current != null ? OperationContext.Current.IncomingMessageHeaders.To : new Uri(System.Configuration.ConfigurationManager.AppSettings["HttpAddress"]);
            Change(t =>
            {
                SetSetting(t, ManagementServerKey + Environment.MachineName, address.ToString());
                RecordJob(t, "CollectManagementServerInformation", Guid.Empty, Environment.MachineName);
            });
        }
    }
}
