using System;
using System.Threading;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The condition that a host has lost its connection (it went down), or that it is connected
    /// again: as its manager sees it, and for a host that is its own manager (a standalone ESX),
    /// whether its service answers.
    /// </summary>
    internal class HostConnectionWatcher : IWatcherHelper
    {
        private readonly HostSystem host;
        private readonly bool waitForDisconnect;

        internal HostConnectionWatcher(HostSystem host, bool waitForDisconnect)
        {
            this.host = host;
            this.waitForDisconnect = waitForDisconnect;
        }

        public bool Check(VMwareOperation op)
        {
            bool connected;
            try
            {
                connected = this.host.RefreshConnectionState() == HostSystemConnectionState.connected;
            }
            catch (Exception ex)
            {
                VMwareOperation.Trace.Log(ex.Message);
                connected = false;
            }
            return this.waitForDisconnect ? !connected : connected;
        }
    }

    /// <summary>
    /// A wait of an operation on a condition, as the management server's watchers run it (here on
    /// the operation's thread): Watch waits until the condition holds or the time given runs out
    /// (Exception: TimeoutException).
    /// </summary>
    internal class VMwareWatcher : IWatcher
    {
        private readonly VMwareOperation operation;
        private readonly IWatcherHelper helper;
        private readonly int timeout;

        internal VMwareWatcher(VMwareOperation operation, IWatcherHelper helper, Manager manager, int timeout)
        {
            this.operation = operation;
            this.helper = helper;
            this.Manager = manager;
            this.timeout = timeout;
        }

        public event EventHandler Finished;
        public EventWaitHandle WaitHandle { get; set; }
        public Manager Manager { get; private set; }
        public bool IsExpired { get; private set; }
        public bool IsRegistered { get; set; }
        public bool Aborted { get; private set; }
        public Exception Exception { get; private set; }

        public void Start()
        {
        }

        public void Watch()
        {
            try
            {
                if (!this.operation.WaitCondition(this.helper, this.timeout))
                {
                    this.IsExpired = true;
                    this.Exception = new TimeoutException(string.Format(Resource.OperationTimeout, this.operation.GetType().Name));
                }
            }
            catch (Exception ex)
            {
                this.Exception = ex;
            }
            if (this.WaitHandle != null)
            {
                this.WaitHandle.Set();
            }
            if (this.Finished != null)
            {
                this.Finished(this, EventArgs.Empty);
            }
        }

        public void Abort()
        {
            this.Aborted = true;
        }
    }
}
