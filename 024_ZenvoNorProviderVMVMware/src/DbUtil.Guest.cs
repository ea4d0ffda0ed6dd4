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
        /// The manager installed on the machine (a VM server's ESX manager, by its host name).
        /// </summary>
        public static Manager GetInstalledManager(Machine machine)
        {
            return GetVMServerManager(machine.Name);
        }
    }
}
