/*
 * Hard-resets a VMware virtual machine and, unless onlyCallApi is set, waits for the guest to run
 * again. It waits for IP configuration and, optionally, a green heartbeat. For a vCenter app it
 * looks the VM up again once vCenter reconnects, then writes the power and OS status to the CMDB,
 * with an optional wait afterwards.
 */
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public class Reset : PowerOperation, IReset, IResetRequest
    {
        VirtualMachine vm;
        /// <summary>
        /// When true, the operation ends as soon as the reset task finishes, without waiting for
        /// the guest or updating the CMDB.
        /// </summary>
        bool onlyCallApi;

        public Reset(Manager manager, Machine machine, bool onlyCallApi = false)
            : base(manager, machine, VMwareOperation.GetTimeout("Reset", 380))
        {
            this.onlyCallApi = onlyCallApi;
        }

        /// <summary>
        /// オペレーションの実装部です
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            this.CheckManagerConnectionStatus();

            Manager vimManager = null;
            // A vCenter app is reset through the manager that DbUtil.GetVmsManager returns. Its VM
            // is found again through this.Manager after vCenter comes back.
            if (this.Machine.IsVCenterApp())
            {
                vimManager = DbUtil.GetVmsManager(this.Machine);
            }
            else
            {
                vimManager = this.Manager;
            }
            Connection conv = this.GetConnection(vimManager);

            this.vm = FindVirtualMachine(conv, this.Machine);
            this.vm.RefreshAll();
            this.CheckAssociatedEsxState(this.vm);
            this.CheckNoActiveTask(this.vm);

            this.WaitFor(vm.Reset());

            if (this.onlyCallApi)
            {
                this.ProgressPercentage = 100;
                VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
                return;
            }

            VMwareOperation.Trace.Log("Start Wait OS Status == running : " + this.Machine.Name);
            this.WaitFor(vm, GuestState.running);

            this.WaitForIpSettingGuestOsConfigured(vm);

            // HeartBeatも待つ
            if ((int)VMwareOperation.registry.GetRegistryValue("ResetWithHB", 0) == 1)
            {
                VMwareOperation.Trace.Log("Start Wait Heartbeat == green : " + this.Machine.Name);
                this.WaitFor(vm, ManagedEntityStatus.green);
                this.CheckHeartbeatStatus(vm, ManagedEntityStatus.green);
            }

            if (this.Machine.IsVCenterApp())
            {
                this.WaitForConnectedVCenterServer();

                conv = this.GetConnection(this.Manager);
                this.vm = FindVirtualMachine(conv, this.Machine);
                this.WaitFor(vm, GuestState.running);
            }

            this.vm.RefreshAll();
            // Unlike Reboot phase 4, this writes the power status as well, converted by ConvertPS,
            // alongside the OS status.
            this.UpdateCmdbMachineStatus(VMwareVirtualMachine.ConvertPS(this.vm.PowerState),
                VMwareVirtualMachine.ConvertOSS(this.vm.PowerState, this.vm.GuestState, this.vm.ToolsStatus));

            // WaitAfterReset is given in seconds. For example, a value of 5 sleeps 5000 ms, and a
            // value of 0 or less skips the sleep.
            int waitTime = (int)VMwareOperation.registry.GetRegistryValue("WaitAfterReset", 0);
            if (waitTime > 0)
            {
                System.Threading.Thread.Sleep(waitTime * 1000);
            }

            this.ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }
    }
}
