/*
 * Inserts, updates and runs single-value queries against a server-group table through
 * parameterized SQL Server commands, and maps a ServerGroup model onto the insert. Create turns
 * the model into the positional arguments of InsertAndGetId, which binds each argument to a
 * command parameter by index, sends null references and empty nullables as DBNull, and returns the
 * command's scalar; Create stores that scalar as the model's Identifier. The other query and
 * update methods follow the same pattern. Each picks a command from the shared collection by its
 * query index and binds its parameters. It opens the connection only when it is not already open,
 * executes the command, and closes the connection again only when it started out closed. The
 * internal constructor hands a Transaction session to the adapter and commands before any query
 * method can run, and Dispose releases the adapter, connection and commands once.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using System.Diagnostics;
    using ZenvoNor.ConfigurationManagement.Adapter;
    using ZenvoNor.Model;
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    internal partial class TBL_ServerGroupTableAdapter : ElementTableAdapterBase<ServerGroup>
    , IElementTableAdapter<ServerGroup>, ITableAdapter<ServerGroup>
    {
        /// <summary>
        /// Inserts one row and returns the single value produced by the insert command, or null
        /// when that value is missing or a database NULL. The 26 arguments bind by position to
        /// parameters 0 to 25 in declaration order. The argument order here and the parameter order
        /// in the command text must stay matched; swapping two of them writes values into the wrong
        /// columns without raising any error. Create, in this class, casts the returned object to
        /// Guid.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public virtual object InsertAndGetId(string Name, System.Nullable<global::System.Guid> ParentGroupId, int OperatingSystemType, int PoolServerSearchMode, global::System.Nullable<int> Priority, string DpmWebIpAddress, string DpmManagerIpAddress, global::System.Nullable<bool> SanBootFlag, string Description, global::System.Nullable<int> Type, global::System.Nullable<global::System.Guid> ResourceGroupId, string DefaultAccount, string DefaultPassword, global::System.Nullable<int> SubType, global::System.Nullable<int> MinRunningCount, global::System.Nullable<int> MaxRunningCount, global::System.Nullable<int> ScaleOutCount, global::System.Nullable<int> ScaleInCount, string TenantId, global::System.Nullable<bool> ScaleOutGroup, global::System.Nullable<int> ScaleInMode, global::System.Nullable<int> VmsLicenseMode, string MailTo, global::System.Nullable<bool> UseHigherPolicy, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate) {
            // Every parameter of the fetched command is assigned below, whether the argument is
            // null or not. No value left from an earlier call through the same command object
            // survives into this execution.
            SqlCommand command = this.CommandCollection[QueryIndex_InsertAndGetId];
            // String arguments map null to DBNull.Value, so the column receives a database NULL.
            // An empty string is not null and is stored as an empty string.
            if ((Name == null)) {
                command.Parameters[0].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[0].Value = ((string)(Name));
            }
            // Nullable arguments send their value when HasValue is true and DBNull otherwise. For
            // example, ParentGroupId = null stores a NULL through parameter 1, while a supplied
            // Guid is unwrapped and bound as a Guid.
            if ((ParentGroupId.HasValue == true)) {
                command.Parameters[1].Value = ((System.Guid)(ParentGroupId.Value));
            }
            else {
                command.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            // OperatingSystemType and PoolServerSearchMode are plain ints, so parameters 2 and 3
            // always carry a value and are never DBNull, unlike the nullable arguments around
            // them.
            command.Parameters[2].Value = ((int)(OperatingSystemType));
            command.Parameters[3].Value = ((int)(PoolServerSearchMode));
            if ((Priority.HasValue == true)) {
                command.Parameters[4].Value = ((int)(Priority.Value));
            }
            else {
                command.Parameters[4].Value = ((object)(System.DBNull.Value));
            }
            if ((DpmWebIpAddress == null)) {
                command.Parameters[5].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[5].Value = ((string)(DpmWebIpAddress));
            }
            if ((DpmManagerIpAddress == null)) {
                command.Parameters[6].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[6].Value = ((string)(DpmManagerIpAddress));
            }
            if ((SanBootFlag.HasValue == true)) {
                command.Parameters[7].Value = ((bool)(SanBootFlag.Value));
            }
            else {
                command.Parameters[7].Value = ((object)(System.DBNull.Value));
            }
            if ((Description == null)) {
                command.Parameters[8].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[8].Value = ((string)(Description));
            }
            if ((Type.HasValue == true)) {
                command.Parameters[9].Value = ((int)(Type.Value));
            }
            else {
                command.Parameters[9].Value = ((object)(System.DBNull.Value));
            }
            if ((ResourceGroupId.HasValue == true)) {
                command.Parameters[10].Value = ((System.Guid)(ResourceGroupId.Value));
            }
            else {
                command.Parameters[10].Value = ((object)(System.DBNull.Value));
            }
            if ((DefaultAccount == null)) {
                command.Parameters[11].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[11].Value = ((string)(DefaultAccount));
            }
            // DefaultPassword occupies parameter 12 in this command and in UpdateById.
            // UpdateByIdWithoutPassword has no argument for it, so every index after it is one
            // lower there.
            if ((DefaultPassword == null)) {
                command.Parameters[12].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[12].Value = ((string)(DefaultPassword));
            }
            if ((SubType.HasValue == true)) {
                command.Parameters[13].Value = ((int)(SubType.Value));
            }
            else {
                command.Parameters[13].Value = ((object)(System.DBNull.Value));
            }
            if ((MinRunningCount.HasValue == true)) {
                command.Parameters[14].Value = ((int)(MinRunningCount.Value));
            }
            else {
                command.Parameters[14].Value = ((object)(System.DBNull.Value));
            }
            if ((MaxRunningCount.HasValue == true)) {
                command.Parameters[15].Value = ((int)(MaxRunningCount.Value));
            }
            else {
                command.Parameters[15].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleOutCount.HasValue == true)) {
                command.Parameters[16].Value = ((int)(ScaleOutCount.Value));
            }
            else {
                command.Parameters[16].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleInCount.HasValue == true)) {
                command.Parameters[17].Value = ((int)(ScaleInCount.Value));
            }
            else {
                command.Parameters[17].Value = ((object)(System.DBNull.Value));
            }
            if ((TenantId == null)) {
                command.Parameters[18].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[18].Value = ((string)(TenantId));
            }
            if ((ScaleOutGroup.HasValue == true)) {
                command.Parameters[19].Value = ((bool)(ScaleOutGroup.Value));
            }
            else {
                command.Parameters[19].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleInMode.HasValue == true)) {
                command.Parameters[20].Value = ((int)(ScaleInMode.Value));
            }
            else {
                command.Parameters[20].Value = ((object)(System.DBNull.Value));
            }
            if ((VmsLicenseMode.HasValue == true)) {
                command.Parameters[21].Value = ((int)(VmsLicenseMode.Value));
            }
            else {
                command.Parameters[21].Value = ((object)(System.DBNull.Value));
            }
            if ((MailTo == null)) {
                command.Parameters[22].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[22].Value = ((string)(MailTo));
            }
            if ((UseHigherPolicy.HasValue == true)) {
                command.Parameters[23].Value = ((bool)(UseHigherPolicy.Value));
            }
            else {
                command.Parameters[23].Value = ((object)(System.DBNull.Value));
            }
            if ((ThreadId == null)) {
                command.Parameters[24].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[24].Value = ((string)(ThreadId));
            }
            // LastUpdateDate is the last bound value, at parameter 25. Create always passes
            // DateTime.Now, which is the local time of the machine running this code.
            if ((LastUpdateDate.HasValue == true)) {
                command.Parameters[25].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                command.Parameters[25].Value = ((object)(System.DBNull.Value));
            }
            // The state is captured before opening so that the finally block can restore it. A
            // connection the caller had already opened stays open after this method returns, and
            // one that was closed is closed again.
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            // Open is a bit in the ConnectionState flags, so this masks it out. A connection
            // reporting Open, alone or combined with another flag such as Executing, is not opened
            // a second time.
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            object returnValue;
            try {
                // ExecuteScalar returns the first column of the first row of the result set, or
                // null when the command returns no rows.
                returnValue = command.ExecuteScalar();
            }
            finally {
                // This runs whether ExecuteScalar succeeds or throws. A connection this method
                // opened is closed even when the command fails, and the exception still reaches
                // the caller.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            // A missing result and a database NULL both become a C# null, so a caller has one case
            // to test. Any other value is returned boxed, with its runtime type set by what the
            // command's SQL selects.
            if (((returnValue == null) 
                        || (returnValue.GetType() == typeof(global::System.DBNull)))) {
                return null;
            }
            else {
                return ((object)(returnValue));
            }
        }

        /// <summary>
        /// Runs a scalar query with a single Guid parameter and returns its boxed result, or null
        /// when there is no row or the value is NULL. The caller must unbox the result to whatever
        /// type the query yields.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public virtual object ScalarDpmServerCount(System.Guid ServerGroupId) {
            SqlCommand command = this.CommandCollection[QueryIndex_ScalarDpmServerCount];
            // ServerGroupId is a non-nullable Guid, so parameter 0 is always bound to a real value
            // and never to DBNull.
            command.Parameters[0].Value = ((System.Guid)(ServerGroupId));
            // The connection is handled as in InsertAndGetId: it is opened only if needed and
            // closed afterwards only if it was closed on entry. Callers that hold a connection
            // open across several calls keep it open.
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            object returnValue;
            try {
                returnValue = command.ExecuteScalar();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            if (((returnValue == null) 
                        || (returnValue.GetType() == typeof(global::System.DBNull)))) {
                return null;
            }
            else {
                return ((object)(returnValue));
            }
        }

        /// <summary>
        /// Looks up a single value from a group path string. It returns the value boxed, or null
        /// when the query finds no row or the value is NULL.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public virtual object ScalarGroupIdByPath(string groupPath) {
            SqlCommand command = this.CommandCollection[QueryIndex_ScalarGroupIdByPath];
            // A null path is rejected with ArgumentNullException before any connection is opened.
            // The other string arguments in this class are instead sent as DBNull. An empty string
            // is not null and passes through to the query.
            if ((groupPath == null)) {
                throw new global::System.ArgumentNullException("groupPath");
            }
            else {
                command.Parameters[0].Value = ((string)(groupPath));
            }
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            object returnValue;
            try {
                // As in the other scalar methods, a failing query leaves the connection in the
                // state it had on entry and the exception propagates unchanged.
                returnValue = command.ExecuteScalar();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            if (((returnValue == null) 
                        || (returnValue.GetType() == typeof(global::System.DBNull)))) {
                return null;
            }
            else {
                return ((object)(returnValue));
            }
        }

        /// <summary>
        /// Runs a scalar query with a single Guid parameter, GroupId, and returns the boxed result,
        /// or null for no row or a NULL value, using the same connection handling as the other
        /// scalar methods.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public virtual object ScalarGroupInDpmCount(System.Guid GroupId) {
            SqlCommand command = this.CommandCollection[QueryIndex_ScalarGroupInDpmCount];
            // GroupId is a value type, so this parameter is always set and never DBNull.
            command.Parameters[0].Value = ((System.Guid)(GroupId));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            object returnValue;
            try {
                returnValue = command.ExecuteScalar();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            if (((returnValue == null) 
                        || (returnValue.GetType() == typeof(global::System.DBNull)))) {
                return null;
            }
            else {
                return ((object)(returnValue));
            }
        }

        /// <summary>
        /// Runs a scalar query with three parameters: a nullable Guid at index 0, a string at index
        /// 1 and a Guid at index 2. It returns the boxed result, or null for no row or a NULL
        /// value.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public virtual object ScalarSameNameCountInParent(global::System.Nullable<global::System.Guid> identifier, string name, System.Guid selfId) {
            SqlCommand command = this.CommandCollection[QueryIndex_ScalarSameNameCountInParent];
            // A null identifier is sent as DBNull. In SQL, comparing a column to NULL with = is
            // never true, so what a null identifier matches depends on how the command text is
            // written.
            if ((identifier.HasValue == true)) {
                command.Parameters[0].Value = ((System.Guid)(identifier.Value));
            }
            else {
                command.Parameters[0].Value = ((object)(System.DBNull.Value));
            }
            // A null name is likewise sent as DBNull rather than rejected, unlike the path in
            // ScalarGroupIdByPath.
            if ((name == null)) {
                command.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[1].Value = ((string)(name));
            }
            // selfId is a non-nullable Guid and is always bound as a value.
            command.Parameters[2].Value = ((System.Guid)(selfId));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            object returnValue;
            try {
                returnValue = command.ExecuteScalar();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            if (((returnValue == null) 
                        || (returnValue.GetType() == typeof(global::System.DBNull)))) {
                return null;
            }
            else {
                return ((object)(returnValue));
            }
        }

        /// <summary>
        /// Overwrites a row using 26 column values plus Identifier, which is bound last at
        /// parameter 26. It returns the row count reported by ExecuteNonQuery. A count of 0 means
        /// the command changed nothing, and this method does not turn that into an error.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        public virtual int UpdateById(string Name, System.Nullable<global::System.Guid> ParentGroupId, int OperatingSystemType, int PoolServerSearchMode, global::System.Nullable<int> Priority, string DpmWebIpAddress, string DpmManagerIpAddress, global::System.Nullable<bool> SanBootFlag, string Description, global::System.Nullable<int> Type, global::System.Nullable<global::System.Guid> ResourceGroupId, string DefaultAccount, string DefaultPassword, global::System.Nullable<int> SubType, global::System.Nullable<int> MinRunningCount, global::System.Nullable<int> MaxRunningCount, global::System.Nullable<int> ScaleOutCount, global::System.Nullable<int> ScaleInCount, string TenantId, global::System.Nullable<bool> ScaleOutGroup, global::System.Nullable<int> ScaleInMode, global::System.Nullable<int> VmsLicenseMode, string MailTo, global::System.Nullable<bool> UseHigherPolicy, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate, System.Guid Identifier) {
            SqlCommand command = this.CommandCollection[QueryIndex_UpdateById];
            // Parameters 0 to 25 are bound in the same order and with the same null-to-DBNull
            // rules as InsertAndGetId. Arguments that appear in both methods therefore land at the
            // same index in both commands.
            if ((Name == null)) {
                command.Parameters[0].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[0].Value = ((string)(Name));
            }
            if ((ParentGroupId.HasValue == true)) {
                command.Parameters[1].Value = ((System.Guid)(ParentGroupId.Value));
            }
            else {
                command.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            command.Parameters[2].Value = ((int)(OperatingSystemType));
            command.Parameters[3].Value = ((int)(PoolServerSearchMode));
            if ((Priority.HasValue == true)) {
                command.Parameters[4].Value = ((int)(Priority.Value));
            }
            else {
                command.Parameters[4].Value = ((object)(System.DBNull.Value));
            }
            if ((DpmWebIpAddress == null)) {
                command.Parameters[5].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[5].Value = ((string)(DpmWebIpAddress));
            }
            if ((DpmManagerIpAddress == null)) {
                command.Parameters[6].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[6].Value = ((string)(DpmManagerIpAddress));
            }
            if ((SanBootFlag.HasValue == true)) {
                command.Parameters[7].Value = ((bool)(SanBootFlag.Value));
            }
            else {
                command.Parameters[7].Value = ((object)(System.DBNull.Value));
            }
            if ((Description == null)) {
                command.Parameters[8].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[8].Value = ((string)(Description));
            }
            if ((Type.HasValue == true)) {
                command.Parameters[9].Value = ((int)(Type.Value));
            }
            else {
                command.Parameters[9].Value = ((object)(System.DBNull.Value));
            }
            if ((ResourceGroupId.HasValue == true)) {
                command.Parameters[10].Value = ((System.Guid)(ResourceGroupId.Value));
            }
            else {
                command.Parameters[10].Value = ((object)(System.DBNull.Value));
            }
            if ((DefaultAccount == null)) {
                command.Parameters[11].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[11].Value = ((string)(DefaultAccount));
            }
            if ((DefaultPassword == null)) {
                command.Parameters[12].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[12].Value = ((string)(DefaultPassword));
            }
            if ((SubType.HasValue == true)) {
                command.Parameters[13].Value = ((int)(SubType.Value));
            }
            else {
                command.Parameters[13].Value = ((object)(System.DBNull.Value));
            }
            if ((MinRunningCount.HasValue == true)) {
                command.Parameters[14].Value = ((int)(MinRunningCount.Value));
            }
            else {
                command.Parameters[14].Value = ((object)(System.DBNull.Value));
            }
            if ((MaxRunningCount.HasValue == true)) {
                command.Parameters[15].Value = ((int)(MaxRunningCount.Value));
            }
            else {
                command.Parameters[15].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleOutCount.HasValue == true)) {
                command.Parameters[16].Value = ((int)(ScaleOutCount.Value));
            }
            else {
                command.Parameters[16].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleInCount.HasValue == true)) {
                command.Parameters[17].Value = ((int)(ScaleInCount.Value));
            }
            else {
                command.Parameters[17].Value = ((object)(System.DBNull.Value));
            }
            if ((TenantId == null)) {
                command.Parameters[18].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[18].Value = ((string)(TenantId));
            }
            if ((ScaleOutGroup.HasValue == true)) {
                command.Parameters[19].Value = ((bool)(ScaleOutGroup.Value));
            }
            else {
                command.Parameters[19].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleInMode.HasValue == true)) {
                command.Parameters[20].Value = ((int)(ScaleInMode.Value));
            }
            else {
                command.Parameters[20].Value = ((object)(System.DBNull.Value));
            }
            if ((VmsLicenseMode.HasValue == true)) {
                command.Parameters[21].Value = ((int)(VmsLicenseMode.Value));
            }
            else {
                command.Parameters[21].Value = ((object)(System.DBNull.Value));
            }
            if ((MailTo == null)) {
                command.Parameters[22].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[22].Value = ((string)(MailTo));
            }
            if ((UseHigherPolicy.HasValue == true)) {
                command.Parameters[23].Value = ((bool)(UseHigherPolicy.Value));
            }
            else {
                command.Parameters[23].Value = ((object)(System.DBNull.Value));
            }
            if ((ThreadId == null)) {
                command.Parameters[24].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[24].Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                command.Parameters[25].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                command.Parameters[25].Value = ((object)(System.DBNull.Value));
            }
            // Identifier follows every column value at index 26, so the command text must also
            // list it last for the update to target the intended row.
            command.Parameters[26].Value = ((System.Guid)(Identifier));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                // For UPDATE, INSERT and DELETE statements ExecuteNonQuery returns the number of
                // affected rows; for other statement types it returns -1.
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            // The count is returned only after the finally block has restored the connection to
            // its state on entry.
            return returnValue;
        }

        /// <summary>
        /// Performs the same update as UpdateById but takes no DefaultPassword argument: 25 column
        /// values plus Identifier. Every argument from SubType onward binds one index lower than in
        /// UpdateById. For example, SubType is parameter 12 here and 13 there, and Identifier is 25
        /// here and 26 there. How the password column is treated depends only on this command's own
        /// text.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        public virtual int UpdateByIdWithoutPassword(string Name, System.Nullable<global::System.Guid> ParentGroupId, int OperatingSystemType, int PoolServerSearchMode, global::System.Nullable<int> Priority, string DpmWebIpAddress, string DpmManagerIpAddress, global::System.Nullable<bool> SanBootFlag, string Description, global::System.Nullable<int> Type, global::System.Nullable<global::System.Guid> ResourceGroupId, string DefaultAccount, global::System.Nullable<int> SubType, global::System.Nullable<int> MinRunningCount, global::System.Nullable<int> MaxRunningCount, global::System.Nullable<int> ScaleOutCount, global::System.Nullable<int> ScaleInCount, string TenantId, global::System.Nullable<bool> ScaleOutGroup, global::System.Nullable<int> ScaleInMode, global::System.Nullable<int> VmsLicenseMode, string MailTo, global::System.Nullable<bool> UseHigherPolicy, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate, System.Guid Identifier) {
            SqlCommand command = this.CommandCollection[QueryIndex_UpdateByIdWithoutPassword];
            if ((Name == null)) {
                command.Parameters[0].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[0].Value = ((string)(Name));
            }
            if ((ParentGroupId.HasValue == true)) {
                command.Parameters[1].Value = ((System.Guid)(ParentGroupId.Value));
            }
            else {
                command.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            command.Parameters[2].Value = ((int)(OperatingSystemType));
            command.Parameters[3].Value = ((int)(PoolServerSearchMode));
            if ((Priority.HasValue == true)) {
                command.Parameters[4].Value = ((int)(Priority.Value));
            }
            else {
                command.Parameters[4].Value = ((object)(System.DBNull.Value));
            }
            if ((DpmWebIpAddress == null)) {
                command.Parameters[5].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[5].Value = ((string)(DpmWebIpAddress));
            }
            if ((DpmManagerIpAddress == null)) {
                command.Parameters[6].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[6].Value = ((string)(DpmManagerIpAddress));
            }
            if ((SanBootFlag.HasValue == true)) {
                command.Parameters[7].Value = ((bool)(SanBootFlag.Value));
            }
            else {
                command.Parameters[7].Value = ((object)(System.DBNull.Value));
            }
            if ((Description == null)) {
                command.Parameters[8].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[8].Value = ((string)(Description));
            }
            if ((Type.HasValue == true)) {
                command.Parameters[9].Value = ((int)(Type.Value));
            }
            else {
                command.Parameters[9].Value = ((object)(System.DBNull.Value));
            }
            if ((ResourceGroupId.HasValue == true)) {
                command.Parameters[10].Value = ((System.Guid)(ResourceGroupId.Value));
            }
            else {
                command.Parameters[10].Value = ((object)(System.DBNull.Value));
            }
            if ((DefaultAccount == null)) {
                command.Parameters[11].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[11].Value = ((string)(DefaultAccount));
            }
            // Index 12 holds SubType here because this command has no slot for DefaultPassword.
            // Copying binding code between the two update methods without shifting the indexes
            // would misplace every later value.
            if ((SubType.HasValue == true)) {
                command.Parameters[12].Value = ((int)(SubType.Value));
            }
            else {
                command.Parameters[12].Value = ((object)(System.DBNull.Value));
            }
            if ((MinRunningCount.HasValue == true)) {
                command.Parameters[13].Value = ((int)(MinRunningCount.Value));
            }
            else {
                command.Parameters[13].Value = ((object)(System.DBNull.Value));
            }
            if ((MaxRunningCount.HasValue == true)) {
                command.Parameters[14].Value = ((int)(MaxRunningCount.Value));
            }
            else {
                command.Parameters[14].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleOutCount.HasValue == true)) {
                command.Parameters[15].Value = ((int)(ScaleOutCount.Value));
            }
            else {
                command.Parameters[15].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleInCount.HasValue == true)) {
                command.Parameters[16].Value = ((int)(ScaleInCount.Value));
            }
            else {
                command.Parameters[16].Value = ((object)(System.DBNull.Value));
            }
            if ((TenantId == null)) {
                command.Parameters[17].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[17].Value = ((string)(TenantId));
            }
            if ((ScaleOutGroup.HasValue == true)) {
                command.Parameters[18].Value = ((bool)(ScaleOutGroup.Value));
            }
            else {
                command.Parameters[18].Value = ((object)(System.DBNull.Value));
            }
            if ((ScaleInMode.HasValue == true)) {
                command.Parameters[19].Value = ((int)(ScaleInMode.Value));
            }
            else {
                command.Parameters[19].Value = ((object)(System.DBNull.Value));
            }
            if ((VmsLicenseMode.HasValue == true)) {
                command.Parameters[20].Value = ((int)(VmsLicenseMode.Value));
            }
            else {
                command.Parameters[20].Value = ((object)(System.DBNull.Value));
            }
            if ((MailTo == null)) {
                command.Parameters[21].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[21].Value = ((string)(MailTo));
            }
            if ((UseHigherPolicy.HasValue == true)) {
                command.Parameters[22].Value = ((bool)(UseHigherPolicy.Value));
            }
            else {
                command.Parameters[22].Value = ((object)(System.DBNull.Value));
            }
            if ((ThreadId == null)) {
                command.Parameters[23].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[23].Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                command.Parameters[24].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                command.Parameters[24].Value = ((object)(System.DBNull.Value));
            }
            // Identifier is the final parameter, at index 25 in this shorter list.
            command.Parameters[25].Value = ((System.Guid)(Identifier));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                // Returns the affected row count under the same rules as UpdateById, with the
                // connection restored to its entry state afterwards.
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Runs an update with two nullable Guid parameters, newId at index 0 and oldId at index 1,
        /// and returns the row count from ExecuteNonQuery.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        public virtual int UpdateResourceGroupId(global::System.Nullable<global::System.Guid> newId, global::System.Nullable<global::System.Guid> oldId) {
            SqlCommand command = this.CommandCollection[QueryIndex_UpdateResourceGroupId];
            // Either argument may be null, and each is then sent as DBNull on its own. A null
            // oldId is compared as NULL in the command text, which under standard SQL equality
            // matches no rows.
            if ((newId.HasValue == true)) {
                command.Parameters[0].Value = ((System.Guid)(newId.Value));
            }
            else {
                command.Parameters[0].Value = ((object)(System.DBNull.Value));
            }
            if ((oldId.HasValue == true)) {
                command.Parameters[1].Value = ((System.Guid)(oldId.Value));
            }
            else {
                command.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                // The connection is opened only if needed and closed afterwards only if this
                // method opened it, as in the other commands of this class.
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Plain read-write wrapper over m_OSTypeFlag. Setting it has no side effect on any
        /// command, connection or session.
        /// </summary>
        public bool OSTypeFlag {
            get {
                return this.m_OSTypeFlag;
            }
            set {
                this.m_OSTypeFlag = value;
            }
        }

        /// <summary>
        /// Constructor for internal.
        /// </summary>
        internal TBL_ServerGroupTableAdapter(Transaction session) : this() {
            // The chained parameterless constructor has already run, so the session is stored
            // after base setup and before it is handed to the commands below.
            m_Session = session;
            // The sort key is set to the literal "Name" whenever an instance is created through
            // this constructor.
            m_SortKey = "Name";

            // Hands the session to SetSessionToCommand together with the data adapter and the
            // command collection, before any query method can be called on the new instance. The
            // next step reads the first table mapping, so an adapter with no mappings makes
            // construction throw.
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            // TableNameの取得
            this.m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes every call after the first do nothing. The flag is set only
            // after base.Dispose returns, so if either disposal step throws, a later call tries
            // both again.
            if (!this.disposed)
            {
                // The adapter, connection and command collection are released before the base
                // class disposes its own state.
                DisposeTableAdapter(this.Adapter, this.Connection, this.CommandCollection);
                base.Dispose(disposing);
                disposed = true;
            }
        }

        /// <summary>
        /// Create
        /// </summary>
        public int Create(ServerGroup model)
        {
            // Inserts the model as a new row and writes the returned value into model.Identifier.
            // The object is unboxed straight to Guid, so the insert command must yield a Guid. A
            // null result makes the cast throw NullReferenceException and any other type throws
            // InvalidCastException; in both cases the row may already be written while Identifier
            // stays unchanged. Type, SubType, ScaleInMode and VmsLicenseMode are cast to int
            // before binding, so those parameters always carry a value and are never DBNull.
            model.Identifier = (Guid)this.InsertAndGetId( 
                model.Name
                                      , model.ParentGroupId
                                      , (int)model.OperatingSystemType
                                      , (int)model.PoolServerSearchMode
                                      , model.Priority
                                      , ((model.DpmWebIpAddress == null) ? null : model.DpmWebIpAddress.ToString())
                                      , ((model.DpmManagerIpAddress == null) ? null : model.DpmManagerIpAddress.ToString())
                                      , model.SanBootFlag
                                      , model.Description
                                      , (int)model.Type
                                      , model.ResourceGroupId
                                      , model.DefaultAccount
                                      , model.DefaultPassword
                                      , (int)model.SubType
                                      , model.MinRunningCount
                                      , model.MaxRunningCount
                                      , model.ScaleOutCount
                                      , model.ScaleInCount
                                      , model.TenantId
                                      , model.ScaleOutGroup
                                      , (int)model.ScaleInMode
                                      , (int)model.VmsLicenseMode
                                      , model.MailTo
                                      , model.UseHigherPolicy
                                      , Utility.GetThreadID()
                                      , System.DateTime.Now
                                      );
            // The IP address fields above use ToString only when they are not null, so a null
            // address stays null and is bound as DBNull. ThreadId and LastUpdateDate come from
            // Utility.GetThreadID() and DateTime.Now rather than from the model. The 1 returned
            // here is a constant for a completed insert, not a row count read from the database.
            return 1;
        }
    }
}
#pragma warning restore 1591
