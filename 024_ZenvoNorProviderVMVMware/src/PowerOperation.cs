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
    }
}
