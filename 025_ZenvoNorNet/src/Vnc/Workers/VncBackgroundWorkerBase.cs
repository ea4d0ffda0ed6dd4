using System;
using System.Threading;

namespace ZenvoNor.Net.Vnc.Workers
{
    /// <summary>
    /// A background thread of a VncClient. What the thread throws, unless it was cancelled, is
    /// reported to the client's VncClientExceptionOccured event.
    /// </summary>
    internal abstract class VncBackgroundWorkerBase : IDisposable
    {
        protected VncClient Client { get; private set; }
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private Thread thread;

        protected VncBackgroundWorkerBase(VncClient client)
        {
            Client = client;
        }

        protected CancellationToken Token { get { return cancellation.Token; } }

        public void Start()
        {
            thread = new Thread(Run) { IsBackground = true, Name = GetType().Name };
            thread.Start();
        }

        private void Run()
        {
            try
            {
                DoWork();
            }
            catch (Exception e)
            {
                if (Token.IsCancellationRequested)
                    return;
                Log.Error(e);
                Client.OnExceptionOccurred(e);
            }
        }

        protected abstract void DoWork();

        public void CancelAsync()
        {
            cancellation.Cancel();
        }

        /// <summary>
        /// Waits at most the given time for the thread to end; true when it has ended.
        /// </summary>
        public bool CancelWait(int millisecondsTimeout)
        {
            return thread == null || thread.Join(millisecondsTimeout);
        }

        /// <summary>
        /// Cancels the thread; the token source stays usable for a thread that is still ending.
        /// </summary>
        public void Dispose()
        {
            cancellation.Cancel();
        }
    }
}
