using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The configuration DB reads of a machine's guest OS settings and of the VM servers' managers.
    /// </summary>
    internal static partial class DbUtil
    {
        private static T Read<T>(Func<Transaction, T> read)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                try
                {
                    return read(transaction);
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// What a job on the machine runs with, each read only when not given: its server
        /// definition, its group (and the general group it is in), its custom profile and its
        /// custom properties.
        /// </summary>
        public static void GetRunningInfo(Machine machine, ref ServerDefinition serverDefinition, ref ServerGroup serverGroup, ref ServerGroup generalGroup,
            ref CustomProfile customProfile, ref CustomPropertyUtils customProperties)
        {
            ServerDefinition definition = serverDefinition;
            CustomProfile profile = customProfile;
            List<CustomProperty> properties = null;
            Read(transaction =>
            {
                definition = definition ?? transaction.GetDao<ConfigurationManagement.Dao.ServerDefinition>().Read(machine);
                profile = profile ?? transaction.GetDao<ConfigurationManagement.Dao.CustomProfile>().ReadByTargetId(machine.Identifier)
                    ?? (definition == null ? null : transaction.GetDao<ConfigurationManagement.Dao.CustomProfile>().ReadByTargetId(definition.Identifier));
                properties = transaction.GetDao<ConfigurationManagement.Dao.CustomProperty>().Enumerate(machine.Identifier).ToList();
                return true;
            });
            serverDefinition = definition;
            customProfile = profile;
            customProperties = customProperties ?? new CustomPropertyUtils(properties);
        }

        /// <summary>
        /// The OS services of the machine (TBL_OsServiceSetting).
        /// </summary>
        public static OsServiceSetting[] GetOsServiceSettings(Machine machine)
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.OsServiceSetting>().Enumerate(machine).ToArray());
        }

        /// <summary>
        /// The accounts of the machine, with their protocols.
        /// </summary>
        public static MachineAccount[] GetMachineAccount(Machine machine)
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.MachineAccount>().Enumerate(machine).ToArray());
        }

        /// <summary>
        /// The VM server (ESX) manager of the host name; null when there is none.
        /// </summary>
        public static Manager GetVMServerManager(string hostName)
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.Manager>().Enumerate(ManagerType.Esx)
                .FirstOrDefault(m => string.Equals(m.HostName, hostName, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// The VM server (ESX) manager the VM is on.
        /// </summary>
        public static Manager FindManagerByVirtualMachine(Machine vm)
        {
            return GetVmsManager(vm);
        }

        /// <summary>
        /// The template of the VM UUID; null when there is none.
        /// </summary>
        public static Scenario FindTemplate(string uuid)
        {
            Guid id;
            if (!Guid.TryParse(uuid, out id))
            {
                return null;
            }
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.Scenario>().Enumerate().FirstOrDefault(s => s.Uuid == id));
        }

        /// <summary>
        /// Records the machine's power and OS status.
        /// </summary>
        public static void UpdateMachineStatus(Machine machine, PowerStatus powerStatus, OperatingSystemStatus osStatus)
        {
            machine.PowerStatus = powerStatus;
            machine.OperatingSystemStatus = osStatus;
            CmdbUtility.UpdateMachine(machine);
        }

        /// <summary>
        /// Records the machine's event policy status: the first given (the one of a move with the
        /// VM shut down) unless it holds the second (a move of the running VM) already.
        /// </summary>
        public static void UpdateEventPolicyStatus(Machine machine, EventPolicyStatus status, EventPolicyStatus otherwise)
        {
            if (machine.EventPolicyStatus != otherwise)
            {
                machine.EventPolicyStatus = status;
                CmdbUtility.UpdateMachine(machine);
            }
        }

        /// <summary>
        /// The datastores (disk partitions) of the VM server of the names given.
        /// </summary>
        public static List<DiskPartition> GetPartitions(Machine vmServer, params string[] names)
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.DiskPartition>().Enumerate(vmServer)
                .Where(p => names.Contains(p.Name, StringComparer.OrdinalIgnoreCase)).ToList());
        }

        /// <summary>
        /// The machine profile of the machine (its network profiles none when it has none).
        /// </summary>
        public static MachineProfile GetMachineProfile(Machine machine)
        {
            MachineProfile profile = Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.MachineProfile>().GetMachineProfile(machine)) ?? new MachineProfile();
            if (profile.NetworkProfiles == null)
            {
                profile.NetworkProfiles = new NetworkProfile[0];
            }
            return profile;
        }

        /// <summary>Whether the VM is a differential (linked) clone of another.</summary>
        public static bool IsDiffVirtualMachine(Machine vm)
        {
            return (vm.MachineSubType & (MachineSubType.DiffClone | MachineSubType.LinkedClone | MachineSubType.VmwareLinkedClone)) != 0;
        }

        /// <summary>Whether the VM is a replica that differential clones are made from.</summary>
        public static bool IsDiffCloneReplica(Machine vm)
        {
            return (vm.MachineSubType & (MachineSubType.Replica | MachineSubType.VmwareReplica)) != 0;
        }

        /// <summary>
        /// The manager installed on the machine (a VM server's ESX manager, by its host name).
        /// </summary>
        public static Manager GetInstalledManager(Machine machine)
        {
            return GetVMServerManager(machine.Name);
        }
    }
}
