/*
 * Worker removes the disk volumes of the machine named in the removal profile from access control
 * on iSM-type disk arrays, then updates the configuration database to match. It first groups the
 * volumes returned per HBA into a map from disk array to disk controller to volume list, keeping
 * only iSM arrays. For each array in the delete target list, it takes the array's API lock with
 * retries and asks each controller's LD set to delete the volume/LUN pairs, recording each
 * controller in a RemoveControlResult. Under the collect monitor it then polls until the removals
 * are confirmed, disconnects the confirmed volumes in the database and commits.
 */
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using Resources = ZenvoNor.Provider.CaltetixStorage.Properties.PlugInResources;
using ZenvoNor.Provider.Properties;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using DiskArray = ZenvoNor.Model.DiskArray;
using DiskController = ZenvoNor.Model.DiskController;
using DiskArrayDao = ZenvoNor.ConfigurationManagement.Dao.DiskArray;
using DiskControllerDao = ZenvoNor.ConfigurationManagement.Dao.DiskController;
using DiskVolumeDao = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using SystemProvisioning;


namespace ZenvoNor.Provider.CaltetixStorage
{

    /// <summary>
    /// Holds the removal profile given at construction, which Worker passes to CreateHbaInfo to
    /// find the HBAs and volumes to process.
    /// </summary>
    public class RemoveStorage : CaltetixStorageProviderBase, IRemoveStorage
    {
        // 機能  削除指示のメンバーを取得する
        // 引数  なし
        // 戻り値 削除指示のメンバー
        private MachineProfile machineProfile;
        /// <summary>
        /// Only the constructor assigns the backing field, so this returns the profile passed in.
        /// </summary>
        public MachineProfile MachineProfile { get { return this.machineProfile; } }

        // 機能    コンストラクタ
        // 引数   Manager manager             運用管理ソフト情報
        //        MachineProfile  machineProfile 削除指示情報
        // 戻り値 なし
        public RemoveStorage(Manager manager, MachineProfile machineProfile) : base(manager, false)
        {
            this.machineProfile = machineProfile;
        }

        // 機能    ボリューム削除の処理を行う
        // 引数   なし
        // 戻り値 void
        protected override void Worker()
        {
            // Every exception, including the OperationExceptions thrown below and any
            // FormatException from parsing array numbers, leaves through ParseException in the
            // outer catch.
            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRemoveStorage, Resources.Start));

                // Maps array to controller to volume list. The same array or controller can be
                // reached from several HBAs, so existing entries are found through
                // GetDiskArrayInfo and GetDiskControllerInfo, and the instance they return is used
                // as the dictionary key.
                Dictionary<DiskArray, Dictionary<DiskController, List<diskVolumeInfo>>> daInfo
                        = new Dictionary<DiskArray, Dictionary<DiskController, List<diskVolumeInfo>>>();
                CaltetixStorageProviderIBError error = new CaltetixStorageProviderIBError();
                // Gets one entry per controller whose deletion was attempted; the confirmation
                // phase polls only these entries.
                List<RemoveControlResult> result = new List<RemoveControlResult>();

