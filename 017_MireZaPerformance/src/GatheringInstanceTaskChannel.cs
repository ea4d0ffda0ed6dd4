/*
 * Holds the queue of performance-gathering tasks between producers and the dispatcher: Add appends
 * tasks to a waiting list, Get picks the first waiting task that does not clash with anything in
 * the executing list and moves it there, and Remove drops a finished task from the executing list.
 * All list access happens under a lock on the channel instance. Two ManualResetEvents carry state
 * to other threads: Wait is set while Get may have a task to hand out, and EndWait is set once
 * both lists are empty. End stops new work, clears the waiting list and blocks for up to a minute
 * until executing tasks have been removed.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

namespace MireZa.Performance
{
    /// <summary>
    /// Represents the channel of the task that gathering the performance information.
    /// </summary>
    public class GatheringInstanceTaskChannel
    {
        #region variables
        /// <summary>
        /// Tasks in arrival order; Get scans them front to back, so an earlier task wins when
        /// several could run.
        /// </summary>
        private ArrayList _Waitings;	// TI waiting to gathering the Waiting list
        private ArrayList _Executings;	// TI acquiring performance information The list
        /// <summary>
        /// Public so the dispatcher can block on it; set by Add and by Remove while tasks still
        /// wait, reset by Get when it finds nothing it can hand out.
        /// </summary>
        public ManualResetEvent Wait;
        /// <summary>
        /// Starts signalled because both lists begin empty; Add resets it, and Remove or End sets
        /// it when nothing is left.
        /// </summary>
        private ManualResetEvent EndWait;
        private bool IsEnd;
        /// <summary>
        /// Set by Get when a shared resource closing task finds a deleting task queued with it; it
        /// persists across calls until Get hands out a task while the candidate is a deleting task,
        /// and while set, making tasks are held back.
        /// </summary>
        private bool isDelTaskBehandSRC;
        /// <summary>
        /// Stays true from Add until Remove of that task, so at most one such task is queued or
        /// running at a time.
        /// </summary>
        private bool SharedResourceClosing;	// flag indicating that a shared resource closing task is queued
        #endregion

        #region public methods
        /// <summary>
        /// Initialization
        /// </summary>
        public GatheringInstanceTaskChannel()
        {
            _Executings = new System.Collections.ArrayList();
            _Waitings = new System.Collections.ArrayList();

            Wait = new System.Threading.ManualResetEvent(false);
            EndWait = new System.Threading.ManualResetEvent(true);

            IsEnd = false;
            isDelTaskBehandSRC = false;
            SharedResourceClosing = false;
        }

        /// <summary>
        /// Add new objects in the waiting list.
        /// </summary>
        /// <param name="ti">New object.</param>
        public void Add(TIPerformanceInformation ti)
        {
            lock (this)
            {
                // After End, new tasks are dropped without any log entry.
                if (IsEnd)
                {
                    return;
                }

                if (ti is TISharedResourceClosing)
                {
                    if (SharedResourceClosing)
                    {
                        // A task that is used to shared resource is already in the Waiting list. 
                        // Push away this task that is used to shared resource.
                        ServiceRegistry.Service.WriteLine(TraceLevel.Info, "Already has a SRC in Waiting Queue - SharedResourceClosing: true");
                        return;
                    }
                    SharedResourceClosing = true;
                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Add a SRC to Waiting Queue - SharedResourceClosing: false > true");
                }
                
                _Waitings.Add(ti);
                // Signals the dispatcher and marks the channel busy, so End's wait does not return
                // while this task is pending.
                Wait.Set();
                EndWait.Reset();

                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Waiting tasks count : {0}", _Waitings.Count);
            }
        }

        /// <summary>
        /// Get LocalScriptGatheringInstance in the waiting list.
        /// </summary>
        /// <returns>It returns LocalScriptGatheringInstance's TIPerformanceInformation.</returns>
        public List<TIPerformanceInformation> LocalScriptGatheringWaitingTasks
        {
            get
            {
                List<TIPerformanceInformation> locallist;
                lock (this)
                {
                    locallist = new List<TIPerformanceInformation>();
                    foreach (TIPerformanceInformation info in _Waitings)
                    {
                        // The list is a new snapshot taken under the lock; later Add or Get calls
                        // do not change it.
                        if ( !info.IsExecuted && info.Executer is LocalScriptGatheringInstance)
                        {
                            locallist.Add(info);
                        }
                    }
                }
                return locallist;
            }
        }

        /// <summary>
        /// Get RemoteScriptGatheringInstance in the waiting list.
        /// </summary>
        /// <returns>It returns RemoteScriptGatheringInstance's TIPerformanceInformation.</returns>
        public List<TIPerformanceInformation> RemoteScriptGatheringWaitingTasks
        {
            get
            {
                List<TIPerformanceInformation> remotelist;
                lock (this)
                {
                    remotelist = new List<TIPerformanceInformation>();
                    foreach (TIPerformanceInformation info in _Waitings)
                    {
                        // LocalScriptGatheringInstance executers are excluded even when they also
                        // pass the RemoteScriptGatheringInstance test, so this property and the
                        // local one never return the same task.
                        if (!info.IsExecuted &&
                            info.Executer is RemoteScriptGatheringInstance &&
                            !(info.Executer is LocalScriptGatheringInstance))
                        {
                            remotelist.Add(info);
                        }
                    }
                }
                return remotelist;
            }
        }

        /// <summary>
        /// Gets a task for acquiring the performance information in the waited order.
        /// </summary>
        /// <returns></returns>
        public TIPerformanceInformation Get()
        {
            lock (this)
            {
                // Resetting here makes the dispatcher block until Add or Remove sets Wait again.
                if (_Waitings.Count == 0)
                {
                    Wait.Reset();
                    return null;
                }

                TIPerformanceInformation next = null;
                // Ends as the index of the chosen task in the waiting list, i.e. the number of
                // earlier entries rejected in this pass.
                int count = 0;

                TIPerformanceInformation tmpnext = null;

                //I exclude a task from the waiting list
                foreach (TIPerformanceInformation wait in _Waitings)
                {
                    bool isNext = true;

                    // The conflict checks compare executing tasks against tmpnext, which is the
                    // waiting task itself unless a shared resource closing task substitutes a
                    // queued deleting task below.
                    tmpnext = wait;
                    int pvmCount = 0;
                    int localscriptCount = 0;
                    string waitscript = string.Empty;
                    // Only local script tasks get a script name, so the same-script check below
                    // applies only to them.
                    if (wait.Executer is LocalScriptGatheringInstance)
                    {
                        LocalScriptGatheringInstance lsgi = wait.Executer as LocalScriptGatheringInstance;
                        CustomPerformanceInformation cpi = lsgi.PfmEntity as CustomPerformanceInformation;
                        waitscript = cpi.ScriptFileName;
                    }

                    foreach (TIPerformanceInformation exec in _Executings)
                    {
                        if (exec.Executer is PvmGatheringInstance)
                        {
                            pvmCount ++;
                        }

                        // Counted only when the waiting task is itself a local script task; a
                        // case-insensitive name match blocks it, e.g. run.ps1 waiting while
                        // RUN.PS1 executes.
                        if (!string.IsNullOrWhiteSpace(waitscript) &&
                            exec.Executer is LocalScriptGatheringInstance)
                        {
                            localscriptCount ++;
                            // Stop to take out PI which is during acquisition because the same client script may be executed by other threads simultaneously
                            LocalScriptGatheringInstance lsgi = exec.Executer as LocalScriptGatheringInstance;
                            CustomPerformanceInformation cpi = lsgi.PfmEntity as CustomPerformanceInformation;
                            string execscript = cpi.ScriptFileName;
                            if (string.Compare(waitscript, execscript, true)==0)
                            {
                                isNext = false;
                                break;
                            }
                        }

                        // For a shared resource closing task, the first queued deleting task takes
                        // tmpnext's place, so the server and type checks below are made against
                        // that deleting task instead of the closing task.
                        if (wait is TISharedResourceClosing)
                        {
                            // Search for a task waiting to delete a device having performance information
                            foreach (TIPerformanceInformation temp in _Waitings)
                            {
                                if (temp is TIPerformanceInformationDeleting)
                                {
                                    tmpnext = temp;
                                    isDelTaskBehandSRC = true; 
                                    break;
                                }
                            }

                            //If there is no deleting task waiting, stop checking the executing tasks
                            if (isDelTaskBehandSRC == false)
                            {
                                break;
                            }
                        }

                        // Executing shared resource closing tasks never block other tasks through
                        // these checks.
                        if (!(exec is TISharedResourceClosing))
                        {
                            //Don't get how request with de the parameter same probing trace and server...
                            if ( 
                                 ( exec.ServerNode.ID == tmpnext.ServerNode.ID ) &&
                                    (
                                        ( exec.Executer is PvmGatheringInstance && tmpnext.Executer is PvmGatheringInstance ) ||
                                        ( exec.Executer is HostGatheringInstance && tmpnext.Executer is HostGatheringInstance ) ||
                                        ( exec.Executer is LocalScriptGatheringInstance && tmpnext.Executer is LocalScriptGatheringInstance ) ||
                                        ( ( (exec.Executer is RemoteScriptGatheringInstance && !(exec.Executer is LocalScriptGatheringInstance)) || (exec.Executer is LinuxGatheringInstance) )
                                            && (tmpnext.Executer is RemoteScriptGatheringInstance && !(tmpnext.Executer is LocalScriptGatheringInstance) || (tmpnext.Executer is LinuxGatheringInstance) ) ) ||
                                        ( isCollectPerfFromPhysicalMachine(exec.Executer) && isCollectPerfFromPhysicalMachine(tmpnext.Executer) )
                                    )
                               ) 
                            {
                                // Example: a Host task for server ID 5 waits while another Host
                                // task for ID 5 runs, so it is skipped; a Pvm task for ID 5 passes
                                // this check but may still be blocked by the VM server check
                                // below.
                                isNext = false;
                                break;
                            }

                            // Host and Pvm tasks on different server nodes still exclude each
                            // other when their VMManagerDetail names the same VM server.
                            if (isCollectPerfFromVMServer(exec.Executer) && isCollectPerfFromVMServer(tmpnext.Executer))
                            {
                                // a vmware server to need not get a mulitiple time performance information of microsoft hyper-V server same time.
                                if ( exec.ServerNode.VMManagerDetail.VMServerName == tmpnext.ServerNode.VMManagerDetail.VMServerName)
                                {
                                    isNext = false;
                                    break;
                                }
                            }
                        }

                    }

                    if (isNext)
                    {
                        if (wait.Executer is PvmGatheringInstance)
                        {
                            // The limit is compared with tasks already executing, so a limit of 2
                            // lets a third Pvm task start when 2 are running (2 > 2 is false) and
                            // blocks a fourth.
                            if (pvmCount > ServiceRegistry.DefaultData.PerfCollectFromPvmExecutingCount)
                            {
                                isNext = false;
                            }
                        }
                        
                        if (wait.Executer is LocalScriptGatheringInstance)
                        {
                            // Same rule for local scripts: a task may start while the executing
                            // count does not exceed the configured value.
                            if (localscriptCount > ServiceRegistry.DefaultData.PerfCollectFromLocalScriptExecutingCount)
                            {
                                isNext = false;
                            }
                        }

                        // While a closing task has a deleting task queued with it, making tasks
                        // wait; tmpnext equals wait here unless the closing-task substitution
                        // applied.
                        if (isDelTaskBehandSRC && (tmpnext is TIPerformanceInformationMaking))
                        {
                            isNext = false;
                        }

                        //If the previous connection has an error, wait until the configured second of the minute before executing it.
                        if ((wait is TISharedResourceClosing) && ((TISharedResourceClosing)wait).IsAccessError)
                        {
                            // The delay applies only when an executing-type task is also waiting;
                            // e.g. with a configured value of 30, a pass at second 15 of the
                            // minute skips the closing task and one at second 45 takes it.
                            bool isWaitXM = false;
                            foreach (TIPerformanceInformation task in _Waitings)
                            {
                                if (task is TIPerformanceInformationExecuting)
                                {
                                    isWaitXM = true;
                                    break;
                                }
                            }

                            if (isWaitXM)
                            {
                                // Can perform only when the seconds part of the current time reaches the configured time
                                if (DateTime.UtcNow.Second < ServiceRegistry.DefaultData.CloseSharedResourcesExecuteTime)
                                {
                                    isNext = false;
                                }
                            }
                        }
                    }

                    if (isNext)
                    {
                        next = wait;
                        // Handing out a task while the candidate is a deleting task clears the
                        // flag, which lets held making tasks through on later passes.
                        if(tmpnext is TIPerformanceInformationDeleting)
                        {
                            isDelTaskBehandSRC = false;
                        }
                        break;
                    }
                    count++;
                }

                //I send a task that has been designated.
                if (next != null)
                {
                    // The task counts as executing from here on, even before the dispatcher finds
                    // a free worker, so later Get calls already see it in their conflict checks.
                    _Waitings.Remove(next);
                    _Executings.Add(next);

                    // After the removal, count >= remaining size means every remaining entry was
                    // already rejected in this pass, so Wait is reset; e.g. 3 waiting with the
                    // third chosen leaves 2 and count 2. Choosing the first of 3 leaves Wait set
                    // so the dispatcher calls Get again at once.
                    if (count >= _Waitings.Count)
                    {
                        Wait.Reset();
                    }

                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Waiting tasks count : {0}", _Waitings.Count);

                    return next;
                }

                // Nothing can run now; Remove sets Wait again when an executing task finishes and
                // may unblock one.
                Wait.Reset();
                return null;
            }
        }

        /// <summary>
        /// Remove the executing task form the waiting queue.
        /// </summary>
        /// <param name="ti"></param>
        public void Remove(TIPerformanceInformation ti)
        {
            lock (this)
            {
                // Clearing the flag lets Add accept the next shared resource closing task.
                if (ti is TISharedResourceClosing)
                {
                    SharedResourceClosing = false;
                    ServiceRegistry.Service.WriteLine(TraceLevel.Info, "Remove Method - SharedResourceClosing : true > false");
                }

                _Executings.Remove(ti);
                // Setting Wait makes the dispatcher run Get again, since tasks rejected for
                // clashing with this one may now be eligible.
                if (_Waitings.Count > 0)
                {
                    Wait.Set();
                }
                // Releases End's wait once all work has drained.
                if (_Waitings.Count == 0 && _Executings.Count == 0)
                {
                    EndWait.Set();
                }
            }
        }

        public void End()
        {
            lock (this)
            {
                // Add ignores tasks from now on; queued tasks are discarded and only executing
                // ones are awaited.
                IsEnd = true;
                _Waitings.Clear();
                if (_Executings.Count == 0)
                {
                    EndWait.Set();
                }
            }

            // Waits outside the lock so workers can still call Remove, which sets EndWait; after
            // 60 seconds it only logs and returns.
            if (!EndWait.WaitOne(60000, false))
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "GatheringInstanceTaskChannel.End() is timeout.");
            }
        }

        /// <summary>
        /// Groups Windows, Esx, Linux and Xen executers as one kind for Get's same-server check.
        /// </summary>
        public bool isCollectPerfFromPhysicalMachine(TaskExecuter te) 
        {
            if ( te is WindowsGatheringInstance || te is EsxGatheringInstance || te is LinuxGatheringInstance || te is XenGatheringInstance) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Host and Pvm executers, whose tasks Get also keeps apart per VM server name.
        /// </summary>
        public bool isCollectPerfFromVMServer(TaskExecuter te) 
        {
            if ( te is HostGatheringInstance || te is PvmGatheringInstance) {
                return true;
            } else {
                return false;
            }        
        }

        #endregion

    }
}
