/*
 * Connects disk volumes chosen by a machine profile to host-adapter ports on disk arrays, then
 * records the confirmed connections in the configuration database. AddStorage.Worker first builds
 * a map of array → controller → volume list from the database. For each selected array it takes an
 * API lock through the wrapper, works out LUNs and maps the volumes with AddLD, retrying as
 * needed. It then polls the arrays until the mapping shows up and writes the confirmed results in
 * the same transaction it read from. The static monitors CaltetixStorageProviderMutex.adddel and
 * .collect serialize the mapping and confirmation steps across operations. CollectAll,
 * CollectManager and RefreshAll run nested CollectStorage operations, and ModifyManager resets the
 * connection fields of the manager record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using ZenvoNor.Provider.CaltetixStorage.Properties;
using System.Reflection;
using System.Threading;
using DiskArrayDao = ZenvoNor.ConfigurationManagement.Dao.DiskArray;
using DiskControllerDao = ZenvoNor.ConfigurationManagement.Dao.DiskController;
using DiskVolumeDao = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using ManagerDao = ZenvoNor.ConfigurationManagement.Dao.Manager;
using DiskArrayWrapper = ZenvoNor.Provider.CaltetixStorage.Wrapper.DiskArray;
using DiskArray = ZenvoNor.Model.DiskArray;
using DiskController = ZenvoNor.Model.DiskController;
using Manager = ZenvoNor.Model.Manager;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using Parts = ZenvoNor.Model.Parts;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// AccessControl.
    /// </summary>
    public class AddStorage : CaltetixStorageProviderBase, IAddStorage
    {
        #region enum

        //iSMエラーコード
        private enum iSM_ERR_CODE
        {
            /// <summary>
            /// Error codes are cast to int and compared with ismException.IsmErrorCode inside the
            /// AddLD retry loop. There, ALREADY and EXIST count as done, VSPAR_FORBIDDEN and
            /// VSPAR_ERR fail at once, and NOTREADY and SVR_NOTREADY mark the manager Unapproved
            /// before the next retry.
            /// </summary>
            iSMSM_NOENTRY = -6,     // エントリ(ディスクアレイ)未登録
            iSMSM_CFG_RUNNING = -9, // コンフィグレーション実行完了前
            iSMSM_SVR_ETC_ERR = -14,// その他のエラー
            iSMSM_ALREADY = -18,    // 処理対象のリソース情報が指定条件下では、すでに設定されているエラー
            iSMSM_EXIST = -31,      // 処理対象のリソース情報が指定条件下では、すでに構成定義済である、または定義可能数を超えている、もしくは未検出であることを示すエラー
            iSMSM_VSPAR_FORBIDDEN = -78, // ボリュームセットアクセスパスのディスクアレイ拡張機能が無効であることを示すエラー(管理対象装置エラーの語末)
            iSMSM_VSPAR_ERR = -79,       // ボリュームセットアクセスパスのディスクアレイ拡張機能が未公開であることを示すエラー
            /// <summary>
            /// The values are not in numeric order; only the integer value matters, because each
            /// comparison uses an explicit (int) cast.
            /// </summary>
            iSMSM_NOTREADY = -3, // ISMに未登録
            iSMSM_SVR_NOTREADY = -11, // ISMに未登録
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// Get machine profile.
        /// </summary>
        public MachineProfile MachineProfile
        {
            // Returns the instance given to the constructor as is; nothing reassigns it
            // afterwards.
            get
            {
                return machineProfile;
            }
        }
        #endregion

        #region インスタンス変数

        /// <summary>
        /// Set once by the constructor. Worker reads it for StorageProfiles (to pick the disk type)
        /// and passes it to CreateHbaInfo to choose the HBAs, volumes and arrays to process.
        /// </summary>
        private MachineProfile machineProfile;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Manager instance.</param>
        /// <param name="machineProfile">MachineProfile instance.</param>
        public AddStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            // Stored without a null check. Worker dereferences it at once, so a null profile shows
            // up only when the operation runs, as an exception wrapped by ParseException.
            this.machineProfile = machineProfile;
        }
        #endregion

        #region メソッド

#region Override methods

        /// <summary>
        /// The main processing of operation is executed.
        /// </summary>
        protected override void Worker()
        {
            // Any exception escaping the body, including the OperationExceptions thrown below, is
            // turned into the operation's exception by ParseException at the end of this method.
            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceAddStorage,
                    Resources.Start));

                // Two-level map of array → port → volumes to connect. Lookups go through
                // GetDiskArrayInfo and GetDiskControllerInfo, and the dictionary is then indexed
                // with the key those helpers return, not with the newly read object.
                Dictionary<DiskArray, Dictionary<DiskController, List<diskVolumeInfo>>> storageInfos_new;
                storageInfos_new = new Dictionary<DiskArray, Dictionary<DiskController, List<diskVolumeInfo>>>();
                // Supplies a format string for an error code, which is then filled with the code,
                // the API name and the resource from the ismException.
                CaltetixStorageProviderIBError ibAccess = new CaltetixStorageProviderIBError();
                // Collects one AssignControlResult per array/controller pair that reached the
                // mapping step; the confirmation phase walks this list after all mapping is done.
                List<AssignControlResult> resultlist = new List<AssignControlResult>();
                // One transaction covers reading the database, mapping and writing results. It is
                // committed only after confirmation, so an exception anywhere before that leaves
                // it uncommitted when the using block disposes it.
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    DiskArrayDao diskArrayDao = transaction.GetDao<DiskArrayDao>();
                    DiskControllerDao diskControllerDao = transaction.GetDao<DiskControllerDao>();
                    DiskVolumeDao diskVolumeDao = transaction.GetDao<DiskVolumeDao>();
                    try
                    {
                        // With no storage profiles the disk type stays 0. Otherwise only the
                        // Service bits of the first profile's DiskType are kept, and that value
                        // goes to every AddLD call in this run.
                        DiskType disktype = 0;
                        if (1 <= machineProfile.StorageProfiles.Length)
                        {
                            disktype = machineProfile.StorageProfiles[0].DiskType & DiskType.Service;
                        }

                        // CreateHbaInfo fills selectedDas through ref and returns each HBA's
                        // requested volumes. selectedDas alone decides which arrays the mapping
                        // loop below visits and in what order.
                        List<DiskArray> selectedDas = new List<DiskArray>();
                        Dictionary<Parts, List<diskVolumeInfo>> hbaInfo = CreateHbaInfo(Manager, machineProfile, ref selectedDas, transaction);

                        foreach (Parts hba in hbaInfo.Keys)
                        {
                            // Each port (DiskController) of the HBA is resolved to the array it
                            // belongs to, so one HBA can feed volumes to several arrays.
                            IEnumerable<DiskController> controllers = diskControllerDao.Enumerate(hba);
                            foreach (DiskController hbaport in controllers)
                            {
                                DiskArray da = diskArrayDao.Read(hbaport);
                                // Ports with no array record, or whose array Type differs from
                                // Resources.iSM, are skipped and never reach the map.
                                if ((da == null) || (Resources.iSM != da.Type))
                                {   // when this storage is only iStorage
                                    continue;
                                }
                                else
                                {
                                    // There are three cases. If both the array and the port are
                                    // known, new volumes are merged in. If the array is known but
                                    // the port is new, the port is added with its filtered list.
                                    // If both are new, an array entry is created only when that
                                    // list is non-empty.
                                    DiskArray existedDa = GetDiskArrayInfo(da, storageInfos_new);
                                    if (existedDa != null)
                                    {
                                        DiskController existedHbaPort = GetDiskControllerInfo(hbaport, storageInfos_new[existedDa]);
                                        if (existedHbaPort != null)
                                        {
                                            System.Guid ModelId;
                                            foreach (diskVolumeInfo diskVol_info in hbaInfo[hba])
                                            {
                                                // Matching by name keeps a volume from being listed
                                                // twice when a port already present in the map is
                                                // reached again through another HBA entry.
                                                if (!IsDiskVoulumeByName(storageInfos_new[existedDa][existedHbaPort], diskVol_info))
                                                {
                                                    ModelId = existedDa.ElementId;
                                                    // A volume is added only when the array read for it
                                                    // has the same ElementId as the existing array, so
                                                    // volumes that live on another array are dropped
                                                    // from this port.
                                                    if (ModelId.Equals(diskArrayDao.Read(diskVol_info.diskVolume).ElementId))
                                                    {
                                                        storageInfos_new[existedDa][existedHbaPort].Add(diskVol_info);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // GetDiskVolumes narrows the HBA's requested volumes
                                            // for this array. An empty result adds nothing, so the
                                            // port gets no entry and is not mapped.
                                            List<diskVolumeInfo> diskVolInfo = GetDiskVolumes(hbaInfo[hba], existedDa, transaction);
                                            if (diskVolInfo.Count != 0)
                                            {
                                                storageInfos_new[existedDa].Add(hbaport, diskVolInfo);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Same filtering for an array not yet in the map. The
                                        // array is added only together with a non-empty port list,
                                        // so every array present has at least one port with
                                        // volumes.
                                        List<diskVolumeInfo> diskVolInfo = GetDiskVolumes(hbaInfo[hba], da, transaction);
                                        if (diskVolInfo.Count != 0)
                                        {
                                            // The inner dictionary must exist before the port can
                                            // be added under it.
                                            storageInfos_new.Add(da, new Dictionary<DiskController, List<diskVolumeInfo>>());
                                            storageInfos_new[da].Add(hbaport, diskVolInfo);
                                        }
                                    }
                                }
                            }
                        }

                        // Processes arrays in the order CreateHbaInfo selected them, one array at
                        // a time, taking and releasing the array's API lock for each.
                        foreach (DiskArray diskArray in selectedDas)
                        {
                            // Selected arrays that ended up with no volume entries return null
                            // here and are skipped with no log line.
                            DiskArray diskArrayInDiskArrays = GetDiskArrayInfo(diskArray, storageInfos_new);
                            if (diskArrayInDiskArrays != null)
                            {

                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                                        Resources.TraceDiskArrayIsProcessing, diskArray.Name));

                                // The subsystem id comes from the array's Number string. A
                                // non-numeric Number makes int.Parse throw a FormatException,
                                // which is not an ismException, so it goes straight to the outer
                                // catch and ParseException.
                                DiskArrayWrapper daw = DiskArrayWrapper.FromSubsystemId(int.Parse(diskArrayInDiskArrays.Number));
                                // When the iSM API fails, it wait for StorageWaitTime and try it again in max StorageRetryCount.
                                ManagerStateUpdate(Manager, ZenvoNor.ConnectionStatus.Normal);
                                // Logs the retry settings that apply to both the lock loop below
                                // and the AddLD loop.
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.VERBOSE, string.Format(
                                        "StorageRetryCount:{0}, StorageWaitTime:{1}ms",
                                        Provider.Properties.Settings.Default.StorageRetryCount,
                                        Provider.Properties.Settings.Default.StorageWaitTime));
                                // The counter is declared outside the loop so the check after it
                                // can tell success from exhaustion. For example, with
                                // StorageRetryCount 3, two failures and then a success end with
                                // the count at 2, and no error is raised. A count of 0 runs no
                                // attempt and fails at once.
                                string lockdata = null;
                                int ism_retrycount = 0;
                                for (; ism_retrycount < Provider.Properties.Settings.Default.StorageRetryCount; ism_retrycount++)
                                {
                                    try
                                    {
                                        // GetApiInfo acquires the array's API lock and returns
                                        // lock data that is only logged. ReleaseApiInfo in the
                                        // finally further down must pair with it.
                                        lockdata = daw.GetApiInfo();
                                    }
                                    catch(ismException ex)
                                    {
                                        // Only ismException is retried. IsmErrorCodeCheck sees the
                                        // code before it is logged, then the thread sleeps
                                        // StorageWaitTime ms and tries again; any other exception
                                        // leaves the loop and the method.
                                        IsmErrorCodeCheck(Manager, ex.IsmErrorCode);
                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                            ibAccess.GetMessage(ex.IsmErrorCode),
                                            ex.IsmErrorCode,
                                            ex.IsmApi,
                                            ex.Resource));
                                        Thread.Sleep(Provider.Properties.Settings.Default.StorageWaitTime);
                                        continue;
                                    }
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                                        Resources.TraceISMLockGet,
                                        lockdata));
                                    // Break on the first success, so ism_retrycount stays below
                                    // StorageRetryCount.
                                    break;
                                }

                                // The count equals the limit only when every attempt threw,
                                // because a success always breaks before the increment.
                                if (ism_retrycount == Provider.Properties.Settings.Default.StorageRetryCount)
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                            Resources.ErroriSMOperationFailedTraceEnd,
                                            Resources.End,
                                            Resources.IsNotConnectedIB));
                                    // Thrown before the try whose finally releases the lock, which
                                    // is correct here because the lock was never obtained.
                                    throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, Resources.IsNotConnectedIB));
                                }

                                // From here on the API lock is held. The finally makes sure
                                // ReleaseApiInfo runs whether mapping succeeds, fails or throws.
                                try
                                {
                                    // The connection is reported Normal once the lock is held,
                                    // before any mapping starts.
                                    ManagerStateUpdate(Manager, ZenvoNor.ConnectionStatus.Normal);

                                    foreach (DiskController diskController in storageInfos_new[diskArrayInDiskArrays].Keys)
                                    {
                                        // It is possible to create in parallel between different subsystem.
                                        // If it is same subsystem, it is should be sequential process.
                                        bool AddDelLock = false;
                                        // Monitor.Enter with a ref flag sets AddDelLock only when
                                        // the lock is really taken, and the finally exits only in
                                        // that case. The monitor is a static member, so mapping is
                                        // serialized across every AddStorage running in the
                                        // process, not only within one array.
                                        try
                                        {
                                            Monitor.Enter(CaltetixStorageProviderMutex.adddel, ref AddDelLock);
                                            // The controller's Number selects its LD set on the
                                            // array. existingLDs is the current mapping, taken
                                            // before any change and used both to seed LUNs and to
                                            // find volumes that are already mapped.
                                            LDSet ldset = daw.GetLDSet(diskController.Number);
                                            LD[] existingLDs = ldset.GetLDSetLDAll();
                                            List<diskVolumeInfo> newDiskVolume = new List<diskVolumeInfo>();
                                            List<int> newLuns = new List<int>();

                                            // newLuns starts with every LUN already in use, so
                                            // neither explicit requests nor auto selection can
                                            // reuse one.
                                            foreach (LD exitingLD in existingLDs)
                                            {
                                                newLuns.Add(exitingLD.Lun);
                                            }

                                            // store new result for parameter that is used at confirm processing
                                            AssignControlResult resultItem = new AssignControlResult(diskArrayInDiskArrays, diskController);
                                            // The result item is registered before any volume is
                                            // checked. If a check below throws, the whole
                                            // operation aborts and no confirmation runs.
                                            resultlist.Add(resultItem);

                                            // arrange
                                            foreach (diskVolumeInfo diskVol_info in storageInfos_new[diskArrayInDiskArrays][diskController])
                                            {

                                                // The code treats -1 from GetLunNumber as "this
                                                // volume is not in the LD set"; any other value is
                                                // the LUN it is already mapped at.
                                                int exitingEntry = GetLunNumber(existingLDs, diskVol_info.diskVolume);
                                                if (-1 != exitingEntry)
                                                {// exist
                                                    // An already-mapped volume is accepted when the
                                                    // request matches its LUN or asks for automatic
                                                    // selection (-1). It is recorded at its existing LUN
                                                    // for confirmation but not sent to AddLD again. For
                                                    // example, a volume mapped at 3 and requested at 3
                                                    // or -1 is kept at 3; requested at 5, it throws.
                                                    if (exitingEntry == diskVol_info.lun || -1 == diskVol_info.lun)
                                                    {
                                                        // ignore
                                                        resultItem.AddDisk(exitingEntry, diskVol_info.diskVolume);
                                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                                                            Resources.TraceDuplicateConnectedDiskVolume,
                                                            diskVol_info.diskVolume.Name,
                                                            diskController.Name));
                                                    }
                                                    else
                                                    {
                                                        // A volume already mapped at a different LUN aborts
                                                        // the whole operation; it is never remapped.
                                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                                            Resources.ErrorAlreadyConnectedDiskVolumeWithAnotherLun,
                                                            diskVol_info.diskVolume.Name,
                                                            diskVol_info.lun,
                                                            exitingEntry));
                                                        throw new OperationException(
                                                            string.Format(
                                                            Resources.ErrorAlreadyConnectedDiskVolumeWithAnotherLun,
                                                            diskVol_info.diskVolume.Name,
                                                            diskVol_info.lun,
                                                            exitingEntry));
                                                    }
                                                }
                                                else // not exist
                                                {
                                                    // An explicit LUN must be free among both existing
                                                    // LUNs and those reserved earlier in this loop. For
                                                    // example, with existing {0,1}, a request for 1
                                                    // throws, while a request for 4 reserves it, giving
                                                    // {0,1,4}.
                                                    if (-1 != diskVol_info.lun)
                                                    {// Lun that is specified by client
                                                        if (!newLuns.Contains(diskVol_info.lun))
                                                        {
                                                            newLuns.Add(diskVol_info.lun);
                                                        }
                                                        else
                                                        {
                                                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                                                 Resources.ErrorLunAlreadyExist,
                                                                 diskVol_info.diskVolume.Name,
                                                                 diskVol_info.lun));
                                                            throw new OperationException(
                                                                string.Format(
                                                                Resources.ErrorLunAlreadyExist,
                                                                diskVol_info.diskVolume.Name,
                                                                diskVol_info.lun));
                                                        }
                                                    }
                                                    // Auto (-1) volumes reserve nothing here. Because
                                                    // this loop finishes before any auto LUN is chosen,
                                                    // every explicit LUN is reserved first and an auto
                                                    // pick cannot take it.
                                                    newDiskVolume.Add(diskVol_info);
                                                }
                                            }
                                            // device is an N×2 table, with column 0 the volume
                                            // Number and column 1 the LUN, sent to AddLD in a
                                            // single call. When every volume was already mapped, N
                                            // is 0 and AddLD still receives a 0×2 table.
                                            int diskVolCount = newDiskVolume.Count;
                                            int[,] device = new int[diskVolCount, 2];

                                            // update
                                            int diskVolindex = 0;
                                            foreach (diskVolumeInfo diskVol_info in newDiskVolume)
                                            {
                                                int lunnum = 0;
                                                // -1 means the caller left the LUN open.
                                                // AutoSelectNumber gets newLuns by ref, which at
                                                // this point holds existing and explicitly requested
                                                // LUNs, plus whatever earlier auto picks left in it.
                                                if (-1 == diskVol_info.lun)
                                                {
                                                    // auto
                                                    lunnum = AutoSelectNumber(ref newLuns);
                                                }
                                                else
                                                {
                                                    // manual
                                                    lunnum = diskVol_info.lun;
                                                }

                                                // update list
                                                resultItem.AddDisk(lunnum, diskVol_info.diskVolume);

                                                // The row index advances in step with newDiskVolume,
                                                // so row i holds the i-th new volume and the LUN
                                                // also recorded in resultItem.
                                                device[diskVolindex, 0] = diskVol_info.diskVolume.Number;
                                                device[diskVolindex, 1] = lunnum;
                                                diskVolindex++;
                                            }

                                            // MAPPING
                                            // When the iSM API fails, it wait for StorageWaitTime and try it again in max StorageRetryCount.
                                            for (ism_retrycount = 0; ism_retrycount < Provider.Properties.Settings.Default.StorageRetryCount; ism_retrycount++)
                                            {
                                                // ism_retrycount is reused and reset to 0, so the
                                                // check after this loop reflects only AddLD attempts
                                                // and not the lock attempts.
                                                try
                                                {
                                                    ldset.AddLD(device, disktype);
                                                }
                                                catch (ismException ex)
                                                {
                                                    // ALREADY or EXIST is logged as an error but ends
                                                    // the loop as if AddLD had succeeded, with the count
                                                    // below the limit. Whether the volumes are really
                                                    // mapped is then decided by the confirmation phase.
                                                    if ((ex.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_ALREADY)
                                                        || (ex.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_EXIST))
                                                    {
                                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                                            Resources.ErroriSMOperationFailed,
                                                            string.Format(
                                                            ibAccess.GetMessage(ex.IsmErrorCode),
                                                            ex.IsmErrorCode,
                                                            ex.IsmApi,
                                                            ex.Resource)));
                                                        ManagerStateUpdate(Manager, ZenvoNor.ConnectionStatus.Normal);
                                                        break;
                                                    }
                                                    else if ((ex.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_VSPAR_FORBIDDEN)
                                                        || (ex.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_VSPAR_ERR))
                                                    {
                                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                                            Resources.ErroriSMOperationFailedTraceEnd,
                                                            Resources.End,
                                                            string.Format(
                                                            ibAccess.GetMessage(ex.IsmErrorCode),
                                                            ex.IsmErrorCode,
                                                            ex.IsmApi,
                                                            ex.Resource)));

                                                        throw new OperationException(
                                                          string.Format(
                                                          Resources.ErroriSMOperationFailed,
                                                          string.Format(
                                                          ibAccess.GetMessage(ex.IsmErrorCode),
                                                          ex.IsmErrorCode,
                                                          ex.IsmApi,
                                                          ex.Resource)));
                                                    }
                                                    else if ((ex.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_NOTREADY)
                                                        || (ex.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_SVR_NOTREADY))
                                                    {
                                                        // NOTREADY codes mark the manager Unapproved and
                                                        // then fall through to the same log, sleep and retry
                                                        // as any other code. A later success sets Normal
                                                        // again at the line after the catch.
                                                        ManagerStateUpdate(Manager, ZenvoNor.ConnectionStatus.Unapproved);
                                                    }
                                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                                            Resources.ErroriSMOperationFailed,
                                                            string.Format(
                                                            ibAccess.GetMessage(ex.IsmErrorCode),
                                                            ex.IsmErrorCode,
                                                            ex.IsmApi,
                                                            ex.Resource)));
                                                    // Every other ismException code waits
                                                    // StorageWaitTime ms before the next attempt; other
                                                    // exception types are not caught and end the
                                                    // operation.
                                                    Thread.Sleep(Provider.Properties.Settings.Default.StorageWaitTime);
                                                    continue;
                                                }
                                                // Reached only when AddLD returns without throwing.
                                                ManagerStateUpdate(Manager, ZenvoNor.ConnectionStatus.Normal);
                                                break;
                                            }
                                            // Equality means all StorageRetryCount attempts threw
                                            // a retryable code, because the ALREADY/EXIST and
                                            // success paths both break with the count below the
                                            // limit.
                                            if (ism_retrycount == Provider.Properties.Settings.Default.StorageRetryCount)
                                            {
                                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                                    Resources.ErroriSMOperationFailedTraceEnd,
                                                    Resources.End,
                                                    Resources.ErrorStorageConnectionIsRetryOver));
                                                throw new OperationException(
                                                    string.Format(
                                                    Resources.ErroriSMOperationFailed,
                                                    Resources.ErrorStorageConnectionIsRetryOver));
                                            }
                                            // If the LD set's name differs from the controller's
                                            // recorded name, that name is kept as NewLDSetName.
                                            // Confirmation then checks it, and the database
                                            // controller is renamed to it once confirmed.
                                            if (diskController.Name != ldset.Name)
                                            {
                                                resultItem.NewLDSetName = ldset.Name;
                                            }

                                        }
                                        finally
                                        {
                                            // Exit only when Enter actually took the lock; calling
                                            // Monitor.Exit without holding it throws
                                            // SynchronizationLockException.
                                            if (AddDelLock)
                                            {
                                                Monitor.Exit(CaltetixStorageProviderMutex.adddel);
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    // Runs after every controller of this array has been handled
                                    // or after a failure, so the array's API lock is never held
                                    // across arrays.
                                    daw.ReleaseApiInfo();
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, Resources.TraceISMLockRelease);
                                }
                            }
                        }
                    }
                    catch (ismException ex)
                    {
                        // Catches ismExceptions from calls that are not retried, such as GetLDSet
                        // and GetLDSetLDAll, and turns them into OperationException.
                        // OperationExceptions thrown above are not ismExceptions, so they pass
                        // through to the outer handler unchanged.
                        IsmErrorCodeCheck(Manager, ex.IsmErrorCode);
                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                            Resources.ErroriSMOperationFailedTraceEnd,
                            Resources.End,
                            string.Format(
                            ibAccess.GetMessage(ex.IsmErrorCode),
                            ex.IsmErrorCode,
                            ex.IsmApi,
                            ex.Resource)));

                        throw new OperationException(
                          string.Format(
                          Resources.ErroriSMOperationFailed,
                          string.Format(
                          ibAccess.GetMessage(ex.IsmErrorCode),
                          ex.IsmErrorCode,
                          ex.IsmApi,
                          ex.Resource)));
                    }

                    // confirm the access control result.
                    bool confirmLock = false;
                    // Confirmation runs under the static collect monitor, with the same ref-flag
                    // pattern as the mapping lock so the finally releases it only if it was taken.
                    try
                    {
                        Monitor.Enter(CaltetixStorageProviderMutex.collect, ref confirmLock);
                        bool allConfirmed = true;
                        int checkMaxCount;
                        int checkInterval;

                        // Both limits come from the registry with defaults of 45 passes and 4
                        // seconds. The wait is converted to ms, so the defaults allow up to 44
                        // waits of 4000 ms, about 176 seconds, before giving up.
                        checkMaxCount = GetNumberFromRegistry(
                            "AddStorageConfirmRetryCount",
                            45);
                        checkInterval = GetNumberFromRegistry(
                            "AddStorageConfirmWaitTime",
                            4) * 1000/*ms*/;

                        // Each pass re-reads every result item and recomputes allConfirmed from
                        // scratch. Confirmation flags are kept across passes, so items already
                        // confirmed skip their array reads later.
                        for (int cnt = 0; cnt < checkMaxCount; cnt++)
                        {
                            try
                            {
                                allConfirmed = true;
                                foreach (AssignControlResult resultItem in resultlist)
                                {
                                    // A fresh wrapper and LD set are read for each item on every
                                    // pass; no API lock is taken in this phase.
                                    DiskArrayWrapper daw = DiskArrayWrapper.FromSubsystemId(int.Parse(resultItem.DA.Number));
                                    LDSet ldset = daw.GetLDSet(resultItem.DC.Number);

                                    // check new LD Set Name
                                    if (!resultItem.IsLDSetNameConfirmed)
                                    {
                                        // if it is confirmed that the new name is upated or new name property is null then this flag is true.
                                        if ((resultItem.NewLDSetName == null)
                                            || ((resultItem.NewLDSetName != null)
                                                && (resultItem.NewLDSetName.Equals(ldset.Name))))
                                        {
                                            // The name counts as confirmed when no rename was
                                            // recorded or the array now reports the recorded name;
                                            // once set, the flag is not re-checked.
                                            resultItem.IsLDSetNameConfirmed = true;
                                        }
                                    }

                                    // check all LUs are connected
                                    if (!resultItem.IsAllDiskConfirmed())
                                    {
                                        LD[] connectedLds;
                                        // LDs are read only while some LU of this item is still
                                        // unconfirmed, which saves array calls on later passes.
                                        connectedLds = ldset.GetLDSetLDAll();

                                        // LUList is keyed by LUN. An entry is confirmed when the
                                        // array reports an LD with that LUN and an LdNum equal to
                                        // the volume's Number. This includes volumes that were
                                        // already mapped and only recorded, not sent to AddLD.
                                        foreach (int lun in resultItem.LUList.Keys)
                                        {
                                            if (false == resultItem.LUList[lun].IsConfirmed)
                                            {
                                                foreach (LD connectedLd in connectedLds)
                                                {
                                                    if ((connectedLd.Lun == lun)
                                                        && connectedLd.LdNum == resultItem.LUList[lun].Volume.Number)
                                                    {
                                                        resultItem.LUList[lun].IsConfirmed = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // A pass succeeds only if every item has both its name and all
                                    // its LUs confirmed.
                                    allConfirmed &= resultItem.IsLDSetNameConfirmed;
                                    allConfirmed &= resultItem.IsAllDiskConfirmed();
                                }
                                if (allConfirmed)
                                {
                                    break;
                                }
                            }
                            catch (ismException ex)
                            {
                                // Codes -4 and -36 are tolerated: the pass counts as unconfirmed
                                // and the loop waits and tries again. Any other ismException ends
                                // the operation with an OperationException before anything is
                                // written.
                                allConfirmed = false;
                                if ((ex.IsmErrorCode != -4)
                                    && (ex.IsmErrorCode != -36))
                                {
                                    IsmErrorCodeCheck(Manager, ex.IsmErrorCode);
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(
                                        ibAccess.GetMessage(ex.IsmErrorCode),
                                        ex.IsmErrorCode,
                                        ex.IsmApi,
                                        ex.Resource));
                                    throw new OperationException(
                                      string.Format(
                                      Resources.ErroriSMOperationFailed,
                                        string.Format(
                                        ibAccess.GetMessage(ex.IsmErrorCode),
                                        ex.IsmErrorCode,
                                        ex.IsmApi,
                                        ex.Resource)));
                                }
                            }
                            // No sleep after the final pass; the loop ends with allConfirmed from
                            // that pass, possibly false.
                            if ((cnt + 1) >= checkMaxCount)
                            {
                                // break when it is last time.
                                break;
                            }
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, "The result has been not confirmed yet.");
                            // Reached only after an unconfirmed pass that was not the last.
                            Thread.Sleep(checkInterval);
                        }

                        // update cmdb according to result
                        foreach (AssignControlResult resultItem in resultlist)
                        {
                            // LDSET name
                            if ((resultItem.NewLDSetName != null) && resultItem.IsLDSetNameConfirmed)
                            {
                                // The controller is reread by Identifier inside the transaction,
                                // renamed and updated, but only when the new LD set name was both
                                // recorded and confirmed.
                                DiskController hba = diskControllerDao.Read(resultItem.DC.Identifier);
                                hba.Name = resultItem.NewLDSetName;
                                diskControllerDao.Update(hba);
                            }

                            // Connected volume
                            foreach (KeyValuePair<int, AccessControlResult.ConnectedDiskVolume> lun_vol in resultItem.LUList)
                            {
                                // LUs never confirmed are logged and left out of the database; the
                                // rest of the result is still written.
                                if (!lun_vol.Value.IsConfirmed)
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format("Could not be confirmed the connect DiskVolume({0}):LUN({1}) in DiskController({2})",
                                        lun_vol.Value.Volume.Name, lun_vol.Key, resultItem.DC.Name));
                                    continue;
                                }
                                // A relation is created only if IsDiskVolumeRelation finds none
                                // for this volume, controller and LUN, so already-mapped volumes
                                // and repeated runs do not create duplicate records.
                                if (!IsDiskVolumeRelation(lun_vol.Value.Volume, resultItem.DC, lun_vol.Key, transaction))
                                {
                                    diskVolumeDao.Connect(resultItem.DC, lun_vol.Value.Volume, lun_vol.Key);
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                                        Resources.TraceConnectedDiskVolumeWithLun,
                                        lun_vol.Value.Volume.Name,
                                        resultItem.DC.Name,
                                        lun_vol.Key));
                                }
                                else
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                                        Resources.TraceAlreadyConnectedDiskVolume,
                                        lun_vol.Value.Volume.Name,
                                        resultItem.DC.Name));
                                }
                            }
                        }
                        // Commits even when confirmation timed out, so partial results are kept.
                        // The warning below is the only signal of the timeout; no exception is
                        // raised for it.
                        transaction.Commit();
                        if (!allConfirmed)
                        {
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, Resources.WarningConfirmTimeoutAccessControl);
                            // MessageOnly reports the timeout as an event without failing the
                            // operation.
                            NotifyMessage(EventHistoryLevel.MessageOnly, Resources.WarningConfirmTimeoutAccessControl);
                        }
                    }
                    finally
                    {
                        if (confirmLock)
                        {
                            // Released only if Enter took the lock, matching the mapping lock's
                            // pattern.
                            Monitor.Exit(CaltetixStorageProviderMutex.collect);
                        }
                    }
                }

                // Logged only when the whole run, including the commit, finished without an
                // exception.
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceAddStorage,
                  Resources.End));
            }
            catch (Exception ex)
            {
                // ParseException builds the exception actually thrown, with the operation name;
                // the original exception is passed along as its argument.
                throw ParseException(this.Name, ex);
            }
        }

