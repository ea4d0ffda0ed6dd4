/*
 * Runs background tasks through paired queues and worker threads. TaskManager owns one channel and
 * one executer per task kind. Add asks a factory for tasks and enqueues each task on the channel
 * that matches its Type. Each TaskExecuteManager starts its own thread in its constructor, blocks
 * on its channel's Wait event and runs tasks one at a time, swallowing their exceptions.
 * TaskEndWait closes the channels and waits for them to drain, End stops the executers, and each
 * of these waits is capped at 60 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace MireZa.Performance
{
    /// <summary>
    /// 収集管理マネージャ。
    /// </summary>
    public class TaskManager
    {
        /// <summary>
        /// 収集インスタンス用。
        /// </summary>
        public GatheringInstanceTaskChannel GITaskChannel;

        /// <summary>
        /// 収集インスタンス用。
        /// </summary>
        public GatheringInstanceTaskExecuter GITaskExecuter;

        /// <summary>
        /// クライアントへの通知用。
        /// </summary>
        public TaskChannel ClientNoticeTaskChannel;

        /// <summary>
        /// クライアントへの通知用。
        /// </summary>
        public TaskExecuteManager ClientNoticeTaskExecuter;

        /// <summary>
        /// PVMの情報反映用。
        /// </summary>
        public TaskChannel PvmResourceTaskChannel;

        /// <summary>
        /// PVMの情報反映用。
        /// </summary>
        public TaskExecuteManager PvmResourceTaskExecuter;

        /// <summary>
        /// 閾値情報取得用。
        /// </summary>
        public TaskChannel ThresholdInstanceTaskChannel;

        /// <summary>
        /// 閾値情報取得用。
        /// </summary>
        public TaskExecuteManager ThresholdInstanceTaskExecuter;

        /// <summary>
        /// 閾値設定用。
        /// </summary>
        public TaskChannel ThresholdSettingTaskChannel;

        /// <summary>
        /// 閾値設定用。
        /// </summary>
        public TaskExecuteManager ThresholdSettingTaskExecuter;

        /// <summary>
        /// 仮想環境変更通知用。
        /// </summary>
        public TaskChannel PVMNoticeTaskChannel;

        /// <summary>
        /// 仮想環境変更通知用。
        /// </summary>
        public TaskExecuteManager PVMNoticeTaskExecuter;

        /// <summary>
        /// 性能情報ステータスクライアント通知用
        /// </summary>
        public PerformanceInformationStatusClientNoticeTaskChannel
            PerfInfoStatusClientNoticeTaskChannel;

        /// <summary>
        /// 性能情報ステータスクライアント通知用
        /// </summary>
        public TaskExecuteManager PerfInfoStatusClientNoticeTaskExecuter;

        /// <summary>
        /// 収集設定変更用。
        /// </summary>
        public TaskChannel CollectSettingTaskChannel;

        /// <summary>
        /// 収集設定変更用。
        /// </summary>
        public TaskExecuteManager CollectSettingTaskExecuter;

        /// <summary>
        /// 終了するか。
        /// </summary>
        private bool IsEnd;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public TaskManager()
        {
            // Each TaskExecuteManager starts its worker thread in its constructor, so the seven
            // built here are already running when this constructor returns.
            GITaskChannel = new GatheringInstanceTaskChannel();
            GITaskExecuter = new GatheringInstanceTaskExecuter(GITaskChannel);

            ClientNoticeTaskChannel = new TaskChannel();
            ClientNoticeTaskExecuter = new TaskExecuteManager(ClientNoticeTaskChannel);

            // PvmResourceTaskChannel refuses a new task while one is queued or running, so only
            // one PVM resource update is in flight at a time.
            PvmResourceTaskChannel = new PvmResourceTaskChannel();
            PvmResourceTaskExecuter = new TaskExecuteManager(PvmResourceTaskChannel);

            ThresholdInstanceTaskChannel = new TaskChannel();
            ThresholdInstanceTaskExecuter = new TaskExecuteManager(ThresholdInstanceTaskChannel);

            ThresholdSettingTaskChannel = new TaskChannel();
            ThresholdSettingTaskExecuter = new TaskExecuteManager(ThresholdSettingTaskChannel);

            PVMNoticeTaskChannel = new TaskChannel();
            PVMNoticeTaskExecuter = new TaskExecuteManager(PVMNoticeTaskChannel);

            PerfInfoStatusClientNoticeTaskChannel =
                new PerformanceInformationStatusClientNoticeTaskChannel();
            PerfInfoStatusClientNoticeTaskExecuter =
                new TaskExecuteManager(PerfInfoStatusClientNoticeTaskChannel);

            CollectSettingTaskChannel = new TaskChannel();
            CollectSettingTaskExecuter = new TaskExecuteManager(CollectSettingTaskChannel);

            IsEnd = false;
        }
        /// <summary>
        /// タスクを追加します。
        /// </summary>
        /// <param name="tf">タスクの元。</param>
        public virtual void Add(TaskFactory tf)
        {
            try
            {
                // The lock makes Make and routing a single step, so tasks from two Add calls are
                // not interleaved across the channels.
                lock (this)
                {
                    // After TaskEndWait or End, no factory is asked for tasks.
                    if (IsEnd == true)
                    {
                        return;
                    }

                    TaskInformation[] array = tf.Make();

                    // A null array means there is nothing to queue; an empty array also queues
                    // nothing.
                    if (array == null)
                    {
                        return;
                    }

                    for (int i = 0; i < array.Length; i++)
                    {
                        // Tasks whose Type matches no branch are dropped without notice. Gathering
                        // tasks are cast to TIPerformanceInformation for the gathering channel.
                        if (array[i].Type == TaskType.Gathering)
                        {
                            GITaskChannel.Add((TIPerformanceInformation)array[i]);
                        }
                        else if (array[i].Type == TaskType.SendClient)
                        {
                            ClientNoticeTaskChannel.Add(array[i]);
                        }
                        else if (array[i].Type == TaskType.PvmResourse)
                        {
                            PvmResourceTaskChannel.Add(array[i]);
                        }
                        else if (array[i].Type == TaskType.ThresholdInstance)
                        {
                            ThresholdInstanceTaskChannel.Add(array[i]);
                        }
                        else if (array[i].Type == TaskType.ThresholdSetting)
                        {
                            ThresholdSettingTaskChannel.Add(array[i]);
                        }
                        else if (array[i].Type == TaskType.CollectSetting)
                        {
                            CollectSettingTaskChannel.Add(array[i]);
                        }
                        else if (array[i].Type == TaskType.PVMNotice)
                        {
                            PVMNoticeTaskChannel.Add(array[i]);
                        }
                        else if (array[i].Type == TaskType.SendAgentStatusClient)
                        {
                            PerfInfoStatusClientNoticeTaskChannel.Add(array[i]);
                        }
                    }
                }
            }
            catch (TaskException)
            {
                // A TaskException, such as the PVM channel's busy error, reaches the caller
                // without an event-log entry. Any other failure is reported together with the
                // factory type before it is rethrown.
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.Notify(
                    RmEventLogID.TaskAddError, e.Message, tf.GetType());
                throw;
            }
        }

        /// <summary>
        /// 終了を伝えてから停止します。
        /// </summary>
        public void TaskEndWait()
        {
            // The channels stop accepting tasks first. Each channel End then waits, one after
            // another, up to 60 seconds for its queue to empty while the executers keep draining
            // it.
            IsEnd = true;

            PvmResourceTaskChannel.End();
            ClientNoticeTaskChannel.End();
            GITaskChannel.End();
            ThresholdInstanceTaskChannel.End();
            ThresholdSettingTaskChannel.End();
            CollectSettingTaskChannel.End();
            PVMNoticeTaskChannel.End();
            PerfInfoStatusClientNoticeTaskChannel.End();
        }

        /// <summary>
        /// 停止します。
        /// </summary>
        public void End()
        {
            // If this runs before TaskEndWait, the worker threads exit with tasks still queued. A
            // later channel End then waits its full 60 seconds, because nothing dequeues the last
            // item.
            IsEnd = true;

            PvmResourceTaskExecuter.End();
            ClientNoticeTaskExecuter.End();
            GITaskExecuter.End();
            ThresholdInstanceTaskExecuter.End();
            ThresholdSettingTaskExecuter.End();
            CollectSettingTaskExecuter.End();
            PVMNoticeTaskExecuter.End();
            PerfInfoStatusClientNoticeTaskExecuter.End();
        }
    }

    /// <summary>
    /// タスクの通路。
    /// </summary>
    public class TaskChannel
    {
        /// <summary>
        /// 待機しているタスク。
        /// </summary>
        protected Queue _Waitings;

        /// <summary>
        /// 待機フラグ。
        /// </summary>
        public System.Threading.ManualResetEvent Wait;

        /// <summary>
        /// 終了待機フラグ。
        /// </summary>
        protected System.Threading.ManualResetEvent _EndWait;

        /// <summary>
        /// 追加できないフラグ。
        /// </summary>
        protected bool _IsEnd;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public TaskChannel()
        {
            // Wait is set while tasks are queued and reset when the queue empties, and _EndWait is
            // the reverse. _EndWait starts set, so End on a channel that never got a task returns
            // at once.
            _Waitings = new Queue();
            Wait = new System.Threading.ManualResetEvent(false);
            _EndWait = new System.Threading.ManualResetEvent(true);
            _IsEnd = false;
        }

        /// <summary>
        /// タスクを追加します。
        /// </summary>
        /// <param name="ti">追加するタスク。</param>
        public virtual void Add(TaskInformation ti)
        {
            lock (this)
            {
                // Tasks added after End, and null tasks, are dropped without an error.
                if (_IsEnd == true || ti == null)
                {
                    return;
                }
                _Waitings.Enqueue(ti);
                Wait.Set();
                // Resetting _EndWait marks the channel busy, so End keeps waiting until Get takes
                // the last task.
                _EndWait.Reset();
            }
        }

        /// <summary>
        /// タスクを取得します。
        /// </summary>
        /// <returns>取得したタスク。</returns>
        public TaskInformation Get()
        {
            lock (this)
            {
                // An empty Get resets Wait, so the executer's next WaitOne blocks instead of
                // looping.
                if (_Waitings.Count == 0)
                {
                    Wait.Reset();
                    return null;
                }

                TaskInformation task = (TaskInformation)_Waitings.Dequeue();
                if (_Waitings.Count == 0)
                {
                    Wait.Reset();
                    // _EndWait is set when the last task is taken, not when it finishes, so End
                    // can return while that task is still running.
                    _EndWait.Set();
                }

                return task;
            }
        }

        /// <summary>
        /// 追加を終了し待機したタスクがなくなるまで待ちます。
        /// </summary>
        public void End()
        {
            // From here on, no Add enqueues anything, but tasks already queued are still taken by
            // the executer.
            _IsEnd = true;
            //カウンタ情報取得または特定処理取得の実行中で
            //異常にかかると処理が終了しないことがあり、
            //論リソース解放ができなくなる問題対応
            //異常対応として、60秒経過しても処理が終わらない場合、
            //待機処理の待ち合わせを終わらせる。
            if (_EndWait.WaitOne(60000, false) != true)
            {
                //60秒経過しても処理が終了しなければログを残します。
                ServiceRegistry.Service.WriteLine(
                  TraceLevel.Verbose, "TaskChannel.End() is timeout.");
            }
        }

        /// <summary>
        /// タスクをクリアします。
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                // Pending tasks are discarded without running, and the channel stays open to new
                // adds because _IsEnd is left as it is.
                _Waitings.Clear();
                Wait.Reset();
                _EndWait.Set();
            }
        }
    }

    /// <summary>
    ///【PVM】リソースを作成するタスク用の通路。
    /// </summary>
    public class PvmResourceTaskChannel : TaskChannel
    {
        /// <summary>
        /// 作成されているタスクを消してから、タスクを追加します。
        /// </summary>
        /// <param name="ti">追加するタスク。</param>
        public override void Add(TaskInformation ti)
        {
            lock (this)
            {
                // The busy check runs before the end and null checks, so while an update is queued
                // or executing, even a null task gets a TaskException.
                if (ServiceRegistry.TaskManager.PvmResourceTaskExecuter.IsExecuting == true
                  || _Waitings.Count != 0)
                {
                    throw new TaskException(RmServer.ErrNowReflectingPvmResouces);
                }

                if (_IsEnd == true || ti == null)
                {
                    return;
                }
                _Waitings.Enqueue(ti);
                Wait.Set();
                _EndWait.Reset();
            }
        }
    }

    /// <summary>
    /// 性能情報ステータスクライアント通知用の通路
    /// </summary>
    public class PerformanceInformationStatusClientNoticeTaskChannel : TaskChannel
    {
        /// <summary>
        /// タスクを追加します。
        /// </summary>
        /// <param name="ti">追加するタスク。</param>
        public override void Add(TaskInformation ti)
        {
            lock (this)
            {
                if (ti == null)
                {
                    return;
                }
                // Every queued item is cast to TIGroupPerformanceInformationStatusClientNotice, so
                // this channel can carry only that type. A task whose ID is already queued is
                // dropped, but one matching the task now executing is still queued.
                foreach (TIGroupPerformanceInformationStatusClientNotice tiInfo in _Waitings)
                {
                    if (tiInfo.ID == ((TIGroupPerformanceInformationStatusClientNotice)ti).ID
                       )
                    {
                        return;
                    }
                }

                if (_IsEnd == true)
                {
                    return;
                }
                _Waitings.Enqueue(ti);
                Wait.Set();
                _EndWait.Reset();
            }
        }
    }

  /// <summary>
  /// 複数スレッドで同時にタスクを実行する管理者。
  /// </summary>
  public class TaskExecuteManager
  {
    /// <summary>
    /// どこからタスクを取得するか。
    /// </summary>
    private TaskChannel TaskChannel;

    /// <summary>
    /// 監視スレッド。
    /// </summary>
    private System.Threading.Thread MonitorThread;

    /// <summary>
    /// 終了フラグ。
    /// </summary>
    private bool IsEnd;

    /// <summary>
    /// 終了待機フラグ。
    /// </summary>
    private System.Threading.ManualResetEvent _EndWait;

    /// <summary>
    /// 実行中か。
    /// </summary>
    public bool IsExecuting;

    /// <summary>
    /// 指定したタスク通路からタスクを取得して、実行するクラスを作成します。
    /// </summary>
    /// <param name="channel">通路。</param>
    public TaskExecuteManager(TaskChannel channel)
    {
      TaskChannel = channel;
      IsEnd = false;
      _EndWait = new System.Threading.ManualResetEvent(false);
      // スレッド起動
      MonitorThread = new System.Threading.Thread(new System.Threading.ThreadStart(Start));
      MonitorThread.Start();
      
      IsExecuting = false;
    }

    /// <summary>
    /// 実行をします。
    /// </summary>
    public void Start()
    {
      try
      {
        while (IsEnd == false)
        {
          // Wait stays set while the channel has tasks, so the loop runs one task after another
          // without blocking until Get empties the queue.
          TaskChannel.Wait.WaitOne();

          // This is set as soon as the thread wakes and before Get, and it is the flag
          // PvmResourceTaskChannel.Add checks to refuse overlapping work.
          IsExecuting = true;
          try
          {
            if (IsEnd==true)
            {
              return;
            }

            // On the status notice channel, each task stays queued for one second before it is
            // taken. During that second, further adds with the same ID are dropped by the channel.
            if ( TaskChannel is PerformanceInformationStatusClientNoticeTaskChannel )
            {
              // エージェント状態肘ジタスクの場合１秒スリープします。
              System.Threading.Thread.Sleep(1000);
              if (IsEnd == true)
              {
                return;
              }
            }
            

            TaskInformation ti = TaskChannel.Get();
            if (ti == null)
            {
              // Null means the queue was empty, for example after Clear or after End's Set. The
              // loop returns to WaitOne, which Get has just reset.
              continue;
            }

            try
            {
              ti.Execute();
            }
            catch
            {
              // タスクの実行が失敗しても、例外を外に出さない。
            }
          }
          finally
          {
            IsExecuting = false;
          }
        }
      }
      finally
      {
        // Tells End that the thread has left its loop, whether through IsEnd or through an
        // exception.
        _EndWait.Set();
      }
    }

    /// <summary>
    /// 停止をします。
    /// </summary>
    public void End()
    {
      IsEnd = true;
      // Setting Wait wakes a thread blocked in WaitOne so it sees IsEnd and leaves. A task that is
      // already executing is not interrupted, so the wait below can time out.
      TaskChannel.Wait.Set();
      //カウンタ収集情報取得または特定処理情報取得の実行中で
      //異常にかかると処理が終了しないことがあり、
      //論リソース解放ができなくなる問題対応
      //異常対応として、60秒経過しても処理が終わらない場合、
      //待機処理の待ち合わせを終わらせる。
      if (_EndWait.WaitOne(60000, false) != true)
      {
          //60秒経過しても処理が終了しなければログを残します。
          ServiceRegistry.Service.WriteLine(
            TraceLevel.Verbose, "TaskExecuteManager.End() is timeout.");
      }
    }
  } // TaskExecuteManager
}
