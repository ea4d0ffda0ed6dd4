/*
 * Maps server group models to and from the server group table and answers the lookups other code
 * needs, such as by parent, machine, scenario, resource, tenant, type or path. Writes flatten a
 * model into the argument list of UpdateById or UpdateByIdWithoutPassword. Most reads pick a
 * prepared command from CommandCollection by index, bind the key through Utility, and hand it to
 * Utility.ReadModel or Utility.EnumerateModel with one shared row-mapping lambda and
 * ExtendedParameterDao. GetOwnerGroup and EnumerateVmsGroup instead build a recursive SQL query as
 * text on a new command from Session.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using System.Text;
using Scenario = ZenvoNor.Model.Scenario;
using ScenarioPoint = ZenvoNor.ScenarioPoint;

namespace ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters {
    using Machine = ZenvoNor.Model.Machine;
    using ServerGroup = ZenvoNor.Model.ServerGroup;
    internal partial class TBL_ServerGroupTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.ServerGroup>, IElementTableAdapter<ZenvoNor.Model.ServerGroup> {
        
        /// <summary>
        /// Arguments go in the order UpdateById declares them, so adding or moving a column means
        /// editing both lists together. Enums are cast to int, value types are wrapped in Nullable,
        /// and a null IP address stays null instead of calling ToString. The thread id from Utility
        /// and local DateTime.Now come just before Identifier, which is passed last as the row key.
        /// The method returns whatever count UpdateById returns.
        /// </summary>
        public int Update(ZenvoNor.Model.ServerGroup model) {
            return this.UpdateById(model.Name, new System.Nullable<System.Guid>(model.ParentGroupId), ((int)(model.OperatingSystemType)), ((int)(model.PoolServerSearchMode)), new System.Nullable<int>(model.Priority), ((model.DpmWebIpAddress == null) ? null : model.DpmWebIpAddress.ToString()), ((model.DpmManagerIpAddress == null) ? null : model.DpmManagerIpAddress.ToString()), new System.Nullable<bool>(model.SanBootFlag), model.Description, new System.Nullable<int>(((int)(model.Type))), new System.Nullable<System.Guid>(model.ResourceGroupId), model.DefaultAccount, model.DefaultPassword, new System.Nullable<int>(((int)(model.SubType))), new System.Nullable<int>(model.MinRunningCount), new System.Nullable<int>(model.MaxRunningCount), new System.Nullable<int>(model.ScaleOutCount), new System.Nullable<int>(model.ScaleInCount), model.TenantId, new System.Nullable<bool>(model.ScaleOutGroup), new System.Nullable<int>(((int)(model.ScaleInMode))), new System.Nullable<int>(((int)(model.VmsLicenseMode))), model.MailTo, new System.Nullable<bool>(model.UseHigherPolicy), Utility.GetThreadID(), new System.Nullable<System.DateTime>(System.DateTime.Now), model.Identifier);
        }
        
        /// <summary>
        /// Takes the same arguments in the same order as Update, except that model.DefaultPassword
        /// is left out. This keeps the password column out of this command's arguments, so the list
        /// must stay aligned with UpdateByIdWithoutPassword, not with UpdateById.
        /// </summary>
        public int UpdateWithoutPassword(ZenvoNor.Model.ServerGroup model) {
            return this.UpdateByIdWithoutPassword(model.Name, new System.Nullable<System.Guid>(model.ParentGroupId), ((int)(model.OperatingSystemType)), ((int)(model.PoolServerSearchMode)), new System.Nullable<int>(model.Priority), ((model.DpmWebIpAddress == null) ? null : model.DpmWebIpAddress.ToString()), ((model.DpmManagerIpAddress == null) ? null : model.DpmManagerIpAddress.ToString()), new System.Nullable<bool>(model.SanBootFlag), model.Description, new System.Nullable<int>(((int)(model.Type))), new System.Nullable<System.Guid>(model.ResourceGroupId), model.DefaultAccount, new System.Nullable<int>(((int)(model.SubType))), new System.Nullable<int>(model.MinRunningCount), new System.Nullable<int>(model.MaxRunningCount), new System.Nullable<int>(model.ScaleOutCount), new System.Nullable<int>(model.ScaleInCount), model.TenantId, new System.Nullable<bool>(model.ScaleOutGroup), new System.Nullable<int>(((int)(model.ScaleInMode))), new System.Nullable<int>(((int)(model.VmsLicenseMode))), model.MailTo, new System.Nullable<bool>(model.UseHigherPolicy), Utility.GetThreadID(), new System.Nullable<System.DateTime>(System.DateTime.Now), model.Identifier);
        }

        /// <summary>
        /// Only model.Identifier reaches DeleteById, so the other fields of the model play no part
        /// in which row is removed.
        /// </summary>
        public int Delete(ZenvoNor.Model.ServerGroup model) {
            return this.DeleteById(((model.Identifier)));
        }

        /// <summary>
        /// Binds ElementId to the prepared command at index 6 and reads one model. Each row is
        /// built by ModelReader.ServerGroup with the extended parameter DAO and then passed through
        /// ReadAll before it is returned.
        /// </summary>
        public ZenvoNor.Model.ServerGroup Read(System.Guid ElementId) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[6], ElementId);
            return Utility.ReadModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Runs the prepared command at index 0 as it stands, with no key bound, and maps every row
        /// with the same lambda the other readers use.
        /// </summary>
        public IEnumerable<ZenvoNor.Model.ServerGroup> Enumerate() {
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), this.CommandCollection[0], ExtendedParameterDao);
        }

        /// <summary>
        /// Like Enumerate(), the command at QueryIndex_GetDataByTopId takes no key here, so no
        /// Utility.GetCommand wrapping is applied.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateTop() {
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), this.CommandCollection[QueryIndex_GetDataByTopId], ExtendedParameterDao);
        }

        /// <summary>
        /// Binds the given group's Identifier to the command at index 9 and returns the groups that
        /// query selects for it.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> Enumerate(ZenvoNor.Model.ServerGroup model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[9], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Unlike the other overloads, this one takes the key from ElementId, reached by casting
        /// the machine to ModelBase, rather than from Identifier. Keep the cast if the Machine type
        /// declares a member with the same name.
        /// </summary>
        internal ZenvoNor.Model.ServerGroup Read(ZenvoNor.Model.Machine model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByRunningMachineId], ((ZenvoNor.Model.ModelBase)model).ElementId);
            return Utility.ReadModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Binds the machine's Identifier to the pool-machine query, so a single machine can yield
        /// several groups here, whereas Read(Machine) returns one model.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumeratePool(ZenvoNor.Model.Machine model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByPoolMachineId], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Binds a bare Guid to the target-id query, for callers that have an id but no model.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> Enumerate(System.Guid targetId) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByTargetId], targetId);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Passes scenarioPoint to GetCommandById as a second value after the scenario's
        /// Identifier, so the query filters on both.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> Enumerate(Scenario model, ScenarioPoint scenarioPoint) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByScenarioId], model.Identifier, scenarioPoint);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// The enum goes in as its int value through GetCommand, not GetCommandById, because the
        /// key is a number rather than a Guid.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> Enumerate(ZenvoNor.ServerGroupType eType) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataByType], (int)eType);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Binds the group's own Identifier to the resource query, so the result depends on that
        /// group's links and not on its parent.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateRelated(ZenvoNor.Model.ServerGroup model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByResource], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Same pattern as EnumerateRelated, but it uses the QueryIndex_GetDataByServerGroupAll
        /// command with the group's Identifier.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateAll(ZenvoNor.Model.ServerGroup model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByServerGroupAll], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Returns only ids, read from the "Identifier" column by Utility.EnumerateIdentifier, so
        /// no model mapping or extended parameter lookup takes place.
        /// </summary>
        internal IEnumerable<System.Guid> EnumerateAllIdentifier(ZenvoNor.Model.ServerGroup model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByServerGroupAllIdentifier], model.Identifier);
            return Utility.EnumerateIdentifier(command, "Identifier");
        }
        
        /// <summary>
        /// Builds its command at run time from Session, the table name and the id list, and orders
        /// rows by m_SortKey. The column-to-model mapping is therefore the same as for the prepared
        /// commands.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> Enumerate(IEnumerable<System.Guid> ids) {
            System.Data.SqlClient.SqlCommand command = Utility.EnumerateModelCommand(this.Session, "TBL_ServerGroup", ids, this.m_SortKey);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Uses the QueryIndex_GetDataByScenarioIdAll command with only the scenario's Identifier;
        /// no scenario point is passed, unlike the two-argument Enumerate.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateAllByScenarioId(Scenario model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByScenarioIdAll], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Keys on the compound's Identifier through QueryIndex_GetDataByResourceId.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> Enumerate(ZenvoNor.Model.ResourcePoolCompound model) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByResourceId], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Binds a raw resource id to the prepared command at index 3.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateAssigned(System.Guid resourceId) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[3], resourceId);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Checks name for null before any query runs. Note the argument order passed to the
        /// scalar: parent id, then name, then selfId, which differs from this method's own
        /// parameter order. The scalar result is unboxed straight to int.
        /// </summary>
        public int GetSameNameCountInParent(System.Guid parentGroupId, System.Guid selfId, string name) {
            Utility.ThrowNullException(Utility.GetMethodName(), name, "name");
            return ((int)(this.ScalarSameNameCountInParent(new System.Nullable<System.Guid>(parentGroupId), name, selfId)));
        }
        
        /// <summary>
        /// Takes no key, so the monitoring query runs with only the arguments GetCommand supplies
        /// by default.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateMonitoringModel() {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetMonitoringModel]);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// The sub type goes in as its int value, as with Enumerate(ServerGroupType).
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateTenantGroup(ServerGroupSubType subType) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataBySubType], (int)subType);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Binds groupId to the top-group query and returns one model through ReadModel rather than
        /// a sequence.
        /// </summary>
        internal ZenvoNor.Model.ServerGroup ReadTop(System.Guid groupId) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetTopGroup], groupId);
        
            return Utility.ReadModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        
        }

        /// <summary>
        /// The tenant id is a string and goes through GetCommand, not GetCommandById.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> FindByTenantId(string tenantId) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTenantId], tenantId);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Casts the scalar result to Guid?, so a null scalar becomes a null Guid? rather than
        /// Guid.Empty.
        /// </summary>
        public Nullable<System.Guid> GetGroupIdByPath(string groupPath) {
            return ((System.Nullable<System.Guid>)(this.ScalarGroupIdByPath(groupPath)));
        }
        
        /// <summary>
        /// Fills a dictionary of Identifier to NodePath from the smart group path query. An empty
        /// result gives an empty dictionary.
        /// </summary>
        public Dictionary<System.Guid, System.String> EnumerateSmartGroupPath(string groupPath) {
            Dictionary<System.Guid, System.String> pathList = new Dictionary<System.Guid, System.String>();
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataBySmartGroupPath], groupPath);
            using (SqlDataReader reader = Utility.ExecuteReader(command)) {
                while (reader.Read()) {
			System.Guid key = reader.GetGuid(reader.GetOrdinal("Identifier"));
			string value = reader.GetString(reader.GetOrdinal("NodePath"));
			// Uses the indexer rather than Add, so a repeated Identifier overwrites the earlier
			// path without throwing; for example, rows (A, "x") then (A, "y") leave A mapped to
			// "y".
			pathList[key] = value;
		
                }
                // Returns from inside the using block; the reader is disposed after the dictionary
                // is handed back, and that dictionary is already complete.
                return pathList;
            }
        }
        
        /// <summary>
        /// The four tenant lookups below share one shape: a resource id plus the pool type as an
        /// int. They differ only in which prepared command index they use.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateTenantByScenarioId(System.Guid resourceId, ResourcePoolType type) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTenantByScenarioId], resourceId, (int)type);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateTenantByMachineProfileId(System.Guid resourceId, ResourcePoolType type) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTenantByMachineProfileId], resourceId, (int)type);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateTenantByCustomProfileId(System.Guid resourceId, ResourcePoolType type) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTenantByCustomProfileId], resourceId, (int)type);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateTenantByNetworkId(System.Guid resourceId, ResourcePoolType type) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTenantByNetworkId], resourceId, (int)type);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Returns the group found among the compound's owner group and all groups below it that
        /// has Type equal to 2.
        /// </summary>
        internal ZenvoNor.Model.ServerGroup GetOwnerGroup(System.Guid resourcePoolCompoundId) {
            System.Data.SqlClient.SqlCommand command = Utility.CreateQuery(Session);
            
            // A recursive common table expression. The anchor selects the group whose Identifier
            // equals the compound's OwnerId, and the recursive part repeatedly adds groups whose
            // ParentGroupId matches a row already found. For example, if owner A has child B, and
            // B has child C, the CTE yields A, B and C before the Type filter is applied.
            StringBuilder where = new StringBuilder();
            where.AppendFormat("WITH ServerGroupEntries AS ");
            where.AppendFormat("( ");

            where.AppendFormat("SELECT sg.* ");
            where.AppendFormat("FROM TBL_ServerGroup AS sg INNER JOIN ");
            where.AppendFormat("TBL_ResourcePoolCompound AS rpc ON sg.Identifier = rpc.OwnerId ");
            where.AppendFormat("WHERE (rpc.Identifier IN ('{0}')) ", resourcePoolCompoundId.ToString());

            where.AppendFormat("UNION ALL ");

            where.AppendFormat("SELECT sg.* ");
            where.AppendFormat("FROM TBL_ServerGroup AS sg ");
            where.AppendFormat("INNER JOIN ServerGroupEntries AS parent ON ");
            where.AppendFormat("sg.ParentGroupId = parent.Identifier ");

            where.AppendFormat(") ");

            where.AppendFormat("SELECT * FROM ServerGroupEntries ");
            where.AppendFormat("WHERE Type = 2");
                       
            // The Guid is formatted directly into the text, so the command carries no parameters.
            command.CommandText = where.ToString();

            return Utility.ReadModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Runs the same downward walk as GetOwnerGroup but filters on the given type's int value
        /// and returns every match instead of one.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateVmsGroup(System.Guid resourcePoolCompoundId, ServerGroupType type) {
            System.Data.SqlClient.SqlCommand command = Utility.CreateQuery(Session);

            StringBuilder where = new StringBuilder();
            where.AppendFormat("WITH ServerGroupEntries AS ");
            where.AppendFormat("( ");

            where.AppendFormat("SELECT sg.* ");
            where.AppendFormat("FROM TBL_ServerGroup AS sg INNER JOIN ");
            where.AppendFormat("TBL_ResourcePoolCompound AS rpc ON sg.Identifier = rpc.OwnerId ");
            where.AppendFormat("WHERE (rpc.Identifier IN ('{0}')) ", resourcePoolCompoundId.ToString());

            where.AppendFormat("UNION ALL ");

            where.AppendFormat("SELECT sg.* ");
            where.AppendFormat("FROM TBL_ServerGroup AS sg ");
            where.AppendFormat("INNER JOIN ServerGroupEntries AS parent ON ");
            where.AppendFormat("sg.ParentGroupId = parent.Identifier ");

            where.AppendFormat(") ");

            where.AppendFormat("SELECT * FROM ServerGroupEntries ");
            where.AppendFormat("WHERE Type = {0}", (int)type);

            // The type is formatted as an integer into the WHERE clause; the compound id is quoted
            // as a Guid string, as in GetOwnerGroup.
            command.CommandText = where.ToString();
            
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Passes machineId twice because the prepared query takes it in two places.
        /// </summary>
        internal int GetPoolGroupCount(System.Guid machineId) {
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetPoolGroupCountByMachineId], machineId, machineId);
            
            // ExecuteScalar returns null when the query yields no rows, which becomes 0 here.
            // Otherwise the boxed value is unboxed to int, so the column must come back as int.
            object result = command.ExecuteScalar();
            if (result == null) {
                return 0;
            } else {
                return (int)result;
            }
        }

        /// <summary>
        /// Rejects a null name before binding it to the command at index 8.
        /// </summary>
        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateByName(string name) {
            Utility.ThrowNullException(Utility.GetMethodName(), name, "name");
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[8], name);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        /// <summary>
        /// Unboxes the scalar result directly to int.
        /// </summary>
        internal int GetGroupInDpmCount(System.Guid modelGroupId) {
            return ((int)(this.ScalarGroupInDpmCount(modelGroupId)));
        }

        internal int GetDpmServerCount(System.Guid modelGroupId) {
            return ((int)(this.ScalarDpmServerCount(modelGroupId)));
        }

        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateByIpAddressPool(ZenvoNor.Model.IpAddressPool model) {
            // Binds the pool's Identifier through GetCommand rather than GetCommandById, using the
            // command at index 7.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[7], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        internal IEnumerable<ZenvoNor.Model.ServerGroup> EnumerateByDiskVolume(ZenvoNor.Model.DiskVolume model) {
            // Binds the volume's Identifier to the command at index 4.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[4], model.Identifier);
            return Utility.EnumerateModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }

        internal ZenvoNor.Model.ServerGroup GetDefaultModel(System.Guid groupId) {
            // Sends groupId together with the fixed value 4 to the default-model query and returns
            // one model through ReadModel.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDefaultModel], groupId, 4);

            return Utility.ReadModel<ZenvoNor.Model.ServerGroup>(new Utility.ReadByReader<ZenvoNor.Model.ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))), command, ExtendedParameterDao);
        }
    }
}
