using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// An operation that a provider makes for the management server: the server calls Invoke, which
    /// runs the provider's Worker on the calling thread, and then reads Exception, Canceled and the
    /// events the operation notified.
    /// </summary>
    public abstract class OperationBase : IOperation
    {
        private List<EventHistory> notifiedEvents = new List<EventHistory>();
        private readonly Stopwatch elapsed = new Stopwatch();
        private bool completed;

        protected OperationBase(Manager manager, bool cancelSupported)
        {
            Manager = manager;
            CancelSupported = cancelSupported;
            Timeout = System.Threading.Timeout.Infinite;
        }

        public Manager Manager { get; private set; }
        public bool CancelSupported { get; private set; }
        public Exception Exception { get; private set; }
        public bool Canceled { get; private set; }
        public int ProgressPercentage { get; protected set; }

        /// <summary>Milliseconds the operation may run; Timeout.Infinite when unlimited.</summary>
        public int Timeout { get; set; }

        /// <summary>Milliseconds left of Timeout (Timeout.Infinite when unlimited).</summary>
        public int TimeLeft
        {
            get
            {
                if (Timeout == System.Threading.Timeout.Infinite) return Timeout;
                return Math.Max(0, Timeout - (int)elapsed.ElapsedMilliseconds);
            }
        }

        public IList<EventHistory> NotifiedEvents
        {
            get { return notifiedEvents; }
        }

        protected abstract void Worker();

        public void Invoke()
        {
            elapsed.Start();
            try
            {
                Worker();
            }
            catch (Exception e)
            {
                if (!completed)
                {
                    OperationCompleted(false, e);
                }
            }
            finally
            {
                elapsed.Stop();
            }
        }

        protected void OperationCompleted(bool canceled)
        {
            OperationCompleted(canceled, null);
        }

        protected void OperationCompleted(bool canceled, Exception exception)
        {
            completed = true;
            Canceled = canceled;
            Exception = exception;
        }

        /// <summary>
        /// Waits on the watcher (on this thread; the server's watcher thread is not rebuilt) and then
        /// resumes the operation with its outcome.
        /// </summary>
        protected void OperationSuspend(IWatcher watcher, OperationResumeCallback callback)
        {
            watcher.Start();
            watcher.Watch();
            callback(watcher.Aborted, watcher.Exception);
        }

        protected void NotifyMessage(EventHistoryLevel level, string format, params object[] args)
        {
            notifiedEvents.Add(new EventHistory
            {
                EventType = (int)level,
                Message = args == null || args.Length == 0 ? format : string.Format(format, args),
                OccurredDate = DateTime.Now
            });
        }

        protected void NotifyMessage(string format, params object[] args)
        {
            NotifyMessage(EventHistoryLevel.Error, format, args);
        }

        /// <summary>
        /// Has this operation notify its events to the listeners of the operation that runs it:
        /// from now on both share one list of notified events.
        /// </summary>
        public void CopyNotifiedEvents(OperationBase target)
        {
            target.notifiedEvents.AddRange(notifiedEvents);
            notifiedEvents = target.notifiedEvents;
        }
    }
}
