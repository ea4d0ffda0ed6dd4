using System;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A VMware VM as the configuration DB records it, and the mapping of its VMware states to the
    /// model's.
    /// </summary>
    public class VMwareVirtualMachine : VMStructure
    {
        public VMwareVirtualMachine(Machine machine)
            : base(machine)
        {
        }

        /// <summary>
        /// The VM's record as last read (RefreshAll, Scan): its name, UUID, power and OS status
        /// and configuration file and, with withParts, its hardware inventory: its CPUs, its memory
        /// (MB) and its network cards by MAC address.
        /// </summary>
        public static VMwareVirtualMachine Convert(VirtualMachine vm, bool withParts)
        {
            Machine machine = new Machine
            {
                Name = vm.Name,
                Uuid = string.IsNullOrEmpty(vm.Uuid) ? Guid.Empty : new Guid(vm.Uuid),
                Type = MachineType.VirtualMachine,
                PowerStatus = ConvertPS(vm.PowerState),
                OperatingSystemStatus = ConvertOSS(vm.PowerState, vm.GuestState, vm.ToolsStatus),
                Path = vm.ConfigFile,
            };
            VMwareVirtualMachine structure = new VMwareVirtualMachine(machine);
            if (!withParts)
            {
                return structure;
            }

            VirtualMachineConfigSummary config = vm.ConfigSummary;
            structure.PartsGroup = new PartsGroupStructure(new PartsGroup
            {
                Name = vm.Name,
                Type = PartsGroupType.HwInventory,
                LogicalCpus = config == null ? 0 : config.numCpu,
            });
            if (config != null)
            {
                structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.Processor, Name = "CPU", Quantity = config.numCpu }));
                structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.Memory, Name = "Memory", Quantity = config.memorySizeMB, Spec = config.memorySizeMB }));
            }
            VirtualDevice[] devices = vm.Device;
            foreach (VirtualEthernetCard card in devices.OfType<VirtualEthernetCard>())
            {
                structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.NIC, Name = card.key.ToString(), Address = card.macAddress, VirtualFlag = true }));
            }
            return structure;
        }

        public static PowerStatus ConvertPS(VirtualMachinePowerState powerState)
        {
            switch (powerState)
            {
                case VirtualMachinePowerState.poweredOn:
                    return PowerStatus.On;
                case VirtualMachinePowerState.suspended:
                    return PowerStatus.Suspended;
                default:
                    return PowerStatus.Off;
            }
        }

        /// <summary>
        /// A VM that is not powered on has its OS off; a powered-on VM's OS is what VMware Tools
        /// report, and unknown when the tools do not run.
        /// </summary>
        public static OperatingSystemStatus ConvertOSS(VirtualMachinePowerState powerState, GuestState guestState, VirtualMachineToolsStatus toolsStatus)
        {
            if (powerState != VirtualMachinePowerState.poweredOn)
            {
                return OperatingSystemStatus.Off;
            }
            if (toolsStatus == VirtualMachineToolsStatus.toolsNotInstalled || toolsStatus == VirtualMachineToolsStatus.toolsNotRunning)
            {
                return OperatingSystemStatus.Unknown;
            }
            switch (guestState)
            {
                case GuestState.running:
                    return OperatingSystemStatus.On;
                case GuestState.notRunning:
                    return OperatingSystemStatus.Off;
                default:
                    return OperatingSystemStatus.Unknown;
            }
        }
    }
}
