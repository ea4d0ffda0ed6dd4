#pragma warning disable 1591

namespace ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    internal partial class TBL_ServerGroupTableAdapter : ElementTableAdapterBase<global::ZenvoNor.Model.ServerGroup>, IElementTableAdapter<global::ZenvoNor.Model.ServerGroup>, ITableAdapter<global::ZenvoNor.Model.ServerGroup> {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new global::System.Data.SqlClient.SqlCommand[44];
            this._commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = @"SELECT            Identifier, Name, ParentGroupId, OperatingSystemType, PoolServerSearchMode, Priority, DpmWebIpAddress, DpmManagerIpAddress, SanBootFlag, Description, Type, 
                        ResourceGroupId, DefaultAccount, DefaultPassword, SubType, MinRunningCount, MaxRunningCount, ScaleOutCount, ScaleInCount, TenantId, ScaleOutGroup, ScaleInMode, 
                        VmsLicenseMode, MailTo, UseHigherPolicy, ThreadId, LastUpdateDate
FROM              TBL_ServerGroup";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[1].Connection = this.Connection;
            this._commandCollection[1].CommandText = @"DELETE FROM TBL_ServerGroup
WHERE           (Identifier = @Identifier)";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
            this._commandCollection[2] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[2].Connection = this.Connection;
            this._commandCollection[2].CommandText = "WITH cte(Identifier, HierarchyNo) AS " +
"\r\n(\r\n    SELECT svrgrp.Identifier, \r\n           1 AS HierarchyNo \r\n    FROM TB" +
"L_ServerGroup AS svrgrp\r\n    WHERE svrgrp.Identifier = @Identifier\r\n    UNION A" +
"LL\r\n    SELECT svrgrp2.Identifier, \r\n           cte.HierarchyNo + 1 AS HierarchyNo" +
" \r\n    FROM cte INNER JOIN \r\n         TBL_ServerGroup AS svrgrp2 ON \r\n          " +
"   cte.Identifier = svrgrp2.ParentGroupId \r\n)\r\nSELECT Identifier \r\nFROM cte \r\n" +
"WHERE HierarchyNo <= @maxHierarchyNo \r\nORDER BY Identifier ";
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@maxHierarchyNo", global::System.Data.SqlDbType.Decimal, 0, global::System.Data.ParameterDirection.Input, 0, 0, "HierarchyNo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[3] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[3].Connection = this.Connection;
            this._commandCollection[3].CommandText = @"SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_ServerGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIpAddress, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGroup.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_ServerGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupId, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup.ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_ServerGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGroup, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, TBL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMode FROM TBL_ServerGroup INNER JOIN TBL_ResourceAssignmentRelation ON TBL_ServerGroup.Identifier = TBL_ResourceAssignmentRelation.OwnerId WHERE (TBL_ResourceAssignmentRelation.TargetId = @TargetId)";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[3].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TargetId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[4] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[4].Connection = this.Connection;
            this._commandCollection[4].CommandText = @"SELECT DISTINCT 
                        TBL_ServerGroup.Identifier, TBL_ServerGroup.Name, TBL_ServerGroup.ParentGroupId, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.PoolServerSearchMode, 
                        TBL_ServerGroup.Priority, TBL_ServerGroup.DpmWebIpAddress, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.Description, 
                        TBL_ServerGroup.Type, TBL_ServerGroup.ResourceGroupId, TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_ServerGroup.SubType, 
                        TBL_ServerGroup.MinRunningCount, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleInCount, TBL_ServerGroup.TenantId, 
                        TBL_ServerGroup.ScaleOutGroup, TBL_ServerGroup.ScaleInMode, TBL_ServerGroup.ThreadId, TBL_ServerGroup.LastUpdateDate, TBL_ServerGroup.VmsLicenseMode, 
                        TBL_ServerGroup.MailTo, TBL_ServerGroup.UseHigherPolicy
FROM              TBL_ServerGroup INNER JOIN
                        TBL_LogicalDiskRelation ON TBL_ServerGroup.Identifier = TBL_LogicalDiskRelation.ParentId INNER JOIN
                        TBL_DiskPartition ON TBL_LogicalDiskRelation.DiskPartitionId = TBL_DiskPartition.Identifier
WHERE             (TBL_DiskPartition.DiskVolumeId = @diskVolumeId)";
            this._commandCollection[4].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[4].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@diskVolumeId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "DiskVolumeId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[5] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[5].Connection = this.Connection;
            this._commandCollection[5].CommandText = "SELECT phygrp_grp.Name AS Name\r\nFROM TBL_PhysicalGroup AS phygrp_sma INNER JOIN" +
" \r\n   TBL_GroupRelation AS grprel_parent ON \r\n       phygrp_sma.Identifier = grprel" +
"_parent.TargetId INNER JOIN \r\n   TBL_GroupRelation AS grprel_children ON \r\n       " +
"grprel_parent.GroupId = grprel_children.GroupId INNER JOIN \r\n   TBL_PhysicalGroup" +
" AS phygrp_grp ON \r\n       grprel_children.TargetId = phygrp_grp.Identifier \r\nWHE" +
"RE phygrp_sma.Identifier = @Identifier \r\nUNION ALL\r\nSELECT svrgrp_grp.Name AS Na" +
"me\r\nFROM TBL_PhysicalGroup AS phygrp_sma INNER JOIN \r\n   TBL_GroupRelation AS gr" +
"prel_parent ON \r\n       phygrp_sma.Identifier = grprel_parent.TargetId  INNER JOIN" +
" \r\n   TBL_ServerGroup AS svrgrp_grp ON \r\n       grprel_parent.GroupId = svrgrp_grp" +
".ParentGroupId \r\nWHERE phygrp_sma.Identifier = @Identifier \r\nORDER BY phygrp_grp." +
"Name\r\n";
            this._commandCollection[5].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[6] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[6].Connection = this.Connection;
            this._commandCollection[6].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (Identifier = @Id)";
            this._commandCollection[6].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[6].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[7] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[7].Connection = this.Connection;
            this._commandCollection[7].CommandText = @"SELECT DISTINCT 
                        TBL_ServerGroup.Identifier, TBL_ServerGroup.Name, TBL_ServerGroup.ParentGroupId, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.PoolServerSearchMode, 
                        TBL_ServerGroup.Priority, TBL_ServerGroup.DpmWebIpAddress, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.Description, 
                        TBL_ServerGroup.Type, TBL_ServerGroup.ResourceGroupId, TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_ServerGroup.SubType, 
                        TBL_ServerGroup.MinRunningCount, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleInCount, TBL_ServerGroup.TenantId, 
                        TBL_ServerGroup.ScaleOutGroup, TBL_ServerGroup.ScaleInMode, TBL_ServerGroup.ThreadId, TBL_ServerGroup.LastUpdateDate, TBL_ServerGroup.VmsLicenseMode, 
                        TBL_ServerGroup.MailTo, TBL_ServerGroup.UseHigherPolicy
FROM              TBL_NetworkProfile INNER JOIN
                        TBL_Network ON TBL_NetworkProfile.ConnectedDevice = TBL_Network.Name INNER JOIN
                        TBL_IpAddressPool ON TBL_Network.Identifier = TBL_IpAddressPool.NetworkId INNER JOIN
                        TBL_ComputerSystemProfileRelation ON TBL_NetworkProfile.ParentId = TBL_ComputerSystemProfileRelation.ComputerSystemProfileId INNER JOIN
                        TBL_ServerGroup ON TBL_ComputerSystemProfileRelation.TargetId = TBL_ServerGroup.Identifier
WHERE             (TBL_IpAddressPool.Identifier = @IpAddressPoolId)";
            this._commandCollection[7].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[7].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IpAddressPoolId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[8] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[8].Connection = this.Connection;
            this._commandCollection[8].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (Name = @Name)";
            this._commandCollection[8].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[8].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[9] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[9].Connection = this.Connection;
            this._commandCollection[9].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (ParentGroupId = @Identifier)";
            this._commandCollection[9].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[9].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ParentGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByPoolMachineId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByPoolMachineId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByPoolMachineId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_PoolMachineRelation ON TBL_ServerGroup.Iden" +
"tifier = TBL_PoolMachineRelation.ServerGroupId WHERE (TBL_PoolMachineRelation.Mach" +
"ineId = @MachineId)";
            this._commandCollection[QueryIndex_GetDataByPoolMachineId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByPoolMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByResource] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByResource].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByResource].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (ResourceGroupId = @resourceGroupId)";
            this._commandCollection[QueryIndex_GetDataByResource].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByResource].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@resourceGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ResourceGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByResourceId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByResourceId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByResourceId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_ResourcePoolRelation ON TBL_ServerGroup.Ide" +
