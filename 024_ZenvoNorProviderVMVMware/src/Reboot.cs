/*
 * Reboots either a VMware virtual machine or a VMware host. A VM reboot runs as six phases. Phases
 * 1 to 5 usually end by registering a wait through SuspendUntil, and fields such as vm, task,
 * OsServiceSettings and Script carry state from one phase to the next. The phases shut the VM
 * down, power it on, wait for the guest OS, optionally wait for configured OS services, and then
 * check the result. A host reboot runs in one pass: it checks capability, connection and that no
 * VMs are active, reboots the host, then waits for the session to drop and come back while
 * updating the CMDB status.
 */
using System;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public class Reboot : PowerOperation, IReboot
    {
        /// <summary>
        /// This is the registry value name for the sleep interval passed to
        /// WaitForVMwareAgentService. It defaults to 10 when unset.
        /// </summary>
        private const string RebootSleepTimeSpan = "RebootSleepTimeSpan";
        /// <summary>
        /// The power-on task is started in phase 2, and its result is checked in phase 3.
        /// </summary>
        Task task;
        /// <summary>
        /// This is the ESX manager that phase 4 finds for the VM. It is passed to the service-wait
        /// script in phase 5.
        /// </summary>
        Manager VmServerManager;
        /// <summary>
        /// These are only the service settings marked WaitForStartup. When the array is empty,
        /// phase 4 finishes at 100% without waiting for services.
        /// </summary>
        OsServiceSetting[] OsServiceSettings;
        /// <summary>
        /// This is the script created in phase 5. Phase 5 polls it, phase 6 checks it, and
        /// CleanUpOperation disposes it.
        /// </summary>
        GuestOsScript Script;

        /// <summary>
        /// Both readonly fields are filled by reference in the constructor through
        /// DbUtil.GetRunningInfo, and are only passed on to InvokeWaitForServiceStarted.
        /// </summary>
        readonly CustomProfile CustomProfile;
        readonly CustomPropertyUtils CustomProperties;

        /// <summary>
        /// The VM is found in phase 1. It is found again in phase 4 through this.Manager's
        /// connection when the machine is a vCenter app.
        /// </summary>
        VirtualMachine vm;

        public Reboot(Manager manager, Machine machine)
            : base(manager, machine, VMwareOperation.GetTimeout("Reboot", 600))
        {
            ServerDefinition serverDefinition = null;
            ServerGroup serverGroup = null;
            ServerGroup customGroup = null;

            // Only the custom profile and properties are kept. The server definition and groups
            // are filled into locals and then dropped.
            DbUtil.GetRunningInfo(machine, ref serverDefinition, ref serverGroup, ref customGroup,
                ref this.CustomProfile, ref this.CustomProperties);
        }

        /// <summary>
        /// オペレーションの実装部です
        /// </summary>
        protected override void WorkerImpl(int phase)
        {
            // For a VM, the phase number selects a step. A phase outside 1 to 6 does nothing.
            if (IsVMwareVirtualMachine(this.Machine))
            {
                switch (phase)
                {
                    case 1:
                        this.WorkerPhase1();
                        break;
                    case 2:
                        this.WorkerPhase2();
                        break;
                    case 3:
                        this.WorkerPhase3();
                        break;
                    case 4:
                        this.WorkerPhase4();
                        break;
                    case 5:
                        this.WorkerPhase5();
                        break;
                    case 6:
                        this.WorkerPhase6();
                        break;
                    default:
                        // do nothing.
                        break;
                }
                return;
            }

            // The host path does not look at phase. It replaces the timeout with the
            // "VMServerReboot" setting, which defaults to 1800 and is multiplied by 1000.
            if (IsVMwareVMServer(this.Machine))
            {
                this.Timeout = VMwareOperation.GetTimeout("VMServerReboot", 1800) * 1000;

                // A manager type other than ESX or StandAlone leaves the host untouched without
                // any error.
                if (this.Manager.Type == ManagerType.ESX)
                {
                    this.RebootEsxServer();
                }
                else if (this.Manager.Type == ManagerType.StandAlone)
                {
                    this.RebootStandaloneEsxServer();
                }
            }
            else
            {
                // 処理しない
                throw new ArgumentException(Resource.InternalError);
            }
        }

        /// <summary>
        /// Brings the VM to powered-off. When the VM is powered on but VMware Tools is missing or
        /// not running, it forces a power-off. Otherwise it asks for a guest shutdown. It ends by
        /// suspending until the power state is poweredOff.
        /// </summary>
        private void WorkerPhase1()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            this.CheckManagerConnectionStatus();

            Manager vimManager = null;
            // For a vCenter app, the VM is looked up through the manager that DbUtil.GetVmsManager
            // returns rather than through this operation's own manager.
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
            CheckAssociatedEsxState(this.vm);
            this.CheckNoActiveTask(this.vm);
            this.CheckMachineIsNotSuspend(this.vm);

            VMwareOperation.Trace.Log(string.Format("Tools = [{0}] Power = [{1}] HeartBeat = [{2}] State = [{3}] Ready=[{4}]",
                this.vm.ToolsStatus,
                this.vm.PowerState,
                this.vm.HeartbeatStatus,
                this.vm.GuestState,
                this.vm.OperationsReady));
            VMwareOperation.Trace.Log("IpAddress = " + this.vm.IPAddress);

            // A timeout while waiting for a stable state is ignored, so the shutdown still goes
            // ahead on a VM that never settles.
            try
            {
                this.WaitForStable(this.vm);
            }
            catch (TimeoutException)
            {
            }

            // A guest shutdown needs running Tools, so a powered-on VM without them is powered off
            // by force, and the user is notified.
            if ((vm.ToolsStatus == VirtualMachineToolsStatus.toolsNotInstalled ||
                vm.ToolsStatus == VirtualMachineToolsStatus.toolsNotRunning) &&
                vm.PowerState == VirtualMachinePowerState.poweredOn)
            {
                VMwareOperation.Trace.Log("VMware Tools is not running.");
                this.NotifyMessage(string.Format(Resource.VMwareToolsNotRunning, this.Machine.Name));

                // 強制シャットダウンしてパワーオフ確認
                this.WaitFor(vm.PowerOff(), ExpectedPowerOff);
            }
            else if (vm.GuestState != GuestState.notRunning && vm.PowerState != VirtualMachinePowerState.poweredOff)
            {
                VMwareOperation.Trace.Log("Start Shutdown : " + this.Machine.Name);

                // No shutdown is attempted when the guest is not running or the VM is already off.
                // A null task also means there is nothing to wait for, and the code goes straight
                // to the power-state wait.
                Task task = vm.TryShutdownAndPowerOff();
                if (task != null)
                {
                    this.WaitFor(task, ExpectedPowerOff);
                }
            }

            this.ProgressPercentage = 20;

            // Setting the registry value RebootWithHB to 1 adds a wait for the heartbeat to turn
            // gray before the power-state wait.
            if ((int)VMwareOperation.registry.GetRegistryValue("RebootWithHB", 0) == 1)
            {
                VMwareOperation.Trace.Log("Start Wait Heartbeat == gray : " + this.Machine.Name);
                this.WaitFor(vm, ManagedEntityStatus.gray);
            }

            VMwareOperation.Trace.Log("Start Wait powerstatus == off : " + this.Machine.Name);
            // The wait limit is the "BeforeForcePowerOff" setting times 1000. With the default of
            // 300, that gives 300000.
            this.SuspendUntil(vm, VirtualMachinePowerState.poweredOff,
                VMwareOperation.GetTimeout("BeforeForcePowerOff", 300) * 1000);

            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }

        /// <summary>
        /// Marks the machine as stopping in the CMDB, powers the VM on, and suspends until the
        /// power-on task finishes.
        /// </summary>
        private void WorkerPhase2()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            this.UpdateCmdbMachineStatus(PowerStatus.Stopping, OperatingSystemStatus.Running);

            this.ProgressPercentage = 50;

            this.WaitBeforePowerOnTask();

            VMwareOperation.Trace.Log("Start PowerOn_Task : " + this.Machine.Name);
            // The task is kept in a field so that phase 3 can check whether it ended in the
            // expected power-on state.
            this.task = vm.PowerOn();

            this.SuspendUntil(this.task);

            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }

        /// <summary>
        /// Confirms the power-on result, marks the machine as starting, and suspends until the
        /// guest OS reports running.
        /// </summary>
        private void WorkerPhase3()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            // OS起動待ち
            this.CheckTaskResult(this.task, ExpectedPowerOn);

            this.UpdateCmdbMachineStatus(PowerStatus.Starting, OperatingSystemStatus.Running);

            VMwareOperation.Trace.Log("Start Wait OS Status == running : " + this.Machine.Name);
            this.SuspendUntil(vm, GuestState.running);

            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }

        /// <summary>
        /// Finishes the boot. It waits for guest IP configuration and, optionally, a green
        /// heartbeat, then refreshes the VM for a vCenter app. It writes the converted status to
        /// the CMDB, sleeps if configured, and then either completes or suspends until guest
        /// operations are ready for the service checks.
        /// </summary>
        private void WorkerPhase4()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            this.ProgressPercentage = 80;

            this.WaitForIpSettingGuestOsConfigured(vm);

            // HeartBeat待ち
            if ((int)VMwareOperation.registry.GetRegistryValue("RebootWithHB", 0) == 1)
            {
                VMwareOperation.Trace.Log("Start Wait Heartbeat == green : " + this.Machine.Name);
                this.WaitFor(vm, ManagedEntityStatus.green);

                this.CheckHeartbeatStatus(vm, ManagedEntityStatus.green);
            }

            // VMwareApp
            if (this.Machine.IsVCenterApp())
            {
                this.WaitForConnectedVCenterServer();

                // The VM object from phase 1 came from the connection of the manager
                // DbUtil.GetVmsManager returned. Once the vCenter server is connected again, the
                // VM is looked up afresh through this.Manager and waited on until its guest is
                // running.
                Connection conv = this.GetConnection(this.Manager);
                this.vm = FindVirtualMachine(conv, this.Machine);
                this.WaitFor(vm, GuestState.running);
            }

            this.vm.RefreshAll();
            this.UpdateCmdbMachineStatus(
                VMwareVirtualMachine.ConvertOSS(this.vm.PowerState, this.vm.GuestState, this.vm.ToolsStatus));

            // WaitAfterReboot is given in seconds. For example, a value of 30 makes the thread
            // sleep 30000 ms. A value of 0 or less skips the sleep.
            int waitTime = (int)VMwareOperation.registry.GetRegistryValue("WaitAfterReboot", 0);
            if (waitTime > 0)
            {
                System.Threading.Thread.Sleep(waitTime * 1000);
            }

            this.VmServerManager = CheckAssociatedEsxState(this.vm);
            // Only services flagged WaitForStartup count. Any other services do not delay
            // completion.
            this.OsServiceSettings =
                DbUtil.GetOsServiceSettings(this.Machine).Where(s => s.WaitForStartup).ToArray();
            // With no such services, the reboot is complete at this point.
            if (this.OsServiceSettings.Length <= 0)
            {
                // サービスの起動を待たない
                this.ProgressPercentage = 100;
                VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
            }
            else
            {
                // VMware Tools が未インストールの場合とそうでない場合とでメッセージを変更
                if (vm.ToolsStatus == VirtualMachineToolsStatus.toolsNotInstalled)
                {
                    string msg = string.Format(Resource.VMwareToolsNotInstalled, this.Machine.Name);
                    Logger.Out.Trace1(msg);
                    this.NotifyMessage(EventHistoryLevel.Warning, msg);
                    this.ProgressPercentage = 100;
                    VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
                }
                else
                {
                    // The display names are joined with commas for the start-of-check message. For
                    // example, two services named A and B appear as "A,B".
                    string names = string.Join(",", this.OsServiceSettings.Select(s => s.DisplayName));
                    string msg = string.Format(Resource.ServiceStartupConfirmStart, this.Machine.Name, names);
                    Logger.Out.Trace1(msg);
                    this.NotifyMessage(msg);

                    VMwareOperation.Trace.Log("Wait for operations ready  : " + this.Machine.Name);
                    // Suspends until GuestOsOperationReady reports that guest operations are
                    // available, which phase 5 needs in order to run its script in the guest.
                    this.SuspendUntil(vm, new GuestOsOperationReady(vm));
                    VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
                }
            }
        }

        /// <summary>
        /// Starts the service-startup script inside the guest and suspends until it finishes. Every
        /// failure while starting it, including a missing script, is reported as an
        /// InvalidStateException that carries the machine name and the original message.
        /// </summary>
        private void WorkerPhase5()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            try
            {
                DeployFile file;
                // The remaining time is converted from milliseconds to seconds. For example, a
                // TimeLeft of 90000 is passed as 90.
                InvokeWaitForServiceStarted(this.vm, this.Machine, this.OsServiceSettings, this.VmServerManager,
                    this.CustomProfile, this.CustomProperties, this.TimeLeft / 1000, out file, out this.Script);
                if (this.Script.IsNull())
                {
                    // App等 ゲストOS認証情報を作れない
                    throw new OperationException(string.Format(Resource.NotFoundGuestOsAuthentication, this.Machine.Name));
                }
            }
            catch (System.Exception e)
            {
                Logger.Out.Exception(e);
                throw new InvalidStateException(string.Format(
                    Resource.FailedWaitForOsServiceStarted, this.Machine.Name, e.Message));
            }

            VMwareOperation.Trace.Log("Start Wait Service Status == running : " + this.Machine.Name);

            // pollingのTimeoutはエラーの上書きをしない
            this.SetExceptionMap((Exception e) => { return true; }, typeof(InvalidStateException));
            this.SuspendUntil(this.Script);
            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }

        /// <summary>
        /// Checks the result of the service script within the remaining time, converted to seconds,
        /// and wraps any failure in the same InvalidStateException message that phase 5 uses.
        /// </summary>
        private void WorkerPhase6()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            try
            {
                // サービス起動結果チェック
                CheckServiceStartedScript(this.Machine, this.Script, this.TimeLeft / 1000);
            }
            catch (System.Exception e)
            {
                Logger.Out.Exception(e);
                throw new InvalidStateException(string.Format(
                    Resource.FailedWaitForOsServiceStarted, this.Machine.Name, e.Message));
            }

            this.ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }

        protected override void ResumeWorkerLog()
        {
            base.ResumeWorkerLog();
            VMwareOperation.Trace.Log(this.OperationName + " : " + this.Machine.Name);
        }

        #region Clean-Up

        /// <summary>
        /// Disposes the guest script if one was created. A VMwareMessagingException from Dispose is
        /// reported as a notification at its own level instead of failing the cleanup.
        /// </summary>
        protected override void CleanUpOperation()
        {
            try
            {
                if (this.Script.IsNotNull())
                {
                    try
                    {
                        this.Script.Dispose();
                    }
                    catch (VMwareMessagingException e)
                    {
                        this.NotifyMessage(e.Level, e.Message);
                    }
                }
            }
            finally
            {
                // The base cleanup runs even if Dispose throws an exception other than
                // VMwareMessagingException.
                base.CleanUpOperation();
            }
        }

        #endregion

        /// <summary>
        /// Reboots a host managed through an ESX manager. It checks that the host can reboot, is
        /// connected and runs no active VMs, waits for the reboot task, then waits for the session
        /// to drop and the host to reconnect. Finally it marks the machine as starting and the
        /// installed manager as Disconnected.
        /// </summary>
        private void RebootEsxServer()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            Connection conn = this.GetConnection(this.Manager);

            HostSystem hs = FindHostSystem(conn, this.Machine);

            // ホストがサポートされているかどうか．
            HostCapability cap = hs.RefreshCapability();
            // Each pre-check throws a different exception type, so callers can tell an unsupported
            // host, a disconnected host and running VMs apart.
            if (!cap.rebootSupported)
            {
                string msg = string.Format(Resource.RebootNotSupported, this.Machine.Name);
                VMwareOperation.Trace.Log(msg);
                throw new NotSupportedException(msg);
            }

            // ホストが接続状態でない場合はエラーにする
            if (!IsHostConnected(hs))
            {
                string msg = string.Format(Resource.CannotRebootEsx, this.Machine.Name);
                VMwareOperation.Trace.Log(msg);
                throw new OperationException(msg);
            }

            VirtualMachine[] vms = hs.GetActiveVirtualMachines();

            // 起動状態にある仮想マシンが存在するかどうか．
            if (vms.Length > 0)
            {
                string msg = string.Format(Resource.ActiveVMExists, this.Machine.Name);
                VMwareOperation.Trace.Log(msg);
                throw new InvalidStateException(msg);
            }

            // The reboot is started only after every check has passed, because no VM on the host
            // can be running at that point.
            Task task = hs.Reboot(true);

            this.WaitFor(task);

            this.ProgressPercentage = 20;

            Manager esxcli = DbUtil.GetInstalledManager(this.Machine);

            // The watcher built with true follows the session going down. The one built later with
            // false waits for the host to connect again.
            HostConnectionWatcher sessionWatcher = new HostConnectionWatcher(hs, true);
            VMwareWatcher watcher = new VMwareWatcher(this, sessionWatcher, this.Manager, this.TimeLeft);
            OperationWait(watcher);

            // If the watcher was aborted, the current thread is aborted too and no further status
            // updates are made.
            if (watcher.Aborted)
            {
                System.Threading.Thread.CurrentThread.Abort();
            }

            this.UpdateCmdbMachineStatus(PowerStatus.Stopping, OperatingSystemStatus.Running);
            this.ProgressPercentage = 50;

            // 再接続を待つ
            HostConnectionWatcher connWatcher = new HostConnectionWatcher(hs, false);
            this.WaitFor(connWatcher, this.TimeLeft);

            this.UpdateCmdbMachineStatus(PowerStatus.Starting, OperatingSystemStatus.Starting);

            // The manager installed on the machine is marked Disconnected, because its connection
            // does not survive the host reboot.
            DbUtil.UpdateManagerConnection(esxcli, ConnectionStatus.Disconnected);
            this.ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }

        /// <summary>
        /// Reboots a standalone host. It works like RebootEsxServer, except that waiting for the
        /// reboot task is optional, failures while waiting for the disconnect are only logged, and
        /// the connection is rebuilt through WaitForVMwareAgentService before the reconnect wait.
        /// </summary>
        private void RebootStandaloneEsxServer()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);

            // The interval is read before connecting. It defaults to 10 and is passed to
            // WaitForVMwareAgentService.
            int sleepTimeSpan = (int)VMwareOperation.registry.GetRegistryValue(RebootSleepTimeSpan, 10);

            Connection conn = this.GetConnection(this.Manager);

            HostSystem hs = FindHostSystem(conn, this.Machine);

            // ホストがサポートされているかどうか．
            HostCapability cap = hs.RefreshCapability();
            if (!cap.rebootSupported)
            {
                string msg = string.Format(Resource.RebootNotSupported, this.Machine.Name);
                VMwareOperation.Trace.Log(msg);
                throw new NotSupportedException(msg);
            }

            // ホストが接続状態でない場合はエラーにする
            if (!IsHostConnected(hs))
            {
                string msg = string.Format(Resource.CannotRebootEsx, this.Machine.Name);
                VMwareOperation.Trace.Log(msg);
                throw new OperationException(msg);
            }

            VirtualMachine[] vms = hs.GetActiveVirtualMachines();

            // 起動状態にある仮想マシンが存在するかどうか．
            if (vms.Length > 0)
            {
                string msg = string.Format(Resource.ActiveVMExists, this.Machine.Name);
                VMwareOperation.Trace.Log(msg);
                throw new InvalidStateException(msg);
            }

            Task task = hs.Reboot(true);

            this.ProgressPercentage = 20;

            // The reboot task is awaited only when the registry value WaitForEsxiRebootTask is 1.
            // Otherwise the code goes straight to watching the disconnect.
            if (RegistryUtility.TryGetDword("WaitForEsxiRebootTask", 0) == 1)
            {
                this.WaitFor(task);
            }

            // The watcher stays null only when building the watchers throws, and the null checks
            // below cover that case.
            VMwareWatcher watcher = null;
            try
            {
                HostConnectionWatcher sessionWatcher = new HostConnectionWatcher(hs, true);
                watcher = new VMwareWatcher(this, sessionWatcher, this.Manager, this.TimeLeft);
                OperationWait(watcher);
            }
            // 切断を待ち始めたらTimeOutが発生しても抑止（切断しない、くらい遅くてもしらない）
            catch
            {
                VMwareOperation.Trace.Log("Force disconnect to " + this.Machine.Name);
            }

            if (watcher != null && watcher.Aborted)
            {
                System.Threading.Thread.CurrentThread.Abort();
            }

            // An exception thrown out of OperationWait is only logged by the catch above, but a
            // TimeoutException recorded on the watcher is still rethrown here.
            if (watcher != null && watcher.Exception is TimeoutException)
            {
                throw watcher.Exception;
            }

            Manager esxcli = DbUtil.GetInstalledManager(this.Machine);

            this.UpdateCmdbMachineStatus(PowerStatus.Stopping, OperatingSystemStatus.Running);

            this.ProgressPercentage = 50;

            // 再起動処理
            this.WaitForVMwareAgentService(ref conn, sleepTimeSpan, true);

            // WaitForVMwareAgentService takes the connection by reference and may replace it, so
            // the host is looked up again on the connection now held.
            hs = FindHostSystem(conn, this.Machine);
            HostConnectionWatcher sessionWatcher2 = new HostConnectionWatcher(hs, false);
            VMwareWatcher watcher2 = new VMwareWatcher(this, sessionWatcher2, this.Manager, this.TimeLeft);
            OperationWait(watcher2);

            if (watcher2.Aborted)
            {
                System.Threading.Thread.CurrentThread.Abort();
            }

            if (watcher2.Exception is TimeoutException)
            {
                throw watcher2.Exception;
            }

            this.UpdateCmdbMachineStatus(PowerStatus.Starting, OperatingSystemStatus.Starting);

            // Sync Agent
            if (esxcli.ConnectionStatus != ConnectionStatus.Connected)
            {
                // The installed manager is marked Disconnected only if it does not already report
                // Connected.
                DbUtil.UpdateManagerConnection(esxcli, ConnectionStatus.Disconnected);
            }

            this.ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }
    }
}
