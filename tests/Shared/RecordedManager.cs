using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM;

namespace ZenvoNor.Tests
{
    /// <summary>
    /// Deletes a VM manager that a test recorded in the configuration DB with what it holds
    /// (CmdbUtility.DeleteVMManager: its datacenters, VM servers, VMs and their parts) and what
    /// that delete leaves of its machines: their parts groups, and the software rows beside the
    /// first that it reads.
    /// </summary>
    internal static class RecordedManager
    {
        public static void Delete(Manager manager)
        {
            VMManagerStructure structure = CmdbUtility.ReadStructure(manager);
            MachineStructureBase[] machines = structure.DatacenterCollection.SelectMany(d => d.VMServerMachineCollection)
                .SelectMany(host => host.VMServerManager.VMCollection.Concat<MachineStructureBase>(new[] { host })).Concat(structure.VMCollection).ToArray();
            CmdbUtility.DeleteVMManager(manager, (level, format, args) => { });
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var groups = transaction.GetDao<ConfigurationManagement.Dao.PartsGroup>();
                var software = transaction.GetDao<ConfigurationManagement.Dao.InstalledSoftware>();
                foreach (MachineStructureBase machine in machines)
                {
                    software.Enumerate(machine.Model).ToList().ForEach(row => software.Delete(row));
                    if (machine.PartsGroup != null)
                    {
                        groups.Disconnect(machine.Model, new[] { machine.PartsGroup.Model });
                        groups.Delete(machine.PartsGroup.Model);
                    }
                }
                transaction.Commit();
            }
        }
    }
}
