using System;
using System.Linq;
using VimApi;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace VMwareExample
{
    /// <summary>
    /// The management server's part for the VMware provider (024), and no more: it loads the module
    /// found by its ModuleAttribute, reads the vCenter manager named on the command line and its VMs
    /// from the configuration DB (set up as for 002), stands the vCenter up in the VimApi stand-in
    /// from those records (each VM powered on, its guest running, unless recorded off; CPU and memory hot add enabled), and has the
    /// provider read a VM's OS status, suspend it and read the status again; or run the job named
    /// by a third argument on the VM.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Type type = typeof(ZenvoNor.Provider.VM.VMware.VMwareProvider).Assembly.GetTypes()
                .First(t => Attribute.IsDefined(t, typeof(ModuleAttribute)) && typeof(ProviderBase).IsAssignableFrom(t));
            var provider = (ProviderBase)Activator.CreateInstance(type);
            Console.WriteLine("module {0} {1}: loaded {2}", provider.Name, provider.Version, provider.Load());
            if (args.Length < 2)
            {
                Console.WriteLine("usage: VMwareExample.exe <vcenter-host-name> <vm-name> [startup|reboot|modifyvm <cpus> <memory-MB>]");
                return 1;
            }

            Manager manager;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                manager = transaction.GetDao<Dao.Manager>().Enumerate().FirstOrDefault(m => m.HostName == args[0] && provider.IsResponsible(m));
            }
            if (manager == null)
            {
                Console.WriteLine("no vCenter manager {0}", args[0]);
                return 1;
            }
            VMManagerStructure structure = CmdbUtility.ReadStructure(manager);
            var vms = structure.DatacenterCollection.SelectMany(d => d.VMServerMachineCollection)
                .Where(h => h.VMServerManager != null).SelectMany(h => h.VMServerManager.VMCollection).Select(vm => vm.Model).ToList();

            var vcenter = new VimHost { UserName = manager.UserId, Password = string.IsNullOrEmpty(manager.Password) ? "" : ZenvoNor.Encoding.Decode(manager.Password) };
            vcenter.Add("Folder", VimHost.RootFolder, "childEntity", new[] { new ManagedObjectReference { type = "Datacenter", Value = "datacenter-1" } });
            vcenter.Add("Datacenter", "datacenter-1", "vmFolder", new ManagedObjectReference { type = "Folder", Value = "group-v1" });
            vcenter.Add("Folder", "group-v1", "childEntity", vms.Select(vm => new ManagedObjectReference { type = "VirtualMachine", Value = vm.Identifier.ToString() }).ToArray());
            foreach (Machine vm in vms)
            {
                vcenter.Add("VirtualMachine", vm.Identifier.ToString(), "name", vm.Name, "config.uuid", vm.Uuid.ToString(),
                    "runtime.powerState", vm.PowerStatus == PowerStatus.Off ? VirtualMachinePowerState.poweredOff : VirtualMachinePowerState.poweredOn,
                    "guest.guestState", vm.PowerStatus == PowerStatus.Off ? "notRunning" : "running", "guest.toolsStatus", VirtualMachineToolsStatus.toolsOk,
                    "guest.ipAddress", "192.0.2." + (vms.IndexOf(vm) + 10), "config.cpuHotAddEnabled", true, "config.memoryHotAddEnabled", true);
            }
            VimInventory.Hosts[(manager.Url ?? new Uri("https://" + manager.HostName + "/sdk")).Host] = vcenter;

            Machine machine = vms.FirstOrDefault(vm => vm.Name == args[1]);
            if (machine == null)
            {
                Console.WriteLine("no VM {0} on {1}", args[1], args[0]);
                return 1;
            }
            if (args.Length > 2)
            {
                int result = RunJob(provider, manager, machine, args[2], args.Skip(3).ToArray());
                var config = vcenter.Objects[machine.Identifier.ToString()].Properties.ContainsKey("summary.config")
                    ? (VirtualMachineConfigSummary)vcenter.Objects[machine.Identifier.ToString()].Properties["summary.config"] : null;
                if (config != null)
                {
                    Console.WriteLine("{0}: {1} CPUs, {2} MB", machine.Name, config.numCpu, config.memorySizeMB);
                }
                return result;
            }
            var status = ((IGetOperatingSystemStatusFactory)provider).GetOperatingSystemStatus(manager, machine);
            status.Invoke();
            Console.WriteLine("{0}: OS {1}", machine.Name, status.Exception == null ? status.OperatingSystemStatus.ToString() : "failed: " + status.Exception.Message);

            ISuspend suspend = ((ISuspendFactory)provider).Suspend(manager, machine);
            suspend.Invoke();
            Console.WriteLine("{0}: suspend {1}", machine.Name, suspend.Exception == null ? "done" : "failed: " + suspend.Exception.Message);

            status = ((IGetOperatingSystemStatusFactory)provider).GetOperatingSystemStatus(manager, machine);
            status.Invoke();
            Console.WriteLine("{0}: OS {1}", machine.Name, status.Exception == null ? status.OperatingSystemStatus.ToString() : "failed: " + status.Exception.Message);
            return suspend.Exception == null ? 0 : 1;
        }

        /// <summary>
        /// Runs the job named on the VM, as the management server does: it asks the module for the
        /// operation, invokes it and reads its outcome.
        /// </summary>
        private static int RunJob(ProviderBase provider, Manager manager, Machine machine, string job, string[] options)
        {
            IOperation operation;
            switch (job.ToLowerInvariant())
            {
                case "startup":
                    operation = ((IStartupFactory)provider).Startup(manager, machine);
                    break;
                case "reboot":
                    operation = ((IRebootFactory)provider).Reboot(manager, machine);
                    break;
                case "modifyvm":
                    operation = ((IModifyVMFactory)provider).ModifyVM(manager, machine, new MachineProfile
                    {
                        CpuProfile = new ResourceAllocationBase { VirtualQuantity = int.Parse(options[0]) },
                        MemoryProfile = new ResourceAllocationBase { VirtualQuantity = int.Parse(options[1]) },
                    });
                    break;
                default:
                    Console.WriteLine("unknown job {0}", job);
                    return 1;
            }
            var op = (OperationBase)operation;
            op.Invoke();
            Console.WriteLine("{0}: {1} {2}", machine.Name, job, op.Exception == null ? "done" : "failed: " + op.Exception.Message);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Machine recorded = transaction.GetDao<Dao.Machine>().Read(machine.Identifier);
                Console.WriteLine("{0}: power {1}, OS {2}", machine.Name, recorded.PowerStatus, recorded.OperatingSystemStatus);
            }
            return op.Exception == null ? 0 : 1;
        }
    }
}