"ntifier = TBL_ResourcePoolRelation.GroupId WHERE (TBL_ResourcePoolRelation.Resourc" +
"eId = @ResourceId)";
            this._commandCollection[QueryIndex_GetDataByResourceId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByResourceId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ResourceId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByRunningMachineId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByRunningMachineId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByRunningMachineId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerDefinition INNER JOIN TBL_ServerGroup ON TBL_ServerDefinition.Ru" +
"nningGroupId = TBL_ServerGroup.Identifier WHERE (TBL_ServerDefinition.MachineId = " +
"@MachineId)";
            this._commandCollection[QueryIndex_GetDataByRunningMachineId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByRunningMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByScenarioId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByScenarioId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByScenarioId].CommandText = @"SELECT            TBL_ServerGroup.Identifier, TBL_ServerGroup.Name, TBL_ServerGroup.ParentGroupId, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.PoolServerSearchMode, 
                        TBL_ServerGroup.Priority, TBL_ServerGroup.DpmWebIpAddress, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.Description, 
                        TBL_ServerGroup.Type, TBL_ServerGroup.ResourceGroupId, TBL_ServerGroup.ThreadId, TBL_ServerGroup.LastUpdateDate, TBL_ScenarioRelation.Priority AS Expr1, 
                        TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_ServerGroup.SubType, TBL_ServerGroup.MinRunningCount, TBL_ServerGroup.MaxRunningCount, 
                        TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleInCount, TBL_ServerGroup.TenantId, TBL_ServerGroup.ScaleOutGroup, TBL_ServerGroup.ScaleInMode, 
                        TBL_ServerGroup.VmsLicenseMode, TBL_ServerGroup.MailTo, TBL_ServerGroup.UseHigherPolicy
FROM              TBL_ServerGroup INNER JOIN
                        TBL_ScenarioRelation ON TBL_ServerGroup.Identifier = TBL_ScenarioRelation.TargetId
WHERE             (TBL_ScenarioRelation.ScenarioId = @ScenarioId) AND (TBL_ScenarioRelation.ScenarioPoint = @ScenarioPoint)
ORDER BY       Expr1";
            this._commandCollection[QueryIndex_GetDataByScenarioId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByScenarioId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByScenarioId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioPoint", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioPoint", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByScenarioIdAll] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByScenarioIdAll].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByScenarioIdAll].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_ScenarioRelation ON TBL_ServerGroup.Identif" +
