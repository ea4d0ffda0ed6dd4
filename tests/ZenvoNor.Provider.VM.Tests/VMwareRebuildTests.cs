/*
 * Tests ReconstructVM, which gives a powered-off VM's disk the replica VM's disk as its parent and
 * then customizes the guest from a CustomProfile when the template asks for it. PoweredOff builds
 * the inventory both VMs need, Profile and Customized supply the guest settings and the template's
 * request, and Run executes each job and returns it so its Exception can be checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using Xunit;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's jobs that rebuild and customize VMs.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareRebuildTests : IDisposable
    {
        /// <summary>
        /// Runs after each test, as in VMwareProviderTests.
        /// </summary>
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>
        /// Same as in VMwareProviderTests: failures are read from Exception, not thrown.
        /// </summary>
        private static OperationBase Run(IOperation operation)
        {
            var op = (OperationBase)operation;
            op.Invoke();
            return op;
        }

        /// <summary>A vCenter whose VMs are powered off, each with a disk and a NIC.</summary>
        private static VCenter PoweredOff(params string[] names)
        {
            var vc = new VCenter(names);
            // Registers an ESX host entry under the host's name, locked because VimInventory.Hosts
            // is static and shared.
            lock (VimInventory.Hosts)
                VimInventory.Hosts["esx-" + vc.Name] = new VimHost { UserName = "root", Password = "", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            // i counts from 1, so each VM's NIC gets a different MAC address.
            int i = 0;
            foreach (string name in names)
            {
                i++;
                vc.VM(name).Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                vc.VM(name).Properties["config.files.vmPathName"] = "[ds1] " + name + "/" + name + ".vmx";
                // Each VM gets one disk, keyed 2000, on datastore-1 whose vmdk lies next to its
                // vmx, and one E1000 NIC keyed 4000.
                vc.VM(name).Properties["config.hardware.device"] = new VirtualDevice[]
                {
                    new VirtualDisk { key = 2000, capacityInKB = 1024, backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[ds1] " + name + "/" + name + ".vmdk", datastore = VCenter.Ref("Datastore", "datastore-1") } },
                    new VirtualE1000 { key = 4000, macAddress = "00:50:56:00:00:0" + i },
                };
            }
            return vc;
        }

        /// <summary>
        /// Builds the guest settings: a host name, a workgroup named LAB, and any extra custom
        /// properties such as changeSIDforReconstruct.
        /// </summary>
        private static CustomProfile Profile(string hostName, params CustomProperty[] properties)
        {
            return new CustomProfile
            {
                OsCustomSetting = new OsCustomSetting { HostName = hostName },
                OsCustomDefinition = new OsCustomDefinition { DomainType = DomainType.Workgroup, NetworkName = "LAB" },
                CustomProperties = properties,
            };
        }

        /// <summary>
        /// A template whose ExtendedParameters set VMwareCustomize to true; without that entry the
        /// guest is not customized.
        /// </summary>
        private static Scenario Customized()
        {
            return new Scenario { Name = "tpl", ExtendedParameters = new Dictionary<string, string> { { "VMwareCustomize", "true" } } };
        }

        [Fact]
        public void ReconstructVMPutsTheVMOnTheReplicasDisksAndCustomizesItsGuest()
        {
            VCenter vc = PoweredOff("vm-1", "replica-1");

            OperationBase op = Run(new VMwareProvider().ReconstructVM(vc.Manager, vc.VMServerManager("esx-" + vc.Name), vc.Machine("vm-1"), vc.Machine("replica-1"),
                new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { IndexId = 0, ActiveState = true } } }, Profile("web01"), Customized()));

            Assert.Null(op.Exception);
            // vm-1's disk keeps its own vmdk but now has replica-1's vmdk as its parent backing.
            VirtualDisk disk = ((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]).OfType<VirtualDisk>().Single();
            var backing = (VirtualDiskFlatVer2BackingInfo)disk.backing;
            Assert.Equal("[ds1] vm-1/vm-1.vmdk", backing.fileName);
            Assert.Equal("[ds1] replica-1/replica-1.vmdk", backing.parent.fileName);
            // The guest took the profile's host name and network name and was given a new SID with
            // the S-1-5-21- prefix.
            Assert.Equal("web01", vc.VM("vm-1").Properties["guest.hostName"]);
            Assert.Equal("LAB", vc.VM("vm-1").Properties["guest.domain"]);
            Assert.StartsWith("S-1-5-21-", (string)vc.VM("vm-1").Properties["guest.sid"]);
        }

        [Fact]
        public void ReconstructVMRefusesARunningVMAndABadSidSettingAndLeavesTheGuestUncustomizedWithoutTheTemplatesAsk()
        {
            VCenter vc = PoweredOff("vm-1", "replica-1");
            var provider = new VMwareProvider();

            // A running VM is refused and its disk is left as it was.
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
            OperationBase op = Run(provider.ReconstructVM(vc.Manager, vc.VMServerManager("esx-" + vc.Name), vc.Machine("vm-1"), vc.Machine("replica-1"), null, Profile("web01"), Customized()));
            Assert.IsType<OperationException>(op.Exception);
            Assert.Equal("[ds1] vm-1/vm-1.vmdk", ((VirtualDiskFlatVer2BackingInfo)((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]).OfType<VirtualDisk>().Single().backing).fileName);
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;

            // changeSIDforReconstruct must be a boolean string, so "maybe" fails with
            // ArgumentException.
            op = Run(provider.ReconstructVM(vc.Manager, vc.VMServerManager("esx-" + vc.Name), vc.Machine("vm-1"), vc.Machine("replica-1"), null,
                Profile("web01", new CustomProperty { Name = "changeSIDforReconstruct", Value = "maybe" }), Customized()));
            Assert.IsType<System.ArgumentException>(op.Exception);

            // With a valid "false" and a template lacking VMwareCustomize, the disk is still given
            // its parent, but no guest host name is set.
            op = Run(provider.ReconstructVM(vc.Manager, vc.VMServerManager("esx-" + vc.Name), vc.Machine("vm-1"), vc.Machine("replica-1"), null,
                Profile("web01", new CustomProperty { Name = "changeSIDforReconstruct", Value = "false" }), new Scenario { Name = "tpl" }));
            Assert.Null(op.Exception);
            Assert.NotNull(((VirtualDiskFlatVer2BackingInfo)((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]).OfType<VirtualDisk>().Single().backing).parent);
            Assert.False(vc.VM("vm-1").Properties.ContainsKey("guest.hostName"));
        }
    }
}
