/*
 * Creates a linked clone from the first snapshot object of the master VM. CheckSourceVMState reads
 * that snapshot's configuration, and GetMasterConfigInfo hands it to the base scenario. After the
 * base builds confSpec, ChangeToDeltaDisk rewrites each disk entry into a new delta disk on the
 * chosen datastore. The clone is recorded as a managed VMware linked clone.
 */
using System;

using VMw = VimApi;
using VimApi;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;

using DefaultMutex = ZenvoNor.Provider.VM.VMware.VMwareMutex;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class DifferentialCloneVM : CreateFromVMScenario, ILinkedCloneVM
    {
        /// <summary>
        /// Set by CheckSourceVMState from the snapshot, and returned by GetMasterConfigInfo.
        /// </summary>
        private VirtualMachineConfigInfo masterSnapshotConfig;
        protected override string OperationName
        {
            get { return "Differential Clone"; }
        }
        /// <summary>
        /// The timeout comes from the "LinkedCloneVM" setting, with 3600 as the fallback.
        /// </summary>
        public DifferentialCloneVM(
                Manager manager,
                Machine VM, Scenario Template, Machine SourceVM,
                MachineProfile machineProfile,
                Manager VMServerManager, Machine VMServerMachine,
                DiskPartition datastore
        ) : base(manager, VM, Template, SourceVM, machineProfile, null, VMServerManager, VMServerMachine, datastore, VMwareOperation.GetTimeout("LinkedCloneVM", 3600))
        {
        }

        protected override void ValidateArguments()
        {
            base.ValidateArguments();
            #region ネットワーク定義チェック
            // Both a network profile and a datastore are required; the datastore's name is later
            // used for the delta disks.
            if (this.NetworkProfileModel == null)
            {
                throw new OperationException(Resource.VNetDefNoSpecified);
            }
            #endregion // ネットワーク定義チェック
            #region Datastoreチェック
            if (this.Datastore == null)
            {
                throw new OperationException(Resource.DatastoreNotSpecified);
            }
            #endregion // Datastoreチェック
            VMwareOperation.Trace.Log("ok : ");
        }

        /// <summary>
        /// Does not call the base check, and refuses any host under 4.0.
        /// </summary>
        protected override void CheckManagerVersion(Connection conn)
        {
            if (conn.ValidateManagerVersion40Under(conn.ServiceContent.about))
            {
                throw new NotSupportedException(string.Format(Resource.NotSuportVersion, conn.ServiceContent.about.version));
            }
        }
        protected override void CheckSourceVMState()
        {
            // The VM must be marked as snapshotted and must yield at least one snapshot object;
            // array[0] is the one used.
            if (!masterVM.IsSnapshoted)
            {
                throw new OperationException(string.Format(Resource.VmHasNoSnapshot, masterVM.Name));
            }
            VirtualMachineSnapshotObject[] array = VirtualMachineSnapshotObject.CreateSnapshotObject(srcConn, this.masterVM.Snapshot);
            if ((array == null) || (array.Length == 0))
            {
                throw new OperationException(string.Format(Resource.VmHasNoSnapshot, masterVM.Name));
            }
            VirtualMachineSnapshotObject ss = array[0];
            // That snapshot must have been taken while the VM was powered off.
            if (ss.PowerState != VirtualMachinePowerState.poweredOff)
            {
                throw new OperationException(string.Format(Resource.SnapshotPowerStatusOff, ss.Name));
            }
            // リンククローン差分用なので、スナップショットで実装
            VirtualMachineSnapshot s = array[0].Snapshot;
            // The snapshot is refreshed before Config is read, and a null Config aborts.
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
        }

        protected override VirtualMachineConfigInfo GetMasterConfigInfo()
        {
            return this.masterSnapshotConfig;
        }

        protected override void GetVirtualMachineConfig()
        {
            // The base must build confSpec first, because ChangeToDeltaDisk edits its deviceChange
            // array in place.
            base.GetVirtualMachineConfig();
            ChangeToDeltaDisk();
        }

        private void ChangeToDeltaDisk()
        {
            // Array.ForEach throws ArgumentNullException if deviceChange is null.
            VirtualDeviceConfigSpec[] dcs = this.confSpec.deviceChange;
            Array.ForEach(dcs, delegate(VirtualDeviceConfigSpec spec)
            {
                VirtualDisk disk = spec.device as VirtualDisk;
                if (disk == null) { return; }

                // The datastore is written in bracket form; for example, a datastore named ds1
                // gives "[ds1]".
                string srcDatastore = "[" + this.ds.DatastoreInfo.name + "]";
                VirtualDisk delta = VirtualDiskObject.CreateNewDeltaDisk(disk, disk, srcDatastore);
                // A null delta leaves the original spec untouched, and non-disk devices are
                // skipped before this.
                if (delta == null) { return; }

                // The spec becomes an add with a file create, so the clone gets a newly created
                // delta file.
                spec.device = delta;
                spec.fileOperation = VirtualDeviceConfigSpecFileOperation.create;
                spec.fileOperationSpecified = true;
                spec.operation = VirtualDeviceConfigSpecOperation.add;
                spec.operationSpecified = true;
            }
            );
        }
        protected override ManagedStatus MachineManagedstatus
        {
            get { return ManagedStatus.Managed; }
        }
        protected override MachineSubType MachineMachineSubType
        {
            get { return MachineSubType.VmwareLinkedClone; }
        }
    }
}