"ier = TBL_ScenarioRelation.TargetId WHERE (TBL_ScenarioRelation.ScenarioId = @Scen" +
"arioId) ORDER BY TBL_ScenarioRelation.Priority";
            this._commandCollection[QueryIndex_GetDataByScenarioIdAll].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByScenarioIdAll].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByServerGroupAll] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByServerGroupAll].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByServerGroupAll].CommandText = "WITH ServerGroupEntries AS (SELECT          Identifier, ParentGroupId\r\n       " +
"                                             FROM             TBL_ServerGroup AS Se" +
"rverGroup\r\n                                                    WHERE            (Id" +
"entifier = @ServerGroupId)\r\n                                                    UN" +
"ION ALL\r\n                                                    SELECT          Serve" +
"rGroup.Identifier, \r\n                                                              " +
"ServerGroup.ParentGroupId\r\n                                                    FROM" +
"            TBL_ServerGroup AS ServerGroup INNER JOIN\r\n                            " +
"                              ServerGroupEntries AS Child ON \r\n                  " +
"                                            ServerGroup.ParentGroupId = Child.Ident" +
"ifier)\r\n    SELECT DISTINCT SG.*\r\n      FROM            TBL_ServerGroup AS SG IN" +
"NER JOIN\r\n                            ServerGroupEntries AS ServerGroupInfo ON \r" +
"\n                            SG.Identifier = ServerGroupInfo.Identifier\r\n";
            this._commandCollection[QueryIndex_GetDataByServerGroupAll].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByServerGroupAll].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServerGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByServerGroupAllIdentifier] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByServerGroupAllIdentifier].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByServerGroupAllIdentifier].CommandText = @"WITH ServerGroupEntries AS (SELECT Identifier, ParentGroupId
  FROM TBL_ServerGroup AS ServerGroup
  WHERE (Identifier = @ServerGroupId)
UNION ALL
  SELECT ServerGroup.Identifier, 
  ServerGroup.ParentGroupId
  FROM TBL_ServerGroup AS ServerGroup INNER JOIN
  ServerGroupEntries AS Child ON 
  ServerGroup.ParentGroupId = Child.Identifier)
SELECT DISTINCT SG.Identifier
FROM TBL_ServerGroup AS SG INNER JOIN
  ServerGroupEntries AS ServerGroupInfo ON 
  SG.Identifier = ServerGroupInfo.Identifier
  ORDER BY SG.Identifier
";
            this._commandCollection[QueryIndex_GetDataByServerGroupAllIdentifier].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByServerGroupAllIdentifier].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServerGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataBySmartGroupPath] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataBySmartGroupPath].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataBySmartGroupPath].CommandText = @"WITH GroupTbl (NodePath, HierarchyNo, ElementType, Identifier, Type, Name) AS 
