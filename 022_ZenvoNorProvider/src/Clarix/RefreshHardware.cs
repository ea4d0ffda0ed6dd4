/*
 * Refreshes the details of one disk array, chosen by the ElementId of the hardware device given to
 * the constructor, using the same navicli or naviseccli commands as the full collection. All work
 * runs in one transaction under the shared collect lock. SP ports, the port-to-HBA map, storage
 * groups, storage pools, thin LUNs and LUNs are queried and parsed, the three delete calls receive
 * the collected id lists, and the transaction is committed. The first Clarix manager found
 * receives the connection status updates. A final optional check may raise an HBA warning for this
 * array.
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
    /// Refresh Hardware class
    /// </summary>
    /// <remarks>
    /// ハードウェアの詳細情報を更新する。
    /// </remarks>
    public class RefreshHardware : ClarixProviderBase, IRefreshHardware
    {
        /// <summary>
        /// Define operated storage
        /// </summary>
        /// <remarks>
        /// 操作対象となるストレージを定義
        /// </remarks>
        private ModelBase device;

        /// <summary>
        /// HardwareDevice
        /// get property
        /// </summary>
        /// <remarks>
        /// HardwareDeviceプロパティのget
        /// </remarks>
        public new ModelBase HardwareDevice
        {
            // HardwareDevice hides the base property with new, so only references typed as
            // RefreshHardware read this field. It is set once in the constructor and not changed
            // here.
            get
            {
                return device;
            }
        }

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        #endregion
        public RefreshHardware(ModelBase hardwareDevice)
            : base(null, true)
        {
            // The device is stored without checks; if it is null, Worker fails when it reads
            // ElementId, and that error is wrapped by ParseException.
            device = hardwareDevice;
        }



        #region Override Methods


        /// <summary>
        /// Worker for operations
        /// </summary>
        /// <remarks>
        /// ハードウェアの詳細情報を更新の実装
        /// </remarks>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceRefreshHardware, Resources.Start));

                string output = null;
                List<String> LG = new List<String>();
                List<int> volumeId = new List<int>();
                List<String> hbaIdList = new List<String>();
                // diskArray and manager are declared outside the try, so the CLI error handler and
                // the HBA check after it can still use them.
                DiskArray diskArray = null;
                Manager manager = null;

                // This is the same lock object as in CollectStorage, so a single-array refresh
                // cannot overlap a manager's locked section in the full collection. Here the HBA
                // check also runs while the lock is held.
                lock (ClarixProviderMutex.collect)
                {
                    try
                    {
                        using (ConfigurationManagement.Transaction t = ConfigurationManagement.Cmdb.Default.GetTransaction())
                        {
                            Dao.DiskArray diskArrayDao = t.GetDao<Dao.DiskArray>();
                            Dao.StoragePool storagePoolDao = t.GetDao<Dao.StoragePool>();
                            Dao.Manager managerDao = t.GetDao<Dao.Manager>();

                            // The first manager in enumeration order whose Type is Clarix is used
                            // for status updates; manager stays null when there is none.
                            foreach (Manager mgr in managerDao.Enumerate())
                            {
                                if (mgr.Type == ManagerType.Clarix)
                                {
                                    manager = mgr;
                                    break;
                                }
                            }

                            string execNaviseccli = null;
                            string setAuthority = null;
                            string exclusivNaviseccli = null;
                            Dictionary<String, List<String>> storagePortlist = new Dictionary<String, List<String>>();


                            // The array is read by the device's ElementId, so the device passed in
                            // must identify a stored disk array.
                            diskArray = diskArrayDao.Read(HardwareDevice.ElementId);

                            // This uses the same credential rule as CollectStorage: naviseccli
                            // gets the decoded password in setAuthority and the stored one in
                            // exclusivNaviseccli, while navicli runs with both prefixes empty.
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

                            // SPPortデバイスのリストをとる
                            output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " port -list -sp", exclusivNaviseccli + " -h " + diskArray.IpAddress + " port -list -sp");
                            // SP port ids are kept for DeleteDevicePort. Unlike the full
                            // collection, no "getall -array" call is made, so the array record
                            // itself is not analysed again.
                            hbaIdList.AddRange(AnalyzeSPPortData(output, diskArray, t).Keys);

                            // The connection is marked OK only after the first command has
                            // returned without a CliErrorException.
                            ClarixProviderBase.ManagerStateUpdate(manager, ConnectionStatus.OK);

                            // 全StoragePortアタッチしているHBAデータ取得
                            output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " port -list", exclusivNaviseccli + " -h " + diskArray.IpAddress + " port -list");
                            storagePortlist = AnalyzeSPData(output);

                            output = ExecuteCmd(execNaviseccli, setAuthority + " -h " + diskArray.IpAddress + " getall -sg", exclusivNaviseccli + " -h " + diskArray.IpAddress + " getall -sg");
                            // Storage groups are analysed before the pools here, the reverse of
                            // the full collection's order. The names returned go to
                            // DeleteDiskController.
                            LG.AddRange(AnalyzeSGData(output, diskArray, storagePortlist, t));



                            // StoragePool情報取得
                            List<StoragePool> retStoragePool = null;
                            // A pool failure is logged at INFO level and leaves retStoragePool
                            // null; the refresh continues.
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
                            // GetThinLUNList runs at most once, and only when a Dynamic pool
                            // exists. It checks the pools just read or, after a pool failure,
                            // those already stored. Any error only leaves the list null.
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
                            // Either list may be null here. The returned volume ids are what
                            // DeleteDiskVolume receives.
                            volumeId.AddRange(AnalyzeLUNData(output, diskArray, t, retStoragePool, retThinLUNList));

                            ClarixProviderBase.DeleteDiskController(diskArray, LG, t);
                            ClarixProviderBase.DeleteDiskVolume(diskArray, volumeId, t);
                            ClarixProviderBase.DeleteDevicePort(diskArray, hbaIdList, t);

                            // Commit follows the three delete calls; a CliErrorException anywhere
                            // earlier leaves the transaction uncommitted.
                            t.Commit();
                        }
                    }
                    catch (CliErrorException e)
                    {
                        // The error is handled only when a Clarix manager was found: its status
                        // may be set to Failure, and an OperationException is thrown. With manager
                        // null, the exception ends here and execution continues to the HBA check.
                        if (manager != null)
                        {
                            string messageToNotify;
                            // ErrId 0 always sets Failure and reports the exception text. Other
                            // ids set Failure only when output exists and CheckAgentNotRunnning
                            // returns true, and they report the formatted id.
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

                            ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, String.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, messageToNotify));
                            NotifyMessage(Resources.ErrorNavicliOperationFailed, messageToNotify);
                            throw new OperationException(String.Format(Resources.ErrorNavicliOperationFailed, messageToNotify));
                        }
                    }



                    //chek HBA
                    int ret = StorageUtility.GetNumberFromRegistry("hbacheckincollect", 1);
                    // Unlike CollectStorage, the warning is built for this array rather than for
                    // the Clarix manager type. A non-zero hbacheckincollect value enables it, and
                    // an empty message is not sent.
                    if (ret != 0)
                    {
                        string message = StorageUtility.CreateWarningSettingMessage(diskArray);
                        if (!String.IsNullOrEmpty(message))
                        {
                            NotifyMessage(EventHistoryLevel.Warning, Resources.WarningUnabletoAccessControl, message);
                        }
                    }
                }

                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceRefreshHardware, Resources.End));
            }
            catch (ThreadAbortException)
            {
                ClarixProviderLog.DebugLog(this.Name, DLevel.INFO, String.Format(Resources.TraceOperationCanceled, this.Name));
                // The abort ends as cancelled with no error; the lock is released as the exception
                // leaves the lock block.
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
