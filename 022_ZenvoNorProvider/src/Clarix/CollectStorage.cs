/*
 * Gathers the current configuration of the disk arrays under every Clarix-type storage manager by
 * running navicli or naviseccli commands, and writes the parsed results into the configuration
 * database. Managers are read in one short transaction. Each manager is then handled under the
 * shared collect lock in its own transaction, where every registered disk array is queried for
 * array, port, pool, thin LUN, LUN and storage group data before the cleanup calls run. A
 * manager's changes are committed only after all its arrays succeed. A CLI error may mark the
 * manager's connection as failed, raises a notification and aborts the whole run. After all
 * managers, an optional HBA warning check runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// Concrete Class for Collect Storage Operation
    /// </summary>
    /// <remarks>
    /// Storage元データ収集管理操作を実装した具象クラス。
    /// </remarks>
    public class CollectStorage : ClarixProviderBase, ICollectStorage
    {
        #region Constructor

        /// <summary>
        /// CollectStorage constructor
        /// </summary>
        public CollectStorage()
            : base(null, true)
        {

        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Concrete Class of Collect Operation
        /// </summary>
        /// <remarks>
        /// 収集管理操作のワーカメソッドの実装
        /// </remarks>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceCollectStorage, Resources.Start));

                string output = null;
                // diskArrays is declared outside the manager loop, so it keeps growing across
                // managers, and each DeleteDiskArray call receives the arrays analysed for this
                // manager and for every earlier one.
                List<DiskArray> diskArrays = new List<DiskArray>();

                // List<Manager> get
                List<Manager> managers;
                // Managers are read in a short transaction that is closed before any CLI work
                // starts; each manager later gets its own transaction.
                using (ConfigurationManagement.Transaction t = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    Dao.Manager managerDao = t.GetDao<Dao.Manager>();
                    managers = new List<Manager>(managerDao.Enumerate(ManagerType.Clarix));
                }

                // With no Clarix managers the end trace is written and the method returns early,
                // which also skips the HBA warning check.
                if (managers.Count == 0)
                {
                    ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceCollectStorage, Resources.End));
                    return;
                }

                foreach (Manager manager in managers)
                {
                    // RefreshHardware takes the same ClarixProviderMutex.collect lock, so their
                    // locked sections cannot run at the same time. The lock is held per manager,
                    // not for the whole run.
                    lock (ClarixProviderMutex.collect)
                    {
                        ConvertedStorage(manager);

                        //require to avoid duplicate transactions and operation of inconsistent data returns
                        using (ConfigurationManagement.Transaction t = ConfigurationManagement.Cmdb.Default.GetTransaction())
                        {
                            Dao.DiskArray diskArrayDao = t.GetDao<Dao.DiskArray>();
                            Dao.StoragePool storagePoolDao = t.GetDao<Dao.StoragePool>();

                            try
                            {
                                // Only arrays already registered under this manager are queried,
                                // and each iteration rebuilds its command settings and id lists
                                // from scratch.
                                foreach (DiskArray diskArray in diskArrayDao.Enumerate(manager))
                                {
                                    string execNaviseccli = null;
                                    string setAuthority = null;
                                    string exclusivNaviseccli = null;
                                    List<string> hbaIdList = new List<string>();
                                    List<string> LG = new List<string>();
                                    List<int> volumeId = new List<int>();
                                    Dictionary<string, List<String>> storagePortlist = new Dictionary<String, List<String>>();


                                    // For naviseccli, setAuthority carries the password after
                                    // Encoding.Decode, and exclusivNaviseccli carries the stored
                                    // password unchanged; ExecuteCmd receives both forms. For
                                    // navicli both prefixes are empty, so the arguments begin with
                                    // " -h ", for example " -h <address> getall -array".
                                    if (IsNaviseccli(diskArray))
                                    {
                                        // CALTETIX Storageの場合
                                        execNaviseccli = "naviseccli.exe";
                                        setAuthority = "-User " + diskArray.UserId + " -Password " + Encoding.Decode(diskArray.Password) + " -Scope " + diskArray.Scope;
                                        exclusivNaviseccli = "-User " + diskArray.UserId + " -Password " + diskArray.Password + " -Scope " + diskArray.Scope;
                                    }
                                    else
                                    {
                                        // SEC Storageの場合
                                        execNaviseccli = "navicli.exe";
                                        setAuthority = "";
                                        exclusivNaviseccli = "";
                                    }


                                    // array情報
                                    output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " getall -array", exclusivNaviseccli + " -h " + diskArray.IpAddress + " getall -array");

                                    // The manager is marked OK as soon as the first command
                                    // returns without a CliErrorException, before its output is
                                    // parsed.
                                    ClarixProviderBase.ManagerStateUpdate(manager, ConnectionStatus.OK);

                                    // Each analysed array is kept in diskArrays, which is handed
                                    // to DeleteDiskArray after the array loop.
                                    diskArrays.Add(AnalyzeArrayData(output, diskArray, t));

                                    ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format("//// Array of collection target. [Name:{0}, SerialNumber:{1}, ManagedStatus:{2}]", diskArray.Name, diskArray.SerialNumber, diskArray.ManagedStatus));


                                    // SPPortデバイスのリストをとる
                                    output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " port -list -sp", exclusivNaviseccli + " -h " + diskArray.IpAddress + " port -list -sp");
                                    // Only the dictionary keys are kept; they are the identifiers
                                    // handed to DeleteDevicePort at the end of this iteration.
                                    hbaIdList.AddRange(AnalyzeSPPortData(output, diskArray, t).Keys);



                                    // 全StoragePortアタッチしているHBAデータ取得
                                    output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " port -list", exclusivNaviseccli + " -h " + diskArray.IpAddress + " port -list");
                                    // The port-to-HBA map is not saved here; it is only input for
                                    // AnalyzeSGData further down.
                                    storagePortlist = AnalyzeSPData(output);



                                    // StoragePool情報取得
                                    List<StoragePool> retStoragePool = null;
                                    // A failed pool collection is only logged at INFO level.
                                    // retStoragePool stays null, and the LUN and storage group
                                    // steps below still run.
                                    try
                                    {
                                        CollectStoragePool(MethodBase.GetCurrentMethod().ReflectedType.Name, storagePoolDao, diskArray, execNaviseccli, setAuthority, exclusivNaviseccli);
                                        retStoragePool = new List<StoragePool>(storagePoolDao.Enumerate(diskArray));
                                    }
                                    catch (Exception e)
                                    {
                                        ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format("StoragePool collect failed [{0}].", diskArray.Name), e);
                                    }

                                    // ThinLUN情報取得
                                    List<StorageProfile> retThinLUNList = null;
                                    // Thin LUN data is fetched at most once per array, and only
                                    // when some pool has the Dynamic type. If the pool collection
                                    // above failed, the pools already stored for this array are
                                    // checked instead. Any failure here is logged and leaves
                                    // retThinLUNList null.
                                    try
                                    {
                                        if (retStoragePool != null)
                                        {
                                            foreach (StoragePool sp in retStoragePool)
                                            {
                                                if (sp.Type == StoragePoolType.Dynamic)
                                                {
                                                    retThinLUNList = GetThinLUNList(diskArray, execNaviseccli, setAuthority, exclusivNaviseccli, retStoragePool);
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (StoragePool sp in storagePoolDao.Enumerate(diskArray))
                                            {
                                                if (sp.Type == StoragePoolType.Dynamic)
                                                {
                                                    retThinLUNList = GetThinLUNList(diskArray, execNaviseccli, setAuthority, exclusivNaviseccli, retStoragePool);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format("ThinLUN collect failed [{0}].", diskArray.Name), e);
                                    }


                                    // storage情報
                                    output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " getall -lun", exclusivNaviseccli + " -h " + diskArray.IpAddress + " getall -lun");
                                    // AnalyzeLUNData receives the pool and thin LUN lists, either
                                    // of which may be null after the failures above. The volume
                                    // ids it returns are what DeleteDiskVolume receives.
                                    volumeId.AddRange(AnalyzeLUNData(output, diskArray, t, retStoragePool, retThinLUNList));

                                    output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " getall -sg", exclusivNaviseccli + " -h " + diskArray.IpAddress + " getall -sg");
                                    // Storage group analysis uses the port map built from "port
                                    // -list", and the names it returns go to DeleteDiskController.
                                    // The three cleanup calls that follow are scoped to this array
                                    // and run only after every query for it has returned.
                                    LG.AddRange(AnalyzeSGData(output, diskArray, storagePortlist, t));

                                    // 不要となったデバイスを削除する
                                    ClarixProviderBase.DeleteDiskController(diskArray, LG, t);
                                    ClarixProviderBase.DeleteDiskVolume(diskArray, volumeId, t);
                                    ClarixProviderBase.DeleteDevicePort(diskArray, hbaIdList, t);
                                }

                                // 不要となったデバイスを削除する
                                ClarixProviderBase.DeleteDiskArray(manager, diskArrays, t);

                                // 不要となったHBAを削除する
                                StorageUtility.DeleteHBA(t, new Action<DLevel, String>(
                                    (DLevel lvl, String msg) =>
                                    { ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, lvl, msg); }
                                ));

                                // Commit happens once per manager, after all its arrays and the
                                // HBA cleanup. A CliErrorException before this point leaves this
                                // manager's transaction uncommitted.
                                t.Commit();
                            }
                            catch (CliErrorException e)
                            {
                                string messageToNotify;
                                // ErrId 0 sets the manager to Failure and reports the exception
                                // text. Any other id reports only the formatted id, and it sets
                                // Failure only when output exists and CheckAgentNotRunnning
                                // returns true; otherwise the state is left as it was.
                                if (e.ErrId == 0)
                                {
                                    ClarixProviderBase.ManagerStateUpdate(manager, ConnectionStatus.Failure);
                                    messageToNotify = e.Message;
                                }
                                else
                                {
                                    bool agentNotRunning;
                                    if (e.Output != null)
                                    {
                                        agentNotRunning = CheckAgentNotRunnning(e.Output);
                                        if (agentNotRunning)
                                        {
                                            ClarixProviderBase.ManagerStateUpdate(manager, ConnectionStatus.Failure);
                                        }
                                    }
                                    messageToNotify = String.Format(Resources.ErrorID, e.ErrId);
                                }

                                // The error is logged, sent as a notification, then thrown as an
                                // OperationException. The outer catch wraps it with
                                // ParseException, so the remaining managers are not collected.
                                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, messageToNotify));
                                NotifyMessage(Resources.ErrorNavicliOperationFailed, messageToNotify);
                                throw new OperationException(String.Format(Resources.ErrorNavicliOperationFailed, messageToNotify));
                            }
                        }
                    }
                }
                //chek HBA
                int ret = StorageUtility.GetNumberFromRegistry("hbacheckincollect", 1);
                // The warning check runs for any non-zero hbacheckincollect value, which is read
                // with 1 given as its second argument. An empty or null message raises no
                // notification.
                if (ret != 0)
                {
                    string message = StorageUtility.CreateWarningSettingMessage(ManagerType.Clarix);
                    if (!String.IsNullOrEmpty(message))
                    {
                        NotifyMessage(EventHistoryLevel.Warning, Resources.WarningUnabletoAccessControl, message);
                    }
                }



                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceCollectStorage, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // A thread abort anywhere, including inside the lock, ends as a cancelled
                // completion with no error.
                ClarixProviderLog.DebugLog(this.Name, DLevel.INFO, String.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                throw ParseException(this.Name, e);
            }
        }
        #endregion
    }
}
