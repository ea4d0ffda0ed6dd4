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
    public abstract class VMwareOperation : OperationBase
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
        /// The log the operation writes its failure to (the trace unless the operation sets another).
        /// </summary>
        internal Logger Logger { get; set; }

        protected abstract void WorkerImpl();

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
            int interval = RegistryUtility.TryGetDword("TaskPollingInterval", 1);
            while (!watcher.Check(this))
            {
                if (this.Timeout != System.Threading.Timeout.Infinite && this.TimeLeft <= 0)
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
