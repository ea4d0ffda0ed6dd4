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
    public class VMwareVMTests
    {
        private static OperationBase Run(IOperation operation)
        {
            var op = (OperationBase)operation;
            op.Invoke();
            return op;
        }

        private static VCenter PoweredOff(params string[] names)
        {
            var vc = new VCenter(names);
            foreach (string name in names)
            {
                vc.VM(name).Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOff;
                vc.VM(name).Properties["summary.config"] = new VirtualMachineConfigSummary { name = name, numCpu = 1, memorySizeMB = 1024 };
                vc.VM(name).Properties["config.hardware.device"] = new VirtualDevice[] { new VirtualE1000 { key = 4000, macAddress = "00:50:56:00:00:01" } };
            }
            return vc;
        }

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
            var cards = ((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]).OfType<VirtualEthernetCard>().ToArray();
            Assert.Equal(2, cards.Length);
            Assert.Equal("VM Network", cards[1].deviceInfo.summary);
            var parts = CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection
                .SelectMany(host => host.VMServerManager.VMCollection).Single(vm => vm.Model.Name == "vm-1").PartsGroup.PartsCollection.Select(p => p.Model).ToList();
            Assert.Equal(2, parts.Single(p => p.Type == PartsType.Processor).Quantity);
            Assert.Contains(parts, p => p.Type == PartsType.NIC && p.Address == cards[1].macAddress);
        }

        [Fact]
        public void ModifyVMRefusesAPoweredOnVMsCpusAndANicItDoesNotHave()
        {
            VCenter vc = PoweredOff("vm-1");
            vc.VM("vm-1").Properties["runtime.powerState"] = VirtualMachinePowerState.poweredOn;
            var provider = new VMwareProvider();

            OperationBase op = Run(provider.ModifyVM(vc.Manager, vc.Machine("vm-1"), new MachineProfile { CpuProfile = new ResourceAllocationBase { VirtualQuantity = 4 } }));
            Assert.IsType<VmwareSdkException>(op.Exception);
            Assert.Equal(1, ((VirtualMachineConfigSummary)vc.VM("vm-1").Properties["summary.config"]).numCpu);

            op = Run(provider.ModifyVM(vc.Manager, vc.Machine("vm-1"), new MachineProfile { NetworkProfiles = new[] { new NetworkProfile { IndexId = 3, Request = ProfileRequest.Remove } } }));
            Assert.IsType<InvalidVMException>(op.Exception);
            Assert.Single((VirtualDevice[])vc.VM("vm-1").Properties["config.hardware.device"]);
        }
    }
}