( 
    SELECT 
        '/' + svrgrp.Name AS NodePath, 
        1 AS HierarchyNo, 
        40 AS ElementType, 
        svrgrp.Identifier AS Identifier, 
        svrgrp.Type AS Type, 
        svrgrp.Name AS Name 
    FROM TBL_ServerGroup AS svrgrp LEFT JOIN 
         TBL_ServerGroup AS parentGrp ON 
             svrgrp.ParentGroupId = parentGrp.Identifier 
    WHERE parentGrp.Identifier IS NULL 
    AND  (svrgrp.Type = 1 
    OR    svrgrp.Type = 2) 
    UNION ALL 
    SELECT 
        '/' + phygrp.Name AS NodePath, 
        1 AS HierarchyNo, 
        32 AS ElementType, 
        phygrp.Identifier AS Identifier, 
        phygrp.Type AS Type, 
        phygrp.Name AS Name 
    FROM TBL_PhysicalGroup AS phygrp INNER JOIN 
         TBL_GroupRelation AS grprel ON 
             phygrp.Identifier = grprel.TargetId LEFT JOIN 
         TBL_ServerGroup AS svrgrp ON 
             grprel.GroupId = svrgrp.Identifier 
    WHERE svrgrp.Identifier IS NULL 
    AND   phygrp.Type = 6 

    UNION ALL 

    SELECT 
        GroupTbl.NodePath + '/' + svrgrp.Name AS NodePath, 
        GroupTbl.HierarchyNo + 1 AS HierarchyNo, 
        40 AS ElementType, 
        svrgrp.Identifier AS Identifier, 
        svrgrp.Type AS Type, 
        svrgrp.Name AS Name 
    FROM TBL_ServerGroup AS svrgrp INNER JOIN 
         GroupTbl ON 
             svrgrp.ParentGroupId = GroupTbl.Identifier 
    WHERE (svrgrp.Type = 1 
    OR     svrgrp.Type = 2) 
    UNION ALL 
    SELECT 
        GroupTbl.NodePath + '/' + phygrp.Name AS NodePath, 
        GroupTbl.HierarchyNo + 1 AS HierarchyNo, 
        32 AS ElementType, 
        phygrp.Identifier AS Identifier, 
        phygrp.Type AS Type, 
        phygrp.Name AS Name 
    FROM TBL_PhysicalGroup AS phygrp INNER JOIN 
         TBL_GroupRelation AS grprel ON 
             phygrp.Identifier = grprel.TargetId INNER JOIN 
         GroupTbl ON 
             grprel.GroupId = GroupTbl.Identifier 
) 
SELECT GroupTbl.Identifier, GroupTbl.Name, GroupTbl.NodePath 
FROM GroupTbl 
WHERE GroupTbl.ElementType = 32 
AND   GroupTbl.Type = 6  
AND   GroupTbl.NodePath LIKE @GroupPath 
ORDER BY GroupTbl.NodePath, GroupTbl.HierarchyNo
";
            this._commandCollection[QueryIndex_GetDataBySmartGroupPath].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataBySmartGroupPath].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupPath", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "NodePath", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataBySubType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataBySubType].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataBySubType].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (SubType = @SubType)";
            this._commandCollection[QueryIndex_GetDataBySubType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataBySubType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "SubType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTargetId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTargetId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTargetId].CommandText = @"SELECT DISTINCT 
                        TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_ServerGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIpAddress, 
                        TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupId, 
                        TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup.ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ThreadId, 
                        TBL_ServerGroup.Type, TBL_ServerGroup.SubType, TBL_ServerGroup.MinRunningCount, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.ScaleOutCount, 
                        TBL_ServerGroup.ScaleInCount, TBL_ServerGroup.TenantId, TBL_ServerGroup.ScaleOutGroup, TBL_ServerGroup.ScaleInMode, TBL_ServerGroup.VmsLicenseMode, 
                        TBL_ServerGroup.MailTo, TBL_ServerGroup.UseHigherPolicy
FROM              TBL_ServerGroup INNER JOIN
                        TBL_GroupRelation ON TBL_ServerGroup.Identifier = TBL_GroupRelation.GroupId
WHERE             (TBL_GroupRelation.TargetId = @TargetId)";
            this._commandCollection[QueryIndex_GetDataByTargetId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTargetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TargetId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByCustomProfileId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTenantByCustomProfileId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTenantByCustomProfileId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_ResourceAssignmentRelation ON TBL_ServerGrou" +
"p.Identifier = TBL_ResourceAssignmentRelation.OwnerId INNER JOIN TBL_OsCustomSetti" +
"ng ON TBL_ResourceAssignmentRelation.TargetId = TBL_OsCustomSetting.Identifier WHE" +
"RE (TBL_OsCustomSetting.Identifier = @ResourceId) AND (TBL_OsCustomSetting.Resourc" +
"ePoolType = @Type)";
            this._commandCollection[QueryIndex_GetDataByTenantByCustomProfileId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTenantByCustomProfileId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByCustomProfileId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByMachineProfileId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTenantByMachineProfileId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTenantByMachineProfileId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_ResourceAssignmentRelation ON TBL_ServerGrou" +
"p.Identifier = TBL_ResourceAssignmentRelation.OwnerId INNER JOIN TBL_ComputerSyste" +
"mProfile ON TBL_ResourceAssignmentRelation.TargetId = TBL_ComputerSystemProfile.Id" +
"entifier WHERE (TBL_ComputerSystemProfile.Identifier = @ResourceId) AND (TBL_Compu" +
"terSystemProfile.ResourcePoolType = @Type)";
            this._commandCollection[QueryIndex_GetDataByTenantByMachineProfileId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTenantByMachineProfileId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByMachineProfileId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByNetworkId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTenantByNetworkId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTenantByNetworkId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_ResourceAssignmentRelation ON TBL_ServerGrou" +
"p.Identifier = TBL_ResourceAssignmentRelation.OwnerId INNER JOIN TBL_Network ON TB" +
"L_ResourceAssignmentRelation.TargetId = TBL_Network.Identifier WHERE (TBL_Network." +
"Identifier = @ResourceId) AND (TBL_Network.ResourcePoolType = @Type)";
            this._commandCollection[QueryIndex_GetDataByTenantByNetworkId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTenantByNetworkId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByNetworkId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByScenarioId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTenantByScenarioId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTenantByScenarioId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_ResourceAssignmentRelation ON TBL_ServerGrou" +
"p.Identifier = TBL_ResourceAssignmentRelation.OwnerId INNER JOIN TBL_Scenario ON T" +
"BL_ResourceAssignmentRelation.TargetId = TBL_Scenario.Identifier WHERE (TBL_Scenar" +
"io.Identifier = @ResourceId) AND (TBL_Scenario.ResourcePoolType = @Type)";
            this._commandCollection[QueryIndex_GetDataByTenantByScenarioId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTenantByScenarioId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantByScenarioId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTenantId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTenantId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTenantId].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (TenantId = @TenantId)";
            this._commandCollection[QueryIndex_GetDataByTenantId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTenantId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TenantId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "TenantId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByTopId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTopId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTopId].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (ParentGroupId = 0x00000000000000000000000000000000)";
            this._commandCollection[QueryIndex_GetDataByTopId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTopResourceId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByTopResourceId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByTopResourceId].CommandText = "SELECT TBL_ServerGroup.DefaultAccount, TBL_ServerGroup.DefaultPassword, TBL_Serv" +
"erGroup.Description, TBL_ServerGroup.DpmManagerIpAddress, TBL_ServerGroup.DpmWebIp" +
"Address, TBL_ServerGroup.Identifier, TBL_ServerGroup.LastUpdateDate, TBL_ServerGro" +
"up.MailTo, TBL_ServerGroup.MaxRunningCount, TBL_ServerGroup.MinRunningCount, TBL_S" +
"erverGroup.Name, TBL_ServerGroup.OperatingSystemType, TBL_ServerGroup.ParentGroupI" +
"d, TBL_ServerGroup.PoolServerSearchMode, TBL_ServerGroup.Priority, TBL_ServerGroup" +
".ResourceGroupId, TBL_ServerGroup.SanBootFlag, TBL_ServerGroup.ScaleInCount, TBL_S" +
"erverGroup.ScaleInMode, TBL_ServerGroup.ScaleOutCount, TBL_ServerGroup.ScaleOutGro" +
"up, TBL_ServerGroup.SubType, TBL_ServerGroup.TenantId, TBL_ServerGroup.ThreadId, T" +
"BL_ServerGroup.Type, TBL_ServerGroup.UseHigherPolicy, TBL_ServerGroup.VmsLicenseMo" +
"de FROM TBL_ServerGroup INNER JOIN TBL_ResourcePoolCompound ON TBL_ServerGroup.Ide" +
"ntifier = TBL_ResourcePoolCompound.OwnerId WHERE (TBL_ResourcePoolCompound.Identif" +
"ier = @ResourceId)";
            this._commandCollection[QueryIndex_GetDataByTopResourceId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByTopResourceId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByType].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByType].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (Type = @Type)";
            this._commandCollection[QueryIndex_GetDataByType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDataByVmModelGroupInParent] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDataByVmModelGroupInParent].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDataByVmModelGroupInParent].CommandText = "WITH cte(\r\n\tIdentifier, Type\r\n\t)AS(\r\n\t\tSELECT\r\n\t\t\tsvrgrp.Identifier, svrgrp.Type" +
"\r\n\t\tFROM TBL_ServerGroup AS svrgrp\r\n\t\tWHERE svrgrp.Identifier = @Identifier\r\n\t\tUNION ALL" +
"\r\n\t\tSELECT\r\n\t\t\tsvrgrp2.Identifier, svrgrp2.Type\r\n\t\tFROM cte INNER JOIN \r\n\t\t\tTBL_Serve" +
"rGroup AS svrgrp2 ON \r\n\t\t\t    cte.Identifier = svrgrp2.ParentGroupId \r\n)\r\nSELECT * FR" +
"OM cte\r\nWHERE cte.Type = 4\r\nORDER BY Identifier";
            this._commandCollection[QueryIndex_GetDataByVmModelGroupInParent].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDataByVmModelGroupInParent].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDefaultModel] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetDefaultModel].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetDefaultModel].CommandText = "SELECT DefaultAccount, DefaultPassword, Description, DpmManagerIpAddress, DpmWebIp" +
