/*
 * Drives the VM provider's jobs for hardware changes, clones, moves, consoles, host removal, host
 * setup and summaries against VCenter, an in-memory inventory whose objects the tests read back as
 * property dictionaries. Each test builds its inventory and passes the provider that inventory's
 * Manager and Machine records. It invokes the returned operation synchronously through Run, then
 * checks both the inventory and the configuration database read back through
 * CmdbUtility.ReadStructure. Failures are expected in the operation's Exception property rather
 * than thrown, so the refusal tests also check that the inventory is unchanged. Some tests
 * register extra ESX hosts in the static VimInventory.Hosts dictionary, always under its lock.
 */
using System;
using System.Linq;
using VimApi;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's jobs that change a VM's hardware or make VMs.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareVMTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test and disposes it afterwards, so
        /// VCenter.DeleteMade runs after each test, including one that failed an assertion.
        /// </summary>
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>
        /// Invokes the operation on the calling thread and returns it as OperationBase, so a test
        /// can read Exception and NotifiedEvents once it has finished; the cast throws
        /// InvalidCastException for any IOperation that is not an OperationBase.
        /// </summary>
        private static OperationBase Run(IOperation operation)
        {
            var op = (OperationBase)operation;
            op.Invoke();
            return op;
        }

        /// <summary>
        /// Gives each named VM a known powered-off starting point: 1 vCPU, 1024 MB and a single
        /// E1000 card with key 4000 and MAC 00:50:56:00:00:01, which later assertions compare
        /// against. Tests that call new VCenter directly keep whatever state VCenter sets instead.
        /// </summary>
        private static VCenter PoweredOff(params string[] names)
        {
            var vc = new VCenter(names);
            foreach (string name in names)
            {
                // Each property is replaced as a whole, so the device array holds only this one
                // card and any device VCenter put there is dropped.
                vc.VM(name).Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                vc.VM(name).Properties["summary.config"] = new VirtualMachineConfigSummary { name = name, numCpu = 1, memorySizeMB = 1024 };
                vc.VM(name).Properties["config.hardware.device"] = new VirtualDevice[] { new VirtualE1000 { key = 4000, macAddress = "00:50:56:00:00:01" } };
            }
            return vc;
        }

        /// <summary>
        /// The VM starts with 1 vCPU, 1024 MB and one card, and the profile asks for 2 vCPUs, 2048
        /// MB and one added NIC on "VM Network", so afterwards there are two cards and the added
        /// one comes second.
        /// </summary>
        [Fact]
        public void ModifyVMChangesItsCpusMemoryAndNicsAndRecordsThem()
        {
            VCenter vc = PoweredOff("vm-1");
            var profile = new MachineProfile
            {
                CpuProfile = new ResourceAllocationBase { VirtualQuantity = 2 },
                MemoryProfile = new ResourceAllocationBase { VirtualQuantity = 2048 },
                NetworkProfiles = new[] { new NetworkProfile { Name = "VM Network", Request = ProfileRequest.Add } },
            };

            OperationBase op = Run(new VMwareProvider().ModifyVM(vc.Manager, vc.Machine("vm-1"), profile));

            Assert.Null(op.Exception);
            var config = (VirtualMachineConfigSummary)vc.VM("vm-1").Properties["summary.config"];
            Assert.Equal(2, config.numCpu);
            Assert.Equal(2048, config.memorySizeMB);
            // Filtering by VirtualEthernetCard counts NICs only; index 0 is the original E1000 and
            // index 1 is the card ModifyVM added.
            var cards = ((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]).OfType<VirtualEthernetCard>().ToArray();
            Assert.Equal(2, cards.Length);
            Assert.Equal("VM Network", cards[1].deviceInfo.summary);
            // The configuration database must mirror the change: the VM, found under any host of
            // the single datacenter, has a processor part of quantity 2 and a NIC part whose
            // Address is the new card's MAC.
            var parts = CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection
                .SelectMany(host => host.VMServerManager.VMCollection).Single(vm => vm.Model.Name == "vm-1").PartsGroup.PartsCollection.Select(p => p.Model).ToList();
            Assert.Equal(2, parts.Single(p => p.Type == PartsType.Processor).Quantity);
            Assert.Contains(parts, p => p.Type == PartsType.NIC && p.Address == cards[1].macAddress);
        }

        /// <summary>
        /// Makes two refusals on the same powered-on VM and checks each against an unchanged
        /// inventory.
        /// </summary>
        [Fact]
        public void ModifyVMRefusesAPoweredOnVMsCpusAndANicItDoesNotHave()
        {
            VCenter vc = PoweredOff("vm-1");
            // Switching the VM to poweredOn after PoweredOff is what makes the CPU change below be
            // refused.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
            var provider = new VMwareProvider();

            // Asking a running VM for 4 vCPUs must fail with VmwareSdkException and leave numCpu
            // at the 1 that PoweredOff set.
            OperationBase op = Run(provider.ModifyVM(vc.Manager, vc.Machine("vm-1"), new MachineProfile { CpuProfile = new ResourceAllocationBase { VirtualQuantity = 4 } }));
            Assert.IsType<VmwareSdkException>(op.Exception);
            Assert.Equal(1, ((VirtualMachineConfigSummary)vc.VM("vm-1").Properties["summary.config"]).numCpu);

            // The VM has only the one card that PoweredOff made, so a Remove request for IndexId 3
            // names a NIC it lacks; the test expects InvalidVMException and a device array that
            // still holds a single entry.
            op = Run(provider.ModifyVM(vc.Manager, vc.Machine("vm-1"), new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { IndexId = 3, Request = ProfileRequest.Remove } } }));
            Assert.IsType<InvalidVMException>(op.Exception);
            Assert.Single((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]);
        }

        [Fact]
        public void CopyVMClonesTheMasterOntoTheVMServerAndDatastoreAndRecordsIt()
        {
            VCenter vc = PoweredOff("vm-1");
            var copy = new Machine { Name = "vm-copy" };
            // The second host's name is derived from the VCenter's Name; its inventory object is
            // host-2, which the assertions below expect as runtime.host.
            string esx2 = "esx2-" + vc.Name;

            OperationBase op = Run(new VMwareProvider().CopyVM(vc.Manager, copy, vc.Machine("vm-1"), vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds1" }));

            Assert.Null(op.Exception);
            // Single also proves that only one VM named vm-copy was made.
            VimObject created = vc.Host.Objects.Values.Single(o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == "vm-copy");
            Assert.Equal("host-2", ((ManagedObjectReference)created.Properties["runtime.host"]).Value);
            // The path is expected as "[datastore] name/name.vmx", so for ds1 and vm-copy it is
            // "[ds1] vm-copy/vm-copy.vmx".
            Assert.Equal("[ds1] vm-copy/vm-copy.vmx", created.Properties["config.files.vmPathName"]);
            // The clone gets a uuid of its own, while its NIC keeps the source card's MAC, as the
            // next assertion expects.
            Assert.NotEqual(vc.VM("vm-1").Properties["config.uuid"], created.Properties["config.uuid"]);
            Assert.Equal("00:50:56:00:00:01", ((VirtualDevice[])created.Properties["config.hardware.device"]).OfType<VirtualEthernetCard>().Single().macAddress);
            // The new VM must be the only one recorded under the second host, carrying the
            // CloneOperation's VM identifier, the clone's config.uuid parsed as a Guid, and
            // Managed status.
            Machine recorded = CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection
                .Single(h => h.Model.Name == esx2).VMServerManager.VMCollection.Single().Model;
            Assert.Equal(((CloneOperation)op).VM.Identifier, recorded.Identifier);
            Assert.Equal(Guid.Parse((string)created.Properties["config.uuid"]), recorded.Uuid);
            Assert.Equal(ManagedStatus.Managed, recorded.ManagedStatus);
        }

        [Fact]
        public void CopyVMRefusesANameInUseAndADatastoreTheVMServerDoesNotHave()
        {
            VCenter vc = PoweredOff("vm-1", "vm-2");
            string esx2 = "esx2-" + vc.Name;
            var provider = new VMwareProvider();

            // vm-2 already exists in the inventory, so copying vm-1 under that name must fail with
            // DuplicateNameException.
            OperationBase op = Run(provider.CopyVM(vc.Manager, new Machine { Name = "vm-2" }, vc.Machine("vm-1"), vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds1" }));
            Assert.IsType<DuplicateNameException>(op.Exception);

            // A free name combined with ds9, a datastore the second host does not have, must fail
            // with OperationException.
            op = Run(provider.CopyVM(vc.Manager, new Machine { Name = "vm-3" }, vc.Machine("vm-1"), vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds9" }));
            Assert.IsType<OperationException>(op.Exception);
            // Only vm-1 and vm-2 remain, so neither refused copy left a partial VM behind.
            Assert.Equal(2, vc.Host.Objects.Values.Count(o => o.Type == "VirtualMachine"));
        }

        /// <summary>
        /// The console must point at the ESX host that runs the VM, not at the VCenter, and must
        /// use a ticket that this host issued.
        /// </summary>
        [Fact]
        public void GetConsoleInfoAnswersATicketOfTheVMsConsoleOnItsHost()
        {
            var vc = new VCenter("vm-1");
            vc.VM("vm-1").Properties["config.files.vmPathName"] = "[ds1] vm-1/vm-1.vmx";
            // The host-1 config gives the VCenter side a HostAgent product at version 6.0.0, which
            // is the version the result must report.
            vc.Host.Objects["host-1"].Properties["config"] = new HostConfigInfo { product = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            // The host's own service, which the console connects to directly, with the default account.
            var esx = new VimHost { UserName = "root", Password = "", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            // The ESX inventory is built as root folder, then ha-datacenter, then its vmFolder
            // ha-folder-vm, then VM "12", which carries the same config.uuid and vmx path as vm-1
            // in the VCenter.
            esx.Add("Folder", VimHost.RootFolder, "childEntity", new[] { VCenter.Ref("Datacenter", "ha-datacenter") });
            esx.Add("Datacenter", "ha-datacenter", "vmFolder", VCenter.Ref("Folder", "ha-folder-vm"));
            esx.Add("Folder", "ha-folder-vm", "childEntity", new[] { VCenter.Ref("VirtualMachine", "12") });
            esx.Add("VirtualMachine", "12", "name", "vm-1", "config.uuid", vc.VM("vm-1").Properties["config.uuid"], "config.files.vmPathName", "[ds1] vm-1/vm-1.vmx",
                "runtime.powerState", VirtualMachinePowerState.poweredOn);
            // VimInventory.Hosts is a static dictionary shared across tests, so writes take its
            // lock; the key "esx-" + vc.Name is the host name the result must report.
            lock (VimInventory.Hosts)
                VimInventory.Hosts["esx-" + vc.Name] = esx;

            var op = new VMwareProvider().GetConsoleInfo(vc.Manager, vc.Machine("vm-1"));
            Run(op);

            Assert.Null(((OperationBase)op).Exception);
            Assert.Equal(ConsoleType.VMware, op.ConsoleInfo.Type);
            Assert.Equal("esx-" + vc.Name, op.ConsoleInfo.HostName);
            Assert.Equal("[ds1] vm-1/vm-1.vmx", op.ConsoleInfo.Target);
            // TargetId is "12", the VM's id on the ESX host, not its id in the VCenter.
            Assert.Equal("12", op.ConsoleInfo.TargetId);
            // The account must be one of the tickets that the ESX VimHost handed out through
            // CloneTickets.
            Assert.Contains(op.ConsoleInfo.Account, esx.CloneTickets);
            Assert.Equal("6.0.0", op.ConsoleInfo.Version);
        }

        /// <summary>
        /// Both refusals must give InvalidStateException and leave ConsoleInfo null.
        /// </summary>
        [Fact]
        public void GetConsoleInfoRefusesAVMThatIsOffOrOnADisconnectedHost()
        {
            var vc = new VCenter("vm-1");
            vc.Host.Objects["host-1"].Properties["config"] = new HostConfigInfo { product = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
            var provider = new VMwareProvider();

            var op = provider.GetConsoleInfo(vc.Manager, vc.Machine("vm-1"));
            Assert.IsType<InvalidStateException>(Run(op).Exception);
            Assert.Null(op.ConsoleInfo);

            // The second case turns the VM back on, so only the disconnected host can cause this
            // refusal.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.disconnected;
            op = provider.GetConsoleInfo(vc.Manager, vc.Machine("vm-1"));
            Assert.IsType<InvalidStateException>(Run(op).Exception);
            Assert.Null(op.ConsoleInfo);
        }

        [Fact]
        public void RemoveVMServerTakesTheHostOutOfTheVCenterAndTheConfigurationDB()
        {
            var vc = new VCenter("vm-1");
            string esx2 = "esx2-" + vc.Name;
            // Maintenance mode is the precondition; the next test shows the same call failing
            // without it.
            vc.Host.Objects["host-2"].Properties["runtime.inMaintenanceMode"] = true;

            OperationBase op = Run(new VMwareProvider().RemoveVMServer(vc.Manager, vc.VMServerManager(esx2), vc.VMServer(esx2)));

            Assert.Null(op.Exception);
            // The host's object and domain-s2 are both deleted, and group-h1 no longer lists
            // domain-s2 among its children.
            Assert.False(vc.Host.Objects.ContainsKey("host-2"));
            Assert.False(vc.Host.Objects.ContainsKey("domain-s2"));
            Assert.DoesNotContain((ManagedObjectReference[])vc.Host.Objects["group-h1"].Properties["childEntity"], c => c.Value == "domain-s2");
            // The configuration database must drop the host as well.
            Assert.DoesNotContain(CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection, h => h.Model.Name == esx2);
        }

        [Fact]
        public void RemoveVMServerRefusesAHostNotInMaintenanceOrInADistributedSwitch()
        {
            var vc = new VCenter("vm-1");
            string esx2 = "esx2-" + vc.Name;
            var provider = new VMwareProvider();

            // Without maintenance mode the call fails with VmwareSdkException and host-2 stays.
            Assert.IsType<VmwareSdkException>(Run(provider.RemoveVMServer(vc.Manager, vc.VMServerManager(esx2), vc.VMServer(esx2))).Exception);
            Assert.True(vc.Host.Objects.ContainsKey("host-2"));

            vc.Host.Objects["host-2"].Properties["runtime.inMaintenanceMode"] = true;
            // Builds a distributed switch dvs-1 named dvSwitch in network folder group-n1 of
            // datacenter-1, and gives host-2 a proxy switch with the same uuid, "50 1a", so the
            // host is tied to that switch.
            vc.Host.Add("Folder", "group-n1", "childEntity", new[] { VCenter.Ref("VmwareDistributedVirtualSwitch", "dvs-1") });
            vc.Host.Objects["datacenter-1"].Properties["networkFolder"] = VCenter.Ref("Folder", "group-n1");
            vc.Host.Add("VmwareDistributedVirtualSwitch", "dvs-1", "name", "dvSwitch", "uuid", "50 1a");
            vc.Host.Objects["host-2"].Properties["config.network"] = new HostNetworkInfo { proxySwitch = new[] { new HostProxySwitch { dvsUuid = "50 1a", dvsName = "dvSwitch" } } };
            OperationBase op = Run(provider.RemoveVMServer(vc.Manager, vc.VMServerManager(esx2), vc.VMServer(esx2)));
            // The error must name the switch, and the host must remain in both the inventory and
            // the configuration database.
            Assert.IsType<OperationException>(op.Exception);
            Assert.Contains("dvSwitch", op.Exception.Message);
            Assert.True(vc.Host.Objects.ContainsKey("host-2"));
            Assert.Contains(CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection, h => h.Model.Name == esx2);
        }

        /// <summary>
        /// Moves a powered-off VM from datastore local1 on host-1 to ds1 on the second host, with
        /// both trailing flags false.
        /// </summary>
        [Fact]
        public void MoveVMRelocatesItToTheHostAndDatastoreAndRecordsItThere()
        {
            VCenter vc = PoweredOff("vm-1");
            string esx2 = "esx2-" + vc.Name;
            // datastore-0, named local1, is mounted on host-1 and holds the VM's vmx and its
            // single flat disk, so both paths start with "[local1]".
            vc.Host.Add("Datastore", "datastore-0", "name", "local1");
            vc.Host.Objects["host-1"].Properties["datastore"] = new[] { VCenter.Ref("Datastore", "datastore-0") };
            VimObject vm = vc.VM("vm-1");
            vm.Properties["datastore"] = new[] { VCenter.Ref("Datastore", "datastore-0") };
            vm.Properties["config.files.vmPathName"] = "[local1] vm-1/vm-1.vmx";
            vm.Properties["config.hardware.device"] = new VirtualDevice[] { new VirtualDisk { key = 2000, backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[local1] vm-1/vm-1.vmdk", datastore = VCenter.Ref("Datastore", "datastore-0") } } };

            OperationBase op = Run(new VMwareProvider().MoveVM(vc.Manager, vc.Machine("vm-1"), vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds1" }, false, false));

            Assert.Null(op.Exception);
            // After the move, the host, the vmx path and the disk's backing file all name the new
            // place: "[ds1] vm-1/..." replaces "[local1] vm-1/...".
            Assert.Equal("host-2", ((ManagedObjectReference)vm.Properties["runtime.host"]).Value);
            Assert.Equal("[ds1] vm-1/vm-1.vmx", vm.Properties["config.files.vmPathName"]);
            Assert.Equal("[ds1] vm-1/vm-1.vmdk", ((VirtualDeviceFileBackingInfo)((VirtualDevice[])vm.Properties["config.hardware.device"])[0].backing).fileName);
            // The configuration database must list vm-1 under the second host.
            Assert.Contains(CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection.Single(h => h.Model.Name == esx2).VMServerManager.VMCollection,
                v => v.Model.Name == "vm-1");
        }

        [Fact]
        public void MoveVMRefusesARunningVMWithoutVMotionAndADatastoreTheHostDoesNotMount()
        {
            var vc = new VCenter("vm-1");
            string esx2 = "esx2-" + vc.Name;
            var provider = new VMwareProvider();

            // The VM here keeps the power state a fresh VCenter gives it, which this test treats
            // as running; with no DiskPartition and both flags false, the move must fail with a
            // message naming vMotion.
            OperationBase op = Run(provider.MoveVM(vc.Manager, vc.Machine("vm-1"), vc.VMServerManager(esx2), vc.VMServer(esx2), null, false, false));
            Assert.IsType<OperationException>(op.Exception);
            Assert.Contains("vMotion", op.Exception.Message);

            // ds9 is not mounted on the second host, so this move also fails, and runtime.host
            // stays host-1.
            op = Run(provider.MoveVM(vc.Manager, vc.Machine("vm-1"), vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds9" }, false, false));
            Assert.IsType<OperationException>(op.Exception);
            Assert.Equal("host-1", ((ManagedObjectReference)vc.VM("vm-1").Properties["runtime.host"]).Value);
        }

        /// <summary>
        /// Runs host setup twice against a standalone ESX host that is reached directly under a
        /// random name.
        /// </summary>
        [Fact]
        public void InitializeVMServerAssignsTheProfilesLicenseToAStandaloneHostAndGoesOnWhenItIsRefused()
        {
            string name = "esx-" + Guid.NewGuid().ToString("N");
            var esx = new VimHost { UserName = "root", Password = "secret", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            // The inventory chain is root folder, ha-datacenter, its hostFolder, compute resource
            // ha-compute-res and the connected HostSystem ha-host, whose name equals the Manager's
            // HostName and the Machine's Name.
            esx.Add("Folder", VimHost.RootFolder, "childEntity", new[] { VCenter.Ref("Datacenter", "ha-datacenter") });
            esx.Add("Datacenter", "ha-datacenter", "hostFolder", VCenter.Ref("Folder", "ha-folder-host"));
            esx.Add("Folder", "ha-folder-host", "childEntity", new[] { VCenter.Ref("ComputeResource", "ha-compute-res") });
            esx.Add("ComputeResource", "ha-compute-res", "host", new[] { VCenter.Ref("HostSystem", "ha-host") });
            esx.Add("HostSystem", "ha-host", "name", name, "runtime.connectionState", HostSystemConnectionState.connected);
            lock (VimInventory.Hosts)
                VimInventory.Hosts[name] = esx;
            // The Manager's Password is stored in the form that ZenvoNor.Encoding.Encode produces,
            // for the same account the VimHost is given.
            var manager = new Manager { Type = ManagerType.StandaloneEsxManager, HostName = name, UserId = "root", Password = ZenvoNor.Encoding.Encode("secret") };
            var host = new Machine { Name = name, Type = MachineType.VmServer };
            var provider = new VMwareProvider();

            // A profile with no OrganizedDefinition carries no ProductId, so setup must finish
            // with no exception and no notified events.
            OperationBase op = Run(provider.InitializeVMServer(manager, manager, host, null, new CustomProfile()));
            Assert.Null(op.Exception);
            Assert.Empty(op.NotifiedEvents);

            // With a ProductId set, the test expects setup to still succeed and to report the
            // license outcome as a Notice event whose message mentions "license".
            var licensed = new CustomProfile { OrganizedDefinition = new OrganizedDefinition { ProductId = "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE" } };
            op = Run(provider.InitializeVMServer(manager, manager, host, null, licensed));
            Assert.Null(op.Exception);
            Assert.Contains(op.NotifiedEvents, e => e.EventType == (int)EventHistoryLevel.Notice && e.Message.Contains("license"));
        }

        /// <summary>
        /// Moves a VM from one VCenter into another, then checks that a DiffClone is refused.
        /// </summary>
        [Fact]
        public void MoveVMAcrossVcRelocatesItIntoTheOtherVCenterAndRecordsItThere()
        {
            VCenter source = PoweredOff("vm-1");
            source.VM("vm-1").Properties["config.files.vmPathName"] = "[local1] vm-1/vm-1.vmx";
            var other = new VCenter();
            other.Host.About.instanceUuid = Guid.NewGuid().ToString();
            string esx2 = "esx2-" + other.Name;
            var provider = new VMwareProvider();

            OperationBase op = Run(provider.MoveVM(source.Manager, source.Machine("vm-1"), other.Manager, other.VMServerManager(esx2), other.VMServer(esx2), new DiskPartition { Name = "ds1" }, false));

            Assert.Null(op.Exception);
            // vm-1 leaves the source inventory and appears under the same id in the target, on
            // host-2 at "[ds1] vm-1/vm-1.vmx", and is listed in group-v1's children.
            Assert.False(source.Host.Objects.ContainsKey("vm-1"));
            VimObject moved = other.VM("vm-1");
            Assert.Equal("host-2", ((ManagedObjectReference)moved.Properties["runtime.host"]).Value);
            Assert.Equal("[ds1] vm-1/vm-1.vmx", moved.Properties["config.files.vmPathName"]);
            Assert.Contains((ManagedObjectReference[])other.Host.Objects["group-v1"].Properties["childEntity"], c => c.Value == "vm-1");
            // The target's configuration database, not the source's, must list vm-1 under the
            // second host.
            Assert.Contains(CmdbUtility.ReadStructure(other.Manager).DatacenterCollection.Single().VMServerMachineCollection.Single(h => h.Model.Name == esx2).VMServerManager.VMCollection,
                v => v.Model.Name == "vm-1");

            // A second source VCenter holds vm-4, marked as DiffClone; moving it across must fail
            // with OperationException and leave it in its source.
            VCenter linked = PoweredOff("vm-4");
            Machine clone = linked.Machine("vm-4");
            clone.MachineSubType = MachineSubType.DiffClone;
            op = Run(provider.MoveVM(linked.Manager, clone, other.Manager, other.VMServerManager(esx2), other.VMServer(esx2), new DiskPartition { Name = "ds1" }, false));
            Assert.IsType<OperationException>(op.Exception);
            Assert.True(linked.Host.Objects.ContainsKey("vm-4"));
        }

        /// <summary>
        /// Reads summaries through a standalone ESX Manager for vm-1, which that host runs, and for
        /// vm-2, which it does not.
        /// </summary>
        [Fact]
        public void GetMachineSummaryReadsAVMsSummaryThroughItsEsxHost()
        {
            VCenter vc = PoweredOff("vm-1", "vm-2");
            string name = "esx-" + vc.Name;
            var esx = new VimHost { UserName = null, Password = "", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            esx.Add("Folder", VimHost.RootFolder, "childEntity", new[] { VCenter.Ref("Datacenter", "ha-datacenter") });
            esx.Add("Datacenter", "ha-datacenter", "vmFolder", VCenter.Ref("Folder", "ha-folder-vm"), "datastore", new[] { VCenter.Ref("Datastore", "ds-local") });
            esx.Add("Folder", "ha-folder-vm", "childEntity", new[] { VCenter.Ref("VirtualMachine", "1") });
            // Capacity is 100 GiB and free space 25 GiB (100L << 30 and 25L << 30 bytes), so 75
            // GiB is used and the expected Usage is 75 percent.
            esx.Add("Datastore", "ds-local", "name", "local1", "summary", new DatastoreSummary { name = "local1", capacity = 100L << 30, freeSpace = 25L << 30, accessible = true });
            // The ESX VM "1" shares vm-1's config.uuid but reports its own values: powered on, 2
            // vCPUs and 2048 MB rather than the 1 vCPU and 1024 MB that PoweredOff set in the
            // VCenter, so the assertions show the data came from the host.
            esx.Add("VirtualMachine", "1", "name", "vm-1", "config.uuid", vc.VM("vm-1").Properties["config.uuid"], "runtime.powerState", VirtualMachinePowerState.poweredOn,
                "summary.config", new VirtualMachineConfigSummary { numCpu = 2, memorySizeMB = 2048 }, "datastore", new[] { VCenter.Ref("Datastore", "ds-local") },
                "guest.net", new[] { new GuestNicInfo { ipAddress = new[] { "192.0.2.21", "fe80::1" } } });
            lock (VimInventory.Hosts)
                VimInventory.Hosts[name] = esx;
            // The Manager carries no user or password, to match the VimHost's null UserName and
            // empty Password.
            var manager = new Manager { Type = ManagerType.StandaloneEsxManager, HostName = name };
            Machine vm1 = vc.Machine("vm-1");
            Machine vm2 = vc.Machine("vm-2");

            var op = new VMwareProvider().GetMachineSummary(manager, new[] { vm1, vm2 }, MachineSummaryScope.All);
            Run(op);

            Assert.Null(((OperationBase)op).Exception);
            // Results are keyed by Machine.Identifier.
            MachineSummary summary = op.MachineSummary[vm1.Identifier];
            Assert.Equal(PowerStatus.On, summary.MachineBasic.PowerStatus);
            Assert.Equal(2, summary.VirtualCpu.VirtualQuantity);
            Assert.Equal(2048, summary.Memory.VirtualQuantity);
            // guest.net gives an IPv4 address and an IPv6 link-local address; only the IPv4 one is
            // checked.
            Assert.Contains(System.Net.IPAddress.Parse("192.0.2.21"), summary.IPAddresses);
            Assert.Equal(75f, summary.Storages.Single(s => s.Name == "local1").Usage);
            // vm-2 has no VM on the ESX host, so no entry is made for it.
            Assert.False(op.MachineSummary.ContainsKey(vm2.Identifier));
            // When asked through the VCenter's Manager instead, GetMachineSummary returns null
            // rather than an operation.
            Assert.Null(new VMwareProvider().GetMachineSummary(vc.Manager, new[] { vm1 }, MachineSummaryScope.All));
        }
    }
}
