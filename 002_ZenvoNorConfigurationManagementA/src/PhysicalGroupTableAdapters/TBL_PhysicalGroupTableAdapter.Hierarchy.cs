using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ZenvoNor.Common;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.ConfigurationManagement.Properties;

namespace ZenvoNor.ConfigurationManagement.Adapter.PhysicalGroupTableAdapters
{
    using Manager = ZenvoNor.Model.Manager;
    using PhysicalGroup = ZenvoNor.Model.PhysicalGroup;
    using ServerGroup = ZenvoNor.Model.ServerGroup;
    #region TableAdapter

    /// <summary>
    ///Repository for TBL_PhysicalGroupTableAdapter
    ///</summary>
    internal partial class TBL_PhysicalGroupTableAdapter
        : ElementTableAdapterBase<PhysicalGroup>,
        IElementTableAdapter<PhysicalGroup>
    {
        #region TBL_PhysicalGroup

        #region EnumerateByTargetId

        /// <summary>
        /// Enumerate PhysicalGroup that was matched the condition as IEnumerable.
        /// </summary>
        /// <param name="targetId">The Target identifier.</param>
        /// <returns>Enumration of PhysicalGroup.</returns>
        internal IEnumerable<PhysicalGroup> EnumerateByTargetId(Guid targetId)
        {
            // The returned sequence comes from Utility.EnumerateModel; whether the query runs now
            // or on first iteration depends on that helper.
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByTargetId], targetId);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }

        #endregion

        #region EnumerateByTargetId

        /// <summary>
        /// Enumerate PhysicalGroup that was matched the condition as IEnumerable.
        /// </summary>
        /// <param name="targetId">The Target identifier.</param>
        /// <param name="eType">The physicalGroup type.</param>
        /// <returns>Enumration of PhysicalGroup.</returns>
        internal IEnumerable<PhysicalGroup> EnumerateByTargetId(Guid targetId, PhysicalGroupType eType)
        {
            // The enum is passed as its underlying int, so renumbering PhysicalGroupType changes
            // what is queried.
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByTargetIdWithType], targetId, (int)eType);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }

        #endregion

        #region EnumerateByDependency

        /// <summary>
        /// Enumerate PhysicalGroup that was matched the condition as IEnumerable.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="dependency">The dependency.</param>
        /// <returns>Enumration of PhysicalGroup.</returns>
        internal IEnumerable<PhysicalGroup> EnumerateByDependency(Guid identifier, Dependency dependency)
        {
            // The Target dependency reads by target id; every other Dependency value falls through
            // and treats the identifier as a physical group id.
            SqlCommand cmd = null;
            //If dependent on target tables
            if (dependency == Dependency.Target)
            {
                cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByTargetId], identifier);
                return Utility.EnumerateModel(
                    (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                    cmd,
                    this.ExtendedParameterDao);
            }

            // Reached for any dependency other than Target, including values that are not expected
            // here.
            cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByPhysicalGroupId], identifier);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }

        #endregion

        #region EnumerateByDependencyWithType

        /// <summary>
        /// Enumerate PhysicalGroup that was matched the condition as IEnumerable.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="dependency">The dependency.</param>
        /// <param name="eType">The physicalGroup type</param>
        /// <returns>Enumration of PhysicalGroup.</returns>
        internal IEnumerable<PhysicalGroup> EnumerateByDependency(Guid identifier, Dependency dependency, PhysicalGroupType eType)
        {
            // Same branching as the untyped overload, with the group type passed as its int value
            // in second position.
            SqlCommand cmd = null;
            //If dependent on target tables
            if (dependency == Dependency.Target)
            {
                cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByTargetIdWithType], identifier, (int)eType);
                return Utility.EnumerateModel(
                     (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                     cmd,
                     this.ExtendedParameterDao);
            }

            cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByPhysicalGroupIdAndType], identifier, (int)eType);
            return Utility.EnumerateModel(
                 (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                 cmd,
                 this.ExtendedParameterDao);
        }
        #endregion

        #endregion

        #region EnumerateBy

        internal IEnumerable<PhysicalGroup> Enumerate(PhysicalGroup model)
        {
            // Uses the reverse lookup query keyed on the given group's identifier; a null model
            // throws before any query runs.
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByReverse], model.Identifier);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }
        internal IEnumerable<PhysicalGroup> Enumerate(PhysicalGroup model, PhysicalGroupType eType)
        {
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByReverseWithType], model.Identifier, (int)eType);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }
        /// <summary>
        /// Passes the shared command object straight from the collection with no parameters set.
        /// </summary>
        internal IEnumerable<PhysicalGroup> EnumerateTop()
        {
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                CommandCollection[QueryIndex_GetDataByTopId],
                this.ExtendedParameterDao);
        }

        /// <summary>
        /// return all data defined utility list.
        /// </summary>
        /// <param name="model">PhysicalGroup</param>
        /// <returns>PhysicalGroup list</returns>
        internal IEnumerable<PhysicalGroup> EnumerateAll(PhysicalGroup model)
        {
            // Slot 8 is addressed by number, not by a named index constant, so reordering
            // CommandCollection silently changes this query.
            SqlCommand cmd = Utility.GetCommandById(CommandCollection[8], model.Identifier);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }

        /// <summary>
        /// return all data defined utility list.
        /// </summary>
        /// <param name="model">PhysicalGroup</param>
        /// <returns>PhysicalGroupId list</returns>
        internal IEnumerable<Guid> EnumerateAllIdentifier(PhysicalGroup model)
        {
            // Slot 9 is addressed by number; the result column must be named Identifier.
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[9], model.Identifier);
            return Utility.EnumerateIdentifier(cmd, "Identifier");
        }

        #endregion

        #region Get SameName Count In Parent

        /// <summary>
        /// Get the count of group with same name in a specific parent group.
        /// </summary>
        /// <param name="parentGroupId">The parent group id.</param>
        /// <param name="selfId">The self id.</param>
        /// <param name="name">Name of the physical group.</param>
        /// <returns>Count of the group.</returns>
        public int GetSameNameCountInParent(Guid parentGroupId, Guid selfId, string name)
        {
            // Rejects a null name before the query runs; the scalar call takes its arguments in
            // the order parent, name, self.
            Utility.ThrowNullException(Utility.GetMethodName(), name, "name");
            // The direct cast to int throws if the scalar comes back null or as a non-int type.
            return (int)this.ScalarSameNameCountInParent(parentGroupId, name, selfId);
        }

        #endregion

        #region Enumerate Group Name In Parent

        /// <summary>
        /// Enumerate the groups in the parent of the physical group.
        /// </summary>
        /// <param name="physicalGroupId">The physical group id.</param>
        /// <returns>Enumerate the physical group.</returns>
        public IEnumerable<string> EnumerateGroupNameInParent(Guid physicalGroupId)
        {
            // Yield-based iterator: the command and reader are created only when enumeration
            // starts and are disposed when it finishes or the caller stops early, so the session
            // transaction must still be open while the caller iterates.
            using (SqlCommand cmd = Utility.GetCommand(this.CommandCollection[3], physicalGroupId))
            {
                // Joined to the session transaction so rows written earlier in the same unit of
                // work are visible to this read.
                cmd.Transaction = this.Session.DbTransaction;
                cmd.CommandTimeout = Settings.Default.LargeTransactionTimeout;
                // The reader stays open across each yield, so the connection is busy until
                // enumeration ends; starting another reader on it before then can fail unless the
                // connection allows several active result sets.
                using (SqlDataReader reader = Utility.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // The ordinal is looked up again for every row; it would not change
                        // between rows, so it could be hoisted above the loop.
                        int index = reader.GetOrdinal("Name");
                        // GetString throws on a NULL Name, so the query is expected to return
                        // non-null names.
                        yield return reader.GetString(index);
                    }
                }
            }
        }

        #endregion

        #region EnumerateAllGroupInParent

        /// <summary>
        /// Enumerate all the group in a specific group.
        /// </summary>
        /// <param name="parentGroupId">The parent group id.</param>
        /// <param name="maxHierarchyNo">The max hierarchy no.</param>
        /// <returns>IEnumerable Guid.</returns>
        public IEnumerable<Guid> EnumerateAllGroupInParent(Guid parentGroupId, int maxHierarchyNo)
        {
            // Parameter order must match the query behind slot 2: the hierarchy depth limit, then
            // the parent id, then the three group type values passed to the query.
            using (SqlCommand cmd = Utility.GetCommand(
                    this.CommandCollection[2],
                    maxHierarchyNo,
                    parentGroupId,
                    (int)PhysicalGroupType.ParentKeyValuePath,
                    (int)PhysicalGroupType.SmartGroup,
                    (int)PhysicalGroupType.ManagerGroup))
            {
                // Same transaction and timeout handling as the name enumeration; the reader lives
                // across yields, so it is only released when the caller finishes or disposes the
                // enumerator.
                cmd.Transaction = this.Session.DbTransaction;
                cmd.CommandTimeout = Settings.Default.LargeTransactionTimeout;
                using (SqlDataReader reader = Utility.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        int index = reader.GetOrdinal("Identifier");
                        yield return reader.GetGuid(index);
                    }
                }
            }
        }

        #endregion

        #region Get Parent Group

        /// <summary>
        /// Get the parent group.
        /// </summary>
        /// <param name="physicalGroupId">The physical group id.</param>
        /// <returns>Parent group.</returns>
        public PhysicalGroup GetParentGroup(Guid physicalGroupId)
        {
            // Reads a single model; what comes back when nothing matches depends on
            // Utility.ReadModel.
            SqlCommand cmd = Utility.GetCommand(this.CommandCollection[7], physicalGroupId);
            return Utility.ReadModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }

        #endregion

        #region GetGroupTypeForSmartGroup

        /// <summary>
        /// Method to get group type of a smart group.
        /// </summary>
        /// <param name="groupId">Id of the Smart Group, whose group type has to be returned.</param>
        /// <returns>Group type id.</returns>
        public int? GetGroupTypeForSmartGroup(Guid groupId)
        {
            // A cast to int? yields null when the scalar comes back null, so a caller cannot tell
            // a missing group from one with no type.
            return (int?)this.ScalarGroupTypeForSmartGroup(groupId);
        }

        #endregion

        #region GetParentGroupId

        /// <summary>
        /// Method to get parent group id for the physical group under the smart group. 
        /// </summary>
        /// <param name="physicalGroupId">Id of the physical group.</param>
        /// <returns>Parent group id.</returns>
        public Guid? GetParentGroupId(Guid physicalGroupId)
        {
            return this.ScalarParentGroupId(physicalGroupId);
        }

        #endregion

        /// <summary>
        /// Enumerate PhysicalGroup that was matched the condition as IEnumerable.
        /// </summary>
        /// <param name="model">The ServerGroup informations.</param>
        /// <param name="eType">The group typed.</param>
        /// <returns>Enumration of PhysicalGroup.</returns>
        internal IEnumerable<PhysicalGroup> Enumerate(ServerGroup model, PhysicalGroupType eType)
        {
            // Builds the command with GetCommand, not GetCommandById as the neighbouring methods
            // do, with the id first and the type second.
            SqlCommand cmd = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByServerGroupIdAndType], model.Identifier, (int)eType);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }
        /// <summary>
        /// Enumerate PhysicalGroup that was matched the condition as IEnumerable.
        /// </summary>
        /// <param name="model">The Manager informations.</param>
        /// <param name="eType">The group typed.</param>
        /// <returns>Enumration of PhysicalGroup.</returns>
        internal IEnumerable<PhysicalGroup> Enumerate(Manager model, PhysicalGroupType eType)
        {
            // Slot 6 is addressed by number; the manager id comes first and the group type second.
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[6], model.Identifier, (int)eType);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }
        /// <summary>
        /// Enumerate PhysicalGroup that was matched the condition as IEnumerable.
        /// </summary>
        /// <param name="model">The VirtualNetworkScope informations.</param>
        /// <returns>Enumration of PhysicalGroup.</returns>
        internal IEnumerable<PhysicalGroup> Enumerate(VirtualNetworkScope model)
        {
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByVirtualNetworkScope], model.Identifier);
            return Utility.EnumerateModel(
                (reader, epDao) => { return ModelReader.PhysicalGroup(reader, epDao); },
                cmd,
                this.ExtendedParameterDao);
        }

        #region GetGroupIdByPath

        /// <summary>
        /// It returns the group id based on the group path.
        /// </summary>
        /// <param name="groupPath">The KVPS path.</param>
        /// <returns>The group id.</returns>
        public Guid? GetGroupIdByPath(string groupPath)
        {
            // Null means no group matched the path.
            return (Guid?)this.ScalarGroupIdByPath(groupPath);
        }

        #endregion

        #region Enumerate SmartGroup Path

        /// <summary>
        /// Enumerates the smart group path.
        /// </summary>
        /// <param name="groupPath">The group path.</param>
        /// <returns>Dictionary of SmartGroup id and its computed path.</returns>
        public Dictionary<Guid, string> EnumerateSmartGroupPath(string groupPath)
        {
            // Built eagerly, unlike the yield-based readers, so the reader is closed before the
            // caller sees any data.
            Dictionary<Guid, string> smartGroupPathList = new Dictionary<Guid, string>();
            // This command is not disposed and gets no session transaction or timeout, unlike the
            // iterator methods.
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataBySmartGroupPath], groupPath);
            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    Guid identifier = reader.GetGuid(reader.GetOrdinal("Identifier"));
                    // GetString throws if NodePath is NULL for a row.
                    string nodePath = reader.GetString(reader.GetOrdinal("NodePath"));
                    // The indexer, not Add, is used, so a repeated Identifier replaces the earlier
                    // path instead of throwing; the last row wins.
                    smartGroupPathList[identifier] = nodePath;
                }

                // An empty result gives an empty dictionary, never null.
                return smartGroupPathList;
            }
        }

        #endregion
    }

    #endregion
}
