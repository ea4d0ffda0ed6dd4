using System;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The configuration DB reads and writes the VMware operations make.
    /// </summary>
    internal static partial class DbUtil
    {
        /// <summary>
        /// The model of the given id, read through its DAO; null when there is none. A failure of
        /// the configuration DB is a CmdbOperationException.
        /// </summary>
        public static TModel FindById<TModel, TDao>(Guid id)
            where TModel : Model.ModelBase
            where TDao : ConfigurationManagement.Dao.DaoBase
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                try
                {
                    TDao dao = transaction.GetDao<TDao>();
                    return (TModel)typeof(TDao).GetMethod("Read", new Type[] { typeof(Guid) }).Invoke(dao, new object[] { id });
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// Records whether the manager answers.
        /// </summary>
        public static void UpdateManagerConnection(Model.Manager manager, ConnectionStatus status)
        {
            UpdateManagerConnection(manager, status, false);
        }

        /// <summary>
        /// Records whether the manager answers, with its account when updatePassword is set.
        /// </summary>
        public static void UpdateManagerConnection(Model.Manager manager, ConnectionStatus status, bool updatePassword)
        {
            manager.ConnectionStatus = status;
            CmdbUtility.UpdateManager(manager, updatePassword);
        }

        /// <summary>
        /// The VM server (ESX) manager the VM is on, through which the VM is operated without its
        /// vCenter; null when there is none.
        /// </summary>
        public static Model.Manager GetVmsManager(Model.Machine vm)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                try
                {
                    return System.Linq.Enumerable.FirstOrDefault(transaction.GetDao<ConfigurationManagement.Dao.RelatedManager>().Enumerate(vm), m => m.Type == ManagerType.Esx);
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// The datacenter the machine (a VM server) is in; null when none.
        /// </summary>
        public static Model.PhysicalGroup GetDatacenterByMachine(Model.Machine machine)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                try
                {
                    var machines = transaction.GetDao<ConfigurationManagement.Dao.Machine>();
                    return System.Linq.Enumerable.FirstOrDefault(transaction.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Enumerate(),
                        g => g.Type == PhysicalGroupType.DataCenter && System.Linq.Enumerable.Any(machines.Enumerate(g), m => m.Identifier == machine.Identifier));
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// Moves the VM server's machine, with what the configuration DB holds under it, from its
        /// datacenter (from) to another (to), through the vCenter that holds it.
        /// </summary>
        public static void ExchangePhysicalGroup(Model.Machine machine, Model.PhysicalGroup from, Model.PhysicalGroup to)
        {
            System.Collections.Generic.List<Model.Manager> vCenters;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var groups = transaction.GetDao<ConfigurationManagement.Dao.PhysicalGroup>();
                vCenters = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(transaction.GetDao<ConfigurationManagement.Dao.Manager>().Enumerate(ManagerType.VirtualCenter),
                    m => from != null && System.Linq.Enumerable.Any(groups.Enumerate(m), g => g.Identifier == from.Identifier)));
            }
            foreach (Model.Manager vCenter in vCenters)
            {
                VMServerMachineStructure host = System.Linq.Enumerable.FirstOrDefault(
                    System.Linq.Enumerable.SelectMany(CmdbUtility.ReadStructure(vCenter).DatacenterCollection, d => d.VMServerMachineCollection),
                    h => h.Model.Identifier == machine.Identifier);
                if (host != null)
                {
                    CmdbUtility.UpdateVMServer(machine, host, to, (level, format, args) => { });
                    return;
                }
            }
        }

        /// <summary>
        /// Relates the template to the VM server manager it now stands on, and to no other manager.
        /// </summary>
        public static void ExchangeScenarioRelatedManager(Model.Scenario scenario, Model.Manager vmServerManager)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                try
                {
                    var scenarios = transaction.GetDao<ConfigurationManagement.Dao.Scenario>();
                    foreach (Model.Manager manager in new System.Collections.Generic.List<Model.Manager>(transaction.GetDao<ConfigurationManagement.Dao.Manager>().Enumerate()))
                    {
                        if (manager.Identifier != vmServerManager.Identifier
                            && System.Linq.Enumerable.Any(scenarios.Enumerate(manager), s => s.Identifier == scenario.Identifier))
                        {
                            scenarios.Disconnect(manager, new[] { scenario });
                        }
                    }
                    scenarios.Connect(vmServerManager, new[] { scenario });
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// The management server's environment setting of the key (TBL_GeneralParameter), else the
        /// default.
        /// </summary>
        public static string GetEnvironmentValiable(string key, string defaultValue)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                try
                {
                    Model.GeneralParameter parameter = transaction.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Read(key);
                    return parameter == null || parameter.Value == null ? defaultValue : parameter.Value;
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }
    }
}