"Address, Identifier, LastUpdateDate, MailTo, MaxRunningCount, MinRunningCount, Nam" +
"e, OperatingSystemType, ParentGroupId, PoolServerSearchMode, Priority, ResourceGro" +
"upId, SanBootFlag, ScaleInCount, ScaleInMode, ScaleOutCount, ScaleOutGroup, SubTyp" +
"e, TenantId, ThreadId, Type, UseHigherPolicy, VmsLicenseMode FROM TBL_ServerGroup " +
"WHERE (ParentGroupId = @ParentId) AND (SubType = @SubType)";
            this._commandCollection[QueryIndex_GetDefaultModel].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetDefaultModel].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ParentId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ParentGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetDefaultModel].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "SubType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetGroupAllByCategory] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetGroupAllByCategory].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetGroupAllByCategory].CommandText = "WITH ServerGroupEntries AS (\r\n SELECT Identifier, ParentGroupId, Type FROM TBL_S" +
"erverGroup AS ServerGroup\r\n  WHERE Identifier = @ServerGroupId\r\n\r\n UNION ALL\r\n\r" +
"\n SELECT ServerGroup.Identifier, ServerGroup.ParentGroupId, ServerGroup.Type\r\n  F" +
"ROM TBL_ServerGroup AS ServerGroup \r\n  INNER JOIN ServerGroupEntries AS PARENT O" +
"N \r\n  ServerGroup.ParentGroupId = PARENT.Identifier\r\n)\r\n\r\nSELECT DISTINCT SG.*" +
" FROM TBL_ServerGroup AS SG \r\n INNER JOIN ServerGroupEntries AS ServerGroupInfo" +
" ON \r\n SG.Identifier = ServerGroupInfo.Identifier \r\n AND ServerGroupInfo.Type =" +
" 2\r\n ORDER BY SG.Name\r\n";
            this._commandCollection[QueryIndex_GetGroupAllByCategory].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetGroupAllByCategory].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServerGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetGroupAllByCategoryAndModelType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetGroupAllByCategoryAndModelType].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetGroupAllByCategoryAndModelType].CommandText = "WITH ServerGroupEntries AS (\r\n SELECT Identifier, ParentGroupId, Type FROM TBL_S" +
"erverGroup AS ServerGroup\r\n  WHERE Identifier = @ServerGroupId\r\n\r\n UNION ALL\r\n\r" +
"\n SELECT ServerGroup.Identifier, ServerGroup.ParentGroupId, ServerGroup.Type\r\n  F" +
"ROM TBL_ServerGroup AS ServerGroup \r\n  INNER JOIN ServerGroupEntries AS PARENT O" +
"N \r\n  ServerGroup.ParentGroupId = PARENT.Identifier\r\n)\r\n\r\nSELECT DISTINCT SG.*" +
" FROM TBL_ServerGroup AS SG \r\n WHERE SG.Type = 2 \r\n AND SG.Identifier IN \r\n  (SE" +
"LECT ParentGroupId FROM ServerGroupEntries WHERE Type = @Type)\r\n ORDER BY SG.Name" +
"\r\n";
            this._commandCollection[QueryIndex_GetGroupAllByCategoryAndModelType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetGroupAllByCategoryAndModelType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServerGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetGroupAllByCategoryAndModelType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetMonitoringModel] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetMonitoringModel].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetMonitoringModel].CommandText = "SELECT model.* FROM TBL_ServerGroup AS model \r\nINNER JOIN TBL_Machine AS machin" +
