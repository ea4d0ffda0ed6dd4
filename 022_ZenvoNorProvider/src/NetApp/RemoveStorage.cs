/*
 * Two operations detach and delete NetApp NFS storage. Each runs its Worker under the shared
 * NetAppProvider.OpeLockObj lock and inside one CMDB transaction that is committed after all
 * steps. RemoveStorage walks the machine profile's storage profiles and finds each named volume on
 * a NetApp disk array. It then works out which of the volume's NFS controllers belong to the
 * target machine, removes each such NFS export on the ONTAP server, disconnects the volume in the
 * CMDB and deletes controllers left with no volumes. UnbindDiskVolume deletes the named volume on
 * the ONTAP server, refreshes the CMDB pool usage from the aggregate and then deletes the volume
 * record.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.ExceptionUtility;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// Remove storage operation.<br/>
    /// Remove storage(NetApp)in the host.
    /// </summary>
    public class RemoveStorage : NetAppOperationBase, IRemoveStorage
    {
        /// <summary>
        /// Set once by the constructor; Worker reads its StorageProfiles and the "TargetID" entry
        /// of ComputerSystemProfile.ExtendedParameters.
        /// </summary>
        private MachineProfile machineProfile;

        /// <summary>
        /// Machine profile
        /// </summary>
        public MachineProfile MachineProfile
        {
            get { return machineProfile; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Manager information</param>
        /// <param name="machineProfile">Machine profile</param>
        public RemoveStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            // Stored without a null check; Worker dereferences it directly.
            this.machineProfile = machineProfile;
        }

        /// <summary>
        /// Worker process
        /// </summary>
        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceRemoveStorage, Resources.Start));

                // Serializes this removal with other operations that lock the same object; the
                // transaction is opened inside the lock, so all CMDB reads and writes happen while
                // it is held.
                lock (NetAppProvider.OpeLockObj)
                {
                    NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, String.Format(">>>> Get the lock, and began '{0}'.", Name));
                    // Commit is reached only if no exception escapes the profile loop, so a
                    // failure anywhere below leaves the transaction uncommitted.
                    using (Transaction transaction = Cmdb.Default.GetTransaction())
                    {
                        Dao.DiskArray diskArrayDao = transaction.GetDao<Dao.DiskArray>();
                        Dao.DiskController controllerDao = transaction.GetDao<Dao.DiskController>();
                        Dao.DiskVolume diskVolumeDao = transaction.GetDao<Dao.DiskVolume>();
                        // Each profile is handled on its own; a missing name, array, volume or
                        // controller skips that profile with continue instead of failing the whole
                        // operation.
                        foreach (StorageProfile profile in machineProfile.StorageProfiles)
                        {
                            if (string.IsNullOrEmpty(profile.Name))
                            {
                                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, Resources.ErrorNameNotSpecified);
                                continue;
                            }

                            DiskArray diskArray = diskArrayDao.Read(profile.TargetGuid);
                            // Arrays whose Type is not the NetApp storage type are skipped as if
                            // they did not exist.
                            if ((diskArray == null) || (diskArray.Type != Resources.NetAppStorage))
                            {
                                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, Resources.ErrorNotExistDiskArray);
                                continue;
                            }

                            // The first volume on the array whose Name equals the profile name
                            // with a case-sensitive comparison is used.
                            List<DiskVolume> volumes = new List<DiskVolume>(diskVolumeDao.Enumerate(diskArray));
                            DiskVolume targetVolume = volumes.Find(delegate(DiskVolume vol) { return vol.Name == profile.Name; });
                            if (targetVolume == null)
                            {
                                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION,
                                    string.Format(Resources.ErrorNotExistDiskVolume, profile.Name));
                                continue;
                            }

                            // TargetID must be a Guid string, because the Guid constructor throws
                            // on any other format; that exception reaches the outer catch.
                            Machine machine = transaction.GetDao<Dao.Machine>().Read(new Guid(
                                machineProfile.ComputerSystemProfile.ExtendedParameters["TargetID"]));

                            // controllers holds every controller connected to the volume; targets
                            // collects the subset that belongs to this machine.
                            List<DiskController> controllers = new List<DiskController>(controllerDao.Enumerate(targetVolume));
                            List<DiskController> targets = new List<DiskController>();

                            // RemoteHostNameでNFSサーバを特定する
                            if (string.IsNullOrEmpty(profile.RemoteHostName))
                            {
                                // NFS接続しているＢＭＣからサーバーを特定する
                                List<DiskController> nfss = new List<DiskController>(controllerDao.Enumerate(machine, PartsType.NFS));
                                // Intersects the machine's NFS controllers with the volume's
                                // controllers by Identifier; for example, if the machine has NFS
                                // controllers A and B and the volume is connected to B and C,
                                // targets ends up as [B].
                                foreach (DiskController ctlr in nfss)
                                {
                                    DiskController resolvCtrl = controllers.Find(delegate(DiskController nfs) { return nfs.Identifier == ctlr.Identifier; });
                                    if (null != resolvCtrl)
                                    {
                                        targets.Add(resolvCtrl);
                                    }
                                }
                            }
                            else
                            {
                                // RemoteHostNameからサーバーを特定する
                                DiskController resolvCtrl = controllers.Find(delegate(DiskController nfs) 
                                    { return nfs.Name.Equals(profile.RemoteHostName, StringComparison.CurrentCultureIgnoreCase); });
                                
                                if (null != resolvCtrl)
                                {
                                    targets.Add(resolvCtrl);        
                                }
                            }

                            // No matching controller means the volume is not exported to this
                            // machine, which is logged as already disconnected rather than treated
                            // as an error.
                            if (targets.Count == 0)
                            {
                                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION,
                                    string.Format(Resources.TraceAlreadyDisconnectedDiskVolume, targetVolume.Name, machine.Name));
                                continue;
                            }

                            Dao.Parts modelParts = transaction.GetDao<Dao.Parts>(); 
                            
                            // For each target, the export is removed on the ONTAP server before
                            // the CMDB is changed. If that removal throws, ParseException handles
                            // the error and the controller is skipped, so its CMDB connection
                            // stays in place.
                            foreach (DiskController ctrl in targets)
                            {
                                try
                                {
                                    // ONTAPサーバからNFS共有を削除
                                    Nfs.RemoveEntry(NetAppUtility.DiskArrayToONTAP(diskArray), targetVolume.Name, ctrl.Name);
                                }
                                catch (Exception e)
                                {
                                    ParseException(Name, e);
                                    continue;
                                }

                                // Becomes true when the controller still has at least one volume
                                // after the disconnect; only while it stays false is the
                                // controller record deleted.
                                bool deleteController = false;
 
                                diskVolumeDao.Disconnect(ctrl, new DiskVolumeCollection { targetVolume });
                                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceDisconnectedDiskVolume, targetVolume.Name, ctrl.Name));
    
                                // NFSサーバに接続されたボリュームが無い場合、対象レコードを削除する
                                foreach (DiskVolume vol in diskVolumeDao.Enumerate(ctrl))
                                {
                                    // Only the existence of a remaining volume matters, so the
                                    // loop stops at the first one.
                                    deleteController = true;
                                    break;
                                }
    
                                if (!deleteController)
                                {
                                    // The controller's parts are copied into a list and
                                    // disconnected from it before the controller record itself is
                                    // deleted.
                                    List<Parts> backup = new List<Parts>(modelParts.Enumerate(ctrl));
                                    modelParts.Disconnect(ctrl, backup);
                                    controllerDao.Delete(ctrl);
                                }
                            }
                        }
                        // One commit covers the changes made for every profile; skipped profiles
                        // add nothing to it.
                        transaction.Commit();
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceRemoveStorage, Resources.End));
            }
            catch (ThreadAbortException)
            {
                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceOperationCanceled, Name));
                // Cancellation is reported through OperationCompleted with true and no exception
                // rather than rethrown through ParseException.
                OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                // Any other failure, including a bad TargetID, is converted by ParseException and
                // thrown to the caller.
                throw ParseException(Name, e);
            }
        }
    }

    /// <summary>
    /// Unbind operation of disk volume.
    /// </summary>
    public class UnbindDiskVolume : NetAppOperationBase, IUnbindDiskVolume
    {
        /// <summary>
        /// TargetGuid selects the disk array and Name selects the volume to delete.
        /// </summary>
        private StorageProfile storageProfile;

        /// <summary>
        /// Storage profile
        /// </summary>
        public StorageProfile StorageProfile
        {
            get { return storageProfile; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Manager information</param>
        /// <param name="storageProfile">Storage profile</param>
        public UnbindDiskVolume(Manager manager, StorageProfile storageProfile)
            : base(manager, false)
        {
            this.storageProfile = storageProfile;
        }

        /// <summary>
        /// Worker process
        /// </summary>
        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceUnbindDiskVolume, Resources.Start));
                // Validation runs before the lock is taken, so a missing name fails without
                // blocking other operations or opening a transaction.
                ValidateParamter();

                lock (NetAppProvider.OpeLockObj)
                {
                    NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, String.Format(">>>> Get the lock, and began '{0}'.", Name));
                    using (Transaction transaction = Cmdb.Default.GetTransaction())
                    {
                        Dao.DiskArray diskArrayDao = transaction.GetDao<Dao.DiskArray>();
                        Dao.DiskVolume diskVolumeDao = transaction.GetDao<Dao.DiskVolume>();

                        // Unlike RemoveStorage, a missing array here is an error and no array type
                        // check is made.
                        DiskArray diskArray = diskArrayDao.Read(storageProfile.TargetGuid);
                        if (diskArray == null)
                        {
                            NetAppProviderLog.DebugLog(Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                        
                        ONTAP server = NetAppUtility.DiskArrayToONTAP(diskArray);
                        // A volume that is already absent on the server is not an error, so the
                        // CMDB cleanup below still runs and a repeated call can clear a stale
                        // record.
                        ModelVolume modelVolume = VolumeReader.GetByName<ModelVolume>(server, storageProfile.Name);
                        
                        if (modelVolume != null)
                        {
                            modelVolume.Delete();
                        }
                        
                        // Only the first record with an exactly matching name is processed,
                        // because the loop breaks after deleting it.
                        List<DiskVolume> volumes = new List<DiskVolume>(diskVolumeDao.Enumerate(diskArray));
                        foreach (DiskVolume volume in volumes)
                        {
                            if (storageProfile.Name == volume.Name)
                            {
                                // Errors while refreshing the pool are logged as warnings and do
                                // not prevent the volume record from being deleted.
                                try
                                {
                                    Dao.StoragePool poolDao = transaction.GetDao<Dao.StoragePool>();
                                    // The pool is found through the volume's Identifier, and its
                                    // PoolId is used as the aggregate UUID on the ONTAP server.
                                    ZenvoNor.Model.StoragePool pool = poolDao.ReadByDiskVolumeId(volume.Identifier);
                                    if (null != pool)
                                    {
                                        Aggregate aggregate = Aggregate.GetByUuid(server, pool.PoolId);
                                        if (aggregate == null)
                                        {
                                            NetAppProviderLog.DebugLog(Name, DLevel.WARN,
                                                string.Format("Aggregate is not exist in iSM [{0}][{1}].", diskArray.Name, pool.PoolId));
                                        }
                                        else
                                        {
                                            NetAppProviderLog.DebugLog(Name, DLevel.DEBUG,
                                                string.Format("Update Aggregate [{0}][{1}] usage[{2} -> {3}].", diskArray.Name, pool.PoolId, pool.Usage, aggregate.Usage));
                                            // The aggregate is read after the server-side volume
                                            // deletion at the top of this method, so the values
                                            // passed here already reflect the space that was
                                            // freed.
                                            NetAppUtility.UpdateAggregate(poolDao, pool, aggregate, diskArray.Identifier);
                                        }
                                    }
                                    else
                                    {
                                        NetAppProviderLog.DebugLog(Name, DLevel.WARN, string.Format("Aggregate is not exist in CMDB [{0}].", diskArray.Name));
                                    }
                                }
                                catch (Exception e)
                                {
                                    NetAppProviderLog.DebugLog(Name, DLevel.WARN, string.Format("Aggregate read failed [{0}].", diskArray.Name), e);
                                }

                                // Runs whether or not the pool refresh succeeded.
                                diskVolumeDao.Delete(volume);
                                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceDiskVolumeUnbound, volume.Name, volume.Number));
                                break;
                            }
                        }
                        // Commits even when no CMDB record matched the name, in which case only
                        // the server-side deletion took effect.
                        transaction.Commit();
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceUnbindDiskVolume, Resources.End));
            }
            catch (ThreadAbortException)
            {
                NetAppProviderLog.DebugLog(Name, DLevel.INFORMATION, string.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }

        /// <summary>
        /// Validation of parameter
        /// </summary>
        private void ValidateParamter()
        {
            // A null or empty name is logged as an error and rejected with an OperationException,
            // which the Worker's catch passes to ParseException.
            if (string.IsNullOrEmpty(storageProfile.Name))
            {
                NetAppProviderLog.DebugLog(Name, DLevel.ERROR, Resources.ErrorNameNotSpecified);
                throw new OperationException(Resources.ErrorNameNotSpecified);
            }
        }
    }
}
