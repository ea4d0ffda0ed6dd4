/*
 * Builds a replica of a master VM on a chosen datastore by copying its disk files through
 * FileCopyOperation. The master's configuration comes either from its live state or from a named
 * snapshot that was taken powered off. CheckSourceVMState stores that configuration in
 * masterSnapshotConfig, and GetMasterConfigInfo and GetCopySrcDevices then hand it to the base
 * copy, so it must run before either of them. The duplicate-name overrides turn a name clash into
 * reuse: when this operation's own manager manages the existing VM, that VM is registered again
 * and written to the CMDB instead of failing. Copied disks are thin unless a registry value turns
 * that off.
 */
using System;
using System.Collections.Generic;

using VimApi;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;

using DefaultMutex = ZenvoNor.Provider.VM.VMware.VMwareMutex;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class CreateReplicaVM : FileCopyOperation, ICreateReplicaVM
    {
        /// <summary>
        /// Null means the replica follows the master's current configuration. When set, its name
        /// selects the snapshot, and hosts under 4.0 are refused.
        /// </summary>
        private Snapshot snapshot;
        /// <summary>
        /// Set only by CheckSourceVMState and null until then. Both GetMasterConfigInfo and
        /// GetCopySrcDevices read it.
        /// </summary>
        private VirtualMachineConfigInfo masterSnapshotConfig;
        public Machine MasterVM
        {
            get { return SourceVM; }
        }
        public Snapshot Snapshot
        {
            get { return snapshot; }
        }

        /// <summary>
        /// The master goes in as the base's source VM, which is what MasterVM returns, and the
        /// template and profile slots are null. The timeout comes from the "CreateReplica" setting,
        /// with 3600 as the fallback.
        /// </summary>
        public CreateReplicaVM(
            Manager manager, Machine vm, Machine masterVM, Snapshot snapshot,
            Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore
        ) :
            base(manager, vm, null, masterVM, null, null, vmServerManager, vmServerMachine, datastore, VMwareOperation.GetTimeout("CreateReplica", 3600))
        {
            this.snapshot = snapshot;
        }

        protected override void ValidateArguments()
        {
            base.ValidateArguments();
            #region Datastoreチェック
            // A replica needs an explicit datastore because FindDatastore looks it up by this
            // partition's name.
            if (this.Datastore == null)
            {
                throw new OperationException(Resource.DatastoreNotSpecified);
            }
            #endregion // Datastoreチェック
            VMwareOperation.Trace.Log("ok : ");
        }

        protected override bool CheckDuplicateVmName()
        {
            // A normal return from the base means there is no clash, and its result is passed on.
            // Only DuplicateNameException falls through to the reuse path; other exceptions
            // propagate unchanged.
            try
            {
                return base.CheckDuplicateVmName();
            }
            catch (DuplicateNameException)
            {
                string logMessage = string.Format(Resource.FoundVmReused, VM.Name);
                VMwareOperation.Trace.Log(logMessage);
                base.NotifyMessage(logMessage);
            }
            catch (Exception)
            {
                throw;
            }

            // Reuse is refused with the duplicate-name error when the clashing machine has no VM
            // manager, or when its first VM manager is not this operation's manager.
            string errorMessage = string.Format(Resource.DuplicateVMName, VM.Name);
            List<Manager> duplicateVmManagers = DbUtil.GetManagers(this.DuplicateNameMachine, ManagerType.Vm);
            if ((duplicateVmManagers == null) || (duplicateVmManagers.Count == 0))
            {
                throw new DuplicateNameException(errorMessage);
            }
            // 自分が管理しているノードであれば、登録してDB更新を行なう
            if (Manager.Identifier != duplicateVmManagers[0].Identifier)
            {
                throw new DuplicateNameException(errorMessage);
            }
            // VMのリカバリー処理
            vmServerManager = DbUtil.GetVmsManager(this.DuplicateNameMachine);	// 必ず、NULL以外が返る
            vmServerMachine = DbUtil.ReadMachine(this.VMServerManager.InstalledMachineId);
            // A vCenter manager registers through its own connection; otherwise the duplicate's
            // host server is connected to directly.
            Connection dstConn =
                Manager.Type.Equals(ManagerType.Vc) ?
                    GetConnection(Manager) :
                    GetConnection(this.VMServerManager);
            RegisterDuplicateNameVm(dstConn, this.VMServerManager, this.VMServerMachine, true, this.Datastore, true);
            WriteCMDBWithLock();

            // True reports the clash as handled by reusing the existing VM.
            return true;
        }

        protected override bool CheckDuplicateVmNameByVC(Machine target)
        {
            try
            {
                return base.CheckDuplicateVmNameByVC(target);
            }
            catch (DuplicateNameException)
            {
                string logMessage = string.Format(Resource.FoundVmReused, VM.Name);
                VMwareOperation.Trace.Log(logMessage);
                base.NotifyMessage(logMessage);
            }
            catch (Exception)
            {
                throw;
            }

            // Uses the same reuse rules as CheckDuplicateVmName, but the VM server fields are
            // kept. A non-vCenter manager registers through the existing destination connection.
            string errorMessage = string.Format(Resource.DuplicateVMName, VM.Name);
            List<Manager> duplicateVmManagers = DbUtil.GetManagers(this.DuplicateNameMachine, ManagerType.Vm);
            if ((duplicateVmManagers == null) || (duplicateVmManagers.Count == 0))
            {
                throw new DuplicateNameException(errorMessage);
            }
            if (Manager.Identifier != duplicateVmManagers[0].Identifier)
            {
                throw new DuplicateNameException(errorMessage);
            }
            Connection dstConn =
                Manager.Type.Equals(ManagerType.Vc) ?
                    GetConnection(Manager) :
                    this.dstConn;
            RegisterDuplicateNameVm(dstConn, this.VMServerManager, this.VMServerMachine, true, this.Datastore, true);
            WriteCMDBWithLock();

            return true;
        }

        protected override void CheckManagerVersion(Connection conn)
        {
            base.CheckManagerVersion(conn);
            // Without a snapshot, the base check alone decides.
            if (this.snapshot == null) { return; }
            if (conn.ValidateManagerVersion40Under(conn.ServiceContent.about))
            {
                throw new NotSupportedException(string.Format(Resource.NotSuportVersion, conn.ServiceContent.about.version));
            }
        }
        protected override void CheckSourceVMState()
        {
            base.CheckSourceVMState();

            // With a snapshot, a destination under 4.0 is refused unless the u2Experimental
            // registry value is nonzero. An unset value reads as 0, so the operation throws.
            if ((dstConn.ValidateManagerVersion40Under(dstConn.ServiceContent.about)) &&
                ((this.snapshot != null) && (RegistryUtility.TryGetDword("u2Experimental", 0) == 0)))
            {
                throw new NotSupportedException(string.Format(Resource.NotSuportVersion, dstConn.ServiceContent.about.version));
            }

            if (this.snapshot == null)
            {
                // Without a snapshot, the master's live configuration is used and its devices are
                // not checked here.
                this.masterSnapshotConfig = masterVM.GetVirtualMachineConfigInfo();
            }
            else
            {
                // The snapshot is found by name on the source connection and must have been taken
                // with the VM powered off.
                VirtualMachineSnapshotObject ss = VirtualMachineSnapshotObject.FindByName(this.srcConn, this.masterVM, this.Snapshot.Name);
                if (ss.PowerState != VirtualMachinePowerState.poweredOff)
                {
                    throw new OperationException(string.Format(Resource.SnapshotPowerStatusOff, ss.Name));
                }

                VirtualMachineSnapshot s = ss.Snapshot;
                // The snapshot is refreshed before Config is read, and a null Config aborts with
                // an internal error.
                s.RefreshAll();
                if (s.Config == null)
                {
                    throw new OperationException("Internal Error : Snapshot.Config.");
                }
                this.masterSnapshotConfig = s.Config;
                // A hardware list with zero devices is reported as a snapshot without disks.
                if ((this.masterSnapshotConfig.hardware == null) ||
                        (this.masterSnapshotConfig.hardware.device == null) ||
                        (this.masterSnapshotConfig.hardware.device.Length == 0))
                {
                    throw new OperationException(string.Format(Resource.SnapshotHasNoDisk, this.masterVM.Name));
                }
                // Only VirtualDisk devices are inspected, and any disk in independent mode stops
                // the operation.
                foreach (VirtualDevice dev in this.masterSnapshotConfig.hardware.device)
                {
                    VirtualDisk disk = dev as VirtualDisk;
                    if (disk == null) { continue; }

                    if (VirtualDiskObject.IsIndependentDiskMode(disk))
                    {
                        throw new OperationException(string.Format(Resource.CanNotCreateReplicaFromIndependentDisk));
                    }
                }
            }
        }

        protected override VirtualMachineConfigInfo GetMasterConfigInfo()
        {
            return this.masterSnapshotConfig;
        }

        /// <summary>
        /// Looks the datastore up by name on dstHost within the given compute resource and stores
        /// it in ds. A missing datastore throws DatastoreNotFound.
        /// </summary>
        protected override void FindDatastore(ComputeResource dstCR)
        {
            this.ds = ZenvoNor.Provider.VM.VMware.Datastore.FindByName(dstCR, this.dstHost, this.datastore.Name);
            if (this.ds == null)
            {
                throw new OperationException(string.Format(Resource.DatastoreNotFound, this.datastore.Name));
            }
        }

        /// <summary>
        /// The master's identifier is the lock string, so every replica operation made from the
        /// same master shares it.
        /// </summary>
        protected override string GetLockString()
        {
            return this.sourceVM.Identifier.ToString();
        }

        /// <summary>
        /// Relies on CheckSourceVMState having set masterSnapshotConfig; the snapshot path has
        /// already ensured its device list is not empty.
        /// </summary>
        protected override VirtualDevice[] GetCopySrcDevices()
        {
            return this.masterSnapshotConfig.hardware.device;
        }

        /// <summary>
        /// eagerZeroed is ignored. A nonzero DisableThinProvisionReplica gives unknown, otherwise
        /// thin; an unset value reads as 0 and yields thin.
        /// </summary>
        protected override VirtualDiskType GetCopyDiskType(bool eagerZeroed)
        {
            return (RegistryUtility.TryGetDword("DisableThinProvisionReplica", 0) != 0)
                    ? VirtualDiskType.unknown : VirtualDiskType.thin;
        }

        protected override ManagedStatus MachineManagedstatus
        {
            get { return ManagedStatus.Managed; }
        }

        protected override MachineSubType MachineMachineSubType
        {
            get { return MachineSubType.VmwareReplica; }
        }
    }
}