"e ON model.Identifier = machine.PreviousGroupId \r\nWHERE (machine.RunningStatus = " +
"2) AND \r\n                      (dbo.FN_FindMonitoringProfile(machine.PreviousGroupI" +
"d,1) \r\n                      <> \'00000000-0000-0000-0000-000000000000\')\r\nUNION\r\nSE" +
"LECT model.* FROM TBL_ServerGroup AS model INNER JOIN\r\n                      TBL_" +
"Machine AS machine ON \r\n                      model.Identifier = machine.Previous" +
"GroupId INNER JOIN\r\n                      TBL_MonitoringProfile AS mprofile ON \r" +
"\n                      machine.PreviousDefinitionId = mprofile.TargetId\r\nWHERE  " +
"         (machine.RunningStatus = 2) AND (mprofile.TakeOverFlag = 0) AND \r\n       " +
"               (mprofile.Enabled = 1)";
            this._commandCollection[QueryIndex_GetMonitoringModel].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetTopGroup] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetTopGroup].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetTopGroup].CommandText = "WITH Groups AS(\r\n SELECT myGroup.Identifier, myGroup.ParentGroupId FROM TBL_Serv" +
"erGroup AS myGroup\r\n  WHERE myGroup.Identifier = @GroupId\r\n\r\n UNION ALL\r\n \r\n SE" +
"LECT parent.Identifier, parent.ParentGroupId FROM TBL_ServerGroup AS parent \r\n  I" +
"NNER JOIN Groups AS child ON \r\n  parent.Identifier = child.ParentGroupId \r\n)\r\nSE" +
"LECT * FROM TBL_ServerGroup AS topGroup\r\n INNER JOIN Groups ON Groups.Identifier " +
"= topGroup.Identifier \r\n WHERE Groups.ParentGroupId = \'00000000-0000-0000-0000-00" +
"0000000000\'";
            this._commandCollection[QueryIndex_GetTopGroup].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetTopGroup].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetPoolGroupCountByMachineId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_GetPoolGroupCountByMachineId].Connection = this.Connection;
            this._commandCollection[QueryIndex_GetPoolGroupCountByMachineId].CommandText = @"SELECT COUNT(ServerGroupId) FROM 
(
SELECT ServerGroupId FROM TBL_PoolMachineRelation
 WHERE MachineId = @PhysicalMachineId

UNION

SELECT TBL_PoolMachineRelation.ServerGroupId FROM TBL_PoolMachineRelation 
INNER JOIN
 TBL_LogicalMachineRelation ON 
 TBL_PoolMachineRelation.MachineId = TBL_LogicalMachineRelation.PhysicalMachineId
WHERE TBL_LogicalMachineRelation.LogicalMachineId = @LogicalMachineId
) AS PoolGroupCount
";
            this._commandCollection[QueryIndex_GetPoolGroupCountByMachineId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_GetPoolGroupCountByMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalMachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_GetPoolGroupCountByMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LogicalMachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_InsertAndGetId].Connection = this.Connection;
            this._commandCollection[QueryIndex_InsertAndGetId].CommandText = "INSERT INTO  TBL_ServerGroup\r\n                        (Name, ParentGroupId, Operati" +
"ngSystemType, PoolServerSearchMode, Priority, DpmWebIpAddress, DpmManagerIpAddress" +
", SanBootFlag, Description, Type, ResourceGroupId, \r\n                        Defau" +
"ltAccount, DefaultPassword, SubType, MinRunningCount, MaxRunningCount, ScaleOutCou" +
"nt, ScaleInCount, TenantId, ScaleOutGroup, ScaleInMode, VmsLicenseMode, MailTo, Us" +
"eHigherPolicy, \r\n                        ThreadId, LastUpdateDate)\r\nOUTPUT          In" +
"serted.Identifier\r\nVALUES          (@Name,@ParentGroupId,@OperatingSystemType,@P" +
"oolServerSearchMode,@Priority,@DpmWebIpAddress,@DpmManagerIpAddress,@SanBootFlag," +
"@Description,@Type,@ResourceGroupId,@DefaultAccount,@DefaultPassword,@SubType,@Min" +
"RunningCount,@MaxRunningCount,@ScaleOutCount,@ScaleInCount,@TenantId,@ScaleOutGrou" +
"p,@ScaleInMode,@VmsLicenseMode,@MailTo,@UseHigherPolicy,@ThreadId,@LastUpdateDate)";
            this._commandCollection[QueryIndex_InsertAndGetId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ParentGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ParentGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@OperatingSystemType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "OperatingSystemType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PoolServerSearchMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "PoolServerSearchMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Priority", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Priority", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DpmWebIpAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DpmWebIpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DpmManagerIpAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DpmManagerIpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SanBootFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "SanBootFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Description", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Description", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ResourceGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DefaultAccount", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DefaultAccount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DefaultPassword", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DefaultPassword", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "SubType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MinRunningCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MinRunningCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MaxRunningCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MaxRunningCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleOutCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleOutCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleInCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleInCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TenantId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "TenantId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleOutGroup", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleOutGroup", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleInMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleInMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@VmsLicenseMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "VmsLicenseMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MailTo", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "MailTo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UseHigherPolicy", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "UseHigherPolicy", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_ScalarDpmServerCount] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_ScalarDpmServerCount].Connection = this.Connection;
            this._commandCollection[QueryIndex_ScalarDpmServerCount].CommandText = @"SELECT          COUNT(TBL_Manager.Identifier) AS managerCount
