/*
 * Builds a map from each storage pool on one disk array to the CMDB-known disk volumes inside that
 * pool. It uses the same steps as the volume query: within one CMDB transaction it reads the array
 * record, checks the manager connection, switches the client to the array's namespace and fetches
 * the computer system instance. Every pool the array reports gets an entry with capacity, thin or
 * thick type, and a tag and identifier when a CMDB pool with the same PoolId exists. Each pool's
 * volumes are kept only when their Name matches a CMDB volume's LUNName. IOPS data may be added
 * last, and callers read the map through StoragePoolInfo.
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
    /// GetStoragePool 操作。
    /// </summary>
    public class GetStoragePool : SmisOperationBase, IGetStoragePool
    {
        private DiskArray diskArrayModel;
        /// <summary>
        /// Keyed by the StorageProfile instance built for each pool; Worker adds to the list
        /// through that same instance.
        /// </summary>
        private Dictionary<StorageProfile, List<DiskVolume>> storagePoolList;
        /// <summary>
        /// プロファイルパラメータオプションリスト
        ///   Key : 項目名
        ///   Value : 値
        /// </summary>
        private Dictionary<string, object>optionList;

        /// <summary>
        /// ディスクアレイ情報。
        /// </summary>
        public DiskArray DiskArrayModel { get { return diskArrayModel; } }

        /// <summary>
        /// ディスクボリューム情報。
        /// </summary>
        public Dictionary<StorageProfile, List<DiskVolume>> StoragePoolInfo { get { return storagePoolList; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="manager">振る舞いを指示した Manager オブジェクト。</param>
        /// <param name="diskArray">対象ディスクアレイ</param>
        /// <param name="options">プロファイルパラメータオプションリスト</param>
        public GetStoragePool(Manager manager, DiskArray diskArray, Dictionary<string, object> options)
            : base(manager, false)
        {
            diskArrayModel = diskArray;
            storagePoolList = new Dictionary<StorageProfile, List<DiskVolume>>();
            // May be null; Worker checks for null before looking up the IOPS key.
            optionList = options;
        }

        /// <summary>
        /// GetStoragePool動作本体。
        /// </summary>
        protected override void Worker()
        {
            try
            {
                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceGetStoragePool, Resources.Start)
                );

                using (Transaction t = Cmdb.Default.GetTransaction())
                {
                    ZenvoNor.ConfigurationManagement.Dao.Manager managerDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();
                    ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
                    ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolumeDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
                    ZenvoNor.ConfigurationManagement.Dao.StoragePool storagePoolDB = t.GetDao<ZenvoNor.ConfigurationManagement.Dao.StoragePool>();
                    // Set before the volume enumeration below, whose records are read for their
                    // LUNName extended parameter.
                    diskVolumeDB.ExtendedParameterFlag = true; // 拡張情報を含める

                    // Matchからストレージ装置を特定する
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
                        // committed before rethrowing; on success the update is committed with the
                        // rest at the end.
                        managerDB.Update(base.Manager);
                        t.Commit();
                        throw;
                    }
                    managerDB.Update(base.Manager);

                    // Later queries use the array's own namespace, not the manager's namespace
                    // used for the check.
                    conn.CIMNameSpace = conn.DefaultNameSpace = diskArrayData.ExtendedParameters["Namespace"];
                    conn.Initialize(Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisClientConfFld));

                    // ストレージ装置情報の取得
                    ComputerSystemObj computerSystem =
                       SMISObjectBase.GetInstance<ComputerSystemObj>(conn, diskArrayData.ExtendedParameters["RawInstanceName"]);

                    // CMDB存在ストレージプール情報取得
                    List<StoragePool> spList = new List<StoragePool>(storagePoolDB.EnumerateWithTag(diskArrayData));
                    Dictionary<string, DiskVolume> diskVolumeDict = new Dictionary<string, DiskVolume>();
                    // CMDB存在ディスクボリューム情報取得
                    foreach (DiskVolume ldbRecord in diskVolumeDB.EnumerateWithTag(diskArrayData))
                    {
                        // The indexer overwrites, so duplicate LUNName values keep only the last
                        // CMDB record.
                        diskVolumeDict[ldbRecord.ExtendedParameters["LUNName"]] = ldbRecord;
                    }

                    // ストレージプールを1つづつ読み込む
                    foreach (StoragePoolObj poolInfo in computerSystem.EnumerateStoragePool())
                    {
                        StorageProfile poolData = new StorageProfile();

                        poolData.PoolId = poolInfo.PoolID;
                        poolData.Name = poolInfo.ElementName;

                        UInt64 totalCapacity = 0, usedCapacity = 0, physicalCapacity = 0, consumedSize = 0;
                        // GetPoolCapacity fills all four figures; the checked conversions below
                        // throw OverflowException if a value does not fit, for Size and Usage when
                        // it is above int.MaxValue.
                        SmisUtility.GetPoolCapacity(poolInfo, out totalCapacity, out usedCapacity, out physicalCapacity, out consumedSize);
                        poolData.Size = Convert.ToInt32(totalCapacity);
                        poolData.Usage = Convert.ToInt32(usedCapacity);
                        poolData.PhysicalSize = Convert.ToInt64(physicalCapacity);
                        poolData.ConsumedSize = Convert.ToInt64(consumedSize);
                        
                        // Thin Provisioning か
                        poolData.PoolType = SmisUtility.IsThinPool(poolInfo) ? StoragePoolType.Thin : StoragePoolType.Thick;

                        // プールに付与されているタグを設定する
                        poolData.Tag = "";
                        // Linear search by PoolId where the first match wins; a pool with no CMDB
                        // record keeps an empty tag and gets no StoragePoolIdentifier parameter.
                        foreach (StoragePool ldbRecord in spList)
                        {
                            if (poolData.PoolId == ldbRecord.PoolId)
                            {
                                poolData.Tag = ldbRecord.Tag;
                                poolData.ExtendedParameters["StoragePoolIdentifier"] = ldbRecord.Identifier.ToString();
                                break;
                            }
                        }

                        // プール内のディスクボリュームを決定する
                        storagePoolList.Add(poolData, new List<DiskVolume>());
                        // A pool is listed even when none of its volumes are in the CMDB; its list
                        // then stays empty.
                        foreach (StorageVolumeObj volumeInfo in poolInfo.EnumerateStorageVolume())
                        {
                            if (diskVolumeDict.ContainsKey(volumeInfo.Name))
                            {
                                // Only Name, Number and Tag are filled for each volume; int.Parse
                                // throws FormatException if DeviceID is not a decimal number.
                                DiskVolume volData = new DiskVolume();
                                volData.Name = volumeInfo.ElementName;
                                volData.Number = int.Parse(volumeInfo.DeviceID);
                                volData.Tag = diskVolumeDict[volumeInfo.Name].Tag;
                                storagePoolList[poolData].Add(volData);
                            }
                        }
                    }

                    // Unlike the volume query, both the manufacturer and the capability flag here
                    // come from the caller's diskArrayModel, not from the database record.
                    ManufacturerId m = StorageUtility.GetManufacturer(diskArrayModel.Manufacturer);
                    if (optionList != null && optionList.ContainsKey("IOPS")
                        && (diskArrayModel.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS && m == ManufacturerId.CALTETIX)
                    {
                        // The pool map is passed by ref to be given IOPS data after all pools have
                        // been collected.
                        StorageUtility.SetIOPSPoolData(t, diskArrayModel, ref storagePoolList,
                            (lvl, message, ex) => SmisProviderLog.DebugLog(Name, lvl, message, ex));
                    }
                    // If anything above throws, this commit is skipped and the using block
                    // disposes the transaction.
                    t.Commit();
                }

                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceGetStoragePool, Resources.End)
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
