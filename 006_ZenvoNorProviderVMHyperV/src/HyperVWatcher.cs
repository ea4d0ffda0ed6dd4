/*
 * Polls a condition once a second until it holds, its time runs out or it is aborted. Each helper
 * tests one condition: a VM's power state, whether a VM's guest answers its heartbeat, or a host's
 * power status. HyperVWatcher loops on the helper's IsCompleted. Call Start before Watch, because
 * the stopwatch drives expiry. Watch blocks its thread, and however it ends it stores any failure
 * in Exception instead of throwing, then sets WaitHandle and raises Finished.
 */
using System;
using System.Diagnostics;
using System.Threading;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>A condition a watcher waits for: true once it holds.</summary>
    internal interface IWatcherHelper
    {
        bool IsCompleted();
    }

    /// <summary>A condition on one VM.</summary>
    internal abstract class SubWatcherHelper : IWatcherHelper
    {
        protected SubWatcherHelper(HyperVVM vm)
        {
            VM = vm;
        }

        internal HyperVVM VM { get; private set; }

        public abstract bool IsCompleted();
    }

    /// <summary>The VM's guest answers its heartbeat.</summary>
    internal class HeartbeatWatcherHelper : SubWatcherHelper
    {
        public HeartbeatWatcherHelper(HyperVVM vm)
            : base(vm)
        {
        }

        public override bool IsCompleted()
        {
            // The heartbeat is read only when the VM is On, because && stops at a false left side.
            return VM.GetPowerStatus() == PowerStatus.On && HyperVVM.ConvertHeartbeatStatus(VM.GetHeartbeatStatus()) == OperatingSystemStatus.Active;
        }
    }

    /// <summary>The VM has reached the power state.</summary>
    internal class VMPowerStateWatcherHelper : SubWatcherHelper
    {
        private readonly DeployPowerState expected;

        public VMPowerStateWatcherHelper(HyperVVM vm, DeployPowerState expected)
            : base(vm)
        {
            this.expected = expected;
        }

        public override bool IsCompleted()
        {
            PowerStatus status = VM.GetPowerStatus();
            switch (expected)
            {
                case DeployPowerState.PoweredOn: return status == PowerStatus.On;
                case DeployPowerState.Suspended: return status == PowerStatus.Suspend;
                // Any other expected state, including unlisted values, waits for Off.
                default: return status == PowerStatus.Off;
            }
        }
    }

    /// <summary>The host answers (on) or no longer answers (off).</summary>
    internal class HostPowerStateWatcherHelper : IWatcherHelper
    {
        private readonly HyperVScope scope;
        private readonly PowerStatus expected;

        public HostPowerStateWatcherHelper(HyperVScope scope, PowerStatus expected)
        {
            this.scope = scope;
            this.expected = expected;
        }

        public bool IsCompleted()
        {
            return scope.GetPowerStatus() == expected;
        }
    }

    /// <summary>
    /// Watches a condition until it holds, the time given runs out (TimeoutException) or it is
    /// aborted, checking it again each second.
    /// </summary>
    internal class HyperVWatcher : IWatcher
    {
        private const int Interval = 1000;

        private readonly IWatcherHelper helper;
        private readonly int timeout;
        private readonly Stopwatch elapsed = new Stopwatch();
        /// <summary>
        /// Volatile so that the Watch loop sees an Abort made on another thread.
        /// </summary>
        private volatile bool aborted;

        public HyperVWatcher(IWatcherHelper helper, Manager manager, int timeout)
        {
            this.helper = helper;
            this.timeout = timeout;
            Manager = manager;
        }

        public event EventHandler Finished;
        public EventWaitHandle WaitHandle { get; set; }
        public Manager Manager { get; private set; }
        public bool IsRegistered { get; set; }
        public bool Aborted { get { return aborted; } }
        public Exception Exception { get; private set; }

        public bool IsExpired
        {
            // Timeout.Infinite (-1) never expires. Before Start the elapsed time is 0, so a
            // timeout of 5000 cannot expire, while a timeout of 0 expires at once.
            get { return timeout != Timeout.Infinite && elapsed.ElapsedMilliseconds >= timeout; }
        }

        public void Start()
        {
            elapsed.Start();
        }

        public void Watch()
        {
            try
            {
                // The condition is tested before expiry, so a condition that holds when time runs
                // out still counts. An abort leaves Exception null.
                while (!aborted && !helper.IsCompleted())
                {
                    if (IsExpired)
                    {
                        Exception = new TimeoutException(Resources.MSG_WATCH_TIMEOUT);
                        break;
                    }
                    Thread.Sleep(Interval);
                }
            }
            catch (ThreadAbortException)
            {
                // Rethrown so that the catch below does not record it; WaitHandle and Finished are
                // then skipped.
                throw;
            }
            catch (Exception e)
            {
                Exception = e;
            }
            // Signalled after Exception is set, so a waiter woken here can read it.
            if (WaitHandle != null)
            {
                WaitHandle.Set();
            }
            if (Finished != null)
            {
                Finished(this, EventArgs.Empty);
            }
        }

        public void Abort()
        {
            // The loop sees the flag only at its next check, up to about one second later.
            aborted = true;
        }
    }

    /// <summary>Watches a condition on a VM of the host.</summary>
    internal class HyperVSubWatcher : HyperVWatcher
    {
        /// <summary>
        /// Takes only a SubWatcherHelper, so it watches VM conditions; Scope is kept for whoever
        /// reads it.
        /// </summary>
        public HyperVSubWatcher(HyperVScope scope, SubWatcherHelper helper, Manager manager, int timeout)
            : base(helper, manager, timeout)
        {
            Scope = scope;
        }

        internal HyperVScope Scope { get; private set; }
    }
}
