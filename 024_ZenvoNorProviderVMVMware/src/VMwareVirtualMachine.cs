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