                // One transaction spans the reads and the disconnect writes. Commit is reached
                // only after the confirmation phase, so an exception before that point skips it.
                using (Transaction tran = Cmdb.Default.GetTransaction())
                {
                    DiskArrayDao daDao = tran.GetDao<DiskArrayDao>();
                    DiskControllerDao dcDao = tran.GetDao<DiskControllerDao>();
                    DiskVolumeDao dvDao = tran.GetDao<DiskVolumeDao>();
                    try
                    {
                        List<DiskArray> deleteTargetDa = new List<DiskArray>();
                        // Returns the volumes to remove for each HBA and fills deleteTargetDa
                        // through the ref argument. The first output drives the grouping below;
                        // the second decides which arrays get locked and processed.
                        Dictionary<Parts, List<diskVolumeInfo>> hbaInfo = CreateHbaInfo(this.Manager, machineProfile, ref deleteTargetDa, tran);
                        
                        // The pending-deletion lists only cause an information notice; they do not
                        // stop the removal.
                        if (HBAIsDeletePendingList.Count != 0) {
                            NotifyMessage(EventHistoryLevel.Information,
                                string.Format(Resources.TraceDeletePending, Resources.HBA, CreateHBADeletePendingMsg()));
                        }
                        if (DiskVolumeIsDeletePendingList.Count != 0) {
                            NotifyMessage(EventHistoryLevel.Information,
                                string.Format(Resources.TraceDeletePending, Resources.DiskVolume, CreateDiskVolumeDeletePendingMsg()));
                        }

                        // 削除対象リストHBAに登録されている各HBAにたいして
                        //   全てのiSM管理Controllerに対して
                        //     HBAに紐付くボリュームを取得し
                        //     DiskArrayごとに整理する
                        foreach (Parts hba in hbaInfo.Keys)
                        {
                            // HBAの配下にあるコントローラを取得する
                            IEnumerable<DiskController> dcList = dcDao.Enumerate(hba);

                            // A controller is skipped when its array cannot be read or its Type
                            // differs from the iSM resource string.
                            foreach (DiskController dc in dcList)
                            {
                                DiskArray da2 = daDao.Read(dc);
                                if (da2 != null && Resources.iSM == da2.Type)
                                {
                                    // Returns the key already in daInfo that matches da2, or null
                                    // when this array has not been seen yet.
                                    DiskArray curDa = GetDiskArrayInfo(da2, daInfo);
                                    if (curDa != null)
                                    {
                                        // すでにdaInfoにDiskArrayが存在する場合、該当のDiskArrayの下にあるDiskControllerを取得する
                                        DiskController curDc = GetDiskControllerInfo(dc, daInfo[curDa]);
                                        if (curDc != null)
                                        {
                                            // すでにdaInfoにDiskControllerが存在する場合は、ボリュームをdaInfoに追加して次へ
                                            foreach (diskVolumeInfo diskVolume in hbaInfo[hba])
                                            {
                                                // A volume already in this controller's list is not
                                                // added again. A new volume is added only when the
                                                // array read for it has the same ElementId as curDa,
                                                // so volumes on other arrays are filtered out.
                                                if (!IsDiskVoulumeByName(daInfo[curDa][curDc], diskVolume))
                                                {
                                                    DiskArray node = daDao.Read(diskVolume.diskVolume);
                                                    if (curDa.ElementId.Equals(node.ElementId))
                                                    {
                                                        daInfo[curDa][curDc].Add(diskVolume);
                                                    }
                                                }
                                            }
                                            continue;
                                        }
                                        else
                                        {
                                            // daInfoにdcが存在しない場合
                                            // ボリュームを取得してからdaInfoに登録する
                                            List<diskVolumeInfo> diskVolumeList = GetDiskVolumes(hbaInfo[hba], curDa, tran);
                                            // A controller entry is created only when
                                            // GetDiskVolumes finds volumes, so no list in daInfo
                                            // is ever empty and each nLd array below has at least
                                            // one row.
                                            if (diskVolumeList.Count != 0)
                                            {
                                                daInfo[curDa].Add(dc, diskVolumeList);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // iSMであるDiskControllerのボリュームを取得する
                                        List<diskVolumeInfo> diskVolumeList = GetDiskVolumes(hbaInfo[hba], da2, tran);
                                        // Both map levels are created together, and only when
                                        // volumes exist, so an array never sits in daInfo without
                                        // a controller.
                                        if (diskVolumeList.Count > 0)
                                        {
                                            daInfo.Add(da2, new Dictionary<DiskController, List<diskVolumeInfo>>());
                                            daInfo[da2].Add(dc, diskVolumeList);
                                        }
                                    }
                                }
                            }
                        }

                        // 削除対象のDiskArrayごとにAPIのロックを獲得してから処理する
                        foreach (DiskArray da in deleteTargetDa)
                        {
                            // Arrays in the delete target list that collected no volumes are
                            // skipped: they get no lock and no API call.
                            DiskArray curDa = GetDiskArrayInfo(da, daInfo);
                            if (curDa != null)
                            {
                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                                    string.Format(Resources.TraceDiskArrayIsProcessing, da.Name));
                                // The array's Number must parse as an int subsystem id; otherwise
                                // int.Parse throws before any lock is taken.
                                Wrapper.DiskArray diskArray = ZenvoNor.Provider.CaltetixStorage.Wrapper.DiskArray.FromSubsystemId(int.Parse(curDa.Number));
                                // 管理サーバーの通信状態を更新
                                CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Normal);
                                
                                // Retries taking the API lock. Each ismException is checked,
                                // logged and followed by a StorageWaitTime sleep. A success breaks
                                // out with i below the count: with StorageRetryCount 3 and three
                                // failures, i ends at 3. With a count of 0 the loop never runs and
                                // i equals 0.
                                string ismLock = null;
                                int i = 0;
                                for (; i < Settings.Default.StorageRetryCount; i++)
                                {
                                    try
                                    {
                                        // DiskArrayのAPIロックを獲得する
                                        ismLock = diskArray.GetApiInfo();
                                    }
                                    catch (ismException Ex)
                                    {
                                        CaltetixStorageProviderBase.IsmErrorCodeCheck(this.Manager, Ex.IsmErrorCode);
                                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                            string.Format(error.GetMessage(Ex.IsmErrorCode), Ex.IsmErrorCode, Ex.IsmApi, Ex.Resource));

                                        System.Threading.Thread.Sleep(Settings.Default.StorageWaitTime);
                                        continue;
                                    }
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                                            string.Format(Resources.TraceISMLockGet, ismLock));
                                    break;
                                }
                                // Equality means no attempt got the lock. The method logs,
                                // notifies and throws before the try below, so ReleaseApiInfo is
                                // not called for a lock that was never taken.
                                if (i == Settings.Default.StorageRetryCount)
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                            string.Format(Resources.ErroriSMOperationFailed, Resources.IsNotConnectedIB));
                                    NotifyMessage(EventHistoryLevel.Information, string.Format(Resources.ErroriSMOperationFailed,
                                    Resources.IsNotConnectedIB));
                                    throw new OperationException(string.Format(Resources.ErroriSMOperationFailed,
                                        Resources.IsNotConnectedIB));
                                }

