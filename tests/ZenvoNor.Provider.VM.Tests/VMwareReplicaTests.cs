/*
 * Tests the VMware provider's clone, replica and copy operations on standalone hosts built by
 * StandaloneHosts. Each test starts from a powered-off master made by PoweredOff on host index 0.
 * Each operation comes from VMwareProvider, is run through Run, and is judged by its Exception
 * property and by the VM objects, disk backings and recorded Machine entries it leaves behind. New
 * VM names carry the per-run Id suffix, so they never collide with VMs that earlier runs recorded.
 * Dispose calls VCenter.DeleteMade once per test, because xUnit creates and disposes a fresh
 * instance for every fact.
 */
using System;
using System.Linq;
using VimApi;
using Xunit;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's clones of a standalone ESX host: full and differential clones,
    /// replicas and their copies.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareReplicaTests : IDisposable
    {
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>
        /// Operations report failure through their Exception property instead of throwing from
        /// Invoke, as the refusal tests show, so callers assert on the returned op. The cast throws
        /// InvalidCastException for an IOperation that is not an OperationBase.
        /// </summary>
        private static OperationBase Run(IOperation operation)
        {
            var op = (OperationBase)operation;
            op.Invoke();
            return op;
        }

        /// <summary>What makes the new VMs' names this run's own (the configuration DB refuses a name any VM has).</summary>
        private static readonly string Id = System.Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// The target partition for every new VM. Its name matches the "[shared1]" datastore prefix
        /// of the masters' disk files, which is why every expected path below starts with
        /// "[shared1]".
        /// </summary>
        private static readonly DiskPartition Shared = new DiskPartition { Name = "shared1" };

        /// <summary>
        /// One active NIC profile at index 0, on the network that the masters' E1000 summary names.
        /// </summary>
        private static readonly MachineProfile OnVMNetwork = new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { Name = "VM Network", IndexId = 0, ActiveState = true } } };

        /// <summary>Standalone hosts whose VMs are powered off, each with a disk and a NIC.</summary>
        private static StandaloneHosts PoweredOff(params string[] names)
        {
            var hosts = new StandaloneHosts(names);
            foreach (string name in names)
            {
                // Every master sits on host 0, so an operation aimed at VMServer(1) has to cross
                // hosts.
                VimObject vm = hosts.VM(0, name);
                vm.Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                vm.Properties["summary.config"] = new VirtualMachineConfigSummary { name = name, numCpu = 2, memorySizeMB = 2048 };
                // The disk's controllerKey 1000 points at the SCSI controller's key. Its backing
                // file follows "[shared1] name/name.vmdk", e.g. "[shared1]
                // master-1/master-1.vmdk", which is the exact string the asserts compare against.
                vm.Properties["config.hardware.device"] = new VirtualDevice[]
                {
                    new VirtualSCSIController { key = 1000 },
                    new VirtualDisk { key = 2000, controllerKey = 1000, capacityInKB = 1024, backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[shared1] " + name + "/" + name + ".vmdk", datastore = VCenter.Ref("Datastore", "ds-shared"), diskMode = "persistent" } },
                    new VirtualE1000 { key = 4000, macAddress = "00:50:56:00:00:01", deviceInfo = new Description { summary = "VM Network" } },
                };
            }
            return hosts;
        }

        /// <summary>
        /// Takes a snapshot named "base", without memory and without quiescing, through host 0's
        /// own SDK endpoint. Callers set the power state first, because the state at snapshot time
        /// is what the refusal tests vary.
        /// </summary>
        private static void Snapshot(StandaloneHosts hosts, string vm)
        {
            var service = new VimService { Url = "https://" + hosts.HostName(0) + "/sdk" };
            service.Login("root", "");
            service.CreateSnapshot_Task(VCenter.Ref("VirtualMachine", vm), "base", "", false, false);
        }

        /// <summary>
        /// Returns the flat backing of the VM's one disk. Single throws when the VM has no disk or
        /// several, and the cast throws for any other backing kind.
        /// </summary>
        private static VirtualDiskFlatVer2BackingInfo Disk(VimObject vm)
        {
            return (VirtualDiskFlatVer2BackingInfo)((VirtualDevice[])vm.Properties["config.hardware.device"]).OfType<VirtualDisk>().Single().backing;
        }

        [Fact]
        public void LinkedCloneVMMakesAVMOnChildrenOfTheMastersSnapshotDisksAndRecordsIt()
        {
            StandaloneHosts hosts = PoweredOff("master-1");
            Snapshot(hosts, "master-1");

            // The linked clone is made on host 0, beside its master.
            OperationBase op = Run(new VMwareProvider().LinkedCloneVM(hosts.Manager, new Machine { Name = "clone-1" + Id }, null, hosts.Machine("master-1"), OnVMNetwork, hosts.VMServerManager(0), hosts.VMServer(0), Shared));

            Assert.Null(op.Exception);
            VirtualDiskFlatVer2BackingInfo disk = Disk(hosts.VM(0, "clone-1" + Id));
            Assert.Equal("[shared1] clone-1" + Id + "/clone-1" + Id + ".vmdk", disk.fileName);
            // The clone's disk is a child whose parent is the master's disk file, and the master
            // keeps its own file unchanged.
            Assert.Equal("[shared1] master-1/master-1.vmdk", disk.parent.fileName);
            Assert.Equal("[shared1] master-1/master-1.vmdk", Disk(hosts.VM(0, "master-1")).fileName);
            Assert.Equal(MachineSubType.VmwareLinkedClone, hosts.Machine("clone-1" + Id).MachineSubType);
        }

        [Fact]
        public void LinkedCloneVMRefusesAMasterWithoutASnapshotOrWithOneTakenRunning()
        {
            StandaloneHosts hosts = PoweredOff("master-1");
            var provider = new VMwareProvider();

            // No snapshot exists yet, so this first attempt is refused.
            OperationBase op = Run(provider.LinkedCloneVM(hosts.Manager, new Machine { Name = "clone-2" + Id }, null, hosts.Machine("master-1"), OnVMNetwork, hosts.VMServerManager(0), hosts.VMServer(0), Shared));
            Assert.IsType<OperationException>(op.Exception);

            // Powering the master on before snapshotting makes the snapshot one taken running,
            // which is refused too. Neither attempt leaves a clone VM on host 0.
            hosts.VM(0, "master-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
            Snapshot(hosts, "master-1");
            op = Run(provider.LinkedCloneVM(hosts.Manager, new Machine { Name = "clone-2" + Id }, null, hosts.Machine("master-1"), OnVMNetwork, hosts.VMServerManager(0), hosts.VMServer(0), Shared));
            Assert.IsType<OperationException>(op.Exception);
            Assert.Null(hosts.VM(0, "clone-2" + Id));
        }

        [Fact]
        public void FullCloneVMCopiesEveryDiskOfTheTemplatesVMIntoTheNewVMOnAnotherHostOfTheDatastore()
        {
            StandaloneHosts hosts = PoweredOff("master-1");

            Machine master = hosts.Machine("master-1");
            // The template ties its ManagedName and Uuid to the master's recorded machine.
            var template = new Scenario { Identifier = System.Guid.NewGuid(), Name = "tpl", ManagedName = "master-1", Uuid = master.Uuid };

            // The target is host 1, so the copy has to reach another host through the shared
            // datastore.
            OperationBase op = Run(new VMwareProvider().FullCloneVM(hosts.Manager, new Machine { Name = "full-1" + Id }, template, master, OnVMNetwork, hosts.VMServerManager(1), hosts.VMServer(1), Shared));

            Assert.Null(op.Exception);
            VirtualDiskFlatVer2BackingInfo disk = Disk(hosts.VM(1, "full-1" + Id));
            Assert.Equal("[shared1] full-1" + Id + "/full-1" + Id + ".vmdk", disk.fileName);
            // A full clone has no parent disk, and its file appears among host 1's datastore
            // files, while the master's disk stays where it was.
            Assert.Null(disk.parent);
            Assert.Contains("[shared1] full-1" + Id + "/full-1" + Id + ".vmdk", hosts.Hosts[1].DatastoreFiles);
            Assert.Equal("[shared1] master-1/master-1.vmdk", Disk(hosts.VM(0, "master-1")).fileName);
            Assert.Equal(MachineSubType.VmwareFullClone, hosts.Machine("full-1" + Id).MachineSubType);
        }

        [Fact]
        public void CreateReplicaVMCopiesTheMastersDisksOntoAnotherHostAndUsesAgainAReplicaOfItsNameAndManager()
        {
            StandaloneHosts hosts = PoweredOff("master-1");
            var provider = new VMwareProvider();

            OperationBase op = Run(provider.CreateReplicaVM(hosts.Manager, new Machine { Name = "replica-1" + Id }, hosts.Machine("master-1"), null, hosts.VMServerManager(1), hosts.VMServer(1), Shared));
            Assert.Null(op.Exception);
            Assert.Equal("[shared1] replica-1" + Id + "/replica-1" + Id + ".vmdk", Disk(hosts.VM(1, "replica-1" + Id)).fileName);
            Assert.Equal(MachineSubType.VmwareReplica, hosts.Machine("replica-1" + Id).MachineSubType);

            // The same name a second time still succeeds: it notifies an event containing "used
            // again", and only one VM of that name exists on host 1.
            op = Run(provider.CreateReplicaVM(hosts.Manager, new Machine { Name = "replica-1" + Id }, hosts.Machine("master-1"), null, hosts.VMServerManager(1), hosts.VMServer(1), Shared));
            Assert.Null(op.Exception);
            Assert.Contains(op.NotifiedEvents, e => e.Message.Contains("used again"));
            Assert.Single(hosts.Hosts[1].Objects.Values, o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == "replica-1" + Id);
        }

        [Fact]
        public void CreateReplicaVMRefusesASnapshotTakenRunningOrWithAnIndependentDisk()
        {
            StandaloneHosts hosts = PoweredOff("master-1");
            var provider = new VMwareProvider();
            // First case: the snapshot is taken while the master is powered on.
            hosts.VM(0, "master-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
            Snapshot(hosts, "master-1");

            OperationBase op = Run(provider.CreateReplicaVM(hosts.Manager, new Machine { Name = "replica-2" + Id }, hosts.Machine("master-1"), new Snapshot { Name = "base" }, hosts.VMServerManager(0), hosts.VMServer(0), Shared));
            Assert.IsType<OperationException>(op.Exception);

            // Second case: power off and drop the earlier snapshot so that only the new one
            // counts, then mark the disk independent_persistent before snapshotting again.
            hosts.VM(0, "master-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
            hosts.VM(0, "master-1").Properties.Remove("snapshot");
            Disk(hosts.VM(0, "master-1")).diskMode = "independent_persistent";
            Snapshot(hosts, "master-1");
            op = Run(provider.CreateReplicaVM(hosts.Manager, new Machine { Name = "replica-2" + Id }, hosts.Machine("master-1"), new Snapshot { Name = "base" }, hosts.VMServerManager(0), hosts.VMServer(0), Shared));
            Assert.IsType<OperationException>(op.Exception);
            Assert.Null(hosts.VM(0, "replica-2" + Id));
        }

        [Fact]
        public void CopyVMCopiesAReplicaWithItsReplicaSnapshot()
        {
            StandaloneHosts hosts = PoweredOff("master-1");
            var provider = new VMwareProvider();
            // The source is made a replica first, because CopyVM refuses a source that is not one,
            // as the next test shows.
            Run(provider.CreateReplicaVM(hosts.Manager, new Machine { Name = "web" + Id + "_r1" }, hosts.Machine("master-1"), null, hosts.VMServerManager(0), hosts.VMServer(0), Shared));

            OperationBase op = Run(provider.CopyVM(hosts.Manager, new Machine { Name = "db" + Id + "_r1" }, hosts.Machine("web" + Id + "_r1"), hosts.VMServerManager(0), hosts.VMServer(0), Shared));

            Assert.Null(op.Exception);
            VimObject copy = hosts.VM(0, "db" + Id + "_r1");
            Assert.Equal("[shared1] db" + Id + "_r1/db" + Id + "_r1.vmdk", Disk(copy).fileName);
            // The copy carries a root snapshot named "Replica" and is recorded with subtype
            // Replica, not the VmwareReplica subtype that the source got from CreateReplicaVM.
            Assert.Equal("Replica", ((VirtualMachineSnapshotInfo)copy.Properties["snapshot"]).rootSnapshotList.Single().name);
            Assert.Equal(MachineSubType.Replica, hosts.Machine("db" + Id + "_r1").MachineSubType);
        }

        [Fact]
        public void CopyVMRefusesASourceThatIsNoReplicaAndASecondReplicaOfOneBase()
        {
            StandaloneHosts hosts = PoweredOff("master-1");
            var provider = new VMwareProvider();

            // master-1 is no replica, so the copy is refused.
            OperationBase op = Run(provider.CopyVM(hosts.Manager, new Machine { Name = "app" + Id + "_r1" }, hosts.Machine("master-1"), hosts.VMServerManager(0), hosts.VMServer(0), Shared));
            Assert.IsType<OperationException>(op.Exception);

            Run(provider.CreateReplicaVM(hosts.Manager, new Machine { Name = "app" + Id + "_r1" }, hosts.Machine("master-1"), null, hosts.VMServerManager(0), hosts.VMServer(0), Shared));
            // The target differs from the existing replica only in its "_r2" suffix, so both share
            // the base "app" plus Id. The copy is refused with DuplicateNameException and no VM is
            // made.
            op = Run(provider.CopyVM(hosts.Manager, new Machine { Name = "app" + Id + "_r2" }, hosts.Machine("app" + Id + "_r1"), hosts.VMServerManager(0), hosts.VMServer(0), Shared));
            Assert.IsType<DuplicateNameException>(op.Exception);
            Assert.Null(hosts.VM(0, "app" + Id + "_r2"));
        }
    }
}
