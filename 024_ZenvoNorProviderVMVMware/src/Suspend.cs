/*
 * Suspends one virtual machine and records it as suspended with its OS off. WorkerImpl checks the
 * manager connection and the associated ESX state. It starts the suspend only when the machine is
 * not already suspended, and waits using the ExpectedSuspended check.
 */
using System.Xml.XPath;

using VimApi;

using ZenvoNor.Provider.VM.VMware;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Annotation;
using ZenvoNor.Interface;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public class Suspend : PowerOperation, ISuspend
    {
        public Suspend(Manager manager, Machine machine)
            : base(manager, machine, VMwareOperation.GetTimeout("Suspend", 320))
        {
        }

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + Machine.Name);

            CheckManagerConnectionStatus();
            Connection con = GetConnection(Manager);
            VirtualMachine vm = FindVirtualMachine(con, Machine);

            vm.RefreshAll();

            CheckAssociatedEsxState(vm);

            if (vm.PowerState != VirtualMachinePowerState.suspended)
            {
                CheckNoActiveTask(vm);

                ProgressPercentage = 20;

                WaitFor(vm.Suspend(), ExpectedSuspended);
            }

            // An already suspended machine skips the server call but still reaches this CMDB
            // update.
            UpdateCmdbMachineStatus(PowerStatus.Suspended, OperatingSystemStatus.Off);

            ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + Machine.Name);
        }
    }
}