FROM            TBL_Machine INNER JOIN
                      TBL_ManagerRelation ON 
                      TBL_Machine.Identifier = TBL_ManagerRelation.TargetId INNER JOIN
                      TBL_Manager ON 
                      TBL_ManagerRelation.ManagerId = TBL_Manager.Identifier INNER JOIN
                      TBL_ServerGroup ON 
                      TBL_Machine.PreviousGroupId = TBL_ServerGroup.Identifier
WHERE           (TBL_Manager.Type = 1) AND (TBL_ServerGroup.Type = 4) AND 
                      (TBL_ServerGroup.Identifier = @ServerGroupId)";
            this._commandCollection[QueryIndex_ScalarDpmServerCount].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_ScalarDpmServerCount].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServerGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_ScalarGroupIdByPath] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_ScalarGroupIdByPath].Connection = this.Connection;
            this._commandCollection[QueryIndex_ScalarGroupIdByPath].CommandText = "WITH GroupTbl (NodePath, HierarchyNo, ElementType, Identifier, Type, Name) AS " +
"\r\n( \r\n    SELECT \'/\' + svrgrp.Name AS NodePath, 0 AS HierarchyNo, 40 AS ElementTy" +
"pe, \r\n           svrgrp.Identifier, svrgrp.Type, svrgrp.Name \r\n    FROM TBL_Serv" +
"erGroup AS svrgrp LEFT JOIN \r\n         TBL_ServerGroup AS parentGrp ON \r\n          " +
"   svrgrp.ParentGroupId = parentGrp.Identifier \r\n    WHERE parentGrp.Identifier " +
"IS NULL \r\n    UNION ALL \r\n    SELECT \'/\' + phygrp.Name AS NodePath, 0 AS Hierarc" +
"hyNo, 32 AS ElementType, \r\n           phygrp.Identifier, phygrp.Type, phygrp.Name" +
" \r\n    FROM TBL_PhysicalGroup AS phygrp INNER JOIN \r\n         TBL_GroupRelation " +
"AS grprel ON \r\n             phygrp.Identifier = grprel.TargetId LEFT JOIN \r\n      " +
"   TBL_ServerGroup AS svrgrp ON \r\n             grprel.GroupId = svrgrp.Identifier" +
" \r\n    WHERE svrgrp.Identifier IS NULL \r\n    AND   phygrp.Type = 6 \r\n\r\n    UNION " +
"ALL \r\n\r\n    SELECT GroupTbl.NodePath + \'/\' + svrgrp.Name AS NodePath, \r\n          " +
" GroupTbl.HierarchyNo + 1 AS HierarchyNo, 40 AS ElementType, \r\n           svrgrp" +
".Identifier, svrgrp.Type, svrgrp.Name \r\n    FROM TBL_ServerGroup AS svrgrp INNER" +
" JOIN \r\n         GroupTbl ON \r\n             svrgrp.ParentGroupId = GroupTbl.Ident" +
"ifier \r\n    UNION ALL \r\n    SELECT GroupTbl.NodePath + \'/\' + phygrp.Name AS NodePa" +
"th, \r\n           GroupTbl.HierarchyNo + 1 AS HierarchyNo, 32 AS ElementType, \r\n  " +
"         phygrp.Identifier, phygrp.Type, phygrp.Name \r\n    FROM TBL_PhysicalGrou" +
"p AS phygrp INNER JOIN \r\n         TBL_GroupRelation AS grprel ON \r\n             " +
"phygrp.Identifier = grprel.TargetId INNER JOIN \r\n         GroupTbl ON \r\n          " +
"   grprel.GroupId = GroupTbl.Identifier \r\n) \r\nSELECT GroupTbl.Identifier \r\nFROM" +
" GroupTbl\r\nWHERE GroupTbl.NodePath = @groupPath\r\nORDER BY NodePath, HierarchyNo" +
"\r\n";
            this._commandCollection[QueryIndex_ScalarGroupIdByPath].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_ScalarGroupIdByPath].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@groupPath", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "NodePath", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_ScalarGroupInDpmCount] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_ScalarGroupInDpmCount].Connection = this.Connection;
            this._commandCollection[QueryIndex_ScalarGroupInDpmCount].CommandText = "SELECT          COUNT(GroupPath) AS Expr1\r\nFROM            dbo.FN_FindGroupInD" +
"pm(@GroupId) AS FN_FindGroupInDpm_1";
            this._commandCollection[QueryIndex_ScalarGroupInDpmCount].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_ScalarGroupInDpmCount].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupId", global::System.Data.SqlDbType.UniqueIdentifier, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_ScalarSameNameCountInParent] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_ScalarSameNameCountInParent].Connection = this.Connection;
            this._commandCollection[QueryIndex_ScalarSameNameCountInParent].CommandText = @"SELECT SUM(wk1.Count) AS Count
