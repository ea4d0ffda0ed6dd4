/*
 * Runs one IOPS change against a disk array and records the result in the configuration database.
 * Worker logs the start, takes the shared operation lock, opens a database transaction, finds the
 * array by the profile's TargetGuid and opens an iSM CLI SSH connection to its IP address. It
 * seizes the configuration, lets the subclass's Apply send its commands and releases the seize
 * even when Apply fails. It then reads the returned pool's IOPS settings back and commits.
 * Subclasses supply only TraceFormat and Apply; ReadPool is a helper for them.
 */
using System;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// What the two IOPS operations share: under the provider's lock, the array of the profile
    /// (its TargetGuid), an iSM CLI session with the configuration seized while the settings
    /// change, and the pool read back into the database.
    /// </summary>
    public abstract class SetIOPSOperationBase : StorageCommonOperationBase
    {
        /// <summary>
        /// Set once by the constructor. Apply reads its fields; Worker uses only TargetGuid.
        /// </summary>
        public StorageProfile StorageProfile { get; private set; }

        protected SetIOPSOperationBase(Manager manager, StorageProfile storageProfile, object opeLock, Action<string, DLevel, string, Exception> logging)
            : base(manager, opeLock, logging)
        {
            StorageProfile = storageProfile;
        }

        protected SetIOPSOperationBase(Manager manager, StorageProfile storageProfile, object opeLock, object addDel, object collect, Action<string, DLevel, string, Exception> logging)
            : base(manager, opeLock, addDel, collect, logging)
        {
            StorageProfile = storageProfile;
        }

        /// <summary>
        /// One-placeholder trace format that Worker fills with Start and later End.
        /// </summary>
        protected abstract string TraceFormat { get; }

        /// <summary>Sends the settings; hands back the pool to read again.</summary>
        protected abstract Model.StoragePool Apply(Transaction session, DiskArray diskArray, iSMCLISshConnection connection);

        protected override void Worker()
        {
            try
            {
                Logging(Name, DLevel.DEBUG, string.Format(TraceFormat, Resources.Start));
                // With opeLockObj null, a fresh object is locked, so only a shared non-null lock
                // keeps operations apart.
                lock (opeLockObj ?? new object())
                {
                    using (Transaction session = Cmdb.Default.GetTransaction())
                    {
                        DiskArray diskArray = session.GetDao<ConfigurationManagement.Dao.DiskArray>().Read(StorageProfile.TargetGuid);
                        if (diskArray == null)
                        {
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                        using (var connection = new iSMCLISshConnection(diskArray.IpAddress.ToString()))
                        {
                            // Seize on is sent before the try, so if it fails Apply is never
                            // called and no seize off is sent.
                            new iSMcfgSetseize(connection) { Mode = iSMcfgSetseize.SeizeMode.on }.InvokeCommand();
                            Model.StoragePool pool;
                            try
                            {
                                pool = Apply(session, diskArray, connection);
                            }
                            finally
                            {
                                new iSMcfgSetseize(connection) { Mode = iSMcfgSetseize.SeizeMode.off }.InvokeCommand();
                            }
                            // A null pool skips the read-back. ReadIOPS runs after the seize is
                            // released and logs through Logging under this operation's Name.
                            if (pool != null) StorageUtility.ReadIOPS(session, connection, diskArray, pool, (lvl, msg, e) => Logging(Name, lvl, msg, e));
                        }
                        // Reached only when every step succeeded; any exception leaves the
                        // transaction uncommitted when it is disposed.
                        session.Commit();
                    }
                }
                Logging(Name, DLevel.DEBUG, string.Format(TraceFormat, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                Logging(Name, DLevel.DEBUG, string.Format(Resources.TraceOperationCanceled, Name));
                this.OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                // ParseException turns any other failure into the exception thrown to the caller,
                // including OperationException and parse errors from Apply.
                throw ParseException(Name, e);
            }
        }

        /// <summary>
        /// Returns the first pool of this array with the given id in the database. Throws
        /// OperationException naming poolId when none exists.
        /// </summary>
        protected Model.StoragePool ReadPool(Transaction session, DiskArray diskArray, string poolId)
        {
            Model.StoragePool pool = session.GetDao<ConfigurationManagement.Dao.StoragePool>().Enumerate(diskArray, poolId).FirstOrDefault();
            if (pool == null)
            {
                throw new OperationException(string.Format(Resources.ErrorNotExistStoragePool, poolId));
            }
            return pool;
        }
    }
}
