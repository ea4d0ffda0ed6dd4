/*
 * Removes a LUN from a disk array through the array's command-line tool and deletes its CMDB
 * record within one transaction. Worker validates the LUN number, reads the array and its volumes,
 * and builds the credential prefixes. It then issues either an unbind or a lun -destroy command,
 * depending on the volume's storage pool type, with a single attempt and no retry. When the CMDB
 * holds the volume, the pool's usage is refreshed from the array on a best-effort basis before the
 * record is deleted. Either way the transaction is committed once the CLI call has succeeded. CLI
 * errors update the manager's connection state and leave as OperationException through
 * ParseException.
 */
using System;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// LUN unbind class
    /// </summary>
    public class UnbindDiskVolume : ClarixProviderBase, IUnbindDiskVolume
    {
        /// <summary>
        /// StorageProfile
        /// </summary>
        private StorageProfile storageProfile;

        /// <summary>
        /// StorageProfile
        /// </summary>
        public StorageProfile StorageProfile
        {
            // Exposes the profile given to the constructor; Worker uses its TargetGuid and Number.
            get { return storageProfile; }
        }

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="manager">Manager</param>
        /// <param name="storageProfile">LUN information</param>
        public UnbindDiskVolume(Model.Manager manager, StorageProfile storageProfile)
            : base(manager, false)
        {
            // The profile's Number identifies the LUN to remove, and TargetGuid identifies the
            // array.
            this.storageProfile = storageProfile;
        }

        /// <summary> 
        /// worker本体
        /// </summary>
        protected override void Worker()
        {
            // Every exception leaving the body, including the OperationExceptions thrown inside
            // it, is passed through ParseException.
            try
            {
                // 処理開始
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, string.Format(Resources.TraceUnbindDiskVolume, Resources.Start));

                try
                {
                    // The volume delete and the pool update share this transaction and become
                    // visible only at the Commit near the end.
                    using (Transaction session = Cmdb.Default.GetTransaction())
                    {
                        ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ConfigurationManagement.Dao.DiskArray>();
                        ConfigurationManagement.Dao.DiskVolume diskVolumeDao = session.GetDao<ConfigurationManagement.Dao.DiskVolume>();

                        // 入力パラメータ確認処理
                        ValidateParamter();

                        // CMDBからDiskArray情報の取得
                        Model.DiskArray diskarray = diskArrayDao.Read(this.storageProfile.TargetGuid);
                        // Without a CMDB array record, the operation stops before any CLI call.
                        if (diskarray == null)
                        {
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                        // cliErrMsg receives ExecuteCmd's return value; it is reused later for the
                        // storage pool listing that GetStoragePoolData parses.
                        String cliErrMsg = null;
                        String admCmd = null;
                        String cmd = null;
                        String audit_cmd = null;

                        if (IsNaviseccli(diskarray))
                        {
                            // The credential prefix is executed with the decoded password, while
                            // audit_cmd, the third ExecuteCmd argument, carries the password as
                            // stored.
                            cmd = "naviseccli.exe";
                            //管理IDの取得
                            admCmd = "-User " + diskarray.UserId
                                            + " -Password " + ZenvoNor.Encoding.Decode(diskarray.Password)
                                            + " -Scope " + diskarray.Scope;
                            audit_cmd = "-User " + diskarray.UserId
                                            + " -Password " + diskarray.Password
                                            + " -Scope " + diskarray.Scope;
                        }
                        else
                        {
                            // No credential options are used here, so commands start directly with
                            // " -h" and the address.
                            cmd = "navicli.exe";
                            //管理IDの取得
                            admCmd = "";
                            audit_cmd = "";
                        }

                        // LUN情報取得
                        List<Model.DiskVolume> diskVolumeList =
                            new List<Model.DiskVolume>(diskVolumeDao.Enumerate(diskarray));

                        // LUN情報取機
                        Model.DiskVolume diskVolume = GetDiskVolumeByNumber(this.storageProfile.Number, diskVolumeList);

                        //Get runtime storagepool volume
                        ConfigurationManagement.Dao.StoragePool storagePoolDao = session.GetDao<ConfigurationManagement.Dao.StoragePool>();
                        // Stays null when no CMDB volume has this number or when its pool record
                        // is missing; in both cases the unbind form is used.
                        Model.StoragePool storagePool = null;
                        if (diskVolume != null)
                        {
                            storagePool = storagePoolDao.Read(diskVolume.StoragePoolId);
                            if (storagePool == null)
                            {
                                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN
                                    , string.Format("StoragePool is not exist in CMDB [{0}].", diskarray.Name));
                            }
                        }

                        // The command is sent even when the CMDB has no matching volume, so the
                        // array is asked to remove the LUN in every case.
                        if (storagePool == null
                         || storagePool.Type == StoragePoolType.RAIDGROUP)
                        {
                            //Output
                            cliErrMsg = ExecuteCmd(cmd, admCmd + " -h " + diskarray.IpAddress
                                    + " unbind " + this.storageProfile.Number + " -o"
                                , audit_cmd + " -h " + diskarray.IpAddress
                                    + " unbind " + this.storageProfile.Number + " -o"
                                );
                        }
                        else
                        {
                            //Output
                            cliErrMsg = ExecuteCmd(cmd, admCmd + " -h " + diskarray.IpAddress
                                    + " lun -destroy -l " + this.storageProfile.Number + " -o"
                                , audit_cmd + " -h " + diskarray.IpAddress
                                    + " lun -destroy -l " + this.storageProfile.Number + " -o"
                                );
                        }
                        // Reached only when the removal command returned without throwing.
                        ManagerStateUpdate(Manager, ConnectionStatus.SUCCEEDED);

                        // The usage refresh and the delete apply only to a volume that is still
                        // recorded; otherwise the LUN is reported as already deleted.
                        if (diskVolume != null)
                        {
                            // Update StoragePool TotalUsageMb
                            try
                            {
                                // Without a pool record there is nothing to refresh, and the
                                // volume is deleted directly.
                                if(storagePool != null)
                                {
                                    //Get storagepool runtime
                                    List<StorageProfile> poolList = null;
                                    // The listing command and its parser follow the pool type: a
                                    // RAID group listing parsed by GetRGData, or a storage pool
                                    // listing parsed by GetStoragePoolData.
                                    if (storagePool.Type == StoragePoolType.RAIDGROUP)
                                    {
                                        //Output
                                        String rg_data = ExecuteCmd(cmd, admCmd + " -h " + diskarray.IpAddress
                                            + " getall -rg"
                                            , audit_cmd + " -h " + diskarray.IpAddress
                                            + " getall -rg"
                                            );
                                        poolList = GetRGData(rg_data);
                                    }
                                    else
                                    {
                                        //Output
                                        cliErrMsg = ExecuteCmd(cmd, admCmd + " -h " + diskarray.IpAddress
                                            + " storagepool -list"
                                            , audit_cmd + " -h " + diskarray.IpAddress
                                            + " storagepool -list"
                                            );
                                        poolList = GetStoragePoolData(cliErrMsg);
                                    }
                                    // The array's current data for this pool is found by matching
                                    // PoolId; the first match wins.
                                    StorageProfile tgtProfile = null;
                                    foreach (StorageProfile pool in poolList)
                                    {
                                        if (pool.PoolId == storagePool.PoolId)
                                        {
                                            tgtProfile = pool;
                                            break;
                                        }
                                    }
                                    // A pool that the array no longer reports only produces a
                                    // warning, and the CMDB usage is left as it was.
                                    if (tgtProfile == null)
                                    {
                                        ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN
                                            , string.Format("StoragePool is not exist in CLARiX [{0}][{1}-{2}].", diskarray.Name, storagePool.PoolId, storagePool.Type));
                                    }
                                    else
                                    {
                                        // Logs the usage change from the CMDB value to the value
                                        // reported by the array, before the update is applied.
                                        ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO
                                            , string.Format("Update StoragePool [{0}][{1}-{4}] usage[{2} -> {3}]."
                                                , diskarray.Name, storagePool.PoolId, storagePool.Usage, tgtProfile.Usage, storagePool.Type));
                                        // UpdateStoragePool writes the refreshed pool through the
                                        // same transaction's DAO, so it commits together with the
                                        // volume delete.
                                        UpdateStoragePool(storagePoolDao, storagePool, tgtProfile, diskarray.Identifier);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Ignore runtime error.
                                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN
                                    , string.Format("StoragePool read failed [{0}].", diskarray.Name), e);
                            }

                            // remove DiskVolume info from database
                            diskVolumeDao.Delete(diskVolume);
                            // Logged after the delete is queued; the record is gone only once
                            // Commit runs.
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG,
                                string.Format(Resources.TraceDiskVolumeUnbound, diskVolume.Name, diskVolume.Number));
                        }
                        else
                        {
                            // No CMDB record matched, but the CLI removal still ran and the
                            // transaction is still committed.
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG,
                                string.Format(Resources.TraceAlreadyDeletedDiskVolume, this.storageProfile.Number));
                        }
                        // Reaching Commit means the CLI removal succeeded; a failure of the pool
                        // refresh does not prevent it, because that error was caught and logged.
                        session.Commit();
                    }
                }
                catch (CliErrorException e)
                {
                    String msg = null;
                    // An ErrId of 0 marks the manager FAILED and reports the exception text.
                    // Otherwise the numeric id is reported, and FAILED is set only when the output
                    // shows the agent is not running.
                    if (e.ErrId == 0)
                    {
                        ManagerStateUpdate(Manager, ConnectionStatus.FAILED);
                        msg = e.Message;
                    }
                    else
                    {
                        if (e.Output != null)
                        {
                            bool agentnotrun = CheckAgentNotRunnning(e.Output);
                            if (agentnotrun)
                            {
                                ManagerStateUpdate(Manager, ConnectionStatus.FAILED);
                            }
                        }
                        msg = string.Format(Resources.ErrorID, e.ErrId);
                    }
                    ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                        string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, msg));
                    // Because this throw happens before Commit, the volume record stays in the
                    // CMDB.
                    throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, msg));
                }

                // 処理終了
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, string.Format(Resources.TraceUnbindDiskVolume, Resources.End));
            }
            catch (System.Exception e)
            {
                // 例外ハンドリング処理
                throw ParseException(this.Name, e);
            }
        }

        /// <summary>
        /// 入力パラメータ確認処理
        /// </summary>
        private void ValidateParamter()
        {
            // LUN番号
            if (0 > this.storageProfile.Number)
            {
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorIllegalParameter, "DiskVolumeNumber"));
                throw new OperationException(string.Format(Resources.ErrorIllegalParameter, "DiskVolumeNumber"));
            }
        }
    }
}
