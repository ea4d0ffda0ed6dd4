using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.ModuleActivator;
using static ZenvoNor.Utility;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix
{
    /// <summary>
    ///     RefreshHardware Operation class
    /// </summary>
    public class RefreshHardware : SymmetrixProviderBase, IRefreshHardware
    {
        #region Properties.
        /// <summary>
        /// Storage collection object property.
        /// </summary>
        private ModelBase device;

        /// <summary>
        /// Storage Information Property.
        /// </summary>
        public ModelBase HardwareDevice
        {
            // Only the ElementId of this value is used, to read the disk array from the database.
            get { return device; }
        }
        #endregion

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="hardwareDevice">Target storage.</param>
        public RefreshHardware(ModelBase hardwareDevice)
            : base(null, true)
        {
            // Setting to an argument.
            device = hardwareDevice;
        }

        /// <summary>
        ///     Worker.
        /// </summary>
        protected override void Worker()
        {
            // The outer try turns thread aborts into a cancel and wraps every other error; the
            // inner try maps SYMCLI failures to operation errors.
            try
            {
                // Trace Start refresh hardware information.
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(
                        Resources.TraceRefreshHardware, Resources.Start));

                // Storage information to be collected.
                String command = null;

                // Data needed for store information in the CMDB.
                DiskArray diskArray = null;

                // Manager.
                Manager symmetrixMng = null;

                /* 
                 *   we need the 'lock' here because after running multiple providers at 
                 *   the same time, an unexpected error may occurr. 
                 */
                try
                {
                    // Enter the SymmetrixProviderMutex.collect.
                    lock (SymmetrixProviderMutex.collect)
                    {
                        // Begin transaction.
                        using (Transaction transaction = Cmdb.Default.GetTransaction())
                        {
                            // Dao
                            Dao.DiskArray diskArrayDao = transaction.GetDao<Dao.DiskArray>();
                            // Both DAOs belong to the same transaction, so every update and delete
                            // below is committed together or not at all.
                            Dao.Manager managerDao = transaction.GetDao<Dao.Manager>();

                            // Search symmetrixManager.
                            foreach (Manager symmetrix in ((Dao.TableDaoBase<Manager>)managerDao).Enumerate())
                            {
                                // Only the first Symmetrix manager found is used; if none exists,
                                // symmetrixMng stays null and a later SYMCLI error is reported by
                                // the catch below without a status update.
                                if (symmetrix.Type == ManagerType.Symmetrix)
                                {
                                    // Kept outside the transaction scope so the catch blocks can
                                    // still mark this manager's connection status.
                                    symmetrixMng = symmetrix;
                                    break;
                                }
                            }

                            // Getting Disk Array information.
                            diskArray = ((Dao.TableDaoBase<DiskArray>)diskArrayDao).Read(HardwareDevice.ElementId);

                            // Start Symcli.
                            command = "list -FA ALL -sid " + diskArray.Number + " -output XML";
                            // Each SYMCLI call asks for XML output, which the Analyze methods
                            // parse; the order matters because later steps use earlier results.
                            string symcfgInfo = null;

                            // Run a command(symcfg.exe) for obtain information.
                            symcfgInfo = ExecuteCmd("symcfg.exe", command);

                            //Analyses symcfg result and output property of the list of the key'HostPortWwpn'.
                            Dictionary<string, string> wwpnDictionary = AnalyzeFa(symcfgInfo, diskArray, transaction);

                            //Updates Manager status.
                            ManagerStateUpdate(symmetrixMng, ConnectionStatus.Normal);

                            // Start Symcli.
                            command = "list -sid " + diskArray.Number + " -output XML";
                            // Volume sizes from symdev must be known before the directors are
                            // analysed, because AnalyzeDir takes the size map.
                            symcfgInfo = null;

                            // Run a command(symdev.exe) for obtain information.
                            symcfgInfo = ExecuteCmd("symdev.exe", command);

                            // Store Logical Device's size.
                            Dictionary<string, int> volSizeDictionary = AnalyzeLdSize(symcfgInfo);

                            // Start Symcli.
                            command = "list -DIR ALL -address -sid " + diskArray.Number + " -output XML";

                            // Run a command(symcfg.exe) for obtain information.
                            symcfgInfo = ExecuteCmd("symcfg.exe", command);

                            // Analyses symcfg result and output element property of the all controllers.
                            Dictionary<DiskController, List<DiskVolume>> diskControllerList = AnalyzeDir(symcfgInfo, diskArray, volSizeDictionary, transaction);

                            // Start Symcli.
                            command = "-sid " + diskArray.Number + " list logins -output XML";
                            // Logins are read last so the WWPN data can be attached to controllers
                            // that AnalyzeDir has already built.
                            symcfgInfo = null;

                            // Run a command(symmask.exe) for obtain information.
                            symcfgInfo = ExecuteCmd("symmask.exe", command);

                            // Analys wwpn result and update DiskController object property.
                            AnalyzeWwpn(symcfgInfo, diskControllerList, transaction);

                            // Delete disk volumes which disconnected by user.    
                            foreach (DiskController dc in diskControllerList.Keys)
                            {
                                // Stale volumes are removed per controller first, then
                                // controllers, then ports, so children go before their parents.
                                DeleteDBVolume(diskControllerList[dc], dc, transaction);
                            }

                            // Delete disk controllers which disconnected by user.
                            DeleteDBController(diskArray, diskControllerList, transaction);

                            // Delete Device Port which disconnected by user.
                            DeleteDevicePort(diskArray, wwpnDictionary, transaction);

                            // Commit.
                            transaction.Commit();
                        }
                    }
                }
                // SymcliException Catch.
                catch (SymcliErrorException ex)
                {
                    // The SYMCLI error is always reported; the manager status is updated only
                    // when a Symmetrix manager was found.
                    {
                        // Error id 0 keeps the tool's own message; ids 1 and 19 and all others
                        // show only the id. Only 0, 1 and 19 set the manager to Error.
                        string message;
                        // Catalog Server communication errors.
                        if (ex.ErrId == 0)
                        {
                            // Update connection status of the Manager it to Error.
                            if (symmetrixMng != null)
                                ManagerStateUpdate(symmetrixMng, ConnectionStatus.Error);
                            // For id 0 the exception text is passed on unchanged, because it
                            // carries the communication detail.
                            message = ex.Message;
                        }
                        // Value is not compatible with the data type of the specified option error(-errid 19).
                        else if (ex.ErrId == 19 || ex.ErrId == 1)
                        {
                            // Update connection status of the Manager it to Error.
                            if (symmetrixMng != null)
                                ManagerStateUpdate(symmetrixMng, ConnectionStatus.Error);
                            message = string.Format(Resources.ErrorID, ex.ErrId);
                        }
                        // Other Errors
                        else
                        {
                            // Other error ids leave the manager's connection status as it was.
                            message = string.Format(Resources.ErrorID, ex.ErrId);
                        }
                        // The failure is logged, sent as an event, and then raised as an
                        // OperationException, which the outer catch wraps again.
                        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                            string.Format(Resources.ErrorSymcliOperationFailedTraceEnd,
                                Resources.End, message));
                        NotifyMessage(Resources.ErrorSymcliOperationFailed, message);
                        throw new OperationException(string.Format(Resources.ErrorSymcliOperationFailed, message));
                    }
                }
                // SymcliException retry over. Catch.
                catch (SymcliRetryOverException)
                {
                    // A retry-over is reported with a fixed message and does not change the
                    // manager's connection status.
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                        string.Format(Resources.ErrorSymcliOperationFailedTraceEnd,
                            Resources.End, Resources.ErrorStorageCollectIsRetryOver));
                    // The event shows the retry-timeout text, while the log and the exception show
                    // the retry-over text.
                    NotifyMessage(Resources.ErrorSymcliOperationFailed, Resources.ErrRetryTimeout);
                    throw new OperationException(string.Format(Resources.ErrorSymcliOperationFailed,
                            Resources.ErrorStorageCollectIsRetryOver));
                }

                // get hbacheckincollect parameter from register
                int hbaCheckInCollect = StorageUtility.GetNumberFromRegistry("hbacheckincollect", 1);
                // The registry value defaults to 1 when it is absent, so the access-control
                // warning check runs unless it is set to 0.
                if (hbaCheckInCollect != 0)
                {
                    // create waington setting message.
                    string srpView =  StorageUtility.CreateWarningSettingMessage(diskArray);

                    // output event log.
                    if (!string.IsNullOrEmpty(srpView))
                    {
                        // A warning is sent only when the builder returns text; when it returns
                        // null or empty, nothing is reported.
                        NotifyMessage(EventHistoryLevel.Warning, Resources.WarningUnabletoAccessControl, srpView);
                    }
                }
                
                // Trace End RefreshHardware
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(
                        Resources.TraceRefreshHardware, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // A cancel that arrives during the SYMCLI calls ends without a commit, so the
                // database changes are discarded.
                SymmetrixProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true, null);
            }
            // Catch other exceptions.
            catch (Exception e)
            {
                // Parse exception. Raise ModuleException.
                throw ParseException(this.Name, e);
            }
        }
    }
}
