/*
 * Makes a new VM from an existing VM (sourceVM) through CloneOperation, with no template or
 * profile passed to the base. A target datastore is required, and it must be found by name under
 * the destination compute resource and host. After creation, every ISO is unmounted from the new
 * VM before the base post-creation steps run. IsReplica is always false.
 */
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// ’ñ‹Ÿ‚³‚ê‚éƒCƒ“ƒ^[ƒtƒF[ƒX(OperationŒp³ƒNƒ‰ƒX)‚ğÀ‘•‚µ‚½ƒNƒ‰ƒX‚Å‚·B
    /// Šù‘¶‚ÌVM‚ÌˆÚs‚ğs‚¤B
    /// </summary>
    public class CopyVM : CloneOperation, ICopyVM
    {
        /// <summary>
        /// Set once in the constructor. FindMasterVirtualMachine uses it to locate the clone
        /// source.
        /// </summary>
        private Machine sourceVM;

        public Machine SourceVM { get { return sourceVM; } }
        public bool IsReplica { get { return false; } }

        /// <summary>
        /// paramString records both names, such as "web01 --&gt; web02". The timeout is looked up
        /// under the key "CopyVM" with 3600 passed along.
        /// </summary>
        public CopyVM
            (Manager manager, Machine vm, Machine masterVM,
            Manager vmServerManager, Machine vmServerMachine,
            DiskPartition datastore
            )
            : base(manager, vm, null, null, vmServerManager, vmServerMachine, datastore, VMwareOperation.GetTimeout("CopyVM", 3600))
        {
            sourceVM = masterVM;
            paramString = masterVM.Name + " --> " + vm.Name;
            masterVmName = masterVM.Name;
        }

        protected override void ValidateArguments()
        {
            base.ValidateArguments();
            // This check is added on top of the base checks, so a copy without a datastore fails
            // before any lookup.
            if (this.Datastore == null)
            {
                throw new OperationException(Resource.DatastoreNotSpecified);
            }
            VMwareOperation.Trace.Log("ok : ");
        }

        protected override VirtualMachine FindMasterVirtualMachine()
        {
            // The source is looked up on this.conn by the sourceVM entry, not from a template.
            return FindVirtualMachine(this.conn, this.sourceVM);
        }

        protected override void FindDatastore()
        {
            // A null result means no datastore with that name is visible from dstCR and dstHost,
            // and an OperationException naming the datastore is thrown.
            ds = ZenvoNor.Provider.VM.VMware.Datastore.FindByName(dstCR, dstHost, datastore.Name);
            if (ds == null)
            {
                throw new OperationException(string.Format(Resource.DatastoreNotFound, datastore.Name));
            }
        }

        protected override void PostVirtualMachineCreated()
        {
            // ISOs are unmounted before base.PostVirtualMachineCreated, so the base steps see the
            // VM without mounted media.
            UnmountAllIso(createdVM);
            base.PostVirtualMachineCreated();
        }

        protected override ManagedStatus MachineManagedstatus
        {
            get { return ManagedStatus.Managed; }
        }

        protected override MachineSubType MachineMachineSubType
        {
            get { return MachineSubType.SW; }
        }
    }
}
