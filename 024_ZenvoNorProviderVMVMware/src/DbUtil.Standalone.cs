using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The configuration DB reads of the managers of a VM on a standalone ESX host.
    /// </summary>
    internal static partial class DbUtil
    {
        /// <summary>
        /// The machine's managers of the kind: VmServer, Vms and Esx its VM server's (ESX) managers,
        /// Vm its VM managers (vCenter or standalone ESX manager).
        /// </summary>
        public static List<Manager> GetManagers(Machine machine, ManagerType type)
        {
            List<Manager> managers = Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.RelatedManager>().Enumerate(machine).ToList());
            switch (type)
            {
                case ManagerType.VmServer:
                case ManagerType.Vms:
                    return managers.Where(m => m.Type == ManagerType.Esx).ToList();
                case ManagerType.Vm:
                    return managers.Where(m => m.Type == ManagerType.VirtualCenter || m.Type == ManagerType.StandaloneEsxManager).ToList();
                default:
                    return managers.Where(m => m.Type == type).ToList();
            }
        }

        /// <summary>Whether the VM is recorded as a replica.</summary>
        public static bool IsReplicaVirtualMachine(Machine vm)
        {
            Machine recorded = ReadMachine(vm.Identifier);
            return recorded != null && IsDiffCloneReplica(recorded);
        }

        /// <summary>The VMs recorded as replicas.</summary>
        public static List<Machine> FindReplicas()
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.Machine>().Enumerate()
                .Where(m => (m.Type & MachineType.VM) == MachineType.VM && IsDiffCloneReplica(m)).ToList());
        }

        /// <summary>The machine of the id; null when there is none.</summary>
        public static Machine ReadMachine(System.Guid id)
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.Machine>().Read(id));
        }
    }
}
