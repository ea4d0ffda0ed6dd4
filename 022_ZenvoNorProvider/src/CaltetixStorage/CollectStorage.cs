/*
 * For each storage manager, copies what the array API reports into the configuration database,
 * using one transaction per manager. Managers are enumerated in a short transaction that closes
 * before the collect lock is taken. The lock then covers all managers, so only one collection runs
 * at a time. For each manager, ConvertedStorage runs and the arrays are read; each array is
 * created or updated and its contents collected, arrays no longer reported are deleted, and the
 * transaction commits before the manager's state is set to Normal. An array API error for any
 * manager ends the whole run, so later managers are not visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using DiskArray = ZenvoNor.Model.DiskArray;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// Reads every disk array the iSM storage manager manages into the configuration database for
    /// each registered iStorage manager: the array, its ports, pools, logical disks and LD sets with
    /// their HBAs and disk volumes; what the arrays no longer hold is deleted (or marked for deletion
    /// when managed).
    /// </summary>
    public class CollectStorage : CaltetixStorageProviderBase, ICollectStorage
    {
        /// <summary>
        /// The base gets a null manager because this work iterates every storage manager itself.
        /// </summary>
        public CollectStorage()
            : base(null, true)
        {
        }

        protected override void Worker()
        {
            try
            {
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceCollectStorage, Resources.Start));
                CaltetixStorageProviderIBError ismError = new CaltetixStorageProviderIBError();
                List<Manager> managers;
                using (Transaction t = Cmdb.Default.GetTransaction())
                {
                    managers = t.GetDao<Dao.Manager>().Enumerate(ManagerType.STORAGE).ToList();
                }

                lock (CaltetixStorageProviderMutex.collect)
                {
                    foreach (Manager manager in managers)
                    {
                        try
                        {
                            ConvertedStorage(manager);
                            Wrapper.DiskArray[] arrays = Wrapper.DiskArray.GetDiskArrayAll();
                            using (Transaction t = Cmdb.Default.GetTransaction())
                            {
                                // The stored arrays for this manager are read once and passed to
                                // CreateDiskArray, which matches each reported array against them.
                                List<DiskArray> diskArrayDBList = t.GetDao<Dao.DiskArray>().Enumerate(manager).ToList();
                                foreach (Wrapper.DiskArray array in arrays)
                                {
                                    CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceDiskArrayIsProcessing, array.Name));
                                    DiskArray diskArray = CreateDiskArray(array, manager, diskArrayDBList, t);
                                    Collect(array, diskArray, t);
                                }
                                // This runs only after every reported array has been handled, and
                                // compares the stored arrays with arrays.
                                DeleteDiskArray(manager, arrays, t);
                                // There is one commit per manager: an exception before this line
                                // leaves the using block and discards this manager's changes.
                                t.Commit();
                            }
                            // This is reached only when the commit succeeded; on an array API
                            // error, IsmErrorCodeCheck gets the error code instead.
                            ManagerStateUpdate(manager, ConnectionStatus.Normal);
                        }
                        catch (ismException ie)
                        {
                            IsmErrorCodeCheck(manager, ie.IsmErrorCode);
                            string message = string.Format(ismError.GetMessage(ie.IsmErrorCode), ie.IsmErrorCode, ie.IsmApi, ie.Resource);
                            CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, message));
                            // Rethrowing leaves the manager loop, and the outer catch hands the
                            // exception to ParseException.
                            throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, message));
                        }
                    }
                }
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceCollectStorage, Resources.End));
            }
            catch (ThreadAbortException)
            {
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));
                // A cancelled run reports completion here instead of going through ParseException.
                OperationCompleted(true);
            }
            catch (Exception ex)
            {
                throw ParseException(Name, ex);
            }
        }

        /// <summary>One array's ports, pools, logical disks and LD sets, as RefreshHardware reads them.</summary>
        private void Collect(Wrapper.DiskArray array, DiskArray diskArray, Transaction t)
        {
            // Ports, pools and volumes are written before the LD sets that connect to them, and
            // the three deletions run only after every create and reconnect.
            Port[] ports = array.GetPortAll();
            List<DevicePort> devicePorts = t.GetDao<Dao.DevicePort>().Enumerate(diskArray).ToList();
            foreach (Port port in ports)
            {
                // devicePorts is passed by ref, so CreateDevicePort may replace the list that
                // later ports are matched against.
                CreateDevicePort(port, diskArray, ref devicePorts, t);
            }

            Dao.StoragePool storagePoolDao = t.GetDao<Dao.StoragePool>();
            CollectStoragePool(Name, storagePoolDao, array, diskArray);
            // The pools are enumerated after CollectStoragePool, so the pools it recorded are
            // included when CreateDiskVolume looks up a volume's pool.
            List<StoragePool> storagePools = storagePoolDao.Enumerate(diskArray).ToList();

            LD[] lds = array.GetLDAll();
            LDExp[] ldExps = array.GetLDExpAll();
            List<DiskVolume> diskVolumes = t.GetDao<Dao.DiskVolume>().Enumerate(diskArray).ToList();
            foreach (LD ld in lds)
            {
                CreateDiskVolume(ld, diskArray, diskVolumes, storagePools, ldExps, t);
            }

            LDSet[] ldSets = array.GetLDSetAll();
            List<DiskController> controllers = t.GetDao<Dao.DiskController>().Enumerate(diskArray).ToList();
            foreach (LDSet ldSet in ldSets)
            {
                DiskController controller = CreateDiskController(ldSet, diskArray, controllers, t);
                // One HBA is created per WWN in the set; DisconnectBetweenDCAndHBA then gets the
                // same ldSet after those HBAs exist.
                foreach (string wwn in ldSet.Wwns)
                {
                    CreateHba(controller, wwn, t);
                }
                DisconnectBetweenDCAndHBA(controller, ldSet, t);
                ReconnectBetweenDCAndDV(diskArray, controller, ldSet, t);
            }

            DeleteDiskController(diskArray, ldSets, t);
            DeletediskVolume(diskArray, lds, t);
            DeleteDevicePort(diskArray, ports, t);
            // This is a bit test: IOPS is collected only when the array's capability flags include
            // the IOPS bit, whatever other bits are set.
            if ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
            {
                StorageUtility.CollectIOPS(t, diskArray, (lvl, msg, e) => CaltetixStorageProviderLog.DebugLog(Name, lvl, msg, e), (level, msgFormat) => NotifyMessage(level, msgFormat));
            }
        }
    }
}
