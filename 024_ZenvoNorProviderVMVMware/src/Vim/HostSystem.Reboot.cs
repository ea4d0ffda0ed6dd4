using System.Linq;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A host's capabilities, its running VMs and its reboot.
    /// </summary>
    public partial class HostSystem
    {
        public const string PROP_Capability = "capability";

        /// <summary>What the host can do, as it reports it now (nothing when it reports none).</summary>
        internal HostCapability RefreshCapability()
        {
            return this.Refresh(PROP_Capability) as HostCapability ?? new HostCapability();
        }

        /// <summary>The powered-on VMs that run on the host.</summary>
        internal VirtualMachine[] GetActiveVirtualMachines()
        {
            return this.Conn.RetrieveVirtualMachine(new string[] { VirtualMachine.PROP_Name, VirtualMachine.PROP_PowerState, VirtualMachine.PROP_Host })
                .Select(oc => this.Conn.CreateVirtualMachine(oc))
                .Where(vm => vm.Host != null && vm.Host.Value == this.Self.Value && vm.PowerState == VirtualMachinePowerState.poweredOn)
                .ToArray();
        }

        internal Task Reboot(bool force)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.RebootHost_Task(this.Self, force)));
        }
    }
}
