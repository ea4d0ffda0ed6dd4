/*
 * Renames one logical disk on the array, then records the new name on its stored disk volume. The
 * parameters are checked, and both the stored array and the stored volume must exist before the
 * array is touched. The rename runs under the adddel mutex with a bounded number of retries. The
 * database is updated and committed only after the array has accepted the name. Any failure
 * becomes an OperationException through ParseException. When the rename is run for a bind, it also
 * reports progress 99 and a bound message after the commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Settings = ZenvoNor.Provider.Properties.Settings;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// Names a logical disk of an array (the profile's TargetGuid, Number and Name) on the array and
    /// its disk volume in the configuration database; BindDiskVolume runs it for a volume it bound.
    /// </summary>
    public class ModifyDiskVolume : CaltetixStorageProviderBase, IModifyDiskVolume
    {
        private readonly StorageProfile storageProfile;
        /// <summary>
        /// This is true only when set through the three-argument constructor, and it turns on the
        /// progress and message sent after the commit.
        /// </summary>
        private readonly bool fromBindFlag;

        public StorageProfile StorageProfile
        {
            get { return storageProfile; }
        }

        /// <summary>
        /// This is a plain rename, so fromBindFlag is false.
        /// </summary>
        public ModifyDiskVolume(Manager manager, StorageProfile storageProfile)
            : this(manager, storageProfile, false)
        {
        }

        public ModifyDiskVolume(Manager manager, StorageProfile storageProfile, bool fromBindFlag)
            : base(manager, false)
        {
            this.storageProfile = storageProfile;
            this.fromBindFlag = fromBindFlag;
        }

        protected override void Worker()
        {
            try
            {
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceModifyDiskVolume, Resources.Start));
                CaltetixStorageProviderIBError err = new CaltetixStorageProviderIBError();
                // Number 0 passes; only a negative number, or an empty or null name, is rejected.
                // Number is checked first, so -1 with an empty name reports DiskVolumeNumber.
                if (0 > storageProfile.Number || string.IsNullOrEmpty(storageProfile.Name))
                {
                    string parameter = 0 > storageProfile.Number ? "DiskVolumeNumber" : "Name";
                    CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErrorIllegalParameter, parameter));
                    throw new OperationException(string.Format(Resources.ErrorIllegalParameter, parameter));
                }
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    Dao.DiskVolume diskVolumeDao = transaction.GetDao<Dao.DiskVolume>();
                    Model.DiskArray diskArray = transaction.GetDao<Dao.DiskArray>().Read(storageProfile.TargetGuid);
                    if (diskArray == null)
                    {
                        CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                        throw new OperationException(Resources.ErrorNotExistDiskArray);
                    }
                    // The volume is looked up by this number among the array's stored volumes, and
                    // null means the array has no volume with that number.
                    DiskVolume diskVolume = GetLDByNumber(diskVolumeDao.Enumerate(diskArray).ToList(), storageProfile.Number);
                    if (diskVolume == null)
                    {
                        CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErrorNotExistDiskVolume, storageProfile.Number));
                        throw new OperationException(string.Format(Resources.ErrorNotExistDiskVolume, storageProfile.Number));
                    }
                    try
                    {
                        // The stored Number is the subsystem id as text, and int.Parse throws
                        // FormatException if it is not numeric.
                        Wrapper.DiskArray array = Wrapper.DiskArray.FromSubsystemId(int.Parse(diskArray.Number));
                        CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceISMLockGet, array.GetApiInfo()));
                        try
                        {
                            // This lock makes the rename wait for every other holder of the same
                            // mutex in this process.
                            lock (CaltetixStorageProviderMutex.adddel)
                            {
                                int retry;
                                // For example, with StorageRetryCount 3 the attempts are 0, 1 and
                                // 2, and each failure sleeps for StorageWaitTime. Success at
                                // attempt 1 breaks with retry at 1, while three failures leave
                                // retry at 3. A count of 0 makes no attempt and goes straight to
                                // retry-over.
                                for (retry = 0; retry < Settings.Default.StorageRetryCount; retry++)
                                {
                                    try
                                    {
                                        array.RenameLD(storageProfile.Number, storageProfile.Name);
                                        break;
                                    }
                                    catch (ismException e)
                                    {
                                        // A name the array refuses is not tried again.
                                        if (e.IsmErrorCode == -1)
                                        {
                                            // The rethrow passes through the finally below and
                                            // reaches the ismException catch, which reports the
                                            // error against the manager.
                                            throw;
                                        }
                                        CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(err.GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource));
                                        Thread.Sleep(Settings.Default.StorageWaitTime);
                                    }
                                }
                                // retry equals the count only when the loop ran out without a
                                // break.
                                if (retry == Settings.Default.StorageRetryCount)
                                {
                                    // This is an OperationException, not an ismException, so it
                                    // skips the catch below and goes to the outer catch.
                                    throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, Resources.ErrorDiskVolumeModifyIsRetryOver));
                                }
                            }
                        }
                        finally
                        {
                            // This pairs with GetApiInfo on every path: success, a rethrown error
                            // or retry-over.
                            array.ReleaseApiInfo();
                            CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, Resources.TraceISMLockRelease);
                        }
                    }
                    catch (ismException e)
                    {
                        IsmErrorCodeCheck(Manager, e.IsmErrorCode);
                        string message = string.Format(err.GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource);
                        CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, message));
                        throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, message));
                    }
                    // The database changes only after the array rename has succeeded, so the
                    // stored name is never set before the array's name.
                    diskVolume.Name = storageProfile.Name;
                    diskVolumeDao.Update(diskVolume);
                    transaction.Commit();
                    CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceDiskVolumeModified, diskVolume.Name, storageProfile.DiskType));
                }
                // This runs after the transaction has been disposed, so the progress and message
                // follow the committed rename.
                if (fromBindFlag)
                {
                    ProgressPercentage = 99;
                    NotifyMessage(EventHistoryLevel.Debug, Resources.TraceDiskVolumeBound, storageProfile.Name, storageProfile.Number);
                }
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceModifyDiskVolume, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
