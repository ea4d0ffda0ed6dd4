/*
 * Runs queued gathering tasks on a fixed pool of worker threads fed by one dispatcher thread. The
 * dispatcher blocks on the channel's Wait event, takes a task from Get, and hands it to an idle
 * worker through a per-worker slot plus a pair of events: Waiting is signalled while the worker is
 * idle and Execute while it has a task. Each worker runs its task, reports it to the channel's
 * Remove and signals itself idle again. A shared resource closing task runs alone: the dispatcher
 * waits until every worker is idle both before and after it.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;

namespace MireZa.Performance
{
    /// <summary>
    /// Managing task about gathering the performance information.
    /// </summary>
    public class GatheringInstanceTaskExecuter
    {
        #region
        private GatheringInstanceTaskChannel TaskChannel;
        private Thread MonitorThread;
        private Thread[] WorkerThread;
        private GathereringInstanceWorker[] Worker;
        private TIPerformanceInformation[] TaskInf;
        /// <summary>
        /// Waiting[i] is signalled while worker i is idle and Execute[i] while it has been given a
        /// task; both match slot i of TaskInf.
        /// </summary>
        private ManualResetEvent[] Waiting;
        private ManualResetEvent[] Execute;
        private bool IsEnd;
        /// <summary>
        /// Set when a shared resource closing task is dispatched; the next loop pass waits for all
        /// workers to be idle before getting another task.
        /// </summary>
        private bool isSRCRunning;
        private int WorkorNum;
        #endregion

        #region public methods
        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="taskchennel"></param>
        public GatheringInstanceTaskExecuter(GatheringInstanceTaskChannel taskchennel)
        {
            this.TaskChannel = taskchennel;
            IsEnd = false;

            // Pool size comes from configuration and fixes the length of every array below.
            WorkorNum = ServiceRegistry.DefaultData.GatheringInstanceWorkers;

            WorkerThread = new Thread[WorkorNum];
            Worker = new GathereringInstanceWorker[WorkorNum];
            TaskInf = new TIPerformanceInformation[WorkorNum];
            Waiting = new ManualResetEvent[WorkorNum];
            Execute = new ManualResetEvent[WorkorNum];

            for (int i = 0; i < WorkorNum; i++)
            {
                // Workers start idle and not executing, so each thread blocks on Execute until the
                // dispatcher assigns it a task.
                Waiting[i] = new ManualResetEvent(true);
                Execute[i] = new ManualResetEvent(false);
                Worker[i] = new GathereringInstanceWorker(this.TaskChannel, this, i, Waiting[i], Execute[i]);
                WorkerThread[i] = new Thread(new ThreadStart(Worker[i].Start));
                WorkerThread[i].Start();
            }

            MonitorThread = new Thread(new ThreadStart(Start));
            MonitorThread.Start();
        }

        /// <summary>
        /// Starting
        /// </summary>
        public void Start()
        {
            while (!IsEnd)
            {
                this.TaskChannel.Wait.WaitOne();

                if (isSRCRunning)
                {
                    // Wait for the end of the shared resource closing task
                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start waiting for ending CloseSharedResources");
                    WaitHandle.WaitAll(Waiting);
                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end waiting for ending CloseSharedResources");
                    isSRCRunning = false;
                }

                if (IsEnd)
                {
                    return;
                }

                TIPerformanceInformation nextTask = this.TaskChannel.Get();
                if (nextTask != null)
                {
                    int nextWorkor;
                    // With every worker idle, worker 0 is free and the closing task runs with
                    // nothing else in flight.
                    if (nextTask is TISharedResourceClosing)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start waiting for ending other tasks");
                        WaitHandle.WaitAll(Waiting);
                        ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end waiting for ending other tasks");
                        nextWorkor = 0;
                        isSRCRunning = true;
                    }
                    else
                    {
                        // Blocks until some worker is idle; WaitAny returns the index of a
                        // signalled event, the lowest one if several are.
                        nextWorkor = WaitHandle.WaitAny(Waiting);
                    }

                    // The slot is filled before Execute is set so the worker reads this task, and
                    // Waiting is reset first so this worker is not picked again while busy.
                    TaskInf[nextWorkor] = nextTask;
                    Waiting[nextWorkor].Reset();
                    Execute[nextWorkor].Set();
                }
            }
        }

        /// <summary>
        /// Confirm the task with a worker.
        /// </summary>
        /// <param name="id">worker ID</param>
        /// <returns>The content of the task</returns>
        public TIPerformanceInformation GetTaskInformation(int id)
        {
            return TaskInf[id];
        }

        /// <summary>
        /// Ending
        /// </summary>
        public void End()
        {
            IsEnd = true;
            // Wakes the dispatcher from its wait on the channel so it sees IsEnd and returns; each
            // worker's End wakes it the same way.
            this.TaskChannel.Wait.Set();

            for (int i = 0; i < WorkorNum; i++)
            {
                Worker[i].End();
            }
        }

        #endregion

    }


    /// <summary>
    /// Runs tasks for one slot of the executer: waits on its Execute event, reads its task from
    /// GetTaskInformation, and reports back through Waiting.
    /// </summary>
    public class GathereringInstanceWorker
    {
        private GatheringInstanceTaskChannel TaskChannel;
        private GatheringInstanceTaskExecuter TaskExecuter;
        private int ID;
        private ManualResetEvent Waiting;
        private ManualResetEvent Execute;
        private bool IsEnd;

        public GathereringInstanceWorker(GatheringInstanceTaskChannel taskChannel, GatheringInstanceTaskExecuter taskExecuter, int id, ManualResetEvent waiting, ManualResetEvent execute)
        {
            this.TaskChannel = taskChannel;
            this.TaskExecuter = taskExecuter;
            ID = id;
            Waiting = waiting;
            Execute = execute;
            IsEnd = false;
        }

        public void Start()
        {
            while (!IsEnd)
            {
                Execute.WaitOne();
                if (IsEnd)
                {
                    return;
                }

                TIPerformanceInformation taskInfo = TaskExecuter.GetTaskInformation(ID);
                // Exceptions from a task are swallowed so the worker still removes it and returns
                // to idle.
                try
                {
                    //Run to get a task information
                    taskInfo.Execute();
                }
                catch
                {
                }
                // Remove runs before Waiting is set, so the channel already sees the task as
                // finished when the dispatcher can pick this worker again.
                TaskChannel.Remove(taskInfo);
                Execute.Reset();
                Waiting.Set();
            }
        }

        public void End()
        {
            IsEnd = true;
            // Setting Execute releases the thread from its wait; it then sees IsEnd and exits
            // without running a task.
            Execute.Set();
        }

    }
}
