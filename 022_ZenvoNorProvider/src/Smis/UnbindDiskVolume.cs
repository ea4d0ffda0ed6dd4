/*
 * Deletes a named disk volume on a storage array through SMI-S and then brings the configuration
 * database in line with the array. Worker checks the profile name, takes the operation lock that
 * the provider shares with its other storage operations, and opens a CMDB transaction. Inside it,
 * the code connects through the manager, finds the volume from its CMDB record or by scanning the
 * array's pools, and asks the storage configuration service to return it to its pool, waiting on
 * the array job when one is started. It then deletes the CMDB volume, refreshes the owning pool's
 * sizes and type, updates IOPS data for QoS-capable EMC arrays, and commits once at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.Storage;
using ZenvoNor.WBEM;
using IOperation = ZenvoNor.IOperation;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;
using WbemStorageClient = ZenvoNor.WBEM.Storage.WbemStorageClient;
using SystemProvisioning;


namespace ZenvoNor.Provider.Smis {

    /// <summary>
    /// Unbind operation created by SmisProvider.UnbindDiskVolume. The storage profile supplies the
    /// array GUID, the volume name and the pool id.
    /// </summary>
    public class UnbindDiskVolume : SmisOperationBase, IUnbindDiskVolume {

        #region Private Variables

        /// <summary>
        /// Name must be non-empty (ValidateParameter), TargetGuid selects the disk array in the
        /// CMDB, and PoolId is only used in a warning log.
        /// </summary>
        private StorageProfile storageProfile;

        #endregion

        #region Public Properties

        public StorageProfile StorageProfile { get { return storageProfile; } }

        #endregion

        #region Constructors and Destructors Methods

        public UnbindDiskVolume(Manager manager, StorageProfile storageProfile) : base(manager, true) {
            this.storageProfile = storageProfile;
            // The time budget for the whole operation, including the wait for the array job, comes
            // from the environment setting for volume deletion.
            Timeout = EnvironmentData.DeleteStorageVolumeTimeout;
        }

        #endregion

        #region OperationBase members

        protected override void Worker() {
            try {
                SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceUnbindDiskVolume, Resources.Start));

                ValidateParameter();

                // The same OpeLockObj is handed by SmisProvider to ModifyDiskArray and the SetIOPS
                // operations, so those storage changes run one at a time in this process.
                lock (SmisProvider.OpeLockObj) {
                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(">>>> Get the lock, and began '{0}'.", Name));

                    using (Transaction transaction = Cmdb.Default.GetTransaction()) {
                        // Gets each DAO.
                        ZenvoNor.ConfigurationManagement.Dao.Manager managerDao =
                            transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();
                        ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDao =
                            transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
                        ZenvoNor.ConfigurationManagement.Dao.StoragePool pollDao =
                            transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.StoragePool>();
                        ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolumeDao =
                            transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
                        // Specify GetStoragePoolInfo when reading StoragePool.
                        pollDao.ExtendedParameterFlag = true;
                        // Specify GetDiskVolumeInfo when reading DiskVolume.
                        diskVolumeDao.ExtendedParameterFlag = true;

                        // Gets the disk array.
                        DiskArray diskArray = diskArrayDao.Read(storageProfile.TargetGuid);
                        // A missing array aborts the operation before any connection is attempted.
                        if (diskArray == null) {
                            SmisProviderLog.DebugLog(Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }

                        // Create WbemStorageClient.
                        WbemStorageClient client = null;
                        // If the connection check throws, the manager is still updated and
                        // committed before rethrowing, so whatever ConnectionCheck set on Manager
                        // is kept even though the rest of the operation is abandoned.
                        try {
                            client = ConnectionCheck(Manager, Manager.ExtendedParameters["Namespace"]);
                        } catch (Exception) {
                            managerDao.Update(Manager);
                            transaction.Commit();
                            throw;
                        }
                        // On success the manager update stays pending until the final Commit.
                        managerDao.Update(Manager);

                        // The client switches from the manager's namespace to the array's
                        // namespace before the config directory is loaded.
                        client.CIMNameSpace = client.DefaultNameSpace = diskArray.ExtendedParameters["Namespace"];
                        client.Initialize(System.IO.Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisClientConfFld));


                        // RawInstanceName stored in the CMDB is the CIM instance path used to
                        // reach the array's computer system.
                        ComputerSystemObj computerSystem = ComputerSystemObj.GetInstance(client, diskArray.ExtendedParameters["RawInstanceName"]);

                        StorageConfigurationServiceObj storageConfigurationService = null;

                        // Only the first storage configuration service is used; the loop breaks
                        // after one item.
                        foreach (StorageConfigurationServiceObj item in computerSystem.EnumerateStorageConfigurationService()) {
                            storageConfigurationService = item;
                            break;
                        }

                        // No service means the array cannot delete volumes, reported as
                        // NotSupportedException rather than OperationException.
                        if (storageConfigurationService == null) {
                            SmisProviderLog.DebugLog(Name, DLevel.ERROR,
                               string.Format(Resources.ErrorNotExistService, "Storage Configuration Service", computerSystem.Name));
                            throw new NotSupportedException(
                               string.Format(Resources.ErrorNotExistService, "Storage Configuration Service", computerSystem.Name));
                        }

                        // Gets the target diskVolume of the object.

                        List<DiskVolume> diskVolumeList = new List<DiskVolume>(diskVolumeDao.Enumerate(diskArray));
                        // List.Find returns the first CMDB volume whose name matches, or null.
                        DiskVolume targetDiskVolume = diskVolumeList.Find(vol => vol.Name == storageProfile.Name);

                        StoragePool storagePool = null;
                        StorageVolumeObj storageVolumeObj = null;

                        // With no CMDB record, every pool on the array is scanned for a volume
                        // whose ElementName equals the profile name. The first hit stops the scan
                        // and maps the CIM pool to the CMDB pool by PoolId, which can leave
                        // storagePool null. If no pool has the volume, both stay null and nothing
                        // is deleted on the array.
                        if (targetDiskVolume == null) {
                            List<StoragePool> storagePoolList = new List<StoragePool>(pollDao.Enumerate(diskArray));
                            List<StoragePoolObj> storagePools = new List<StoragePoolObj>(computerSystem.EnumerateStoragePool());
                            foreach (StoragePoolObj concretePool in storagePools) {
                                List<StorageVolumeObj> storageVolumeList = new List<StorageVolumeObj>(concretePool.EnumerateStorageVolume());
                                storageVolumeObj = storageVolumeList.Find(volume => volume.ElementName == storageProfile.Name);
                                if (storageVolumeObj != null) {
                                    storagePool = storagePoolList.Find(pool => pool.PoolId == concretePool.PoolID);
                                    break;
                                }
                            }
                        } else {
                            // With a CMDB record, the pool comes from its StoragePoolId and the
                            // CIM volume from its stored instance path.
                            storagePool = pollDao.Read(targetDiskVolume.StoragePoolId);
                            storageVolumeObj = StorageVolumeObj.GetInstance(client, targetDiskVolume.ExtendedParameters["RawInstanceName"]);
                        }

                        // When it exists on Storage.
                        if (storageVolumeObj != null) {
                            // ReturnToStoragePool is the SMI-S call that deletes the volume and
                            // returns its capacity to the pool. Only the job-started return value
                            // gets special handling; any other value falls through to the CMDB
                            // updates.
                            CIM result = storageConfigurationService.ReturnToStoragePool(storageVolumeObj.InstanceName);
                            if (result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == SMISObjectBase.CIM_RETURN_JOBSTART) {
                                // The watcher polls the job until JobState.Completed or until
                                // TimeLeft runs out, then calls workerResume.
                                OperationSuspend(new InvokeStatusWatcher(Manager, client, result, JobState.Completed, TimeLeft), workerResume);
                                // On cancel or failure the method returns before Commit, so the
                                // manager update and the later deletions are not committed by this
                                // path.
                                if (Canceled || Exception != null) {
                                    return;
                                }
                            }
                        }

                        // The CMDB record is deleted even when the volume was not found on the
                        // array.
                        if (targetDiskVolume != null) {
                            diskVolumeDao.Delete(targetDiskVolume);
                            SmisProviderLog.DebugLog(Name, DLevel.INFO, string.Format(Resources.TraceDiskVolumeUnbound, targetDiskVolume.Name, targetDiskVolume.Number));
                        }
                        // storagePool is null when the volume was found only by the pool scan and
                        // the CMDB has no pool with that PoolId.
                        if (storagePool == null) {
                            SmisProviderLog.DebugLog(Name, DLevel.WARNING, string.Format("StoragePool is not exist in CMDB [{0}][{1}].", diskArray.Name, storageProfile.PoolId));
                        } else {
                            StoragePoolObj storagePoolObj = StoragePoolObj.GetInstance(client, storagePool.ExtendedParameters["RawInstanceName"]);
                            if (storagePoolObj == null) {
                                SmisProviderLog.DebugLog(Name, DLevel.WARNING, string.Format("StoragePool is not exist in Storage [{0}][{1}].", diskArray.Name, storagePool.PoolId));
                            } else {
                                // Update StoragePool
                                ulong totalManagedSpaceSize = 0;
                                ulong remainingManagedSpaceSize=0;
                                ulong consumableSpaceSize=0;
                                ulong allocatedSpaceSize=0;
                                // Capacities are read fresh from the array after the deletion, so
                                // the pool reflects the freed space.
                                SmisUtility.GetPoolCapacity(storagePoolObj, out totalManagedSpaceSize, out remainingManagedSpaceSize, out consumableSpaceSize, out allocatedSpaceSize);
                                SmisProviderLog.DebugLog(Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] size[{2} -> {3}].", diskArray.Name, storagePoolObj.PoolID, storagePool.Size, totalManagedSpaceSize));
                                SmisProviderLog.DebugLog(Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] usage[{2} -> {3}].", diskArray.Name, storagePoolObj.PoolID, storagePool.Usage, remainingManagedSpaceSize));
                                SmisProviderLog.DebugLog(Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] physicalSize[{2} -> {3}].", diskArray.Name, storagePoolObj.PoolID, storagePool.PhysicalSize, consumableSpaceSize));
                                SmisProviderLog.DebugLog(Name, DLevel.INFO,
                                    string.Format("Update StoragePool [{0}][{1}] consumedSize[{2} -> {3}].", diskArray.Name, storagePoolObj.PoolID, storagePool.ConsumedSize, allocatedSpaceSize));
                                storagePool.Name = storagePoolObj.ElementName;
                                // Convert.ToInt64 throws OverflowException for values above
                                // long.MaxValue, which ends in the outer catch and ParseException.
                                storagePool.Size = Convert.ToInt64(totalManagedSpaceSize);
                                storagePool.Usage = Convert.ToInt64(remainingManagedSpaceSize);
                                storagePool.PhysicalSize = Convert.ToInt64(consumableSpaceSize);
                                storagePool.ConsumedSize = Convert.ToInt64(allocatedSpaceSize);
                                // The StoragPoolType is modified by the value returned from Array.
                                storagePool.Type = (SmisUtility.IsThinPool(storagePoolObj)) ? StoragePoolType.THIN : StoragePoolType.NORMAL;
                                pollDao.Update(storagePool);
                            }

                            // Get ManufacturerId.
                            ManufacturerId manufacturerid = StorageUtility.GetManufacturer(diskArray.Manufacturer);
                            // Perform the setting of IOPS Control information only when it is CX and the flag is on.
                            if (((diskArray.UsesCapability & StorageCapability.QosControl) == StorageCapability.QosControl)
                                && manufacturerid == ManufacturerId.EMC) {
                                // This runs whenever the CMDB pool exists, even if the array pool
                                // was not found. It passes the pool's Identifier and Guid.Empty.
                                StorageUtility.UpdateIOPS(transaction, diskArray, storagePool.Identifier, Guid.Empty,
                                        (lvl, message, e) => { SmisProviderLog.DebugLog(Name, lvl, message, e); });
                            }
                        }

                        // One commit covers the manager update, the volume deletion, the pool
                        // refresh and the IOPS update.
                        transaction.Commit();
                    }
                }
                SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceUnbindDiskVolume, Resources.End));
            } catch (ThreadAbortException) {
                // ThreadAbortException is treated as cancellation: the operation is reported as
                // canceled with no exception instead of being rethrown.
                SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            } catch (Exception e) {
                // Every other failure, including OperationException and NotSupportedException
                // thrown above, is converted by ParseException and rethrown.
                throw ParseException(Name, e);
            }
        }

        #endregion

        #region Private methods

        private void ValidateParameter() {
            // Only the name is checked here; a bad TargetGuid is caught later when the array
            // lookup returns null.
            if (String.IsNullOrEmpty(storageProfile.Name)) {
                SmisProviderLog.DebugLog(Name, DLevel.ERROR, Resources.ErrorNameNotSpecified);
                throw new OperationException(Resources.ErrorNameNotSpecified);
            }
        }

        /// <summary>
        /// The worker resume.
        /// </summary>
        /// <param name="canceled">
        /// true if it is canceled.
        /// </param>
        /// <param name="exception">
        /// The exception.
        /// </param>
        private void workerResume(bool canceled, Exception exception) {
            if (exception != null) {
                // A timeout gets an extra warning before the exception itself is logged at error
                // level.
                if (exception is TimeoutException) {
                    SmisProviderLog.DebugLog(Name, DLevel.WARNING, Resources.ErrorConfirmTimeout);
                }

                SmisProviderLog.DebugLog(Name, DLevel.ERROR, exception);
            }

            // Reports the final outcome of the suspended job wait to the base operation, whether
            // canceled, failed or completed.
            OperationCompleted(canceled, exception);

            SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceCancelState, canceled));
        }

        #endregion
    }
}
