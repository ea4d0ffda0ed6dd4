using System;
using System.Linq;
using System.Threading;

namespace ZenvoNor.Core
{
    /// <summary>
    /// A job: the events that raised it and the action orders it runs, one after another in the
    /// order of their Index. Each action is run by ActionRunner, which the management server
    /// (the host that executes actions on machines) hands in; a job stops at the first action
    /// that throws and keeps that exception.
    /// </summary>
    public class Job
    {
        public Job(EventBase[] events, ActionOrder[] orders)
        {
            this.Events = events;
            this.Orders = orders;
        }

        /// <summary>
        /// Runs one action of a job; set by the host before jobs run.
        /// </summary>
        public static Action<ActionFrame> ActionRunner { get; set; }

        public EventBase[] Events { get; private set; }
        public ActionOrder[] Orders { get; private set; }
        public bool Completed { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>
        /// Starts the job; with isSync true it returns when the job has ended, else at once.
        /// </summary>
        public void DoJob(bool isSync)
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
            if (isSync)
            {
                thread.Join();
            }
        }

        private void Run()
        {
            try
            {
                foreach (ActionOrder order in Orders.OrderBy(o => o.Index))
                {
                    ActionRunner(new ActionFrame(this, order));
                }
            }
            catch (Exception e)
            {
                Exception = e;
            }
            Completed = true;
        }
    }
}
