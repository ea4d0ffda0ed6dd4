/*
 * Migrates a VM on standalone ESXi, suspending a running VM first when asked and resuming it
 * afterwards. PrePowerControll suspends, PostPowerControll resumes, and CleanUpPowerControll
 * undoes whatever the two flags still mark as pending. Each flag is cleared when its step is
 * undone, so a resume or an event-policy restore is not repeated.
 */
using System;

using ZenvoNor.Model;
using VimApi;


namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    /// <summary>
    /// VMマイグレートオペレーション
    /// </summary>
    public class MigrateVM : MigrationOperation, IMigrateVM
    {
        #region Constants
        //定数
        private const int TIMEOUT = 1800;
        #endregion

        #region Attributes
        private Boolean withSuspend;
        /// <summary>
        /// Set after this operation suspended the VM and cleared once it runs again; the resume
        /// paths act only while it is set.
        /// </summary>
        private Boolean executeSuspend;

        /// <summary>
        /// Set while the event policy status is changed, so it is restored exactly once.
        /// </summary>
        private Boolean updateEventPolicyStatus;
        #endregion
        #region Properties

        /// <summary>
        /// サスペンドを行うか否か
        /// </summary>
        public Boolean WithSuspend
        {
            get
            {
                return this.withSuspend;
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャオブジェクト</param>
        /// <param name="machine">変更対象のインスタンスモデル</param>
        /// <param name="withSuspend">サスペンドを行うか</param>
        public MigrateVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine, Boolean withSuspend)
            : base(manager, vm, vmServerManager, vmServerMachine, null, VMwareOperation.GetTimeout("Migrate", TIMEOUT))
        {
            this.withSuspend = withSuspend;
        }

        /// <summary>
        /// 電源オンの仮想マシンをサスペンドする
        /// </summary>
        protected override void PrePowerControll(VirtualMachine vm)
        {
            // A VM that is not powered on is migrated without power changes.
            if (vm.PowerState != VirtualMachinePowerState.poweredOn)
                return;


            // A running VM is migrated only when suspension was requested; otherwise it is refused
            // with its name.
            if (this.WithSuspend == false)
            {
                throw new InvalidVMException(String.Format(Resource.VMPowerStatusOn, vm.Name));
            }

            // The policy status changes (arguments STOPPED, MONITORING) before the suspend and is
            // flagged at once, so cleanup restores it even if the suspend fails.
            DbUtil.UpdateEventPolicyStatus(this.VM, EventPolicyStatus.STOPPED, EventPolicyStatus.MONITORING);
            updateEventPolicyStatus = true;

            WaitFor(vm.Suspend(), ExpectedSuspended);

            // While suspended, the database shows power OFF and operating system UNKNOWN.
            DbUtil.UpdateMachineStatus(this.VM, PowerStatus.OFF, OperatingSystemStatus.UNKNOWN);
            executeSuspend = true;
        }

        protected override void PostPowerControll(VirtualMachine vm)
        {
            if (executeSuspend == false)
                return;

            // The VM is resumed by powering on, and the database is updated only after the guest
            // reports running.
            WaitFor(vm.PowerOn(), ExpectedPowerOn);
            WaitFor(vm, GuestState.running);

            DbUtil.UpdateMachineStatus(this.VM, PowerStatus.ON, OperatingSystemStatus.RUNNING);
            executeSuspend = false;

            DbUtil.UpdateEventPolicyStatus(this.VM, EventPolicyStatus.MONITORING, EventPolicyStatus.STOPPED); 
            updateEventPolicyStatus = false;
        }

        protected override void CleanUpPowerControll(VirtualMachine vm)
        {
            if (vm != null && executeSuspend)
            {
                // The timeout is extended by 300 before the cleanup resume.
                this.ExtendTimeout(300);

                try
                {
                    WaitFor(vm.PowerOn(), ExpectedPowerOn);
                    WaitFor(vm, GuestState.running);

                    DbUtil.UpdateMachineStatus(this.VM, PowerStatus.ON, OperatingSystemStatus.RUNNING);
                    executeSuspend = false;
                }
                catch (Exception ex)
                {
                    // A failed resume is only logged, so the policy restore below still runs.
                    Logger.Out.Exception(ex);
                }
            }
            if (updateEventPolicyStatus)
            {
                DbUtil.UpdateEventPolicyStatus(this.VM, EventPolicyStatus.MONITORING, EventPolicyStatus.STOPPED); 
                updateEventPolicyStatus = false;
            }

        }
    }
}
