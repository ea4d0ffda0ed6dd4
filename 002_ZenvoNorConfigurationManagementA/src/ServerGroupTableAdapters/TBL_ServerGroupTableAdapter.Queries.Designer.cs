namespace ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters {
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    internal partial class TBL_ServerGroupTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.ServerGroup>, IElementTableAdapter<ZenvoNor.Model.ServerGroup> {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(global::System.Guid Identifier, string Name, global::System.Nullable<global::System.Guid> ParentGroupId, int OperatingSystemType, int PoolServerSearchMode, global::System.Nullable<int> Priority, string DpmWebIpAddress, string DpmManagerIpAddress, global::System.Nullable<bool> SanBootFlag, string Description, global::System.Nullable<int> Type, global::System.Nullable<global::System.Guid> ResourceGroupId, string DefaultAccount, string DefaultPassword, global::System.Nullable<int> SubType, global::System.Nullable<int> MinRunningCount, global::System.Nullable<int> MaxRunningCount, global::System.Nullable<int> ScaleOutCount, global::System.Nullable<int> ScaleInCount, string TenantId, global::System.Nullable<bool> ScaleOutGroup, global::System.Nullable<int> ScaleInMode, global::System.Nullable<int> VmsLicenseMode, string MailTo, global::System.Nullable<bool> UseHigherPolicy, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate, global::System.Guid Original_Identifier, global::System.Nullable<global::System.Guid> Original_ParentGroupId, int Original_OperatingSystemType, int Original_PoolServerSearchMode, global::System.Nullable<int> Original_Priority, global::System.Nullable<bool> Original_SanBootFlag, global::System.Nullable<int> Original_Type, global::System.Nullable<global::System.Guid> Original_ResourceGroupId, global::System.Nullable<int> Original_SubType, global::System.Nullable<int> Original_MinRunningCount, global::System.Nullable<int> Original_MaxRunningCount, global::System.Nullable<int> Original_ScaleOutCount, global::System.Nullable<int> Original_ScaleInCount, global::System.Nullable<bool> Original_ScaleOutGroup, global::System.Nullable<int> Original_ScaleInMode, global::System.Nullable<int> Original_VmsLicenseMode, global::System.Nullable<bool> Original_UseHigherPolicy, global::System.Nullable<global::System.DateTime> Original_LastUpdateDate) {
            this.Adapter.UpdateCommand.Parameters[0].Value = ((System.Guid)(Identifier));
            if ((Name == null)) {
                this.Adapter.UpdateCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[1].Value = ((string)(Name));
            }
            if ((ParentGroupId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[2].Value = ((System.Guid)(ParentGroupId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            this.Adapter.UpdateCommand.Parameters[3].Value = ((int)(OperatingSystemType));
            this.Adapter.UpdateCommand.Parameters[4].Value = ((int)(PoolServerSearchMode));
            if ((Priority.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[5].Value = ((int)(Priority.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[5].Value = global::System.DBNull.Value;
            }
            if ((DpmWebIpAddress == null)) {
                this.Adapter.UpdateCommand.Parameters[6].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[6].Value = ((string)(DpmWebIpAddress));
            }
            if ((DpmManagerIpAddress == null)) {
                this.Adapter.UpdateCommand.Parameters[7].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[7].Value = ((string)(DpmManagerIpAddress));
            }
            if ((SanBootFlag.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[8].Value = ((bool)(SanBootFlag.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((Description == null)) {
                this.Adapter.UpdateCommand.Parameters[9].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[9].Value = ((string)(Description));
            }
            if ((Type.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByPoolMachineId].Value = ((int)(Type.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByPoolMachineId].Value = global::System.DBNull.Value;
            }
            if ((ResourceGroupId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByResource].Value = ((System.Guid)(ResourceGroupId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByResource].Value = global::System.DBNull.Value;
            }
            if ((DefaultAccount == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByResourceId].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByResourceId].Value = ((string)(DefaultAccount));
            }
            if ((DefaultPassword == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByRunningMachineId].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByRunningMachineId].Value = ((string)(DefaultPassword));
            }
            if ((SubType.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByScenarioId].Value = ((int)(SubType.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByScenarioId].Value = global::System.DBNull.Value;
            }
            if ((MinRunningCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByScenarioIdAll].Value = ((int)(MinRunningCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByScenarioIdAll].Value = global::System.DBNull.Value;
            }
            if ((MaxRunningCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByServerGroupAll].Value = ((int)(MaxRunningCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByServerGroupAll].Value = global::System.DBNull.Value;
            }
            if ((ScaleOutCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByServerGroupAllIdentifier].Value = ((int)(ScaleOutCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByServerGroupAllIdentifier].Value = global::System.DBNull.Value;
            }
            if ((ScaleInCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataBySmartGroupPath].Value = ((int)(ScaleInCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataBySmartGroupPath].Value = global::System.DBNull.Value;
            }
            if ((TenantId == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataBySubType].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataBySubType].Value = ((string)(TenantId));
            }
            if ((ScaleOutGroup.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTargetId].Value = ((bool)(ScaleOutGroup.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTargetId].Value = global::System.DBNull.Value;
            }
            if ((ScaleInMode.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByCustomProfileId].Value = ((int)(ScaleInMode.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByCustomProfileId].Value = global::System.DBNull.Value;
            }
            if ((VmsLicenseMode.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByMachineProfileId].Value = ((int)(VmsLicenseMode.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByMachineProfileId].Value = global::System.DBNull.Value;
            }
            if ((MailTo == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByNetworkId].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByNetworkId].Value = ((string)(MailTo));
            }
            if ((UseHigherPolicy.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByScenarioId].Value = ((bool)(UseHigherPolicy.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantByScenarioId].Value = global::System.DBNull.Value;
            }
            if ((ThreadId == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantId].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTenantId].Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTopId].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTopId].Value = global::System.DBNull.Value;
            }
            this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByTopResourceId].Value = ((System.Guid)(Original_Identifier));
            if ((Original_ParentGroupId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByType].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByVmModelGroupInParent].Value = ((System.Guid)(Original_ParentGroupId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByType].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByVmModelGroupInParent].Value = global::System.DBNull.Value;
            }
            this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDefaultModel].Value = ((int)(Original_OperatingSystemType));
            this.Adapter.UpdateCommand.Parameters[QueryIndex_GetGroupAllByCategory].Value = ((int)(Original_PoolServerSearchMode));
            if ((Original_Priority.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetGroupAllByCategoryAndModelType].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetMonitoringModel].Value = ((int)(Original_Priority.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetGroupAllByCategoryAndModelType].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetMonitoringModel].Value = global::System.DBNull.Value;
            }
            if ((Original_SanBootFlag.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetTopGroup].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetPoolGroupCountByMachineId].Value = ((bool)(Original_SanBootFlag.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetTopGroup].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetPoolGroupCountByMachineId].Value = global::System.DBNull.Value;
            }
            if ((Original_Type.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_InsertAndGetId].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarDpmServerCount].Value = ((int)(Original_Type.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_InsertAndGetId].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarDpmServerCount].Value = global::System.DBNull.Value;
            }
            if ((Original_ResourceGroupId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarGroupIdByPath].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarGroupInDpmCount].Value = ((System.Guid)(Original_ResourceGroupId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarGroupIdByPath].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarGroupInDpmCount].Value = global::System.DBNull.Value;
            }
            if ((Original_SubType.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarSameNameCountInParent].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateById].Value = ((int)(Original_SubType.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_ScalarSameNameCountInParent].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateById].Value = global::System.DBNull.Value;
            }
            if ((Original_MinRunningCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateByIdWithoutPassword].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateResourceGroupId].Value = ((int)(Original_MinRunningCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateByIdWithoutPassword].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateResourceGroupId].Value = global::System.DBNull.Value;
            }
            if ((Original_MaxRunningCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[44].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[45].Value = ((int)(Original_MaxRunningCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[44].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[45].Value = global::System.DBNull.Value;
            }
            if ((Original_ScaleOutCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[46].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[47].Value = ((int)(Original_ScaleOutCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[46].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[47].Value = global::System.DBNull.Value;
            }
            if ((Original_ScaleInCount.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[48].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[49].Value = ((int)(Original_ScaleInCount.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[48].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[49].Value = global::System.DBNull.Value;
            }
            if ((Original_ScaleOutGroup.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[50].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[51].Value = ((bool)(Original_ScaleOutGroup.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[50].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[51].Value = global::System.DBNull.Value;
            }
            if ((Original_ScaleInMode.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[52].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[53].Value = ((int)(Original_ScaleInMode.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[52].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[53].Value = global::System.DBNull.Value;
            }
            if ((Original_VmsLicenseMode.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[54].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[55].Value = ((int)(Original_VmsLicenseMode.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[54].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[55].Value = global::System.DBNull.Value;
            }
            if ((Original_UseHigherPolicy.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[56].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[57].Value = ((bool)(Original_UseHigherPolicy.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[56].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[57].Value = global::System.DBNull.Value;
            }
            if ((Original_LastUpdateDate.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[58].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[59].Value = ((System.DateTime)(Original_LastUpdateDate.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[58].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[59].Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState_ = this.Adapter.UpdateCommand.Connection.State;
            if (((this.Adapter.UpdateCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.UpdateCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState_ == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.UpdateCommand.Connection.Close();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(string Name, global::System.Nullable<global::System.Guid> ParentGroupId, int OperatingSystemType, int PoolServerSearchMode, global::System.Nullable<int> Priority, string DpmWebIpAddress, string DpmManagerIpAddress, global::System.Nullable<bool> SanBootFlag, string Description, global::System.Nullable<int> Type, global::System.Nullable<global::System.Guid> ResourceGroupId, string DefaultAccount, string DefaultPassword, global::System.Nullable<int> SubType, global::System.Nullable<int> MinRunningCount, global::System.Nullable<int> MaxRunningCount, global::System.Nullable<int> ScaleOutCount, global::System.Nullable<int> ScaleInCount, string TenantId, global::System.Nullable<bool> ScaleOutGroup, global::System.Nullable<int> ScaleInMode, global::System.Nullable<int> VmsLicenseMode, string MailTo, global::System.Nullable<bool> UseHigherPolicy, string ThreadId, global::System.Nullable<global::System.DateTime> LastUpdateDate, global::System.Guid Original_Identifier, global::System.Nullable<global::System.Guid> Original_ParentGroupId, int Original_OperatingSystemType, int Original_PoolServerSearchMode, global::System.Nullable<int> Original_Priority, global::System.Nullable<bool> Original_SanBootFlag, global::System.Nullable<int> Original_Type, global::System.Nullable<global::System.Guid> Original_ResourceGroupId, global::System.Nullable<int> Original_SubType, global::System.Nullable<int> Original_MinRunningCount, global::System.Nullable<int> Original_MaxRunningCount, global::System.Nullable<int> Original_ScaleOutCount, global::System.Nullable<int> Original_ScaleInCount, global::System.Nullable<bool> Original_ScaleOutGroup, global::System.Nullable<int> Original_ScaleInMode, global::System.Nullable<int> Original_VmsLicenseMode, global::System.Nullable<bool> Original_UseHigherPolicy, global::System.Nullable<global::System.DateTime> Original_LastUpdateDate) {
            return this.Update(Original_Identifier, Name, ParentGroupId, OperatingSystemType, PoolServerSearchMode, Priority, DpmWebIpAddress, DpmManagerIpAddress, SanBootFlag, Description, Type, ResourceGroupId, DefaultAccount, DefaultPassword, SubType, MinRunningCount, MaxRunningCount, ScaleOutCount, ScaleInCount, TenantId, ScaleOutGroup, ScaleInMode, VmsLicenseMode, MailTo, UseHigherPolicy, ThreadId, LastUpdateDate, Original_Identifier, Original_ParentGroupId, Original_OperatingSystemType, Original_PoolServerSearchMode, Original_Priority, Original_SanBootFlag, Original_Type, Original_ResourceGroupId, Original_SubType, Original_MinRunningCount, Original_MaxRunningCount, Original_ScaleOutCount, Original_ScaleInCount, Original_ScaleOutGroup, Original_ScaleInMode, Original_VmsLicenseMode, Original_UseHigherPolicy, Original_LastUpdateDate);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        public virtual int DeleteById(global::System.Guid Identifier) {
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[1];
            command.Parameters[0].Value = ((System.Guid)(Identifier));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = command.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual object GetPoolGroupCountByMachineId(global::System.Guid PhysicalMachineId, global::System.Guid LogicalMachineId) {
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_GetPoolGroupCountByMachineId];
            command.Parameters[0].Value = ((System.Guid)(PhysicalMachineId));
            command.Parameters[1].Value = ((System.Guid)(LogicalMachineId));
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
    }
}

#pragma warning restore 1591
