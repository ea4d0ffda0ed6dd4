using System;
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
