/*
 * Synchronizes the configuration database with the live state of NetApp storage. It takes the
 * first NetApp manager found and walks each of its registered disk arrays, or only a chosen array,
 * and checks each array by serial number. For each array that passes, it reconciles aggregates
 * into storage pools, volumes into disk volumes with partitions and tags, and NFS exports into
 * disk controllers and their volume links. It then links controllers to iSCSI NICs of known
 * machines. Worker holds the provider-wide operation lock throughout and makes every change in one
 * transaction, committed only after all arrays are handled. Pools come before volumes because new
 * volumes take their pool and tag from the name-to-pool map, and volumes come before controllers
 * because exports are matched against the refreshed volume list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using Microsoft.Win32;
using PvmLogWrapper;
using DataONTAP.Netapp;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// Collectの実装
    /// </summary>  
    public class CollectStorage : NetAppOperationBase, ICollectStorage
    {
        /// <summary>
        /// 収集する対象ディスクアレイ
        /// <para>nullの場合は全てのディスクアレイを対象とする</para>
        /// </summary>
        private DiskArray targetDiskArray;

        /// <summary>
        /// コンストラクタ
        /// 全てのディスクアレイを対象としてインスタンスを生成
        /// </summary>
        public CollectStorage()
            : base(null, true)
        {
            // A null target makes Worker enumerate every disk array of the first NetApp manager.
            // After the commit, it also selects the manager-wide warning message instead of the
            // per-array one.
            this.targetDiskArray = null;
        }

        /// <summary>
        /// コンストラクタ
        /// 指定されたディスクアレイを対象としてインスタンスを生成
        /// </summary>
        /// <param name="da">収集するディスクアレイを指定する</param>
        public CollectStorage(DiskArray da)
            : base(null, false)
        {
            // Worker uses the given array object as it is and does not re-read it from the
            // database first, so its SerialNumber is what the live serial is compared against.
            // Passing null here behaves the same as the parameterless constructor.
            this.targetDiskArray = da;
        }

        /// <summary>
        /// WorkerThreadで行われる処理
        /// </summary>
        protected override void Worker()
        {
            // The outer try only shapes how failures leave the worker. A thread abort is logged
            // and OperationCompleted(true) is called, while any other exception goes through
            // ParseException and the result is thrown to the caller.
            try{
            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format(Resources.TraceCollectStorage, Resources.Start));

            // Holding NetAppProvider.OpeLockObj serializes this collection with any other code
            // that locks the same object. The lock is released on every exit from the block,
            // including the early return and thrown exceptions.
            lock (NetAppProvider.OpeLockObj)
            {
            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format(">>>> Get the lock, and began '{0}'.", this.Name));
            
            // Only the first NetApp manager yielded by the enumeration is used. This read runs in
            // its own short transaction, separate from the one that makes the updates.
            Manager manager = null;
            using (Transaction t = Cmdb.Default.GetTransaction())
            {
                Dao.Manager dao = t.GetDao<Dao.Manager>();
                foreach (Manager m in dao.Enumerate(ManagerType.NetApp))
                {
                    manager = m;
                    break;
                }
            }

            // Without a NetApp manager there is nothing to collect. The end trace is written here
            // because this return skips the one at the bottom of the try.
            if (manager == null)
            {
                NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format(Resources.TraceCollectStorage, Resources.End));
                return;
            }

            // Every create, update, delete, connect and disconnect for all arrays goes through
            // this transaction and its DAOs and is committed together. An exception rethrown from
            // the per-array handler leaves this block before Commit is reached.
            using (Transaction t = Cmdb.Default.GetTransaction())
            {
                Dao.DiskArray da = t.GetDao<Dao.DiskArray>();
                Dao.DiskController dc = t.GetDao<Dao.DiskController>();
                Dao.DiskVolume dv = t.GetDao<Dao.DiskVolume>();
                Dao.DiskPartition dp = t.GetDao<Dao.DiskPartition>();
                Dao.StoragePool dsp = t.GetDao<Dao.StoragePool>();
                Dao.Tag dtag = t.GetDao<Dao.Tag>();
                
                // The working list holds either every array registered under the manager or just
                // the constructor's target.
                List<DiskArray> diskArrays = new List<DiskArray>();
                if (this.targetDiskArray == null)
                {
                    diskArrays.AddRange(da.Enumerate(manager));
                }
                else
                {
                    diskArrays.Add(this.targetDiskArray);
                }

                foreach (DiskArray diskArray in diskArrays)
                {
                    // Each array has its own try, so errors the catch at the end treats as
                    // recoverable skip only this array and the loop moves on to the next one.
                    try
                    {
                        // Every live read below for this array goes through this ONTAP client.
                        ONTAP client = NetAppUtility.DiskArrayToONTAP(diskArray);

                        //DiskArrayのIPアドレスを取得
                        try
                        {
                            // The IP address and host name are optional. A failure here, including
                            // a missing key in the returned dictionary, is logged and passed to
                            // ParseException, whose result is discarded, and collection continues
                            // with the previous extended parameters.
                            Dictionary<string, string> hostlist = NetAppUtility.CreateIPandHostList(client);
                            diskArray.ExtendedParameters["NasServerIpAddress"] = hostlist["NasServerIpAddress"];
                            diskArray.ExtendedParameters["NasServerHostName"] = hostlist["NasServerHostName"];
                        }
                        catch (Exception ex)
                        {
                            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.DETAIL, "CreateIPandHostList failed.");
                            ParseException(this.Name, ex);
                        }

                        // Each array that reaches this point has its manufacturer set to the
                        // NetApp id, written as the enum's integer value in text.
                        diskArray.Manufacturer = ((int)ManufacturerId.NetApp).ToString();

                        // The serial read decides the array status. A failed read gives ERROR, a
                        // different serial gives INVALID, and an equal one gives OK. Each status
                        // is saved at once with da.Update, and the first two skip the rest of this
                        // array's collection.
                        string SerialNumber = "";
                        try
                        {
                            StorageSystem storageSystem = new StorageSystem(client);
                            SerialNumber = storageSystem.SerialNumber;
                        }
                        catch (Exception)
                        {
                            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.INFO, string.Format(Resources.DiaskArrayCommunicateError, diskArray.IpAddress.ToString()));
                            //CMDBに登録されているシリアルを取得するためGetStorageSystemを呼び出す処理が失敗した場合はERRORを設定してcontinue
                            diskArray.OperationalStatus = HardwareStatus.ERROR;
                            da.Update(diskArray);
                            continue;
                        }

                        //取得したシリアルが、Diskarrayのシリアルと一致しない場合はINVALIDを設定してcontinue
                        if (diskArray.SerialNumber != SerialNumber)
                        {
                            // The comparison above is the ordinal, case-sensitive string
                            // inequality, so the stored serial must equal the reported one
                            // exactly.
                            diskArray.OperationalStatus = HardwareStatus.INVALID;
                            da.Update(diskArray);
                            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format(Resources.ErrorInvalidDiskArray, diskArray.IpAddress.ToString(), SerialNumber));
                            continue;
                        }

                        // Only arrays whose reported serial matches are marked OK and reconciled
                        // further.
                        diskArray.OperationalStatus = HardwareStatus.OK;
                        da.Update(diskArray);
                        NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.DETAIL, string.Format("//// Array of collection target. [Name:{0}, SerialNumber:{1}, ManagedStatus:{2}]", diskArray.Name, diskArray.SerialNumber, diskArray.ManagedStatus));

                        // A failed aggregate read leaves newPool null. Pool reconciliation is then
                        // skipped, new volumes get no pool or tag, and existing volumes keep their
                        // current StoragePoolId instead of being cleared.
                        List<Aggregate> newPool = null;
                        try
                        {
                            newPool = Aggregate.Enumerate(client);
                        }
                        catch (Exception ex)
                        {
                            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("StoragePool read failed [{0}].", diskArray.Name), ex);
                        }
                        // The array's existing pools are loaded with their tags attached, because
                        // a pool's tag is later copied onto volumes created in it.
                        List<StoragePool> pools = new List<StoragePool>(dsp.AppendTagToModelList(dsp.Enumerate(diskArray)));
                        // Maps each volume name to the pool record of the aggregate that contains
                        // it. Add throws if the same volume name appears under two aggregates, and
                        // that exception ends this array through the per-array catch.
                        Dictionary<string, StoragePool> StorageVolume = new Dictionary<string, StoragePool>();

                        if (newPool != null)
                        {
                            //ストレージプールインスタンスの作成及びストレージボリュームに対応するストレージプールの紐付け
                            foreach (var item in newPool)
                            {
                                StoragePool oldPool;
                                // A registered pool matches an aggregate when its PoolId equals
                                // the aggregate Uuid, ignoring case. The result is null when no
                                // pool is registered for that aggregate.
                                oldPool = pools.Find((StoragePool pool) =>
                                {
                                    return pool.PoolId.Equals(item.Uuid, StringComparison.CurrentCultureIgnoreCase);
                                });

                                // UpdateAggregate gets the matched pool or null, the live
                                // aggregate and the array identifier. Its return value replaces
                                // oldPool, so the name map stores whatever record it returns, also
                                // when no match was found.
                                oldPool = NetAppUtility.UpdateAggregate(dsp, oldPool, item, diskArray.Identifier);

                                foreach (var vol in item.ContainVolumeNames)
                                {
                                    StorageVolume.Add(vol, oldPool);
                                }
                            }

                            //アグリゲートの削除(読み込んだアグリゲートに存在しないアグリゲートを削除する)
                            foreach (StoragePool pool in pools)
                            {
                                // Every registered pool whose PoolId matches no aggregate read
                                // from the array is deleted. If the array reports an empty
                                // aggregate list, all of this array's pools are deleted.
                                Aggregate agg = newPool.Find((Aggregate resultAgg) =>
                                {
                                    return resultAgg.Uuid.Equals(pool.PoolId, StringComparison.CurrentCultureIgnoreCase);
                                });

                                if (agg == null)
                                {
                                    dsp.Delete(pool);

                                    NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("StoragePool which does not exist in diskarray is deleted[{0}].", pool.Name));
                                }
                            }

                            pools = new List<StoragePool>(dsp.AppendTagToModelList(dsp.Enumerate(diskArray)));
                        }

                        //ボリュームの生成
                        //更新
                        List<ModelVolume> volumes = VolumeReader.Enumerate<ModelVolume>(client);
                        // The database volumes are loaded once, before the loop, so volumes
                        // created inside the loop are not in this list. volumeTagPair collects
                        // only newly created volumes, each with the tag it received, for tag
                        // spreading near the end.
                        List<DiskVolume> diskVolumes = new List<DiskVolume>(dv.Enumerate(diskArray));
                        Dictionary<DiskVolume, string> volumeTagPair = new Dictionary<DiskVolume, string>();
                        foreach (ModelVolume volume in volumes)
                        {
                            // Live volumes without a name or UUID are neither created nor updated
                            // here. In the delete step below they still count as matches by name
                            // or UUID.
                            if (!String.IsNullOrEmpty(volume.Name) && !String.IsNullOrEmpty(volume.Uuid))
                            {
                                // A record matches when its name is equal (case-sensitive) or its
                                // UUID is equal ignoring case. So a renamed volume with the same
                                // UUID, or a recreated volume with the same name, updates the
                                // existing record instead of adding a new one.
                                DiskVolume diskVol = diskVolumes.Find((DiskVolume vol) => { return (vol.Name == volume.Name || vol.UniqueId.Equals(volume.Uuid, StringComparison.CurrentCultureIgnoreCase)); });

                                //作成
                                if (diskVol == null)
                                {
                                    // New volumes start unmanaged and in storage, typed as normal
                                    // and shared, and belong to this array through its ElementId.
                                    DiskVolume vol = volume.ToModel();
                                    vol.DiskArrayId = diskArray.ElementId;
                                    vol.ManagedStatus = ManagedStatus.Unmanaged;
                                    vol.ManagedSubStatus = ManagedSubStatus.Unmanaged_Instorage;
                                    vol.Type = DiskVolumeType.Normal;
                                    vol.SharedFlag = true;

                                    //親のストレージプールIDを設定
                                    String tag = "";
                                    // For example, if aggregate A contains vol1, a new vol1 gets
                                    // A's pool Identifier and A's tag text. A volume found in no
                                    // aggregate keeps whatever pool id ToModel set and an empty
                                    // tag.
                                    if (newPool != null && StorageVolume.ContainsKey(vol.Name))
                                    {
                                        vol.StoragePoolId = StorageVolume[vol.Name].Identifier;
                                        tag = StorageVolume[vol.Name].Tag;
                                    }

                                    //インスタンスの保存
                                    dv.Create(vol);

                                    //タグは本来Configurationというクラスで設定するものだが、
                                    //ボリュームが後に削除される可能性があるための措置としてここでCMDBに投入する。
                                    //CONPROの同じコードとはなんら関係ないので注意する。
                                    if (!string.IsNullOrEmpty(tag))
                                    {
                                        // The pool's tag text is turned into tag records keyed by
                                        // the new volume's ElementId with element type DiskVolume,
                                        // and each record is created in the same transaction.
                                        IEnumerable<Tag> tags = Tag.CreateFromKeywords(tag, vol.ElementId, ElementType.DiskVolume);
                                        foreach (Tag element in tags)
                                        {
                                            dtag.Create(element);
                                        }
                                    }

                                    // Each new volume gets one empty partition. The NFS step later
                                    // writes the export path into the first partition of an
                                    // exported volume.
                                    DiskPartition partition = new DiskPartition();
                                    partition.DiskVolumeId = vol.ElementId;
                                    dp.Create(partition);

                                    // Recording the new volume with its tag, which may be empty,
                                    // is what passes it to SpreadTagToVmsLun after the controller
                                    // work.
                                    volumeTagPair[vol] = tag;
                                    NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("DiskVolume which does not exist in CMDB is added[{0}].", vol.Name));
                                }
                                //更新
                                else
                                {
                                    if (diskVol.Name != volume.Name)
                                    {
                                        NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("name of the same Uuid[{0}] DiskVolume changed[{1}]->[{2}].", diskVol.UniqueId, diskVol.Name, volume.Name));
                                    }
                                    // This UUID check is case-sensitive while the match above
                                    // ignores case, so a change only in letter case is also logged
                                    // and written back.
                                    if (!diskVol.UniqueId.Equals(volume.Uuid))
                                    {
                                        NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("Uuid of the same name[{0}] DiskVolume changed[{1}]->[{2}].", diskVol.Name, diskVol.UniqueId, volume.Uuid));
                                    }
                                    // Name, UUID, size and usage always take the live values, so
                                    // the record follows renames on the array.
                                    diskVol.Name = volume.Name;
                                    diskVol.UniqueId = volume.Uuid;
                                    diskVol.Size = volume.Size;
                                    diskVol.Usage = volume.Usage;

                                    // The XOR clears exactly the MASK_MANAGE_FAILURE bits, because
                                    // the check guarantees each of them is set. This undoes the
                                    // flag added in the delete step when a Managed_Failure volume
                                    // vanished and has now been seen again.
                                    if ((diskVol.ManagedSubStatus & ManagedSubStatus.MASK_MANAGE_FAILURE)==ManagedSubStatus.MASK_MANAGE_FAILURE)
                                    {
                                        diskVol.ManagedSubStatus ^= ManagedSubStatus.MASK_MANAGE_FAILURE;
                                        NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format(Resources.TraceChangeManagedDiskVolume, diskVol.Name));
                                    }

                                    //親のストレージプールIDを設定
                                    if (newPool != null)
                                    {
                                        // With a successful aggregate read, a volume listed in no
                                        // aggregate has its pool cleared to Guid.Empty. With a
                                        // failed read the pool id is left as it was.
                                        if (StorageVolume.ContainsKey(diskVol.Name))
                                        {
                                            diskVol.StoragePoolId = StorageVolume[diskVol.Name].Identifier;
                                        }
                                        else
                                        {
                                            diskVol.StoragePoolId = Guid.Empty;
                                            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("Parent storagepool is not found [{0}].", diskVol.Name));
                                        }
                                    }
                                    dv.Update(diskVol);
                                }
                            }
                        }

                        //ボリュームの削除(読み込んだボリュームにないボリュームを削除する)
                        diskVolumes = new List<DiskVolume>(dv.Enumerate(diskArray));
                        // The list is re-read, so it includes the volumes just created. Each of
                        // those matches a live volume and is kept.
                        foreach (DiskVolume vol in diskVolumes)
                        {
                            // This uses the same name-or-UUID rule as the update step, checked
                            // against every live volume, including those skipped above for a
                            // missing name or UUID.
                            ModelVolume volume = volumes.Find((ModelVolume vol2) =>
                                                        {
                                                            return vol.Name == vol2.Name || vol.UniqueId.Equals(vol2.Uuid, StringComparison.CurrentCultureIgnoreCase);
                                                        });

                            if (volume == null)
                            {
                                // A vanished volume in Managed_Failure is kept and flagged with
                                // MASK_MANAGE_FAILURE, so a later collection that finds it again
                                // can clear the flag. Any other vanished volume is deleted.
                                if (vol.ManagedStatus == ManagedStatus.Managed_Failure)
                                {
                                    vol.ManagedSubStatus |= ManagedSubStatus.MASK_MANAGE_FAILURE;
                                    dv.Update(vol);
                                }
                                else
                                {
                                    //対応するボリュームがない場合は削除する
                                    dv.Delete(vol);
                                    NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("DiskVolume which does not exist in diskarray is deleted[{0}].", vol.Name));
                                }
                            }
                        }

                        //MapOptionを上位モデルに変換して設定
                        List<Nfs> nfss = Nfs.Enumerate(client);
                        // This name-keyed lookup reflects the volumes after creation and deletion.
                        // Add throws if two records of this array share a name.
                        Dictionary<string, DiskVolume> diskvolumeList = new Dictionary<string, DiskVolume>();
                        foreach (DiskVolume vol in dv.Enumerate(diskArray))
                        {
                            diskvolumeList.Add(vol.Name, vol);
                        }

                        // dcs is loaded before any controller is created, so it lists only
                        // controllers that existed before this pass. The delete step below walks
                        // this list.
                        List<DiskController> dcs = new List<DiskController>(dc.Enumerate(diskArray));
                        foreach (Nfs controller in nfss)
                        {
                            // Each NFS entry maps to a registered controller by name, ignoring
                            // case.
                            DiskController dstDiskController = dcs.Find((DiskController nfs) =>
                            {
                                return nfs.Name.Equals(controller.Name, StringComparison.CurrentCultureIgnoreCase);
                            });

                            //作成
                            if (dstDiskController == null)
                            {
                                //NFSオブジェクトからメモリ上に作成していたDiskControllerオブジェクトを
                                //CMDBに作成するタイミングをここで行う
                                DiskController controllerModel = controller.ToModel();
                                // The new controller belongs to this array through its ElementId
                                // and is created before its links, because Connect refers to it.
                                controllerModel.DiskArrayId = diskArray.ElementId;
                                dc.Create(controllerModel);

                                NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("Controller which does not exist in CMDB is added[{0}].", controller.Name));

                                //ボリュームの紐付け
                                foreach (string exportVolName in controller.ExportPathVolume.Keys)
                                {
                                    if (diskvolumeList.ContainsKey(exportVolName))
                                    {
                                        // Only exports naming a volume already in the database are
                                        // linked. Exports of unknown volumes are skipped without a
                                        // log entry.
                                        dv.Connect(controllerModel, diskvolumeList[exportVolName], -1);
                                        NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("Controller and Volume are connected[{0}-{1}].", controllerModel.Name, diskvolumeList[exportVolName].Name));
                                    }
                                }
                            }
                            //更新
                            else
                            {
                                // The current links are read once, so only exports that are not
                                // yet linked are connected.
                                List<DiskVolume> relationVols = new List<DiskVolume>(dv.Enumerate(dstDiskController));


                                //ボリュームの紐付け
                                foreach (string exportVolName in controller.ExportPathVolume.Keys)
                                {
                                    DiskVolume vol = relationVols.Find((DiskVolume vol2) =>
                                    {
                                        return vol2.Name == exportVolName;
                                    });
                                    if (vol == null && diskvolumeList.ContainsKey(exportVolName))
                                    {
                                        dv.Connect(dstDiskController, diskvolumeList[exportVolName], -1);
                                        NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("Controller and Volume are connected[{0}-{1}].", dstDiskController.Name, diskvolumeList[exportVolName].Name));
                                    }
                                }
                                //DB上の対象機器に紐づく稼動していないボリュームの紐づけ解除
                                foreach (DiskVolume vol in dv.Enumerate(dstDiskController))
                                {

                                    // Links to volumes this controller no longer exports are
                                    // removed, one volume per Disconnect call. This enumeration
                                    // runs after the connects, and the volumes just connected are
                                    // exported, so they stay linked.
                                    if (!controller.ExportPathVolume.ContainsKey(vol.Name))
                                    {
                                        dv.Disconnect(dstDiskController, new DiskVolumeCollection() { vol });
                                        NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("The relation of Controller and Volume is disconnected[{0}-{1}].", dstDiskController.Name, vol.Name));
                                    }
                                }
                            }

                            //１つしかない場合は直前に作成したパーティションに対して金入れるので
                            //ループから抜ける
                            foreach (string exportVolName in controller.ExportPathVolume.Keys)
                            {
                                // For each exported volume in the database, only the first
                                // partition returned gets the export path as its mount point and
                                // the actual path as its device file path. The break stops after
                                // that partition, which matches the single partition made for new
                                // volumes.
                                if (diskvolumeList.ContainsKey(exportVolName))
                                {
                                    IEnumerable<DiskPartition> partitons = dp.Enumerate(diskvolumeList[exportVolName]);
                                    foreach (DiskPartition partition in partitons)
                                    {
                                        partition.MountPoint = controller.ExportPathVolume[exportVolName].PathName;
                                        partition.DeviceFilePath = controller.ExportPathVolume[exportVolName].ActualPathName;
                                        dp.Update(partition);
                                        break;
                                    }
                                }
                            }
                        }

                        //ディスクアレイに存在しないコントローラを削除する
                        foreach (DiskController controller in dcs)
                        {
                            // Controllers that existed before this pass and whose name matches no
                            // NFS entry, ignoring case, are deleted. If the NFS list is empty,
                            // every such controller of this array goes.
                            Nfs nfs = nfss.Find((Nfs nfs2) =>
                            {
                                return nfs2.Name.Equals(controller.Name, StringComparison.CurrentCultureIgnoreCase);
                            });
                            if (nfs == null)
                            {
                                dc.Delete(controller);

                                NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("Controller which does not exist in diskarray is deleted[{0}].", controller.Name));
                            }
                        }

                        //運用対象のVolumeを調べUniqueIDに対応するタグがあったら、VMに引き継がせる
                        foreach (KeyValuePair<DiskVolume, string> pair in volumeTagPair)
                        {
                            // Only volumes created in this pass are handed on, each with its pool
                            // tag. This runs after the volume and controller links exist, inside
                            // the same transaction.
                            StorageUtility.SpreadTagToVmsLun(t, pair.Value, pair.Key);
                        }

                        // SAN
                        Dao.ServerDefinition dao_svrDef = t.GetDao<Dao.ServerDefinition>();
                        // The SAN step links each controller of this array to an iSCSI NIC of a
                        // machine. It treats the controller name either as an IP address of a
                        // running server definition or as a machine host name.
                        Dao.IpAddressDefinition dao_ipAdrs = t.GetDao<Dao.IpAddressDefinition>();
                        Dao.LogicalDiskRelation dao_lunRel = t.GetDao<Dao.LogicalDiskRelation>();
                        Dao.Machine dao_m = t.GetDao<Dao.Machine>();
                        Dao.Parts dao_p = t.GetDao<Dao.Parts>();
                        Dao.DiskControllerRelation dao_cntrlRel = t.GetDao<Dao.DiskControllerRelation>();


                        // This enumeration runs after the controller creates and deletes, so it
                        // includes controllers added in this pass. isSetTcpIp records whether any
                        // server definition or machine claimed the controller.
                        foreach (DiskController controller in dc.Enumerate(diskArray))
                        {
                            bool isSetTcpIp = false;                                /// 運用にIP登録されているか
                            IPAddress ipaddress;

                            // This branch ends in continue, so a controller named by an IP address
                            // never reaches the host name lookup or the unlink step at the end,
                            // even when no server definition uses that address.
                            if (IPAddress.TryParse(controller.Name, out ipaddress))     /// コントローラ名がIPアドレス
                            {
                                // The search stops at the first running server definition holding
                                // the address. The breaks further down leave only the address
                                // loop, and the isSetTcpIp check then leaves the server loop.
                                foreach (ServerDefinition svrDef in dao_svrDef.EnumerateRunning())              /// 登録サーバ定義を順に
                                {
                                    foreach (IpAddressDefinition adrs in dao_ipAdrs.Enumerate(svrDef))      /// 登録するIPアドレスを順に
                                    {
                                        if (adrs.IpAddress.ToString() == controller.Name)                   /// サーバ定義のIPにあるコントローラだったら
                                        {
                                            isSetTcpIp = true;

                                            // If the definition has no machine, an info message is
                                            // logged and the search ends without linking.
                                            Machine machine = dao_m.Read(svrDef);
                                            
                                            if (machine!=null)
                                            {
                                                Parts found_nic = null;
                                                // The NIC is the first iSCSI part whose Location
                                                // text equals the address definition's NicNumber as
                                                // text. For example, NicNumber 2 matches Location
                                                // "2".
                                                foreach (Parts nic in dao_p.Enumerate(machine, PartsType.ISCSI))
                                                {
                                                    if (!string.IsNullOrEmpty(nic.Location))
                                                    {
                                                        if (nic.Location == adrs.NicNumber.ToString())
                                                        {
                                                            found_nic = nic;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (found_nic != null)
                                                {
                                                    bool found_Controller = false;
                                                    // If the machine already has an iSCSI controller
                                                    // with the same name on the same array, nothing is
                                                    // connected. Otherwise this controller is linked to
                                                    // the found NIC.
                                                    foreach (DiskController cntrl in dc.Enumerate(machine, PartsType.ISCSI))
                                                    {
                                                        if (cntrl.Name.Equals(controller.Name, StringComparison.CurrentCultureIgnoreCase) && cntrl.DiskArrayId == controller.DiskArrayId)
                                                        {
                                                            found_Controller = true;
                                                            break;
                                                        }
                                                    }

                                                    if (found_Controller)
                                                    {
                                                        break;
                                                    }
                                                    dao_p.Connect(controller, new PartsCollection() { found_nic });

                                                    NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, String.Format("The machine and Controller corresponding to ServerDefinition under operation are connected[{0}-{1}-{2}].", machine.Name, found_nic.Address, controller.Name));
                                                    break;
                                                }
                                                // Reached only when no iSCSI NIC had a matching
                                                // Location.
                                                NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.INFO, String.Format("NIC with Location which should set up IP specified as ServerDefinition did not exist[{0}].", controller.Name)); 
                                                break;
                                            }
                                            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.INFO, String.Format("The machine connected with ServerDefinition under operation did not exist[{0}]. ", controller.Name));
                                            break;
                                        }
                                    }
                                    if (isSetTcpIp)
                                    {
                                        break;
                                    }
                                }
                                continue;
                            }

                            // Each machine with this host name is handled and marks the controller
                            // as claimed, even if nothing ends up connected.
                            foreach (Machine machine in dao_m.FindByHostName(controller.Name))
                            {
                                isSetTcpIp = true;
                                bool found_Controller = false;
                                // The controller counts as linked when a same-name, same-array
                                // iSCSI controller of the machine already has a part with Location
                                // "1".
                                foreach (DiskController cntrl in dc.Enumerate(machine, PartsType.ISCSI))      /// コントローラ名がサーバ名
                                {
                                    if (cntrl.Name.Equals(controller.Name, StringComparison.CurrentCultureIgnoreCase) && cntrl.DiskArrayId == controller.DiskArrayId)
                                    {
                                        foreach (Parts nic in dao_p.Enumerate(cntrl))
                                        {
                                            if (!string.IsNullOrEmpty(nic.Location) && nic.Location == "1")
                                            {
                                                found_Controller = true;
                                                break;
                                            }
                                        }
                                        if (found_Controller)
                                        {
                                            break;
                                        }
                                    }
                                }
                                
                                if (!found_Controller)
                                {
                                    // Otherwise the machine's first iSCSI NIC with Location "1" is
                                    // connected. A machine with no such NIC is left unlinked.
                                    foreach (Parts nic in dao_p.Enumerate(machine, PartsType.ISCSI))                /// サーバ名でのステートレス名
                                    {
                                        if (!string.IsNullOrEmpty(nic.Location) && nic.Location == "1")
                                        {
                                            dao_p.Connect(controller, new PartsCollection() { nic });

                                            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("The machine and Controller corresponding to ServerDefinition under operation are connected[{0}-{1}-{2}].", machine.Name, nic.Address, controller.Name));
                                            break;
                                        }
                                    }
                                }
                            }
                            // When no machine has the host name, all NIC links of the controller
                            // are removed, one per Disconnect call.
                            if(!isSetTcpIp)
                            {
                                // リソース定義されていないので削除する
                                foreach (Parts nic in dao_p.Enumerate(controller))
                                {
                                    dao_p.Disconnect(controller, new PartsCollection() { nic });

                                    NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format("Since the operation machine corresponding to Controller does not exist, the relation of Controller and NIC is disconnected[{0}-{1}].", controller.Name, nic.Address));
                                }
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        // The exception returned by ParseException decides what happens next. A
                        // CmdbOperationException, or anything other than NotSupportedException,
                        // TimeoutException or OperationException, is rethrown and ends the run
                        // before Commit. Those three are swallowed, and the next array is
                        // collected.
                        Exception ex = ParseException(this.Name, e);
                        if( ex is CmdbOperationException || (!(ex is NotSupportedException) && !(ex is TimeoutException) && !(ex is OperationException)))
                        {
                            throw ex;
                        }
                    }
                }
                // Commit is reached only when every array has been collected or skipped by a
                // recoverable error.
                t.Commit();
            }

            // Any nonzero value of "hbacheckincollect", including the default argument 1, turns on
            // the access warning check, which runs after the commit.
            if (StorageUtility.GetNumberFromRegistry("hbacheckincollect", 1) != 0)
            {
                string unableAccess = "";
                // The warning text covers all NetApp arrays for a full collection, or only the
                // target array otherwise.
                if (this.targetDiskArray == null)
                {
                    unableAccess = StorageUtility.CreateWarningSettingMessage(ManagerType.NetApp);
                }
                else
                {
                    unableAccess = StorageUtility.CreateWarningSettingMessage(this.targetDiskArray);
                }

                // A notification is raised only when the built message is non-empty.
                if (!string.IsNullOrEmpty(unableAccess))
                {
                    NotifyMessage(EventHistoryLevel.Warning, Resources.WarningUnabletoAccessControl, unableAccess);
                }
            }
            }

            // Reached after the lock is released, for every run that found a manager and finished
            // without throwing.
            NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format(Resources.TraceCollectStorage, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // A thread abort while collecting is logged, and OperationCompleted(true) is
                // called without passing the exception through ParseException.
                NetAppProviderLog.DebugLog(this.Name, (DLevel)PvmLogType.TRACE, string.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true);
            }
            catch (Exception e)
            {
                // Every other exception, including those rethrown from the per-array handler,
                // passes through ParseException again before leaving Worker.
                throw ParseException(this.Name, e);
            }
        }
    }
}
