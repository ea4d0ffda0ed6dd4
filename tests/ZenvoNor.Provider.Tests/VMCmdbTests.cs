/*
 * Checks the VM CMDB helpers on a collected VM manager tree: manager, datacenter, VM server with
 * its ESX manager, and VMs. Collected builds that tree from a vCenter name, a host UUID and VMs. A
 * test passes the same name and host UUID again so that the update meets the same manager and
 * host. Creation fills in the models' identifiers, ReadStructure rebuilds the tree from the
 * database, and UpdateVMManager reconciles it with a new collection. Dispose deletes the recorded
 * manager with what it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Tests
{
    /// <summary>
    /// The VM CMDB helpers as a VM provider calls them after it collected a VM manager: the
    /// manager, its datacenter, VM server and VMs are created in the configuration DB, read back as
    /// a structure, and a later collection updates them (a renamed VM keeps its row, a VM that is
    /// gone is deleted).
    /// </summary>
    [Collection("pvminf")]
    public class VMCmdbTests : IDisposable
    {
        /// <summary>The VM manager the test recorded, deleted with what it holds when the test ends.</summary>
        private Manager vmManager;

        public void Dispose()
        {
            RecordedManager.Delete(vmManager);
        }

        /// <summary>
        /// A VM machine identified by its UUID; with an empty UUID the update matches it by its NIC
        /// address instead, as the second test shows.
        /// </summary>
        private static VMStructure VM(string name, Guid uuid)
        {
            return new VMStructure(new Machine { Name = name, Type = MachineType.VM, Uuid = uuid });
        }

        private static VMManagerStructure Collected(string vcenter, Guid hostUuid, params VMStructure[] vms)
        {
            var manager = new VMManagerStructure(new Manager { Type = ManagerType.VirtualCenter, HostName = vcenter });
            var datacenter = new DatacenterStructure(new PhysicalGroup { Name = "DC1" });
            var host = new VMServerMachineStructure(new Machine { Name = "esx-" + vcenter, Type = MachineType.VmServer, Uuid = hostUuid });
            host.VMServerManager = new VMServerManagerStructure(new Manager { Type = ManagerType.Esx, HostName = "esx-" + vcenter });
            host.VMServerManager.VMCollection.AddRange(vms);
            datacenter.VMServerMachineCollection.Add(host);
            manager.DatacenterCollection.Add(datacenter);
            return manager;
        }

        /// <summary>
        /// Assumes the single datacenter and single host that Collected builds; Single throws
        /// otherwise.
        /// </summary>
        private static List<VMStructure> VMsOf(VMManagerStructure manager)
        {
            return manager.DatacenterCollection.Single().VMServerMachineCollection.Single().VMServerManager.VMCollection;
        }

        [Fact]
        public void ACollectedVMManagerIsCreatedReadBackAndUpdated()
        {
            string vcenter = "vc-" + Guid.NewGuid().ToString("N");
            Guid hostUuid = Guid.NewGuid(), uuid1 = Guid.NewGuid(), uuid2 = Guid.NewGuid();
            var messages = new List<string>();
            NotifyMessageDelegate notify = (level, format, args) => messages.Add(string.Format(format, args));

            VMManagerStructure created = Collected(vcenter, hostUuid, VM("vm1", uuid1), VM("vm2", uuid2));
            CmdbUtility.CreateVMManager(created, notify);
            // CreateVMManager assigns identifiers to the models of the tree it was given, so the
            // created manager model is the one to read back and delete.
            vmManager = created.Model;
            Assert.NotEqual(Guid.Empty, vmManager.Identifier);

            VMManagerStructure read = CmdbUtility.ReadStructure(vmManager);
            Assert.Equal("DC1", read.DatacenterCollection.Single().Model.Name);
            Assert.Equal(new[] { "vm1", "vm2" }, VMsOf(read).Select(vm => vm.Model.Name).OrderBy(n => n));
            // The stored ids are taken from the read-back tree, so the update's effect on each row
            // can be checked.
            Guid vm1Id = VMsOf(read).Single(vm => vm.Model.Name == "vm1").Model.Identifier;
            Guid vm2Id = VMsOf(read).Single(vm => vm.Model.Name == "vm2").Model.Identifier;

            // The new collection holds only vm1, renamed but with the same UUID; vm2 is gone from
            // it.
            CmdbUtility.UpdateVMManager(vmManager, Collected(vcenter, hostUuid, VM("vm1-renamed", uuid1)), notify);

            read = CmdbUtility.ReadStructure(vmManager);
            VMStructure kept = VMsOf(read).Single();
            // Matched by UUID, vm1 keeps its row and identifier and takes the new name, while
            // vm2's row is deleted.
            Assert.Equal(vm1Id, kept.Model.Identifier);
            Assert.Equal("vm1-renamed", kept.Model.Name);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<ConfigurationManagement.Dao.Machine>().Read(vm2Id));
            }

            // Deleting the manager removes the VMs under it too.
            CmdbUtility.DeleteVMManager(vmManager, notify);
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<ConfigurationManagement.Dao.Manager>().Read(vmManager.Identifier));
                Assert.Null(transaction.GetDao<ConfigurationManagement.Dao.Machine>().Read(vm1Id));
            }
        }

        [Fact]
        public void AVMWithoutUuidIsMatchedByItsMacAddressAndARunningVMThatIsGoneIsKeptInUse()
        {
            string vcenter = "vc-" + Guid.NewGuid().ToString("N");
            Guid hostUuid = Guid.NewGuid();
            // With an empty UUID, this VM is matched on the next collection through its NIC
            // address.
            VMStructure byMac = VM("by-mac", Guid.Empty);
            byMac.PartsGroup = new PartsGroupStructure(new PartsGroup { Type = PartsGroupType.HwInventory });
            byMac.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.NIC, Name = "nic0", Address = "00-50-56-aa-bb-cc" }));
            VMStructure running = VM("running", Guid.NewGuid());
            VMManagerStructure created = Collected(vcenter, hostUuid, byMac, running);
            CmdbUtility.CreateVMManager(created, null);
            vmManager = created.Model;
            VMManagerStructure read = CmdbUtility.ReadStructure(vmManager);
            Guid byMacId = VMsOf(read).Single(vm => vm.Model.Name == "by-mac").Model.Identifier;
            Machine runningVM = VMsOf(read).Single(vm => vm.Model.Name == "running").Model;
            // Marking the running VM active before the update is what keeps its row when the next
            // collection no longer holds it.
            runningVM.RunningStatus = RunningStatus.Active;
            CmdbUtility.UpdateMachine(runningVM);

            VMStructure again = VM("by-mac-renamed", Guid.Empty);
            again.PartsGroup = new PartsGroupStructure(new PartsGroup { Type = PartsGroupType.HwInventory });
            // The same address in upper case still matches, so the MAC comparison ignores case,
            // and the VM keeps its row under the new name.
            again.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.NIC, Name = "nic0", Address = "00-50-56-AA-BB-CC" }));
            CmdbUtility.UpdateVMManager(vmManager, Collected(vcenter, hostUuid, again), null);

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var machines = transaction.GetDao<ConfigurationManagement.Dao.Machine>();
                Assert.Equal("by-mac-renamed", machines.Read(byMacId).Name);
                Machine kept = machines.Read(runningVM.Identifier);
                Assert.NotNull(kept);
                // The running VM that is gone is kept and flagged InUse; the mask checks that flag
                // whatever other sub-status bits are set.
                Assert.Equal(ManagedSubStatus.InUse, kept.ManagedSubStatus & ManagedSubStatus.InUse);
            }
        }
    }
}
