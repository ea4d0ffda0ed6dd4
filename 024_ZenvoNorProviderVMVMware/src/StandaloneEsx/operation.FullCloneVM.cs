/*
 * Clones a VM by copying the master VM's current disks through FileCopyOperation. A network
 * profile is required, and the result is recorded as a managed VMware full clone.
 */
using VimApi;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;

using DefaultMutex = ZenvoNor.Provider.VM.VMware.VMwareMutex;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class FullCloneVM : FileCopyOperation, IFullCloneVM
    {
        protected override string OperationName
        {
            get { return "Disk Clone"; }
        }
        /// <summary>
        /// The timeout comes from the "FullClone" setting, with 3600 as the fallback.
        /// </summary>
        public FullCloneVM(
                Manager manager,
                Machine VM, Scenario Template, Machine SourceVM,
                MachineProfile machineProfile,
                Manager VMServerManager, Machine VMServerMachine,
                DiskPartition datastore
        ) : base(manager, VM, Template, SourceVM, machineProfile, null, VMServerManager, VMServerMachine, datastore, VMwareOperation.GetTimeout("FullClone", 3600))
        {
        }

        protected override void ValidateArguments()
        {
            base.ValidateArguments();
            if (NetworkProfileModel == null)
            {
                throw new OperationException(Resource.VNetDefNoSpecified);
            }
            VMwareOperation.Trace.Log("ok : ");
        }

        /// <summary>
        /// The lock string is the template's identifier, so all clones made from one template share
        /// it.
        /// </summary>
        protected override string GetLockString()
        {
            return this.template.Identifier.ToString();
        }
        /// <summary>
        /// Copies the master's live device list, not a snapshot's.
        /// </summary>
        protected override VirtualDevice[] GetCopySrcDevices()
        {
            return masterVM.Device;
        }

        protected override ManagedStatus MachineManagedstatus
        {
            get { return ManagedStatus.Managed; }
        }
        protected override MachineSubType MachineMachineSubType
        {
            get { return MachineSubType.VmwareFullClone; }
        }
    }
}