FROM (
      SELECT COUNT(*) AS Count
      FROM TBL_ServerGroup AS svrgrp_child
      WHERE svrgrp_child.ParentGroupId = @identifier 
      AND   svrgrp_child.Name = @name 
      AND   svrgrp_child.Identifier != @selfId 
      UNION ALL 
      SELECT COUNT(*) AS Count
      FROM TBL_GroupRelation AS svrgrprel INNER JOIN 
           TBL_PhysicalGroup AS phygrp ON 
               svrgrprel.TargetId = phygrp.Identifier
      WHERE svrgrprel.GroupId = @identifier 
      AND   phygrp.Name = @name 
      AND   phygrp.Identifier != @selfId 
     ) AS wk1 
";
            this._commandCollection[QueryIndex_ScalarSameNameCountInParent].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_ScalarSameNameCountInParent].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_ScalarSameNameCountInParent].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_ScalarSameNameCountInParent].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@selfId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_UpdateById].Connection = this.Connection;
            this._commandCollection[QueryIndex_UpdateById].CommandText = @"UPDATE          TBL_ServerGroup
SET                  Name = @Name, ParentGroupId = @ParentGroupId, OperatingSystemType = @OperatingSystemType, PoolServerSearchMode = @PoolServerSearchMode, Priority = @Priority, 
                        DpmWebIpAddress = @DpmWebIpAddress, DpmManagerIpAddress = @DpmManagerIpAddress, SanBootFlag = @SanBootFlag, Description = @Description, Type = @Type, 
                        ResourceGroupId = @ResourceGroupId, DefaultAccount = @DefaultAccount, DefaultPassword = @DefaultPassword, SubType = @SubType, MinRunningCount = @MinRunningCount, 
                        MaxRunningCount = @MaxRunningCount, ScaleOutCount = @ScaleOutCount, ScaleInCount = @ScaleInCount, TenantId = @TenantId, ScaleOutGroup = @ScaleOutGroup, 
                        ScaleInMode = @ScaleInMode, VmsLicenseMode = @VmsLicenseMode, MailTo = @MailTo, 
                        UseHigherPolicy = @UseHigherPolicy, ThreadId = @ThreadId, LastUpdateDate = @LastUpdateDate
WHERE             (Identifier = @Identifier)";
            this._commandCollection[QueryIndex_UpdateById].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ParentGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ParentGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@OperatingSystemType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "OperatingSystemType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PoolServerSearchMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "PoolServerSearchMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Priority", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Priority", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DpmWebIpAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DpmWebIpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DpmManagerIpAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DpmManagerIpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SanBootFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "SanBootFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Description", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Description", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ResourceGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DefaultAccount", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DefaultAccount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DefaultPassword", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DefaultPassword", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "SubType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MinRunningCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MinRunningCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MaxRunningCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MaxRunningCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleOutCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleOutCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleInCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleInCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TenantId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "TenantId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleOutGroup", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleOutGroup", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleInMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleInMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@VmsLicenseMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "VmsLicenseMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MailTo", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "MailTo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UseHigherPolicy", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "UseHigherPolicy", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Connection = this.Connection;
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].CommandText = @"UPDATE          TBL_ServerGroup
SET                  Name = @Name, ParentGroupId = @ParentGroupId, OperatingSystemType = @OperatingSystemType, PoolServerSearchMode = @PoolServerSearchMode, Priority = @Priority, 
                        DpmWebIpAddress = @DpmWebIpAddress, DpmManagerIpAddress = @DpmManagerIpAddress, SanBootFlag = @SanBootFlag, Description = @Description, Type = @Type, 
                        ResourceGroupId = @ResourceGroupId, DefaultAccount = @DefaultAccount, SubType = @SubType, MinRunningCount = @MinRunningCount, MaxRunningCount = @MaxRunningCount, 
                        ScaleOutCount = @ScaleOutCount, ScaleInCount = @ScaleInCount, TenantId = @TenantId, ScaleOutGroup = @ScaleOutGroup, ScaleInMode = @ScaleInMode, 
                        VmsLicenseMode = @VmsLicenseMode, MailTo = @MailTo, UseHigherPolicy = @UseHigherPolicy, ThreadId = @ThreadId, LastUpdateDate = @LastUpdateDate
WHERE             (Identifier = @Identifier)";
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ParentGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ParentGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@OperatingSystemType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "OperatingSystemType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PoolServerSearchMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "PoolServerSearchMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Priority", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Priority", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DpmWebIpAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DpmWebIpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DpmManagerIpAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DpmManagerIpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SanBootFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "SanBootFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Description", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Description", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourceGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ResourceGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DefaultAccount", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "DefaultAccount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "SubType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MinRunningCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MinRunningCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MaxRunningCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MaxRunningCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleOutCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleOutCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleInCount", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleInCount", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TenantId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "TenantId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleOutGroup", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleOutGroup", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScaleInMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScaleInMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@VmsLicenseMode", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "VmsLicenseMode", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MailTo", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "MailTo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UseHigherPolicy", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "UseHigherPolicy", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateByIdWithoutPassword].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateResourceGroupId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[QueryIndex_UpdateResourceGroupId].Connection = this.Connection;
            this._commandCollection[QueryIndex_UpdateResourceGroupId].CommandText = @"UPDATE         TBL_ServerGroup
SET                ResourceGroupId = @newId
WHERE           (ResourceGroupId = @oldId)";
            this._commandCollection[QueryIndex_UpdateResourceGroupId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[QueryIndex_UpdateResourceGroupId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@newId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ResourceGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[QueryIndex_UpdateResourceGroupId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@oldId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ResourceGroupId", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
        }
    }
}

#pragma warning restore 1591
