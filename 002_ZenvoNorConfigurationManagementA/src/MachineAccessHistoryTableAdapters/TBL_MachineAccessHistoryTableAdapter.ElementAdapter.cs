/*
 * Maps MachineAccessHistory model objects to rows of a database table through a typed table
 * adapter that shares one session-bound set of SqlCommands. InsertAndGetId and UpdateById bind 30
 * column values to a stored command by parameter position. They open the connection only if it is
 * not already open, and close it only if they opened it. Create and Update turn a model into those
 * calls, stamping the calling thread id and the current time on each write. Read, ReadLatest and
 * the Enumerate variants pick a stored command, bind an optional id through Utility, and hand
 * every row to ModelReader.MachineAccessHistory. The session passed to the constructor is attached
 * to the adapter and commands before any of these run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.ConfigurationManagement.Adapter;
using ZenvoNor.Model;

namespace ZenvoNor.ConfigurationManagement.Adapter.MachineAccessHistoryTableAdapters {
    using MachineAccessHistory = ZenvoNor.Model.MachineAccessHistory;
    using Machine = ZenvoNor.Model.Machine;
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    internal partial class TBL_MachineAccessHistoryTableAdapter : ElementTableAdapterBase<MachineAccessHistory>, IElementTableAdapter<MachineAccessHistory> {
        
        /// <summary>
        /// Binds its 30 arguments by position to the command at QueryIndex_InsertAndGetId and runs
        /// it with ExecuteScalar. It returns the first column of the first row, or null when there
        /// is none. Nothing is bound by name, so the argument order must match the command's
        /// parameter order exactly. Create is the caller in this file and casts the result to Guid,
        /// so that first result column has to hold a Guid for Create to succeed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual object InsertAndGetId(global::System.Nullable<System.Guid> MachineId, global::System.Nullable<System.Guid> MachineUuid, string MachineName, global::System.Nullable<System.DateTime> Entry, global::System.Nullable<int> Revision, global::System.Nullable<System.DateTime> RevisionStart, global::System.Nullable<System.DateTime> RevisionEnd, global::System.Nullable<System.Guid> MachineProfileId, global::System.Nullable<System.Guid> ResourcePoolCompoundId, global::System.Nullable<System.DateTime> ServiceStart, global::System.Nullable<System.DateTime> ServiceEnd, global::System.Nullable<System.DateTime> PowerOn, global::System.Nullable<System.DateTime> PowerOff, global::System.Nullable<System.DateTime> Suspend, global::System.Nullable<System.DateTime> Running, global::System.Nullable<System.DateTime> Pool, global::System.Nullable<System.DateTime> CollectSoftware, global::System.Nullable<int> RevisionPowerOnMinutes, global::System.Nullable<int> TotalPowerOnMinutes, global::System.Nullable<int> RevisionRunningMinutes, global::System.Nullable<int> TotalRunningMinutes, global::System.Nullable<System.DateTime> Charged, global::System.Nullable<System.DateTime> Reconstruct, global::System.Nullable<System.DateTime> Gathered, global::System.Nullable<System.DateTime> DeleteMachine, string GroupPath, string ProfileName, string ResourcePoolName, string ThreadId, global::System.Nullable<System.DateTime> LastUpdateDate) {

            // The same SqlCommand instance from CommandCollection is reused on every call. Each
            // position is overwritten below, all 30 of them, so no value from an earlier call
            // survives into this one.
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_InsertAndGetId];
            // A nullable argument without a value becomes DBNull.Value, which the provider sends
            // as SQL NULL. A present value is unboxed and stored as its plain type, here a Guid.
            if ((MachineId.HasValue == true)) {
                command.Parameters[0].Value = ((System.Guid)(MachineId.Value));
            }
            else {
                command.Parameters[0].Value = ((object)(global::System.DBNull.Value));
            }
            if ((MachineUuid.HasValue == true)) {
                command.Parameters[1].Value = ((System.Guid)(MachineUuid.Value));
            }
            else {
                command.Parameters[1].Value = ((object)(global::System.DBNull.Value));
            }
            // Strings are tested for null only. An empty string is sent as an empty string, and
            // only a null reference becomes SQL NULL.
            if ((MachineName == null)) {
                command.Parameters[2].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[2].Value = ((string)(MachineName));
            }
            // Date arguments are bound as given. Create and Update have already run each model
            // date through Utility.ConvertDate before it reaches this point.
            if ((Entry.HasValue == true)) {
                command.Parameters[3].Value = ((System.DateTime)(Entry.Value));
            }
            else {
                command.Parameters[3].Value = ((object)(global::System.DBNull.Value));
            }
            // Revision is bound as an int. For example, Revision = 3 binds 3, while a Revision
            // with no value binds NULL.
            if ((Revision.HasValue == true)) {
                command.Parameters[4].Value = ((int)(Revision.Value));
            }
            else {
                command.Parameters[4].Value = ((object)(global::System.DBNull.Value));
            }
            if ((RevisionStart.HasValue == true)) {
                command.Parameters[5].Value = ((System.DateTime)(RevisionStart.Value));
            }
            else {
                command.Parameters[5].Value = ((object)(global::System.DBNull.Value));
            }
            if ((RevisionEnd.HasValue == true)) {
                command.Parameters[6].Value = ((System.DateTime)(RevisionEnd.Value));
            }
            else {
                command.Parameters[6].Value = ((object)(global::System.DBNull.Value));
            }
            if ((MachineProfileId.HasValue == true)) {
                command.Parameters[7].Value = ((System.Guid)(MachineProfileId.Value));
            }
            else {
                command.Parameters[7].Value = ((object)(global::System.DBNull.Value));
            }
            if ((ResourcePoolCompoundId.HasValue == true)) {
                command.Parameters[8].Value = ((System.Guid)(ResourcePoolCompoundId.Value));
            }
            else {
                command.Parameters[8].Value = ((object)(global::System.DBNull.Value));
            }
            if ((ServiceStart.HasValue == true)) {
                command.Parameters[9].Value = ((System.DateTime)(ServiceStart.Value));
            }
            else {
                command.Parameters[9].Value = ((object)(global::System.DBNull.Value));
            }
            // From ServiceEnd onward, the parameter position comes from a QueryIndex_ constant
            // instead of a literal. Changing one of those constants therefore also moves where the
            // matching column value is bound, in this method and in UpdateById.
            if ((ServiceEnd.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataByNotAvailableMachine].Value = ((System.DateTime)(ServiceEnd.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByNotAvailableMachine].Value = ((object)(global::System.DBNull.Value));
            }
            if ((PowerOn.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataByNotCharged].Value = ((System.DateTime)(PowerOn.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByNotCharged].Value = ((object)(global::System.DBNull.Value));
            }
            if ((PowerOff.HasValue == true)) {
                command.Parameters[QueryIndex_GetCharged].Value = ((System.DateTime)(PowerOff.Value));
            }
            else {
                command.Parameters[QueryIndex_GetCharged].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Suspend.HasValue == true)) {
                command.Parameters[QueryIndex_GetGathered].Value = ((System.DateTime)(Suspend.Value));
            }
            else {
                command.Parameters[QueryIndex_GetGathered].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Running.HasValue == true)) {
                command.Parameters[QueryIndex_GetGatheredByMachineId].Value = ((System.DateTime)(Running.Value));
            }
            else {
                command.Parameters[QueryIndex_GetGatheredByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Pool.HasValue == true)) {
                command.Parameters[QueryIndex_GetMaxRevisionByMachineId].Value = ((System.DateTime)(Pool.Value));
            }
            else {
                command.Parameters[QueryIndex_GetMaxRevisionByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((CollectSoftware.HasValue == true)) {
                command.Parameters[QueryIndex_GetNoMachine].Value = ((System.DateTime)(CollectSoftware.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNoMachine].Value = ((object)(global::System.DBNull.Value));
            }
            // The four minute counters, RevisionPowerOnMinutes, TotalPowerOnMinutes,
            // RevisionRunningMinutes and TotalRunningMinutes, are bound as int. No range check is
            // made, so zero or negative counts are passed through unchanged.
            if ((RevisionPowerOnMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNoMachineByUuid].Value = ((int)(RevisionPowerOnMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNoMachineByUuid].Value = ((object)(global::System.DBNull.Value));
            }
            if ((TotalPowerOnMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotCharged].Value = ((int)(TotalPowerOnMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotCharged].Value = ((object)(global::System.DBNull.Value));
            }
            if ((RevisionRunningMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotChargedByMachineId].Value = ((int)(RevisionRunningMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotChargedByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((TotalRunningMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotGathered].Value = ((int)(TotalRunningMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotGathered].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Charged.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotGatheredByMachineId].Value = ((System.DateTime)(Charged.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotGatheredByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Reconstruct.HasValue == true)) {
                command.Parameters[QueryIndex_InsertAndGetId].Value = ((System.DateTime)(Reconstruct.Value));
            }
            else {
                command.Parameters[QueryIndex_InsertAndGetId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Gathered.HasValue == true)) {
                command.Parameters[QueryIndex_UpdateById].Value = ((System.DateTime)(Gathered.Value));
            }
            else {
                command.Parameters[QueryIndex_UpdateById].Value = ((object)(global::System.DBNull.Value));
            }
            // From DeleteMachine onward, positions are literals again, running 24 through 29 and
            // ending with LastUpdateDate at 29.
            if ((DeleteMachine.HasValue == true)) {
                command.Parameters[24].Value = ((System.DateTime)(DeleteMachine.Value));
            }
            else {
                command.Parameters[24].Value = ((object)(global::System.DBNull.Value));
            }
            if ((GroupPath == null)) {
                command.Parameters[25].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[25].Value = ((string)(GroupPath));
            }
            if ((ProfileName == null)) {
                command.Parameters[26].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[26].Value = ((string)(ProfileName));
            }
            if ((ResourcePoolName == null)) {
                command.Parameters[27].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[27].Value = ((string)(ResourcePoolName));
            }
            // ThreadId is whatever string the caller supplies. Create and Update pass
            // Utility.GetThreadID() here.
            if ((ThreadId == null)) {
                command.Parameters[28].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[28].Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                command.Parameters[29].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                command.Parameters[29].Value = ((object)(global::System.DBNull.Value));
            }
            // The connection state is captured before any change so the finally block can restore
            // it. Only a connection this method opened itself gets closed again.
            System.Data.ConnectionState previousConnectionState = command.Connection.State;
            // This is a bitwise test of the Open flag. The connection is opened only when that
            // flag is absent, so a connection already open under the shared session is used as is.
            if (((command.Connection.State & System.Data.ConnectionState.Open) 
                        != System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            object returnValue;
            try {
                // ExecuteScalar reads just the first column of the first row and ignores
                // everything else the command returns.
                returnValue = command.ExecuteScalar();
            }
            finally {
                // Only a connection that was Closed before the call is closed again, and this
                // happens even if ExecuteScalar throws. Any other earlier state, including Open,
                // leaves the connection as found.
                if ((previousConnectionState == System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }

            // ExecuteScalar yields null when no row comes back and DBNull when the first column is
            // SQL NULL. Both cases are reported to the caller as a plain null.
            if (((returnValue == null) 
                        || (returnValue.GetType() == typeof(global::System.DBNull)))) {
                return null;
            }
            else {
                return ((object)(returnValue));
            }
        }

        /// <summary>
        ///Update row using supplied values
        ///</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        public virtual int UpdateById(global::System.Nullable<System.Guid> MachineId, global::System.Nullable<System.Guid> MachineUuid, string MachineName, global::System.Nullable<System.DateTime> Entry, global::System.Nullable<int> Revision, global::System.Nullable<System.DateTime> RevisionStart, global::System.Nullable<System.DateTime> RevisionEnd, global::System.Nullable<System.Guid> MachineProfileId, global::System.Nullable<System.Guid> ResourcePoolCompoundId, global::System.Nullable<System.DateTime> ServiceStart, global::System.Nullable<System.DateTime> ServiceEnd, global::System.Nullable<System.DateTime> PowerOn, global::System.Nullable<System.DateTime> PowerOff, global::System.Nullable<System.DateTime> Suspend, global::System.Nullable<System.DateTime> Running, global::System.Nullable<System.DateTime> Pool, global::System.Nullable<System.DateTime> CollectSoftware, global::System.Nullable<int> RevisionPowerOnMinutes, global::System.Nullable<int> TotalPowerOnMinutes, global::System.Nullable<int> RevisionRunningMinutes, global::System.Nullable<int> TotalRunningMinutes, global::System.Nullable<System.DateTime> Charged, global::System.Nullable<System.DateTime> Reconstruct, global::System.Nullable<System.DateTime> Gathered, global::System.Nullable<System.DateTime> DeleteMachine, string GroupPath, string ProfileName, string ResourcePoolName, string ThreadId, global::System.Nullable<System.DateTime> LastUpdateDate, System.Guid Identifier) {

            // Uses the same 30 argument positions and the same null-to-DBNull rules as
            // InsertAndGetId, plus the row key Identifier at position 30. It runs the command with
            // ExecuteNonQuery and returns the affected-row count, for example 1 when one row
            // matched the key and 0 when none did.
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_UpdateById];
            // This binding sequence mirrors InsertAndGetId one position at a time. Adding,
            // removing or reordering a column in one method needs the same change in the other,
            // and in the argument lists of Create and Update.
            if ((MachineId.HasValue == true)) {
                command.Parameters[0].Value = ((System.Guid)(MachineId.Value));
            }
            else {
                command.Parameters[0].Value = ((object)(global::System.DBNull.Value));
            }
            if ((MachineUuid.HasValue == true)) {
                command.Parameters[1].Value = ((System.Guid)(MachineUuid.Value));
            }
            else {
                command.Parameters[1].Value = ((object)(global::System.DBNull.Value));
            }
            if ((MachineName == null)) {
                command.Parameters[2].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[2].Value = ((string)(MachineName));
            }
            if ((Entry.HasValue == true)) {
                command.Parameters[3].Value = ((System.DateTime)(Entry.Value));
            }
            else {
                command.Parameters[3].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Revision.HasValue == true)) {
                command.Parameters[4].Value = ((int)(Revision.Value));
            }
            else {
                command.Parameters[4].Value = ((object)(global::System.DBNull.Value));
            }
            if ((RevisionStart.HasValue == true)) {
                command.Parameters[5].Value = ((System.DateTime)(RevisionStart.Value));
            }
            else {
                command.Parameters[5].Value = ((object)(global::System.DBNull.Value));
            }
            if ((RevisionEnd.HasValue == true)) {
                command.Parameters[6].Value = ((System.DateTime)(RevisionEnd.Value));
            }
            else {
                command.Parameters[6].Value = ((object)(global::System.DBNull.Value));
            }
            if ((MachineProfileId.HasValue == true)) {
                command.Parameters[7].Value = ((System.Guid)(MachineProfileId.Value));
            }
            else {
                command.Parameters[7].Value = ((object)(global::System.DBNull.Value));
            }
            if ((ResourcePoolCompoundId.HasValue == true)) {
                command.Parameters[8].Value = ((System.Guid)(ResourcePoolCompoundId.Value));
            }
            else {
                command.Parameters[8].Value = ((object)(global::System.DBNull.Value));
            }
            if ((ServiceStart.HasValue == true)) {
                command.Parameters[9].Value = ((System.DateTime)(ServiceStart.Value));
            }
            else {
                command.Parameters[9].Value = ((object)(global::System.DBNull.Value));
            }
            // As in InsertAndGetId, these positions come from the QueryIndex_ constants, so the
            // two methods stay aligned only while those constants do.
            if ((ServiceEnd.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataByNotAvailableMachine].Value = ((System.DateTime)(ServiceEnd.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByNotAvailableMachine].Value = ((object)(global::System.DBNull.Value));
            }
            if ((PowerOn.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataByNotCharged].Value = ((System.DateTime)(PowerOn.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByNotCharged].Value = ((object)(global::System.DBNull.Value));
            }
            if ((PowerOff.HasValue == true)) {
                command.Parameters[QueryIndex_GetCharged].Value = ((System.DateTime)(PowerOff.Value));
            }
            else {
                command.Parameters[QueryIndex_GetCharged].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Suspend.HasValue == true)) {
                command.Parameters[QueryIndex_GetGathered].Value = ((System.DateTime)(Suspend.Value));
            }
            else {
                command.Parameters[QueryIndex_GetGathered].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Running.HasValue == true)) {
                command.Parameters[QueryIndex_GetGatheredByMachineId].Value = ((System.DateTime)(Running.Value));
            }
            else {
                command.Parameters[QueryIndex_GetGatheredByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Pool.HasValue == true)) {
                command.Parameters[QueryIndex_GetMaxRevisionByMachineId].Value = ((System.DateTime)(Pool.Value));
            }
            else {
                command.Parameters[QueryIndex_GetMaxRevisionByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((CollectSoftware.HasValue == true)) {
                command.Parameters[QueryIndex_GetNoMachine].Value = ((System.DateTime)(CollectSoftware.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNoMachine].Value = ((object)(global::System.DBNull.Value));
            }
            if ((RevisionPowerOnMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNoMachineByUuid].Value = ((int)(RevisionPowerOnMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNoMachineByUuid].Value = ((object)(global::System.DBNull.Value));
            }
            if ((TotalPowerOnMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotCharged].Value = ((int)(TotalPowerOnMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotCharged].Value = ((object)(global::System.DBNull.Value));
            }
            if ((RevisionRunningMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotChargedByMachineId].Value = ((int)(RevisionRunningMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotChargedByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((TotalRunningMinutes.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotGathered].Value = ((int)(TotalRunningMinutes.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotGathered].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Charged.HasValue == true)) {
                command.Parameters[QueryIndex_GetNotGatheredByMachineId].Value = ((System.DateTime)(Charged.Value));
            }
            else {
                command.Parameters[QueryIndex_GetNotGatheredByMachineId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Reconstruct.HasValue == true)) {
                command.Parameters[QueryIndex_InsertAndGetId].Value = ((System.DateTime)(Reconstruct.Value));
            }
            else {
                command.Parameters[QueryIndex_InsertAndGetId].Value = ((object)(global::System.DBNull.Value));
            }
            if ((Gathered.HasValue == true)) {
                command.Parameters[QueryIndex_UpdateById].Value = ((System.DateTime)(Gathered.Value));
            }
            else {
                command.Parameters[QueryIndex_UpdateById].Value = ((object)(global::System.DBNull.Value));
            }
            // DeleteMachine is bound at literal position 24, and GroupPath, ProfileName,
            // ResourcePoolName, ThreadId and LastUpdateDate follow at 25 through 29.
            if ((DeleteMachine.HasValue == true)) {
                command.Parameters[24].Value = ((System.DateTime)(DeleteMachine.Value));
            }
            else {
                command.Parameters[24].Value = ((object)(global::System.DBNull.Value));
            }
            if ((GroupPath == null)) {
                command.Parameters[25].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[25].Value = ((string)(GroupPath));
            }
            if ((ProfileName == null)) {
                command.Parameters[26].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[26].Value = ((string)(ProfileName));
            }
            if ((ResourcePoolName == null)) {
                command.Parameters[27].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[27].Value = ((string)(ResourcePoolName));
            }
            if ((ThreadId == null)) {
                command.Parameters[28].Value = ((object)(global::System.DBNull.Value));
            }
            else {
                command.Parameters[28].Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                command.Parameters[29].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                command.Parameters[29].Value = ((object)(global::System.DBNull.Value));
            }
            // Identifier is a non-nullable Guid, so it is always bound and never sent as NULL.
            // Update passes model.Identifier here, and that value chooses which row the command
            // changes.
            command.Parameters[30].Value = ((System.Guid)(Identifier));
            // This uses the same open-if-needed and close-only-if-opened-here pattern as
            // InsertAndGetId. The finally block restores a connection that was closed even when
            // ExecuteNonQuery throws.
            System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & System.Data.ConnectionState.Open) 
                        != System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            try {
                // The count returned is exactly what ExecuteNonQuery reports, and Update returns
                // it unchanged to its caller.
                return command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
        }
        
        /// <summary>
        /// Builds the adapter for a given Transaction session after running the parameterless
        /// constructor. It then records the session, the default sort key and the table name used
        /// elsewhere in the adapter base.
        /// </summary>
        internal TBL_MachineAccessHistoryTableAdapter(Transaction session) : this () {
            m_Session = session;
            // The sort key orders history rows by MachineId first and Revision second, so one
            // machine's revisions sit together in ascending revision order.
            m_SortKey = "MachineId, Revision";

            // Hands the session to the adapter and to the command collection, so later reads and
            // writes in this class run through that session's connection.
            SetSessionToCommand(session, this.Adapter, CommandCollection);
            // The table name is taken from the adapter's first table mapping instead of a string
            // literal, so it follows whatever DataSetTable that mapping names.
            m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls do nothing after the first. The adapter,
        /// connection and commands are therefore released only once.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (!disposed) {
                // The adapter, connection and command collection are released first, and only then
                // does the base class dispose its own resources.
                DisposeTableAdapter(Adapter, Connection, CommandCollection);
                base.Dispose(disposing);
                // The flag is set only after both disposal steps return. If either one throws, the
                // flag stays false and a later Dispose call will attempt the release again.
                disposed = true;
            }
        }

        //
        // IElementTableAdapter メンバ
        //

        public int Create(MachineAccessHistory model) {
            // Inserts the model as a new row through InsertAndGetId. Every date passes through
            // Utility.ConvertDate first, ThreadId comes from Utility.GetThreadID(), and
            // LastUpdateDate is DateTime.Now at the moment of the call. Any LastUpdateDate or
            // thread value already held by the model is not used.
            object identifier = InsertAndGetId(model.MachineId, 
                model.MachineUuid, 
                model.MachineName, 
                Utility.ConvertDate(model.Entry), 
                model.Revision, 
                Utility.ConvertDate(model.RevisionStart), 
                Utility.ConvertDate(model.RevisionEnd), 
                model.MachineProfileId, 
                model.ResourcePoolCompoundId, 
                Utility.ConvertDate(model.ServiceStart), 
                Utility.ConvertDate(model.ServiceEnd), 
                Utility.ConvertDate(model.PowerOn), 
                Utility.ConvertDate(model.PowerOff), 
                Utility.ConvertDate(model.Suspend), 
                Utility.ConvertDate(model.Running), 
                Utility.ConvertDate(model.Pool), 
                Utility.ConvertDate(model.CollectSoftware), 
                model.RevisionPowerOnMinutes, 
                model.TotalPowerOnMinutes, 
                model.RevisionRunningMinutes, 
                model.TotalRunningMinutes, 
                Utility.ConvertDate(model.Charged), 
                Utility.ConvertDate(model.Reconstruct), 
                Utility.ConvertDate(model.Gathered), 
                Utility.ConvertDate(model.DeleteMachine),
                model.GroupPath,
                model.ProfileName,
                model.ResourcePoolName,
                Utility.GetThreadID(),
                DateTime.Now);

            // The returned key is written back into model.Identifier so a later Update or Delete
            // of the same object addresses the new row. If InsertAndGetId returned null, unboxing
            // null to Guid throws NullReferenceException.
            model.Identifier = (Guid)identifier;

            // Returns 1 on every path that reaches this point. A failed insert surfaces only as an
            // exception thrown from InsertAndGetId or from the cast above.
            return 1;
        }

        /// <summary>
        /// Writes every column of the model to the row whose key is model.Identifier, applying the
        /// same ConvertDate, thread-id and DateTime.Now stamping as Create. It returns UpdateById's
        /// affected-row count, which is 0 when no row has that key.
        /// </summary>
        public int Update(MachineAccessHistory model) {
            return UpdateById(model.MachineId, 
                model.MachineUuid, 
                model.MachineName, 
                Utility.ConvertDate(model.Entry), 
                model.Revision, 
                Utility.ConvertDate(model.RevisionStart), 
                Utility.ConvertDate(model.RevisionEnd), 
                model.MachineProfileId, 
                model.ResourcePoolCompoundId, 
                Utility.ConvertDate(model.ServiceStart), 
                Utility.ConvertDate(model.ServiceEnd), 
                Utility.ConvertDate(model.PowerOn), 
                Utility.ConvertDate(model.PowerOff), 
                Utility.ConvertDate(model.Suspend), 
                Utility.ConvertDate(model.Running), 
                Utility.ConvertDate(model.Pool), 
                Utility.ConvertDate(model.CollectSoftware), 
                model.RevisionPowerOnMinutes, 
                model.TotalPowerOnMinutes, 
                model.RevisionRunningMinutes, 
                model.TotalRunningMinutes, 
                Utility.ConvertDate(model.Charged), 
                Utility.ConvertDate(model.Reconstruct), 
                Utility.ConvertDate(model.Gathered), 
                Utility.ConvertDate(model.DeleteMachine),
                model.GroupPath, 
                model.ProfileName, 
                model.ResourcePoolName,
                Utility.GetThreadID(),
                DateTime.Now,
                model.Identifier);
        }

        /// <summary>
        /// Deletes the single row keyed by model.Identifier and returns DeleteById's result. Only
        /// the model's Identifier is read; its other fields are ignored.
        /// </summary>
        public int Delete(MachineAccessHistory model) {
            return DeleteById(model.Identifier);
        }

        /// <summary>
        /// Binds ElementId to the command at index 7 of CommandCollection through
        /// Utility.GetCommandById. Utility.ReadModel then builds the model with
        /// ModelReader.MachineAccessHistory, using ExtendedParameterDao for the extended-parameter
        /// data.
        /// </summary>
        public MachineAccessHistory Read(Guid ElementId) {
            SqlCommand command = Utility.GetCommandById(CommandCollection[7], ElementId);
            return Utility.ReadModel<MachineAccessHistory>(delegate(SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.MachineAccessHistory(reader, epDao);
            }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Passes the command at index 0 straight to Utility.EnumerateModel. Unlike the filtered
        /// variants, it is not first routed through Utility.GetCommand or GetCommandById.
        /// </summary>
        public IEnumerable<MachineAccessHistory> Enumerate() {
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, CommandCollection[0], ExtendedParameterDao);
        }

        /// <summary>
        /// Removes the rows for one machine id via DeleteByMachineId and passes its result back
        /// unchanged.
        /// </summary>
        internal int DeleteByMachine(Guid machineId) {
            return DeleteByMachineId(machineId);
        }

        /// <summary>
        /// Reads a single model using the command at QueryIndex_GetMaxRevisionByMachineId, bound to
        /// machine.Identifier. A null machine throws NullReferenceException when Identifier is
        /// accessed, before any database call is made.
        /// </summary>
        internal MachineAccessHistory ReadLatest(Machine machine) {
            SqlCommand command = Utility.GetCommandById(
                CommandCollection[QueryIndex_GetMaxRevisionByMachineId], machine.Identifier);
            return Utility.ReadModel<MachineAccessHistory>(delegate(SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.MachineAccessHistory(reader, epDao);
            }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Lists the rows for one machine id using the command at index 8 of CommandCollection,
        /// with each row built by ModelReader.MachineAccessHistory.
        /// </summary>
        internal IEnumerable<MachineAccessHistory> Enumerate(Guid machineId) {
            SqlCommand command = Utility.GetCommandById(CommandCollection[8], machineId);
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Binds profileId to the command at index 9 of CommandCollection and enumerates the
        /// resulting rows as models.
        /// </summary>
        internal IEnumerable<MachineAccessHistory> EnumerateByMachineProfile(Guid profileId) {
            SqlCommand command = Utility.GetCommandById(CommandCollection[9], profileId);
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// The flag only chooses between two stored commands: QueryIndex_GetGathered when true and
        /// QueryIndex_GetNotGathered when false. Neither path binds an id, so both go through
        /// Utility.GetCommand.
        /// </summary>
        internal IEnumerable<MachineAccessHistory> EnumerateGathered(bool gathered) {
            SqlCommand command = null;
            if (gathered) {
                command = Utility.GetCommand(CommandCollection[QueryIndex_GetGathered]);
            }
            else {
                command = Utility.GetCommand(CommandCollection[QueryIndex_GetNotGathered]);
            }
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// This overload uses the same true/false choice as the parameterless one, but with the
        /// ByMachineId commands, binding machineId through Utility.GetCommandById.
        /// </summary>
        internal IEnumerable<MachineAccessHistory> EnumerateGathered(Guid machineId, bool gathered) {
            SqlCommand command = null;
            if (gathered) {
                command = Utility.GetCommandById(CommandCollection[QueryIndex_GetGatheredByMachineId], machineId);
            }
            else {
                command = Utility.GetCommandById(CommandCollection[QueryIndex_GetNotGatheredByMachineId], machineId);
            }
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// The flag chooses QueryIndex_GetCharged when true and QueryIndex_GetNotCharged when
        /// false, with no id bound. The rows are enumerated the same way as in EnumerateGathered.
        /// </summary>
        internal IEnumerable<MachineAccessHistory> EnumerateCharged(bool charged) {
            SqlCommand command = null;
            if (charged) {
                command = Utility.GetCommand(CommandCollection[QueryIndex_GetCharged]);
            }
            else {
                command = Utility.GetCommand(CommandCollection[QueryIndex_GetNotCharged]);
            }
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// For charged = true, the command is taken from literal index 5 of CommandCollection. For
        /// charged = false, it comes from QueryIndex_GetNotChargedByMachineId. In both branches,
        /// machineId is bound through Utility.GetCommandById.
        /// </summary>
        internal IEnumerable<MachineAccessHistory> EnumerateCharged(Guid machineId, bool charged) {
            SqlCommand command = null;
            if (charged) {
                command = Utility.GetCommandById(CommandCollection[5], machineId);
            }
            else {
                command = Utility.GetCommandById(CommandCollection[QueryIndex_GetNotChargedByMachineId], machineId);
            }
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Runs the command at QueryIndex_GetNoMachine without binding any id, and returns its rows
        /// as models through ModelReader.MachineAccessHistory.
        /// </summary>
        internal IEnumerable<MachineAccessHistory> EnumerateNoMachine() {
            SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetNoMachine]);
            return Utility.EnumerateModel<MachineAccessHistory>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) {
                    return ModelReader.MachineAccessHistory(reader, epDao);
                }, command, ExtendedParameterDao);
        }
    }
}
