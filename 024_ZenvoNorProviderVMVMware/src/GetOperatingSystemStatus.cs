/*
 * Reports an operating-system status for one machine through three overrides of
 * GetStatusOperation. Each override writes the single operatingSystemStatus field that the public
 * property returns.
 */
using VimApi;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Annotation;
using ZenvoNor.Interface;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public class GetOperatingSystemStatus : GetStatusOperation, IGetOperatingSystemStatus
    {
        private OperatingSystemStatus operatingSystemStatus;

        public OperatingSystemStatus OperatingSystemStatus
        {
            get { return operatingSystemStatus; }
        }

        public GetOperatingSystemStatus(Manager manager, Machine machine)
            : base(manager, machine)
        {
        }
        protected override void ConvertStatus(VirtualMachine vm)
        {
            VMwareOperation.Trace.Log("called : " + machine.Name);
            // A virtual machine's status is derived from three readings: power state, guest state
            // and tools status.
            operatingSystemStatus = VMwareVirtualMachine.ConvertOSS(vm.PowerState, vm.GuestState, vm.ToolsStatus);
            VMwareOperation.Trace.Log("ok : " + machine.Name);
        }

        protected override void ConvertStatus(HostSystem host)
        {
            VMwareOperation.Trace.Log("called : " + machine.Name);
            // A host's status is derived from its connection state alone.
            operatingSystemStatus = VMwareHostMachine.ConvertOSS(host.ConnectionState);
            VMwareOperation.Trace.Log("ok : " + machine.Name);
        }

        protected override void SetUnknownStatus()
        {
            VMwareOperation.Trace.Log("called : " + machine.Name);
            // This fallback sets Unknown without reading any server state.
            operatingSystemStatus = OperatingSystemStatus.Unknown;
            VMwareOperation.Trace.Log("ok : " + machine.Name);
        }
    }
}
