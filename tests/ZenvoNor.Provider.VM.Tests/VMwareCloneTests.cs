/*
 * Tests CloneEmptyVM, the VMware job that builds a new VM from a template's hardware on a given
 * host and datastore. Each fact builds a vCenter whose template has a SCSI controller, a disk and
 * an E1000 NIC on VM Network. It runs the job for the second host with a network profile, then
 * checks the resulting inventory object, the datastore files and the DB record. Dispose drains
 * VCenter.Made so the managers and templates each fact recorded are deleted.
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
    /// The VMware provider's jobs that make new VMs from a template's hardware.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareCloneTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes after every fact, so the records are deleted before the next fact in the
        /// collection runs.
        /// </summary>
        public void Dispose() { VCenter.DeleteMade(); }

        private static OperationBase Run(IOperation operation)
        {
            // The cast requires every job under test to derive from OperationBase. The same
            // instance is returned so its Exception can be read.
            var op = (OperationBase)operation;
            op.Invoke();
            return op;
        }

        /// <summary>A vCenter with a template (a controller, a disk and a NIC) and the network "VM Network" on its second host.</summary>
        private static VCenter WithTemplate(out Scenario template, string firmware = "bios")
        {
            var vc = new VCenter();
            template = vc.Template("tpl");
            VimObject tpl = vc.VM("tpl");
            tpl.Properties["summary.config"] = new VirtualMachineConfigSummary { name = "tpl", numCpu = 2, memorySizeMB = 2048 };
            tpl.Properties["config.guestId"] = "windows9Server64Guest";
            // The default is bios. CloneEmptyVMBootsAnEfiVMFromItsNic passes efi, which changes
            // the boot order and whether an nvram file is written.
            tpl.Properties["config.firmware"] = firmware;
            tpl.Properties["parent"] = VCenter.Ref("Folder", "group-v1");
            // The disk refers to the controller by key 1000, and the NIC's deviceInfo summary
            // names its network.
            tpl.Properties["config.hardware.device"] = new VirtualDevice[]
            {
                new VirtualSCSIController { key = 1000, busNumber = 0 },
                new VirtualDisk { key = 2000, controllerKey = 1000, capacityInKB = 1024, backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[ds1] tpl/tpl.vmdk", datastore = VCenter.Ref("Datastore", "datastore-1") } },
                new VirtualE1000 { key = 4000, macAddress = "00:50:56:00:00:01", deviceInfo = new Description { summary = "VM Network" } },
            };
            vc.Host.Add("Network", "network-1", "name", "VM Network");
            // Only host-2 lists network-1, so VM Network resolves for a clone on the second host.
            vc.Host.Objects["host-2"].Properties["network"] = new[] { VCenter.Ref("Network", "network-1") };
            return vc;
        }

        private static MachineProfile Networks(params string[] names)
        {
            // Each name becomes an active profile with its position as IndexId. For example,
            // Networks("A", "B") gives IndexId 0 and 1.
            return new MachineProfile { NetworkProfiles = names.Select((n, i) => new NetworkProfile { Name = n, IndexId = i, ActiveState = true }).ToArray() };
        }

        [Fact]
        public void CloneEmptyVMMakesAVMOfTheTemplatesHardwareWithEmptyDisksAndItsNvramAndRecordsIt()
        {
            Scenario template;
            VCenter vc = WithTemplate(out template);
            string name = "hw-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string esx2 = "esx2-" + vc.Name;

            var op = (CloneEmptyVM)Run(new VMwareProvider().CloneEmptyVM(vc.Manager, new Machine { Name = name }, template, null, Networks("VM Network"),
                vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds1" }));

            Assert.Null(op.Exception);
            // The new VM's object id is not known, so it is found by its name property.
            VimObject made = vc.Host.Objects.Values.Single(o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == name);
            Assert.Equal("host-2", ((ManagedObjectReference)made.Properties["runtime.host"]).Value);
            Assert.Equal(2, ((VirtualMachineConfigSummary)made.Properties["summary.config"]).numCpu);
            var devices = (VirtualDevice[])made.Properties["config.hardware.device"];
            // The disk is new: its file is named after the VM on ds1, not the template's tpl.vmdk.
            Assert.Equal("[ds1] " + name + "/" + name + ".vmdk", ((VirtualDeviceFileBackingInfo)devices.OfType<VirtualDisk>().Single().backing).fileName);
            Assert.Equal("VM Network", devices.OfType<VirtualEthernetCard>().Single().deviceInfo.summary);
            // The NIC keeps the template's network but gets a MAC address different from the
            // template's.
            Assert.NotEqual("00:50:56:00:00:01", devices.OfType<VirtualEthernetCard>().Single().macAddress);
            // With bios firmware, the VM's nvram file is written to the datastore.
            Assert.Contains("[ds1] " + name + "/" + name + ".nvram", vc.Host.DatastoreFiles);
            Assert.Equal(name, vc.Machine(name).Name);
            // The clone is recorded in the DB with the HW subtype.
            Assert.Equal(MachineSubType.HW, vc.Machine(name).MachineSubType);
        }

        [Fact]
        public void CloneEmptyVMBootsAnEfiVMFromItsNic()
        {
            Scenario template;
            VCenter vc = WithTemplate(out template, "efi");
            string name = "hw-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string esx2 = "esx2-" + vc.Name;

            OperationBase op = Run(new VMwareProvider().CloneEmptyVM(vc.Manager, new Machine { Name = name }, template, null, Networks("VM Network"),
                vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds1" }));

            Assert.Null(op.Exception);
            VimObject made = vc.Host.Objects.Values.Single(o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == name);
            var nic = ((VirtualDevice[])made.Properties["config.hardware.device"]).OfType<VirtualEthernetCard>().Single();
            // With efi firmware, the only boot entry is an Ethernet device whose key matches the
            // cloned NIC.
            var boot = (VirtualMachineBootOptionsBootableEthernetDevice)((VirtualMachineBootOptions)made.Properties["config.bootOptions"]).bootOrder.Single();
            Assert.Equal(nic.key, boot.deviceKey);
            Assert.DoesNotContain("[ds1] " + name + "/" + name + ".nvram", vc.Host.DatastoreFiles);
        }

        [Fact]
        public void CloneEmptyVMRefusesNoNetworkProfileANetworkTheHostLacksAndANameInUse()
        {
            Scenario template;
            VCenter vc = WithTemplate(out template);
            string esx2 = "esx2-" + vc.Name;
            var provider = new VMwareProvider();
            Func<string, MachineProfile, OperationBase> clone = (name, profile) => Run(provider.CloneEmptyVM(vc.Manager, new Machine { Name = name }, template, null, profile,
                vc.VMServerManager(esx2), vc.VMServer(esx2), new DiskPartition { Name = "ds1" }));
            // The VM count is taken before the failing clones and compared afterwards, showing
            // that no refused clone left a VM behind.
            int vms = vc.Host.Objects.Values.Count(o => o.Type == "VirtualMachine");

            // An empty profile fails, a network that host-2 lacks fails with its name in the
            // message, and the template's own name fails as a duplicate.
            Assert.IsType<OperationException>(clone("hw-" + Guid.NewGuid().ToString("N"), new MachineProfile()).Exception);
            OperationBase op = clone("hw-" + Guid.NewGuid().ToString("N"), Networks("Backup Network"));
            Assert.IsType<OperationException>(op.Exception);
            Assert.Contains("Backup Network", op.Exception.Message);
            Assert.IsType<DuplicateNameException>(clone("tpl", Networks("VM Network")).Exception);
            Assert.Equal(vms, vc.Host.Objects.Values.Count(o => o.Type == "VirtualMachine"));
        }
    }
}
