/*
 * Reboots either a Hyper-V VM or the VM server itself, and IsVM decides which. For a VM,
 * WorkerImpl stops it through TakeOfflineStopVM unless it is already Halted, and Phase2 powers it
 * back on. The phase field starts at 2 and tells ResumeImpl and ResumeExceptionProcess which step
 * a resume belongs to: 2 means the power-on is still due, and 3 means the shared startup resume.
 * For the server, RebootHost connects to it and refuses when it is off or when an Active VM would
 * block the reboot. It then issues the reboot and waits for the host to go off and come back,
 * updating the manager's connection status and the progress along the way.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Management;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.HyperV.Settings;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// HyperVのVMに対し再起動操作を行うクラスです。
    /// </summary>
    public class Reboot : HyperVPowerOperation, IReboot
    {
        /// <summary>
        /// タイムアウト値を格納しているappSettingsのキー値を保持します。
        /// </summary>
        private static readonly string KEY_VMSERVER_REBOOT_TIMEOUT = "VMServerRebootTimeout";

        /// <summary>
        /// タイムアウト値が存在しなかった場合に採用する値を保持します。
        /// </summary>
        private static readonly int defaultVMServerRebootTimeout = 2400;

        /// <summary>
        /// 対象VMを保持します。
        /// </summary>
        private HyperVVM vm;

        /// <summary>
        /// 現在がどのフェーズにあるのかを保持します。
        /// </summary>
        private uint phase = 2;

        /// <summary>
        /// Initializes a new instance of the Reboot class.
        /// </summary>
        /// <param name="manager">対象マネージャ</param>
        /// <param name="machine">対象マシン</param>
        public Reboot(Manager manager, Machine machine)
            : base(manager, machine)
        {
        }

        #region IWorkerTask メンバ

        /// <summary>
        /// プロビジョニング処理のメインロジックを記述します。
        /// VMの再起動とVMサーバの再起動を実装しています。
        /// </summary>
        protected override void WorkerImpl()
        {
            // IsVM picks between rebooting the VM itself and rebooting the VM server that holds
            // the VMs.
            if (IsVM())
            {
                RebootVM();
            }
            else
            {
                RebootHost();
            }
        }

        #endregion

        #region 個別操作

        /// <summary>
        /// 対象がVMの場合に、再起動処理を行います。
        /// </summary>
        private void RebootVM()
        {
            // The VM path first uses the shutdown timeout in milliseconds. Phase2 later replaces
            // it with the elapsed time plus the startup timeout.
            Timeout = GetTimeout(KEY_SHUTDOWN_TIMEOUT, defaultShutdownTimeout) * 1000;

            //対象VMの取得
            this.vm = SearchVM(RequiredVMInfo.NIC | RequiredVMInfo.IsClustered);

            //現状の確認
            PowerStatus status = vm.TryGetPowerStatus();

            CheckInvalidPowerStatus(status, PowerStatus.Suspended);
            this.ProgressPercentage = 20;

            // A halted VM needs no shutdown, so Phase2 powers it on right away and phase then
            // moves from 2 to 3. A later ResumeImpl therefore goes straight to the startup resume
            // instead of powering on again.
            if (status == PowerStatus.Halted)
            {
                HyperVOperation.Trace.Log("already halted.");

                //フェーズを変更する。
                Phase2();

                this.phase++;

                return;
            }
            else
            {
                // After the stop is requested, phase stays 2, so the next ResumeImpl runs Phase2
                // to power the VM back on.
                TakeOfflineStopVM(vm);
            }
        }


        /// <summary>
        /// HyperVのVMの再起動処理を再開します。
        /// </summary>
        protected override void ResumeImpl()
        {
            if (phase == 2)
            {
                // phase becomes 3 before Phase2 runs, so an exception thrown inside Phase2 goes to
                // StartupResumeExceptionProcess through ResumeExceptionProcess.
                phase++;

                Phase2();
            }
            else if (phase == 3)
            {
                 // Phase 3 reuses the startup resume with the VM that RebootVM stored in the vm
                 // field.
                 StartupResumeImpl(this.vm);
            }
        }

        /// <summary>
        /// フェーズ２の制御内容
        /// </summary>
        private void Phase2()
        {
            this.ProgressPercentage = 50;

            //現状の再確認
            UpdateCmdbMachineStatus(PowerStatus.Halted, OperatingSystemStatus.Down);

            //タイムアウトの設定
            Timeout = ElapsedTime + GetTimeout(KEY_STARTUP_TIMEOUT, defaultStartupTimeout) * 1000;

            //WMIを使った非同期型の操作
            uint ret = this.vm.PowerOn(out job);

            //完了するまで待つ
            WaitForJobCompleted(ret);

            //状態チェック
            CheckPowerState(vm, PowerStatus.Active);

            // The CMDB records the VM as Active with the OS still Down before
            // CheckOperationSystemStatus runs.
            UpdateCmdbMachineStatus(PowerStatus.Active, OperatingSystemStatus.Down);
            CheckOperationSystemStatus(vm);
        }

        /// <summary>
        /// HyperVのVMの再起動中の例外に対する後処理を実行します。
        /// </summary>
        /// <param name="e">例外オブジェクト</param>
        /// <returns>返還例外</returns>
        protected override Exception ResumeExceptionProcess(Exception e)
        {
            if (phase == 3)
            {
                return StartupResumeExceptionProcess(e);
            }
            else
            {
                return base.ResumeExceptionProcess(e);
            }
        }

        #endregion

        #region VMサーバの再起動

        /// <summary>
        /// 対象がVMサーバの場合に、再起動処理を行います。
        /// 配下のクラスタ上のVMは、全て停止した状態である必要があります。
        /// </summary>
        private void RebootHost()
        {
            //タイムアウトの設定
            Timeout = GetTimeout(KEY_VMSERVER_REBOOT_TIMEOUT, defaultVMServerRebootTimeout) * 1000;

            //VMサーバの取得
            Manager manager = DaoUtility.GetHostManagerByHost(Machine);

            try
            {
                Scope = GetScope(manager, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ThreadAbortException is rethrown unchanged so that it never reaches the handlers
                // below.
                throw;
            }
            catch (ConnectionException)
            {
                // A failed connection is taken to mean the host is unreachable, and it is reported
                // as an OperationException saying the server cannot be rebooted.
                HyperVOperation.Trace.Log("Cannot connect. Maybe already off. end.");
                throw new OperationException(
                    string.Format(Resources.MSG_CANNOT_REBOOT_VMSERVER, manager.HostName));
            }
            catch (ManagementException e)
            {
                //ここに入ると障害にする
                ManagementErrorException(
                    string.Format(Resources.MSG_CONNECTION_ERROR_SERVER, manager.HostName), e);
            }

            //状態を確認
            PowerStatus powerStatus = Scope.GetPowerStatus();

            HyperVOperation.Trace.Log("scope:" + Scope.Hostname + " current power status:" + powerStatus);

            // A host that is already Halted is refused rather than powered on.
            if (powerStatus == PowerStatus.Halted)
            {
                HyperVOperation.Trace.Log("already off. end.");

                throw new OperationException(string.Format(Resources.MSG_CANNOT_REBOOT_VMSERVER, manager.HostName));
            }

            //CMDBにある対象VMサーバ配下のマシン一覧を取得
            List<Machine> machines = DaoUtility.GetMachines(manager);

            //存在するVMの一覧から状態を取得
            Dictionary<Guid, HyperVVM> allVMs = Scope.GetVMList(RequiredVMInfo.ShutdownCheck);

            HyperVVM vm;
            foreach (Machine machine in machines)
            {
                vm = null;
                // Each CMDB machine is matched by its Uuid against the VMs found on the host. A
                // machine with no VM there is skipped rather than treated as an error.
                if (allVMs.TryGetValue(machine.Uuid, out vm) == false)
                {
                    HyperVOperation.Debug.Log("VM({0}) is missing.", machine.Name);

                    //何らかの理由でVMが存在しないので、それはそれでよしとする。
                    continue;
                }

                // Only Active VMs can block the reboot. On a cluster node any Active VM blocks it;
                // on a standalone host only an Active VM whose StartupAction is 0 does.
                if (vm.PowerStatus == PowerStatus.Active)
                {
                    if (Scope.Cluster != null)
                    {
                        HyperVOperation.Error.Log(machine.Name + " is on. Shutdown all the VMs before rebooting a cluster node.");
                        throw new InvalidStateException(string.Format(Resources.MSG_VM_NOT_OFF, machine.Name));
                    }
                    else if (vm.StartupAction == 0)
                    {
                        HyperVOperation.Error.Log(machine.Name + " is on and will not start after rebooting host.");
                        throw new InvalidStateException(Resources.MSG_ACTIVE_VM_EXISTS);
                    }
                }
            }


            //VMサーバの再起動を行う
            uint ret = Scope.Reboot();
            // A nonzero return code becomes an OperationException with the code in hex, so 1 is
            // shown as 0x00000001.
            if (ret != 00)
            {
                throw new OperationException(
                    string.Format(Resources.MSG_VMS_REBOOT_ERROR, ("0x" + ret.ToString("X8"))));
            }

            ProgressPercentage = 20;

            //再起動中は切断状態とする
            WaitForHostOff(Scope);

            // A manager in Abnormality keeps that status. Any other manager is marked Disconnect
            // while the host is down and Connect once it is back.
            if (manager.ConnectionStatus != ConnectionStatus.Abnormality)
            {
                HyperVOperation.UpdateManagerConnectionStatus(manager, ConnectionStatus.Disconnect);
            }
            ProgressPercentage = 50;

            //起動したら接続状態とする
            WaitForHostOn(Scope);

            if (manager.ConnectionStatus != ConnectionStatus.Abnormality)
            {
                HyperVOperation.UpdateManagerConnectionStatus(manager, ConnectionStatus.Connect);
            }
            ProgressPercentage = 80;

            // Once the host is back, the CMDB records it as Active with the OS Active.
            UpdateCmdbMachineStatus(PowerStatus.Active, OperatingSystemStatus.Active);
        }

        #endregion
    }
}
