/*
 * Builds in-memory VimHost inventories from configuration DB records and drives the VMware
 * provider module against them from the command line. Main loads the module, finds the manager and
 * its VMs, registers one VimHost per VM server plus the manager's own in VimInventory.Hosts, and
 * only then dispatches: events goes to WatchEvents, any other third argument to RunJob, and none
 * to a status, suspend and status sequence. RunJob and its helpers VMServer and EsxManager read
 * the configuration DB anew on each call, so they see what earlier steps recorded. Exit code 0
 * means success and 1 every failure the code catches or reports.
 */
using System;
using System.Collections.Generic;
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
    /// found by its ModuleAttribute, reads the vCenter (or standalone ESX) manager named on the command
    /// line and its VMs from the configuration DB (set up as for 002), stands the vCenter up in the
    /// VimApi stand-in from those records (its VM servers, each with the datastore datastore1, which
    /// they share, and its own service, which sees the same VMs; each VM powered on, its guest running, unless recorded off; CPU and memory hot add enabled), and has the
    /// provider read a VM's OS status, suspend it and read the status again; or run the job named
    /// by a third argument on the VM.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Returns the process exit code; exceptions other than the KeyNotFoundException caught
        /// around RunJob, such as a bad number given to modifyvm, escape and end the process.
        /// </summary>
        private static int Main(string[] args)
        {
            // Takes the first type in the provider's assembly that carries ModuleAttribute and
            // derives from ProviderBase; First throws InvalidOperationException when there is
            // none.
            Type type = typeof(ZenvoNor.Provider.VM.VMware.VMwareProvider).Assembly.GetTypes()
                .First(t => Attribute.IsDefined(t, typeof(ModuleAttribute)) && typeof(ProviderBase).IsAssignableFrom(t));
            var provider = (ProviderBase)Activator.CreateInstance(type);
            // Load runs before the argument check, so even the usage path loads the module and
            // prints its result.
            Console.WriteLine("module {0} {1}: loaded {2}", provider.Name, provider.Version, provider.Load());
            if (args.Length < 2)
            {
                Console.WriteLine("usage: VMwareExample.exe <vcenter-host-name> <vm-name> [startup|reboot|modifyvm <cpus> <memory-MB>|copyvm <new-name> <vm-server>|console|removevmserver <vm-server>|movevm <vm-server>|events|reconstructvm <replica-vm>|cloneemptyvm <new-name> <vm-server>|investigate <vm-server>|failover <vm-server>|sysprep <host-name>|migratevm <vm-server>|fullclonevm <new-name> <vm-server>|linkedclonevm <new-name> <vm-server>|createreplicavm <new-name> <vm-server>|configurenetwork <vm-server> <switch> <port-group>]");
                return 1;
            }

            Manager manager;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // The manager must match the first argument exactly and be one the provider
                // accepts through IsResponsible; the first such record wins and the transaction is
                // disposed right after reading.
                manager = transaction.GetDao<Dao.Manager>().Enumerate().FirstOrDefault(m => m.HostName == args[0] && provider.IsResponsible(m));
            }
            if (manager == null)
            {
                Console.WriteLine("no vCenter manager {0}", args[0]);
                return 1;
            }
            // The structure is read once here; the order of hosts fixes the index i behind every
            // domain-i, host-i, resgroup-i and autostart-i reference below.
            VMManagerStructure structure = CmdbUtility.ReadStructure(manager);
            var hosts = structure.DatacenterCollection.SelectMany(d => d.VMServerMachineCollection).ToList();
            // Only hosts with a VM server manager contribute VMs; the order of vms fixes each VM's
            // address and MAC below.
            var vms = hosts.Where(h => h.VMServerManager != null).SelectMany(h => h.VMServerManager.VMCollection).Select(vm => vm.Model).ToList();

            // An empty or missing stored password becomes an empty string; otherwise it is decoded
            // before being handed to the VimHost.
            var vcenter = new VimHost { UserName = manager.UserId, Password = string.IsNullOrEmpty(manager.Password) ? "" : ZenvoNor.Encoding.Decode(manager.Password) };
            // Inventory tree: the root folder holds datacenter-1, whose VM folder lists every VM
            // by its Identifier string and whose host folder lists one ComputeResource per host
            // index.
            vcenter.Add("Folder", VimHost.RootFolder, "childEntity", new[] { Ref("Datacenter", "datacenter-1") });
            vcenter.Add("Datacenter", "datacenter-1", "vmFolder", Ref("Folder", "group-v1"), "hostFolder", Ref("Folder", "group-h1"));
            vcenter.Add("Folder", "group-v1", "childEntity", vms.Select(vm => Ref("VirtualMachine", vm.Identifier.ToString())).ToArray(), "parent", Ref("Datacenter", "datacenter-1"));
            vcenter.Add("Folder", "group-h1", "childEntity", hosts.Select((h, i) => Ref("ComputeResource", "domain-" + i)).ToArray(), "parent", Ref("Datacenter", "datacenter-1"));
            // One datastore for all hosts, mounted read-write on each host index;
            // multipleHostAccess is true only with more than one host, e.g. false for a single VM
            // server.
            vcenter.Add("Datastore", "datastore-1", "name", "datastore1", "info", new DatastoreInfo { name = "datastore1" },
                "summary", new DatastoreSummary { name = "datastore1", type = "VMFS", accessible = true, multipleHostAccess = hosts.Count > 1 },
                "host", hosts.Select((h, i) => new DatastoreHostMount { key = Ref("HostSystem", "host-" + i), mountInfo = new HostMountInfo { accessMode = "readWrite", accessible = true } }).ToArray());
            vcenter.Add("Network", "network-1", "name", "VM Network");
            // The files of datastore1, which every host mounts: a VM registered on one host has its configuration file there for the others.
            var datastoreFiles = new Dictionary<string, Dictionary<string, object>>();
            foreach (var host in hosts)
            {
                // The host's position in hosts, the same index used in the host-i references from
                // the host folder, the datastore mounts and each VM's runtime.host.
                int i = hosts.IndexOf(host);
                vcenter.Add("ComputeResource", "domain-" + i, "host", new[] { Ref("HostSystem", "host-" + i) }, "resourcePool", Ref("ResourcePool", "resgroup-" + i),
                    "datastore", new[] { Ref("Datastore", "datastore-1") }, "parent", Ref("Folder", "group-h1"));
                // The same AboutInfo object is the HostSystem's product in the vCenter and the
                // About of the host's own service.
                var esxAbout = new AboutInfo { name = "VMware ESXi", fullName = "VMware ESXi 6.0.0", version = "6.0.0", build = "1", apiType = "HostAgent" };
                // inMaintenanceMode is true only when the recorded MaintenanceStatus is On; every
                // host is reported connected.
                vcenter.Add("HostSystem", "host-" + i, "name", host.Model.Name, "runtime.connectionState", HostSystemConnectionState.connected,
                    "runtime.inMaintenanceMode", host.Model.MaintenanceStatus == MaintenanceStatus.On, "config", new HostConfigInfo { product = esxAbout },
                    "capability", new HostCapability { rebootSupported = true, vmotionSupported = true, vmotionWithStorageVMotionSupported = true },
                    "datastore", new[] { Ref("Datastore", "datastore-1") }, "network", new[] { Ref("Network", "network-1") }, "parent", Ref("ComputeResource", "domain-" + i),
                    "configManager", new HostConfigManager { autoStartManager = Ref("HostAutoStartManager", "autostart-" + i) });
                vcenter.Add("HostAutoStartManager", "autostart-" + i);
                // The host's own service, with its manager's account (else root and no password) and its VMs.
                Manager esxManager = host.VMServerManager == null ? null : host.VMServerManager.Model;
                var esx = new VimHost
                {
                    UserName = esxManager == null || string.IsNullOrEmpty(esxManager.UserId) ? "root" : esxManager.UserId,
                    Password = esxManager == null || string.IsNullOrEmpty(esxManager.Password) ? "" : ZenvoNor.Encoding.Decode(esxManager.Password),
                    About = esxAbout,
                    Files = datastoreFiles,
                };
                // A host with no VM server manager gets an empty VM folder in its own service.
                var esxVms = host.VMServerManager == null ? new List<Machine>() : host.VMServerManager.VMCollection.Select(v => v.Model).ToList();
                // Each host's own service is a separate VimHost, so all of them use the same fixed
                // ha-* identifiers without clashing.
                esx.Add("Folder", VimHost.RootFolder, "childEntity", new[] { Ref("Datacenter", "ha-datacenter") });
                esx.Add("Datacenter", "ha-datacenter", "vmFolder", Ref("Folder", "ha-folder-vm"), "hostFolder", Ref("Folder", "ha-folder-host"), "parent", Ref("Folder", VimHost.RootFolder));
                esx.Add("Folder", "ha-folder-host", "childEntity", new[] { Ref("ComputeResource", "ha-compute-res") }, "parent", Ref("Datacenter", "ha-datacenter"));
                esx.Add("ComputeResource", "ha-compute-res", "host", new[] { Ref("HostSystem", "ha-host") }, "resourcePool", Ref("ResourcePool", "ha-root-pool"),
                    "datastore", new[] { Ref("Datastore", "datastore-1") }, "parent", Ref("Folder", "ha-folder-host"));
                esx.Add("ResourcePool", "ha-root-pool", "name", "Resources", "parent", Ref("ComputeResource", "ha-compute-res"));
                // Two physical NICs but only vmnic0 bound to vSwitch0, so vmnic1 is the one no
                // switch uses when configurenetwork makes a new switch.
                esx.Add("HostSystem", "ha-host", "name", host.Model.Name, "datastore", new[] { Ref("Datastore", "datastore-1") }, "parent", Ref("ComputeResource", "ha-compute-res"),
                    "runtime.connectionState", HostSystemConnectionState.connected, "network", new[] { Ref("Network", "network-1") },
                    "configManager.networkSystem", Ref("HostNetworkSystem", "networkSystem"), "config.network", new HostNetworkInfo
                    {
                        pnic = new[] { new PhysicalNic { key = "key-vim.host.PhysicalNic-vmnic0", device = "vmnic0" }, new PhysicalNic { key = "key-vim.host.PhysicalNic-vmnic1", device = "vmnic1" } },
                        vswitch = new[] { new HostVirtualSwitch { name = "vSwitch0", key = "key-vim.host.VirtualSwitch-vSwitch0", pnic = new[] { "key-vim.host.PhysicalNic-vmnic0" },
                            portgroup = new[] { "key-vim.host.PortGroup-VM Network" }, spec = new HostVirtualSwitchSpec { bridge = new HostVirtualSwitchBondBridge { nicDevice = new[] { "vmnic0" } } } } },
                        portgroup = new[] { new HostPortGroup { key = "key-vim.host.PortGroup-VM Network", vswitch = "key-vim.host.VirtualSwitch-vSwitch0", spec = new HostPortGroupSpec { name = "VM Network", vswitchName = "vSwitch0" } } },
                    });
                esx.Add("HostNetworkSystem", "networkSystem", "host", Ref("HostSystem", "ha-host"));
                esx.Add("Network", "network-1", "name", "VM Network");
                esx.Add("Datastore", "datastore-1", "name", "datastore1", "summary", new DatastoreSummary { name = "datastore1", type = "VMFS", accessible = true, multipleHostAccess = hosts.Count > 1 });
                esx.Add("Folder", "ha-folder-vm", "childEntity", esxVms.Select(v => Ref("VirtualMachine", v.Identifier.ToString())).ToArray());
                // Each VM starts with only its name, UUID and configuration path on the host's
                // service; the vCenter loop below hands it the full property set.
                foreach (Machine vm in esxVms)
                {
                    esx.Add("VirtualMachine", vm.Identifier.ToString(), "name", vm.Name, "config.uuid", vm.Uuid.ToString(),
                        "config.files.vmPathName", "[datastore1] " + vm.Name + "/" + vm.Name + ".vmx");
                }
                // Keyed by the host's recorded name; a later host of the same name would replace
                // an earlier one.
                VimInventory.Hosts[host.Model.Name] = esx;
            }
            foreach (Machine vm in vms)
            {
                // Index of the first host whose manager lists the VM; runtime.host then points to
                // host-<that index>.
                int host = hosts.FindIndex(h => h.VMServerManager != null && h.VMServerManager.VMCollection.Any(v => v.Model.Identifier == vm.Identifier));
                vcenter.Add("VirtualMachine", vm.Identifier.ToString(), "name", vm.Name, "config.uuid", vm.Uuid.ToString(),
                    "runtime.powerState", vm.PowerStatus == PowerStatus.Off ? VirtualMachinePowerState.poweredOff : VirtualMachinePowerState.poweredOn,
                    "guest.guestState", vm.PowerStatus == PowerStatus.Off ? "notRunning" : "running", "guest.toolsStatus", VirtualMachineToolsStatus.toolsOk,
                    "guest.ipAddress", "192.0.2." + (vms.IndexOf(vm) + 10), "config.cpuHotAddEnabled", true, "config.memoryHotAddEnabled", true,
                    "runtime.host", Ref("HostSystem", "host-" + host), "parent", Ref("Folder", "group-v1"),
                    "config.files.vmPathName", "[datastore1] " + vm.Name + "/" + vm.Name + ".vmx", "datastore", new[] { Ref("Datastore", "datastore-1") },
                    "config.hardware.device", new VirtualDevice[]
                    {
                        new VirtualSCSIController { key = 1000 },
                        new VirtualDisk { key = 2000, controllerKey = 1000, capacityInKB = 16 * 1024 * 1024, backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[datastore1] " + vm.Name + "/" + vm.Name + ".vmdk", datastore = Ref("Datastore", "datastore-1"), diskMode = "persistent" } },
                        new VirtualE1000 { key = 4000, macAddress = string.Format("00:50:56:00:00:{0:x2}", vms.IndexOf(vm) + 1), deviceInfo = new Description { label = "Network adapter 1", summary = "VM Network" } },
                    });
                if (host >= 0)
                {
                    // Gives the host's own service the vCenter entry's property set in place of
                    // the three properties added above, so both report the VM's power state, guest
                    // and devices.
                    VimInventory.Hosts[hosts[host].Model.Name].Objects[vm.Identifier.ToString()].Properties = vcenter.Objects[vm.Identifier.ToString()].Properties;
                }
            }
            VimInventory.Hosts[(manager.Url ?? new Uri("https://" + manager.HostName + "/sdk")).Host] = vcenter;

            // The VM is looked up by exact name among the manager's VMs only after the inventories
            // are complete.
            Machine machine = vms.FirstOrDefault(vm => vm.Name == args[1]);
            if (machine == null)
            {
                Console.WriteLine("no VM {0} on {1}", args[1], args[0]);
                return 1;
            }
            // events is handled before RunJob, so it never reaches the job switch.
            if (args.Length > 2 && args[2] == "events")
            {
                return WatchEvents(provider, manager, machine, vcenter);
            }
            if (args.Length > 2)
            {
                int result;
                try
                {
                    // Options are the arguments after the job name; RunJob receives them
                    // unchecked, so a missing option throws there.
                    result = RunJob(provider, manager, machine, args[2], args.Skip(3).ToArray());
                }
                catch (KeyNotFoundException e)
                {
                    // A VM server or VM the configuration DB does not hold under the manager: said as for the VM.
                    Console.WriteLine(e.Message);
                    return 1;
                }
                // summary.config exists only if the job set it, since Main never adds it; without
                // it no CPU and memory line is printed.
                var config = vcenter.Objects[machine.Identifier.ToString()].Properties.ContainsKey("summary.config")
                    ? (VirtualMachineConfigSummary)vcenter.Objects[machine.Identifier.ToString()].Properties["summary.config"] : null;
                if (config != null)
                {
                    Console.WriteLine("{0}: {1} CPUs, {2} MB", machine.Name, config.numCpu, config.memorySizeMB);
                }
                var properties = vcenter.Objects[machine.Identifier.ToString()].Properties;
                // Every disk's backing is cast to VirtualDiskFlatVer2BackingInfo, so a disk with
                // another backing would throw; a child disk prints as its file followed by (child
                // of <parent file>).
                string disks = string.Join(", ", ((VirtualDevice[])properties["config.hardware.device"]).OfType<VirtualDisk>()
                    .Select(d => (VirtualDiskFlatVer2BackingInfo)d.backing).Select(b => b.fileName + (b.parent == null ? "" : " (child of " + b.parent.fileName + ")")));
                // guest.hostName appears once a job customized the guest; guest.sid is printed
                // only when present, else an empty string.
                if (properties.ContainsKey("guest.hostName"))
                {
                    Console.WriteLine("{0}: guest host name {1}, domain {2}, SID {3}, disks {4}", machine.Name, properties["guest.hostName"], properties["guest.domain"],
                        properties.ContainsKey("guest.sid") ? properties["guest.sid"] : "", disks);
                }
                else if (args[2] == "reconstructvm")
                {
                    // Through its ESX host (standalone) the guest is not customized: the disks the VM was rebuilt on.
                    Console.WriteLine("{0}: disks {1}", machine.Name, disks);
                }
                return result;
            }
            // Without a job: OS status, suspend, then OS status again, each a fresh operation
            // invoked synchronously; failures are printed from the operation's Exception rather
            // than thrown.
            var status = ((IGetOperatingSystemStatusFactory)provider).GetOperatingSystemStatus(manager, machine);
            status.Invoke();
            Console.WriteLine("{0}: OS {1}", machine.Name, status.Exception == null ? status.OperatingSystemStatus.ToString() : "failed: " + status.Exception.Message);

            ISuspend suspend = ((ISuspendFactory)provider).Suspend(manager, machine);
            suspend.Invoke();
            Console.WriteLine("{0}: suspend {1}", machine.Name, suspend.Exception == null ? "done" : "failed: " + suspend.Exception.Message);

            status = ((IGetOperatingSystemStatusFactory)provider).GetOperatingSystemStatus(manager, machine);
            status.Invoke();
            Console.WriteLine("{0}: OS {1}", machine.Name, status.Exception == null ? status.OperatingSystemStatus.ToString() : "failed: " + status.Exception.Message);
            // The exit code follows only the suspend; a failed status read does not change it.
            return suspend.Exception == null ? 0 : 1;
        }

        /// <summary>The VM server of the name as the configuration DB holds it under the manager; KeyNotFoundException when it holds none.</summary>
        private static Machine VMServer(Manager manager, string name)
        {
            // Reads the structure anew on each call, so it sees hosts recorded by earlier steps;
            // the name must match exactly and the first match wins.
            return CmdbUtility.ReadStructure(manager).DatacenterCollection.SelectMany(d => d.VMServerMachineCollection).Select(h => h.Model).FirstOrDefault(h => h.Name == name)
                ?? throw new KeyNotFoundException(string.Format("no VM server {0} on {1}", name, manager.HostName));
        }

        /// <summary>The ESX manager of the VM server of the name; KeyNotFoundException when none.</summary>
        private static Manager EsxManager(string name)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // Matches an Esx-type manager whose HostName equals the VM server's name; the
                // transaction is disposed after the lookup, even when it throws.
                return transaction.GetDao<Dao.Manager>().Enumerate(ManagerType.Esx).FirstOrDefault(m => m.HostName == name)
                    ?? throw new KeyNotFoundException(string.Format("no ESX manager of the VM server {0}", name));
            }
        }

        private static ManagedObjectReference Ref(string type, string value)
        {
            return new ManagedObjectReference { type = type, Value = value };
        }

        /// <summary>
        /// The vCenter's event monitoring, which the provider's ModifyManager starts: the VM is then
        /// powered off in the vCenter, which logs its event, and the resource event the core receives
        /// of it is shown (the catalog conf/vmware/VMwareEventCatalog.xml in the ConfPath's vmware folder).
        /// </summary>
        private static int WatchEvents(ProviderBase provider, Manager manager, Machine machine, VimHost vcenter)
        {
            // The event monitoring is started by invoking ModifyManager; a failure is printed but
            // the VM is still powered off and the event logged.
            IModifyManager modify = ((IModifyManagerFactory)provider).ModifyManager(manager, false);
            modify.Invoke();
            Console.WriteLine("{0}: modifymanager {1}", manager.HostName, modify.Exception == null ? "done" : "failed: " + modify.Exception.Message);
            VimObject vm = vcenter.Objects[machine.Identifier.ToString()];
            // The power state is changed directly in the VM's properties before the event is
            // logged, so anything reading the VM after the event sees it off.
            vm.Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
            var host = (ManagedObjectReference)vm.Properties["runtime.host"];
            vcenter.LogEvent(new VmPoweredOffEvent
            {
                host = new HostEventArgument { host = host, name = (string)vcenter.Objects[host.Value].Properties["name"] },
                vm = new VmEventArgument { vm = Ref("VirtualMachine", machine.Identifier.ToString()), name = machine.Name },
            });
            // Take is a non-public static method of ResourceEventListener reached by reflection
            // and called with no instance or arguments; a null result means no event yet.
            var take = typeof(ZenvoNor.Core.ResourceEvent).Assembly.GetType("ZenvoNor.Core.ResourceEventListener")
                .GetMethod("Take", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            // Polls up to 100 times with 200 ms pauses, about 20 seconds in all, before giving up.
            for (int i = 0; i < 100; i++)
            {
                var raised = (ZenvoNor.Core.ResourceEvent)take.Invoke(null, null);
                if (raised != null)
                {
                    Console.WriteLine("resource event of {0}: {1} ({2}, {3}) about {4} ({5}): {6}", raised.ProviderId, raised.Detail.Id, raised.Category,
                        raised.Detail.Time, raised.Target.LogMessage, raised.Target.Guid, raised.Detail.Messages);
                    // The first event taken decides the result: 0 only if its target Guid is this
                    // VM's Identifier, 1 for an event about anything else.
                    return raised.Target.Guid == machine.Identifier ? 0 : 1;
                }
                System.Threading.Thread.Sleep(200);
            }
            Console.WriteLine("no resource event");
            return 1;
        }

        /// <summary>
        /// Runs the job named on the VM, as the management server does: it asks the module for the
        /// operation, invokes it and reads its outcome.
        /// </summary>
        private static int RunJob(ProviderBase provider, Manager manager, Machine machine, string job, string[] options)
        {
            IOperation operation;
            // The job name is matched case-insensitively; an unknown name prints a message and
            // returns 1 without creating an operation.
            switch (job.ToLowerInvariant())
            {
                case "startup":
                    operation = ((IStartupFactory)provider).Startup(manager, machine);
                    break;
                case "reboot":
                    operation = ((IRebootFactory)provider).Reboot(manager, machine);
                    break;
                case "modifyvm":
                    // The CPUs and memory given, with the VM's network profiles as the configuration DB holds them (none: an empty list).
                    MachineProfile recordedProfile;
                    using (Transaction transaction = Cmdb.Default.GetTransaction())
                    {
                        // The recorded profile is read in its own transaction, closed before the
                        // operation is created; only its network profiles are reused.
                        recordedProfile = transaction.GetDao<Dao.MachineProfile>().GetMachineProfile(machine);
                    }
                    operation = ((IModifyVMFactory)provider).ModifyVM(manager, machine, new MachineProfile
                    {
                        CpuProfile = new ResourceAllocationBase { VirtualQuantity = int.Parse(options[0]) },
                        MemoryProfile = new ResourceAllocationBase { VirtualQuantity = int.Parse(options[1]) },
                        NetworkProfiles = recordedProfile == null || recordedProfile.NetworkProfiles == null ? new NetworkProfile[0] : recordedProfile.NetworkProfiles,
                    });
                    break;
                case "copyvm":
                    Machine vmServer = VMServer(manager, options[1]);
                    // options[0] is the new VM's name and options[1] the target VM server;
                    // VMServer runs first, so an unknown server is reported before its ESX manager
                    // is looked up.
                    operation = ((ICopyVMFactory)provider).CopyVM(manager, new Machine { Name = options[0] }, machine, EsxManager(options[1]), vmServer, new DiskPartition { Name = "datastore1" });
                    break;
                case "movevm":
                    Machine to = VMServer(manager, options[0]);
                    // The target VM server and its ESX manager are both looked up by options[0];
                    // either missing throws KeyNotFoundException, which Main reports.
                    operation = ((IMoveVMFactory)provider).MoveVM(manager, machine, EsxManager(options[0]), to, null, false, false);
                    break;
                case "console":
                    operation = ((IGetConsoleInfoFactory)provider).GetConsoleInfo(manager, machine);
                    break;
                case "removevmserver":
                    Machine removed = VMServer(manager, options[0]);
                    // The VM server to remove is looked up before its ESX manager, so an unknown
                    // name fails with the VM server message.
                    operation = ((IRemoveVMServerFactory)provider).RemoveVMServer(manager, EsxManager(options[0]), removed);
                    break;
                case "cloneemptyvm":
                    // A new VM of the VM's hardware (empty disks, a NIC on "VM Network", its NVRAM) on that VM server's datastore datastore1.
                    Machine emptyServer = VMServer(manager, options[1]);
                    Manager emptyServerManager = EsxManager(options[1]);
                    // The new VM's Machine carries only its name; the profile gives one active NIC
                    // on VM Network, and the datastore is named datastore1.
                    operation = ((ICloneEmptyVMFactory)provider).CloneEmptyVM(manager, new Machine { Name = options[0] }, null, machine,
                        new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { Name = "VM Network", ActiveState = true } } },
                        emptyServerManager, emptyServer, new DiskPartition { Name = "datastore1" });
                    break;
                case "investigate":
                    // The VM server's investigation: its vCenter, its own service, its shared datastores written to, its alarms.
                    Machine investigated = VMServer(manager, options[0]);
                    Manager investigatedManager = EsxManager(options[0]);
                    operation = ((IInvestigateMachineFactory)provider).InvestigateMachine(manager, investigatedManager, investigated, InvestigateTargetType.All);
                    break;
                case "failover":
                    // The VM's host goes down (not responding in the vCenter, its own service silent, its manager recorded disconnected); the VM is failed over to that VM server.
                    Machine failoverServer = VMServer(manager, options[0]);
                    Manager failoverManager = EsxManager(options[0]);
                    // The vCenter VimHost is the one holding both group-v1 and the VM, which only
                    // the inventory Main built for the manager does; host services use
                    // ha-folder-vm.
                    VimHost vc = VimInventory.Hosts.Values.First(h => h.Objects.ContainsKey("group-v1") && h.Objects.ContainsKey(machine.Identifier.ToString()));
                    VimObject down = vc.Objects[((ManagedObjectReference)vc.Objects[machine.Identifier.ToString()].Properties["runtime.host"]).Value];
                    down.Properties["runtime.connectionState"] = HostSystemConnectionState.notResponding;
                    // The down host's own service is marked down for an hour; the standalone
                    // report below counts a host as up only once DownUntil has passed.
                    VimInventory.Hosts[(string)down.Properties["name"]].DownUntil = DateTime.Now.AddHours(1);
                    Manager downManager = EsxManager((string)down.Properties["name"]);
                    downManager.ConnectionStatus = ConnectionStatus.Down;
                    // The manager is recorded disconnected in the configuration DB before the
                    // failover operation is created.
                    CmdbUtility.UpdateManager(downManager, false);
                    operation = ((IFailoverVMFactory)provider).FailoverVM(manager, machine, failoverManager, failoverServer);
                    break;
                case "sysprep":
                    // The VM powered off in the vCenter, given 2 CPUs and 2048 MB, its NIC on "VM Network", its guest customized with the host name given, started and waited for.
                    VimInventory.Hosts.Values.First(h => h.Objects.ContainsKey("group-v1") && h.Objects.ContainsKey(machine.Identifier.ToString()))
                        .Objects[machine.Identifier.ToString()].Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                    operation = ((ISysprepVMFactory)provider).SysprepVM(manager, machine,
                        new CustomProfile { OsCustomSetting = new OsCustomSetting { HostName = options[0] }, OsCustomDefinition = new OsCustomDefinition { NetworkName = "WORKGROUP" } },
                        new MachineProfile
                        {
                            CpuProfile = new ResourceAllocationBase { VirtualQuantity = 2 },
                            MemoryProfile = new ResourceAllocationBase { VirtualQuantity = 2048 },
                            NetworkProfiles = new[] { new NetworkProfile { Name = "VM Network", IndexId = 0, ActiveState = true } },
                        });
                    break;
                case "migratevm":
                    // The VM suspended, registered on that VM server from its configuration file on datastore1, which the hosts share, and started there.
                    operation = ((IMigrateVMFactory)provider).MigrateVM(manager, machine, EsxManager(options[0]), VMServer(manager, options[0]), true);
                    break;
                case "fullclonevm":
                case "linkedclonevm":
                case "createreplicavm":
                    // A new VM of the name on that VM server's datastore datastore1, with a NIC on "VM Network": a copy of each disk of the VM (as
                    // its template's VM), children of the disks of its snapshot (the VM powered off and a snapshot taken), or a replica of its disks.
                    Machine cloneServer = VMServer(manager, options[1]);
                    Manager cloneServerManager = EsxManager(options[1]);
                    var cloneProfile = new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { Name = "VM Network", ActiveState = true } } };
                    if (job == "fullclonevm")
                    {
                        // The template is a new Scenario made from the VM's name and UUID with a
                        // fresh Identifier, and the VM itself is passed as the source.
                        operation = ((IFullCloneVMFactory)provider).FullCloneVM(manager, new Machine { Name = options[0] },
                            new Scenario { Identifier = Guid.NewGuid(), Name = machine.Name, ManagedName = machine.Name, Uuid = machine.Uuid }, machine, cloneProfile,
                            cloneServerManager, cloneServer, new DiskPartition { Name = "datastore1" });
                        break;
                    }
                    if (job == "createreplicavm")
                    {
                        operation = ((ICreateReplicaVMFactory)provider).CreateReplicaVM(manager, new Machine { Name = options[0] }, machine, null, cloneServerManager, cloneServer, new DiskPartition { Name = "datastore1" });
                        break;
                    }
                    // Linked clone path: the VM is powered off and a snapshot named base is taken
                    // through a logged-in VimService with the vCenter's stored credentials before
                    // the operation is created.
                    VimHost master = VimInventory.Hosts.Values.First(h => h.Objects.ContainsKey("group-v1") && h.Objects.ContainsKey(machine.Identifier.ToString()));
                    master.Objects[machine.Identifier.ToString()].Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                    var service = new VimService { Url = (manager.Url ?? new Uri("https://" + manager.HostName + "/sdk")).ToString() };
                    service.Login(master.UserName, master.Password);
                    service.CreateSnapshot_Task(Ref("VirtualMachine", machine.Identifier.ToString()), "base", "", false, false);
                    operation = ((ILinkedCloneVMFactory)provider).LinkedCloneVM(manager, new Machine { Name = options[0] }, null, machine, cloneProfile, cloneServerManager, cloneServer, new DiskPartition { Name = "datastore1" });
                    break;
                case "configurenetwork":
                    // On that VM server, the virtual switch of the name (made on a physical NIC no switch uses) and a port group of the name on it.
                    operation = ((IConfigureNetworkFactory)provider).ConfigureNetwork(manager, EsxManager(options[0]), VMServer(manager, options[0]), new NetworkDevice { Name = options[1] }, null,
                        new[] { new NetworkProfile { Name = options[2] } });
                    break;
                case "reconstructvm":
                    // The VM powered off in the vCenter, then rebuilt on the replica's disks and its guest customized (host name the VM's name).
                    var structure = CmdbUtility.ReadStructure(manager).DatacenterCollection.SelectMany(d => d.VMServerMachineCollection).Where(h => h.VMServerManager != null).ToList();
                    // The replica is found by exact name among all VMs under the manager's hosts;
                    // none throws KeyNotFoundException, which Main reports.
                    Machine replica = structure.SelectMany(h => h.VMServerManager.VMCollection).Select(v => v.Model).FirstOrDefault(v => v.Name == options[0])
                        ?? throw new KeyNotFoundException(string.Format("no VM {0} on {1}", options[0], manager.HostName));
                    VimInventory.Hosts.Values.First(h => h.Objects.ContainsKey("group-v1") && h.Objects.ContainsKey(machine.Identifier.ToString()))
                        .Objects[machine.Identifier.ToString()].Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                    // The ESX manager is that of the host listing the VM; First throws
                    // InvalidOperationException, which is not caught, when no host lists it.
                    Manager esxOfVm = structure.First(h => h.VMServerManager.VMCollection.Any(v => v.Model.Identifier == machine.Identifier)).VMServerManager.Model;
                    MachineProfile machineProfile;
                    using (Transaction transaction = Cmdb.Default.GetTransaction())
                    {
                        // Without a recorded profile an empty network profile list is used, so the
                        // rebuilt VM gets no NIC settings from the DB.
                        machineProfile = transaction.GetDao<Dao.MachineProfile>().GetMachineProfile(machine) ?? new MachineProfile { NetworkProfiles = new NetworkProfile[0] };
                    }
                    operation = ((IReconstructVMFactory)provider).ReconstructVM(manager, esxOfVm, machine, replica, machineProfile,
                        new CustomProfile { OsCustomSetting = new OsCustomSetting { HostName = machine.Name }, OsCustomDefinition = new OsCustomDefinition { NetworkName = "WORKGROUP" } },
                        new Scenario { Name = options[0], ExtendedParameters = new Dictionary<string, string> { { "VMwareCustomize", "true" } } });
                    break;
                default:
                    Console.WriteLine("unknown job {0}", job);
                    return 1;
            }
            // Every factory result is cast to OperationBase to be invoked and read; invocation is
            // synchronous and failures land in Exception.
            var op = (OperationBase)operation;
            op.Invoke();
            Console.WriteLine("{0}: {1} {2}", machine.Name, job, op.Exception == null ? "done" : "failed: " + op.Exception.Message);
            var console = op as IGetConsoleInfo;
            // Each report below prints only when the operation succeeded and only for operations
            // of the matching kind.
            if (console != null && op.Exception == null)
            {
                Console.WriteLine("{0}: console {1} on {2}:{3}, target {4} ({5}), ticket {6}, version {7}", machine.Name, console.ConsoleInfo.Type,
                    console.ConsoleInfo.HostName, console.ConsoleInfo.PortNo, console.ConsoleInfo.Target, console.ConsoleInfo.TargetId, console.ConsoleInfo.Account, console.ConsoleInfo.Version);
            }
            var clone = op as ZenvoNor.Provider.VM.VMware.CloneOperation;
            if (clone != null && op.Exception == null)
            {
                Console.WriteLine("{0}: recorded as {1}, UUID {2}", clone.VM.Name, clone.VM.Identifier, clone.VM.Uuid);
            }
            if (op is IFailoverVM && op.Exception == null)
            {
                // Where the configuration DB now records the VM after the failover, read fresh
                // rather than from the structure loaded earlier.
                VMServerMachineStructure recordedOn = CmdbUtility.ReadStructure(manager).DatacenterCollection.SelectMany(d => d.VMServerMachineCollection)
                    .First(h => h.VMServerManager != null && h.VMServerManager.VMCollection.Any(v => v.Model.Identifier == machine.Identifier));
                VimHost center = VimInventory.Hosts.Values.First(h => h.Objects.ContainsKey("group-v1") && h.Objects.ContainsKey(machine.Identifier.ToString()));
                var runsOn = (ManagedObjectReference)center.Objects[machine.Identifier.ToString()].Properties["runtime.host"];
                // A standalone failover registers the VM on the other host's own service, not in the vCenter: the hosts whose service, up, runs it.
                object runsOnName = manager.Type != ManagerType.StandaloneEsxManager ? center.Objects[runsOn.Value].Properties["name"]
                    : string.Join(", ", CmdbUtility.ReadStructure(manager).DatacenterCollection.SelectMany(d => d.VMServerMachineCollection).Select(h => h.Model.Name)
                        .Where(h => VimInventory.Hosts[h].DownUntil <= DateTime.Now && VimInventory.Hosts[h].Objects.Values.Any(o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == machine.Name
                            && o.Properties.ContainsKey("runtime.powerState") && (VirtualMachinePowerState)o.Properties["runtime.powerState"] == VirtualMachinePowerState.poweredOn)));
                Console.WriteLine("{0}: runs on {1}, recorded on {2}", machine.Name, runsOnName, recordedOn.Model.Name);
            }
            var investigation = op as IInvestigateMachine;
            if (investigation != null && op.Exception == null)
            {
                Console.WriteLine("{0}: manager {1}, OS {2}, disks {3} {4}", investigation.Machine.Name, investigation.Result.IsManagerAvailable ? "available" : "not available",
                    investigation.Result.OSStatusResult, investigation.Result.DiskResult, investigation.Result.ErrorMessage);
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    Machine recorded = transaction.GetDao<Dao.Machine>().Read(investigation.Machine.Identifier);
                    // Substring(20) drops the 20-character prefix HardwarePartsStatus., so an
                    // entry HardwarePartsStatus.Fan with value OK prints as Fan OK.
                    Console.WriteLine("{0}: {1}", investigation.Machine.Name, string.Join(", ", recorded.ExtendedParameters.Where(p => p.Key.StartsWith("HardwarePartsStatus.")).Select(p => p.Key.Substring(20) + " " + p.Value)));
                }
            }
            var network = op as ZenvoNor.Provider.VM.VMware.ConfigureNetworkBase;
            if (network != null && op.Exception == null)
            {
                // The switches are read from the configuration DB for the host of the configured
                // VM server's name, so only what the operation recorded is shown.
                Console.WriteLine("{0}: virtual switches {1}", network.Machine.Name, string.Join(", ", CmdbUtility.ReadStructure(manager).DatacenterCollection.SelectMany(d => d.VMServerMachineCollection)
                    .First(h => h.Model.Name == network.Machine.Name).VMServerManager.VirtualSwitchCollection.Select(v => v.Model.Name)));
            }
            if (op.Exception == null && (op is IMigrateVM || op is IMoveVM))
            {
                Console.WriteLine("{0}: recorded on {1}", machine.Name, CmdbUtility.ReadStructure(manager).DatacenterCollection.SelectMany(d => d.VMServerMachineCollection)
                    .First(h => h.VMServerManager != null && h.VMServerManager.VMCollection.Any(v => v.Model.Identifier == machine.Identifier)).Model.Name);
            }
            var made = op as ZenvoNor.Provider.VM.VMware.CreateFromVMScenario;
            if (made != null && op.Exception == null)
            {
                // The new VM is found by name across every registered VimHost, vCenter or host
                // service, and the first match is printed.
                VimObject vm = VimInventory.Hosts.Values.SelectMany(h => h.Objects.Values).First(o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == made.VM.Name);
                Console.WriteLine("{0}: recorded as {1} ({2}), UUID {3}, on {4}: {5}", made.VM.Name, made.VM.Identifier, made.VM.MachineSubType, made.VM.Uuid, vm.Properties["config.files.vmPathName"],
                    string.Join(", ", ((VirtualDevice[])vm.Properties["config.hardware.device"]).Select(d => d.GetType().Name + " " + (d.backing is VirtualDeviceFileBackingInfo ? ((VirtualDeviceFileBackingInfo)d.backing).fileName : d.deviceInfo == null ? "" : d.deviceInfo.summary))));
            }
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // The final read shows the power and OS status the configuration DB holds for the
                // VM after the job, whatever its outcome.
                Machine recorded = transaction.GetDao<Dao.Machine>().Read(machine.Identifier);
                Console.WriteLine("{0}: power {1}, OS {2}", machine.Name, recorded.PowerStatus, recorded.OperatingSystemStatus);
            }
            // 0 only when the operation recorded no exception; the reports above never change the
            // result.
            return op.Exception == null ? 0 : 1;
        }
    }
}
