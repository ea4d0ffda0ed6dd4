using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// What the Hyper-V operations read from the configuration DB: a VM manager's datacenters,
    /// their host machines and the host managers that run on them. A CMDB failure is raised as
    /// CmdbOperationException.
    /// </summary>
    internal static class DaoUtility
    {
        private static T Read<T>(Func<Transaction, T> read)
        {
            try
            {
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return read(transaction);
                }
            }
            catch (OperationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CmdbOperationException(e);
            }
        }

        public static TModel FindById<TModel, TDao>(Guid id)
            where TModel : ModelBase, new()
            where TDao : Dao.TableDaoBase<TModel>
        {
            return Read(t => t.GetDao<TDao>().Read(id));
        }

        public static List<Manager> GetManagers(ManagerType type)
        {
            return Read(t => t.GetDao<Dao.Manager>().Enumerate(type).ToList());
        }

        public static List<PhysicalGroup> GetDatacenters(Manager vmManager)
        {
            return Read(t => t.GetDao<Dao.PhysicalGroup>().Enumerate(vmManager)
                .Where(g => g.Type == PhysicalGroupType.Datacenter).ToList());
        }

        public static Machine GetVMByUuid(Guid uuid)
        {
            return Read(t => t.GetDao<Dao.Machine>().Enumerate().FirstOrDefault(m => m.Uuid == uuid));
        }

        /// <summary>The host managers of the VM manager's datacenters.</summary>
        public static List<Manager> GetHostManagers(Manager vmManager)
        {
            return Read(t => t.GetDao<Dao.PhysicalGroup>().Enumerate(vmManager)
                .SelectMany(datacenter => HostManagers(t, datacenter)).ToList());
        }

        /// <summary>The host managers of the datacenter's host machines.</summary>
        public static List<Manager> GetHostManagers(PhysicalGroup datacenter)
        {
            return Read(t => HostManagers(t, datacenter));
        }

        private static List<Manager> HostManagers(Transaction t, PhysicalGroup datacenter)
        {
            List<Guid> hosts = t.GetDao<Dao.Machine>().Enumerate(datacenter).Select(m => m.Identifier).ToList();
            return t.GetDao<Dao.Manager>().Enumerate(ManagerType.VMHostManager)
                .Where(m => hosts.Contains(m.InstalledMachineId)).ToList();
        }
    }
}
