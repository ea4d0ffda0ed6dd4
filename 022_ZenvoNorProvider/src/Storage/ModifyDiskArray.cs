/*
 * Updates whether a disk array records the block IOPS capability, then writes that array back to
 * the CMDB. Worker runs Modify, holding the operation lock only when one was supplied. Modify
 * reads the stored array and clears the capability bit when the caller's object lacks it.
 * Otherwise it connects to the array over SSH, confirms that the serial number matches, and sets
 * or clears the bit from the capability the array reports. The update and commit run under the
 * collection lock when one is supplied. A thread abort is reported as a canceled operation, and
 * other errors are mapped by ParseException.
 */
using System;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// ストレージ装置情報修正
    /// </summary>
    public class ModifyDiskArray : StorageCommonOperationBase, IModifyDiskArray
    {
        /// <summary>
        /// ディスクアレイ情報を取得
        /// </summary>
        public Model.DiskArray DiskArray { get; protected set; }

        /// <summary>
        /// パスワード更新有無を取得
        /// </summary>
        public bool UpdatePassword { get; protected set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="diskArray">装置情報</param>
        /// <param name="updatePassword">パスワード更新要否</param>
        /// <param name="opeLock">ロックオブジェクト</param>
        /// <param name="logging">ロギングデリゲート</param>
        public ModifyDiskArray(Model.DiskArray diskArray, Boolean updatePassword, object opeLock, Action<string, DLevel, string, Exception> logging)
            : base(null, opeLock, logging)
        {
            // The manager passed to the base is null, and opeLock becomes the only lock; with this
            // constructor no collection lock is set.
            this.DiskArray = diskArray;
            // Passed on to the DAO Update call, together with the array record.
            this.UpdatePassword = updatePassword;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="diskArray">装置情報</param>
        /// <param name="updatePassword">パスワード更新要否</param>
        /// <param name="addDel">ロックオブジェクト</param>
        /// <param name="collect">ロックオブジェクト</param>
        /// <param name="logging">ロギングデリゲート</param>
        public ModifyDiskArray(Model.DiskArray diskArray, Boolean updatePassword, object addDel, object collect, Action<string, DLevel, string, Exception> logging)
            : base(null, null, addDel, collect, logging)
        {
            // This constructor passes a null operation lock, so Worker runs Modify unlocked and
            // only the collect lock guards the write.
            this.DiskArray = diskArray;
            this.UpdatePassword = updatePassword;
        }

        /// <summary>
        /// オペレーション本体
        /// </summary>
        protected override void Worker()
        {
            // Logging goes through the delegate given to the constructor; with a null delegate
            // nothing is logged.
            try
            {
                Logging(Name, DLevel.DEBUG, string.Format(Resources.TraceModifyDiskArray, Resources.Start));

                // Holding the operation lock keeps Modify from running at the same time as other
                // operations that share the same lock object.
                if (this.opeLockObj != null)
                {
                    lock (this.opeLockObj)
                    {
                        Modify();
                    }
                }
                else
                {
                    Modify();
                }

                Logging(Name, DLevel.DEBUG, string.Format(Resources.TraceModifyDiskArray, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                // A thread abort is logged as a cancellation and reported through
                // OperationCompleted; the runtime re-raises ThreadAbortException at the end of
                // this catch unless the abort is reset.
                Logging(Name, DLevel.DEBUG, string.Format(Resources.TraceOperationCanceled, Name));
                this.OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                // ParseException returns OperationException and the pass-through types unchanged
                // and maps data-access and CLI exceptions.
                throw ParseException(Name, e);
            }
        }

        /// <summary>
        /// Modifyの処理
        /// </summary>
        private void Modify()
        {
            // The read and the update share one transaction; a throw before Commit, such as a
            // serial mismatch, stores nothing.
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ConfigurationManagement.Dao.DiskArray>();

                // The CMDB copy is what gets written back. Among the caller's array fields, only
                // Identifier and the BlockIOPS bit of UsesCapability are used in this method.
                ZenvoNor.Model.DiskArray diskArray = diskArrayDao.Read(this.DiskArray.Identifier);

                if (diskArray == null)
                {
                    Logging(Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                    throw new OperationException(Resources.ErrorNotExistDiskArray);
                }

                // When the caller's object lacks the BlockIOPS bit, the stored bit is cleared
                // without contacting the array. Only that bit is changed, and any other capability
                // bits keep their stored values.
                if ((this.DiskArray.UsesCapability & StorageCapability.BlockIOPS) == 0)
                {
                    diskArray.UsesCapability &= ~(StorageCapability.BlockIOPS);
                    Logging(Name, DLevel.DEBUG, string.Format(Resources.InformatinFunctionUsesSuspended, diskArray.Name, StorageCapability.BlockIOPS.ToString()));
                    NotifyMessage(EventHistoryLevel.Information, Resources.InformatinFunctionUsesSuspended, new object[] { diskArray.Name, StorageCapability.BlockIOPS.ToString() });
                }
                else
                {
                    // The array address stored in the CMDB, not the caller's object, is used for
                    // the SSH connection, and the connection is disposed when the block ends.
                    using (iSMCLISshConnection con = new iSMCLISshConnection(diskArray.IpAddress.ToString()))
                    {
                        iSMview ismview = new iSMview(con);
                        // InvokeCommand must run before SerialNumber and CapabilityOfIops are
                        // read, since those values come from its result.
                        ismview.InvokeCommand();
                        // A different serial number means the stored address now reaches another
                        // array, so the operation stops before anything is written.
                        if (diskArray.SerialNumber != ismview.SerialNumber)
                        {
                            Logging(Name, DLevel.ERROR, string.Format(Resources.ErrorInvalidDiskArray, diskArray.IpAddress, ismview.SerialNumber));
                            throw new OperationException(string.Format(Resources.ErrorInvalidDiskArray, diskArray.IpAddress, ismview.SerialNumber));
                        }

                        // When the capability is not supported or is unavailable, the bit is
                        // cleared and a warning is both logged and sent as a notification.
                        if (ismview.CapabilityOfIops == iSMview.CapabilityOfIOPS.NotSupported)
                        {
                            diskArray.UsesCapability &= ~(StorageCapability.BlockIOPS);
                            Logging(Name, DLevel.WARN, string.Format(Resources.WarningFunctioNotSupported, diskArray.Name, StorageCapability.BlockIOPS.ToString()));
                            NotifyMessage(EventHistoryLevel.Warning, string.Format(Resources.WarningFunctioNotSupported, diskArray.Name, StorageCapability.BlockIOPS.ToString()));
                        }
                        else if (ismview.CapabilityOfIops == iSMview.CapabilityOfIOPS.Unavailable)
                        {
                            diskArray.UsesCapability &= ~(StorageCapability.BlockIOPS);
                            Logging(Name, DLevel.WARN, string.Format(Resources.WarningFunctionLicenseInvalid, diskArray.Name, StorageCapability.BlockIOPS.ToString()));
                            NotifyMessage(EventHistoryLevel.Warning, string.Format(Resources.WarningFunctionLicenseInvalid, diskArray.Name, StorageCapability.BlockIOPS.ToString()));
                        }
                        else
                        {
                            // Any other reported capability value sets the bit.
                            diskArray.UsesCapability |= StorageCapability.BlockIOPS;
                        }
                    }
                }

                // Holding the collection lock keeps the update and commit from interleaving with
                // other code that shares the same lock object.
                if (this.collectLockObj != null)
                {
                    lock (this.collectLockObj)
                    {
                        diskArrayDao.Update(diskArray, this.UpdatePassword);
                        session.Commit();
                    }
                }
                else
                {
                    diskArrayDao.Update(diskArray, this.UpdatePassword);
                    session.Commit();
                }
            }
        }
    }
}
