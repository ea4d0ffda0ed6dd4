/*
 * Creates a NetApp volume in a chosen aggregate on an ONTAP system and binds it into the CMDB as a
 * managed disk volume. Worker validates the storage profile, then works under the provider-wide
 * operation lock inside a single CMDB transaction. There it checks the disk array and aggregate,
 * creates the volume on the storage, refreshes the CMDB storage pool usage and reads the new
 * volume back. It then registers the volume with an empty partition, or updates an existing record
 * of the same name. Finally it replaces the volume's tags with those of the storage pool and
 * commits, and CreatedId gives the resulting element ID to the caller.
 */
using ZenvoNor.ConfigurationManagement;
using System;
using System.Collections.Generic;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Model = ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// ディスクボリュームの紐付けを行うクラスです。
    /// </summary>
    public class BindDiskVolume : NetAppOperationBase, IBindDiskVolume
    {
        /// <summary>
        /// ストレージプールとボリュームの情報.
        /// </summary>
        private Dictionary<Model.StorageProfile, List<Model.DiskVolume>> storagePoolInfo;

        /// <summary>
        /// ストレージプールの情報を取得します。
        /// </summary>
        public Dictionary<Model.StorageProfile, List<Model.DiskVolume>> StoragePoolInfo
        {
            get { return this.storagePoolInfo; }
        }

        /// <summary>
        /// ストレージプロファイルの情報.
        /// </summary>
        private Model.StorageProfile storageProfile;

        /// <summary>
        /// ストレージプロファイルの情報を取得します。
        /// </summary>
        public Model.StorageProfile StorageProfile
        {
            get { return this.storageProfile; }
        }


        /// <summary>
        /// 作成したストレージのIDを取得、または設定します。
        /// </summary>
        public Guid CreatedId
        {
            // Stays Guid.Empty until Worker reaches the create-or-update step. It then holds the
            // new record's ElementId or the existing record's Identifier. It is set before the tag
            // step and the commit, so a failure there leaves it set although nothing was
            // committed.
            get;
            set;
        }

        /// <summary>
        /// BindDiskVolume クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="manager">ストレージマネージャ</param>
        /// <param name="storageProfile">ストレージプロファイル</param>
        public BindDiskVolume(Model.Manager manager, Model.StorageProfile storageProfile)
            : base(manager, false)
        {
            this.storageProfile = storageProfile;
            // Created empty so that StoragePoolInfo never returns null.
            this.storagePoolInfo = new Dictionary<Model.StorageProfile, List<Model.DiskVolume>>();
            this.CreatedId = Guid.Empty;
        }

        /// <summary>
        /// 操作の実行処理
        /// </summary>
        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceBindDiskVolume, Resources.Start));

                // Validation runs before the lock is taken, so a bad profile fails without waiting
                // on other operations; the finally block still releases the pool reservation in
                // that case.
                ValidateParamter();

                lock (NetAppProvider.OpeLockObj)
                {
                    NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, String.Format(">>>> Get the lock, and began '{0}'.", this.Name));
                    using (Transaction tran = Cmdb.Default.GetTransaction())
                    {
                        Dao.DiskArray daoDiskArray = tran.GetDao<Dao.DiskArray>();
                        Dao.DiskVolume daoDiskVolume = tran.GetDao<Dao.DiskVolume>();
                        Dao.DiskPartition daoDiskPartition = tran.GetDao<Dao.DiskPartition>();

                        // ストレージを準備する(NetAppは事前は必要ないので、割り当て用のストレージプールの存在チェックだけでよい)
                        Model.DiskArray diskArray = daoDiskArray.Read(storageProfile.TargetGuid);
                        // Here a missing disk array is fatal: OperationException is thrown and
                        // then passed through ParseException by the outer catch.
                        if (diskArray == null)
                        {
                            NetAppProviderLog.DebugLog(this.Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                       
                       ONTAP onTapObj = NetAppUtility.DiskArrayToONTAP(diskArray);

                        //ストレージプール情報の取得
                        Aggregate selectAggr = Aggregate.GetByUuid(onTapObj, storageProfile.PoolId);
                        // PoolId is used as the aggregate UUID on the ONTAP system, and that
                        // aggregate must exist before a volume can be created in it.
                        if (selectAggr == null)
                        {
                            NetAppProviderLog.DebugLog(this.Name, DLevel.ERROR, Resources.ErrorStoragePoolNotExist);
                            throw new OperationException(Resources.ErrorStoragePoolNotExist);
                        }

                        // スナップショット予約率
                        ModelVolume.VolumeSetting option = null;
                        // SnapshotReserved is optional. When present it is parsed with
                        // Convert.ToInt32, so a non-numeric value throws FormatException and fails
                        // the operation. When absent, null options are passed to Create.
                        if (this.storageProfile.ExtendedParameters.ContainsKey("SnapshotReserved"))
                        {
                            option = new ModelVolume.VolumeSetting();
                            option.SnapshotReserved = Convert.ToInt32(this.storageProfile.ExtendedParameters["SnapshotReserved"]);
                        }

                        // ストレージ利用用ストレージ作成
                        new ModelVolume(onTapObj)
                            {
                                // The volume is created on the storage with the profile's Name and
                                // Size, inside the aggregate selected above, which is passed by
                                // its name.
                                Name = this.storageProfile.Name,
                                Size = this.storageProfile.Size,
                            }.Create(selectAggr.Name, option);

                        // ストレージプール情報の更新
                        Model.StoragePool storagePool = null;
                        // Refreshing the CMDB pool is best effort. Any exception is only logged as
                        // a warning, and the bind continues with whatever storagePool was found,
                        // possibly null.
                        try
                        {
                            ZenvoNor.ConfigurationManagement.Dao.StoragePool daoStoragePool = tran.GetDao<ZenvoNor.ConfigurationManagement.Dao.StoragePool>();
                            // Only the first pool returned for this array and PoolId is used.
                            // AppendTagToModelList attaches its tags, which drive the tag creation
                            // near the end.
                            foreach (Model.StoragePool tmpStrPool in daoStoragePool.AppendTagToModelList(daoStoragePool.Enumerate(diskArray, this.storageProfile.PoolId)))
                            {
                                storagePool = tmpStrPool;
                                break;
                            }
                            if (storagePool == null)
                            {
                                NetAppProviderLog.DebugLog(this.Name, DLevel.WARN, string.Format("Aggregate is not exist in CMDB [{0}][{1}].", diskArray.Name, this.storageProfile.PoolId));
                            }
                            else
                            {
                                // The aggregate is read again after the volume was created, so its
                                // current usage is what gets copied into the CMDB pool.
                                Aggregate newStrPool = Aggregate.GetByUuid(onTapObj, storageProfile.PoolId);
                                if (newStrPool == null)
                                {
                                    NetAppProviderLog.DebugLog(this.Name, DLevel.WARN, string.Format("Aggregate is not exist in ONTAP [{0}][{1}].", diskArray.Name, this.storageProfile.PoolId));
                                }
                                else
                                {
                                    NetAppProviderLog.DebugLog(this.Name, DLevel.DEBUG, string.Format("Update Aggregate [{0}][{1}] usage[{2} -> {3}].",
                                        diskArray.Name, this.storageProfile.PoolId, storagePool.Usage, newStrPool.Usage));
                                    NetAppUtility.UpdateAggregate(daoStoragePool, storagePool, newStrPool, diskArray.Identifier);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            NetAppProviderLog.DebugLog(this.Name, DLevel.WARN, string.Format("Aggregate read failed [{0}].", diskArray.Name), ex);
                        }
                        
                        // ディスクボリュームの共用フラグを決める
                        bool isShared = true;
                        // An explicit flag takes priority; it is false only for "false" in any
                        // letter case, and validation has already limited it to true or false.
                        // Without the flag, environment data is reloaded and its default shared
                        // flag is used.
                        if (storageProfile.ExtendedParameters.ContainsKey(StorageUtility.DISK_VOLUME_SHARED_FLAG))
                        {
                            if (storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("false")) isShared = false;
                        }
                        else
                        {
                            EnvironmentData.Reload();
                            isShared = EnvironmentData.DefaultDiskVolumeSharedFlag;
                            NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format("isShared={0}.", isShared));
                        }

                        // ボリューム情報取得
                        ModelVolume vol = VolumeReader.GetByName<ModelVolume>(onTapObj, this.storageProfile.Name);
                        // The volume is read back by name so that its identifiers and sizes come
                        // as the storage reports them; if it is not found, the operation fails.
                        if (vol == null)
                        {
                            NetAppProviderLog.DebugLog(this.Name, DLevel.ERROR, Resources.ErrorDiskVolumeCreateIsRetryOver);
                            throw new OperationException(Resources.ErrorDiskVolumeCreateIsRetryOver);
                        }

                        // DiskVolumeをModelに変換
                        Model.DiskVolume volume = vol.ToModel();

                        // CMDBからディスクボリュームを取得
                        List<Model.DiskVolume> diskVolumes = new List<Model.DiskVolume>(daoDiskVolume.Enumerate(diskArray));
                        // An exact name match within this disk array decides between registering a
                        // new record and updating an existing one.
                        Model.DiskVolume diskVolume = diskVolumes.Find(delegate(Model.DiskVolume vol2)
                        {
                            return vol2.Name == volume.Name;
                        });

                        Guid createId = Guid.Empty;
                        if (diskVolume == null) // 該当ボリュームが登録されていなかった場合の処理
                        {
                            // ボリューム情報登録
                            volume.DiskArrayId = diskArray.ElementId;
                            // A new record starts as Managing with an UNKNOWN sub-status and the
                            // NetApp type, and is linked to a pool only when a CMDB pool was
                            // found.
                            volume.ManagedStatus = ManagedStatus.Managing;
                            volume.ManagedSubStatus = ManagedSubStatus.UNKNOWN;
                            volume.Type = DiskVolumeType.NetApp;
                            volume.SharedFlag = isShared;
                            if (null != storagePool)
                            {
                                volume.StoragePoolId = storagePool.Identifier;
                            }
                            daoDiskVolume.Create(volume);
                            createId = volume.ElementId;

                            // パーティション情報登録
                            Model.DiskPartition partition = new Model.DiskPartition();
                            partition.DiskVolumeId = volume.ElementId;
                            // Each newly registered volume gets one blank partition linked to it;
                            // AddStorage later fills the first partition of a volume with its
                            // mount point and device path.
                            daoDiskPartition.Create(partition);
                        }
                        else   // 既に該当ボリューム情報がCMDBにあった場合の処理
                        {
                            // ボリューム情報更新
                            diskVolume.Name = volume.Name;
                            // An existing record keeps its identifier and is refreshed from the
                            // storage values. It is set back to Managing, and only the
                            // DELETEPENDING sub-status bit is touched below.
                            diskVolume.UniqueId = volume.UniqueId;
                            diskVolume.Size = volume.Size;
                            diskVolume.Usage = volume.Usage;
                            diskVolume.ManagedStatus = ManagedStatus.Managing;
                            diskVolume.SharedFlag = isShared;
                            if (null != storagePool)
                            {
                                diskVolume.StoragePoolId = storagePool.Identifier;
                            }

                            // 削除保留中の場合は削除保留フラグを解除する
                            if ((diskVolume.ManagedSubStatus & ManagedSubStatus.DELETEPENDING) == ManagedSubStatus.DELETEPENDING)
                            {
                                // XOR clears DELETEPENDING because the check above proved that bit
                                // set, and it leaves every other sub-status bit as it was.
                                diskVolume.ManagedSubStatus = diskVolume.ManagedSubStatus ^ ManagedSubStatus.DELETEPENDING;
                                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceChangeManagedDiskVolume, diskVolume.Name));
                            }
                            daoDiskVolume.Update(diskVolume);
                            // For an existing record the reported ID is Identifier rather than
                            // ElementId.
                            createId = diskVolume.Identifier;
                        }

                        this.CreatedId = createId;

                        // タグ作成処理
                        Dao.Tag daoTag = tran.GetDao<Dao.Tag>();
                        // ストレージ払い出し時のタグを削除
                        daoTag.Delete(createId);

                        // The element's existing tags were deleted first, so the volume ends up
                        // with only the tags built from the pool's Tag keywords, or with none when
                        // there is no pool or its tag string is empty.
                        if (null != storagePool && !string.IsNullOrEmpty(storagePool.Tag))
                        {
                            IEnumerable<Model.Tag> tags = Model.Tag.CreateFromKeywords(
                                    storagePool.Tag, createId, ElementType.DISKVOLUME);
                            foreach (Model.Tag t in tags)
                            {
                                daoTag.Create(t);
                            }
                        }

                        NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceDiskVolumeBound, volume.Name, "-"));
                        // Commit writes the volume, partition, pool and tag changes together; the
                        // volume created on the ONTAP system is not part of this transaction.
                        tran.Commit();
                    }
                }
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceBindDiskVolume, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                // A thread abort is reported as a canceled completion with no exception instead of
                // going through ParseException.
                this.OperationCompleted(true, null);
            }
            catch (System.Exception e)
            {
                throw this.ParseException(this.Name, e);
            }
            finally
            {
                // The pool reservation is released on every path, whether the bind succeeds or not.
                ZenvoNor.ReserveStoragePool.Release(storageProfile);
            }
        }

        /// <summary>
        /// 引数のチェックを行います。引数が不正の場合は、OperationExceptionをthrowします。
        /// </summary>
        private void ValidateParamter()
        {
            // PoolId is required, and a null value is rejected before any storage access.
            if (this.storageProfile.PoolId == null)
            {
                NetAppProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErrorIllegalParameter, "PoolId"));
                throw new OperationException(string.Format(Resources.ErrorIllegalParameter, "PoolId"));
            }

            //ディスクボリューム名の指定チェック
            if (string.IsNullOrEmpty(storageProfile.Name))
            {
                NetAppProviderLog.DebugLog(Name, DLevel.ERROR, Resources.ErrorNameNotSpecified);
                throw new OperationException(Resources.ErrorNameNotSpecified);
            }

            //共有フラグは省略可能だが、指定された場合は値が特定の物であることをチェックする
            if (this.storageProfile.ExtendedParameters.ContainsKey(StorageUtility.DISK_VOLUME_SHARED_FLAG))
            {
                // The value is lowercased before comparison, so "TRUE" or "False" pass while "yes"
                // or "1" are rejected.
                if (!this.storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("true")
                    && !this.storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("false"))
                {
                    NetAppProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErrorIllegalParameter, StorageUtility.DISK_VOLUME_SHARED_FLAG));
                    throw new OperationException(string.Format(Resources.ErrorIllegalParameter, StorageUtility.DISK_VOLUME_SHARED_FLAG));
                }
            }
        }
    }
}
