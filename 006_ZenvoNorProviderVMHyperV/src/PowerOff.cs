/*
 * Turns off a Hyper-V VM as a worker task. The timeout is the PowerOffTimeout setting, or 60 when
 * that is missing, multiplied by 1000 before it reaches the base class (60 becomes 60000).
 * WorkerImpl checks the VM, looks it up and reads its power status. Unless the VM is already
 * Halted, a clustered VM is turned off through the cluster with TakeVMOffline and TurnOff, and any
 * other VM through a WMI job that is then waited on. In every case that returns normally, the CMDB
 * ends with the machine Halted and the OS Down.
 */
using System.Management;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.HyperV.Settings;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// HyperVのVMに対しシャットダウン操作を行うクラスです。
    /// </summary>
    public class PowerOff : HyperVPowerOperation, IPowerOff
    {
        /// <summary>
        /// タイムアウト値を格納しているappSettingsのキー値を保持します。
        /// </summary>
        private static readonly string KEY_TIMEOUT = "PowerOffTimeout";

        /// <summary>
        /// タイムアウト値が存在しなかった場合に採用する値を保持します。
        /// </summary>
        private static readonly int defaultTimeout = 60;

        /// <summary>
        /// Initializes a new instance of the PowerOff class.
        /// </summary>
        /// <param name="manager">対象マネージャ</param>
        /// <param name="machine">対象マシン</param>
        public PowerOff(Manager manager, Machine machine)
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
            CheckInvalidPowerStatus(status, PowerStatus.Suspended);
            // An already halted VM skips every power call but still falls through to the CMDB
            // update below.
            if (status == PowerStatus.Halted)
            {
                HyperVOperation.Debug.Log("already halted.");
            }
            else
            {
                if (vm.IsClustered)
                {
                    cluster = GetCluster(Manager);
                    // The using block disposes the resource object from GetVMResourceSelected once
                    // TakeVMOffline returns or throws.
                    using (ManagementObject job = cluster.GetVMResourceSelected(vm, null))
                    {
                        //クラスタタスクの実行
                        TakeVMOffline(vm, OfflineAction.TurnOff, job);
                    }
                }
                else
                {
                    //WMIを使った非同期型の操作
                    uint ret = vm.PowerOff(out this.job);

                    //完了するまで待つ
                    WaitForJobCompleted(ret);
                }

                //状態チェック
                CheckPowerState(vm, PowerStatus.Halted);
            }

            //CMDBの更新
            UpdateCmdbMachineStatus(PowerStatus.Halted, OperatingSystemStatus.Down);
        }

        #endregion
    }
}
