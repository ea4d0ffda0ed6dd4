/*
 * Powers on a virtual machine and, unless a quick start is requested, waits for selected guest OS
 * services to come up. The work is split into four phases dispatched by number, and the phases
 * pass state through fields. Phase 1 sets vm, phase 2 sets VmServerManager and OsServiceSettings,
 * and phase 3 sets Script, which phase 4 and CleanUpOperation use, so the phases rely on running
 * in order. The CMDB record is set to powered on in phase 1 and to the observed OS status in phase
 * 2.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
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
    public class Startup : PowerOperation, IStartup
    {
        /// <summary>
        /// Fixed at construction. The two-argument constructor passes false.
        /// </summary>
        private bool isQuick;
        private VirtualMachine vm;
        private Manager VmServerManager;
        private OsServiceSetting[] OsServiceSettings;
        private GuestOsScript Script;
        /// <summary>
        /// Set once by the constructor from DbUtil.GetRunningInfo and later handed to phase 3.
        /// </summary>
        private readonly CustomProfile CustomProfile;
        private readonly CustomPropertyUtils CustomProperties;

        public bool IsQuick
        {
            get { return isQuick; }
        }

        public Startup(Manager manager, Machine machine, bool isQuick)
            : base(manager, machine, VMwareOperation.GetTimeout("Startup", 600))
        {
            this.isQuick = isQuick;
            ServerDefinition serverDefinition = null;
            ServerGroup serverGroup1 = null;
            ServerGroup serverGroup2 = null;
            CustomProfile customProfile = null;
            CustomPropertyUtils customProperties = null;
            // GetRunningInfo fills five values, but only the custom profile and custom properties
            // are kept. The server definition and both groups are discarded.
            DbUtil.GetRunningInfo(machine, ref serverDefinition, ref serverGroup1, ref serverGroup2, ref customProfile, ref customProperties);
            CustomProfile = customProfile;
            CustomProperties = customProperties;
        }

        public Startup(Manager manager, Machine machine)
            : this(manager, machine, false)
        {
        }

        protected override void WorkerImpl(int phase)
        {
            // A phase number other than 1 to 4 does nothing.
            switch (phase)
            {
                case 1:
                    WorkerPhase1();
                    break;
                case 2:
                    WorkerPhase2();
                    break;
                case 3:
                    WorkerPhase3();
                    break;
                case 4:
                    WorkerPhase4();
                    break;
            }
        }

        private void WorkerPhase1()
        {
            VMwareOperation.Trace.Log(string.Format("called : {0} quick:{1}", Machine.Name, IsQuick.ToString()));
            CheckManagerConnectionStatus();
            Connection con = GetConnection(Manager);
            vm = FindVirtualMachine(con, Machine);
            vm.RefreshAll();
            VMwareOperation.Trace.Log(string.Format("Tools = [{0}] Power = [{1}] HeartBeat = [{2}] State = [{3}] Ready=[{4}]", vm.ToolsStatus, vm.PowerState, vm.HeartbeatStatus, vm.GuestState, vm.OperationsReady));
            VMwareOperation.Trace.Log("IpAddress = " + vm.IPAddress);

            CheckAssociatedEsxState(vm);

            // A machine that is already powered on skips the power-on and retry path and goes
            // straight to the CMDB update and the guest wait.
            if (vm.PowerState != VirtualMachinePowerState.poweredOn)
            {
                CheckNoActiveTask(vm);
                Task task = vm.SetExtraConfig("uuid.action", "keep");
                // SetExtraConfig may return no task, in which case there is nothing to wait for.
                if (task != null)
                    WaitFor(task);

                Task poweronTask = WaitForTask(vm.PowerOn());

                try
                {
                    CheckIsVmUsedByAnotherEsx(poweronTask);
                }
                catch (InvalidVMServerException ex)
                {
                    // CheckIsVmUsedByAnotherEsx で InvalidVMServerException が発生した場合
                    // レジストリ WaitForRetryPowerOn 秒待ち、 PowerOnしてみる
                    try
                    {
                        VMwareOperation.Trace.Log(ex.Message);
                        // The registry value counts seconds and defaults to 1. For example, a
                        // value of 5 sleeps 5000 ms before one more power-on attempt.
                        int wait = (int)VMwareOperation.registry.GetRegistryValue("WaitForRetryPowerOn", 1);
                        VMwareOperation.Trace.Log("Retry PowerOn_Task after Sleep : " + wait);
                        System.Threading.Thread.Sleep(wait * 1000);
                        Task retryPowerOnTask = WaitForTask(vm.PowerOn());
                        CheckIsVmUsedByAnotherEsx(retryPowerOnTask); // 起動したESXサーバが指定VMに対して有効かを確認する
                    }
                    catch (Exception innerEx)
                    {
                        VMwareOperation.Trace.Log(innerEx.Message);
                        // Any failure of the single retry is logged and replaced by an
                        // InvalidVMServerException. It carries the first failure's message, with
                        // that first exception as its inner exception.
                        throw new InvalidVMServerException(ex.Message, ex);
                    }
                }
            }

            UpdateCmdbMachineStatus(PowerStatus.PoweredOn);

            ProgressPercentage = 20;

            VMwareOperation.Trace.Log("Start Wait OS Status == running : " + Machine.Name);
            SuspendUntil(vm, GuestState.running);
            VMwareOperation.Trace.Log("ok : " + Machine.Name);
        }

        /*----------------------------------------------------------------------------
         * Phase2
         *    Wait Heartbeat
         *----------------------------------------------------------------------------*/
        private void WorkerPhase2()
        {
            VMwareOperation.Trace.Log(string.Format("called : {0} quick:{1}", Machine.Name, IsQuick.ToString()));

            ProgressPercentage = 60;

            if (!IsQuick)
                WaitForIpSettingGuestOsConfigured(vm);

            // Only a registry value of exactly 1 turns the heartbeat wait on. Quick and normal
            // starts read separate values, and both default to 0.
            bool isWaitHB = IsQuick ? (int)VMwareOperation.registry.GetRegistryValue("QuickStartUpWithHB", 0) == 1
                                    : (int)VMwareOperation.registry.GetRegistryValue("StartUpWithHB", 0) == 1;
            if (isWaitHB)
            {
                VMwareOperation.Trace.Log("Start Wait Heartbeat == green : " + Machine.Name);
                WaitFor(vm, ManagedEntityStatus.green);
                CheckHeartbeatStatus(vm, ManagedEntityStatus.green);
            }

            // The machine is refreshed so the CMDB receives the OS status derived from the states
            // seen after the waits above.
            vm.RefreshAll();
            UpdateCmdbMachineStatus(VMwareVirtualMachine.ConvertOSS(vm.PowerState, vm.GuestState, vm.ToolsStatus));

            // Extra pause in seconds after start-up, again chosen by quick or normal mode. A value
            // of 0 or less skips it.
            int wait = IsQuick ? (int)VMwareOperation.registry.GetRegistryValue("WaitAfterQuickStartUp", 0)
                               : (int)VMwareOperation.registry.GetRegistryValue("WaitAfterStartUp", 0);
            if (wait > 0)
                System.Threading.Thread.Sleep(wait * 1000);

            VmServerManager = CheckAssociatedEsxState(vm);

            if (isQuick)
            {
                ProgressPercentage = 100;
                VMwareOperation.Trace.Log("ok : " + Machine.Name);
                return;
            }

            // Only services flagged WaitForStartup are kept. If none are, the start ends here at
            // 100 percent.
            OsServiceSettings = DbUtil.GetOsServiceSettings(Machine).Where(s => s.WaitForStartup).ToArray();
            if (OsServiceSettings.Length <= 0)
            {
                ProgressPercentage = 100;
                VMwareOperation.Trace.Log("ok : " + Machine.Name);
                return;
            }

            // Missing VMware Tools is reported as information, not as an error, and the start
            // completes without the service check.
            if (vm.ToolsStatus == VirtualMachineToolsStatus.toolsNotInstalled)
            {
                string message = string.Format(Resource.VMwareToolsNotInstalled, Machine.Name);
                ZenvoNor.Provider.VM.VMware.Logger.Out.Trace1(message);
                NotifyMessage(EventHistoryLevel.Information, message);

                ProgressPercentage = 100;
                VMwareOperation.Trace.Log("ok : " + Machine.Name);
                return;
            }

            // Display names are joined with commas, for example "Web,DB", for the start message.
            string serviceNames = string.Join(",",
                            (from service in OsServiceSettings select service.DisplayName).ToArray());
            string message2 = string.Format(Resource.ServiceStartupConfirmStart, Machine.Name, serviceNames);
            ZenvoNor.Provider.VM.VMware.Logger.Out.Trace1(message2);
            NotifyMessage(message2);

            VMwareOperation.Trace.Log("Wait for operations ready  : " + Machine.Name);
            SuspendUntil(vm, new GuestOsOperationReady(vm));
            VMwareOperation.Trace.Log("ok : " + Machine.Name);
        }

        /*----------------------------------------------------------------------------
         * Phase3
         *  Copy file, Invoke settings program, Wait for started
         *  Wait Service Status == Running
         *  Initialize GuestOsScript
         *----------------------------------------------------------------------------*/
        private void WorkerPhase3()
        {
            VMwareOperation.Trace.Log(string.Format("called : {0} quick:{1}", Machine.Name, IsQuick.ToString()));
            DeployFile tailCommandFile = null;
            try
            {
                // TimeLeft divided by 1000 is passed as the remaining budget. Integer division
                // drops the remainder, so 125500 becomes 125.
                InvokeWaitForServiceStarted(vm, Machine, OsServiceSettings, VmServerManager, CustomProfile, CustomProperties, TimeLeft / 1000,
                                            out tailCommandFile, out this.Script);
                // This error is thrown inside the try block, so, like every other failure here, it
                // reaches callers as an InvalidStateException with the original message embedded.
                if (Script.IsNull())
                    throw new OperationException(string.Format(Resource.NotFoundGuestOsAuthentication, Machine.Name));
            }
            catch (Exception e)
            {
                ZenvoNor.Provider.VM.VMware.Logger.Out.Exception(e);
                throw new InvalidStateException(string.Format(Resource.FailedWaitForOsServiceStarted, Machine.Name, e.Message));
            }

            VMwareOperation.Trace.Log("Start Wait Service Status == running : " + Machine.Name);
            // The map's predicate accepts every exception and pairs it with InvalidStateException
            // for the wait on Script that follows.
            SetExceptionMap(e => true, typeof(InvalidStateException));
            SuspendUntil(this.Script);
            VMwareOperation.Trace.Log("ok : " + Machine.Name);
        }

        /*----------------------------------------------------------------------------
         * Phase4
         *   Check outputted message
         *----------------------------------------------------------------------------*/
        private void WorkerPhase4()
        {
            VMwareOperation.Trace.Log(string.Format("called : {0} quick:{1}", Machine.Name, IsQuick.ToString()));
            try
            {
                // Uses the same integer-division budget as phase 3, recomputed from the time left
                // now.
                CheckServiceStartedScript(Machine, Script, TimeLeft / 1000);
            }
            catch (Exception e)
            {
                ZenvoNor.Provider.VM.VMware.Logger.Out.Exception(e);
                throw new InvalidStateException(string.Format(Resource.FailedWaitForOsServiceStarted, Machine.Name, e.Message));
            }

            ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + Machine.Name);
        }

        /// <summary>
        /// Extends the base resume log entry with the operation name and the machine name.
        /// </summary>
        protected override void ResumeWorkerLog()
        {
            base.ResumeWorkerLog();
            VMwareOperation.Trace.Log(OperationName + " : " + Machine.Name);
        }

        protected override void CleanUpOperation()
        {
            try
            {
                // Script stays unset until phase 3 assigns it, so runs that end earlier skip
                // disposal.
                if (Script.IsNotNull())
                {
                    // ソフトウェア導入・プロビ等の子オペを管理しているタスク用掲示板はサーバ終了時にクリーンアップされるが
                    // それ以外の経路で実施される子オペを管理しているタスク用掲示板が放置されるため明示的に終了させる
                    try
                    {
                        // Only a VMwareMessagingException is turned into a notification at its own
                        // level. Any other exception from Dispose propagates, and the finally
                        // block still runs the base cleanup.
                        Script.Dispose();
                    }
                    catch (VMwareMessagingException e)
                    {
                        // 正常終了の場合でも、VMwareMessagingException に変換され、異常終了の制御を行う例外として上位でハンドリングされ
                        // ステータスがエラーになってしまう
                        // VMwareMessagingException の　Level が Verbose の場合(異常終了の処理の制御を行わない)場合は上位層へ継続しNotify させ、
                        // 上位層の CheckNodeStartupScript において Verbose 出力（STATUSに影響を与えない出力)のハンドリングをさせる
                        NotifyMessage(e.Level, e.Message);
                    }
                }
            }
            finally
            {
                base.CleanUpOperation();
            }
        }
    }
}
