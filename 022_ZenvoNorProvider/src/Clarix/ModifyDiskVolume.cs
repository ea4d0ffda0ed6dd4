/*
 * Renames a LUN on a disk array through the array's command-line tool and then stores the new name
 * in the CMDB. Worker opens one CMDB transaction, validates the profile, reads the array and its
 * volumes, and returns early when the name is unchanged, unless the bind flag forces the rename.
 * The rename syntax depends on the volume's storage pool type. The command is attempted up to the
 * registry retry count plus one times. The transaction is committed only after the matched volume
 * record has been updated. CLI failures update the manager's connection state and leave as
 * OperationException, which then passes through ParseException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// LUN modify class
    /// </summary>
    public class ModifyDiskVolume : ClarixProviderBase, IModifyDiskVolume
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
            // Exposes the profile given to the constructor; Worker reads Number, Name, TargetGuid
            // and the OldVolumeName extended parameter from it.
            get { return storageProfile; }
        }

        /// <summary>
        /// bind flag
        /// </summary>
        private bool fromBindFlag;

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="manager">Manager</param>
        /// <param name="storageProfile">LUN information</param>
        public ModifyDiskVolume(Model.Manager manager, StorageProfile storageProfile)
            : base(manager, false)
        {			
            // fromBindFlag keeps its default of false with this constructor, so Worker skips the
            // rename when Name equals OldVolumeName.
            this.storageProfile = storageProfile;
        }

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="manager">Manager</param>
        /// <param name="storageProfile">LUN information</param>
        /// <param name="fromBindFlag">bind flag</param>
        public ModifyDiskVolume(Model.Manager manager, StorageProfile storageProfile, bool fromBindFlag)
            : base(manager, false)
        {
            // Passing true makes Worker send the rename even when the new name equals
            // OldVolumeName.
            this.fromBindFlag = fromBindFlag;
            this.storageProfile = storageProfile;
        }

        /// <summary> 
        /// worker本体
        /// </summary>
        protected override void Worker()
        {
            // Every exception leaving the body, including the OperationExceptions thrown inside
            // it, is handed to ParseException by the outer catch.
            try
            {
                // 処理開始
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, string.Format(Resources.TraceModifyDiskVolume, Resources.Start));

                try
                {
                    // All DAOs come from this one transaction, and nothing is stored unless
                    // session.Commit at the end is reached; any throw before that leaves the CMDB
                    // unchanged.
                    using (Transaction session = Cmdb.Default.GetTransaction())
                    {
                        ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ConfigurationManagement.Dao.DiskArray>();
                        ConfigurationManagement.Dao.DiskVolume diskVolumeDao = session.GetDao<ConfigurationManagement.Dao.DiskVolume>();
                        ConfigurationManagement.Dao.DiskPartition diskPartitionDao = session.GetDao<ConfigurationManagement.Dao.DiskPartition>();

                        // 入力パラメータ確認処理
                        this.ValidateParamter();

                        // CMDBからDiskArray情報の取得
                        Model.DiskArray diskarray = diskArrayDao.Read(this.storageProfile.TargetGuid);
                        // TargetGuid must name an array known to the CMDB; otherwise the operation
                        // stops before any CLI call.
                        if (diskarray == null)
                        {
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                        // admCmd holds the credential options actually executed, while audit_cmd
                        // is the variant passed as ExecuteCmd's third argument; both are prefixed
                        // to every command below.
                        String admCmd = null;
                        String cmd = null;
                        String audit_cmd = null;

                        // 使用するCommandによってCommand変数に値を設定
                        if (IsNaviseccli(diskarray))
                        {
                            // For this tool the user, password and scope are placed in front of
                            // each command; Decode is applied to the stored password only for the
                            // executed line, while audit_cmd carries it as stored.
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
                            // The other tool gets no credential options here, so both prefixes are
                            // empty and every command starts with " -h" and the array address.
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

                        // 変更前と変更後が同じで強制的な変更指定しない場合は処理終了
                        if (!this.fromBindFlag &&
                            this.storageProfile.Name == this.storageProfile.ExtendedParameters["OldVolumeName"])
                        {
                            // Volume名に変更がない場合
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, "The process skipped because volume is no change.");
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, string.Format(Resources.TraceModifyDiskVolume, Resources.End));
                            return;
                        }

                        // The pool decides which rename syntax is used; it stays null when no CMDB
                        // volume has this number or when the volume's pool record is missing.
                        ConfigurationManagement.Dao.StoragePool storagePoolDao = session.GetDao<ConfigurationManagement.Dao.StoragePool>();
                        Model.StoragePool storagePool = null;
                        if (diskVolume != null)
                        {
                            storagePool = storagePoolDao.Read(diskVolume.StoragePoolId);
                            // A missing pool only produces a warning; with storagePool null the
                            // loop falls back to the chglun form.
                            if (storagePool == null)
                            {
                                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN
                                    , string.Format("StoragePool is not exist in CMDB [{0}].", diskarray.Name));
                            }
                        }

                        // The name is quoted so that spaces or quotes in it reach the tool as one
                        // argument; a null Name was already rejected by ValidateParamter, and
                        // iterating it in QuoteArgument would throw.
                        String diskVolumeName = QuoteArgument(this.storageProfile.Name);

                        // LUN Nameの変更処理（リトライ処理追加）
                        int loopCount;
                        // With retrycnt 2 the loop makes at most three attempts, sleeping
                        // BindWaitTime after each failed one; with a retrycnt of -1 no attempt
                        // runs, and loopCount 0 already equals retrycnt + 1, so the retry-over
                        // error is raised.
                        int retrycnt = GetBindCntFromRegistry();
                        for (loopCount = 0; loopCount < (retrycnt + 1); loopCount++)
                        {
                            // Only CliErrorException is retried here; any other exception from
                            // ExecuteCmd leaves the loop at once and reaches the outer catch
                            // blocks.
                            try
                            {
                                // NavicliからLUN Nameの変更
                                if (storagePool == null
                                 || storagePool.Type == StoragePoolType.RAIDGROUP)
                                {
                                    //Output
                                    ExecuteCmd(cmd, admCmd + " -h " + diskarray.IpAddress
                                            + " chglun -l " + this.storageProfile.Number
                                            + " -name " + diskVolumeName
                                        , audit_cmd + " -h " + diskarray.IpAddress
                                            + " chglun -l " + this.storageProfile.Number
                                            + " -name " + diskVolumeName
                                        );
                                }
                                else
                                {
                                    //Output
                                    ExecuteCmd(cmd, admCmd + " -h " + diskarray.IpAddress
                                            + " lun -modify -l " + this.storageProfile.Number
                                            + " -newName " + diskVolumeName
                                            + " -o"
                                        , audit_cmd + " -h " + diskarray.IpAddress
                                            + " lun -modify -l " + this.storageProfile.Number
                                            + " -newName " + diskVolumeName
                                            + " -o"
                                        );
                                }
                            }
                            catch (CliErrorException ex)
                            {
                                // When a failed attempt returns CLI output, that output is checked
                                // for the agent-not-running case, which marks the manager FAILED;
                                // the attempt is still retried.
                                String msg = null;
                                if (ex.Output != null)
                                {
                                    bool agentnotrun = CheckAgentNotRunnning(ex.Output);
                                    if (agentnotrun)
                                    {
                                        ManagerStateUpdate(Manager, ConnectionStatus.FAILED);
                                    }
                                    msg = string.Format(Resources.ErrorID, ex.ErrId);
                                }
                                else
                                {
                                    // Without CLI output, only the exception message is logged.
                                    msg = ex.Message;
                                }

                                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                    string.Format(Resources.ErrorNavicliOperationFailed, msg));
                                // 設定値取得
                                System.Threading.Thread.Sleep(Provider.Properties.Settings.Default.BindWaitTime);
                                // continue skips the SUCCEEDED update and the break, so only a
                                // failure on the last attempt leaves loopCount at retrycnt + 1.
                                continue;
                            }
                            // This is reached only when ExecuteCmd returns without throwing, and
                            // it can replace a FAILED state set by an earlier attempt.
                            ManagerStateUpdate(Manager, ConnectionStatus.SUCCEEDED);
                            break;
                        }
                        // リトライ終了
                        if (loopCount == (retrycnt + 1))
                        {
                            // loopCount equals retrycnt + 1 only when every attempt failed,
                            // because a success breaks out with a smaller value.
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, Resources.ErrorDiskVolumeCreateIsRetryOver));
                            throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, Resources.ErrorDiskVolumeCreateIsRetryOver));
                        }
                        
                        // By this point the rename has already been sent to the array. When no
                        // CMDB volume had this number, the method throws here instead, so the
                        // transaction is never committed.
                        if (diskVolume != null)
                        {
                            // 変更したDiskVolume情報をCMDB登録
                            diskVolume.Name = this.storageProfile.Name;
                            // Only Name is changed on the matched record before it is written
                            // back.
                            diskVolumeDao.Update(diskVolume);
                        }
                        else
                        {
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, Resources.ErrorDiskVolumeModifyIsRetryOver));
                            throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, Resources.ErrorDiskVolumeModifyIsRetryOver));
                        } 

                        ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG,
                            string.Format(Resources.TraceDiskVolumeModified, diskVolume.Name, this.storageProfile.DiskType));
                        // Commit is the last step; the unchanged-name path returned earlier
                        // without committing, so it stores nothing.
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
                    // The CLI error is rethrown as OperationException, which the outer catch then
                    // passes through ParseException.
                    throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, msg));
                }

                // 処理終了
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, string.Format(Resources.TraceModifyDiskVolume, Resources.End));
            }
            catch (System.Exception e)
            {
                // 例外ハンドリング処理
                throw ParseException(this.Name, e);
            }
        }

        /// <summary>
        /// コマンドライン引数として1つの値になるよう引用符で囲む
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>引用符付きの値</returns>
        private static string QuoteArgument(string value)
        {
            // The value is wrapped in double quotes following the Windows command-line parsing
            // rule: backslashes are literal unless they come right before a double quote or the
            // closing quote.
            StringBuilder sb = new StringBuilder("\"");
            // Counts a run of backslashes that has not yet been written, because how many to emit
            // depends on the character that follows.
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // Before a quote, each pending backslash is doubled and one more backslash
                    // escapes the quote. For a\"b, 2*1+1 = 3 backslashes are written, giving
                    // "a\\\"b".
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Before any other character the run is written unchanged, so C:\x stays C:\x
                    // inside the quotes.
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(c);
            }
            // A trailing run is doubled so that it cannot escape the closing quote: dir\ becomes
            // "dir\\". An empty value yields just the two quotes.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// 入力パラメータ確認処理
        /// </summary>
        private void ValidateParamter()
        {
            // LUN番号
            if (0 > this.storageProfile.Number)
            {
                // Negative LUN numbers are rejected; zero passes.
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorIllegalParameter, "DiskVolumeNumber"));
                throw new OperationException(string.Format(Resources.ErrorIllegalParameter, "DiskVolumeNumber"));
            }

            // 名前
            if (this.storageProfile.Name == null)
            {
                // Only null is rejected here; an empty name passes and becomes an empty quoted
                // argument.
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorIllegalParameter, "DiskVolumeName"));
                throw new OperationException(string.Format(Resources.ErrorIllegalParameter, "DiskVolumeName"));
            }
        }
    }
}
