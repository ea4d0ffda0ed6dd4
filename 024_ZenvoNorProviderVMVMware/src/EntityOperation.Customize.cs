using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public abstract partial class EntityOperation
    {
        /// <summary>The custom property that asks for a boot of the VM before its customization.</summary>
        internal const string PrepareForCustomizeProperty = "PrepareForCustomize";

        /// <summary>
        /// The network profiles the VM's NICs are configured from (null when the operation has
        /// no machine profile).
        /// </summary>
        internal NetworkDeviceConfigBuilderModel NetworkProfileModel { get; set; }

        /// <summary>
        /// When the custom profile's property PrepareForCustomize says true, the VM is booted once
        /// before its customization: powered on, its guest waited for until it has stopped, and
        /// powered off.
        /// </summary>
        protected void WaitForPreBootBeforeSysprep(VirtualMachine vm, MachineProfile machineProfile, CustomProfile customProfile)
        {
            CustomProperty prepare = (customProfile == null ? null : customProfile.CustomProperties).OrEmpty()
                .FirstOrDefault(p => p != null && p.Name == PrepareForCustomizeProperty);
            bool value;
            if (prepare == null || !bool.TryParse(prepare.Value, out value) || !value)
            {
                return;
            }
            VMwareOperation.Trace.Log("preboot : " + vm.Name);
            this.WaitFor(vm.PowerOn(), this.ExpectedPowerOn);
            this.WaitFor(vm, new OperatingSystemOffWatcher(vm));
            this.WaitFor(vm.PowerOff(), this.ExpectedPowerOff);
        }
    }

    internal partial class NetworkDeviceConfigBuilderModel
    {
        /// <summary>The indexes of the NICs whose network profiles are not active.</summary>
        internal int[] GetInvalidNicIndexes()
        {
            return (this.Profiles ?? new NetworkProfile[0]).Where(p => !p.ActiveState).Select(p => p.IndexId).ToArray();
        }
    }

    public partial class VirtualMachine
    {
        /// <summary>Customizes the VM's guest as the spec says.</summary>
        internal Task Customize(CustomizationSpec spec)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.CustomizeVM_Task(this.Self, spec)));
        }
    }
}
