using System.Management;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.HyperV.Settings;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// HyperVのVMに対しリセット操作を行うクラスです。
    /// </summary>
    /// <remarks>
    /// VMが起動状態でないと、リセットはできません。
    /// </remarks>
    public class Reset : HyperVPowerOperation, IReset
    {
        /// <summary>
        /// タイムアウト値を格納しているappSettingsのキー値を保持します。
        /// </summary>
        private static readonly string KEY_TIMEOUT = "ResetTimeout";

        /// <summary>
        /// タイムアウト値が存在しなかった場合に採用する値を保持します。
        /// </summary>
        private static readonly int defaultTimeout = 120;

        /// <summary>
        /// Initializes a new instance of the Reset class.
        /// </summary>
        /// <param name="manager">対象マネージャ</param>
        /// <param name="machine">対象マシン</param>
        public Reset(Manager manager, Machine machine)
            : base(manager, machine, GetTimeout(KEY_TIMEOUT, defaultTimeout) * 1000)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Reset class.
        /// テストケースを実装する場合にのみ使用するします。
        /// </summary>
        /// <param name="timeout">タイムアウト値</param>
        public Reset(Manager manager, Machine machine, int timeout)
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
            HyperVVM vm = SearchVM(RequiredVMInfo.PowerStatus);

            //現状の確認
            PowerStatus status = vm.PowerStatus;
            // Reset needs a running VM: both halted and suspended are rejected, unlike PowerOff
            // and Suspend, which accept their target state as already done.
            CheckInvalidPowerStatus(status, PowerStatus.Halted);
            CheckInvalidPowerStatus(status, PowerStatus.Suspended);

            //WMIを使った非同期型の操作
            uint ret = vm.Reset(out job);

            //完了するまで待つ
            WaitForJobCompleted(ret);

            //状態チェック
            CheckPowerState(vm, PowerStatus.Active);

            //CMDBの更新
            UpdateCmdbMachineStatus(PowerStatus.Active, OperatingSystemStatus.Down);
        }

        #endregion
    }
}
