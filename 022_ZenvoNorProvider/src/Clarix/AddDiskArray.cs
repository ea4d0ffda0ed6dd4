/*
 * Registers a new disk array under a manager inside one configuration database transaction. After
 * DuplicateDiskArray is given the array, the code runs the array CLI's getall -array against the
 * array's address and lets AnalyzeArrayData fill the array from the output. It then stores the
 * array as managed, connects it to the manager and commits. Any failure is passed through
 * ParseException.
 */
using System;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// ディスクアレイ情報追加処理: reads the array's name and UID (getall -array) and registers it
    /// under the manager.
    /// </summary>
    class AddDiskArray : ClarixProviderBase, IAddDiskArray
    {
        /// <summary>
        /// ディスクアレイ情報。
        /// </summary>
        private DiskArray diskArray;

        /// <summary>
        /// ディスクアレイ情報取得。
        /// </summary>
        public DiskArray DiskArray
        {
            get { return diskArray; }
        }

        /// <summary>
        /// The array passed in is changed in place (at least its Type and statuses) and then
        /// stored, so the caller sees the final values through DiskArray.
        /// </summary>
        public AddDiskArray(Manager manager, DiskArray diskArray)
            : base(manager, false)
        {
            this.diskArray = diskArray;
        }

        /// <summary>
        /// 実装処理。
        /// </summary>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, "AddDiskArray " + Resources.Start);
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    ConfigurationManagement.Dao.DiskArray diskArrayDao = transaction.GetDao<ConfigurationManagement.Dao.DiskArray>();
                    DuplicateDiskArray(Manager, diskArray, transaction);

                    // navicli is run with no credentials, while naviseccli also gets -User,
                    // -Password and -Scope. Two option strings are built: one with the decoded
                    // password, used to run the command, and one that keeps the password as
                    // stored, passed as ExecuteCmd's second argument.
                    String exeName = "navicli.exe";
                    String ssOption = "";
                    String ssOptionKeep = "";
                    if (IsNaviseccli(diskArray))
                    {
                        exeName = "naviseccli.exe";
                        ssOption = "-User " + diskArray.UserId + " -Password " + Encoding.Decode(diskArray.Password) + " -Scope " + diskArray.Scope;
                        ssOptionKeep = "-User " + diskArray.UserId + " -Password " + diskArray.Password + " -Scope " + diskArray.Scope;
                    }
                    try
                    {
                        AnalyzeArrayData(ExecuteCmd(exeName, ssOption + " -h " + diskArray.IpAddress + " getall -array",
                                                    ssOptionKeep + " -h " + diskArray.IpAddress + " getall -array"), diskArray);
                    }
                    catch (CliErrorException e)
                    {
                        // An ErrId of 0 means the exception's own message is the reason; any other
                        // ErrId is shown through the ErrorID text.
                        String errorReason = e.ErrId == 0 ? e.Message : string.Format(Resources.ErrorID, e.ErrId);
                        ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, errorReason));
                        throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, errorReason));
                    }
                    // Type and statuses are set before Create so the stored record has them.
                    // Commit comes last, so a failure in Create or Connect commits nothing.
                    diskArray.Type = Resources.Clarix;
                    diskArray.ManagedStatus = ManagedStatus.Managed;
                    diskArray.ManagedSubStatus = ManagedSubStatus.Normal;
                    diskArrayDao.Create(diskArray);
                    diskArrayDao.Connect(Manager, new DiskArrayCollection() { diskArray });
                    transaction.Commit();
                }
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, "AddDiskArray " + Resources.End);
            }
            catch (Exception e)
            {
                // Every exception, including the OperationException thrown above, leaves through
                // ParseException with this operation's name.
                throw ParseException(Name, e);
            }
        }
    }
}
