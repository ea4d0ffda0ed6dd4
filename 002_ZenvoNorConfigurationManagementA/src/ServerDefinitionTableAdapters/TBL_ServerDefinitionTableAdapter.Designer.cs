namespace ZenvoNor.ConfigurationManagement.Adapter.ServerDefinitionTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    internal partial class TBL_ServerDefinitionTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.ServerDefinition>, IElementTableAdapter<ZenvoNor.Model.ServerDefinition> {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Nullable<global::System.Guid> OwnerGroupId, global::System.Nullable<global::System.Guid> RunningGroupId, global::System.Nullable<global::System.Guid> DedicatedGroupId, global::System.Nullable<global::System.Guid> MachineId, string HostName, int OperatingSystem, string ProductKey, bool UsedFlag, string Account, string Password, global::System.Nullable<int> Priority, string TimezoneCustomCode, string Description, global::System.Nullable<int> RequestType, global::System.Nullable<int> PendingRequestType, global::System.Nullable<int> RequestStatus, global::System.Nullable<int> PendingRequestStatus, global::System.Nullable<bool> AutoAssignFlag, global::System.Nullable<int> OptimizedPlacementFlag, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate, global::System.Guid Original_Identifier, global::System.Nullable<global::System.Guid> Original_OwnerGroupId, global::System.Nullable<global::System.Guid> Original_RunningGroupId, global::System.Nullable<global::System.Guid> Original_DedicatedGroupId, global::System.Nullable<global::System.Guid> Original_MachineId, int Original_OperatingSystem, bool Original_UsedFlag, global::System.Nullable<int> Original_Priority, global::System.Nullable<int> Original_RequestType, global::System.Nullable<int> Original_PendingRequestType, global::System.Nullable<int> Original_RequestStatus, global::System.Nullable<int> Original_PendingRequestStatus, global::System.Nullable<bool> Original_AutoAssignFlag, global::System.Nullable<int> Original_OptimizedPlacementFlag, global::System.Nullable<global::System.DateTime> Original_LastUpdateDate) {
            return this.Update(Original_Identifier, OwnerGroupId, RunningGroupId, DedicatedGroupId, MachineId, HostName, OperatingSystem, ProductKey, UsedFlag, Account, Password, Priority, TimezoneCustomCode, Description, RequestType, PendingRequestType, RequestStatus, PendingRequestStatus, AutoAssignFlag, OptimizedPlacementFlag, ThreadId, LastUpdateDate, Original_Identifier, Original_OwnerGroupId, Original_RunningGroupId, Original_DedicatedGroupId, Original_MachineId, Original_OperatingSystem, Original_UsedFlag, Original_Priority, Original_RequestType, Original_PendingRequestType, Original_RequestStatus, Original_PendingRequestStatus, Original_AutoAssignFlag, Original_OptimizedPlacementFlag, Original_LastUpdateDate);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int DeleteById(System.Guid Identifier) {
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[1];
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[0])).Value = Identifier;
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual object InsertAndGetId(global::System.Nullable<global::System.Guid> OwnerGroupId, global::System.Nullable<global::System.Guid> RunningGroupId, global::System.Nullable<global::System.Guid> DedicatedGroupId, global::System.Nullable<global::System.Guid> MachineId, string HostName, int OperatingSystem, string ProductKey, bool UsedFlag, string Account, string Password, global::System.Nullable<int> Priority, string TimezoneCustomCode, string Description, global::System.Nullable<int> RequestType, global::System.Nullable<int> PendingRequestType, global::System.Nullable<int> RequestStatus, global::System.Nullable<int> PendingRequestStatus, global::System.Nullable<bool> AutoAssignFlag, global::System.Nullable<int> OptimizedPlacementFlag, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate) {
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_InsertAndGetId];
            if ((OwnerGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[0])).Value = ((System.Guid)(OwnerGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[0])).Value = global::System.DBNull.Value;
            }
            if ((RunningGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[1])).Value = ((System.Guid)(RunningGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[1])).Value = global::System.DBNull.Value;
            }
            if ((DedicatedGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[2])).Value = ((System.Guid)(DedicatedGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[2])).Value = global::System.DBNull.Value;
            }
            if ((MachineId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[3])).Value = ((System.Guid)(MachineId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[3])).Value = global::System.DBNull.Value;
            }
            if ((HostName == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[4])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[4])).Value = ((string)(HostName));
            }
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[5])).Value = ((int)(OperatingSystem));
            if ((ProductKey == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[6])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[6])).Value = ((string)(ProductKey));
            }
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[7])).Value = ((bool)(UsedFlag));
            if ((Account == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[8])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[8])).Value = ((string)(Account));
            }
            if ((Password == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[9])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[9])).Value = ((string)(Password));
            }
            if ((Priority.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByPhysicalAndLogicalMachineId])).Value = ((int)(Priority.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByPhysicalAndLogicalMachineId])).Value = global::System.DBNull.Value;
            }
            if ((TimezoneCustomCode == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByRestrictionGroupId])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByRestrictionGroupId])).Value = ((string)(TimezoneCustomCode));
            }
            if ((Description == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioId])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioId])).Value = ((string)(Description));
            }
            if ((RequestType.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioIdAll])).Value = ((int)(RequestType.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioIdAll])).Value = global::System.DBNull.Value;
            }
            if ((PendingRequestType.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByServerGroupId])).Value = ((int)(PendingRequestType.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByServerGroupId])).Value = global::System.DBNull.Value;
            }
            if ((RequestStatus.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUnusedServerGroupId])).Value = ((int)(RequestStatus.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUnusedServerGroupId])).Value = global::System.DBNull.Value;
            }
            if ((PendingRequestStatus.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUsedFlag])).Value = ((int)(PendingRequestStatus.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUsedFlag])).Value = global::System.DBNull.Value;
            }
            if ((AutoAssignFlag.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_InsertAndGetId])).Value = ((bool)(AutoAssignFlag.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_InsertAndGetId])).Value = global::System.DBNull.Value;
            }
            if ((OptimizedPlacementFlag.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateById])).Value = ((int)(OptimizedPlacementFlag.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateById])).Value = global::System.DBNull.Value;
            }
            if ((ThreadId == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateByIdWithoutPassword])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateByIdWithoutPassword])).Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[20])).Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[20])).Value = global::System.DBNull.Value;
            }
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
                return ((global::System.Object)(returnValue));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int UpdateById(System.Guid Identifier, global::System.Nullable<global::System.Guid> OwnerGroupId, global::System.Nullable<global::System.Guid> RunningGroupId, global::System.Nullable<global::System.Guid> DedicatedGroupId, global::System.Nullable<global::System.Guid> MachineId, string HostName, int OperatingSystem, string ProductKey, bool UsedFlag, string Account, string Password, global::System.Nullable<int> Priority, string TimezoneCustomCode, string Description, global::System.Nullable<int> RequestType, global::System.Nullable<int> PendingRequestType, global::System.Nullable<int> RequestStatus, global::System.Nullable<int> PendingRequestStatus, global::System.Nullable<bool> AutoAssignFlag, global::System.Nullable<int> OptimizedPlacementFlag, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate) {
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_UpdateById];
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[0])).Value = ((System.Guid)(Identifier));
            if ((OwnerGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[1])).Value = ((System.Guid)(OwnerGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[1])).Value = global::System.DBNull.Value;
            }
            if ((RunningGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[2])).Value = ((System.Guid)(RunningGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[2])).Value = global::System.DBNull.Value;
            }
            if ((DedicatedGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[3])).Value = ((System.Guid)(DedicatedGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[3])).Value = global::System.DBNull.Value;
            }
            if ((MachineId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[4])).Value = ((System.Guid)(MachineId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[4])).Value = global::System.DBNull.Value;
            }
            if ((HostName == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[5])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[5])).Value = ((string)(HostName));
            }
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[6])).Value = ((int)(OperatingSystem));
            if ((ProductKey == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[7])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[7])).Value = ((string)(ProductKey));
            }
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[8])).Value = ((bool)(UsedFlag));
            if ((Account == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[9])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[9])).Value = ((string)(Account));
            }
            if ((Password == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByPhysicalAndLogicalMachineId])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByPhysicalAndLogicalMachineId])).Value = ((string)(Password));
            }
            if ((Priority.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByRestrictionGroupId])).Value = ((int)(Priority.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByRestrictionGroupId])).Value = global::System.DBNull.Value;
            }
            if ((TimezoneCustomCode == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioId])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioId])).Value = ((string)(TimezoneCustomCode));
            }
            if ((Description == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioIdAll])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioIdAll])).Value = ((string)(Description));
            }
            if ((RequestType.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByServerGroupId])).Value = ((int)(RequestType.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByServerGroupId])).Value = global::System.DBNull.Value;
            }
            if ((PendingRequestType.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUnusedServerGroupId])).Value = ((int)(PendingRequestType.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUnusedServerGroupId])).Value = global::System.DBNull.Value;
            }
            if ((RequestStatus.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUsedFlag])).Value = ((int)(RequestStatus.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUsedFlag])).Value = global::System.DBNull.Value;
            }
            if ((PendingRequestStatus.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_InsertAndGetId])).Value = ((int)(PendingRequestStatus.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_InsertAndGetId])).Value = global::System.DBNull.Value;
            }
            if ((AutoAssignFlag.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateById])).Value = ((bool)(AutoAssignFlag.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateById])).Value = global::System.DBNull.Value;
            }
            if ((OptimizedPlacementFlag.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateByIdWithoutPassword])).Value = ((int)(OptimizedPlacementFlag.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateByIdWithoutPassword])).Value = global::System.DBNull.Value;
            }
            if ((ThreadId == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[20])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[20])).Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[21])).Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[21])).Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int UpdateByIdWithoutPassword(global::System.Nullable<global::System.Guid> OwnerGroupId, global::System.Nullable<global::System.Guid> RunningGroupId, global::System.Nullable<global::System.Guid> DedicatedGroupId, global::System.Nullable<global::System.Guid> MachineId, string HostName, int OperatingSystem, string ProductKey, bool UsedFlag, string Account, global::System.Nullable<int> Priority, string TimezoneCustomCode, string Description, global::System.Nullable<int> RequestType, global::System.Nullable<int> PendingRequestType, global::System.Nullable<int> RequestStatus, global::System.Nullable<int> PendingRequestStatus, global::System.Nullable<bool> AutoAssignFlag, global::System.Nullable<int> OptimizedPlacementFlag, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate, System.Guid Identifier) {
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_UpdateByIdWithoutPassword];
            if ((OwnerGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[0])).Value = ((System.Guid)(OwnerGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[0])).Value = global::System.DBNull.Value;
            }
            if ((RunningGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[1])).Value = ((System.Guid)(RunningGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[1])).Value = global::System.DBNull.Value;
            }
            if ((DedicatedGroupId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[2])).Value = ((System.Guid)(DedicatedGroupId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[2])).Value = global::System.DBNull.Value;
            }
            if ((MachineId.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[3])).Value = ((System.Guid)(MachineId.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[3])).Value = global::System.DBNull.Value;
            }
            if ((HostName == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[4])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[4])).Value = ((string)(HostName));
            }
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[5])).Value = ((int)(OperatingSystem));
            if ((ProductKey == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[6])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[6])).Value = ((string)(ProductKey));
            }
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[7])).Value = ((bool)(UsedFlag));
            if ((Account == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[8])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[8])).Value = ((string)(Account));
            }
            if ((Priority.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[9])).Value = ((int)(Priority.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[9])).Value = global::System.DBNull.Value;
            }
            if ((TimezoneCustomCode == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByPhysicalAndLogicalMachineId])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByPhysicalAndLogicalMachineId])).Value = ((string)(TimezoneCustomCode));
            }
            if ((Description == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByRestrictionGroupId])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByRestrictionGroupId])).Value = ((string)(Description));
            }
            if ((RequestType.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioId])).Value = ((int)(RequestType.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioId])).Value = global::System.DBNull.Value;
            }
            if ((PendingRequestType.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioIdAll])).Value = ((int)(PendingRequestType.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByScenarioIdAll])).Value = global::System.DBNull.Value;
            }
            if ((RequestStatus.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByServerGroupId])).Value = ((int)(RequestStatus.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByServerGroupId])).Value = global::System.DBNull.Value;
            }
            if ((PendingRequestStatus.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUnusedServerGroupId])).Value = ((int)(PendingRequestStatus.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUnusedServerGroupId])).Value = global::System.DBNull.Value;
            }
            if ((AutoAssignFlag.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUsedFlag])).Value = ((bool)(AutoAssignFlag.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_GetDataByUsedFlag])).Value = global::System.DBNull.Value;
            }
            if ((OptimizedPlacementFlag.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_InsertAndGetId])).Value = ((int)(OptimizedPlacementFlag.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_InsertAndGetId])).Value = global::System.DBNull.Value;
            }
            if ((ThreadId == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateById])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateById])).Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateByIdWithoutPassword])).Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[QueryIndex_UpdateByIdWithoutPassword])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.SqlClient.SqlParameter)(command.Parameters[20])).Value = ((System.Guid)(Identifier));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }

        internal TBL_ServerDefinitionTableAdapter(Transaction session)
            : this() {
            this.m_Session = session;
            this.m_SortKey = "HostName";
            this.SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            this.m_TableName = this.Adapter.TableMappings[0].DataSetTable;

        }

        protected override void Dispose(bool disposing) {
            if (!this.disposed) {
                this.DisposeTableAdapter(this.Adapter, this.Connection, this.CommandCollection);
                base.Dispose(disposing);
                this.disposed = true;
            }
        }

        public int Create(ZenvoNor.Model.ServerDefinition model) {
            model.Identifier = (System.Guid)InsertAndGetId(model.OwnerGroupId, model.RunningGroupId, model.DedicatedGroupId, model.MachineId, model.HostName, (int)model.OperatingSystem, model.ProductKey, model.UsedFlag, model.Account, model.Password, model.Priority, model.TimezoneCustomCode, model.Description, (int)model.RequestType, (int)model.PendingRequestType, (int)model.RequestStatus, (int)model.PendingRequestStatus, model.AutoAssignFlag, (int)model.OptimizedPlacementFlag, Utility.GetThreadID(), System.DateTime.Now);
            return 1;
        }

        public int Update(ZenvoNor.Model.ServerDefinition model) {
            return UpdateById(model.Identifier, model.OwnerGroupId, model.RunningGroupId, model.DedicatedGroupId, model.MachineId, model.HostName, (int)model.OperatingSystem, model.ProductKey, model.UsedFlag, model.Account, model.Password, model.Priority, model.TimezoneCustomCode, model.Description, (int)model.RequestType, (int)model.PendingRequestType, (int)model.RequestStatus, (int)model.PendingRequestStatus, model.AutoAssignFlag, (int)model.OptimizedPlacementFlag, Utility.GetThreadID(), System.DateTime.Now);
        }

        public int UpdateWithoutPassword(ZenvoNor.Model.ServerDefinition model) {
            return UpdateByIdWithoutPassword(model.OwnerGroupId, model.RunningGroupId, model.DedicatedGroupId, model.MachineId, model.HostName, (int)model.OperatingSystem, model.ProductKey, model.UsedFlag, model.Account, model.Priority, model.TimezoneCustomCode, model.Description, (int)model.RequestType, (int)model.PendingRequestType, (int)model.RequestStatus, (int)model.PendingRequestStatus, model.AutoAssignFlag, (int)model.OptimizedPlacementFlag, Utility.GetThreadID(), System.DateTime.Now, model.Identifier);
        }

        public int Delete(ZenvoNor.Model.ServerDefinition model) {
            return DeleteById(model.Identifier);
        }

        public ZenvoNor.Model.ServerDefinition Read(System.Guid ElementId) {
            var command = Utility.GetCommandById(CommandCollection[6], ElementId);
            return Utility.ReadModel(
                new Utility.ReadByReader<ZenvoNor.Model.ServerDefinition>(
                    (reader, epDao) => ModelReader.ServerDefinition(reader, epDao)), command, ExtendedParameterDao);
        }

        public System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> Enumerate() {
            return Utility.EnumerateModel(
                new Utility.ReadByReader<ZenvoNor.Model.ServerDefinition>(
                    (reader, epDao) => ModelReader.ServerDefinition(reader, epDao)), CommandCollection[0], ExtendedParameterDao);
        }

        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> Enumerate(ZenvoNor.Model.ServerGroup model) {
            var command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByServerGroupId], model.Identifier);
            return Utility.EnumerateModel(new Utility.ReadByReader<ZenvoNor.Model.ServerDefinition>((reader, epDao) => ModelReader.ServerDefinition(reader, epDao)), command, ExtendedParameterDao);
        }

        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateUnused(ZenvoNor.Model.ServerGroup model) {
            var command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByUnusedServerGroupId], model.Identifier);
            return Utility.EnumerateModel(new Utility.ReadByReader<ZenvoNor.Model.ServerDefinition>((reader, epDao) => ModelReader.ServerDefinition(reader, epDao)), command, ExtendedParameterDao);
        }

        internal ZenvoNor.Model.ServerDefinition Read(ZenvoNor.Model.Machine model) {
            var command = Utility.GetCommandById(CommandCollection[9], model.Identifier);
            var adapter = Utility.ReadModel(new Utility.ReadByReader<ZenvoNor.Model.ServerDefinition>((reader, epDao) => ModelReader.ServerDefinition(reader, epDao)), command, ExtendedParameterDao);
            if (adapter != null) {
                return adapter;
            }
            var command2 = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPhysicalAndLogicalMachineId], model.Identifier);
            return Utility.ReadModel(new Utility.ReadByReader<ZenvoNor.Model.ServerDefinition>((reader, epDao) => ModelReader.ServerDefinition(reader, epDao)), command2, ExtendedParameterDao);
        }

        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> Enumerate(ZenvoNor.Model.Scenario model, ScenarioPoint scenarioPoint) {
            var command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByScenarioId], model.Identifier, scenarioPoint);
            return Utility.EnumerateModel(new Utility.ReadByReader<ZenvoNor.Model.ServerDefinition>((reader, epDao) => ModelReader.ServerDefinition(reader, epDao)), command, ExtendedParameterDao);
        }
    }
}

#pragma warning restore 1591
