/*
 * Removes the disk volumes of one machine profile from the Symmetrix disk arrays of a manager and
 * keeps the CMDB in step. Worker first asks CreateHbaInfo for each HBA part and its volumes, then
 * builds a map from every disk array of the manager to storageInfo entries, each pairing a disk
 * controller reachable from that HBA with the volumes that lie on the same array. For each array
 * listed by CreateHbaInfo it runs one "symmask.exe remove devs" per entry and disconnects those
 * volumes from the controller in the CMDB. Last, it refreshes every array of the manager and
 * commits, all in one transaction.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix
{
    /// <summary>
    ///     Remove storage operation.
    /// </summary>
    public class RemoveStorage : SymmetrixProviderBase, IRemoveStorage
    {
        /// <summary>
        /// Machine profile Property.
        /// </summary>
        private MachineProfile machineProfile;
        /// <summary>
        /// Read-only view of the profile given to the constructor; Worker reads the field directly.
        /// </summary>
        public MachineProfile MachineProfile
        {
            get { return machineProfile; }
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="manager">Target manager.</param>
        /// <param name="machineProfile">Target MachineProfile.</param>
        public RemoveStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            // Stored as given; Worker passes it to CreateHbaInfo, which builds the HBA and volume
            // lists from it.
            this.machineProfile = machineProfile;
        }

        /// <summary>
        ///     Worker.
        /// </summary>
        protected override void Worker()
        {
            // The outer handler sends every exception, including the OperationException raised by
            // the inner handlers, through ParseException.
            try
            {               
                // Properties to store the disk arrays which has disk volume information
                Dictionary<DiskArray, List<storageInfo>> diskArrayList
                    = new Dictionary<DiskArray, List<storageInfo>>();
                
                // Trace Start RemoveStorage.
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRemoveStorage, Resources.Start));

                // The inner handlers turn SYMCLI failures into OperationException; since Commit is
                // the last step of the using block, any throw leaves the transaction uncommitted.
                try
                {
                    // Begin transaction.
                    using (Transaction transaction = Cmdb.Default.GetTransaction())
                    {
                        // DIskArray dao class
                        Dao.DiskArray diskArrayDao = transaction.GetDao<Dao.DiskArray>();

                        // DiskController dao class
                        Dao.DiskController diskControllerDao = transaction.GetDao<Dao.DiskController>();

                        // DiskVolume
                        Dao.DiskVolume DiskVolumeDao = transaction.GetDao<Dao.DiskVolume>();
                        
                        // List of disk arrays which has disk volume information
                        List<DiskArray> lStorages = new List<DiskArray>();

                        // HBA information from the OS and machine profile
                        Dictionary<Parts, List<DiskVolume>> hbaInfo =
                            CreateHbaInfo(base.Manager, machineProfile, ref lStorages, transaction);

                        // Read right after CreateHbaInfo runs, so the pending-delete lists reflect
                        // this call; a warning does not stop the removal.
                        if (HBAIsDeletePendingList.Count != 0)
                        {
                            // The message lists the HBAs returned by CreateHBADeletePendingMsg.
                            NotifyMessage(EventHistoryLevel.Warning,
                            string.Format(Resources.TraceDeletePending, Resources.HBA,
                                CreateHBADeletePendingMsg()));
                        }

                        // Same check for disk volumes; like the HBA warning, it is only reported.
                        if (DiskVolumeIsDeletePendingList.Count != 0)
                        {
                            // The message lists the volumes returned by
                            // CreateDiskVolumeDeletePendingMsg.
                            NotifyMessage(EventHistoryLevel.Warning,
                            string.Format(Resources.TraceDeletePending, Resources.DiskVolume,
                                CreateDiskVolumeDeletePendingMsg()));
                        }

                        // All DiskArray list for the manager
                        IEnumerable<DiskArray> diskArrayList_DB = diskArrayDao.Enumerate(base.Manager);
                        // Every array of the manager gets a key, even one with no volumes of this
                        // machine, so the final refresh loop covers all of them.
                        foreach (DiskArray diskArray in diskArrayList_DB)
                        {
                            /////////////////////////////////////////
                            // create dictionary.
                            /////////////////////////////////////////
                            diskArrayList.Add(diskArray, new List<storageInfo>());
                        }
                        
                        // Create a list of Symmetrix based on hba information.
                        foreach (Parts parts in hbaInfo.Keys)
                        {
                            /////////////////////////////////////////
                            // create dictionary.
                            /////////////////////////////////////////
                            foreach (DiskController div in diskControllerDao.Enumerate(parts))
                            {
                                // DiskArray dao class
                                DiskArray disk = diskArrayDao.Read(div);

                                // Skip if the disk controller is not exist
                                if (null == disk)
                                {
                                    // A controller whose disk array can't be read is ignored
                                    // rather than treated as an error.
                                    continue;
                                }

                                // delete target is only symmetrix
                                if (Resources.Symmetrix == disk.Type)
                                {
                                    // Keys are matched by ElementId, not by reference, because the
                                    // array read for the controller is a separate object from the
                                    // enumerated key.
                                    foreach (DiskArray diskArray in diskArrayList.Keys)
                                    {
                                        // On a match the entry is built and the search breaks, so
                                        // each controller is added to at most one array.
                                        if (diskArray.ElementId.Equals(disk.ElementId))
                                        {
                                            // Match diskArray.
                                            // Create a list of Disk Volume which has same disk array 
                                            List<DiskVolume> diskVolumeList = new List<DiskVolume>();
                                            
                                            // create diskVolumeList.
                                            foreach (DiskVolume diskVolume in 
                                                hbaInfo[parts])
                                            {
                                                // Add disk volume to diskVolumeList which has the same disk array.
                                                if (diskArray.ElementId.Equals(
                                                    diskArrayDao.Read(diskVolume).ElementId))
                                                {
                                                    // Only volumes of this HBA that sit on the same
                                                    // array as the controller go into the list; volumes
                                                    // on other arrays wait for their own controller.
                                                    diskVolumeList.Add(diskVolume);
                                                }
                                            }

                                            /////////////////////////////////////////
                                            // create dictionary.
                                            /////////////////////////////////////////
                                            // doesn't exist relation with listed
                                            if (0 == diskVolumeList.Count)
                                            {
                                                // With no volumes on this array the controller is
                                                // only traced and nothing is added for it.
                                                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().
                                                    ReflectedType.Name, DLevel.INFO, string.Format(
                                                        Resources.TraceNotConnectWithDiskController,
                                                        div.Name));

                                                // This continue moves to the next array key,
                                                // skipping the entry for this controller.
                                                continue;
                                            }

                                            // set property
                                            storageInfo strage_info = new storageInfo();

                                            // The controller supplies the -dir and -p values of
                                            // the symmask command.
                                            strage_info.diskController = div;

                                            // The HBA part supplies the -wwn value of the symmask
                                            // command.
                                            strage_info.parts = parts;

                                            // Copied into a new list, so the entry does not share
                                            // the working list.
                                            strage_info.diskVolumeList =
                                                new List<DiskVolume>(diskVolumeList);

                                            // add dictionary
                                            diskArrayList[diskArray].Add(strage_info);
                                            ///////////////////////////////////////////
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // repeate per all disk arrays.
                        foreach (DiskArray diskArray in lStorages)
                        {
                            // Maps an array listed by CreateHbaInfo onto one of the dictionary
                            // keys; a null result means the array is not under this manager and is
                            // skipped.
                            DiskArray diskArrayInfo =
                                GetDiskArrayInfo(diskArray, new List<DiskArray>(diskArrayList.Keys));
                            // Guards the dictionary lookup below, which would throw for a missing
                            // key.
                            if (null == diskArrayInfo)
                            {
                                // Arrays outside this manager are skipped silently.
                                continue;
                            }

                            /////////////////////////////////////////
                            // fet dictionary.
                            /////////////////////////////////////////
                            // get relative values from dictionary
                            List<storageInfo> strageInfoList = new List<storageInfo>(diskArrayList[diskArrayInfo]);

                            // An array that is under the manager but has no controller entries for
                            // this machine needs no symmask call.
                            if (0 >= strageInfoList.Count)
                            {
                                // Traced at INFO level only; this is not an error.
                                SymmetrixProviderLog.
                                    DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                                    DLevel.INFO,
                                    string.Format(Resources.TraceNotConnectWithDiskArray, diskArrayInfo.Name));

                                // Moves on to the next array without running any command for this
                                // one.
                                continue;
                            }
                            ///////////////////////////////////////////
                            
                            // Symcli command create.
                            foreach (storageInfo StorageInfo in strageInfoList)
                            {
                                // Acquire VolumdNames
                                String lDevNames = null;

                                // Each entry's volume list is never empty (empty lists are skipped
                                // when the map is built), so lDevNames is set before the trailing
                                // comma is removed.
                                foreach (DiskVolume disk_Volume in StorageInfo.diskVolumeList)
                                {
                                    // Builds a comma list; for volumes "0A1" and "0A2" this gives
                                    // "0A1,0A2," and the Remove below trims it to "0A1,0A2".
                                    lDevNames += disk_Volume.Name + ",";
                                }

                                // Delete the last "," char string.
                                lDevNames = lDevNames.Remove(lDevNames.Length - 1);

                                // Get WWN information from parts
                                String wwn = ToNoSeparator(StorageInfo.parts.Address);

                                // One command per controller and HBA pair; the director name and
                                // port number come from the controller's ExtendedParameters under
                                // "STO_DIRNAME" and "STO_PORTNUM", and -force is always passed.
                                String command =
                                    "-sid "
                                    + diskArrayInfo.Number
                                    + " -wwn " + wwn
                                    + " remove devs " + lDevNames
                                    + " -dir " + StorageInfo.diskController.ExtendedParameters["STO_DIRNAME"]
                                    + " -p " + StorageInfo.diskController.ExtendedParameters["STO_PORTNUM"]
                                    + " -force";

                                // Run symcli
                                ExecuteCmd("symmask.exe", command);

                                // The manager is marked Normal after each successful symmask call,
                                // before the CMDB is changed.
                                ManagerStateUpdate(base.Manager, ConnectionStatus.Normal);

                                /////////////////////////////////////////
                                // Delete processing in inter layer CMDB
                                /////////////////////////////////////////
                                foreach (DiskVolume diskVolume in StorageInfo.diskVolumeList)
                                {
                                    // Delete Disk Volume
                                    if (IsDiskVolumeRelation(diskVolume, StorageInfo.diskController,
                                        transaction))
                                    {
                                        // A fresh single-item collection is built for each volume,
                                        // so each Disconnect call covers just that volume.
                                        DiskVolumeCollection disk_volumes = new DiskVolumeCollection();
                                        // Only volumes that IsDiskVolumeRelation reports as still
                                        // linked to this controller reach this point.
                                        disk_volumes.Add(diskVolume);
                                        // The disconnect runs in the open transaction, so it only
                                        // lasts if Commit is reached.
                                        DiskVolumeDao.Disconnect(StorageInfo.diskController, disk_volumes);

                                        // Traces each volume that was disconnected from its
                                        // controller.
                                        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, 
                                            string.Format(Resources.TraceDisconnectedDiskVolume,
                                            diskVolume.Name, StorageInfo.diskController.Name));
                                    }
                                    else
                                    {
                                        // A volume already unlinked is traced and left alone;
                                        // symmask has still been told to remove it.
                                        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
                                            DLevel.INFO, string.Format(Resources.TraceAlreadyDisconnectedDiskVolume,
                                            diskVolume.Name,
                                            StorageInfo.diskController.Name));
                                    }
                                }
                                /////////////////////////////////////////
                            }

                        }

                        // Runs for every array of the manager, not only those changed, and sleeps
                        // 10 seconds before each refresh, so a manager with 3 arrays spends at
                        // least 30 seconds here.
                        foreach (DiskArray diskArray in diskArrayList.Keys)
                        {
                            // Wiat a little after retrieving Symmetrox
                            System.Threading.Thread.Sleep(10000);

                            // Symcli command create
                            String command = "-sid "
                                             + diskArray.Number
                                             + " refresh -noprompt";
                            // Run symcli
                            ExecuteCmd("symmask.exe", command);
                        }

                        // Commit
                        transaction.Commit();
                    }

                }
                // YP Exception catch.
                catch (SymcliErrorException ex)
                {
                    // The error ID.
                    String messageText = null;

                    // Value is not compatible with the data type of the specified option error(-errid 19).
                    if (ex.ErrId == 19 ||
                        ex.ErrId == 1)
                    {
                        // Update connection status of the Manager it to Error.
                        ManagerStateUpdate(Manager, ConnectionStatus.Error);

                        // Error ID.
                        messageText = string.Format(Resources.ErrorID, ex.ErrId);
                    }
                    // Catalog Server communication errors.
                    else if (ex.ErrId == 0)
                    {
                        // Update connection status of the Manager it to Error.
                        ManagerStateUpdate(Manager, ConnectionStatus.Error);

                        // Error message.
                        messageText = ex.Message;
                    }
                    // The manager status goes to Error only for error IDs 0, 1 and 19; other IDs
                    // are still logged, reported and rethrown.
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                        string.Format(Resources.ErrorSymcliOperationFailed, messageText));
                    // Reported to the event history as a warning even though the operation then
                    // fails.
                    NotifyMessage(EventHistoryLevel.Warning,
                        string.Format(Resources.ErrorSymcliOperationFailed, messageText));
                    // Raised from inside the inner try, so the outer handler passes it to
                    // ParseException.
                    throw new OperationException(string.Format(Resources.ErrorSymcliOperationFailed,
                        messageText));
                }
                // YP Retry exception catch.
                catch (SymcliRetryOverException)
                {
                    // Retry exhaustion is logged without changing the manager's connection status.
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                        string.Format(Resources.ErrorSymcliOperationFailed, Resources.ErrorStorageCollectIsRetryOver));
                    // The same text goes to the event history as a warning.
                    NotifyMessage(EventHistoryLevel.Warning,
                        string.Format(Resources.ErrorSymcliOperationFailed, Resources.ErrorStorageCollectIsRetryOver));
                    // Like the SYMCLI error path, this ends the operation through the outer
                    // ParseException handler.
                    throw new OperationException(
                        string.Format(Resources.ErrorSymcliOperationFailed, Resources.ErrorStorageCollectIsRetryOver));
                }
                
                // Trace End RemoveStorage.
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRemoveStorage, Resources.End));
            }
            catch (Exception e)
            {
                // Parse exception. Raise ModuleException.
                throw ParseException(this.Name, e);
            }
        }
        
        /// <summary>
        /// This structure holds the Storage name and Disk Volume
        /// </summary>
        private struct storageInfo
        {
            /// <summary>
            /// Controller whose -dir and -p values the symmask command uses.
            /// </summary>
            public DiskController diskController;
            /// <summary>
            /// HBA part whose Address gives the -wwn value.
            /// </summary>
            public Parts parts;
            /// <summary>
            /// Volumes on the controller's array, never empty once stored, used for both the remove
            /// list and the CMDB disconnects.
            /// </summary>
            public List<DiskVolume> diskVolumeList;
        }
    }
}
