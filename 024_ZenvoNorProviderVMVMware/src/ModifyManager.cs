/*
 * Applies an edited VM manager record. It first checks the edit against existing managers. When
 * the type is ESX, a column is flagged as modified, or a user id or password is set, it opens and
 * closes a test connection and drops the cached connection and event monitor of the stored record.
 * It then writes the record to the CMDB and registers a new event monitor for it.
 */
using System;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public class ModifyManager : ManagerOperation, IModifyManager
    {
        /// <summary>
        /// Set once in the constructor and passed to CmdbUtility.UpdateManager, which decides
        /// whether the password column is written along with the other changes.
        /// </summary>
        private bool updatePassword;

        public bool UpdatePassword
        {
            get
            {
                return this.updatePassword;
            }
        }

        public ModifyManager(Manager manager, bool updatePassword)
            : base(manager, 3600) // CmdbUpdate can take a lot of time.
        {
            this.updatePassword = updatePassword;
        }

        /// <summary>
        /// オペレーションの実装部です
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + this.ManagerString);

            // The result is kept before the duplicate check so that it can later force a reconnect
            // when any changed column makes the old connection stale.
            bool isModifiedColumnsValid = InvalidateUnmodifiedColumns(this.Manager);
            this.CheckNotAlreadyExists(this.Manager, this.Manager.Type);
            this.ProgressPercentage = 10;

            // A reconnect is forced for ESX managers and whenever connection details may have
            // changed. Otherwise the cached connection is kept as it is.
            if (this.Manager.Type == ManagerType.ESX
                || isModifiedColumnsValid
                || !string.IsNullOrEmpty(this.Manager.UserId)
                || !string.IsNullOrEmpty(this.Manager.Password))
            {
                // If the new settings cannot connect, the exception from this call aborts the
                // operation before anything is written to the CMDB. A successful connection is
                // used only as a test and is closed straight away.
                Connection conv = GetUnmanagedConnection(this.Manager, false);

                try
                {
                    // Errors on disconnect are ignored because the test connection has already
                    // proved the settings work.
                    conv.Disconnect();
                }
                catch
                {
                    // do nothing.
                }

                this.ProgressPercentage = 15;

                // Shared disposed connection instance.
                DisposeOldConnection();
            }

            this.ProgressPercentage = 20;

            // Any status other than Connected is stored as Disconnected, so an intermediate state
            // is not persisted with the edited record.
            if (this.Manager.ConnectionStatus != ConnectionStatus.Connected)
            {
                this.Manager.ConnectionStatus = ConnectionStatus.Disconnected;
            }

            CmdbUtility.UpdateManager(this.Manager, this.updatePassword);
            // The monitor is added after the CMDB update, so it is built from the saved record and
            // replaces the one removed in DisposeOldConnection.
            EventManage.Instance.AddEventMonitor(this.Manager);

            this.ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok : " + this.ManagerString);
        }

        /// <summary>
        /// Loads the manager as it is currently stored, under the same Identifier, then stops its
        /// event monitor and releases its cached connection. Every failure is swallowed, so a
        /// missing or already released entry does not block the modification.
        /// </summary>
        private void DisposeOldConnection()
        {
            try
            {
                Manager oldManager = this.GetManager(this.Manager.Identifier);
                EventManage.Instance.RemoveEventMonitor(oldManager);
                Connection oldConnection = GetConnection(oldManager);
                oldConnection.Release();
            }
            catch (Exception)
            {
                // do nothing
            }
        }
    }
}
