/*
 * Refreshes the CMDB's picture of every Symmetrix manager from SYMCLI XML output and deletes
 * records that no longer exist. For each manager, symcfg lists the arrays. For each array, the
 * front-end ports, device sizes, directors and LUN-masking logins are read and analyzed in that
 * order, because the later analyses consume the dictionaries built earlier. Stale volumes,
 * controllers, ports, arrays and HBAs are then removed. Each manager uses its own transaction
 * under a shared lock, and an error aborts the whole run before later managers are processed.
 */
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.ConfigurationManagement.Process;
using ZenvoNor.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix {
    /// <summary>
    /// Configurationinformation acquisition process of the storage resources. (CollectingStorage is called from the higher level)
    /// </summary>
    public class CollectStorage: SymmetrixProviderBase, ICollectStorage {
        /// <summary>
        /// Initializes a new instance of the <see cref="CollectStorage"/> class.
        /// </summary>
        public CollectStorage() : base(null, true) {
        }

        protected override void Worker() {
            // This suffix is appended to every SYMCLI command so that each result arrives as XML
            // for the Analyze methods.
            const string strModel = @" -output XML";
            try {
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceCollectStorage, Resources.Start));
                List<Manager> managerList;
                //Selecting a collection target
                using (Transaction transaction = Cmdb.Default.GetTransaction()) {
                    Dao.Manager daoManager = transaction.GetDao<Dao.Manager>();
                    managerList = new List<Manager>(daoManager.Enumerate(ManagerType.EMC_SYMMETRIX));
                }
                // With no Symmetrix manager registered the operation ends at once, which also
                // skips the HBA warning below.
                if (0 == managerList.Count) {
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceCollectStorage, Resources.End));
                    return;
                }
                foreach (Manager manager in managerList) {
					// The whole collection of a manager runs while holding the shared collect
					// lock, so other code that locks this object cannot run at the same time.
					lock (SymmetrixProviderMutex.collect) {
	                    ConvertedStorage(manager);//Throws an exception if an error occurred.
	                    string result = null;
	                    //Analyze Results
	                    using (Transaction transaction = Cmdb.Default.GetTransaction()) {
	                        transaction.GetDao<Dao.Manager>();
	                        try {
	                            //Acquiring manager information
	                            string strListAllCommand = @"list" + strModel;
	                            // The first command lists the arrays visible to the manager, and
	                            // its success marks the manager Normal.
	                            result = ExecuteCmd("symcfg.exe", strListAllCommand);
	                            ManagerStateUpdate(manager, ConnectionStatus.Normal);
	                            //Analyze the results
	                            List<DiskArray> daoDiskArrayList = SymmetrixProviderBase.AnalyzeSymmId(result, manager, transaction);
	                            foreach (DiskArray diskArrayDao in daoDiskArrayList) {
	                                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE,string.Format(@"//// Array of collection target. [Name:{0}, SerialNumber:{1}, ManagedStatus:{2}]", diskArrayDao.Name, diskArrayDao.SerialNumber, diskArrayDao.ManagedStatus));
	
	                                // Acquiring DiskArray information
	                                strListAllCommand = @"list -FA ALL -sid " + diskArrayDao.Number + strModel;
	                                result = null;
	                                result = ExecuteCmd("symcfg.exe", strListAllCommand);
	                                // Analyze DiskArray information
	                                Dictionary<string, string> devicePortWWN = SymmetrixProviderBase.AnalyzeFa(result, diskArrayDao, transaction);
	
	                                // Acquiring the disk volume
	                                strListAllCommand = @"list -sid " + diskArrayDao.Number + strModel;
	                                result = null;
	                                result = ExecuteCmd("symdev.exe", strListAllCommand);
	                                // Analyze the disk volume
	                                Dictionary<string, int> devicesNameToLdSize = SymmetrixProviderBase.AnalyzeLdSize(result);
	
	                                // Acquire disk controller
	                                strListAllCommand = @"list -DIR ALL" + @" -address" + @" -sid " + diskArrayDao.Number + strModel;
	                                result = null;
	                                result = ExecuteCmd("symcfg.exe", strListAllCommand);
	                                //Analyze the disk controller
	                                Dictionary<DiskController, List<DiskVolume>> diskControllerDictionary = SymmetrixProviderBase.AnalyzeDir(result, diskArrayDao, devicesNameToLdSize, transaction);
	
	                                //Acquire all LUN masking information
	                                strListAllCommand = @"-sid " + diskArrayDao.Number + @" list logins" + strModel;
	                                result = null;
	                                result = ExecuteCmd("symmask.exe", strListAllCommand);
	                                // Analyze LUN masking information
	                                SymmetrixProviderBase.AnalyzeWwpn(result, diskControllerDictionary, transaction);
	
	                                // Deleting configuration information that does not exist in the management target
	                                foreach (DiskController diskControllerChat in diskControllerDictionary.Keys) {
	                                    // For each controller, volumes that are absent from its
	                                    // freshly collected list are removed.
	                                    SymmetrixProviderBase.DeleteDBVolume(diskControllerDictionary[diskControllerChat], diskControllerChat, transaction);
	                                }
	                                // Controllers and device ports that are absent from this
	                                // array's collected results are removed once all volumes are
	                                // handled.
	                                SymmetrixProviderBase.DeleteDBController(diskArrayDao, diskControllerDictionary, transaction);
	                                SymmetrixProviderBase.DeleteDevicePort(diskArrayDao, devicePortWWN, transaction);
	                            }
	                            // Runs after all arrays are processed, so arrays missing from the
	                            // symcfg list are removed only when every array succeeded.
	                            SymmetrixProviderBase.DeleteDBArray(manager, daoDiskArrayList, transaction);
	                            // The callback sends the utility's messages, with their levels, to
	                            // this provider's debug log.
	                            StorageUtility.DeleteHBAWithDBCommit((lvl, msg) => SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, lvl, msg));
	                            // Reached only when every command for this manager succeeded;
	                            // earlier managers keep their own commits.
	                            transaction.Commit();
	                        } catch (SymcliErrorException e) {
	                            string strId;
	                            // Id 0 reports the exception message and marks the manager
	                            // UnexpectedError. Any other id reports the formatted id, and only
	                            // ids 19 and 1 also change the manager state.
	                            if (0 == e.ErrId) {
	                                SymmetrixProviderBase.ManagerStateUpdate(manager, ConnectionStatus.UnexpectedError);
	                                strId = e.Message;
	                            } else {
	                                if (e.ErrId == 19 || e.ErrId == 1) {
	                                    SymmetrixProviderBase.ManagerStateUpdate(manager, ConnectionStatus.UnexpectedError);
	                                }
	                                strId = string.Format(Resources.ErrorID, e.ErrId);
	                            }
	                            SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.FATAL, string.Format(Resources.ErrorSymcliOperationFailedTraceEnd, Resources.End, strId));
	                            // The failure is sent to the event history before it is thrown.
	                            // The throw ends the loop, so later managers are not collected.
	                            NotifyMessage(Resources.ErrorSymcliOperationFailed, strId);
	                            throw new OperationException(string.Format(Resources.ErrorSymcliOperationFailed, strId));
	                        } catch (SymcliRetryOverException) {
	                            SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.FATAL, string.Format(Resources.ErrorSymcliOperationFailedTraceEnd, Resources.End, Resources.ErrorStorageCollectIsRetryOver));
	                            // The event history gets the retry-timeout text, while the thrown
	                            // exception carries the retry-over text.
	                            NotifyMessage(Resources.ErrorSymcliOperationFailed, Resources.ErrRetryTimeout);
	                            throw new OperationException(string.Format(Resources.ErrorSymcliOperationFailed, Resources.ErrorStorageCollectIsRetryOver));
	                        }
	                    }
	                }
                }
                // The value is read with 1 as its second argument; any nonzero result turns on the
                // warning about HBAs that could not be checked.
                int unabletoConnectHBACheckInCollect = StorageUtility.GetNumberFromRegistry("hbacheckincollect", 1);
                if (0 != unabletoConnectHBACheckInCollect) {
                    string warningManager = StorageUtility.CreateWarningSettingMessage(ManagerType.EMC_SYMMETRIX);
                    // The warning is sent only when the utility built a non-empty message for
                    // Symmetrix managers.
                    if (!string.IsNullOrEmpty(warningManager)) {
                        NotifyMessage(EventHistoryLevel.None, Resources.WarningUnabletoAccessControl, warningManager);
                    }
                }
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceCollectStorage, Resources.End));
            } catch (ThreadAbortException) {
                // A thread abort is logged and reported as a cancellation with no exception.
                SymmetrixProviderLog.DebugLog(Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            } catch (System.Exception e) {
                throw ParseException(Name, e);
            }
        }
    }
}
