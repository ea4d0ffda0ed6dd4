/*
 * Attaches NetApp volumes named in a machine profile's storage profiles to that machine over NFS,
 * and records the result in the CMDB. Worker takes the provider-wide operation lock and opens one
 * CMDB transaction. For each storage profile it checks the name, disk array and volume, then adds
 * an export policy entry on the ONTAP system for the profile's remote host. After that it creates
 * or links the disk controller, the volume connection, a NIC adapter link and the partition paths.
 * A profile that fails a check is logged and skipped without failing the operation, and all CMDB
 * changes are committed together at the end.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using System;
using System.Collections.Generic;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// 拡張ストレージ割当を行うクラス.
    /// </summary>
    public class AddStorage : NetAppOperationBase, IAddStorage
    {
        /// <summary>
        /// サーバのプロファイル.
        /// </summary>
        private MachineProfile machineProfile;

        /// <summary>
        /// サーバのプロファイルを取得する.
        /// </summary>
        public MachineProfile MachineProfile
        {
            get { return this.machineProfile; }
        }

        /// <summary>
        /// AddStorageするクラス.
        /// </summary>
        /// <param name="manager">ストレージマネージャ</param>
        /// <param name="machineProfile">サーバのプロファイル</param>
        public AddStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            // Stored as given and read only by Worker, so a null profile fails only when the
            // operation runs, through the outer catch.
            this.machineProfile = machineProfile;
        }

        /// <summary>
        /// AddStorage操作の実行処理.
        /// </summary>
        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceAddStorage, Resources.Start));
                // Locking the static NetAppProvider.OpeLockObj serializes this operation with any
                // other operation that locks the same object, such as BindDiskVolume, so their
                // CMDB reads and storage changes do not interleave.
                lock (NetAppProvider.OpeLockObj)
                {
                    NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, String.Format(">>>> Get the lock, and began '{0}'.", this.Name));
                    // Every DAO below comes from this one transaction. Nothing reaches the CMDB
                    // unless Commit at the end runs, so an exception that leaves this block also
                    // discards the changes already made for earlier profiles.
                    using (Transaction tran = Cmdb.Default.GetTransaction())
                    {
                        Dao.DiskArray daoDiskArray = tran.GetDao<Dao.DiskArray>();
                        Dao.DiskController daoDiskController = tran.GetDao<Dao.DiskController>();
                        Dao.DiskVolume daoDiskVolume = tran.GetDao<Dao.DiskVolume>();
                        Dao.DiskPartition daoDiskPartition = tran.GetDao<Dao.DiskPartition>();

                        // Each profile is handled on its own: a failed check logs and continues
                        // with the next profile instead of throwing.
                        foreach (StorageProfile storageProfile in machineProfile.StorageProfiles)
                        {
                            //入力チェック
                            if (String.IsNullOrEmpty(storageProfile.Name))
                            {
                                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, Resources.ErrorNameNotSpecified);
                                continue;
                            }

                            //、ディスク装置の存在チェック
                            Model.DiskArray diskArray = daoDiskArray.Read(storageProfile.TargetGuid);
                            // A disk array that exists but whose Type differs from the NetApp
                            // value is treated like a missing one.
                            if (diskArray == null || diskArray.Type != Resources.NetAppStorage)
                            {
                                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, Resources.ErrorNotExistDiskArray);
                                continue;
                            }

                            //、ボリュームの存在チェック
                            List<Model.DiskVolume> volumeList = new List<Model.DiskVolume>(daoDiskVolume.Enumerate(diskArray));
                            // Volume names are matched with ==, so this match is exact and
                            // case-sensitive, unlike the controller name matches below.
                            Model.DiskVolume diskVolume = volumeList.Find(delegate(Model.DiskVolume vol)
                            {
                                return vol.Name == storageProfile.Name;
                            });

                            if (diskVolume == null)
                            {
                                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.ErrorNotExistDiskVolume, storageProfile.Name));
                                continue;
                            }

                            //、ディスクボリュームの削除処理中
                            if ((diskVolume.ManagedSubStatus & ManagedSubStatus.DELETEPENDING) == ManagedSubStatus.DELETEPENDING)
                            {
                                // The mask test looks only at the DELETEPENDING bit, so a volume
                                // with other sub-status bits set alongside it is still skipped
                                // here.
                                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceDeletePendingDiskVolume, diskVolume.Name));
                                continue;
                            }

                            // These flags decide which CMDB records are written after the export
                            // succeeds. isCreateController means no controller named after
                            // RemoteHostName exists on the array yet. isConnectedController means
                            // that controller is already connected to this volume.
                            // isAttachedAdapter means the machine already has an adapter-type
                            // controller with the same name on the same array. A new controller
                            // leaves the other two false, so it is always connected and an adapter
                            // link is attempted.
                            bool isCreateController = false;
                            bool isConnectedController = false;
                            bool isAttachedAdapter = false;

                            // Get Machine
                            Dao.Machine daoMachine = tran.GetDao<Dao.Machine>();
                            // The machine is looked up for each profile from the TargetID extended
                            // parameter. A value that is not a valid Guid string makes the Guid
                            // constructor throw FormatException, which escapes to the outer catch
                            // and ends the whole operation without a commit.
                            Machine machine = daoMachine.Read(new Guid(machineProfile.ComputerSystemProfile.ExtendedParameters["TargetID"]));

                            // コントローラ取得(管理対象DiskArrayに接続されているController全て)
                            List<DiskController> diskControllers = new List<DiskController>(daoDiskController.Enumerate(diskArray));
                            // Controller names are compared case-insensitively with the current
                            // culture, so a RemoteHostName of "HostA" matches an existing
                            // controller "hosta".
                            DiskController diskController = diskControllers.Find(delegate(DiskController nfs) { return nfs.Name.Equals(storageProfile.RemoteHostName, StringComparison.CurrentCultureIgnoreCase); });
                            if (diskController == null)
                            {
                                isCreateController = true;
                                //リモートホスト名のディスクコントローラがまだない場合は、新規作成
                                diskController = new Model.DiskController();
                                // The new controller exists only in memory here; it is written to
                                // the CMDB later, and only if the NFS server lookup succeeds.
                                diskController.DiskArrayId = diskArray.ElementId;
                                diskController.Name = storageProfile.RemoteHostName;
                            }
                            else
                            {
                                // ディスクボリュームに接続されているディスクコントローラを取得(DiskVolumeに接続されている物だけなので、高速)
                                List<DiskController> diskControllers2 = new List<DiskController>(daoDiskController.Enumerate(diskVolume));
                                // This search covers only controllers already connected to the
                                // volume, while the search above covered every controller on the
                                // array.
                                DiskController diskController2 = diskControllers2.Find(delegate(DiskController nfs) { return nfs.Name.Equals(storageProfile.RemoteHostName, StringComparison.CurrentCultureIgnoreCase); });
                                if (diskController2 != null)
                                {
                                    isConnectedController = true;
                                    NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceAlreadyConnectedDiskVolume, diskVolume.Name, diskController.Name));
                                }

                                // サーバに接続されている全DiskControllerの中に、一致するものがすでに存在するかチェック
                                foreach (DiskController ctl in daoDiskController.Enumerate(machine, PartsType.ADAPTER))
                                {
                                    // A match needs both the name and the DiskArrayId, so a
                                    // controller with the same name on another disk array does not
                                    // count as attached.
                                    if (ctl.Name.Equals(diskController.Name, StringComparison.CurrentCultureIgnoreCase) &&
                                        ctl.DiskArrayId == diskController.DiskArrayId)
                                    {
                                        isAttachedAdapter = true;
                                        break;
                                    }
                                }
                            }

                            ONTAP onTapObj = NetAppUtility.DiskArrayToONTAP(diskArray);

                            //対象ストレージにエクスポートポリシー用エントリ追加(IPアドレスは対象ホスト)
                            try
                            {
                                // The export entry is added on the storage before any CMDB write
                                // for this profile. If it throws, the exception goes to
                                // ParseException and the profile is skipped, leaving the CMDB
                                // unchanged for it.
                                Nfs.AddEntry(onTapObj, diskVolume.Name, diskController.Name);
                            }
                            catch (Exception e)
                            {
                                ParseException(NetAppUtility.GetMethodName(), e);
                                continue;
                            }
                            //NFSサーバ情報取得
                            ExportData.Nfs nfsServer = ExportData.Nfs.GetByHostName(onTapObj, diskController.Name);
                            // When no NFS server is found for the host name, nothing is recorded
                            // in the CMDB for this profile, even though the export entry was
                            // already added.
                            if (nfsServer != null)
                            {
                                //管理対象情報登録
                                if (isCreateController)
                                {
                                    // The controller is created before Connect so that the
                                    // connection refers to a stored record.
                                    daoDiskController.Create(diskController);
                                }

                                if (!isConnectedController)
                                {
                                    daoDiskVolume.Connect(diskController, diskVolume);
                                    NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceConnectedDiskVolume, diskVolume.Name, diskController.Name));
                                }

                                // NICが存在しない場合はAdapterとの関連を作成
                                if (!isAttachedAdapter)
                                {
                                    Dao.Parts partsDao = tran.GetDao<Dao.Parts>();
                                    List<Model.Parts> Nics = new List<Model.Parts>(partsDao.Enumerate(machine, PartsType.ADAPTER));
                                    // A NIC with an empty Location never matches, so an empty
                                    // storageProfile.Location cannot link an arbitrary adapter.
                                    // When no NIC matches, the controller gets no adapter link.
                                    Model.Parts Detectedparts = Nics.Find(delegate(Model.Parts nic)
                                    { 
                                        return (!String.IsNullOrEmpty(nic.Location)) && (nic.Location == storageProfile.Location); 
                                    });

                                    if (Detectedparts != null)
                                    {
                                        partsDao.Connect(diskController, new Model.Parts[] { Detectedparts });
                                    }
                                }

                                foreach (DiskPartition partition in daoDiskPartition.Enumerate(diskVolume))
                                {
                                    // Only the first partition of the volume is updated. Its mount
                                    // point comes from PathName and its device file path from
                                    // ActualPathName, both from the export entry keyed by the
                                    // volume name.
                                    partition.MountPoint = nfsServer.ExportPathVolume[diskVolume.Name].PathName;
						             partition.DeviceFilePath = nfsServer.ExportPathVolume[diskVolume.Name].ActualPathName;
                                    daoDiskPartition.Update(partition);
                                    //1つの場合がほとんど、複数あっても代表する一つを使用。
                                    break;
                                }

                            }                            
                        }

                        //TIPS: トランザクションをコミットする（これを実行しない限りはDBには反映されない）
                        tran.Commit();
                    }
                }
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceAddStorage, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Cancellation by thread abort is reported as a canceled completion with no
                // exception instead of going through ParseException.
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                this.OperationCompleted(true, null);
            }
            catch (System.Exception e)
            {
                // Any other failure that reaches here, such as one raised outside the per-profile
                // checks, is converted by ParseException and rethrown to the caller.
                throw this.ParseException(this.Name, e);
            }
        }
    }
}
