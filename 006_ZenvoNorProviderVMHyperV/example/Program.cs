using System;
using System.Linq;
using System.Management;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace HyperVExample
{
    /// <summary>
    /// The management server's part for the Hyper-V provider (006), and no more: it finds the module
    /// by its ModuleAttribute and loads it when its licence is held (this host holds none, as the
    /// management server stand-in answers, so it stops there). Once loaded, it reads the Hyper-V
    /// manager named on the command line from the configuration DB (set up as for 002), stands the
    /// Hyper-V host up in the WMI stand-in with the manager's account and the VMs the DB records on
    /// it (off, their guest running Windows) and the VM named, has the provider add the host (when
    /// the DB does not hold it yet), start the VM and read its power and OS status.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            OptionLicenses licences = OptionLicenses.Unknown;
            // The licences the management server holds, as its module loader reads them (its stand-in holds none); one not reached grants none.
            var server = new UniversalConnectorServerClient();
            try
            {
                licences = server.GetLicenseSummary().Option;
                server.Close();
            }
            catch (Exception e)
            {
                // Mono's channel fails with a socket error, not a communication fault, when no server listens (and has none to abort).
                Console.WriteLine("management server not reached: {0}", e.Message);
            }
            Type type = typeof(ZenvoNor.Provider.VM.HyperV.HyperVProvider).Assembly.GetTypes()
                .First(t => Attribute.IsDefined(t, typeof(ModuleAttribute)) && typeof(ProviderBase).IsAssignableFrom(t));
            var module = (ModuleAttribute)Attribute.GetCustomAttribute(type, typeof(ModuleAttribute));
            if ((licences & module.RequiredLicenses) != module.RequiredLicenses)
            {
                Console.WriteLine("module {0}: not loaded, it needs the licence {1}", module.Name, module.RequiredLicenses);
                return 2;
            }
            var provider = (ProviderBase)Activator.CreateInstance(type);
            Console.WriteLine("module {0} {1}: loaded {2}", provider.Name, provider.Version, provider.Load());
            if (args.Length < 3)
            {
                Console.WriteLine("usage: HyperVExample.exe <manager-host-name> <hyper-v-host-name> <vm-name>");
                return 1;
            }

            Manager manager, hostManager;
            PhysicalGroup datacenter;
            Machine[] vms;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                manager = transaction.GetDao<Dao.Manager>().Enumerate().FirstOrDefault(m => m.HostName == args[0] && provider.IsResponsible(m));
                hostManager = transaction.GetDao<Dao.Manager>().Enumerate(ManagerType.VMHostManager).FirstOrDefault(m => m.HostName == args[1]);
                datacenter = manager == null ? null : transaction.GetDao<Dao.PhysicalGroup>().Enumerate(manager).FirstOrDefault(g => g.Type == PhysicalGroupType.Datacenter);
                vms = hostManager == null ? new Machine[0] : transaction.GetDao<Dao.Machine>().Enumerate(hostManager).ToArray();
            }
            if (manager == null || datacenter == null)
            {
                Console.WriteLine("no Hyper-V manager {0} with a datacenter", args[0]);
                return 1;
            }

            string password = string.IsNullOrEmpty(manager.Password) ? "" : ZenvoNor.Encoding.Decode(manager.Password);
            HyperVHost host = HyperVHost.Add(args[1], args[1] + @"\" + manager.UserId, password);
            int address = 10;
            foreach (Machine vm in vms)
            {
                host.AddVirtualMachine(vm.Name, vm.Uuid, false, "Windows Server 2008 R2", "192.0.2." + address++, 2, 2048, null);
            }
            if (!vms.Any(vm => vm.Name == args[2]))
            {
                host.AddVirtualMachine(args[2], Guid.NewGuid(), false, "Windows Server 2008 R2", "192.0.2." + address, 2, 2048, null);
            }

            if (hostManager == null)
            {
                hostManager = new Manager { HostName = args[1], UserId = manager.UserId, Password = manager.Password };
                IAddVMServer add = ((IAddVMServerFactory)provider).AddVMServer(manager, hostManager, null, datacenter);
                add.Invoke();
                Console.WriteLine("{0}: add VM server {1}", args[1], add.Exception == null ? "done" : "failed: " + add.Exception.Message);
                if (add.Exception != null)
                {
                    return 1;
                }
                hostManager = add.VMServerManager;
            }
            Machine machine;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                machine = transaction.GetDao<Dao.Machine>().Enumerate(hostManager).FirstOrDefault(m => m.Name == args[2]);
            }

            IStartup startup = ((IStartupFactory)provider).Startup(manager, machine);
            startup.Invoke();
            Console.WriteLine("{0}: startup {1}", machine.Name, startup.Exception == null ? "done" : "failed: " + startup.Exception.Message);
            IGetPowerStatus power = ((IGetPowerStatusFactory)provider).GetPowerStatus(manager, machine);
            power.Invoke();
            Console.WriteLine("{0}: power {1}", machine.Name, power.Exception == null ? power.PowerStatus.ToString() : "failed: " + power.Exception.Message);
            IGetOperatingSystemStatus os = ((IGetOperatingSystemStatusFactory)provider).GetOperatingSystemStatus(manager, machine);
            os.Invoke();
            Console.WriteLine("{0}: OS {1}", machine.Name, os.Exception == null ? os.OperatingSystemStatus.ToString() : "failed: " + os.Exception.Message);
            return startup.Exception == null ? 0 : 1;
        }
    }
}
