/*
 * Implements IWatcher by polling an SMI-S job on the calling thread. The constructor fixes a
 * deadline from the time left; Watch reads the job reference from the call's answer and fetches
 * the job instance once a second. The loop stops at a finished state, on expiry, on Abort or on
 * any exception. Whatever ends it, the outcome is left in Exception, and WaitHandle and Finished
 * are then signalled. Start does nothing, so callers such as MaskingOperationBase.WaitJob call
 * Watch directly.
 */
using System;
using System.Threading;
using ZenvoNor.Model;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// Watches the job an array's method started (the "Job" out parameter of its answer) until it
    /// ends or the operation's time runs out; a job that ends other than Completed leaves an
    /// exception. The state the caller names (Running, Completed) does not change the watch.
    /// </summary>
    internal class InvokeStatusWatcher : IWatcher
    {
        /// <summary>
        /// Milliseconds between two job polls.
        /// </summary>
        private const int PollInterval = 1000;
        private readonly WbemStorageClient client;
        private readonly CIM result;
        /// <summary>
        /// Local clock time after which IsExpired turns true; for example, a timeLeft of 30000 puts
        /// the deadline 30 seconds after construction.
        /// </summary>
        private readonly DateTime deadline;

        public event EventHandler Finished;
        public EventWaitHandle WaitHandle { get; set; }
        public Manager Manager { get; private set; }
        public bool IsExpired { get { return DateTime.Now > deadline; } }
        public bool IsRegistered { get; set; }
        public bool Aborted { get; private set; }
        public Exception Exception { get; private set; }

        public InvokeStatusWatcher(Manager manager, WbemStorageClient client, CIM result, JobState waitState, int timeLeft)
        {
            Manager = manager;
            this.client = client;
            this.result = result;
            deadline = DateTime.Now.AddMilliseconds(timeLeft);
        }

        public void Start() { }

        /// <summary>
        /// Only sets a flag that the loop checks before each poll, so a watch aborted during a
        /// sleep ends after that sleep, with Exception left null.
        /// </summary>
        public void Abort() { Aborted = true; }

        public void Watch()
        {
            try
            {
                object job = SmisUtility.GetOutParam(result, "Job");
                while (!Aborted)
                {
                    JobObj status = JobObj.GetInstance(client, job);
                    // States from Completed to Exception, compared as numbers, count as finished;
                    // any other state keeps the loop going.
                    if (status.JobState >= (ushort)JobState.Completed && status.JobState <= (ushort)JobState.Exception)
                    {
                        if ((JobState)status.JobState != JobState.Completed)
                        {
                            // The message carries the job's ErrorDescription followed by its
                            // numeric state in brackets.
                            Exception = new OperationException(string.Format(Resources.SMIS_OperationError, string.Format("{0}[{1}]", status.ErrorDescription, status.JobState)));
                        }
                        break;
                    }
                    // Expiry is checked only after a poll that found the job unfinished, so a job
                    // that has finished by the deadline still counts as done.
                    if (IsExpired)
                    {
                        Exception = new TimeoutException(Resources.ErrorConfirmTimeout);
                        break;
                    }
                    Thread.Sleep(PollInterval);
                }
            }
            catch (Exception e)
            {
                // A failed read of the out parameter or of the job instance ends the watch with
                // that exception instead of throwing it.
                Exception = e;
            }
            // Both signals fire on every exit path: success, failure, timeout or abort.
            if (WaitHandle != null) WaitHandle.Set();
            if (Finished != null) Finished(this, EventArgs.Empty);
        }
    }
}