                                // Once the API lock is held, this finally releases it even when a
                                // controller's DelLD retries run out and throw.
                                try
                                {
                                    CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Normal);

                                    // DiskArrayに含まれるDiskControllerの排他ロックを行う
                                    foreach (DiskController curDc in daInfo[curDa].Keys)
                                    {
                                        // 排他ロック後は必ず処理を打ち切らずに最後まで処理・排他ロック解除すること
                                        bool apilock = false;
                                        try
                                        {
                                            // apilock records whether Enter took the adddel
                                            // monitor, so the finally exits it only in that case.
                                            // The monitor is taken again for each controller, not
                                            // once per array.
                                            Monitor.Enter(CaltetixStorageProviderMutex.adddel, ref apilock);
                                            LDSet nLDSet = diskArray.GetLDSet(curDc.Number);
                                            // The result is added before DelLD runs, so
                                            // controllers whose deletion failed or hit NOENTRY are
                                            // still polled in the confirmation phase.
                                            RemoveControlResult removeCotrolResult = new RemoveControlResult(curDa, curDc);
                                            result.Add(removeCotrolResult);

                                            int diskVolumes = daInfo[curDa][curDc].Count;
                                            // One row per volume: column 0 holds the volume Number
                                            // and column 1 the LUN, in list order. For example,
                                            // volumes 10 with LUN 0 and 11 with LUN 1 give
                                            // {{10,0},{11,1}}.
                                            int[,] nLd = new int[diskVolumes, 2];
                                            // 解除するボリュームの番号とLUNを配列に設定する
                                            diskVolumes = 0;
                                            foreach (diskVolumeInfo diskVolume in daInfo[curDa][curDc])
                                            {
                                                removeCotrolResult.AddDisk(diskVolume.diskVolume);
                                                // diskVolumes was reset to 0 and now serves as the
                                                // row index.
                                                nLd[diskVolumes, 0] = diskVolume.diskVolume.Number;
                                                nLd[diskVolumes, 1] = diskVolume.lun;
                                                diskVolumes++;
                                            }

                                            int j = 0;
                                            // DelLD is retried up to StorageRetryCount times. A
                                            // success sets the connection state to Normal and
                                            // stops. NOENTRY also stops. Any other ismException
                                            // sleeps and retries.
                                            for (; j < Settings.Default.StorageRetryCount; j++)
                                            {
                                                try
                                                {
                                                    nLDSet.DelLD(nLd);
                                                }
                                                catch (ismException Ex)
                                                {
                                                    CaltetixStorageProviderBase.IsmErrorCodeCheck(this.Manager, Ex.IsmErrorCode);
                                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                                        string.Format(Resources.ErroriSMOperationFailed,
                                                        string.Format(error.GetMessage(Ex.IsmErrorCode), Ex.IsmErrorCode, Ex.IsmApi, Ex.Resource)));

                                                    // Stopping on NOENTRY leaves j below the count, so
                                                    // this case is not treated as retry exhaustion.
                                                    if (Ex.IsmErrorCode == (int)iSM_ERR_CODE.iSMSM_NOENTRY)
                                                    {
                                                        CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Normal);
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        System.Threading.Thread.Sleep(Settings.Default.StorageWaitTime);
                                                        continue;
                                                    }
                                                }
                                                CaltetixStorageProviderBase.ManagerStateUpdate(this.Manager, ConnectionStatus.Normal);
                                                break;
                                            }
                                            // Exhaustion throws inside the locked block: the
                                            // finally exits the monitor, the outer finally
                                            // releases the API lock, and the remaining controllers
                                            // and arrays are not processed.
                                            if (j == Settings.Default.StorageRetryCount)
                                            {
                                                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                                    string.Format(Resources.ErroriSMOperationFailed, Resources.ErrorStorageDisconnectionIsRetryOver));
                                                NotifyMessage(EventHistoryLevel.Information, string.Format(Resources.ErroriSMOperationFailed, Resources.ErrorStorageDisconnectionIsRetryOver));
                                                throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, Resources.ErrorStorageDisconnectionIsRetryOver));
                                            }
                                        }
                                        finally
                                        {
                                            if (apilock)
                                                Monitor.Exit(CaltetixStorageProviderMutex.adddel);
                                        }
                                    }
                                }
                                finally
                                {
                                    // Runs once per array, after all of its controllers, whether
                                    // or not they succeeded.
                                    diskArray.ReleaseApiInfo();
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, Resources.TraceISMLockRelease);
                                }
                            }
                        }
                    }
                    catch (ismException ex)
                    {
                        // Handles ismExceptions raised outside the retry loops, such as from
                        // GetLDSet. It checks the code, logs, notifies and rethrows as an
                        // OperationException, so the confirmation phase and the commit are
                        // skipped.
                        CaltetixStorageProviderBase.IsmErrorCodeCheck(this.Manager, ex.IsmErrorCode);
                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                            string.Format(Resources.ErroriSMOperationFailed, string.Format(error.GetMessage(ex.IsmErrorCode),
                            ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                        NotifyMessage(EventHistoryLevel.Information, string.Format(Resources.ErroriSMOperationFailed,
                            string.Format(error.GetMessage(ex.IsmErrorCode), ex.IsmErrorCode, ex.IsmApi, ex.Resource)));
                        throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, string.Format(error.GetMessage(ex.IsmErrorCode),
                            ex.IsmErrorCode, ex.IsmApi)));
                    }

                    // Only one caller at a time can hold the collect monitor; it is held through
                    // polling, the database updates and the commit.
                    bool collectlock = false;
                    try
                    {
                        Monitor.Enter(CaltetixStorageProviderMutex.collect, ref collectlock);

                        bool ret = true;

                        // アクセスコントロール結果回収処理の設定を取得する
                        int retryCount = CaltetixStorageProviderBase.GetNumberFromRegistry("RemoveStorageConfirmRetryCount", 45);
                        int interval = CaltetixStorageProviderBase.GetNumberFromRegistry("RemoveStorageConfirmWaitTime", 4) * 1000;

                        // アクセスコントロール結果回収処理
                        for (int retry = 0; retry < retryCount; retry++) // 指定した回数分の処理を行う
                        {
                            try
                            {
                                // ret is reset on each poll. Results already fully confirmed are
                                // skipped and leave it true.
                                ret = true;
                                foreach (RemoveControlResult diskArrayResult in result)
                                {
                                    // まだ確認できていない物は確認する
                                    if (!diskArrayResult.IsAllDiskConfirmed())
                                    {
                                        Wrapper.DiskArray diskArray = ZenvoNor.Provider.CaltetixStorage.Wrapper.DiskArray.FromSubsystemId(Int32.Parse(diskArrayResult.DA.Number));
                                        LDSet nLDSet = diskArray.GetLDSet(diskArrayResult.DC.Number);
                                        // A removed volume counts as confirmed when its number no
                                        // longer appears among the LD set's LDs. IsConfirmed is
                                        // rewritten on every poll of an unconfirmed result.
                                        LD[] nLDs = nLDSet.GetLDSetLDAll();

                                        // 解除されたボリュームに対して結果をセットする
                                        foreach (AccessControlResult.ConnectedDiskVolume connected in diskArrayResult.LUList)
                                        {
                                            bool diskVolumeRemoveResult = true;
                                            foreach (LD nLD in nLDs)
                                            {
                                                if (nLD.LdNum == connected.Volume.Number)
                                                {
                                                    diskVolumeRemoveResult = false;
                                                    break;
                                                }
                                            }
                                            connected.IsConfirmed = diskVolumeRemoveResult;
                                        }
                                        // Combines the results across controllers, so one
                                        // unconfirmed controller keeps polling going.
                                        ret &= diskArrayResult.IsAllDiskConfirmed();
                                    }
                                }
                                if (ret == true) break;
                            }
                            catch (ismException Ex)
                            {
                                // 一時的に情報が取得できない場合
                                ret = false;
                                // Error codes -4 and -36 count as temporary: ret stays false and
                                // polling continues. Any other code is checked, logged and thrown,
                                // skipping the commit.
                                if (Ex.IsmErrorCode != -4
                                    && Ex.IsmErrorCode != -36)
                                {
                                    // 規定外のエラー
                                    CaltetixStorageProviderBase.IsmErrorCodeCheck(this.Manager, Ex.IsmErrorCode);
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                            string.Format(error.GetMessage(Ex.IsmErrorCode), Ex.IsmErrorCode, Ex.IsmApi, Ex.Resource));
                                    throw new OperationException(string.Format(Resources.ErroriSMOperationFailed,
                                            string.Format(error.GetMessage(Ex.IsmErrorCode), Ex.IsmErrorCode, Ex.IsmApi, Ex.Resource)));
                                }
                            }
                            // 終了待機
                            if ((retry + 1) >= retryCount) break;
                            // The sleep is skipped after the last attempt, so a final unconfirmed
                            // poll goes straight to the reconciliation below.
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, "The result has not been confirmed yet.");
                            Thread.Sleep(interval);
                        }

                        // 解除を行ったボリュームなのか確認し、
                        // 以下の条件を満たす場合に、解除情報を削除する
                        // ・解除が確認できた
                        // ・解除したボリュームとの関係がまだ残っている
                        foreach (RemoveControlResult diskArrayResult in result)
                        {
                            foreach (AccessControlResult.ConnectedDiskVolume connected in diskArrayResult.LUList)
                            {
                                // An unconfirmed volume is only logged; its database relation to
                                // the controller is kept.
                                if (!connected.IsConfirmed) // 解除できていない場合
                                {
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                                            "Could not be confirmed the disconnect DiskVolume(" + connected.Volume.Name + ") in DiskController(" + diskArrayResult.DC.Name + ")");
                                }
                                else if (CaltetixStorageProviderBase.IsDiskVolumeRelation(connected.Volume, diskArrayResult.DC, tran))
                                {
                                    // 切断情報の削除
                                    DiskVolumeCollection disconnectedVolumes = new DiskVolumeCollection();
                                    // Disconnects just this one volume from this controller in the
                                    // database, and only after IsDiskVolumeRelation showed the
                                    // relation still exists.
                                    disconnectedVolumes.Add(connected.Volume);
                                    dvDao.Disconnect(diskArrayResult.DC, disconnectedVolumes);
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                                           string.Format(Resources.TraceDisconnectedDiskVolume, connected.Volume.Name, diskArrayResult.DC.Name));
                                }
                                else
                                {
                                    // The volume was confirmed as removed but has no remaining
                                    // relation, so there is nothing to delete.
                                    CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                                            string.Format(Resources.TraceAlreadyDisconnectedDiskVolume, connected.Volume.Name, diskArrayResult.DC.Name));
                                }
                            }
                        }
                        // The commit happens even after a confirmation timeout, so confirmed
                        // volumes are disconnected while unconfirmed ones keep their relation.
                        tran.Commit();

                        // ret holds the last poll's outcome. When retryCount is 0 or less the loop
                        // never runs and ret stays true, so no warning is raised.
                        if (!ret) // 解除応答確認タイムアウト
                        {
                            CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARNING, Resources.WarningConfirmTimeoutAccessControl);
                            NotifyMessage(EventHistoryLevel.Information, Resources.WarningConfirmTimeoutAccessControl);
                        }
                    }
                    finally
                    {
                        // The monitor is exited only when Enter took it.
                        if (collectlock)
                            Monitor.Exit(CaltetixStorageProviderMutex.collect);
                    }
                }
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRemoveStorage, Resources.End));
            }
            catch (Exception ex)
            {
                // The converted exception is what callers see instead of the original one.
                throw ParseException(this.Name, ex);
            }
        }

        private enum iSM_ERR_CODE
        {
            /// <summary>
            /// NOENTRY is the code compared against IsmErrorCode in the DelLD retry, where it ends
            /// the retry without a failure.
            /// </summary>
            iSMSM_NOENTRY = -6,
            iSMSM_CFG_RUNNING = -9,
            iSMSM_SVR_ETC_ERR = -14,
            iSMSM_ALREADY = -18,
            iSMSM_EXIST = -31,
            iSMSM_NOTREADY = -3,
            iSMSM_SVR_NOTREADY = -11,
        }
    }
}
