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

        /// <summary>The host manager (VMHostManager) the VM is on, or null.</summary>
        public static Manager GetHostManagerByVM(Machine vm)
        {
            return Read(t => t.GetDao<Dao.Manager>().Enumerate(ManagerType.VMHostManager)
                .FirstOrDefault(m => t.GetDao<Dao.Machine>().Enumerate(m).Any(machine => machine.Identifier == vm.Identifier)));
        }

        /// <summary>The host manager that runs on the host machine, or null.</summary>
        public static Manager GetHostManagerByHost(Machine host)
        {
            return Read(t => t.GetDao<Dao.Manager>().Enumerate(ManagerType.VMHostManager).FirstOrDefault(m => m.InstalledMachineId == host.Identifier));
        }

        /// <summary>The machine the host manager runs on.</summary>
        public static Machine GetHostMachine(Manager hostManager)
        {
            return Read(t => t.GetDao<Dao.Machine>().Read(hostManager.InstalledMachineId));
        }

        /// <summary>The machines (VMs) of the host manager.</summary>
        public static List<Machine> GetMachines(Manager hostManager)
        {
            return Read(t => t.GetDao<Dao.Machine>().Enumerate(hostManager).Where(m => (m.Type & MachineType.VM) == MachineType.VM).ToList());
        }

        /// <summary>The VM of the UUID on one of the host's datacenters' hosts, or null.</summary>
        public static Machine GetVMByUuid(Manager hostManager, Guid uuid)
        {
            return GetMachines(hostManager).FirstOrDefault(m => m.Uuid == uuid);
        }

        /// <summary>The machines that have a NIC of the MAC address.</summary>
        public static List<Machine> GetMachinesByMacAddress(string mac)
        {
            return Read(t => t.GetDao<Dao.Machine>().Enumerate()
                .Where(m => t.GetDao<Dao.Parts>().Enumerate(m, PartsType.Nic).Any(p => string.Equals(p.Address, mac, StringComparison.OrdinalIgnoreCase)))
                .ToList());
        }

        /// <summary>The name of the machine's OS as the CMDB records it, or null.</summary>
        public static string GetOperationSystemName(Machine machine)
        {
            InstalledSoftware os = GetOperatingSystem(machine);
            return os == null ? null : os.Name;
        }

        private static InstalledSoftware GetOperatingSystem(Machine machine)
        {
            return Read(t => t.GetDao<Dao.InstalledSoftware>().Enumerate(machine).FirstOrDefault(s => s.Type == SoftwareType.OperatingSystem));
        }

        /// <summary>Records the OS the guest reports (its name and version).</summary>
        public static void UpdateOperationSystemInfo(Machine machine, string name, string version)
        {
            try
            {
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    Dao.InstalledSoftware dao = transaction.GetDao<Dao.InstalledSoftware>();
                    InstalledSoftware os = dao.Enumerate(machine).FirstOrDefault(s => s.Type == SoftwareType.OperatingSystem);
                    if (os == null)
                    {
                        dao.Create(new InstalledSoftware { Identifier = Guid.NewGuid(), TargetId = machine.Identifier, Type = SoftwareType.OperatingSystem, Name = name, Version = version });
                    }
                    else
                    {
                        os.Name = name;
                        os.Version = version;
                        dao.Update(os);
                    }
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                throw new CmdbOperationException(e);
            }
        }

        /// <summary>The services of the guest that its operations wait for.</summary>
        public static List<OsServiceSetting> GetOsServiceSetting(Machine machine)
        {
            return Read(t => t.GetDao<Dao.OsServiceSetting>().Enumerate(machine).ToList());
        }

        /// <summary>The guest's OS account, or null.</summary>
        public static MachineAccount GetMachineAccount(Machine machine)
        {
            return Read(t => t.GetDao<Dao.MachineAccount>().Enumerate(machine).FirstOrDefault(a => a.Type == ConnectType.IB));
        }

        /// <summary>The custom profile the VM was made with (its accounts), or null.</summary>
        public static CustomProfile GetHostAccount(Machine machine)
        {
            return Read(t => t.GetDao<Dao.CustomProfile>().ReadByTargetId(machine.Identifier));
        }

        /// <summary>Whether the VMs' MAC addresses are given from the suite's range (setting EnableMACAddressRange).</summary>
        public static bool isEnableMACAddressRange()
        {
            GeneralParameter parameter = Read(t => t.GetDao<Dao.GeneralParameter>().Read("EnableMACAddressRange"));
            return parameter != null && (parameter.Value == "1" || string.Equals(parameter.Value, "true", StringComparison.OrdinalIgnoreCase));
        }
    }
}
