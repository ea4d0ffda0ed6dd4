/*
 * Builds a list of StorageProfile entries for the disk volumes of one disk array that are both
 * reported by the array over WBEM and recorded in the CMDB. Inside one CMDB transaction the worker
 * reads the array record, checks the manager connection, switches the client to the array's
 * namespace and fetches the array's computer system instance. Array volumes are matched by Name
 * against CMDB volumes keyed by their LUNName parameter, and only matches are converted, with
 * size, thin consumption, identifiers, pool type and tag filled in. IOPS data may be added at the
 * end, and callers read the result through DiskVolumeInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using DiskArray = ZenvoNor.Model.DiskArray;
using DiskVolume = ZenvoNor.Model.DiskVolume;
using Manager = ZenvoNor.Model.Manager;
using StoragePool = ZenvoNor.Model.StoragePool;
using StorageProfile = ZenvoNor.Model.StorageProfile;
using ZenvoNor.WBEM.Storage;
using ZenvoNor.WBEM;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// GetDiskVolume 操作。
    /// </summary>
    public class GetDiskVolume : SmisOperationBase, IGetDiskVolume
    {
        private DiskArray diskArrayModel;
        /// <summary>
        /// Starts empty in the constructor and is only appended to by Worker.
        /// </summary>
        private List<StorageProfile> diskVolumeList;
        /// <summary>
        /// プロファイルパラメータオプションリスト
        ///   Key : 項目名
        ///   Value : 値
        /// </summary>
        private Dictionary<string, object> optionList;

        /// <summary>
        /// ディスクアレイ情報。
        /// </summary>
        public DiskArray DiskArrayModel { get { return diskArrayModel; } }

        /// <summary>
        /// ディスクボリューム情報。
        /// </summary>
        public List<StorageProfile> DiskVolumeInfo { get { return diskVolumeList; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="manager">振る舞いを指示した Managerオブジェクト。</param>
        /// <param name="diskArray">対象ディスクアレイ</param>
        /// <param name="options">プロファイルパラメータオプションリスト</param>
        public GetDiskVolume(Manager manager, DiskArray diskArray, Dictionary<string, object> options)
            : base(manager, false)
        {
            diskArrayModel = diskArray;
            diskVolumeList = new List<StorageProfile>();
            // May be null; Worker checks for null before looking up the IOPS key.
            optionList = options;
        }

        /// <summary>
        /// GetDiskVolume動作本体。
        /// </summary>
        protected override void Worker()
        {
            try
            {
                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceGetDiskVolume, Resources.Start)
                );

                using (Transaction t = Cmdb.Default.GetTransaction())
                {
                    ZenvoNor.ConfigurationManagement.Dao.Manager managerDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();
                    ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
                    ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolumeDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
                    ZenvoNor.ConfigurationManagement.Dao.StoragePool storagePoolDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.StoragePool>();
                    // Set before the enumeration below, whose records are read for their LUNName
                    // extended parameter.
                    diskVolumeDB.ExtendedParameterFlag = true; // 拡張情報を含める

                    // Macthからストレージ装置を特定する
                    DiskArray diskArrayData = diskArrayDB.Read(diskArrayModel.Identifier);
                    // A missing array record is logged and thrown as OperationException, which the
                    // outer catch passes through ParseException.
                    if (null == diskArrayData)
                    {
                        SmisProviderLog.DebugLog(
                                      Name
                                    , DLevel.Error
                                    , Resources.ErrorNotExistDiskArray
                                );
                        //指定されたディスクアレイは存在しません
                        throw new OperationException(Resources.ErrorNotExistDiskArray);
                    }

                    // 接続確立
                    WbemStorageClient conn = null;
                    try
                    {
                        conn = ConnectionCheck(base.Manager, base.Manager.ExtendedParameters["Namespace"]);
                    }
                    catch (Exception)
                    {
                        // On a failed check the Manager is still written back and the transaction
                        // committed before the exception is rethrown; on success the same update
                        // follows and is committed with the rest at the end.
                        managerDB.Update(base.Manager);
                        t.Commit();
                        throw;
                    }
                    managerDB.Update(base.Manager);

                    // The manager's namespace is used only for the connection check; all later
                    // queries use the array's own namespace.
                    conn.CIMNameSpace = conn.DefaultNameSpace = diskArrayData.ExtendedParameters["Namespace"];
                    conn.Initialize(Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisClientConfFld));

                    // ストレージ装置情報の取得
                    ComputerSystemObj computerSystem =
                       SMISObjectBase.GetInstance<ComputerSystemObj>(conn, diskArrayData.ExtendedParameters["RawInstanceName"]);

                    Dictionary<string, DiskVolume> diskVolumeDict = new Dictionary<string, DiskVolume>();
                    // CMDB存在ディスクボリューム情報取得
                    foreach (DiskVolume ldbRecord in diskVolumeDB.EnumerateWithTag(diskArrayData))
                    {
                        // The indexer overwrites, so two CMDB records with the same LUNName leave
                        // only the last one.
                        diskVolumeDict[ldbRecord.ExtendedParameters["LUNName"]] = ldbRecord;
                    }

                    // ディスクボリュームを1つづつ読み込む
                    foreach (StorageVolumeObj volumeInfo in computerSystem.EnumerateStorageVolume())
                    {
                        // Volumes that exist on the array but have no CMDB record are skipped and
                        // never appear in the result.
                        if (diskVolumeDict.ContainsKey(volumeInfo.Name))
                        {
                            // Bytes are divided into whole megabytes with truncation: 2,097,152
                            // blocks of 512 bytes give 1,073,741,824 bytes, which is 1024 MB;
                            // Convert.ToInt32 throws OverflowException when the result exceeds
                            // int.MaxValue.
                            UInt64 volSize = volumeInfo.ConsumableBlocks * volumeInfo.BlockSize / (1024 * 1024);

                            StorageProfile volData = new StorageProfile();

                            volData.Name = volumeInfo.ElementName;
                            volData.Size = Convert.ToInt32(volSize);
                            // Is it a Thin Provisioning.
                            volData.ConsumedSize = 0;
                            if (volumeInfo.ThinlyProvisioned)
                            {
                                // Only the first pool allocation is used because of the break; if
                                // none is returned ConsumedSize stays 0, and 536,870,912 bytes
                                // consumed gives 512.
                                var allocVols = volumeInfo.EnumerateAllocatedFromStoragePool();
                                foreach (AllocatedFromStoragePoolObj allocVol in allocVols)
                                {
                                    // MB 単位で表示する。
                                    volData.ConsumedSize = Convert.ToInt64(allocVol.SpaceConsumed / (1024 * 1024));
                                    break;
                                }
                                volData.DiskType = DiskType.ThinProvision;
                            }
                            else
                            {
                                volData.DiskType = DiskType.Normal;
                            }
                            volData.UniqueId = volumeInfo.OtherIdentifyingInfo.ToLower();
                            // int.Parse throws FormatException when DeviceID is not a decimal
                            // number, and the outer catch passes that through ParseException.
                            volData.Number = int.Parse(volumeInfo.DeviceID);
                            // The pool comes from the matched CMDB volume's StoragePoolId; a
                            // missing pool record gives PoolType 0.
                            StoragePool spData = storagePoolDB.Read(diskVolumeDict[volumeInfo.Name].StoragePoolId);
                            volData.PoolType = null == spData ? 0 : spData.Type;

                            volData.ExtendedParameters.Add("FORMAT_INFO", "-"); // 未サポート

                            // ボリュームに付与されているタグを設定する
                            volData.Tag = diskVolumeDict[volumeInfo.Name].Tag;

                            diskVolumeList.Add(volData);
                        }
                    }

                    ManufacturerId m = StorageUtility.GetManufacturer(diskArrayData.Manufacturer);
                    // IOPS data is added only when it is requested, the array uses the IOPS
                    // capability and the manufacturer is CALTETIX. Here the manufacturer comes from
                    // the database record, while the capability flag comes from the passed model.
                    if (optionList != null && optionList.ContainsKey("IOPS")
                        && (diskArrayData.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS && m == ManufacturerId.CALTETIX)
                    {
                        // This call receives the caller's diskArrayModel rather than the database
                        // record, and the result list by ref.
                        StorageUtility.SetIOPSVolumeData(t, diskArrayModel, ref diskVolumeList,
                            (lvl, msg, ex) => SmisProviderLog.DebugLog(Name, lvl, msg, ex));
                    }
                    // If anything above throws, this commit is skipped and the using block
                    // disposes the transaction.
                    t.Commit();
                }

                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceGetDiskVolume, Resources.End)
                );
            }
            catch (System.Threading.ThreadAbortException)
            {
                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceOperationCanceled, Name)
                );

                // A thread abort is logged as a cancellation and passed to
                // OperationCompleted(true) instead of going through ParseException.
                OperationCompleted(true);
            }
            catch (System.Exception ex)
            {
                // Throw parsed exception.
                throw ParseException(Name, ex);
            }
        }
    }
}
