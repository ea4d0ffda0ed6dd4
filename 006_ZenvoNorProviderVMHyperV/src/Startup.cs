using System;
using System.Management;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.HyperV.Settings;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// HyperVのVMに対し電源投入操作を行うクラスです。
    /// </summary>
    public class Startup : HyperVPowerOperation, IStartup
    {
        /// <summary>
        /// 対象VMを保持します。
        /// </summary>
        private HyperVVM vm;

        /// <summary>
        /// Initializes a new instance of the Startup class.
        /// </summary>
        /// <param name="manager">対象マネージャ</param>
        /// <param name="machine">対象マシン</param>
        public Startup(Manager manager, Machine machine)
            : base(manager, machine, GetTimeout(KEY_STARTUP_TIMEOUT, defaultStartupTimeout) * 1000)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Startup class.
        /// テストケースを実装する場合にのみ使用するします。
        /// </summary>
        /// <param name="timeout">タイムアウト値</param>
        public Startup(Manager manager, Machine machine, int timeout)
            : base(manager, machine, timeout)
        {
        }

        #region IWorkerTask メンバ

        /// <summary>
        /// プロビジョニング処理のメインロジックを記述します。
        /// </summary>
        protected override void WorkerImpl()
        {
            //事前条件のチェック
            CheckVM();

            //対象VMの取得
            this.vm = SearchVM(RequiredVMInfo.NIC);

            //現状の確認
            PowerStatus status = vm.TryGetPowerStatus();

            // If the VM is already active, power-on and its CMDB update are skipped, but the OS
            // check below still runs.
            if (status != PowerStatus.Active)
            {
                //WMIを使った非同期型の操作
                uint ret = vm.PowerOn(out job);

                //完了するまで待つ
                WaitForJobCompleted(ret);

                //状態チェック
                CheckPowerState(vm, PowerStatus.Active);

                // The OS is recorded as down until CheckOperationSystemStatus sees it come up.
                UpdateCmdbMachineStatus(PowerStatus.Active, OperatingSystemStatus.Down);
            }
            this.ProgressPercentage = 20;

            // The OS check may finish later through ResumeImpl, which uses the vm field; that is
            // why the VM is kept in a field rather than a local.
            CheckOperationSystemStatus(vm);
        }

        /// <summary>
        /// HyperVのVM起動の処理を再開します。
        /// </summary>
        protected override void ResumeImpl()
        {
            // Resuming only continues the OS readiness wait; power-on has already happened in
            // WorkerImpl.
            StartupResumeImpl(this.vm);
        }

        /// <summary>
        /// HyperVのVM起動中の例外に対する後処理を実行します。
        /// </summary>
        /// <param name="e">例外オブジェクト</param>
        /// <returns>返還例外</returns>
        protected override Exception ResumeExceptionProcess(Exception e)
        {
            // Every failure during resume is handled by the startup rules, since startup has only
            // the single OS-wait phase.
            return StartupResumeExceptionProcess(e);
        }

        #endregion
    }
}
