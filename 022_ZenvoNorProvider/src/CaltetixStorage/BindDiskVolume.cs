/*
 * Creates a logical disk on a storage array through the wrapper's DiskArray and Pool objects, then
 * records it in the configuration database. Worker validates the StorageProfile and looks up the
 * array record. It acquires the array API with retries, picks or takes a volume number, and binds
 * the disk inside the adddel lock, then polls the array until the new disk is listed. Under the
 * collect lock it refreshes the pool usage, creates or updates the DiskVolume record, rewrites its
 * tags and optional IOPS settings, and commits a single transaction. A requested name is applied
 * afterwards through ModifyDiskVolume, and the profile's reservation is released on every exit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using DiskArrayDao = ZenvoNor.ConfigurationManagement.Dao.DiskArray;
using DiskVolumeDao = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using DiskPartitionDao = ZenvoNor.ConfigurationManagement.Dao.DiskPartition;
using StoragePoolDao = ZenvoNor.ConfigurationManagement.Dao.StoragePool;
using TagDao = ZenvoNor.ConfigurationManagement.Dao.Tag;
using DiskArray2 = ZenvoNor.Provider.CaltetixStorage.Wrapper.DiskArray;
using LD = ZenvoNor.Provider.CaltetixStorage.Wrapper.LD;
using LDExp = ZenvoNor.Provider.CaltetixStorage.Wrapper.LDExp;
using Pool = ZenvoNor.Provider.CaltetixStorage.Wrapper.Pool;
using ismException = ZenvoNor.Provider.CaltetixStorage.Wrapper.ismException;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// Worker is the override that does the work. CreatedId and the StorageProfile property are
    /// what callers read back once it has run.
    /// </summary>
    public class BindDiskVolume : CaltetixStorageProviderBase, IBindDiskVolume, IOperation
    {
        public StorageProfile StorageProfile { get { return storageProfile; } } 
        /// <summary>
        /// ボリュームのDB Elementのid取得プロパティを実装。
        /// </summary>
        public Guid CreatedId
        {
            // Set in Worker to the ElementId of the created or updated DiskVolume, just before the
            // transaction commits. If Worker fails earlier, it keeps its default value.
            get;
            set;
        }

        /// <summary>
        /// StorageProfile
        /// </summary>
        private StorageProfile storageProfile;
        /// <summary>
        /// ストレージプールNoを文字から整数に変換後ここに格納する
        /// </summary>
        private int poolId;

        
        /// <summary>
        /// Passes false to the base constructor along with the manager. Worker reads the kept
        /// profile's TargetGuid, Number, Size, PoolId, Name, DiskType and ExtendedParameters.
        /// </summary>
        public BindDiskVolume( Manager manager, StorageProfile storageProfile)
            : base(manager, false)
        {
            this.storageProfile = storageProfile;
        }

        /// <summary>
        /// Every failure leaves through the outer catch, where ParseException converts it. The
        /// finally always calls ReserveStoragePool.Release for this profile, on success too and
        /// whether or not a number was reserved.
        /// </summary>
        protected override void Worker()
        {

            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE, String.Format(ZenvoNor.Provider.CaltetixStorage.Resources.TraceBindDiskVolume, ZenvoNor.Provider.CaltetixStorage.Resources.Start));
                // err only turns an iSM error code into a message format. Every use below fills it
                // with the code, the API name and the resource, in that order.
                CaltetixStorageProviderIBError err = new CaltetixStorageProviderIBError();
                DiskVolume diskVolume = new DiskVolume();

                // All CMDB reads and writes below share this one transaction. Commit is reached
                // only at the end of the collect block, so an exception anywhere before it leaves
                // the using block without committing.
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    DiskArrayDao diskArrayDao = transaction.GetDao<DiskArrayDao>();
                    DiskVolumeDao diskVolumeDao = transaction.GetDao<DiskVolumeDao>();
                    DiskPartitionDao diskPartitionDao = transaction.GetDao<DiskPartitionDao>();

                    try
                    {
                        //ボリューム登録のチェック
                        this.ValidateParamter();
                        // ValidateParamter, called just above, must run first because it fills
                        // poolId, which the pool lookups rely on. A missing array record ends the
                        // operation before any array call is made.
                        DiskArray diskArray = diskArrayDao.Read(storageProfile.TargetGuid);
                        if (diskArray == null)
                        {
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR, ZenvoNor.Provider.CaltetixStorage.Resources.ErrorNotExistDiskArray);
                            throw new OperationException(ZenvoNor.Provider.CaltetixStorage.Resources.ErrorNotExistDiskArray);
                        }
                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE, String.Format(ZenvoNor.Provider.CaltetixStorage.Resources.TraceDiskArrayIsProcessing, diskArray.Name));

                        //アレイ登録のチェック
                        DiskArray2 temp = DiskArray2.FromSubsystemId(int.Parse(diskArray.Number));

                        // temp was built just above from the record's Number, which int.Parse
                        // requires to be numeric. Otherwise the FormatException reaches the outer
                        // catch.
                        String apiInfo = null;
                        int retrycnt;
                        int volumeNumber;
                        // retrycnt lives outside the loop so the check after it can tell success
                        // from exhaustion. Example: with StorageRetryCount 3, a success on the
                        // second attempt breaks with retrycnt 1, while three failures leave it at
                        // 3 and trigger the error below. With a count of 0 the loop never runs and
                        // the error is raised at once.
                        for (retrycnt = 0; retrycnt < Properties.Settings.Default.StorageRetryCount; retrycnt++)
                        {
                            try
                            {
                                apiInfo = temp.GetApiInfo();
                            }
                            catch (ismException ee)
                            {
                                // Each failed attempt has its code checked against the manager
                                // state and is logged. The loop then sleeps StorageWaitTime before
                                // trying again.
                                CaltetixStorageProviderBase.IsmErrorCodeCheck(this.Manager, ee.IsmErrorCode);
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                                    string.Format(err.GetMessage(ee.IsmErrorCode), ee.IsmErrorCode, ee.IsmApi, ee.Resource));
                                System.Threading.Thread.Sleep(Properties.Settings.Default.StorageWaitTime);
                                continue;
                            }
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                                SystemProvisioning.DLevel.TRACE,
                                String.Format(Resources.TraceISMLockGet, apiInfo));
                            break;
                        }

                        // Reached only when no attempt succeeded. ReleaseApiInfo is not called on
                        // this path, because the try/finally that releases the API starts after
                        // this check.
                        if (retrycnt == Properties.Settings.Default.StorageRetryCount)
                        {
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                            String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, Resources.IsNotConnectedIB));
                            throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, Resources.IsNotConnectedIB));
                        }

                        // From here on, the finally releases the API acquired above whether
                        // binding succeeds or throws. The manager is marked connected first, since
                        // GetApiInfo has just succeeded.
                        try
                        {

                            //***************LD作成AllExc
                            ManagerStateUpdate(Manager, ConnectionStatus.Manager_Connect);
                            // Choosing the number, reserving it and calling BindLD all happen
                            // while holding the adddel lock. Other code locking the same object
                            // cannot run between picking a number and binding it.
                            lock (CaltetixStorageProviderMutex.adddel)
                            {
                                // ストレージ内のボリュームとかぶっていない値のボリューム番号かを判定し、取得する
                                if (storageProfile.Number == -1)
                                {
                                    // A Number of -1 asks for automatic numbering. The numbers of
                                    // all disks now on the array are collected and passed with the
                                    // array guid to ReserveStoragePool. AutoSelectNumber then
                                    // picks from the returned list, and the pick is reserved for
                                    // this profile so the final finally can release it.
                                    LD[] lds = temp.GetLDAll();
                                    List<int> volumeNumbers = new List<int>();
                                    foreach (LD ld in lds)
                                    {
                                        volumeNumbers.Add(ld.LdNum);
                                    }
                                    volumeNumbers = ReserveStoragePool.GetReservedVolumeNumbers(storageProfile.TargetGuid, volumeNumbers);
                                    volumeNumber = AutoSelectNumber(ref volumeNumbers);
                                    ReserveStoragePool.SetReservedVolumeNumber(this.storageProfile, volumeNumber);
                                }
                                else
                                {
                                    // Any other Number is passed to BindLD exactly as given.
                                    volumeNumber = storageProfile.Number;
                                }

                                // The pool is found by the integer parsed from PoolId. If the
                                // array has no such pool, the operation stops before binding.
                                Pool[] pools = temp.GetPoolAll();
                                Pool pool = GetPoolByNumber(pools, this.poolId);
                                if (pool == null)
                                {
                                    //プール情報が存在しない場合
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR, ZenvoNor.Provider.CaltetixStorage.Resources.ErrorStoragePoolNotExist);
                                    throw new OperationException(ZenvoNor.Provider.CaltetixStorage.Resources.ErrorStoragePoolNotExist);
                                }

                                // formatTime comes from CheckFormatTime once and is passed
                                // unchanged to every BindLD attempt.
                                int formatTime = CheckFormatTime();
                                // Same retry pattern as the API loop, but the catch sorts iSM
                                // codes. Parameter and argument errors end the operation at once.
                                // Every other code waits StorageWaitTime and tries again.
                                for (retrycnt = 0; retrycnt < Properties.Settings.Default.StorageRetryCount; retrycnt++)
                                {
                                    try
                                    {
                                        pool.BindLD(volumeNumber, storageProfile.Size, formatTime);
                                    }
                                    catch (ismException e)
                                    {
                                        //iSMのエラーはここでリトライしてはいけないものが多いので、リトライはしない。
                                        if (e.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_VSPAR_ERR || e.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_ARG_ERR)
                                        {
                                            // These two codes would fail the same way on every
                                            // attempt, so the formatted message is logged and
                                            // thrown without retrying.
                                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                                            SystemProvisioning.DLevel.ERROR,
                                            String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, String.Format(err.GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource)));
                                            throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, String.Format(err.GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource)));
                                        }

                                        // A not-ready reply marks the manager as disconnected. A
                                        // later successful attempt sets it back to connected just
                                        // after BindLD returns.
                                        if (e.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_NOTREADY || e.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_SVR_NOTREADY)
                                        {
                                            CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Manager_NoConnect);
                                        }
                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                                            String.Format(Resources.ErroriSMOperationFailed, String.Format(err.GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource)));
                                        // Every code not rejected above, including the not-ready
                                        // ones, ends up here and is retried after the wait.
                                        System.Threading.Thread.Sleep(Properties.Settings.Default.StorageWaitTime);
                                        continue;
                                    }

                                    CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Manager_Connect);
                                    break;
                                }
                                // As with the API loop, retrycnt equals the setting only if every
                                // bind attempt threw.
                                if (retrycnt == Properties.Settings.Default.StorageRetryCount)
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                                        String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, Resources.ErrorDiskVolumeCreateIsRetryOver));
                                    throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, Resources.ErrorDiskVolumeCreateIsRetryOver));
                                }
                            }
                        }
                        finally
                        {


                            // Runs after success and after any exception raised once the API was
                            // acquired, so the API is always released before the polling below.
                            temp.ReleaseApiInfo();
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                                SystemProvisioning.DLevel.TRACE,
                                Resources.TraceISMLockRelease);
                        }

                        //LD作成情報更新処理
                        lock (CaltetixStorageProviderMutex.collect)
                        {


                            // The new disk is polled for. Each of up to BindRetryCount rounds
                            // first sleeps BindWaitTime, then lists all disks and stops when one
                            // has volumeNumber. Example: with BindRetryCount 5 and the disk
                            // appearing on the third listing, the loop breaks with retrycnt 2
                            // after three waits.
                            LD temp_ld = null;
                            for (retrycnt = 0; retrycnt < Properties.Settings.Default.BindRetryCount; retrycnt++)
                            {
                                System.Threading.Thread.Sleep(Properties.Settings.Default.BindWaitTime);


                                try
                                {
                                    LD[] ldcolAll = temp.GetLDAll();
                                    temp_ld = GetLDByNumber(ldcolAll, volumeNumber);
                                    if (temp_ld != null)
                                    {
                                        break;
                                    }
                                }
                                catch (ismException e)
                                {
                                    //本処理で必要なAPIを使用した場合、使用条件の未充足でエラーが返されることがあるため、リトライする。
                                    if (e.IsmErrorCode != -4 && e.IsmErrorCode != -36)
                                    {
                                        // Only codes -4 and -36 count as retryable here. Any other
                                        // iSM error leaves the loop and reaches the outer
                                        // ismException handler.
                                        throw;
                                    }
                                }
                                // Logged on every round that did not find the disk, whether the
                                // listing succeeded or raised one of the tolerated codes.
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                                    SystemProvisioning.DLevel.TRACE,
                                    String.Format(Resources.TraceBoundDiskVolumeNotFound, volumeNumber));
                            }
                            // If every round missed, temp_ld is still null. The operation stops
                            // here, before the code that reads its fields.
                            if (retrycnt == Properties.Settings.Default.BindRetryCount)
                            {
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                                    String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, Resources.ErrorDiskVolumeCreateIsRetryOver));
                                throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, Resources.ErrorDiskVolumeCreateIsRetryOver));
                            }
                            //***************CMDB更新****

                            //storageのチェック
                            StoragePool cmdbStoragePool = null;
                            // Takes the first CMDB pool matching this array and the PoolId string,
                            // then the array's pool with the parsed poolId. UpdateStoragePool then
                            // copies the array's figures into the CMDB record. A pool missing on
                            // either side only produces a warning.
                            try
                            {
                                StoragePoolDao dao = transaction.GetDao<StoragePoolDao>();
                                foreach (StoragePool element in dao.AppendTagToModelList(dao.Enumerate(diskArray, storageProfile.PoolId)))
                                {
                                    cmdbStoragePool = element;
                                    break;
                                }

                                if (cmdbStoragePool == null)
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN,
                                        string.Format("StoragePool is not exist in CMDB [{0}][{1}].", temp.Name, this.poolId));
                                }
                                else
                                {
                                    Pool[] storagePools = temp.GetPoolAll();
                                    Pool storagePool = GetPoolByNumber(storagePools, this.poolId);
                                    if (storagePool == null)
                                    {
                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                                            SystemProvisioning.DLevel.WARN,
                                            string.Format("StoragePool is not exist in iSM [{0}][{1}].", temp.Name, this.poolId));
                                    }
                                    else
                                    {
                                        CaltetixStorageProviderLog.DebugLog(
                                            MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.DEBUG,
                                            string.Format("Update StoragePool [{0}][{1}] usage[{2} -> {3}].", temp.Name, this.storageProfile.PoolId, cmdbStoragePool.Usage, storagePool.Usage));
                                        CaltetixStorageProviderBase.UpdateStoragePool(dao, cmdbStoragePool, storagePool, diskArray.Identifier);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any failure in the pool refresh is logged as a warning and
                                // swallowed, so the volume is still recorded. cmdbStoragePool
                                // keeps whatever it held when the error occurred, possibly null.
                                if (e is ismException)
                                {
                                    ismException ee = (ismException)e;
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN,
                                        string.Format(Resources.ErroriSMOperationFailed, string.Format(err.GetMessage(ee.IsmErrorCode), ee.IsmErrorCode, ee.IsmApi, ee.Resource)));
                                }
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, string.Format("StoragePool read failed [{0}].", temp.Name), e);
                            }

                            //作成されたボリュームのLDExpを取得、valueを確認してコンシュームドサイズを決める
                            LDExp temp_ldexp = null;
                            try
                            {

                                // ConsumedSize is looked up only when the CMDB pool has type
                                // Used_VirtualPool. For other pools, a missing pool or a failed
                                // lookup, temp_ldexp stays null and the record's ConsumedSize is
                                // not touched.
                                if (cmdbStoragePool != null
                                    && cmdbStoragePool.Type == StoragePoolType.Used_VirtualPool)
                                {
                                    LDExp[] ldExpcolAll = temp.GetLDExpAll();
                                    //ディスクアレイのLD番号と仮想プールのLD番号を比較し、一致していたら目的のLDExp要素。
                                    temp_ldexp = GetLDByNumber(ldExpcolAll, volumeNumber);
                                }
                            }
                            catch (Exception e)
                            {
                                // As with the pool refresh, a failure here is only a warning and
                                // the volume is recorded without ConsumedSize.
                                if (e is ismException)
                                {
                                    ismException ee = (ismException)e;
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN,
                                        string.Format(Resources.ErroriSMOperationFailed, string.Format(err.GetMessage(ee.IsmErrorCode), ee.IsmErrorCode, ee.IsmApi, ee.Resource)));
                                }
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.WARN, string.Format("LDExp read failed [{0}].", temp.Name), e);
                            }

                            //作成したボリュームが共有可能かどうか
                            bool sharedFlag = true;
                            // An explicit extended parameter wins. ValidateParamter has already
                            // limited it to true or false in any case, so only false clears the
                            // flag. Without the parameter, the registry default is read with
                            // fallback 1, and only 0 gives false. Example: a registry value of 2
                            // leaves the volume shared.
                            if (storageProfile.ExtendedParameters.ContainsKey(StorageUtility.DISK_VOLUME_SHARED_FLAG))
                            {
                                if (storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("false"))
                                {
                                    sharedFlag = false;
                                }
                            }
                            else
                            {
                                //デフォルトの値を取る
                                int value = GetNumberFromRegistry(StorageUtility.KEY_DEFAULT_DISKVOLUME_SHARED_FLAG, 1);
                                if (value == 0)
                                {
                                    sharedFlag = false;
                                }
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE, string.Format("isShared={0}.", sharedFlag));
                            }


                            // An existing record on this array with the same number is reused, so
                            // binding a number already known to the CMDB updates that record
                            // instead of adding a second one.
                            List<DiskVolume> diskVolumeList = new List<DiskVolume>(diskVolumeDao.Enumerate(diskArray));
                            diskVolume = GetLDByNumber(diskVolumeList, volumeNumber);
                            //新規作成用データの作成
                            if (diskVolume == null)
                            {
                                // A new record takes its name, number, size and unique ids from
                                // the listed disk, and its array id from the array record. It is
                                // marked in use and bound. A DiskPartition linked by the volume's
                                // ElementId is created right after it.
                                diskVolume = new DiskVolume();
                                diskVolume.Name = temp_ld.Name;
                                diskVolume.Number = temp_ld.LdNum;
                                diskVolume.DiskArrayId = diskArray.Identifier;
                                diskVolume.ManagedStatus = ManagedStatus.Volume_InUse;
                                diskVolume.ManagedSubStatus = ManagedSubStatus.Volume_Bind;
                                diskVolume.Type = DiskVolumeType.Local;
                                diskVolume.Size = temp_ld.Size;
                                diskVolume.UniqueId = temp_ld.UniqueId;
                                diskVolume.ExtendedUniqueId = temp_ld.ExtendedUniqueId;
                                diskVolume.SharedFlag = sharedFlag;
                                if (cmdbStoragePool != null)
                                {
                                    diskVolume.StoragePoolId = cmdbStoragePool.Identifier;
                                }
                                if (temp_ldexp != null)
                                {
                                    // ConsumedSize from the extended disk entry is converted to a
                                    // 64-bit value before storing.
                                    diskVolume.ConsumedSize = Convert.ToInt64(temp_ldexp.ConsumedSize);
                                }
                                diskVolumeDao.Create(diskVolume);

                                DiskPartition diskPartition = new DiskPartition();
                                diskPartition.DiskVolumeId = diskVolume.ElementId;
                                diskPartitionDao.Create(diskPartition);
                            }
                            else
                            {
                                // Number and DiskArrayId are left as found, since the record was
                                // matched on this array and number. The other fields are refreshed
                                // from the listed disk just as in the create branch.
                                diskVolume.Name = temp_ld.Name;
                                diskVolume.ManagedStatus = ManagedStatus.Volume_InUse;
                                diskVolume.ManagedSubStatus = ManagedSubStatus.Volume_Bind;
                                diskVolume.Type = DiskVolumeType.Local;
                                diskVolume.Size = temp_ld.Size;
                                diskVolume.UniqueId = temp_ld.UniqueId;
                                diskVolume.ExtendedUniqueId = temp_ld.ExtendedUniqueId;
                                diskVolume.SharedFlag = sharedFlag;
                                if (cmdbStoragePool != null)
                                {
                                    diskVolume.StoragePoolId = cmdbStoragePool.Identifier;
                                }
                                if (temp_ldexp != null)
                                {
                                    diskVolume.ConsumedSize = Convert.ToInt64(temp_ldexp.ConsumedSize);
                                }
                                diskVolumeDao.Update(diskVolume);
                            }

                            //置換え用管理データへの保管
                            this.CreatedId = diskVolume.ElementId;


                            //***************モデルのIDとTagを紐づけ
                            TagDao tagDao = transaction.GetDao<TagDao>();
                            // Existing tags for the volume are removed first, then rebuilt from
                            // the pool's keyword string, so the volume's tags follow the pool's.
                            // With no pool, or an empty pool tag, the volume ends up with none.
                            tagDao.Delete(diskVolume.Identifier);
                            if (cmdbStoragePool != null && !string.IsNullOrEmpty(cmdbStoragePool.Tag))
                            {
                                IEnumerable<Tag> tagList = ZenvoNor.Model.Tag.CreateFromKeywords(cmdbStoragePool.Tag, diskVolume.Identifier, ElementType.DiskVolume);
                                foreach (Tag tag in tagList)
                                {
                                    tagDao.Create(tag);
                                }
                            }

                            // IO性能の設定
                            if ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS
                                && cmdbStoragePool != null)
                            {
                                // IOPS settings are updated only when the array uses the IOPS
                                // capability and the CMDB pool is known. The delegate routes
                                // StorageUtility's messages into this provider's log.
                                StorageUtility.UpdateIOPS(transaction, diskArray, cmdbStoragePool.Identifier, diskVolume.ElementId, delegate(DLevel lvl, string message, Exception e) { CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, lvl, message, e); });
                            }

                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                            SystemProvisioning.DLevel.TRACE,
                           String.Format(Resources.TraceDiskVolumeBound,
                                          diskVolume.Name, diskVolume.Number));

                            // Committed while still holding the collect lock. Nothing written
                            // above is committed if any earlier step threw.
                            transaction.Commit();
                        }

                        //*********ボリューム名を設定する場合
                        if (storageProfile.Name != null)
                        {
                            // A requested name is applied after commit as a separate
                            // ModifyDiskVolume run, addressed by array guid and the chosen
                            // volumeNumber, so it also covers auto-numbered volumes. It shares
                            // this operation's notified events and runs synchronously.
                            StorageProfile stProfile = new StorageProfile();
                            stProfile.TargetGuid = storageProfile.TargetGuid;
                            stProfile.Number = volumeNumber;
                            stProfile.Name = storageProfile.Name;
                            stProfile.DiskType = storageProfile.DiskType;
                            ModifyDiskVolume mod_disk = new ModifyDiskVolume(this.Manager, stProfile, true);
                            mod_disk.CopyNotifiedEvents(this);
                            mod_disk.Invoke();

                            // A naming failure fails the whole operation, even though the volume
                            // is already bound and committed.
                            if (mod_disk.Exception != null)
                            {
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                           String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, String.Format(Resources.ErrorModifyDiskVolume, diskVolume.Name)));
                                throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, String.Format(Resources.ErrorModifyDiskVolume, diskVolume.Name)));
                            }
                        }
                        else
                        {
                            // Without a name, this operation itself reports the bound volume at 99
                            // percent.
                            this.ProgressPercentage = 99;
                            this.NotifyMessage(EventHistoryLevel.Debug, Resources.TraceDiskVolumeBound,
                                diskVolume.Name, diskVolume.Number);
                        }
                    }
                    catch (ismException e)
                    {
                        // iSM errors not handled in place, such as those from GetLDAll, GetPoolAll
                        // or a rethrown polling error, have their code checked against the manager
                        // state. They are then wrapped in an OperationException.
                        CaltetixStorageProviderBase.IsmErrorCodeCheck(Manager, e.IsmErrorCode);
                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                           String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, String.Format(err.GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource)));
                        throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, String.Format(err.GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource)));
                    }
                }


                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE,
                           String.Format(ZenvoNor.Provider.CaltetixStorage.Resources.TraceBindDiskVolume, ZenvoNor.Provider.CaltetixStorage.Resources.End));
            }
            catch (Exception e)
            {
                // Every exception, including the OperationExceptions thrown above, is converted by
                // ParseException using this operation's Name.
                throw ParseException(Name, e);
            }
            finally
            {
                //*********取得予約してある場合
                ReserveStoragePool.Release(storageProfile);
            }

        }

        /// <summary>
        /// iSM error codes that the bind retry loop tests by name. The polling loop compares -4 and
        /// -36 as plain literals instead.
        /// </summary>
        private enum iSM_ERR_CODE
        {
            iSMSM_VSPAR_ERR = -79,
            iSMSM_NOTREADY = -3,
            iSMSM_SVR_NOTREADY = -11,
            iSMSM_ARG_ERR = -1
        }

        /// <summary>
        /// パラメータチェック
        /// </summary>
        private void ValidateParamter()
        {
            // Size must be positive. Zero or a negative value is reported as out of range for
            // Capacity.
            if (0 >= storageProfile.Size)
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                            String.Format(Resources.ErrorOutOfRangeParameter, "Capacity"));
                throw new OperationException(String.Format(Resources.ErrorOutOfRangeParameter, "Capacity"));
            }

            // PoolId must be present and parse as an int. The parsed value is stored in poolId for
            // the pool lookups in Worker. Example: "12" gives 12, while "A1" is rejected as
            // illegal.
            if (storageProfile.PoolId == null)
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                            String.Format(Resources.ErrorIllegalParameter, "PoolId"));
                throw new OperationException(String.Format(Resources.ErrorIllegalParameter, "PoolId"));
            }
            if (!int.TryParse(storageProfile.PoolId, out this.poolId))
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                            String.Format(Resources.ErrorIllegalParameter, "PoolId"));
                throw new OperationException(String.Format(Resources.ErrorIllegalParameter, "PoolId"));
            }

            // Only the bits of DiskType inside DiskVolumeType are checked. Without a Name, none of
            // those bits may be set. With a Name, the masked value must equal MasterVolume,
            // DiffVolume, WriteVolume or 0.
            DiskType diskvolumetype = (storageProfile.DiskType & DiskType.DiskVolumeType);

            // システムディスクの名前設定が可能な場合
            if (storageProfile.Name == null)
            {
                // 指定している場合
                if (diskvolumetype != 0)
                {
                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                   Resources.ErrorNameNotSpecified);
                    throw new OperationException(Resources.ErrorNameNotSpecified);
                }
            }
            else if (DiskType.MasterVolume != diskvolumetype &&
                DiskType.DiffVolume != diskvolumetype &&
                DiskType.WriteVolume != diskvolumetype &&
                diskvolumetype != 0)
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                Resources.ErrorTypeNotSpecified);
                throw new OperationException(Resources.ErrorTypeNotSpecified);
            }

            // When given, the shared flag must be true or false in any letter case. Worker relies
            // on this and tests only for false.
            if (storageProfile.ExtendedParameters.ContainsKey(StorageUtility.DISK_VOLUME_SHARED_FLAG))
            {
                if (!storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("true")
                    && !storageProfile.ExtendedParameters[StorageUtility.DISK_VOLUME_SHARED_FLAG].ToLower().Equals("false"))
                {
                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                    string.Format(Resources.ErrorIllegalParameter, StorageUtility.DISK_VOLUME_SHARED_FLAG));
                    throw new OperationException(string.Format(Resources.ErrorIllegalParameter, StorageUtility.DISK_VOLUME_SHARED_FLAG));
                }
            }
        }
    }
}
