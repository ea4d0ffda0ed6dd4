/*
 * Tests the VMware provider's SysprepVM on one vCenter VM, vm-1, which Prepared sets up and which
 * is customized with the fixed CustomProfile from Custom. Profile builds the machine profile that
 * drives the CPUs, memory, the NIC's network, the disk type and the custom parameters. Sysprep
 * runs the operation and returns it so its Exception can be checked. The success test checks the
 * VM's hardware, its guest host name, its power state and the custom properties recorded in the
 * configuration DB. The refusal test checks that a rejected profile changes nothing on the VM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's sysprep of a VM: its hardware configured from its machine profile, its
    /// guest customized from a custom profile, started and waited for.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareSysprepTests : IDisposable
    {
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>A powered-off VM (tools installed) with a SCSI controller, a thin disk and an E1000 NIC on "VM Network", on a host with two networks.</summary>
        private static VCenter Prepared()
        {
            var vc = new VCenter("vm-1");
            VimObject vm = vc.VM("vm-1");
            vm.Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
            vm.Properties["guest.guestState"] = "notRunning";
            vm.Properties["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsOk;
            vm.Properties["guest.ipAddress"] = "192.0.2.10";
            vm.Properties["summary.config"] = new VirtualMachineConfigSummary { name = "vm-1", numCpu = 1, memorySizeMB = 1024 };
            vm.Properties["config.files.vmPathName"] = "[ds1] vm-1/vm-1.vmx";
            vm.Properties["datastore"] = new[] { VCenter.Ref("Datastore", "datastore-1") };
            vm.Properties["config.hardware.device"] = new VirtualDevice[]
            {
                new VirtualLsiLogicController { key = 1000 },
                new VirtualDisk { key = 2000, controllerKey = 1000, backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[ds1] vm-1/vm-1.vmdk", thinProvisioned = true, datastore = VCenter.Ref("Datastore", "datastore-1") } },
                new VirtualE1000 { key = 4000, macAddress = "00:50:56:00:00:01", deviceInfo = new Description { label = "Network adapter 1", summary = "VM Network" } },
            };
            // The datastore's info name "ds1" matches the "[ds1]" prefix of the VM's file paths.
            // The host sees two networks, so the NIC can be moved to "Backup Network".
            vc.Host.Objects["datastore-1"].Properties["info"] = new DatastoreInfo { name = "ds1" };
            vc.Host.Add("Network", "network-1", "name", "VM Network");
            vc.Host.Add("Network", "network-2", "name", "Backup Network");
            vc.Host.Objects["host-1"].Properties["network"] = new[] { VCenter.Ref("Network", "network-1"), VCenter.Ref("Network", "network-2") };
            return vc;
        }

        /// <summary>
        /// Storage is always one thick system disk at index 0, and a null network gives an empty
        /// NetworkProfiles array.
        /// </summary>
        private static MachineProfile Profile(string network, int cpus, int memory, params string[] custom)
        {
            var profile = new MachineProfile
            {
                CpuProfile = new ResourceAllocationBase { VirtualQuantity = cpus },
                MemoryProfile = new ResourceAllocationBase { VirtualQuantity = memory },
                NetworkProfiles = network == null ? new NetworkProfile[0] : new[] { new NetworkProfile { Name = network, IndexId = 0, ActiveState = true } },
                StorageProfiles = new[] { new StorageProfile { IndexId = 0, DiskType = DiskType.SystemDisk | DiskType.Thick } },
            };
            // custom is read as key/value pairs, and an odd last key is dropped. For example,
            // ("a","1","b") sets only a=1, because at i=2 the test 3 < 3 fails.
            for (int i = 0; i + 1 < custom.Length; i += 2)
            {
                profile.ExtendedParameters[custom[i]] = custom[i + 1];
            }
            return profile;
        }

        private static CustomProfile Custom()
        {
            return new CustomProfile
            {
                OsCustomSetting = new OsCustomSetting { HostName = "web01" },
                OsCustomDefinition = new OsCustomDefinition { DomainType = DomainType.Workgroup, NetworkName = "LAB" },
                OrganizedDefinition = new OrganizedDefinition { Owner = "ops", Organization = "lab", ProductId = "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE" },
            };
        }

        private static OperationBase Sysprep(VCenter vc, MachineProfile profile)
        {
            // Every call customizes vm-1 with Custom(), so only the profile varies between calls.
            var op = (OperationBase)new VMwareProvider().SysprepVM(vc.Manager, vc.Machine("vm-1"), Custom(), profile);
            op.Invoke();
            return op;
        }

        [Fact]
        public void SysprepVMConfiguresTheVMFromItsProfileCustomizesItsGuestStartsItAndRecordsItsCustomProperties()
        {
            VCenter vc = Prepared();

            // VcpuCoresPerSocket and VnicDevice act as hardware parameters. "OneTime.Purpose" is
            // recorded as "CustomProperty.Purpose", without its "OneTime." prefix, as the asserts
            // below show.
            OperationBase op = Sysprep(vc, Profile("Backup Network", 2, 2048, "VcpuCoresPerSocket", "2", "VnicDevice", "vmxnet3", "OneTime.Purpose", "web"));

            Assert.Null(op.Exception);
            VimObject vm = vc.VM("vm-1");
            var config = (VirtualMachineConfigSummary)vm.Properties["summary.config"];
            Assert.Equal(2, config.numCpu);
            Assert.Equal(2048, config.memorySizeMB);
            Assert.Equal(2, vm.Properties["config.hardware.numCoresPerSocket"]);
            var devices = (VirtualDevice[])vm.Properties["config.hardware.device"];
            // The E1000 is replaced by a vmxnet3 that keeps the MAC address and moves to "Backup
            // Network", and the thick storage profile turns the thin disk thick.
            VirtualEthernetCard nic = Assert.IsType<VirtualVmxnet3>(devices.OfType<VirtualEthernetCard>().Single());
            Assert.Equal("00:50:56:00:00:01", nic.macAddress);
            Assert.Equal("Backup Network", nic.deviceInfo.summary);
            Assert.False(((VirtualDiskFlatVer2BackingInfo)devices.OfType<VirtualDisk>().Single().backing).thinProvisioned);
            Assert.Equal("web01", vm.Properties["guest.hostName"]);
            Assert.Equal(VirtualMachinePowerState.poweredOn, vm.Properties["runtime.powerState"]);
            Machine recorded;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                recorded = transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Read(vc.Machine("vm-1").Identifier);
            }
            Assert.Equal("2", recorded.ExtendedParameters["CustomProperty.VcpuCoresPerSocket"]);
            Assert.Equal("vmxnet3", recorded.ExtendedParameters["CustomProperty.VnicDevice"]);
            Assert.Equal("web", recorded.ExtendedParameters["CustomProperty.Purpose"]);
        }

        [Fact]
        public void SysprepVMRefusesNoNetworkProfileMemoryNotOfWholePagesAndCoresThatDoNotDivideTheCpusAndLeavesANicOnANetworkTheHostLacks()
        {
            VCenter vc = Prepared();

            // Refused in turn: no network profile, 1023 MB of memory, and 3 CPUs that 2 cores per
            // socket do not divide. Afterwards the VM still has 1 CPU and is still off, so none of
            // the three applied anything.
            Assert.IsType<OperationException>(Sysprep(vc, Profile(null, 1, 1024)).Exception);
            Assert.IsType<OperationException>(Sysprep(vc, Profile("VM Network", 1, 1023)).Exception);
            Assert.IsType<OperationException>(Sysprep(vc, Profile("VM Network", 3, 1024, "VcpuCoresPerSocket", "2")).Exception);
            Assert.Equal(1, ((VirtualMachineConfigSummary)vc.VM("vm-1").Properties["summary.config"]).numCpu);
            Assert.Equal(VirtualMachinePowerState.poweredOff, vc.VM("vm-1").Properties["runtime.powerState"]);

            // "Storage Network" is not on the host, yet the sysprep succeeds: the NIC stays on "VM
            // Network" and the guest is still customized.
            OperationBase op = Sysprep(vc, Profile("Storage Network", 1, 1024));
            Assert.Null(op.Exception);
            Assert.Equal("VM Network", ((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]).OfType<VirtualEthernetCard>().Single().deviceInfo.summary);
            Assert.Equal("web01", vc.VM("vm-1").Properties["guest.hostName"]);
        }
    }
}
