/*
 * Refreshes one disk array's stored record from the array itself and writes it back. It finds the
 * first stored manager of type Clarix and runs getall -array through the array's command line
 * tool. It then passes the output and the disk array to AnalyzeArrayData, and updates and commits
 * the record inside one transaction. On a CLI error it sets the manager's connection state, sends
 * a message through NotifyMessage and throws OperationException before Update runs, so nothing is
 * written. Every exception leaves through ParseException.
 */
using System;
using System.Reflection;
using System.Text;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Management;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Ism;
using ZenvoNor.Ism.PathCheck;
using ZenvoNor.Plugin;
using ZenvoNor.Provider.StorageProvider.Properties;
using SystemProvisioning;


namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// ディスクアレイ情報更新処理。
    /// </summary>
    class ModifyDiskArray : ClarixProviderBase, IModifyDiskArray
    {
        /// <summary>
        /// ディスクアレイ情報。
        /// </summary>
        private DiskArray diskArray;

        /// <summary>
        /// アカウント情報の更新。
        /// </summary>
        private bool updatePassword;

        /// <summary>
        /// ディスクアレイ情報取得。
        /// </summary>
        public DiskArray DiskArray
        {
            get { return diskArray; }
        }
        /// <summary>
        /// アカウント情報の更新取得。
        /// </summary>
        public bool UpdatePassword
        {
            get { return updatePassword; }
        }

        /// <summary>
        /// _ModifyDiskArray.cs コンストラクタ。
        /// 引数で入力されたディスクアレイ、アカウント情報の更新を設定。
        /// </summary>
        /// <param name="diskArray">ディスクアレイ情報。</param>
        /// <param name="updatePassword">アカウント情報の更新。</param>
        public ModifyDiskArray(DiskArray diskArray, bool updatePassword)
            : base(null, false)
        {
            // The base receives no manager, so Worker looks one up itself for its connection state
            // updates.
            this.diskArray = diskArray;
            // updatePassword is passed unchanged to the DiskArray DAO's Update call.
            this.updatePassword = updatePassword;
        }

        /// <summary>
        /// 実装処理。
        /// </summary>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(
                        MethodBase.GetCurrentMethod().ReflectedType.Name,
                        DLevel.TRACE,
                        string.Format(Resources.TraceModifyDiskArray, Resources.Start));

                String ssOption = null;
                String ssOptionKeep = null;
                String exeName = null;
                // The option strings are built before the transaction opens. ssOption and
                // ssOptionKeep differ only in whether the password went through Encoding.Decode,
                // and navicli gets neither.
                if (IsNaviseccli(diskArray))
                {
                    exeName = "naviseccli.exe";
                    ssOption = "-User " + diskArray.UserId + " -Password " + Encoding.Decode(diskArray.Password) + " -Scope " + diskArray.Scope;
                    ssOptionKeep = "-User " + diskArray.UserId + " -Password " + diskArray.Password + " -Scope " + diskArray.Scope;
                }
                else
                {
                    exeName    = "navicli.exe";
                    ssOption   = "";
                    ssOptionKeep = "";
                }
                String strOutput = null;
                //Managerの情報読み込み
                Manager CheckManager = null;
                // One transaction covers the manager lookup, the update and the commit. Leaving
                // the block through an exception skips Commit.
                using (var transaction = Cmdb.Default.GetTransaction())
                {
                    var diskArrayMapper     = transaction.GetDao<ConfigurationManagement.Dao.DiskArray>();
                    var managerMapper = transaction.GetDao<ConfigurationManagement.Dao.Manager>();
                    foreach (var manager in managerMapper.Enumerate())
                    {
                        // The first stored Clarix manager is used; if there is none,
                        // CheckManager stays null and is passed as null to ManagerStateUpdate.
                        if ( manager.Type == ManagerType.Clarix)
                        {
                            CheckManager = manager;
                            break;
                        }
                    }

                    //ストレージシステム情報取得＋ﾊﾟｽ情報取得
                    try
                    {
                        // The CLI call runs while the transaction is open, so the transaction
                        // stays open for as long as the command takes.
                        strOutput = ExecuteCmd(exeName,
                                                ssOption + " -h " + diskArray.IpAddress + " getall -array",
                                                ssOptionKeep + " -h " + diskArray.IpAddress + " getall -array");
                        // CONNECT is set before AnalyzeArrayData runs, so a non-CLI failure inside
                        // AnalyzeArrayData does not undo it.
                        ManagerStateUpdate(CheckManager, ConnectionStatus.CONNECT);
                        AnalyzeArrayData(strOutput, diskArray);
                    }
                    catch (CliErrorException err)
                    {
                        string errLog;
                        // Id 0 marks DISCONNECT and logs the exception message. Other ids mark
                        // DISCONNECT only when CheckAgentNotRunnning returns true for the output.
                        if (err.ErrId == 0)
                        {
                            ManagerStateUpdate(CheckManager, ConnectionStatus.DISCONNECT);
                            errLog = err.Message;
                        }
                        else
                        {
                            if (err.Output != null)
                            {
                                bool isrun = CheckAgentNotRunnning(err.Output);
                                if (isrun == true)
                                {
                                    ManagerStateUpdate(CheckManager, ConnectionStatus.DISCONNECT);
                                }
                            }
                            errLog = string.Format(Resources.ErrorID, err.ErrId);
                        }

                        ClarixProviderLog.DebugLog(
                                MethodBase.GetCurrentMethod().ReflectedType.Name,
                                DLevel.ERROR,
                                string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, errLog));
                        // Unlike the read operations, this handler also reports the failure
                        // through NotifyMessage before throwing.
                        NotifyMessage(Resources.ErrorNavicliOperationFailed, errLog);
                        throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, errLog));
                    }
                    // ディスクアレイ情報更新。
                    diskArrayMapper.Update(diskArray, updatePassword);

                    // トランザクションコミット。
                    transaction.Commit();

                    // 正常完了時は TRACE Endのみとする。
                    ClarixProviderLog.DebugLog(
                        MethodBase.GetCurrentMethod().ReflectedType.Name,
                        DLevel.TRACE,
                        string.Format(Resources.TraceModifyDiskArray, Resources.End));
                }
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
