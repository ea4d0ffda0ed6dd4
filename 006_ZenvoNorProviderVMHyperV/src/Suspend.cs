/*
 * Suspends (saves) a Hyper-V VM as a worker task. The timeout is the SuspendTimeout setting, or
 * 180 when that is missing, multiplied by 1000 (180 becomes 180000). WorkerImpl checks the VM,
 * looks it up and reads its power status. Unless the VM is already Suspended, a clustered VM is
 * saved through the cluster with TakeVMOffline and Save, and any other VM through a WMI suspend
 * job that is waited on. In every case that returns normally, the CMDB ends with the machine
 * Suspended and the OS Down.
 */
using System.Management;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.HyperV.Settings;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// HyperVのVMに対しサスペンド操作を行うクラスです。
    /// </summary>
    public class Suspend : HyperVPowerOperation, ISuspend
    {
        /// <summary>
        /// タイムアウト値を格納しているappSettingsのキー値を保持します。
        /// </summary>
        private static readonly string KEY_TIMEOUT = "SuspendTimeout";

        /// <summary>
        /// タイムアウト値が存在しなかった場合に採用する値を保持します。
        /// </summary>
        private static readonly int defaultTimeout = 180;

        /// <summary>
        /// Initializes a new instance of the Suspend class.
        /// </summary>
        /// <param name="manager">対象マネージャ</param>
        /// <param name="machine">対象マシン</param>
        public Suspend(Manager manager, Machine machine)
            : base(manager, machine, GetTimeout(KEY_TIMEOUT, defaultTimeout) * 1000)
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
            HyperVVM vm = SearchVM(RequiredVMInfo.Migration);

            //現状の確認
            PowerStatus status = vm.TryGetPowerStatus();
            CheckInvalidPowerStatus(status, PowerStatus.Halted);
            // An already suspended VM skips the save but is still written to the CMDB below.
            if (status == PowerStatus.Suspended)
            {
                HyperVOperation.Debug.Log("already suspended.");
            }
            else
            {
                if (vm.IsClustered)
                {
                    cluster = GetCluster(Manager);
                    // The resource object from GetVMResourceSelected is disposed when the using
                    // block ends, even if TakeVMOffline throws.
                    using (ManagementObject job = cluster.GetVMResourceSelected(vm, null))
                    {
                        ProgressPercentage = 20;

                        //クラスタタスクの実行
                        TakeVMOffline(vm, OfflineAction.Save, job);
                    }
                }
                else
                {
                    //WMIを使った非同期型の操作
                    uint ret = vm.Suspend(out this.job);

                    // Progress is set to 20 after the job starts and before the wait. The
                    // clustered path sets it just before TakeVMOffline instead.
                    ProgressPercentage = 20;

                    //完了するまで待つ
                    WaitForJobCompleted(ret);
                }

                //状態チェック
                CheckPowerState(vm, PowerStatus.Suspended);
            }

            //CMDBの更新
            UpdateCmdbMachineStatus(PowerStatus.Suspended, OperatingSystemStatus.Down);
        }

        #endregion
    }
}
