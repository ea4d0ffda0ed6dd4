using System;
using System.Threading;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the VMware provider's operations: runs WorkerImpl and reports its outcome, connects
    /// to the manager, and waits for the tasks the operation starts.
    /// </summary>
    public abstract partial class VMwareOperation : OperationBase
    {
        internal static readonly RegistryUtility registry = new RegistryUtility();

        internal static LoggerAdapter Trace { get { return VMwareLogger.Trace3; } }

        internal static LoggerAdapter Verbose { get { return VMwareLogger.Trace5; } }

        protected VMwareOperation(Manager manager, int timeout)
            : base(manager, false)
        {
            this.Timeout = timeout * 1000;
        }

        /// <summary>
        /// The timeout in seconds of an operation: the registry value "&lt;name&gt;Timeout", else the
        /// given default.
        /// </summary>
        internal static int GetTimeout(string name, int defaultValue)
        {
            return RegistryUtility.TryGetDword(name + "Timeout", defaultValue);
        }

        protected string ManagerString
        {
            get { return this.Manager == null ? "" : string.Format("{0}({1})", BuildUrl(this.Manager), this.Manager.Identifier); }
        }

        /// <summary>
        /// How far ProgressPercentage may creep while the operation waits for a task.
        /// </summary>
        protected int ProgressLimit { get; set; }

        /// <summary>
        /// Advances ProgressPercentage while a condition is waited for, up to ProgressLimit.
        /// </summary>
        internal void IncrementProgress(int step)
        {
            this.ProgressPercentage = System.Math.Min(this.ProgressPercentage + step, System.Math.Max(this.ProgressLimit, this.ProgressPercentage));
        }

        /// <summary>
        /// Gives back to the operation the time it spent waiting for a lock since baseTime.
        /// </summary>
        protected void ExtendTimeout(DateTime baseTime)
        {
            if (this.Timeout != System.Threading.Timeout.Infinite)
            {
                this.Timeout += (int)(DateTime.Now - baseTime).TotalMilliseconds;
            }
        }

        /// <summary>
        /// The management server's job the operation runs for (its events and logs name it).
        /// </summary>
        public string JobId { get; set; }

        /// <summary>
        /// The log the operation writes its failure to (the trace unless the operation sets another).
        /// </summary>
        internal Logger Logger { get; set; }

        /// <summary>
        /// The operation's work. An operation in phases leaves this as it is and writes
        /// WorkerImpl(phase): phase 1 runs first; a phase that suspends the operation on a condition
        /// (SuspendUntil) has the next phase run once the condition holds, and a phase that does not
        /// ends the operation.
        /// </summary>
        protected virtual void WorkerImpl()
        {
            for (int phase = 1; ; phase++)
            {
                if (phase > 1)
                {
                    this.ResumeWorkerLog();
                }
                this.suspendedOn = null;
                this.WorkerImpl(phase);
                if (this.suspendedOn == null)
                {
                    return;
                }
                IWatcherHelper watcher = this.suspendedOn;
                int timeout = this.suspendTimeout;
                bool reached;
                try
                {
                    reached = timeout < 0 ? this.WaitCondition(watcher) : this.WaitCondition(watcher, timeout);
                }
                catch (Exception ex)
                {
                    throw this.MapException(ex);
                }
                if (!reached)
                {
                    throw this.MapException(new TimeoutException(string.Format(Resource.OperationTimeout, this.OperationName)));
                }
            }
        }

        protected virtual void WorkerImpl(int phase)
        {
        }

        private IWatcherHelper suspendedOn;
        private int suspendTimeout = -1;
        private Func<Exception, bool> exceptionMatch;
        private Type exceptionType;

        /// <summary>
        /// Ends this phase: the next one runs when the condition holds (within the time left, or
        /// the milliseconds given).
        /// </summary>
        protected void SuspendUntil(IWatcherHelper watcher, int timeout = -1)
        {
            this.suspendedOn = watcher;
            this.suspendTimeout = timeout;
        }

        /// <summary>
        /// From now on, a failure of a suspended wait that the match accepts is raised as an
        /// exception of the type given (its message, the failure as its inner exception).
        /// </summary>
        protected void SetExceptionMap(Func<Exception, bool> match, Type type)
        {
            this.exceptionMatch = match;
            this.exceptionType = type;
        }

        private Exception MapException(Exception ex)
        {
            if (this.exceptionMatch == null || !this.exceptionMatch(ex) || this.exceptionType.IsInstanceOfType(ex))
            {
                return ex;
            }
            return (Exception)Activator.CreateInstance(this.exceptionType, ex.Message, ex);
        }

        /// <summary>
        /// The operation's name in its log: its class name.
        /// </summary>
        protected virtual string OperationName
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Logs that a suspended operation goes on with its next phase.
        /// </summary>
        protected virtual void ResumeWorkerLog()
        {
            Trace.Log("resume : " + this.OperationName);
        }

        /// <summary>
        /// Runs when the operation fails: undoes what it did (the rollback) and releases what it
        /// holds.
        /// </summary>
        protected virtual void CleanUpOperation()
        {
        }

        protected override void Worker()
        {
            try
            {
                this.WorkerImpl();
                this.OperationCompleted(false);
            }
            catch (Exception ex)
            {
                (this.Logger ?? Trace).Log(ex.ToString());
                try
                {
                    this.CleanUpOperation();
                }
                catch (Exception cleanUp)
                {
                    Trace.Log(cleanUp.ToString());
                }
                this.OperationCompleted(false, ex);
            }
        }

        /// <summary>
        /// A manager's service URL: its own, else https://address/sdk; null when it has neither.
        /// </summary>
        internal static Uri BuildUrl(Manager manager)
        {
            if (manager.Url != null)
            {
                return manager.Url;
            }
            string host = manager.IpAddress != null ? manager.IpAddress.ToString() : manager.HostName;
            return string.IsNullOrEmpty(host) ? null : new Uri("https://" + host + "/sdk");
        }

        /// <summary>
        /// The pooled connection to a manager: its URL, else https://address/sdk, with its account
        /// and its stored (encoded) password.
        /// </summary>
        protected Connection GetConnection(Manager manager)
        {
            Uri url = BuildUrl(manager);
            string password = string.IsNullOrEmpty(manager.Password) ? "" : Encoding.Decode(manager.Password);
            return Connection.Get(url, manager.UserId, password, RegistryUtility.TryGetDword("VimServiceTimeout", 0));
        }

        /// <summary>
        /// A connection of this operation's own to a manager, outside the pool (to try new
        /// settings); with useTimeout the setting "VimServiceTimeout" bounds its calls.
        /// </summary>
        protected Connection GetUnmanagedConnection(Manager manager, bool useTimeout)
        {
            Uri url = BuildUrl(manager);
            string password = string.IsNullOrEmpty(manager.Password) ? "" : Encoding.Decode(manager.Password);
            return useTimeout
                ? Connection.GetUnmanagedConnection(url, manager.UserId, password)
                : Connection.GetUnmanagedConnection(url, manager.UserId, password, 0);
        }

        /// <summary>
        /// The manager must answer: the configuration DB records whether it does, and one that does
        /// not is not operated on.
        /// </summary>
        protected void CheckManagerConnectionStatus()
        {
            try
            {
                this.GetConnection(this.Manager);
            }
            catch (Exception ex)
            {
                DbUtil.UpdateManagerConnection(this.Manager, ConnectionStatus.Disconnected);
                throw new ConnectionException(string.Format(Resource.ManagerNotConnected, this.ManagerString), ex);
            }
            if (this.Manager.ConnectionStatus != ConnectionStatus.Connected)
            {
                DbUtil.UpdateManagerConnection(this.Manager, ConnectionStatus.Connected);
            }
        }

        /// <summary>
        /// Waits until the task ends, polling its state; a failed task throws with its message.
        /// </summary>
        protected void WaitFor(Task task)
        {
            this.WaitFor(task, null);
        }

        /// <summary>
        /// As WaitFor(task); a failure that expected accepts (the target already in the state asked
        /// for) counts as done.
        /// </summary>
        protected void WaitFor(Task task, Func<MethodFault, bool> expected)
        {
            int interval = RegistryUtility.TryGetDword("TaskPollingInterval", 1);
            while (true)
            {
                TaskInfo info = task.Info;
                if (info != null && info.state == TaskInfoState.success)
                {
                    return;
                }
                if (info != null && info.state == TaskInfoState.error)
                {
                    MethodFault fault = info.error == null ? null : info.error.fault as MethodFault;
                    if (expected != null && expected(fault))
                    {
                        Trace.Log("expected : " + (fault == null ? "" : fault.GetType().Name));
                        return;
                    }
                    string message = info.error == null ? info.descriptionId : info.error.localizedMessage;
                    throw new VmwareSdkException(string.Format(Resource.VimApiExecutionError, message));
                }
                if (this.Timeout != System.Threading.Timeout.Infinite && this.TimeLeft <= 0)
                {
                    throw new OperationException(string.Format(Resource.TaskTimeout, info == null ? "" : info.descriptionId));
                }
                this.IncrementProgress(1);
                Thread.Sleep(interval * 1000);
            }
        }

        /// <summary>
        /// Waits until the condition holds, checking it every polling interval, while time is
        /// left; false when time ran out first.
        /// </summary>
        internal bool WaitCondition(IWatcherHelper watcher)
        {
            return this.WaitCondition(watcher, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// As WaitCondition(watcher), within the milliseconds given as well (Timeout.Infinite: no
        /// more than the time left).
        /// </summary>
        internal bool WaitCondition(IWatcherHelper watcher, int timeout)
        {
            int interval = RegistryUtility.TryGetDword("TaskPollingInterval", 1);
            DateTime start = DateTime.Now;
            while (!watcher.Check(this))
            {
                if ((this.Timeout != System.Threading.Timeout.Infinite && this.TimeLeft <= 0)
                    || (timeout != System.Threading.Timeout.Infinite && (DateTime.Now - start).TotalMilliseconds >= timeout))
                {
                    return false;
                }
                this.IncrementProgress(1);
                Thread.Sleep(interval * 1000);
            }
            return true;
        }

        protected bool ExpectedPowerOn(MethodFault fault)
        {
            return IsInPowerState(fault, VirtualMachinePowerState.poweredOn);
        }

        protected bool ExpectedPowerOff(MethodFault fault)
        {
            return IsInPowerState(fault, VirtualMachinePowerState.poweredOff);
        }

        protected bool ExpectedSuspended(MethodFault fault)
        {
            return IsInPowerState(fault, VirtualMachinePowerState.suspended);
        }

        private static bool IsInPowerState(MethodFault fault, VirtualMachinePowerState state)
        {
            InvalidPowerState invalid = fault as InvalidPowerState;
            return invalid != null && invalid.existingState == state;
        }
    }
}
