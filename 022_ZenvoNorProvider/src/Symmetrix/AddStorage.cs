/*
 * Masks the disk volumes requested in a machine profile to the server's HBA ports on Symmetrix
 * arrays, then records each volume-to-controller connection in the CMDB. CreateHbaInfo maps each
 * HBA part to its requested volumes and fills the list of arrays involved. Every array of the
 * manager gets a path list, and each Symmetrix controller reachable from an HBA part adds a path
 * holding the volumes that sit on that controller's array. Each path becomes one symmask "add
 * devs" command followed by a CMDB connect. Every array is then refreshed, and a single
 * transaction is committed only after all commands have succeeded.
 */
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix {
    /// <summary>
    /// Logical disk transfer process (call Add from upper layer)
    /// </summary>
    public class AddStorage : SymmetrixProviderBase, IAddStorage {
        /// <summary>
        /// Gets the machine profile.
        /// </summary>
        /// <value>The machine profile.</value>
        private MachineProfile machineProfile;
        /// <summary>
        /// Returns the profile given to the constructor, unchanged.
        /// </summary>
        public MachineProfile MachineProfile {
            get { return machineProfile; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddStorage"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="machineProfile">The machine profile.</param>
        public AddStorage(Manager manager, MachineProfile machineProfile) : base(manager, false) {
            this.machineProfile = machineProfile;
        }

        protected override void Worker() {
            try {
                // Holds one entry per disk array of this manager; each value lists the masking
                // paths (controller, HBA part, volumes) found for that array.
                Dictionary<DiskArray, List<storageInfo>> diskArrayStorageList = new Dictionary<DiskArray, List<storageInfo>>();

                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceAddStorage, Resources.Start));
                try {
                    using (Transaction transaction = Cmdb.Default.GetTransaction()) {
                        Dao.DiskArray daoDiskArray = transaction.GetDao<Dao.DiskArray>();
                        Dao.DiskController daoDiskController = transaction.GetDao<Dao.DiskController>();
                        Dao.DiskVolume daoDiskVolume = transaction.GetDao<Dao.DiskVolume>();

                        List<DiskArray> daoDiskArrayList = new List<DiskArray>();

                        // The returned dictionary is keyed by HBA part, and each value holds that
                        // part's requested volumes. The ref list receives the arrays those volumes
                        // belong to, and only arrays in that list are masked later.
                        Dictionary<Parts, List<DiskVolume>> partsStorageList = CreateHbaInfo(Manager, machineProfile, ref daoDiskArrayList, transaction);
                        IEnumerable<DiskArray> diskArrayChats = daoDiskArray.Enumerate(Manager);
                        // Every array starts with an empty list, so the indexers used later
                        // (adding a path, copying the list) always find the key, even for arrays
                        // that end up with no paths.
                        foreach (DiskArray diskArray in diskArrayChats) {
                            diskArrayStorageList.Add(diskArray, new List<storageInfo>());
                        }
                        foreach (Parts parts in partsStorageList.Keys) {
                            foreach (DiskController diskControllerChat in daoDiskController.Enumerate(parts)) {
                                DiskArray diskArrayClient = daoDiskArray.Read(diskControllerChat);
                                // Only controllers whose array can be read and whose Type equals
                                // the Symmetrix resource string are used; a null read or any other
                                // array type is skipped.
                                if (null != diskArrayClient && Resources.Symmetrix == diskArrayClient.Type) {
                                    foreach (DiskArray diskArray in diskArrayStorageList.Keys) {
                                        // Arrays are matched by ElementId, not by object identity.
                                        if (diskArray.ElementId.Equals(diskArrayClient.ElementId)) {
                                            List<DiskVolume> storageList = new List<DiskVolume>();
                                            // Keeps only the part's volumes that live on this same
                                            // array, so volumes on other arrays are never masked
                                            // through this controller.
                                            foreach (var storage in partsStorageList[parts]) {
                                                if (diskArray.ElementId.Equals(daoDiskArray.Read(storage).ElementId)) {
                                                    storageList.Add(storage);
                                                }
                                            }
                                            // When no requested volume sits on this controller's
                                            // array, the controller is only logged and no path is
                                            // recorded. As a result, every stored path has at
                                            // least one volume.
                                            if (0 == storageList.Count) {
                                                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceNotConnectWithDiskController, diskControllerChat.Name));
                                            } else {
                                                storageInfo storagePaths = new storageInfo();
                                                storagePaths.diskController = diskControllerChat;
                                                storagePaths.parts = parts;
                                                storagePaths.diskVolumeList = new List<DiskVolume>(storageList);

                                                diskArrayStorageList[diskArray].Add(storagePaths);
                                                // Stops scanning arrays for this controller after
                                                // its first recorded path. Other controllers of the
                                                // same part are still visited, so one HBA part can
                                                // produce several paths on the same array.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        foreach (DiskArray diskArray in daoDiskArrayList) {
                            // A null result means the array is not among this manager's arrays,
                            // and it is skipped.
                            DiskArray diskArrayDao = GetDiskArrayInfo(diskArray, new List<DiskArray>(diskArrayStorageList.Keys));
                            if (null != diskArrayDao) {
                                List<storageInfo> diskArrayVolumeList = new List<storageInfo>(diskArrayStorageList[diskArrayDao]);
                                // An array with no matching controller path is logged and nothing
                                // is run for it.
                                if (0 == diskArrayVolumeList.Count) {
                                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceNotConnectWithDiskArray, diskArrayDao.Name));
                                } else {
                                    foreach (storageInfo storagePath in diskArrayVolumeList) {
                                        // Builds the device list for symmask. For example, volumes
                                        // named A1 and A2 give "A1,A2," and the trailing comma is
                                        // cut to "A1,A2". The list is never empty here because
                                        // only paths with volumes were stored.
                                        string symmName = null;
                                        foreach (DiskVolume diskVolume in storagePath.diskVolumeList) {
                                            symmName = symmName + diskVolume.Name + ",";
                                        }
                                        symmName = symmName.Remove(symmName.Length - 1);
                                        // The HBA part's address becomes the WWPN with its
                                        // separators removed.
                                        string strWwpn = SymmetrixProviderBase.ToNoSeparator(storagePath.parts.Address);
                                        // The director name and port number come from the
                                        // controller's STO_DIRNAME and STO_PORTNUM extended
                                        // parameters. -noprompt keeps the command from waiting for
                                        // confirmation.
                                        string strAddCommand = "-sid " + diskArrayDao.Number + " -wwn " + strWwpn + " add devs " + symmName + " -dir " + storagePath.diskController.ExtendedParameters["STO_DIRNAME"] + " -p " + storagePath.diskController.ExtendedParameters["STO_PORTNUM"] + " -noprompt";

                                        ExecuteCmd("symmask.exe", strAddCommand);
                                        // The manager is marked Normal once a masking command has
                                        // run without throwing.
                                        SymmetrixProviderBase.ManagerStateUpdate(Manager, ConnectionStatus.Normal);

                                        foreach (DiskVolume dao in storagePath.diskVolumeList) {
                                            // The CMDB connection is created only when no
                                            // volume-to-controller relation exists yet, so an
                                            // already recorded relation is logged and left as is.
                                            // The volume's own Number is passed with the
                                            // connection.
                                            if (SymmetrixProviderBase.IsDiskVolumeRelation(dao, storagePath.diskController, transaction) == false) {
                                                daoDiskVolume.Connect(storagePath.diskController, dao, dao.Number);
                                                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceConnectedDiskVolume, dao.Name, storagePath.diskController.Name));
                                            } else {
                                                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceAlreadyConnectedDiskVolume, dao.Name, storagePath.diskController.Name));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Execute refresh command to each storage array.
                        foreach (DiskArray daoObjule in diskArrayStorageList.Keys) {
                            // Pauses 10,000 ms before each array's refresh. Every array of the
                            // manager is refreshed, including arrays with no paths, so three
                            // arrays add at least 30 seconds.
                            Thread.Sleep(10000);
                            string strAddCommand = "-sid " + daoObjule.Number + " refresh " + "-noprompt";
                            ExecuteCmd("symmask.exe", strAddCommand);
                        }
                        // The commit is reached only when every masking and refresh command
                        // succeeded. If an exception occurs first, the commit is skipped, and
                        // symmask commands already run are not reversed here.
                        transaction.Commit();
                    }
                } catch (SymcliErrorException e) {
                    string ex = null;
                    // Error ids 19 and 1 mark the manager UnexpectedError and report the id; id 0
                    // marks it UnexpectedError and reports the exception message. Any other id
                    // leaves the state unchanged and the reported detail null.
                    if (e.ErrId == 19 || e.ErrId == 1) {
                        SymmetrixProviderBase.ManagerStateUpdate(Manager, ConnectionStatus.UnexpectedError);
                        ex = string.Format(Resources.ErrorID, e.ErrId);
                    } else if (e.ErrId == 0) {
                        SymmetrixProviderBase.ManagerStateUpdate(Manager, ConnectionStatus.UnexpectedError);
                        ex = e.Message;
                    }
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.FATAL, string.Format(Resources.ErrorSymcliOperationFailedTraceEnd, Resources.End, ex));
                    throw new OperationException(string.Format(Resources.ErrorSymcliOperationFailed, ex));
                } catch (SymcliRetryOverException) {
                    // When the SYMCLI retries are used up, the manager state is left unchanged and
                    // the fixed retry-over text is reported.
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.FATAL, string.Format(Resources.ErrorSymcliOperationFailedTraceEnd, Resources.End, Resources.ErrorStorageCollectIsRetryOver));
                    throw new OperationException(string.Format(Resources.ErrorSymcliOperationFailed, Resources.ErrorStorageCollectIsRetryOver));
                }
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceAddStorage, Resources.End));
            } catch (System.Exception e) {
                // Every failure, including the OperationExceptions raised above, goes through
                // ParseException before it leaves the operation.
                throw ParseException(Name, e);
            }
        }
        /// <summary>
        /// Describes one masking path: the controller, the HBA part whose address supplies the
        /// WWPN, and the volumes masked through that pair.
        /// </summary>
        private struct storageInfo {
            public DiskController diskController;
            public Parts parts;
            public List<DiskVolume> diskVolumeList;
        }
    }
}
