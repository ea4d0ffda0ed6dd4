/*
 * Creates a disk volume on an SMI-S storage array and records it in the configuration database.
 * Worker validates the profile, takes the shared operation lock, and opens one transaction. It
 * then connects to the manager, finds the array's storage configuration service and requested
 * pool, and asks the service to create the volume. When the device answers with a started job, the
 * operation suspends until workerResume reports the outcome, then reads the volume from that job.
 * The refreshed pool capacity, the volume row, its partition, tags and, for some arrays, IOPS data
 * are written and committed together, and the storage profile is released on every exit path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using ZenvoNor.Model;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;

using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using ConfigurationTr = ZenvoNor.ConfigurationManagement.Transaction;
using DaoManager = ZenvoNor.ConfigurationManagement.Dao.Manager;
using DaoDiskArray = ZenvoNor.ConfigurationManagement.Dao.DiskArray;
using DaoDiskVolume = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using DaoDiskPartition = ZenvoNor.ConfigurationManagement.Dao.DiskPartition;
using DaoStoragePool = ZenvoNor.ConfigurationManagement.Dao.StoragePool;
using DaoTag = ZenvoNor.ConfigurationManagement.Dao.Tag;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// バインドディスクボリュームクラスを定義する。
    /// </summary>
    public class BindDiskVolume : SmisOperationBase, IBindDiskVolume
    {
        /// <summary>
        /// Supplies the target array GUID, pool id, volume name, size, disk type flags and extended
        /// parameters; Worker's finally block passes it to ReserveStoragePool.Release.
        /// </summary>
        private StorageProfile storageProfile;

        #region コンストラクタ
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="manager">管理情報。</param>
        /// <param name="storageProfile">記憶装置プロファイル。</param>
        public BindDiskVolume(Manager manager, StorageProfile storageProfile)
        : base(manager, true)
        {
            this.storageProfile = storageProfile;
            // Sets the operation's time budget from the storage volume creation setting; the job
            // watcher in Worker is given TimeLeft, not a fresh value.
            Timeout = EnvironmentData.CreateStorageVolumeTimeout;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 記憶装置プロファイルを取得する。
        /// </summary>
        public StorageProfile StorageProfile
        {
            get { return storageProfile; }
        }

        /// <summary>
        /// @~japanese
        /// 作成したディスクボリュームのIDを設定する
        /// </summary>
        public Guid CreatedId { get; set; }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 実際に処理を行うワーカスレッド。
        /// </summary>
        protected override void Worker()
        {
            // Any exception other than a thread abort is run through ParseException and rethrown,
            // and the finally block releases the storage profile whether the run succeeds, fails,
            // or returns early after a cancelled or failed job.
            try
            {
                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceBindDiskVolume, Resources.Start));

                // パラメータをチェックする。
                ValidateParameter();
                //同時に実行できないOperationがあるのでロックをかける
                //ロックをするとトランザクションのタイムアウトを超えてしまうので、トランザクションはOperationで保持しない
                lock (SmisProvider.OpeLockObj)
                {
                    // The transaction below is opened only after the lock is held, so it is not
                    // started while this thread waits for other operations.
                    SmisProviderLog.DebugLog(this.Name, DLevel.TRACE,
                        string.Format(">>>> Get the lock, and began '{0}'.", Name));
                    // Every DAO below comes from this one transaction, so the manager, pool,
                    // volume, partition and tag writes of a successful run are only committed by
                    // the final Commit.
                    using (ConfigurationTr transaction = Cmdb.Default.GetTransaction())
                    {
                        DaoManager mgrDao = transaction.GetDao<DaoManager>();
                        DaoDiskArray daDao = transaction.GetDao<DaoDiskArray>();
                        DaoDiskVolume diskVolumeDao = transaction.GetDao<DaoDiskVolume>();
                        DaoDiskPartition diskPartitionDao = transaction.GetDao<DaoDiskPartition>();
                        DaoStoragePool poolDao = transaction.GetDao<DaoStoragePool>();
                        // Later steps read RawInstanceName from pool rows and read and write
                        // LUNName and RawInstanceName in volume rows' ExtendedParameters.
                        poolDao.ExtendedParameterFlag = true;
                        diskVolumeDao.ExtendedParameterFlag = true;

                        // ディスクアレイを取得する
                        DiskArray da = daDao.Read(storageProfile.TargetGuid);
                        // A missing array stops the run before any contact with the device.
                        if (da == null)
                        {
                            SmisProviderLog.DebugLog(this.Name, DLevel.ERROR,
                                Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }

                        // 記憶装置と通信を行うクライアント生成
                        WbemStorageClient client = null;

                        // ConnectionCheck uses the manager's own namespace; on failure the manager
                        // row is updated and committed at once, so its state is stored even though
                        // the exception is then rethrown.
                        try
                        {
                            client = ConnectionCheck(this.Manager, this.Manager.ExtendedParameters["Namespace"]);
                        }
                        catch (Exception e)
                        {
                            // ManagerをUpdateする
                            mgrDao.Update(this.Manager);
                            transaction.Commit();

                            throw;
                        }

                        // ManagerをUpdateする
                        mgrDao.Update(this.Manager);

                        // Version情報を取得するためにOpenIDが異なるクライアントを生成
                        client.CIMNameSpace = client.DefaultNameSpace = da.ExtendedParameters["Namespace"];
                        // The client is switched from the manager's namespace to the array's
                        // before Initialize, so all later lookups run against the array; the
                        // manager update just above waits for the final Commit.
                        client.Initialize(Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisClientConfFld));

                        // 記憶装置を取得する
                        ComputerSystemObj cs = ComputerSystemObj.GetInstance(client,
                            da.ExtendedParameters["RawInstanceName"]);

                        // ＳＣＳを取得する
                        StorageConfigurationServiceObj scs = null;
                        // Only the first storage configuration service the system enumerates is
                        // used; if there is none, NotSupportedException is thrown.
                        foreach (StorageConfigurationServiceObj scsTmp in cs.EnumerateStorageConfigurationService())
                        {
                            scs = scsTmp;
                            break;
                        }

                        if (scs == null)
                        {
                            SmisProviderLog.DebugLog(this.Name, DLevel.ERROR,
                                String.Format(Resources.ErrorNotExistService, "Storage Configuration Service", cs.Name));
                            throw new NotSupportedException(
                                String.Format(Resources.ErrorNotExistService, "Storage Configuration Service", cs.Name));
                        }

                        // プールを取得する
                        List<StoragePoolObj> poolList = new List <StoragePoolObj>(cs.EnumerateStoragePool());
                        // プール情報を取得する
                        StoragePoolObj pool = poolList.Find(
                            delegate(StoragePoolObj pool2)
                            {
                                // プールIDが指定されたIDと一致するものを検索する
                                return (pool2.PoolID == storageProfile.PoolId);
                            });

                        // プール情報を取得できなかった場合
                        if (pool == null)
                        {
                            // エラーをログに記録する。
                            SmisProviderLog.DebugLog(this.Name, DLevel.ERROR,
                                Resources.ErrorStoragePoolNotExist);

                            // 処理を終了する
                            throw new OperationException(Resources.ErrorStoragePoolNotExist);
                        }

                        // The snap bit is tested first, so a profile with both snap and replica
                        // bits gets Reserved; the replica bit or a thin pool give
                        // StorageVolumeWithCopyTarget, and anything else stays Reserved. Example:
                        // only the replica bit set, on a normal pool, gives
                        // StorageVolumeWithCopyTarget.
                        StorageElementType storageElementType = StorageElementType.Reserved;
                        if (((DiskVolumeType)storageProfile.DiskType & DiskVolumeType.SnapDiskVolume) == DiskVolumeType.SnapDiskVolume)
                        {
                            // SDV
                            storageElementType = StorageElementType.Reserved;
                        }
                        else if(((DiskVolumeType)storageProfile.DiskType & DiskVolumeType.ReplicaDiskVolume) == DiskVolumeType.ReplicaDiskVolume)
                        {
                            // RDV
                            storageElementType = StorageElementType.StorageVolumeWithCopyTarget;
                        }
                        else if (SmisUtility.IsThinPool(pool))
                        {
                            // TPV
                            storageElementType = StorageElementType.StorageVolumeWithCopyTarget;
                        }
                        else
                        {
                            // 通常
                            // Reserved
                        }

                        // 記憶装置ボリュームを作成する。
                        CIM result = scs.CreateOrModifyElementFromStoragePool(storageProfile.Name, storageProfile.Size,
                            pool.InstanceName, storageElementType);

                        // 結果を取得
                        StorageVolumeObj storageVolume = null;
                        // （非同期タイマの場合）
                        if (result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == SMISObjectBase.CIM_RETURN_JOBSTART)
                        {
                            // The worker suspends until the watcher sees the job leave the Running
                            // state or time runs out, and workerResume handles the outcome. On
                            // cancel or error the method returns before Commit, so only the
                            // finally block runs after it.
                            this.OperationSuspend(
                                new InvokeStatusWatcher(this.Manager, client, result, JobState.Running, this.TimeLeft),
                                    workerResume);

                            // 中断要求があった場合、何もしない。
                            if (this.Canceled || this.Exception != null)
                                return;

                            // ジョブを取得する
                            foreach (StorageVolumeObj volume in JobObj.EnumerateStorageVolume(client,
                                SmisUtility.GetOutParam(result, "Job")))
                            {
                                // The first storage volume associated with the job is taken as the
                                // one created.
                                storageVolume = volume;
                                break;
                            }
                        }
                        // （同期タイマの場合）
                        else
                        {
                            // A synchronous answer names the new volume directly in the TheElement
                            // output parameter.
                            storageVolume = StorageVolumeObj.GetInstance(client,
                                SmisUtility.GetOutParam(result, "TheElement"));
                        }

                        // Neither path yielded a volume, so nothing is written to the database.
                        if (storageVolume == null)
                        {
                            SmisProviderLog.DebugLog(this.Name, DLevel.ERROR,
                                Resources.ErrorOperationResultNoData);
                            throw new OperationException(Resources.ErrorOperationResultNoData);
                        }

                        // VDemに作成したディスクボリュームの名前が渡されない場合があるため特別に変更処理を行う
                        if (!String.IsNullOrEmpty(storageProfile.Name) &&
                            (storageProfile.Name != storageVolume.ElementName))
                        {
                            SmisProviderLog.DebugLog(this.Name, DLevel.INFO,
                                String.Format("UpdateName: {0} -> {1}", storageVolume.ElementName, storageProfile.Name));
                            // Renames the volume on the device only when the requested name is
                            // non-empty and differs; an empty name keeps whatever name the device
                            // chose.
                            storageVolume.UpdateName(storageProfile.Name);
                        }

                        // ストレージプールをコンフィグDBから取得する
                        List<StoragePool> poolDBList = new List<StoragePool>(
                            poolDao.AppendTagToModelList(poolDao.Enumerate(da, storageProfile.PoolId)));
                        // The database pool row is matched on PoolId. If there is no row, this is
                        // only logged, and the volume is stored without a pool id, pool tags or
                        // IOPS update.
                        StoragePool poolData = poolDBList.Find(
                            delegate(StoragePool pool2)
                            {
                                // プールIDが指定されたIDと一致するものを検索する
                                return (pool2.PoolId == storageProfile.PoolId);
                            });

                        if (poolData == null)
                        {
                            SmisProviderLog.DebugLog(this.Name, DLevel.WARN,
                                string.Format("StoragePool is not exist in CMDB [{0}][{1}].",
                                da.Name, storageProfile.PoolId));
                        }
                        else
                        {
                            // ストレージプール情報を取得する
                            StoragePoolObj pool2 = StoragePoolObj.GetInstance(client,
                                poolData.ExtendedParameters["RawInstanceName"]);
                            // The pool is read again through its stored RawInstanceName instead of
                            // reusing the earlier enumeration, so the capacities written are read
                            // after the new volume was created.
                            if (pool2 == null)
                            {
                                SmisProviderLog.DebugLog(this.Name, DLevel.WARN,
                                    string.Format("StoragePool is not exist in Storage [{0}][{1}].",
                                    da.Name, poolData.PoolId));
                            }
                            else
                            {
                                // プールの容量を取得する
                                ulong size = 0;
                                ulong usageSize = 0;
                                ulong physicalSize = 0;
                                ulong consumedSize = 0;
                                SmisUtility.GetPoolCapacity(pool2, out size, out usageSize, out physicalSize, out consumedSize);
                                SmisProviderLog.DebugLog(this.Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] size[{2} -> {3}].",
                                    da.Name, pool2.PoolID, poolData.Size, size));
                                SmisProviderLog.DebugLog(this.Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] usage[{2} -> {3}].",
                                    da.Name, pool2.PoolID, poolData.Usage, usageSize));
                                SmisProviderLog.DebugLog(this.Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] physicalSize[{2} -> {3}].",
                                    da.Name, pool2.PoolID, poolData.PhysicalSize, physicalSize));
                                SmisProviderLog.DebugLog(this.Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] consumedSize[{2} -> {3}].",
                                    da.Name, pool2.PoolID, poolData.ConsumedSize, consumedSize));

                                // プールの使用率をデータベースに反映する
                                // ストレージプールの名称をデータベースに反映する
                                poolData.Name = pool2.ElementName;
                                // Convert.ToInt64 throws OverflowException for any ulong above
                                // long.MaxValue, which ends the run through the outer catch before
                                // Commit.
                                poolData.Size = Convert.ToInt64(size);
                                poolData.Usage = Convert.ToInt64(usageSize);
                                poolData.PhysicalSize = Convert.ToInt64(physicalSize);
                                poolData.ConsumedSize = Convert.ToInt64(consumedSize);
                                // The pool type is recomputed on every bind, so a pool now
                                // reported as thin is stored as TPP.
                                poolData.Type = SmisUtility.IsThinPool(pool2) ?
                                    StoragePoolType.TPP : StoragePoolType.Normal;
                                poolDao.Update(poolData);
                            }
                        }

                        // Volume size in MiB, from blocks times block size. Example: 2,097,152
                        // blocks of 512 bytes give 1,073,741,824 bytes, divided by 1,048,576 gives
                        // 1024.
                        ulong consumableBlocks = storageVolume.ConsumableBlocks * storageVolume.BlockSize / (1024 * 1024);
                        ulong iaSpaceConsumed = 0;
                        // Consumed space stays 0 for thick volumes. For thin ones, the first pool
                        // allocation association supplies SpaceConsumed, also in MiB; 536,870,912
                        // bytes give 512.
                        if (storageVolume.ThinlyProvisioned)
                        {
                            IEnumerable<AllocatedFromStoragePoolObj> list = storageVolume.EnumerateAllocatedFromStoragePool();
                            foreach (AllocatedFromStoragePoolObj item in list)
                            {
                                iaSpaceConsumed = item.SpaceConsumed / (1024 * 1024);
                                break;
                            }
                        }
                        // ディスクボリュームの一貫性チェックに対応するための処理
                        bool isShared = true;
                        // 拡張プロパティ「SharedFlag」が指定されている場合はそのままDBに反映する
                        if (storageProfile.ExtendedParameters.ContainsKey(StorageUtility.DISK_VOLUME_SHARED_FLAG))
                        {
                            // ValidateParameter allowed only true or false, so here any value
                            // other than false, in any letter case, leaves isShared true.
                            if (storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("false"))
                            {
                                isShared = false;
                            }
                        }
                        else
                        {
                            // マネージャの設定値を取得する
                            EnvironmentData.Reload();
                            // With no explicit flag, settings are reloaded first so the current
                            // default from the manager settings is used.
                            isShared = EnvironmentData.DefaultDiskVolumeSharedFlag;
                            SmisProviderLog.DebugLog(this.Name, DLevel.TRACE,
                                string.Format("isShared={0}.", isShared));
                        }

                        // ディスクボリュームをデータベースから取得する
                        List<DiskVolume> diskVolumeList = new List<DiskVolume>(diskVolumeDao.Enumerate(da));
                        // An existing row is recognised by a LUNName extended parameter equal to
                        // the device volume's Name, so binding a volume already known updates that
                        // row instead of adding a second one.
                        DiskVolume diskVolume = diskVolumeList.Find(
                            delegate(DiskVolume vol)
                            {
                                return (vol.ExtendedParameters["LUNName"] == storageVolume.Name);
                            });
                        if (diskVolume == null)
                        {
                            // ディスクボリュームをコンフィグDBに登録する。
                            diskVolume = new DiskVolume();
                            diskVolume.Name = storageVolume.ElementName;
                            // int.Parse requires DeviceID to be a decimal integer string;
                            // otherwise FormatException ends the run before Commit. The update
                            // branch parses it the same way.
                            diskVolume.Number = int.Parse(storageVolume.DeviceID);
                            diskVolume.Type = DiskVolumeType.NormalDiskVolume;
                            // Convert.ToInt32 throws OverflowException when the MiB size exceeds
                            // int.MaxValue.
                            diskVolume.Size = Convert.ToInt32(consumableBlocks);
                            diskVolume.DiskArrayId = da.ElementId;
                            diskVolume.DiskControllerId = Guid.Empty;
                            diskVolume.ManagedStatus = ManagedStatus.Managed;
                            diskVolume.ManagedSubStatus = ManagedSubStatus.Normal;
                            // UniqueId is stored in lower case on both create and update, so
                            // comparisons against it see one form.
                            diskVolume.UniqueId = storageVolume.OtherIdentifyingInfo.ToLower();
                            diskVolume.SharedFlag = isShared;
                            diskVolume.ExtendedParameters["LUNName"] = storageVolume.Name;
                            diskVolume.ExtendedParameters["RawInstanceName"] = storageVolume.InstanceName.ToXml();
                            if (poolData != null)
                            {
                                diskVolume.StoragePoolId = poolData.Identifier;
                            }
                            diskVolume.ConsumedSize = Convert.ToInt64(iaSpaceConsumed);
                            // Each newly created volume row gets one empty partition row, linked
                            // by the volume's ElementId.
                            diskVolumeDao.Create(diskVolume);

                            // ディスク装置を作成する。
                            DiskPartition diskPartition = new DiskPartition();
                            diskPartition.DiskVolumeId = diskVolume.ElementId;
                            diskPartitionDao.Create(diskPartition);
                        }
                        else
                        {
                            // On update, the stored LUNName, DiskArrayId and DiskControllerId are
                            // left as they are; the device-derived fields, status, shared flag and
                            // pool link are refreshed.
                            diskVolume.Name = storageVolume.ElementName;
                            diskVolume.Number = int.Parse(storageVolume.DeviceID);
                            diskVolume.Type = DiskVolumeType.NormalDiskVolume;
                            diskVolume.Size = Convert.ToInt32(consumableBlocks);
                            // Only the ExistDeployed bit is cleared; any other sub-status bits
                            // already set are kept.
                            if ((diskVolume.ManagedSubStatus & ManagedSubStatus.ExistDeployed) == ManagedSubStatus.ExistDeployed)
                            {
                                diskVolume.ManagedSubStatus = diskVolume.ManagedSubStatus & ~ManagedSubStatus.ExistDeployed;
                                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE,
                                    string.Format(Resources.TraceChangeManagedDiskVolume, diskVolume.Name));
                            }
                            diskVolume.ManagedStatus = ManagedStatus.Managed;
                            diskVolume.UniqueId = storageVolume.OtherIdentifyingInfo.ToLower();
                            diskVolume.SharedFlag = isShared;
                            diskVolume.ExtendedParameters["RawInstanceName"] = storageVolume.InstanceName.ToXml();
                            if (poolData != null)
                            {
                                diskVolume.StoragePoolId = poolData.Identifier;
                            }
                            diskVolume.ConsumedSize = Convert.ToInt64(iaSpaceConsumed);
                            diskVolumeDao.Update(diskVolume);
                        }

                        // CreatedId is set before the tag, IOPS and commit steps, so it already
                        // holds the id if one of them throws.
                        this.CreatedId = diskVolume.ElementId;

                        DaoTag tagDao = transaction.GetDao<DaoTag>();
                        // All tags of the volume are removed and then recreated from the pool's
                        // keyword string, so the volume's tags follow the pool's. With no pool row
                        // or an empty pool tag, the volume ends up with no tags.
                        tagDao.Delete(diskVolume.Identifier);
                        if (poolData != null && !string.IsNullOrEmpty(poolData.Tag))
                        {
                            IEnumerable<Tag> tags = Tag.CreateFromKeywords(
                                poolData.Tag, diskVolume.Identifier, ElementType.DiskVolume);
                            foreach (Tag tag in tags)
                            {
                                tagDao.Create(tag);
                            }
                        }

                        ManufacturerId id = StorageUtility.GetManufacturer(da.Manufacturer);
                        // IOPS data is updated only when the array has the IOPS capability, its
                        // manufacturer maps to this one id, and a database pool row was found;
                        // messages from the helper go to this operation's log.
                        if (((da.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS) &&
                            (id == ManufacturerId.Manufacturer_CALTETIX) && (poolData != null))
                        {
                            StorageUtility.UpdateIOPS(transaction, da, poolData.Identifier, diskVolume.ElementId,
                                delegate(DLevel lvl, string message, Exception e)
                                {
                                    SmisProviderLog.DebugLog(Name, lvl, message, e);
                                });
                        }

                        SmisProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceDiskVolumeBound,
                            storageVolume.Name, storageVolume.DeviceID));

                        // The event shows the name and number stored in the database row, not the
                        // device's instance name.
                        this.NotifyMessage(EventHistoryLevel.Information,
                            Resources.TraceDiskVolumeBound, diskVolume.Name, diskVolume.Number);

                        // This single commit covers the manager, pool, volume, partition and tag
                        // writes of this run.
                        transaction.Commit();
                    }
                }

                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE,
                    string.Format(Resources.TraceBindDiskVolume, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // スレッドが中断された場合は記録のみ行い、処理を続行する。
                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));

                // A thread abort is reported as a cancelled completion with no exception.
                this.OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                // CmdbExceptionはそのまま、それ以外はOperationExceptionにパースして返却する。
                throw ParseException(this.Name, e);
            }
            finally
            {
                // 記憶装置プロファイルを解放する
                ReserveStoragePool.Release(storageProfile);
            }
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// パラメータをチェックする。
        /// </summary>
        private void ValidateParameter()
        {
            // プールIDのチェック
            if (storageProfile.PoolId == null)
            {
                // A null PoolId is rejected before the lock is taken, so no device or database
                // work is done.
                SmisProviderLog.DebugLog(this.Name, DLevel.ERROR,
                    string.Format(Resources.ErrorIllegalParameter, "PoolId"));
                throw new OperationException(
                    string.Format(Resources.ErrorIllegalParameter, "PoolId"));
            }
            // 拡張プロパティ「SharedFlag」のチェック
            if (storageProfile.ExtendedParameters.ContainsKey(StorageUtility.DISK_VOLUME_SHARED_FLAG))
            {
                // Comparison goes through ToLower, so values such as TRUE or False pass; an empty
                // string or any other text is rejected.
                if (!storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("true") && 
                    !storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("false"))
                {
                    SmisProviderLog.DebugLog(this.Name, DLevel.ERROR,
                        string.Format(Resources.ErrorIllegalParameter, StorageUtility.DISK_VOLUME_SHARED_FLAG));
                    throw new OperationException(
                        string.Format(Resources.ErrorIllegalParameter, StorageUtility.DISK_VOLUME_SHARED_FLAG));
                }
            }
        }

        /// <summary>
        /// 中断要求を受信した後の処理を行うメソッド。
        /// </summary>
        /// <param name="canceled">中断状態。</param>
        /// <param name="exception">例外。</param>
        private void workerResume(bool canceled, Exception exception)
        {
            // Runs when the suspended job wait ends; a timeout logs an extra warning before the
            // exception itself is logged.
            if (exception != null)
            {
                if (exception is TimeoutException)
                    SmisProviderLog.DebugLog(this.Name, DLevel.WARN, Resources.ErrorConfirmTimeout);

                SmisProviderLog.DebugLog(this.Name, DLevel.ERROR, exception);
            }
            // Passes the outcome to OperationCompleted; once the suspension returns, Worker stops
            // if Canceled is set or Exception is non-null.
            this.OperationCompleted(canceled, exception);
            SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceCancelState, canceled));
        }
        #endregion
    }
}