#endregion

        #endregion
    }

    /// <summary>
    /// CollectAll.
    /// </summary>
    class CollectAll : CaltetixStorageProviderBase, ICollectAll
    {
        #region コンストラクタ

        /// <summary>
        /// Because Manager instance becomes unnecessary, it uses this constructor of large quantity variability of a base class.
        /// </summary>
        public CollectAll()
            : base(null, true)
        {
        }
        #endregion

        #region プロパティ
        #endregion

        #region インスタンス変数
        #endregion

        #region メソッド
        #region オーバーライドメソッド

        /// <summary>
        /// The main processing of operation is executed.
        /// </summary>
        protected override void Worker()
        {
            // Runs a nested CollectStorage as this operation's body. Events are forwarded before
            // Invoke, and the nested operation's canceled flag and exception are reported as this
            // operation's completion.
            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceCollectAll, Resources.Start));
                CollectStorage collectStorage = new CollectStorage();

                // notify event in CollectStorage invoked inside of this method.
                collectStorage.CopyNotifiedEvents(this);
                // Invoke returns after the nested operation ends; its result is read only through
                // the Canceled and Exception properties, not through an exception thrown here.
                collectStorage.Invoke();
                // A nested failure is passed to OperationCompleted rather than rethrown, so the
                // outer catch below handles only failures of this wrapper itself.
                OperationCompleted(collectStorage.Canceled, collectStorage.Exception);
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceCollectAll, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // An aborted thread is reported as a cancellation with no exception. On .NET
                // Framework the runtime raises ThreadAbortException again at the end of this catch
                // unless ResetAbort is called.
                CaltetixStorageProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true, null);
            }
            catch (Exception ex)
            {
                // Any other exception is converted by ParseException using this operation's Name.
                throw ParseException(this.Name, ex);
            }
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// CollectManager.
    /// </summary>
    class CollectManager : CaltetixStorageProviderBase, ICollectManager
    {
        #region プロパティ
        #endregion
        #region インスタンス変数
        #endregion
        #region コンストラクタ

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Manager instance.</param>
        public CollectManager(Manager manager) : base(manager, true)
        {
        }
        #endregion

        #region メソッド
        #region オーバーライドメソッド

        /// <summary>
        /// The main processing of operation is executed.
        /// </summary>
        protected override void Worker()
        {
            // Has the same flow as CollectAll: forward events, invoke a fresh CollectStorage, then
            // report its canceled flag and exception as this operation's outcome.
            try
            {

                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceCollectManager, Resources.Start));
                CollectStorage collectStorage = new CollectStorage();

                // notify event in CollectStorage invoked inside
                collectStorage.CopyNotifiedEvents(this);
                // The nested operation is constructed with no arguments; the manager given to this
                // operation's constructor is held by the base class.
                collectStorage.Invoke();
                OperationCompleted(collectStorage.Canceled, collectStorage.Exception);
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceCollectManager ,Resources.End));
           }
            catch (ThreadAbortException)
            {
                // Abort is reported as cancel with no exception, as in CollectAll.
                CaltetixStorageProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true, null);
            }
            catch (Exception ex)
            {
                // Other exceptions are converted through ParseException with this operation's
                // Name.
                throw ParseException(this.Name, ex);
            }
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// ModifyManager.
    /// </summary>
    class ModifyManager : CaltetixStorageProviderBase, IModifyManager
    {
        #region プロパティ
        /// <summary>
        /// Because Manager.Password property and Manager.LoginID property are not reflected,
        /// it always return false.
        /// </summary>
        public bool UpdatePassword
        {
            get
            {
                // Always false, and it is passed as the second argument of managerDao.Update
                // below.
                return false;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Manager instance.</param>
        public ModifyManager(Manager manager)
            : base(manager, false)
        {
        }
        #endregion
        #region メソッド
        #region オーバーライドメソッド

        /// <summary>
        /// The main processing of operation is executed.
        /// </summary>
        protected override void Worker()
        {
            // Overwrites the manager record's connection fields and saves them in one transaction;
            // any failure is wrapped by ParseException.
            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceModifyManager, Resources.Start));

                // reversal the flag that is specified the manager setting from IPoSS API.
                // Because it is turned to out of the server approval state by this element.

                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    ManagerDao managerDao = transaction.GetDao<ManagerDao>();
                    // The fields are changed on the Manager instance held by the base before the
                    // update. If Update or Commit fails, the in-memory object keeps the new values
                    // even though the database does not.
                    Manager.HostName = "";
                    Manager.IpAddress = null;
                    // ProductName is set to the same Resources.iSM value AddStorage compares array
                    // types against.
                    Manager.ProductName = Resources.iSM;
                    Manager.PortNo = 0;
                    // UpdatePassword is false here, and the class's own summary says the password
                    // and login ID are not reflected.
                    managerDao.Update(Manager, UpdatePassword);
                    // Without Commit the update would not be kept when the transaction is
                    // disposed.
                    transaction.Commit();
                }
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceModifyManager, Resources.End));
            }
            catch (Exception ex)
            {
                throw ParseException(this.Name, ex);
            }
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// RefreshAll
    /// </summary>
    class RefreshAll : CaltetixStorageProviderBase, IRefreshAll
    {
        #region コンストラクタ

        /// <summary>
        /// Because Manager instance becomes unnecessary, it uses this constructor of large quantity variability of a base class. 
        /// </summary>
        public RefreshAll()
            : base(null, true)
        {
        }

        #endregion
        #region メソッド
        #region オーバーライドメソッド

        /// <summary>
        /// The main processing of operation is executed.
        /// </summary>
        protected override void Worker()
        {
            // Runs one CollectStorage for each storage manager flagged for refresh. The first
            // nested failure is rethrown, and a nested cancel stops the loop.
            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceRefreshAll, Resources.Start));
                // The transaction is used only to enumerate managers and is disposed without
                // Commit.
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    ManagerDao managerDao = transaction.GetDao<ManagerDao>();
                    foreach (Manager manager in managerDao.Enumerate(ManagerType.STORAGE))
                    {
                        // Written as != true, so any value other than true skips the manager.
                        if (manager.RefreshAllTarget != true)
                        {
                            continue;
                        }
                        // A new CollectStorage is built and run once per flagged manager,
                        // sequentially, each with events forwarded to this operation.
                        CollectStorage collectStorage = new CollectStorage();

                        // notify event in CollectStorage invoked inside this method.
                        collectStorage.CopyNotifiedEvents(this);
                        collectStorage.Invoke();
                        if (collectStorage.Exception != null)
                        {
                            // The nested exception object is rethrown as is and reaches the outer
                            // catch, which wraps it through ParseException.
                            throw collectStorage.Exception;
                        }
                        else if (collectStorage.Canceled)
                        {
                            // cancel immediately.
                            OperationCompleted(collectStorage.Canceled, collectStorage.Exception);
                            // Reports cancel, then breaks so no further managers are collected;
                            // the log line after the loop still runs.
                            break;
                        }
                    }
                }
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(
                    Resources.TraceRefreshAll, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // Abort is reported as cancel with no exception, as in the other collect
                // operations.
                CaltetixStorageProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true, null);
            }
            catch (Exception ex)
            {
                // Every other exception, including a rethrown nested failure, leaves through
                // ParseException with this operation's Name.
                throw ParseException(this.Name, ex);
            }
        }

        #endregion
        #endregion
    }
}
