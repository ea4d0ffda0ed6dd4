using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>The machine kinds the power operations sort machines by.</summary>
    internal static class MachineTypes
    {
        public const MachineType VMServer = MachineType.VMServer;
    }

    /// <summary>
    /// Base of the operations on a machine (a VM or a Hyper-V host): the machine's host scope and
    /// VM, the job a Hyper-V method started, and the resume of an operation suspended on a watcher.
    /// </summary>
    public abstract class HyperVMachineOperation : HyperVOperation
    {
        private readonly Stopwatch started = new Stopwatch();
        private bool ended;

        /// <summary>The job the last Hyper-V method started (null when it completed at once).</summary>
        internal HyperVJob job;

        protected HyperVMachineOperation(Manager manager)
            : base(manager)
        {
        }

        protected HyperVMachineOperation(Manager manager, Machine machine)
            : base(manager)
        {
            Machine = machine;
        }

        protected HyperVMachineOperation(Manager manager, Machine machine, int timeout)
            : this(manager, machine)
        {
            Timeout = timeout;
        }

        public Machine Machine { get; private set; }

        /// <summary>The host the operation works on.</summary>
        internal HyperVScope Scope { get; set; }

        /// <summary>What the operation waits for while it is suspended (the VM's name).</summary>
        protected string ResumeInfo { get; set; }

        /// <summary>Milliseconds since the operation started.</summary>
        protected int ElapsedTime
        {
            get { return (int)started.ElapsedMilliseconds; }
        }

        protected override void Worker()
        {
            started.Start();
            base.Worker();
        }

        /// <summary>Gives the operation more seconds.</summary>
        protected void ExtendTimeout(int seconds)
        {
            if (Timeout != System.Threading.Timeout.Infinite)
            {
                Timeout += seconds * 1000;
            }
        }

        #region machine and host

        internal static bool IsVM(Machine machine)
        {
            return (machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine;
        }

        protected bool IsVM()
        {
            return IsVM(Machine);
        }

        /// <summary>The operation acts on a VM only.</summary>
        protected void CheckVM()
        {
            if (Machine == null || !IsVM(Machine))
            {
                throw new InvalidVMException(string.Format(Resources.MSG_NOT_VM, Machine == null ? "" : Machine.Name));
            }
        }

        /// <summary>The host's cached scope, connected (again, when force).</summary>
        internal HyperVScope GetScope(Manager host, bool force)
        {
            HyperVScope scope = HyperVWMI.Instance.GetScope(host);
            if (force)
            {
                scope.update();
            }
            else
            {
                scope.Connect();
            }
            return scope;
        }

        internal HyperVCluster GetCluster(Manager manager)
        {
            return HyperVWMI.Instance.GetCluster(manager);
        }

        internal HyperVVM SearchVM(RequiredVMInfo info)
        {
            return SearchVM(info, false);
        }

        /// <summary>The operation's VM on the host the CMDB records it under, read as info asks.</summary>
        internal HyperVVM SearchVM(RequiredVMInfo info, bool force)
        {
            Manager host = DaoUtility.GetHostManagerByVM(Machine);
            if (host == null)
            {
                throw new InvalidVMException(string.Format(Resources.MSG_NOT_FOUND_VM, Machine.Name, ""));
            }
            Scope = GetScope(host, force);
            HyperVVM vm;
            if (!Scope.GetVMList(info).TryGetValue(Machine.Uuid, out vm))
            {
                throw new InvalidVMException(string.Format(Resources.MSG_NOT_FOUND_VM, Machine.Name, host.HostName));
            }
            return vm;
        }

        /// <summary>Keeps the scope made for a host before it was stored under the stored manager.</summary>
        protected void CheckScope()
        {
            HyperVWMI.Instance.Rekey(Scope);
        }

        #endregion

        #region jobs

        /// <summary>
        /// Waits for what a Hyper-V method started: nothing when it completed (0), else its job
        /// until it ends in the time left; its failure as OperationException, the time running out
        /// as TimeoutException.
        /// </summary>
        internal void WaitForJobCompleted(uint ret)
        {
            if (ret == HyperVWMIBase.JOB_SUCCESS)
            {
                return;
            }
            if (ret != HyperVWMIBase.JOB_STARTED || job == null)
            {
                throw new OperationException(string.Format(Resources.MSG_VM_RESOURCE_ERROR, GetType().Name, ret));
            }
            ushort state = job.WaitForCompleted(TimeLeft);
            if (!job.IsFinished)
            {
                throw new TimeoutException(string.Format(Resources.MSG_JOB_TIMEOUT, GetType().Name));
            }
            if (state != HyperVWMIBase.JOB_STATE_COMPLETED)
            {
                throw new OperationException(string.Format(Resources.MSG_JOB_FAILED, GetType().Name, job.ErrorCode, job.ErrorDescription));
            }
        }

        /// <summary>Stops the job the operation started, if it still runs.</summary>
        protected void CancelJob()
        {
            if (job != null)
            {
                try
                {
                    job.Cancel();
                }
                catch (Exception e)
                {
                    Debug.Log("Failed to cancel the job: {0}", e.Message);
                }
            }
        }

        /// <summary>Gives every NIC of the VMs that has none, or a dynamic one, a static MAC address.</summary>
        internal void UpdateMacAddressSetting(Dictionary<Guid, HyperVVM> vms, ManagedStatus datacenterManagedStatus)
        {
            foreach (HyperVVM vm in vms.Values)
            {
                List<string> nics = vm.UpdateMacaddressSetting(datacenterManagedStatus);
                if (nics.Count > 0)
                {
                    WaitForJobCompleted(vm.ModifyResources(nics.ToArray(), out job));
                    vm.UpdateNICInfo();
                }
            }
        }

        #endregion

        #region watchers and resume

        /// <summary>Waits on the watcher on this thread; its failure or cancel ends the operation.</summary>
        protected void OperationWaitByWatcher(IWatcher watcher)
        {
            watcher.Start();
            watcher.Watch();
            if (watcher.Exception != null)
            {
                throw watcher.Exception;
            }
            if (watcher.Aborted)
            {
                throw new OperationException(Resources.MSG_CANCELED);
            }
        }

        /// <summary>Goes on once the watcher the operation was suspended on has ended.</summary>
        protected void ResumeProcess(bool canceled, Exception exception)
        {
            try
            {
                if (canceled)
                {
                    End(true, null);
                    return;
                }
                if (exception != null)
                {
                    exception = ResumeExceptionProcess(exception);
                    if (exception != null)
                    {
                        End(false, exception);
                        return;
                    }
                }
                ResumeImpl();
                End(false, null);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Error.Log("{0} failed: {1}", GetType().Name, e);
                End(false, e is OperationException || e is TimeoutException ? e : new OperationException(e.Message, e));
            }
        }

        /// <summary>Ends the operation once: a resume inside a resume does not overwrite its outcome.</summary>
        private void End(bool canceled, Exception exception)
        {
            if (!ended)
            {
                ended = true;
                OperationCompleted(canceled, exception);
            }
        }

        /// <summary>What the operation does once the watcher it was suspended on has ended.</summary>
        protected virtual void ResumeImpl()
        {
        }

        /// <summary>The error the operation ends with for the watcher's failure; null goes on with ResumeImpl.</summary>
        protected virtual Exception ResumeExceptionProcess(Exception e)
        {
            return e;
        }

        #endregion
    }
}
