using System;
using System.Linq;
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the power operations on one VM: the VM and the recording of its new status.
    /// </summary>
    public abstract class PowerOperation : EntityOperation
    {
        protected PowerOperation(Manager manager, Machine machine, int timeout)
            : base(manager, timeout)
        {
            this.Machine = machine;
        }

        public Machine Machine { get; private set; }

        /// <summary>
        /// Writes the VM's power and OS status to the configuration DB.
        /// </summary>
        protected void UpdateCmdbMachineStatus(PowerStatus powerStatus, OperatingSystemStatus osStatus)
        {
            this.Machine.PowerStatus = powerStatus;
            this.Machine.OperatingSystemStatus = osStatus;
            CmdbUtility.UpdateMachine(this.Machine);
        }

        protected void UpdateCmdbMachineStatus(PowerStatus powerStatus)
        {
            this.UpdateCmdbMachineStatus(powerStatus, this.Machine.OperatingSystemStatus);
        }

        /// <summary>
        /// Records the OS status the VM reports now; an OS that runs is on a VM that is on.
        /// </summary>
        protected void UpdateCmdbMachineStatus(OperatingSystemStatus osStatus)
        {
            this.UpdateCmdbMachineStatus(osStatus == OperatingSystemStatus.Running ? PowerStatus.On : this.Machine.PowerStatus, osStatus);
        }

        /// <summary>
        /// Ends this phase until the VM's guest reaches the state.
        /// </summary>
        protected void SuspendUntil(VirtualMachine vm, GuestState state)
        {
            this.SuspendUntil(new StateWatcher(() => vm.RefreshGuestState() == state));
        }

        /// <summary>
        /// Ends this phase until the condition on the VM holds.
        /// </summary>
        protected void SuspendUntil(VirtualMachine vm, IWatcherHelper watcher)
        {
            this.SuspendUntil(watcher);
        }

        /// <summary>
        /// Ends this phase until the VM reaches the power state, within the milliseconds given;
        /// when they run out first, the VM is powered off (the next phase goes on).
        /// </summary>
        protected void SuspendUntil(VirtualMachine vm, VirtualMachinePowerState state, int timeout)
        {
            DateTime limit = DateTime.Now.AddMilliseconds(timeout);
            this.SuspendUntil(new StateWatcher(() =>
            {
                vm.Refresh(VirtualMachine.PROP_PowerState);
                if (vm.PowerState == state)
                {
                    return true;
                }
                if (DateTime.Now >= limit && state == VirtualMachinePowerState.poweredOff)
                {
                    VMwareOperation.Trace.Log("Force power off : " + vm.Name);
                    this.WaitFor(vm.PowerOff(), ExpectedPowerOff);
                }
                return false;
            }));
        }

        /// <summary>
        /// Ends this phase until the task ends (done or failed; the next phase reads its result).
        /// </summary>
        protected void SuspendUntil(Task task)
        {
            this.SuspendUntil(new StateWatcher(() =>
            {
                TaskInfo info = task.Info;
                return info != null && (info.state == TaskInfoState.success || info.state == TaskInfoState.error);
            }));
        }

        /// <summary>
        /// Waits for the task and answers it.
        /// </summary>
        protected Task WaitForTask(Task task)
        {
            this.WaitFor(task);
            return task;
        }

        /// <summary>
        /// The ended task must have succeeded, or failed in a way expected accepts.
        /// </summary>
        protected void CheckTaskResult(Task task, Func<MethodFault, bool> expected)
        {
            this.WaitFor(task, expected);
        }

        /// <summary>
        /// A VM powered on by the task must run on a host of this manager that the configuration
        /// DB knows and that is connected.
        /// </summary>
        protected void CheckIsVmUsedByAnotherEsx(Task task)
        {
            VirtualMachine vm = this.FindVirtualMachine(this.GetConnection(this.Manager), this.Machine);
            vm.Refresh(VirtualMachine.PROP_Host);
            this.CheckAssociatedEsxState(vm);
        }

        /// <summary>
        /// A suspended VM is not operated on.
        /// </summary>
        protected void CheckMachineIsNotSuspend(VirtualMachine vm)
        {
            if (vm.PowerState == VirtualMachinePowerState.suspended)
            {
                throw new InvalidVMException(string.Format(Resource.VMIsSuspended, this.Machine.Name));
            }
        }

        /// <summary>
        /// Waits while the guest is between states (shutting down, resetting), up to the setting
        /// "WaitForStableTimeout" (seconds, default 60); then TimeoutException.
        /// </summary>
        protected void WaitForStable(VirtualMachine vm)
        {
            int timeout = VMwareOperation.GetTimeout("WaitForStable", 60) * 1000;
            if (!this.WaitCondition(new StateWatcher(() =>
            {
                GuestState state = vm.RefreshGuestState();
                return state != GuestState.shuttingDown && state != GuestState.resetting;
            }), timeout))
            {
                throw new TimeoutException(string.Format(Resource.OperationTimeout, this.OperationName));
            }
        }

        /// <summary>
        /// The pause before a VM is powered on again (setting "WaitBeforePowerOn", seconds).
        /// </summary>
        protected void WaitBeforePowerOnTask()
        {
            int wait = RegistryUtility.TryGetDword("WaitBeforePowerOn", 0);
            if (wait > 0)
            {
                System.Threading.Thread.Sleep(wait * 1000);
            }
        }

        /// <summary>
        /// Starts the check that the guest's OS services run: the guest's account (the machine's
        /// guest account, else its custom profile's, else the settings "&lt;guestId&gt;Account" and
        /// "&lt;guestId&gt;Password"); script is null when there is none. No file is deployed for
        /// it (file is null).
        /// </summary>
        internal void InvokeWaitForServiceStarted(VirtualMachine vm, Machine machine, OsServiceSetting[] services, Manager vmServerManager,
            CustomProfile customProfile, CustomPropertyUtils customProperties, int timeout, out DeployFile file, out GuestOsScript script)
        {
            file = null;
            script = null;
            vm.RefreshAll();
            GuestOsAuth auth = GuestOsAuth.Create(machine, customProfile, vm.GuestId);
            if (!auth.IsValid)
            {
                return;
            }
            script = new GuestOsScript(vm, auth, services);
            script.Execute();
        }

        /// <summary>
        /// The last query of the check must have found every service running.
        /// </summary>
        internal void CheckServiceStartedScript(Machine machine, GuestOsScript script, int timeout)
        {
            if (script.GetOutput(timeout) != 0)
            {
                throw new OperationException(string.Format(Resource.OsServiceNotRunning, machine.Name, string.Join(",", script.Services.Select(s => s.DisplayName ?? s.Name))));
            }
        }

        /// <summary>
        /// Waits while time is left for the VM's guest to reach the state.
        /// </summary>
        protected void WaitFor(VirtualMachine vm, GuestState state)
        {
            this.WaitCondition(new StateWatcher(() => vm.RefreshGuestState() == state));
        }

        /// <summary>
        /// Waits while time is left for the VM's heartbeat to reach the status.
        /// </summary>
        protected void WaitFor(VirtualMachine vm, ManagedEntityStatus heartbeat)
        {
            this.WaitCondition(new StateWatcher(() => vm.RefreshHeartbeatStatus() == heartbeat));
        }

        /// <summary>
        /// The VM's heartbeat must have the status.
        /// </summary>
        protected void CheckHeartbeatStatus(VirtualMachine vm, ManagedEntityStatus heartbeat)
        {
            if (vm.RefreshHeartbeatStatus() != heartbeat)
            {
                throw new InvalidStateException(string.Format(Resource.HeartbeatNotReached, this.Machine.Name, heartbeat));
            }
        }

        /// <summary>
        /// Waits while time is left for the guest's IP settings to be configured.
        /// </summary>
        protected void WaitForIpSettingGuestOsConfigured(VirtualMachine vm)
        {
            this.WaitCondition(new IpSettingGuestOsWatcher(vm));
        }

        /// <summary>
        /// Waits for the manager (a vCenter whose own VM was operated on) to answer again.
        /// </summary>
        protected void WaitForConnectedVCenterServer()
        {
            bool connected = this.WaitCondition(new StateWatcher(() =>
            {
                try
                {
                    this.GetUnmanagedConnection(this.Manager, true).Disconnect();
                    return true;
                }
                catch (Exception ex)
                {
                    VMwareOperation.Trace.Log(ex.Message);
                    return false;
                }
            }));
            if (!connected)
            {
                throw new ConnectionException(string.Format(Resource.ManagerNotConnected, this.ManagerString));
            }
        }
    }
}
