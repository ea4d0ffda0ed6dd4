/*
 * Moves a virtual machine to another host, another datastore or both. The worker loads the VM, its
 * source host and resource pool, the destination host, a destination pool that mirrors the source
 * pool hierarchy, and the datastore that will hold the VMX. ValidateAndSelectMigration then sets
 * three flags that choose between one combined host-and-storage relocation, a storage-only
 * relocation and a host-only migration, and rejects unsupported cases. When shutdown is requested
 * and the VM is on, it is powered off first. MigrateVirtualMachine runs the chosen tasks with
 * storage before host, and the record and Datastore property are updated afterwards.
 */
using System;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// VM移動操作の実装クラスです。
    /// </summary>
    public class MoveVM : EntityOperation, IMoveVM
    {
        /// <summary>
        /// Default handed to VMwareOperation.GetTimeout under the key "Move".
        /// </summary>
        private const int TIMEOUT = 1800;

        private Machine targetVM;
        private Manager destEsx;
        private Machine destEsxMachine;
        /// <summary>
        /// Caller's requested datastore, possibly null; after a successful move GetDiskPartition
        /// may replace it with the partition actually used.
        /// </summary>
        private DiskPartition datastore;
        private bool withShutdown;
        private bool onlySystemDisk;
        private VirtualMachine target;
        private HostSystem srcHostSystem;
        /// <summary>
        /// Pool the VM sits in before the move; a storage-only relocation passes it back so the VM
        /// keeps its current pool.
        /// </summary>
        private ResourcePool srcResourcePool;
        private HostSystem dstHostSystem;
        private ResourcePool dstResourcePool;
        /// <summary>
        /// Datastore that will hold the VMX after the move; null means the storage does not change.
        /// </summary>
        private Datastore dstDatastoreWithVmx;
        /// <summary>
        /// These three flags start false and are set only by ValidateAndSelectMigration. After
        /// CorrectIsNeedFlag, a true combined flag leaves the other two false, so
        /// MigrateVirtualMachine runs either one combined Relocate or up to one storage Relocate
        /// plus one Migrate.
        /// </summary>
        private bool isNeedStorageVMotion;
        private bool isNeedVmotion;
        private bool isNeedVmotionWithStorageVMotion;

        /// <summary>
        /// 実行対象のVMを取得します。
        /// </summary>
        /// <value>IMoveVM.VMに実装しているクラスを返します。</value>
        public Machine VM
        {
            get { return this.targetVM; }
        }

        /// <summary>
        /// 実行対象のコンテナINFRAを取得します。
        /// </summary>
        /// <value>IMoveVM.VMServerManagerに実装しているクラスを返します。</value>
        public Manager VMServerManager
        {
            get { return this.destEsx; }
        }

        /// <summary>
        /// VM移動先のVMサーバを取得します。
        /// </summary>
        /// <returns>実行対象マシン</returns>
        public Machine VMServerMachine
        {
            get { return this.destEsxMachine; }
        }

        /// <summary>
        /// VM移動先のデータストアを取得します。
        /// </summary>
        /// <returns>実行対象コンテナのデータストア</returns>
        public DiskPartition Datastore
        {
            get { return this.datastore; }
        }

        /// <summary>
        /// VM移動時にシャットダウンするかどうかを取得します。
        /// </summary>
        /// <returns>シャットダウンモード(true:全体シャットダウン)</returns>
        public bool WithShutdown 
        {
            get { return this.withShutdown; }
        }

        /// <summary>
        /// システムディスクのみを移動するかどうかを取得します。
        /// </summary>
        /// <returns>システムディスク移動モード(true:システムディスク移動)</returns>
        public bool OnlySystemDisk
        {
            get { return this.onlySystemDisk; }
        }

        /// <summary>
        /// Virtual Machineが電源オンであり、かつシャットダウン指定がない場合にtrueを返す。
        /// </summary>
        private bool isPowerOn {
            get
            {
                // False until WorkerImpl has found the target, so validation helpers must run
                // after that lookup.
                if (this.target == null)
                {
                    return false;
                }
                if (this.WithShutdown == true)
                {
                    // パワーオフされる場合は、まだ電源ONと見えていても実際にはパワーオフすることになるため非通電と判定する。
                    return false;
                }
                return (this.target.PowerState == VirtualMachinePowerState.poweredOn);
            }
        }

        /// <summary>
        /// VM移動操作のインスタンスを作成します。
        /// </summary>
        /// <param name="manager">操作対象のVMSを管理するVirtual_Centerを指定します。</param>
        /// <param name="vm">操作対象とするVM</param>
        /// <param name="vmServerManager">VM移動先のVMサーバを管理するVirtual_Centerを指定します。</param>
        /// <param name="vmServerMachine">VM移動先のVMサーバです。</param>
        /// <param name="datastore">VM移動先のデータストアです。</param>
        /// <param name="withShutdown">VM移動時にシャットダウンするかどうかです。</param>
        /// <param name="onlySystemDisk">システムディスク（VMXファイル）のみ移動モード</param>
        public MoveVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, bool withShutdown, bool onlySystemDisk)
            : base(manager, VMwareOperation.GetTimeout("Move", TIMEOUT))
        {
            this.targetVM = vm;
            this.destEsx = vmServerManager;
            this.destEsxMachine = vmServerMachine;
            this.datastore = datastore;
            this.withShutdown = withShutdown;
            this.onlySystemDisk = onlySystemDisk;
        }

        /// <summary>
        /// 操作の処理を行います。
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called");
            Connection conn = this.GetConnection(this.Manager);

            // 5%：接続完了
            this.ProgressPercentage = 5;

            this.target = this.FindVirtualMachine(conn, this.targetVM);
            // Loads the properties read later, such as Pool and PowerState, before any decision
            // uses them.
            target.RefreshAll();

            this.srcHostSystem = this.target.GetAssociatedHost();
            this.srcHostSystem.RefreshName();
            this.srcHostSystem.RefreshCapability();

            this.CheckSourceHostConnection(this.srcHostSystem);

            // Built from the VM's current pool reference, captured before anything moves.
            this.srcResourcePool = new ResourcePool(conn, this.target.Pool);

            // リソースプール情報を階層構造で取得しておく。
            Stack<ResourcePoolTreeElement> srcElementStack = this.target.GetResourcePoolStack();

            this.dstHostSystem = this.FindHostSystem(conn, this.destEsx);
            this.dstHostSystem.RefreshName();
            this.dstHostSystem.RefreshCapability();

            ComputeResource destination = this.FindComputeResource(conn, this.dstHostSystem);
            destination.RefreshRootPool();

            this.dstResourcePool = null;

            try
            {
                // Looks for a destination pool whose position matches the source hierarchy
                // captured above.
                this.dstResourcePool = this.FindCorrespondByName(conn, destination, srcElementStack);
            }
            catch (OperationException e)
            {
                VMwareOperation.Trace.Log(e.Message);
                // When no matching pool is found, the VM is placed in the destination's root pool
                // instead of failing the move.
                this.dstResourcePool = new ResourcePool(conn, destination.RootPool);
            }

            // VMXの移動先データストアを取得する
            this.dstDatastoreWithVmx = this.GetDstDatastore();

            // GetDstDatastore returns null when the storage will not change, so only a real
            // destination datastore is refreshed.
            if (this.dstDatastoreWithVmx != null)
            {
                // データストア・ディスクの情報を取得する
                this.dstDatastoreWithVmx.RefreshSummary();
            }

            this.ProgressPercentage = 20;

            // Runs after both hosts and the destination datastore are loaded, because the flags
            // depend on them. It also runs before the shutdown below, so a rejected move fails
            // while the VM is still running.
            ValidateAndSelectMigration();

            // Powered on の場合にはPower offする
            if (this.WithShutdown == true && this.target.PowerState == VirtualMachinePowerState.poweredOn)
            {
                // 管理用サブタイプのマシンでなければサポート外
                if (!CheckMachineSubTypeIsMgmt(targetVM))
                {
                    // Only management sub-type machines may be shut down by this operation; others
                    // stop here before any power change.
                    throw new OperationException(string.Format(Resource.NotSuportVm, targetVM.Name));
                }

                this.ProgressLimit = 40;

                DbUtil.UpdateEventPolicyStatus(targetVM, EventPolicyStatus.MOVE_VM_OFF, EventPolicyStatus.MOVE_VM_ON);

                // シャットダウンまたは電源オフのタスクを実行する
                Task taskShutdown = this.target.TryShutdownAndPowerOff();
                // タスクが返された場合は完了を待つ
                if (taskShutdown != null)
                {
                    // TryShutdownAndPowerOff may return no task; in either case the next wait
                    // holds until the VM itself reports poweredOff.
                    WaitFor(taskShutdown, this.ExpectedPowerOff);
                }
                WaitFor(target, VirtualMachinePowerState.poweredOff);

                // 電源状態を再取得する
                this.target.RefreshPowerState();

                // 電源オフ状態でDBを更新する
                DbUtil.UpdateMachineStatus(targetVM, PowerStatus.POWER_OFF, OperatingSystemStatus.LOST);

                // 40%：移動対象VMの電源オフ完了
                this.ProgressPercentage = 40;
            }

            // After a shutdown the refreshed state is poweredOff, so ISO unmounting applies only
            // to VMs that are moved while running.
            if (this.target.PowerState == VirtualMachinePowerState.poweredOn)
            {
                // Called with the destination host, against which the VM's mounted ISO images are
                // checked.
                this.UnmountUnSharedIso(this.target, this.dstHostSystem);
            }

            // 40%：移動対象VMの切断完了
            this.ProgressPercentage = 40;

            // The record is updated only after every migration task has finished; a failing task
            // throws and skips the update.
            this.MigrateVirtualMachine();
            this.UpdateCmdb();

            // Runs after the move, so a failed partition lookup cannot undo a completed migration.
            this.datastore = this.GetDiskPartition(this.dstDatastoreWithVmx);

            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok");
        }

        /// <summary>
        /// 指定したDatastoreのDiskPartitionを取得する
        /// </summary>
        /// <param name="ds">移動先データストア</param>
        /// <returns>移動先データストアに対応するDiskPartition</returns>
        private DiskPartition GetDiskPartition(Datastore ds)
        {
            // Keeps the current value when there is no destination datastore or when the caller
            // already named one. Only a datastore picked by the recommender is translated into a
            // partition.
            if (ds == null || this.datastore != null)
            {
                return this.datastore;
            }

            // 移動先VMサーバのパーティションをDBから取得する
            // 取得できない場合は現在の値を返す
            try
            {
                // Reads the destination server's partitions from the database filtered by the
                // datastore's name; the first match is used.
                List<DiskPartition> datastores = DbUtil.GetPartitions(this.destEsxMachine, new string[] { ds.DatastoreInfo.name });

                if (datastores.Count != 0)
                {
                    return datastores[0];
                }
            }
            catch (Exception)
            {
            }
            // An empty result or any exception leaves the current value, which is null on this
            // path, so the Datastore property simply stays unset.
            return this.datastore;
        }

        /// <summary>
        /// With a requested datastore, it is returned only if at least one of the VM's current
        /// datastores differs from it. Example: a VM on DS1 with DS1 requested gives null and no
        /// storage move; a VM on DS1 and DS2 with DS1 requested returns DS1 because DS2 differs.
        /// Without a request, the choice is left to DatastoreRecommender.
        /// </summary>
        private Datastore GetDstDatastore()
        {
            // 移動先指定有り
            if (this.datastore != null)
            {
                Datastore[] targetDatastores = this.target.GetAssociatedDatastores();
                Datastore designatedDatastore = this.dstHostSystem.FindDatastoreByName(this.datastore.Name);
                designatedDatastore.RefreshAll();

                ManagedObjectPack pack = new ManagedObjectPack(this.dstHostSystem.Conn);
                Array.ForEach<Datastore>(targetDatastores, pack.Add);
                // Refreshes all of the VM's datastores through one ManagedObjectPack so IsSame has
                // their data when it compares them.
                pack.RefreshAll();

                if (Array.Exists<Datastore>(targetDatastores, delegate(Datastore targetDs) { return ZenvoNor.Provider.VM.VMware.Datastore.IsSame(designatedDatastore, targetDs) == false; }))
                {
                    return designatedDatastore;
                }
                else
                {
                    return null;
                }
            }
            // 移動先指定無し
            else
            {
                DatastoreRecommender dsRecommender = new DatastoreRecommender(this.VMServerMachine, this.dstHostSystem, this.target, false, true);
                return dsRecommender.GetRecommendDatastore();
            }
        }

        /// <summary>
        /// Order matters. The flags are first derived from source and destination, then the
        /// datacenter rules may reject the move or turn it into a combined relocation. Next the
        /// capability and storage checks run against those flags, and only at the end are the
        /// single flags dropped in favour of the combined one.
        /// </summary>
        private void ValidateAndSelectMigration()
        {
            InitIsNeedFalg();
            CheckAndCorrentIsNeedFlag();
            CheckMigrateStatus();
            CheckRelocateStatus();
            CorrectIsNeedFlag();
        }

        /// <summary>
        /// Example: a powered-on VM moving to another host and datastore, with the source host
        /// lacking vmotionWithStorageVMotionSupported. Both single flags end up true and the
        /// combined flag false, so a storage relocation is followed by a host migration.
        /// </summary>
        private void InitIsNeedFalg()
        {
            // ストレージが同じかどうかをチェック
            if (this.dstDatastoreWithVmx != null)
            {
                this.isNeedStorageVMotion = true;
            }

            // ホストが同じかどうかをチェック
            if (this.srcHostSystem.MorEquals(this.dstHostSystem.Self) == false)
            {
                // Compares the managed object references of the two hosts; a move onto the VM's
                // current host sets no vMotion.
                this.isNeedVmotion = true;
            }

            // storageもhostも移動するかどうかをチェック
            if (this.isNeedStorageVMotion && this.isNeedVmotion)
            {
                this.isNeedVmotionWithStorageVMotion = true;
            }

            // パワーオン状態の場合、vmotionWithStorageVMotion機能のサポートを確認
            if (this.isPowerOn)
            {
                if (this.srcHostSystem.Capability.vmotionWithStorageVMotionSupported == false
                    || this.dstHostSystem.Capability.vmotionWithStorageVMotionSupported == false)
                {
                    // Combined relocation of a running VM needs support on both hosts; without it
                    // the two single steps stay selected instead.
                    this.isNeedVmotionWithStorageVMotion = false;
                }
            }
        }

        /// <summary>
        /// Applies rules for moves across datacenters. Linked clones and replica clones are
        /// rejected when any move is needed and ValidateManagerVersion50Under is false, and a
        /// running VM cannot cross datacenters at all. A powered-off cross-datacenter host move
        /// becomes a combined relocation.
        /// </summary>
        private void CheckAndCorrentIsNeedFlag()
        {
            // データセンター移動かどうか
            bool isSameDatacenter = this.dstHostSystem.InSameDatacenter(this.target);
            // Both clone checks require all three conditions; on a manager where
            // ValidateManagerVersion50Under is true, clones pass this method and are handled
            // later.
            if (isSameDatacenter == false && DbUtil.IsDiffVirtualMachine(this.targetVM) &&
                target.Conn.ValidateManagerVersion50Under(target.Conn.ServiceContent.about) == false)
            {
                // リンククローン
                if (this.isNeedStorageVMotion || this.isNeedVmotion || this.isNeedVmotionWithStorageVMotion)
                {
                    throw new OperationException(string.Format(Resource.SscLinkedVM, target.Name));
                }
            }

            if (isSameDatacenter == false && DbUtil.IsDiffCloneReplica(this.targetVM) &&
                target.Conn.ValidateManagerVersion50Under(target.Conn.ServiceContent.about) == false)
            {
                // レプリカクローン
                if (this.isNeedStorageVMotion || this.isNeedVmotion || this.isNeedVmotionWithStorageVMotion)
                {
                    throw new OperationException(string.Format(Resource.SscReplicaVM, target.Name));
                }
            }

            // 移動先が現在位置と違うデータセンターだったら
            if (isSameDatacenter == false && this.isPowerOn)
            {
                if (this.isNeedStorageVMotion || this.isNeedVmotion || this.isNeedVmotionWithStorageVMotion)
                {
                    throw new NotSupportedException(Resource.CanNotMoveOverDatacenterWithPowerOn);
                }
            }

            // 移動先が現在位置と違うデータセンターで、パワーオフだったら
            if (isSameDatacenter == false && this.isPowerOn == false && this.isNeedVmotion == true)
            {
                // Example: powered off, other datacenter, same datastore. The flags go from
                // vMotion-only to storage plus combined, and CorrectIsNeedFlag later clears
                // storage. The result is one Relocate with MigrateRelocateSpec, since
                // dstDatastoreWithVmx is null.
                this.isNeedVmotion = false;
                this.isNeedStorageVMotion = true;
                this.isNeedVmotionWithStorageVMotion = true;
            }
        }

        /// <summary>
        /// Matters only for host moves of a running VM, where both hosts must report
        /// vmotionSupported. Powered-off moves, and VMs being shut down, skip these checks.
        /// </summary>
        private void CheckMigrateStatus()
        {
            if (this.isNeedVmotion == false)
            {
                return;
            }

            // パワーオン&VMotion必要な場合
            if (this.isPowerOn)
            {
                // vMotion が可能かどうかをホストの機能で確認
                if (this.srcHostSystem.Capability.vmotionSupported == false)
                {
                    throw new OperationException(string.Format(Resource.VMServerNotSupportedVMotion, this.srcHostSystem.Name));
                }
                if (this.dstHostSystem.Capability.vmotionSupported == false)
                {
                    throw new OperationException(string.Format(Resource.VMServerNotSupportedVMotion, this.dstHostSystem.Name));
                }
            }
        }

        /// <summary>
        /// Runs only when storage moves. It performs RDM checks under version conditions and
        /// rejects clones whenever the datastore changes, whatever the datacenter. For a running VM
        /// it also confirms that the hosts involved can reach the datastores they will use.
        /// </summary>
        private void CheckRelocateStatus()
        {
            if (this.isNeedStorageVMotion == false && this.isNeedVmotionWithStorageVMotion == false)
            {
                // ストレージ移動が不要なケースでは、この後のチェックは不要
                return;
            }

            // RDMのチェック
            if (this.isPowerOn == false && this.onlySystemDisk == false && target.Conn.ValidateManagerVersion50Under(target.Conn.ServiceContent.about))
            {
                this.CheckRdm(this.target);
            }

            // Hosts differ but no separate vMotion is selected, which happens for a combined
            // relocation or a converted cross-datacenter move.
            if (target.Conn.ValidateManagerVersion50Under(target.Conn.ServiceContent.about) &&
                this.onlySystemDisk == false && this.isNeedVmotion == false &&
                this.srcHostSystem.MorEquals(this.dstHostSystem.Self) == false)
            {
                this.CheckRdm(this.target);
            }

            // Unlike CheckAndCorrentIsNeedFlag, this clone check does not depend on the datacenter
            // or the manager version.
            if (this.dstDatastoreWithVmx != null)
            {
                // データストアが異なる場合（ストレージ移動あり）
                if (DbUtil.IsDiffCloneReplica(this.targetVM))
                {
                    // レプリカクローン
                    throw new NotSupportedException(string.Format(Resource.SscReplicaVM, this.targetVM.Name));
                }
                if (DbUtil.IsDiffVirtualMachine(this.targetVM))
                {
                    // リンククローン
                    throw new NotSupportedException(string.Format(Resource.SscLinkedVM, this.targetVM.Name));
                }
            }

            // Storage-only relocation of a running VM happens on the source host, so that host
            // must see the new datastore.
            if (this.isPowerOn)
            {
                // ストレージ移動のみの場合、移動元ホストが移動先データストアにアクセスできるかどうかチェック
                if (this.isNeedVmotionWithStorageVMotion == false &&
                    this.isNeedStorageVMotion == true &&
                    this.srcHostSystem.HasDatastore(this.dstDatastoreWithVmx) == false)
                {
                    throw new OperationException(string.Format(Resource.VMServerCannotAccessDatastore, this.srcHostSystem.Name, this.dstDatastoreWithVmx.Summary.name));
                }

                // システムディスクのみ移動する場合はシステムディスク以外のディスクのデータストアへのアクセスをチェックする
                if (this.OnlySystemDisk == true &&
                    this.isNeedVmotionWithStorageVMotion == false &&
                    this.isNeedStorageVMotion == true)
                {
                    // With only the system disk moving, the other disks stay on their current
                    // datastores. A later host migration puts the VM on dstHostSystem, so that
                    // host must reach each of those datastores.
                    foreach (VirtualDisk vdisk in this.target.GetVirtualDevicesWithoutSnapshot<VirtualDisk>())
                    {
                        // システムディスク以外
                        if (VirtualDiskObject.GetDiskType(vdisk, target, false) != VirtualDiskType.SYSTEM)
                        {
                            VirtualDeviceFileBackingInfo fbackingInfo = vdisk.backing as VirtualDeviceFileBackingInfo;

                            // Disks without file backing, or without a datastore reference, are
                            // skipped.
                            if (fbackingInfo != null && fbackingInfo.datastore != null)
                            {
                                Datastore targetDatastore = new Datastore(this.dstHostSystem.Conn, fbackingInfo.datastore);
                                targetDatastore.RefreshAll();
                                if (!this.dstHostSystem.HasDatastore(targetDatastore))
                                {
                                    throw new OperationException(string.Format(Resource.VMServerCannotAccessDatastore, this.dstHostSystem.Name, targetDatastore.Summary.name));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void CorrectIsNeedFlag()
        {
            // Relies on earlier steps: the checks above still saw the single flags, and only now
            // are they cleared.
            if (this.isNeedVmotionWithStorageVMotion == false) // VmotionWithStorage機能が不要な場合は何もしない
            {
                return;
            }

            // VmotionWithStorage機能で移動するので、Vmotion,StorageVmotionフラグは下ろす。
            this.isNeedStorageVMotion = false;
            this.isNeedVmotion = false;
        }

        /// <summary>
        /// Runs up to three stages: combined relocation, storage relocation and host migration.
        /// Each stage raises ProgressLimit before its task, and the percentage is then set at fixed
        /// checkpoints of 60, 70 and 80. Skipped stages therefore make the percentage jump straight
        /// to the next checkpoint.
        /// </summary>
        private void MigrateVirtualMachine()
        {
            Task task = null;
            if (this.isNeedVmotionWithStorageVMotion == true)
            {
                this.ProgressLimit = 60;
                VirtualMachineRelocateSpecBuilderParam param = null;
                // No datastore change gives a host-and-pool-only spec; OnlySystemDisk uses the
                // spec that excludes extended disks, and otherwise every disk is consolidated to
                // the new datastore.
                if (this.dstDatastoreWithVmx == null)
                {
                    param = new MigrateRelocateSpec(this.dstResourcePool, this.dstHostSystem, this.target);
                }
                else if (this.OnlySystemDisk)
                {
                    param = new ConsolidateExcludeExtendedDiskRelocateSpec(
                    this.dstResourcePool, this.dstHostSystem, this.dstDatastoreWithVmx, this.target, false);
                }
                else
                {
                    param = new ConsolidateRelocateSpec(
                    this.dstResourcePool, this.dstHostSystem, this.dstDatastoreWithVmx, this.target, false);
                }
                VMwareOperation.Trace.Log(param.ToString());
                VirtualMachineRelocateSpecBuilder builder = new VirtualMachineRelocateSpecBuilder(param);
                task = this.target.Relocate(builder.Create());
                WaitFor(task);
            }

            // 60%：ホスト・ストレージ同時移動完了
            this.ProgressPercentage = 60;

            if (this.isNeedStorageVMotion == true)
            {
                this.ProgressLimit = 70;
                VirtualMachineRelocateSpecBuilderParam param = null;
                if (this.OnlySystemDisk)
                {
                    // Source pool and host are passed so the VM stays where it is during storage
                    // relocation; any host move follows separately with Migrate.
                    param = new ConsolidateExcludeExtendedDiskRelocateSpec(
                        this.srcResourcePool, this.srcHostSystem, this.dstDatastoreWithVmx, this.target, false);
                }
                else
                {
                    param = new ConsolidateRelocateSpec(
                        this.srcResourcePool, this.srcHostSystem, this.dstDatastoreWithVmx, this.target, false);
                }
                VMwareOperation.Trace.Log(param.ToString());
                VirtualMachineRelocateSpecBuilder builder = new VirtualMachineRelocateSpecBuilder(param);
                task = this.target.Relocate(builder.Create());
                WaitFor(task);
            }

            // 70%：移動対象VMのストレージ移動完了
            this.ProgressPercentage = 70;

            // Storage distributed resource scheduler の影響を受けないように、最後にHost移動を行います。
            if (this.isNeedVmotion == true)
            {
                this.ProgressLimit = 80;
                VMwareOperation.Trace.Log("migrate host : " + this.dstHostSystem.Name);
                // Uses the destination pool found earlier, or the root pool if no matching pool
                // existed.
                task = this.target.Migrate(this.dstResourcePool, this.dstHostSystem);
                WaitFor(task);
            }

            // 80%：移動対象VMのホスト移動完了
            this.ProgressPercentage = 80;
        }

        private void UpdateCmdb()
        {
            // Records the VM under destEsx, the manager of the destination server, with the status
            // values currently held on the VM model.
            UpdateCmdb(this.target, this.VM, this.destEsx, this.VM.PowerStatus, this.VM.OperatingSystemStatus);
        }
    }
}
