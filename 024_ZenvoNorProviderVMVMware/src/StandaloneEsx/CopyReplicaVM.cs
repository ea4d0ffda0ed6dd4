/*
 * Creates a replica VM on a standalone ESXi host by copying a source machine's disks through the
 * base file-copy flow. Validation requires the database to report the source as a replica VM and
 * requires a datastore. CheckSourceVMState captures the configuration to copy: the current one
 * without snapshots, otherwise the first entry of the snapshot tree, which must be powered off and
 * have devices. GetMasterConfigInfo and GetCopySrcDevices later return that captured value. If a
 * VM with the name already exists on the same manager, it is registered and reused, and either way
 * the VM ends with the replica snapshot.
 */
using VimApi;
using ZenvoNor.Model;
using System;
using System.Collections.Generic;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class CopyReplicaVM : FileCopyOperation, ICopyVM
    {
        #region Properties
        //クローン作成元のVMスナップショット時点でのCofigInfo
        VirtualMachineConfigInfo masterSnapshotConfig;

        /// <summary>
        /// リプリカVMか
        /// </summary>
        public Boolean IsReplica
        {
            get
            {
                // Always true for this operation.
                return true;
            }
        }
        #endregion

        #region Constructors
        //コンストラクタ
        public CopyReplicaVM(Manager manager, Machine vm, Machine masterVM,
            Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
            : base(manager, vm, null, masterVM, null, null,
                vmServerManager, vmServerMachine, datastore, VMwareOperation.GetTimeout("CopyVM", 3600))
        {
        }
        #endregion

        #region Methods
        /// <summary>
        ///   引数のチェック
        /// </summary>
        ///
        /// <exception cref="OperationException">
        ///   作成元がリプリカVMでない場合
        ///   データストアが指定されていない場合
        /// </exception>
        protected override void ValidateArguments()
        {
            base.ValidateArguments();

            // The copy is refused, with the source's name, unless the database reports the source
            // as a replica VM.
            if (DbUtil.IsReplicaVirtualMachine(this.SourceVM) == false)
            {
                throw new OperationException(String.Format(Resource.VMCannotCopyReplica, this.SourceVM.Name));
            }
            // データストア設定が無い場合はリプリカVMは作成できない
            if (this.Datastore == null)
            {
                throw new OperationException(Resource.DatastoreNotSpecified);
            }

            VMwareOperation.Trace.Log("ok : ");
        }
        #endregion

        // リプリカ生成対象（KUBIトップ）と同じベースネームの名前がDBのresoureceレコードに存在しなかった場合のみ
        // リプリカを作成する（1ベース1リプリカ）
        protected override System.Boolean CheckDuplicateVmName()
        {
            // The base-name check for the source runs before any duplicate-name handling.
            this.CheckSameBaseNameReplica(this.SourceVM);

            String message;
            try
            {
                // If the base check raises no error, its result is returned unchanged. Only a
                // DuplicateNameException leads to reuse, and any other exception propagates.
                return base.CheckDuplicateVmName();
            }
            catch (DuplicateNameException)
            {
                message = String.Format(Resource.FoundVmReused, this.VM.Name);
                VMwareOperation.Trace.Log(message);
                base.NotifyMessage(message);
            }
            catch (Exception)
            {
                throw;
            }

            // リプリカ専用の処理
            String messageBase = String.Format(Resource.DuplicateVMName, this.VM.Name);

            // Reuse is allowed only if the duplicate's first ESXi manager in the database is this
            // operation's manager. With no such manager or a different one, the duplicate-name
            // error is raised after all.
            List<Manager> managers = DbUtil.GetManagers(this.DuplicateNameMachine, ManagerType.VMWARE_ESXI);
            if (managers == null || managers.Count == 0)
            {
                throw new DuplicateNameException(messageBase);
            }

            if (base.Manager.Identifier != managers[0].Identifier)
            {
                throw new DuplicateNameException(messageBase);
            }

            // The target hypervisor switches to the one that holds the existing VM, so the
            // following steps work on that host.
            this.vmServerManager = DbUtil.GetVmsManager(this.DuplicateNameMachine);
            this.vmServerMachine = DbUtil.ReadMachine(this.VMServerManager.InstalledMachineId);

            // Under a VirtualCenter manager, registration goes through its connection; otherwise
            // it goes through the hypervisor manager just found.
            Connection dupConn = Object.Equals(this.Manager.Type, ManagerType.VMWARE_VIRTUAL_CENTER) ?
                this.GetConnection(this.Manager) : this.GetConnection(this.VMServerManager);
            

            this.RegisterDuplicateNameVm(dupConn, this.VMServerManager,
                this.VMServerMachine, false, this.Datastore, true);

            // The reused VM gets the replica snapshot if it lacks one before the CMDB is written
            // and true is returned.
            this.createVirtualMachineCreated(dupConn);

            this.WriteCMDBWithLock();

            return true;
        }

        /// <summary>
        /// 同じマネージャ内のVCへのレジストリにおいて仮想マシン名の重複チェックを行います。
        /// </summary>
        /// <param name="target">指定する仮想マシン情報</param>
        /// <returns>重複がない場合、または重複した仮想マシンを再利用した場合はtrue</returns>
        protected override System.Boolean CheckDuplicateVmNameByVC(Machine target)
        {
            String message;
            try
            {
                // Same reuse pattern as CheckDuplicateVmName, except the host is not changed and,
                // without VirtualCenter, the destination connection is used.
                return base.CheckDuplicateVmNameByVC(target);
            }
            catch (DuplicateNameException)
            {
                message = String.Format(Resource.FoundVmReused, this.VM.Name);
                VMwareOperation.Trace.Log(message);
                base.NotifyMessage(message);
            }
            catch (Exception)
            {
                throw;
            }

            // リプリカ専用の処理
            // 同じマネージャ内のVCへのレジストリ処理
            Connection dupConn = Object.Equals(this.Manager.Type, ManagerType.VMWARE_VIRTUAL_CENTER) ?
                this.GetConnection(this.Manager) : this.dstConn;

            this.RegisterDuplicateNameVm(dupConn, this.VMServerManager,
                this.VMServerMachine, false, this.Datastore, true);

            this.createVirtualMachineCreated(dupConn);

            this.WriteCMDBWithLock();

            return true;
        }

        //タスク開始前の前処理
        protected override void CheckSourceVMState()
        {
            base.CheckSourceVMState();

            if (!this.masterVM.IsSnapshoted)
            {
                this.masterSnapshotConfig = this.masterVM.GetVirtualMachineConfigInfo();
            }
            else
            { 
                //スナップショットが存在する場合はそのツリー情報を参照して、ディスクのパスを取得する
                VirtualMachineSnapshotObject[] snapTree = VirtualMachineSnapshotObject.CreateSnapshotObject(
                    this.srcConn, masterVM.Snapshot);

                // A snapshot tree with no entries is treated like having no snapshot.
                if (snapTree == null || snapTree.Length == 0)
                {
                    //スナップショットが取られていないマスター
                    this.masterSnapshotConfig = this.masterVM.GetVirtualMachineConfigInfo();
                }
                else
                {
                    // Only the first entry of the tree is used, and it must have been taken while
                    // powered off.
                    VirtualMachineSnapshotObject latestSnap = snapTree[0];

                    if (latestSnap.PowerState != VirtualMachinePowerState.poweredOff)
                    {
                        throw new OperationException(String.Format(Resource.SnapshotPowerStatusOff, latestSnap.Name));
                    }
                    VirtualMachineSnapshot virtualMachineSnapShot = latestSnap.Snapshot;
                    virtualMachineSnapShot.RefreshAll();

                    // The snapshot is refreshed before its Config is read; a missing Config is
                    // reported as an internal error.
                    if (virtualMachineSnapShot.Config == null)
                        throw new OperationException("Internal Error : Snapshot.Config.");

                    this.masterSnapshotConfig = virtualMachineSnapShot.Config;

                    // A snapshot configuration without devices leaves nothing to copy, so it is
                    // rejected with the master's name.
                    if (this.masterSnapshotConfig.hardware == null || this.masterSnapshotConfig.hardware.device == null
                        || this.masterSnapshotConfig.hardware.device.Length == 0)
                    {
                        throw new OperationException(String.Format(Resource.SnapshotHasNoDisk, this.masterVM.Name));
                    }
                }
            }
        }

        protected override VirtualMachineConfigInfo GetMasterConfigInfo()
        {
            return this.masterSnapshotConfig;
        }

        protected override void FindDatastore(ComputeResource dstCR)
        {
            // The datastore is found by name on the destination compute resource and host; not
            // finding it fails the operation.
            this.ds = ZenvoNor.Provider.VM.VMware.Datastore.FindByName(dstCR, this.dstHost, this.datastore.Name);
            if (this.ds == null)
                throw new OperationException(String.Format(Resource.DatastoreNotFound, this.datastore.Name));
        }

        protected override String GetLockString()
        {
            // The source VM's identifier is the lock name, so replica copies from one source share
            // the DiskCloneMaxParallel limit while different sources copy independently.
            return this.sourceVM.Identifier.ToString();
        }

        protected override VirtualDevice[] GetCopySrcDevices()
        {
            // Copies come from the captured configuration, not from the VM's current hardware.
            return this.masterSnapshotConfig.hardware.device;
        }

        protected override VirtualDiskType GetCopyDiskType(bool eagerZeroed)
        {
            // Replicas ignore both the storage profile and eagerZeroed. The result is thin unless
            // the DisableThinProvisionReplica registry value is non-zero, which gives unknown.
            if (RegistryUtility.TryGetDword("DisableThinProvisionReplica", 0) != 0)
                return VirtualDiskType.unknown;

            return VirtualDiskType.thin;
        }

        protected override void PostVirtualMachineCreated()
        {
            // The snapshot is taken only after the base copy, reconfiguration and post-processing
            // have succeeded.
            base.PostVirtualMachineCreated();
            this.createVirtualMachineCreated(this.dstConn);
        }

        private void createVirtualMachineCreated(Connection conn)
        {
            // When CheckReplicaSnapshot returns true for this connection, no new snapshot is
            // created.
            if (this.CheckReplicaSnapshot(conn, true))
                return;

            string message = String.Format(Resource.StartSnaphotVM, vm.Name);
            base.NotifyMessage(message);
            VMwareOperation.Trace.Log(message);

            this.task = this.createdVM.CreateSnapshot(REPLICA_SNAPSHOT_NAME, REPLICA_SNAPSHOT_DESCRIPTION, true, true);
            this.WaitFor(this.task);
        }

        protected override ManagedStatus MachineManagedstatus
        {
            get
            {
                // Marks the created machine as a replica in both managed status and subtype.
                return ManagedStatus.Replica;
            }
        }

        protected override MachineSubType MachineMachineSubType
        {
            get
            {
                return MachineSubType.Replica;
            }
        }
    }
}
