/*
 * Schedules and runs the periodic close of Windows performance-counter shared resources.
 * OnTimerWinSRCManager arms a one-shot timer from the configured base time and an interval in
 * hours. Each firing builds a TFSharedResourceClosing factory, hands it to the task manager and
 * then re-arms the timer. The factory yields either the closing task alone, or the closing task
 * placed between delete and re-create tasks for the Windows gathering instances. The closing task
 * names ServiceRegistry.WinSRCManager as its executer. OnTimerWinSRCManager.Execute runs
 * CloseSharedResources on a thread-pool thread and aborts that thread if the call outlasts the
 * performance-counter timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Timers;

namespace MireZa.Performance
{
    /// <summary>
    /// タイマー時間にWindosの共有リソースのクローズを呼ぶ場合のタイマー管理用。
    /// </summary>
    public class OnTimerWinSRCManager : TaskExecuter
    {
        /// <summary>
        /// 時間を監視するためのオブジェクト。
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// 間隔。
        /// </summary>
        private TimeSpan interval;

        /// <summary>
        /// 基準時間。
        /// </summary>
        private DateTime baseTime;

        /// <summary>
        /// SRC用のTaskFactory
        /// </summary>
        private TFSharedResourceClosing tfCSRInstance;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public OnTimerWinSRCManager()
        {
            try
            {
                ServiceRegistry.Service.WriteTrace(
                                  "OnTimerWinSRCManager.OnTimerWinSRCManager",
                                  true, TraceLevel.Verbose);

                // These defaults leave the timer unarmed: StartTimer does nothing while timer is
                // null or interval is zero, so nothing fires until Init runs with the feature
                // enabled.
                this.baseTime = DateTime.UtcNow;
                this.interval = TimeSpan.Zero;
                this.timer = null;
            }
            finally
            {

                ServiceRegistry.Service.WriteTrace(
                                  "OnTimerWinSRCManager.OnTimerWinSRCManager",
                                  false, TraceLevel.Verbose);
            }

        }

        /// <summary>
        /// 初期化をします。
        /// </summary>
        public void Init(InitializedData initData)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("OnTimerWinSRCManager.Init"
                                                       , true, TraceLevel.Info);
                // When the setting is off, no timer is created, so a later End finds timer null
                // and does nothing.
                if (initData.CSRSetting.Enable != true)
                {
                    return;
                }


                // The base time is kept in UTC, the same scale as the UtcNow default set in the
                // constructor.
                baseTime = initData.CSRSetting.Basetime.ToUniversalTime();
                // The interval is read as whole hours: a setting of 6 gives 06:00:00. A setting of
                // 0 gives TimeSpan.Zero, which StartTimer skips, so the timer never runs.
                interval = new TimeSpan(initData.CSRSetting.Interval,0,0);

                timer = new System.Timers.Timer();
                timer.Elapsed += new ElapsedEventHandler(OnTimer);
                // AutoReset is off, so each firing is one-shot. OnTimer re-arms the timer in its
                // finally block, and each delay is recomputed from the base time rather than
                // repeating a fixed period.
                timer.AutoReset = false;

                StartTimer();

            }
            finally 
            {
                ServiceRegistry.Service.WriteTrace("OnTimerWinSRCManager.Init"
                                                    , false, TraceLevel.Info);
            }
            

        }

        /// <summary>
        /// 停止をします。
        /// </summary>
        public void End()
        {
            try
            {
                ServiceRegistry.Service.WriteTrace(
                    "OnTimerWinSRCManager.End", true, TraceLevel.Info);
                // The timer is null when Init skipped it or End already ran, so EndTimer is
                // reached only when there is a timer to dispose.
                if (timer != null)
                {
                    EndTimer();
                }

            }
            finally 
            {
                ServiceRegistry.Service.WriteTrace(
                      "OnTimerWinSRCManager.End", false, TraceLevel.Info);

            }
            
        }

        /// <summary>
        /// タイマーを起動します。
        /// </summary>
        private void StartTimer()
        {
            // This shares the lock with EndTimer, so a re-arm from OnTimer cannot touch a timer
            // that End is disposing. Because of the null test, no re-arm happens after End.
            lock (this)
            {
                if (timer != null && interval != TimeSpan.Zero)
                {
                    // 次の開始基準時間までの、実行間隔(ミリ秒)を取得。
                    timer.Interval = RmTime.GetInterval(baseTime, interval);
                    timer.Enabled = true;

                }
            }
        }

        /// <summary>
        ///  タイマーを停止する。
        /// </summary>
        private void EndTimer()
        {
            lock(this)
            {
                timer.Enabled = false;
                timer.Dispose();
                // Nulling the field is what stops OnTimer's finally block from re-arming the timer
                // after shutdown.
                timer = null;
            }
        }
        
        /// <summary>
        /// timerのイベントハンドラ
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnTimer(object source, ElapsedEventArgs e)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace(
                                   "OnTimerWinSRCManager.OnTimer",
                                     true, TraceLevel.Verbose);

                // The run is skipped while the service is not running or an abort end has begun.
                // The return still passes through finally, so the timer is re-armed and checks
                // again at the next firing.
                if (ServiceRegistry.Service.Status != RmServiceStatus.Run ||
                    ServiceRegistry.IsAbortEndStart == true)
                {
                    return;

                }
                //タスクのキューにSRCの処理（同期する設定の場合は、他のタスク
                //削除と追加が伴う)を追加
                this.tfCSRInstance = new TFSharedResourceClosing(
                                            ServiceRegistry.DefaultData
                                            .CSRSetting.IsAsync, false);
                // IsAsync picks the factory's shape: true queues only the closing task, and false
                // also deletes and re-creates each Windows gathering instance around it. The
                // access-error flag is passed as false for timer runs.
                ServiceRegistry.TaskManager.Add(this.tfCSRInstance);
            

            }
            catch (Exception ex)
            {
              // Errors from building or queuing the task are logged and do not stop the schedule;
              // the finally still re-arms the timer.
              ServiceRegistry.Service.WriteLine(
                  TraceLevel.Error, RmServer.LoggingWarningMessageFormatString,
                  "OnTimerWinSRCManager.OnTimer", ex.Message);
            }
            finally
            {   
                //次のタイマーの起動をする。
                StartTimer();
                ServiceRegistry.Service.WriteTrace(
                                   "OnTimerWinSRCManager.OnTimer",
                                   false, TraceLevel.Verbose);
            }
        }
    
        
        /// <summary>
        /// taskexecuterのExecute実装部、ここでは直接Closeを実行しているため、
        /// Informationを作成する以下の処理は無視します。
        /// </summary>
        /// <param name="ti"></param>
        public void Execute(TaskInformation ti)
		{
            // The delegate stores its own thread here once it starts, so the waiting thread can
            // abort it after a timeout.
            Thread delegateThread = null;

            // The ti argument is not used, because the close call needs no task data.
            PerformanceCounterCloseSharedResourcesMethod 
                methodInstance = delegate
                    {
                        delegateThread = Thread.CurrentThread;
                        try
                        {
                            // Exceptions from the close are written out inside the delegate, so
                            // they do not reach EndInvoke.
                            PerformanceCounter.CloseSharedResources();
                        }
                        catch (Exception e)
                        {
                            ServiceRegistry.Service.WriteLine(
                            "{0} : {1}",
                            e.GetType().FullName,
                            e.Message);
                        }
                    };
            // BeginInvoke runs the delegate on a thread-pool thread, which lets this thread bound
            // its wait instead of blocking on a close that may not return.
            IAsyncResult delInstance 
                        = methodInstance.BeginInvoke(null,/* 完了時。*/ null);
                    
            // WaitOne returns when the close finishes or the timeout runs out. Its return value is
            // ignored, and IsCompleted is tested below instead.
            delInstance.AsyncWaitHandle.WaitOne(
                     ServiceRegistry.DefaultData.PerformanceCounterTimeout, false);
                
                // このメソッド完了または Timeout後に実行されます
                // タイムアウトした場合は、非同期処理のスレッドを中断します。
                if (delInstance.IsCompleted == false)
                {
                    try
                    {
                      // Abort targets the thread still inside CloseSharedResources; any failure to
                      // abort is logged, not thrown.
                      delegateThread.Abort();
                      ServiceRegistry.Service.WriteLine(
                                  TraceLevel.Verbose,
                                  "SRC Execute delegateThreadId is {0}",
                                  delegateThread.ManagedThreadId);
                     }
                     catch (Exception e)
                     {
                        ServiceRegistry.Service.WriteLine(
                        TraceLevel.Error,
                        "Thread About  Exception in OnTimerWinSRCManager Execute with {0}",
                        e.Message );
                    }
                }
                else
                {
                    // Delegate のEndInvokeを呼ぶ
                       methodInstance.EndInvoke(delInstance);
                }
                delegateThread = null;
                methodInstance = null;
                delInstance = null;
		}
    }

    /// <summary>
    /// CSR処理に関する内容(キャンセル用タスク作成）
    /// </summary>
    public class TFSharedResourceClosing : TaskFactory
    {
        /// <summary>
        /// True when the closing task is to run alone, without delete and re-create tasks around
        /// it.
        /// </summary>
        private bool isAsync;
        /// <summary>
        /// This value is passed to every TISharedResourceClosing that this factory builds.
        /// </summary>
        private bool isAccessError;

        public TFSharedResourceClosing(bool isOnly, bool isServerAccessError)
        {
            this.isAsync = isOnly;
            this.isAccessError = isServerAccessError;
        }

        public override TaskInformation[] Make()
        {

            try
            {
                ServiceRegistry.Service.WriteTrace("TFSharedResourceClosing.Make",
                                      true, TraceLevel.Info);

                // Fetched before the branch, although the asynchronous case returns without using
                // it.
                PerformanceDataGatheringInstance[] gInstances =
                    ServiceRegistry.GatheringInstanceManager.AllInstance();

                if (this.isAsync == true) //CSR非同期の場合は、ここにきた場合のみ
                {
                    ServiceRegistry.Service.WriteLine(
                        "TFSharedResourceClosing Case 1 : Only Run TISharedResourceClosing");

                    // A single closing task that carries null performance information, group and
                    // server.
                    return new TIPerformanceInformation[1]
                        {new TISharedResourceClosing(ServiceRegistry.WinSRCManager,
                                                        null, null, null, this.isAccessError)};
                }

                List<WindowsGatheringInstance> list = new List<WindowsGatheringInstance>();
                // Only non-null entries that are WindowsGatheringInstance are kept; other
                // gathering types get no delete or re-create task.
                for (int i = 0; i < gInstances.Length; i++)
                {
                    // gTypeがWindowsGatheringInstanceならば、対象のリストに登録する。
                    if (gInstances[i] != null &&
                        (gInstances[i] is WindowsGatheringInstance) == true)
                    {
                        list.Add(gInstances[i] as WindowsGatheringInstance);
                    }
                }

                // The array has two slots per Windows instance plus one for the close, so 2
                // instances give a length of 5.
                TIPerformanceInformation[] arrayTask =
                    new TIPerformanceInformation[(list.Count * 2) + 1];

                //処理順 2-Cancel-3-4-... とする
                for (int i = 0; i < list.Count; i++)
                {
                    WindowsGatheringInstance ins = list[i];

                    // Deletes fill slots 0 to n-1, the close takes slot n, and re-creates fill n+1
                    // to 2n. For instances A and B the array order is delete A, delete B, close,
                    // make A, make B.
                    arrayTask[i] =
                        new TIPerformanceInformationDeleting(
                        ServiceRegistry.GatheringInstanceManager,
                        ins.PfmInf,
                        ins.Group,
                        ins.Server);

                    // Each re-create task reuses the instance's own performance information,
                    // group, server and gathering span.
                    arrayTask[list.Count + i +1] =
                        new TIPerformanceInformationMaking(
                        ServiceRegistry.GatheringInstanceManager,
                        ins.PfmInf,
                        ins.Group,
                        ins.Server,
                        ins.GatheringTimeSpan,
                        true);
                }
                arrayTask[list.Count] =
                    new TISharedResourceClosing(ServiceRegistry.WinSRCManager,
                                                        null, null, null, this.isAccessError);

                // The logged count is the array length, 2n+1, not the number of instances.
                ServiceRegistry.Service.WriteLine(
                    "TFSharedResourceClosing Case 2 : List Count{0}", arrayTask.Length);
                return arrayTask;

            }
            catch (Exception ex)
            {
              // The error is logged and rethrown, so TaskManager.Add reports it and queues nothing
              // from this call.
              ServiceRegistry.Service.WriteLine(
                  TraceLevel.Error, RmServer.LoggingErrorMessageFormatString,
                  "TFSharedResourceClosing.Make", ex.Message);
                throw;    
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("TFSharedResourceClosing.Make",
                                      false, TraceLevel.Info);
            }
            

        }
    }

    /// <summary>
    /// CSR処理に関する内容(PerfInfo作成タスクは含まない）
    /// </summary>
    public class TISharedResourceClosing : TIPerformanceInformation
    {
        /// <summary>
        /// Public copy of the access-error argument, kept for whoever executes the task.
        /// </summary>
        public bool IsAccessError;

        public TISharedResourceClosing(TaskExecuter executer,
                PerformanceInformation pi, ServerGroupNode sg, SvServerNode sn, bool isAccessError)
            : base(executer, pi, sg, sn)
        {
            this.IsAccessError = isAccessError;
        }
    }
}
