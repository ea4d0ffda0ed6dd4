/*
 * Removes a disk volume from a storage array and then from the configuration database, keeping the
 * pool figures in step. The worker reads the target array record, takes the array's API info under
 * a retry loop, and unbinds the volume under a shared lock. It then polls the array until the
 * volume is gone. Only then does it delete the database record, refresh the owning pool's usage
 * (and IOPS when the array supports it), and commit. Array errors become OperationException, and
 * every failure is passed through ParseException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using ZenvoNor.Model;
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using ZenvoNor.Provider.Properties;
using ZenvoNor.Operation;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
    public class UnbindDiskVolume : CaltetixStorageProviderBase, IUnbindDiskVolume
    {
        #region - Member Properties -

        /// <summary>
        /// Supplies the array GUID (TargetGuid) and the volume number this operation acts on; it is
        /// set once by the constructor and only read afterwards.
        /// </summary>
        private StorageProfile storageProfile;
        #endregion

        #region - Public Properties -
        public StorageProfile StorageProfile
        {
            get { return this.storageProfile; }
        }

        #endregion

        #region - Constructors -
        /// <summary>
        /// Keeps the profile reference for Worker; nothing is checked here, since ValidateParamter
        /// runs later inside Worker.
        /// </summary>
        public UnbindDiskVolume(Manager manager, StorageProfile storageProfile) : base(manager, false)
        {
            this.storageProfile = storageProfile;
        }
        #endregion

        #region - Public Methods -
        #endregion

        #region  - Protected Methods -

        /// <summary>
        /// Runs the whole unbind in one transaction. The order matters: the array is looked up
        /// before the API info is taken, the API info is released before polling, and the commit
        /// happens only after the volume is confirmed gone.
        /// </summary>
        protected override void Worker()
        {
            // Created inside the try so that its message lookups are available to every catch
            // block that formats array error codes.
            CaltetixStorageProviderIBError peIB = null;

            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format(Resources.TraceUnbindDiskVolume, Resources.Start));
                peIB = new CaltetixStorageProviderIBError();

                // All reads, the record delete and the pool update share this transaction. Commit
                // is called only on the confirmed-removal path, so a timed-out confirmation leaves
                // nothing committed.
                using (var transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    var daoDiskArray = transaction.GetDao<ConfigurationManagement.Dao.DiskArray>();
                    var daoDiskVolume = transaction.GetDao<ConfigurationManagement.Dao.DiskVolume>();

                    try
                    {
                        // パラメータチェック
                        this.ValidateParamter();

                        // DiskArray情報を取得
                        Model.DiskArray diskArray = daoDiskArray.Read(this.storageProfile.TargetGuid);
                        // A missing array record stops the operation before any call is made to
                        // the array.
                        if (diskArray == null)
                        {
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }

                        var msgOwner = string.Format(Resources.TraceDiskArrayIsProcessing, diskArray.Name);
                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, msgOwner);
                        // Number is stored as a string on the model and parsed here; a non-numeric
                        // value throws a FormatException, which the outer catch hands to
                        // ParseException.
                        var wDiskArray = Wrapper.DiskArray.FromSubsystemId(int.Parse(diskArray.Number));

                        String apiInfo = null;
                        Int32 i;
                        // Retry pattern used twice in this method: on success the loop breaks with
                        // i below the limit, and each failure sleeps StorageWaitTime and
                        // continues. For example, with StorageRetryCount 3 and three failures, i
                        // ends at 3 and the check below throws.
                        for (i = 0; i < Settings.Default.StorageRetryCount; i++)
                        {
                            try
                            {
                                apiInfo = wDiskArray.GetApiInfo();
                            }
                            catch (Wrapper.ismException ex)
                            {
                                // Each failed attempt lets the base class react to the error code
                                // before the error is logged and the loop waits.
                                CaltetixStorageProviderBase.IsmErrorCodeCheck(this.Manager, ex.IsmErrorCode);
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(peIB.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource));
                                Thread.Sleep(Settings.Default.StorageWaitTime);
                                continue; 
                            }

                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format(Resources.TraceISMLockGet, apiInfo));

                            break;
                        }
                        // When StorageRetryCount is 0, neither loop body runs and i equals the
                        // count, so this path also throws without any call being made.
                        if (Settings.Default.StorageRetryCount == i)
                        {
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, Resources.IsNotConnectedIB));
                            throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, Resources.IsNotConnectedIB));
                        }

                        // This try opens only after GetApiInfo has succeeded, so the finally
                        // releases what was actually taken.
                        try
                        {
                            CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Online);

                            //DiskVolume削除
                            lock (CaltetixStorageProviderMutex.adddel)
                            {
                                // Runs under the adddel lock, so it is serialized with any other
                                // code that locks the same object.
                                for (i = 0; i < Settings.Default.StorageRetryCount; i++)
                                {
                                    try
                                    {
                                        wDiskArray.UnbindLD(this.storageProfile.Number);
                                    }
                                    catch (Wrapper.ismException ex)
                                    {
                                        // Codes -78 and -79 abort at once without using up the
                                        // remaining retries; the thrown exception still passes
                                        // through the finally, which releases the API info.
                                        if ((iSM_ERR_CODE.iSMSM_VSPAR_FORBIDDEN == (iSM_ERR_CODE)ex.IsmErrorCode)
                                            || (iSM_ERR_CODE.iSMSM_VSPAR_ERR == (iSM_ERR_CODE)ex.IsmErrorCode))
                                        {
                                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, String.Format(peIB.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                                            throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, String.Format(peIB.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                                        }
                                        // Codes -3 and -11 mark the manager as Connecting before
                                        // the retry; a later success sets it back to Online.
                                        if ((iSM_ERR_CODE.iSMSM_NOTREADY == (iSM_ERR_CODE)ex.IsmErrorCode)
                                            || (iSM_ERR_CODE.iSMSM_SVR_NOTREADY == (iSM_ERR_CODE)ex.IsmErrorCode))
                                        {
                                            CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Connecting);
                                        }
                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErroriSMOperationFailed, String.Format(peIB.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                                        Thread.Sleep(Settings.Default.StorageWaitTime);
                                        continue;
                                    }
                                    CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Online);
                                    break;
                                }
                                // Reaching the limit here means every UnbindLD attempt failed with
                                // a code that allows a retry.
                                if (Settings.Default.StorageRetryCount == i)
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, Resources.ErrorDiskVolumeDeleteIsRetryOver));
                                    throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, Resources.ErrorDiskVolumeDeleteIsRetryOver));
                                }
                            }
                        }
                        finally
                        {
                            // Runs whether the unbind succeeded or threw, so the API info is never
                            // kept while polling.
                            wDiskArray.ReleaseApiInfo();
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, Resources.TraceISMLockRelease);
                        }

                        //SDNASDiskVolumeの削除確認
                        lock (CaltetixStorageProviderMutex.collect)
                        {
                            // Defaults give 45 checks spaced 4000 ms apart. Because the sleep
                            // comes before each read, the volume is confirmed gone after at least
                            // one wait, and the worst case is about 180 seconds.
                            int iCount = CaltetixStorageProviderBase.GetNumberFromRegistry("UnbindRetryCount", 45);
                            int iWaitTime = CaltetixStorageProviderBase.GetNumberFromRegistry("UnbindWaitTime", 4) * 1000;
                            // Despite its name, this flag becomes true only when the volume number
                            // is no longer found on the array.
                            bool isExistLD = false;

                            for (i = 0; iCount > i; i++)
                            {
                                try
                                {
                                    Thread.Sleep(iWaitTime);
                                    LD[] vs = wDiskArray.GetLDAll();
                                    LD v = CaltetixStorageProviderBase.GetLDByNumber(vs, this.storageProfile.Number);
                                    if (v == null)
                                    {
                                        isExistLD = true;
                                        break;
                                    }
                                }
                                catch (Wrapper.ismException ex)
                                {
                                    // Only codes -4 and -36 are tolerated and count as one more
                                    // polling round. Any other array error propagates to the outer
                                    // catch and fails the operation.
                                    if (ex.IsmErrorCode != -4 && ex.IsmErrorCode != -36) { throw; }
                                }
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, $"volume[{this.storageProfile.Number}] still exist.");
                            }

                            // The database is changed only after the array confirms the volume is
                            // gone.
                            if (isExistLD)
                            {
                                //DiskArrayを取得して DiskVolumeのStoragePoolIdを取得し、使用率を更新する
                                Guid storagePoolId = Guid.Empty;
                                // Looks the volume up by number among this array's records; a
                                // missing record is treated as already deleted and only logged.
                                var volumes = new List<DiskVolume>(daoDiskVolume.Enumerate(diskArray));
                                var vol = CaltetixStorageProviderBase.GetLDByNumber(volumes, this.storageProfile.Number);
                                if (vol != null)
                                {
                                    // 対象のDiskVolumeに指定されていたStoragePoolのIdを保持
                                    storagePoolId = vol.StoragePoolId;

                                    //iStorageCMDBから該当のDiskVolumeを削除する                                
                                    daoDiskVolume.Delete(vol);
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format(Resources.TraceDiskVolumeUnbound, vol.Name, vol.Number));
                                }
                                else
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format(Resources.TraceAlreadyDeletedDiskVolume, this.storageProfile.Number));
                                }

                                // storagePoolId stays Guid.Empty when there was no record, so the
                                // pool refresh is skipped and only the commit remains.
                                if (storagePoolId != Guid.Empty)
                                {
                                    // Any failure while refreshing the pool is logged as a warning
                                    // and swallowed, so the record deletion above still commits.
                                    try
                                    {
                                        var daoStorage = transaction.GetDao<ConfigurationManagement.Dao.StoragePool>();

                                        // iStorageCMDBからStoragePoolのUsageを取得する
                                        var sps = daoStorage.Read(storagePoolId);
                                        if (sps == null)
                                        {
                                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, $"StoragePool is not exist in CMDB [{wDiskArray.Name}].");
                                        }
                                        else
                                        {
                                            // iSMからStoragePoolのUsageを取得する
                                            Pool[] pools = wDiskArray.GetPoolAll();
                                            // PoolId from the database record is converted to an
                                            // int to match the array's pool numbering. A mismatch
                                            // only logs a warning and leaves the stored usage as
                                            // it was.
                                            Pool pool = CaltetixStorageProviderBase.GetPoolByNumber(pools, Convert.ToInt32(sps.PoolId));
                                            if (pool == null)
                                            {
                                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, $"StoragePool is not exist in iSM [{wDiskArray.Name}][{sps.PoolId}].");
                                            }
                                            else
                                            {
                                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, $"Update StoragePool [{wDiskArray.Name}][{sps.PoolId}] usage[{sps.Usage} -> {pool.Usage}].");
                                                // Copies the usage reported by the array onto the
                                                // database pool record; the log line above shows the
                                                // old and new values.
                                                CaltetixStorageProviderBase.UpdateStoragePool(daoStorage, sps, pool, diskArray.Identifier);
                                            }

                                            // UsesCapabilityがIOPSに対応している場合はiOPS指標を更新する
                                            if ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
                                            {
                                                StorageUtility.UpdateIOPS(transaction, diskArray, sps.Identifier, Guid.Empty
                                                    , (lvl, message, e) => { CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, lvl, message, e); });
                                            }                                                
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Array errors get an extra log line with their decoded
                                        // message, and every exception then gets a general warning
                                        // line.
                                        if (e is Wrapper.ismException)
                                        {
                                            Wrapper.ismException ex = (Wrapper.ismException)e;
                                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, String.Format(Resources.ErroriSMOperationFailed, String.Format(peIB.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                                        }
                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, $"StoragePool read failed [{wDiskArray.Name}].", e);
                                    }
                                }
                                // Commits the record delete and any pool or IOPS updates together.
                                transaction.Commit();
                            }
                            else
                            {
                                // The unbind was issued but could not be confirmed in time. The
                                // operation logs and raises a warning event instead of failing,
                                // and it does not commit, so the database record is left as it
                                // was.
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, $"RetryOut:volume[{this.storageProfile.Number}] still exist.");
                                this.NotifyMessage(EventHistoryLevel.Warning, Resources.WarningConfirmTimeoutUnbindDiskVolume, this.storageProfile.Number);
                            }
                        }
                    }
                    catch (Wrapper.ismException ex)
                    {
                        CaltetixStorageProviderBase.IsmErrorCodeCheck(this.Manager, ex.IsmErrorCode);
                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, String.Format(peIB.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                        throw new OperationException(String.Format(Resources.ErroriSMOperationFailed, String.Format(peIB.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                    }
                }

                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format(Resources.TraceUnbindDiskVolume, Resources.End));
            }
            catch (Exception e)
            {
                // Every exception, including the OperationExceptions thrown above, is passed
                // through ParseException together with this operation's name.
                throw ParseException(this.Name, e);
            }
            return;
        }

        /// <summary>
        /// パラメータチェック
        /// </summary>
        private void ValidateParamter()
        {
            if (0 > this.storageProfile.Number)
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErrorIllegalParameter, "DiskVolumeNumber"));
                throw new OperationException(String.Format(Resources.ErrorIllegalParameter, "DiskVolumeNumber"));
            }
        }
        #endregion

        #region - Private Enum -
        /// <summary>
        /// Lists the array error codes this class treats specially in the unbind retry loop. The
        /// polling codes -4 and -36 are compared as plain numbers instead.
        /// </summary>
        private enum iSM_ERR_CODE
        {
            iSMSM_VSPAR_FORBIDDEN = -78,
            iSMSM_VSPAR_ERR = -79,
            iSMSM_NOTREADY = -3,
            iSMSM_SVR_NOTREADY = -11,
        };

        #endregion
    }
}
