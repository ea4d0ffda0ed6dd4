/*
 * Builds the table of SQL Server commands that this adapter runs against TBL_PhysicalGroup and the
 * tables linked to it. Each of the 29 slots gets a new SqlCommand bound to the adapter's
 * Connection, with its SQL text and a parameter list whose values all start unset, so a caller
 * picks a slot by index, fills every parameter value and then executes it. Many row queries return
 * the thirteen TBL_PhysicalGroup columns, while others return only identifiers, names or paths.
 * Scalar queries return a count, an identifier or a code, and three commands delete, insert or
 * update a single row. Most queries follow TBL_PhysicalGroupRelation, whose rows link a
 * PhysicalGroupId to a TargetId, and several walk those links recursively.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.PhysicalGroupTableAdapters {
    internal partial class TBL_PhysicalGroupTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.PhysicalGroup>, IElementTableAdapter<ZenvoNor.Model.PhysicalGroup>, ITableAdapter<ZenvoNor.Model.PhysicalGroup> {
        
        /// <summary>
        /// Fills _commandCollection from scratch, so anything that reads a slot depends on this
        /// having run first. Calling it again discards the earlier commands along with any
        /// parameter values set on them. Slots 0 to 9 use fixed numbers and the other nineteen use
        /// QueryIndex_ properties, so 10 + 19 fills all 29 slots only if those properties return
        /// distinct values from 10 to 28. A value below 10, or a repeated one, silently replaces an
        /// earlier command, and a value above 28 throws IndexOutOfRangeException.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitCommandCollection() {
            // The length 29 equals the ten numbered slots plus the nineteen QueryIndex_ slots, so
            // adding a query also means growing this number.
            this._commandCollection = new global::System.Data.SqlClient.SqlCommand[29];
            this._commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            // Every slot stores the connection object that Connection returns at this moment, so
            // all 29 commands share one connection. Without multiple active result sets enabled, a
            // second command cannot run on it while a reader from another is still open.
            this._commandCollection[0].Connection = this.Connection;
            // There is no WHERE and no ORDER BY here, so every row comes back, in whatever order
            // SQL Server chooses, and that order can differ between runs.
            this._commandCollection[0].CommandText = @"SELECT Identifier, Uuid, Name, Type, SerialNo, Capacity, Description, ManagedStatus, SubstanceFlag, NodeType, NodeCapability, ThreadId, LastUpdateDate FROM TBL_PhysicalGroup";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[1].Connection = this.Connection;
            // Affects only rows whose Identifier equals the parameter; a Guid that matches nothing
            // deletes nothing and reports 0 affected rows. Only TBL_PhysicalGroup is named, so
            // relation rows that point at this Identifier are left to whatever rules the database
            // itself applies.
            this._commandCollection[1].CommandText = @"DELETE FROM TBL_PhysicalGroup
WHERE           (Identifier = @Identifier)";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            // DataRowVersion.Original matters when the value is taken from a DataRow: the row's
            // original key is used, so a row whose Identifier was edited in memory still deletes
            // the stored row. The thirteen-argument SqlParameter constructor used throughout takes
            // name, type, size, direction, precision, scale, source column, source version, null
            // mapping, initial value (null here) and three XML schema names left empty.
            this._commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
            this._commandCollection[2] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[2].Connection = this.Connection;
            // Starts from the row with @identifier at HierarchyNo 1 and keeps adding relation
            // targets whose Type equals one of the three type parameters, each one level deeper;
            // the start row is kept whatever its Type. The depth limit is checked only after the
            // recursion, so the whole reachable tree is walked first. Example: S links to R and R
            // links to U, both of a listed type, giving S=1, R=2, U=3; @maxHierarchyNo 2 returns S
            // and R sorted by Identifier. An unknown start id returns nothing.
            this._commandCollection[2].CommandText = "WITH cte(Identifier, HierarchyNo) AS \r\n(\r\n    SELECT pg.Identifier, \r\n           1 AS Hie" +
                "rarchyNo \r\n    FROM TBL_PhysicalGroup AS pg\r\n    WHERE pg.Identifier = @identifi" +
                "er\r\n\r\n    UNION ALL\r\n\r\n    SELECT pg_2.Identifier, \r\n           cte.HierarchyNo +" +
                " 1 AS HierarchyNo \r\n    FROM cte INNER JOIN \r\n         TBL_PhysicalGroupRelation AS" +
                " pgr ON \r\n             cte.Identifier = pgr.PhysicalGroupId INNER JOIN \r\n         " +
                "TBL_PhysicalGroup AS pg_2 ON \r\n             pgr.TargetId = pg_2.Identifier \r\n    WHE" +
                "RE pg_2.Type = @typeUsersetting\r\n    OR    pg_2.Type = @typeRack\r\n    OR    pg_2.T" +
                "ype = @typeSmartGroup\r\n)\r\nSELECT Identifier \r\nFROM cte \r\nWHERE HierarchyNo <= @max" +
                "HierarchyNo\r\nORDER BY Identifier\r\n";
            // The recursion has no depth bound of its own, so a cycle in the relation rows, or a
            // chain deeper than 100 levels, reaches SQL Server's default recursion limit of 100
            // and the statement fails instead of returning rows.
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            // Compared with the integer HierarchyNo, which is 1 at the start row: a value of 1
            // returns only the start row, and 0 or less returns nothing.
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@maxHierarchyNo", global::System.Data.SqlDbType.Decimal, 0, global::System.Data.ParameterDirection.Input, 0, 0, "HierarchyNo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Parameters are added in a different order from where they appear in the SQL text.
            // SqlClient binds them by name, so their order here is irrelevant, but each name must
            // match its @ name in the text.
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // These three type values have no source column and must all be set, because SqlClient
            // reports a parameter whose Value is still null as not supplied. Repeating one value
            // in two slots leaves the OR unchanged, while DBNull.Value makes that comparison never
            // true.
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@typeUsersetting", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@typeRack", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@typeSmartGroup", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[3] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[3].Connection = this.Connection;
            // Returns the names of every target of every parent of @Identifier, including
            // @Identifier's own name. It goes up through phygrprel_parent to each parent, then
            // down through phygrprel_children to that parent's targets. Example: parent P with
            // targets A, B and C, and @Identifier = A, gives the names of A, B and C sorted by
            // Name. With two parents, a target they share appears twice because there is no
            // DISTINCT. An element with no parent gives nothing.
            this._commandCollection[3].CommandText = "SELECT phygrp_grp.Name AS Name \r\nFROM TBL_PhysicalGroup AS phygrp_sma INNER JOIN \r\n " +
                "  TBL_PhysicalGroupRelation AS phygrprel_parent ON \r\n       phygrp_sma.Identifier = p" +
                "hygrprel_parent.TargetId INNER JOIN \r\n   TBL_PhysicalGroupRelation AS phygrprel_chil" +
                "dren ON \r\n       phygrprel_parent.PhysicalGroupId = phygrprel_children.PhysicalGroupI" +
                "d INNER JOIN \r\n   TBL_PhysicalGroup AS phygrp_grp ON \r\n       phygrprel_children.Targe" +
                "tId = phygrp_grp.Identifier \r\nWHERE phygrp_sma.Identifier = @Identifier\r\nORDER BY phygr" +
                "p_grp.Name\r\n";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[3].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[4] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[4].Connection = this.Connection;
            // Returns the same thirteen columns as slot 0, but listed alphabetically and limited
            // to one Identifier. A Guid that matches no row gives an empty result, not an error.
            // Code that reads columns by position rather than by name sees a different order here
            // than in slot 0.
            this._commandCollection[4].CommandText = "SELECT Capacity, Description, Identifier, LastUpdateDate, ManagedStatus, Name, Nod" +
                "eCapability, NodeType, SerialNo, SubstanceFlag, ThreadId, Type, Uuid FROM TBL_Physi" +
                "calGroup WHERE (Identifier = @Identifier)";
            this._commandCollection[4].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[4].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[5] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[5].Connection = this.Connection;
            // Returns the groups that TBL_ManagerRelation links to @ManagerId through its TargetId
            // column. The inner join drops relation rows whose TargetId has no TBL_PhysicalGroup
            // row, and a group linked twice to the same manager comes back twice.
            this._commandCollection[5].CommandText = @"SELECT TBL_PhysicalGroup.Capacity, TBL_PhysicalGroup.Description, TBL_PhysicalGroup.Identifier, TBL_PhysicalGroup.LastUpdateDate, TBL_PhysicalGroup.ManagedStatus, TBL_PhysicalGroup.Name, TBL_PhysicalGroup.NodeCapability, TBL_PhysicalGroup.NodeType, TBL_PhysicalGroup.SerialNo, TBL_PhysicalGroup.SubstanceFlag, TBL_PhysicalGroup.ThreadId, TBL_PhysicalGroup.Type, TBL_PhysicalGroup.Uuid FROM TBL_PhysicalGroup INNER JOIN TBL_ManagerRelation ON TBL_PhysicalGroup.Identifier = TBL_ManagerRelation.TargetId WHERE (TBL_ManagerRelation.ManagerId = @ManagerId)";
            this._commandCollection[5].CommandType = global::System.Data.CommandType.Text;
            // The source column ManagerId belongs to the relation table, not to the group rows
            // this slot returns.
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagerId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ManagerId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[6] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[6].Connection = this.Connection;
            // This is slot 5 narrowed to groups whose Type equals @Type. Both conditions must
            // hold, so DBNull in either parameter returns no rows.
            this._commandCollection[6].CommandText = "SELECT \r\n\tTBL_PhysicalGroup.Capacity, \r\n\tTBL_PhysicalGroup.Description, \r\n\tTBL_Phy" +
                "sicalGroup.Identifier, \r\n\tTBL_PhysicalGroup.LastUpdateDate, \r\n\tTBL_PhysicalGroup.Ma" +
                "nagedStatus, \r\n\tTBL_PhysicalGroup.Name, \r\n\tTBL_PhysicalGroup.NodeCapability, \r\n\tTBL" +
                "_PhysicalGroup.NodeType, \r\n\tTBL_PhysicalGroup.SerialNo, \r\n\tTBL_PhysicalGroup.Subst" +
                "anceFlag, \r\n\tTBL_PhysicalGroup.ThreadId, \r\n\tTBL_PhysicalGroup.Type, \r\n\tTBL_Physica" +
                "lGroup.Uuid \r\nFROM \r\n\tTBL_PhysicalGroup INNER JOIN \r\n\tTBL_ManagerRelation ON \r\n\t\tTBL_P" +
                "hysicalGroup.Identifier = TBL_ManagerRelation.TargetId \r\nWHERE \r\n\tTBL_ManagerRelat" +
                "ion.ManagerId = @ManagerId \r\nAND\tTBL_PhysicalGroup.Type = @Type \r\n";
            this._commandCollection[6].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[6].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagerId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ManagerId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[6].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[7] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[7].Connection = this.Connection;
            // Returns each group that has a relation row with TargetId = @identifier, which means
            // the groups on the PhysicalGroupId side one level above it. The rows match
            // QueryIndex_GetDataByTargetId apart from column order and parameter name, and a group
            // linked twice to the same target comes back twice.
            this._commandCollection[7].CommandText = "SELECT\r\n    pg.Identifier\r\n    ,pg.Uuid\r\n    ,pg.Name\r\n    ,pg.Type\r\n    ,pg.Seria" +
                "lNo\r\n    ,pg.Capacity\r\n    ,pg.Description\r\n    ,pg.ManagedStatus\r\n    ,pg.Substan" +
                "ceFlag\r\n    ,pg.NodeType\r\n    ,pg.NodeCapability\r\n    ,pg.ThreadId\r\n    ,pg.LastUpda" +
                "teDate\r\nFROM TBL_PhysicalGroup pg INNER JOIN\r\n     TBL_PhysicalGroupRelation pgr ON" +
                "\r\n         pg.Identifier = pgr.PhysicalGroupId\r\nWHERE pgr.TargetId = @identifier";
            this._commandCollection[7].CommandType = global::System.Data.CommandType.Text;
            // The source column TargetId ties this value to the relation table's column, not to
            // the returned group's own Identifier.
            this._commandCollection[7].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[8] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[8].Connection = this.Connection;
            // The CTE collects every relation row reachable downward from @PhysicalGroupId: first
            // its own rows, then rows whose PhysicalGroupId is a TargetId already found. The final
            // select keeps groups whose Identifier appears as a PhysicalGroupId, meaning the start
            // group and descendants that have targets of their own; leaf targets are left out.
            // Example: S→A, S→B and A→C give entries (S,A), (S,B) and (A,C), so the result is S
            // and A only, with DISTINCT removing the repeat. A start with no relation rows returns
            // nothing, not even itself.
            this._commandCollection[8].CommandText = @"WITH PhysicalGroupEntries(PhysicalGroupId, TargetId) AS (SELECT          PhysicalGroupId, 
                                                                                                                          TargetId
                                                                                                    FROM             TBL_PhysicalGroupRelation
                                                                                                                           AS PhysicalGroupRelation
                                                                                                    WHERE           (PhysicalGroupId = @PhysicalGroupId)
                                                                                                    UNION ALL
                                                                                                    SELECT          PhysicalGroupRelation.PhysicalGroupId,
                                                                                                                           PhysicalGroupRelation.TargetId
                                                                                                    FROM            TBL_PhysicalGroupRelation
                                                                                                                           AS PhysicalGroupRelation
                                                                                                                           INNER JOIN
                                                                                                                          PhysicalGroupEntries AS
                                                                                                                           Child ON 
                                                                                                                          PhysicalGroupRelation.PhysicalGroupId
                                                                                                                           = Child.TargetId)
    SELECT DISTINCT 
                            PG.Identifier, PG.Uuid, PG.Name, PG.Type, PG.SerialNo, PG.Capacity, 
                            PG.Description, PG.ManagedStatus, PG.SubstanceFlag, 
                            PG.NodeType, PG.NodeCapability, PG.ThreadId, PG.LastUpdateDate
      FROM            TBL_PhysicalGroup AS PG INNER JOIN
                            PhysicalGroupEntries AS PhysicalGroupInfo ON 
                            PG.Identifier = PhysicalGroupInfo.PhysicalGroupId";
            // This walk also has no depth bound, so a cycle in the relation rows reaches SQL
            // Server's default recursion limit of 100 and the statement fails. The same holds for
            // slot 9 and for the two path-building queries further down.
            this._commandCollection[8].CommandType = global::System.Data.CommandType.Text;
            // With no source column, this value always comes from the caller, and DBNull matches
            // no relation row, so the result is empty.
            this._commandCollection[8].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[9] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[9].Connection = this.Connection;
            // Performs the same walk as slot 8 but returns only Identifier, sorted in SQL Server's
            // uniqueidentifier order, which is not the order of the Guid's text form.
            this._commandCollection[9].CommandText = "WITH PhysicalGroupEntries(PhysicalGroupId, TargetId) AS \r\n(SELECT PhysicalGroupId," +
                " TargetId FROM TBL_PhysicalGroupRelation AS PhysicalGroupRelation\r\nWHERE (PhysicalG" +
                "roupId = @PhysicalGroupId) \r\nUNION ALL\r\nSELECT PhysicalGroupRelation.PhysicalGroup" +
                "Id, PhysicalGroupRelation.TargetId\r\nFROM TBL_PhysicalGroupRelation AS PhysicalGrou" +
                "pRelation\r\nINNER JOIN PhysicalGroupEntries AS Child ON \r\nPhysicalGroupRelation.Physi" +
                "calGroupId = Child.TargetId)\r\nSELECT DISTINCT PG.Identifier\r\nFROM TBL_PhysicalGroup" +
                " AS PG INNER JOIN\r\nPhysicalGroupEntries AS PhysicalGroupInfo ON \r\nPG.Identifier = Phy" +
                "sicalGroupInfo.PhysicalGroupId\r\nORDER BY PG.Identifier";
            this._commandCollection[9].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[9].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // From here on, slots are addressed through QueryIndex_ properties. Code that later
            // executes one of these commands must use the same property value, or it runs a
            // different command.
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupId].Connection = this.Connection;
            // Returns direct children only: groups that appear as TargetId in a relation row whose
            // PhysicalGroupId is @Identifier. Deeper descendants need slot 8 or 9. A child linked
            // twice to the same parent appears twice.
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupId].CommandText = @"SELECT TBL_PhysicalGroup.Capacity, TBL_PhysicalGroup.Description, TBL_PhysicalGroup.Identifier, TBL_PhysicalGroup.LastUpdateDate, TBL_PhysicalGroup.ManagedStatus, TBL_PhysicalGroup.Name, TBL_PhysicalGroup.NodeCapability, TBL_PhysicalGroup.NodeType, TBL_PhysicalGroup.SerialNo, TBL_PhysicalGroup.SubstanceFlag, TBL_PhysicalGroup.ThreadId, TBL_PhysicalGroup.Type, TBL_PhysicalGroup.Uuid FROM TBL_PhysicalGroup INNER JOIN TBL_PhysicalGroupRelation ON TBL_PhysicalGroup.Identifier = TBL_PhysicalGroupRelation.TargetId WHERE (TBL_PhysicalGroupRelation.PhysicalGroupId = @Identifier)";
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupId].CommandType = global::System.Data.CommandType.Text;
            // Despite the name @Identifier, the value is the parent's id, as the source column
            // PhysicalGroupId shows.
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PhysicalGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupIdAndType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupIdAndType].Connection = this.Connection;
            // This is QueryIndex_GetDataByPhysicalGroupId limited to children whose own Type
            // equals @Type. The parent's Type is not checked.
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupIdAndType].CommandText = "SELECT TBL_PhysicalGroup.Capacity, TBL_PhysicalGroup.Description, TBL_PhysicalGroup." +
                "Identifier, TBL_PhysicalGroup.LastUpdateDate, TBL_PhysicalGroup.ManagedStatus, TBL_P" +
                "hysicalGroup.Name, TBL_PhysicalGroup.NodeCapability, TBL_PhysicalGroup.NodeType, TB" +
                "L_PhysicalGroup.SerialNo, TBL_PhysicalGroup.SubstanceFlag, TBL_PhysicalGroup.Thread" +
                "Id, TBL_PhysicalGroup.Type, TBL_PhysicalGroup.Uuid FROM TBL_PhysicalGroup INNER JOI" +
                "N TBL_PhysicalGroupRelation ON TBL_PhysicalGroup.Identifier = TBL_PhysicalGroupRela" +
                "tion.TargetId WHERE (TBL_PhysicalGroupRelation.PhysicalGroupId = @PhysicalGroupId) " +
                "AND (TBL_PhysicalGroup.Type = @Type)";
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupIdAndType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupIdAndType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PhysicalGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByPhysicalGroupIdAndType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByReverse] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByReverse].Connection = this.Connection;
            // Returns both neighbours of @GroupId: the groups above it (it is their TargetId) and
            // the groups below it (they are its targets). UNION, unlike UNION ALL, drops rows
            // identical in all thirteen columns, so a group that is both parent and child of
            // @GroupId, or is linked twice, appears once. Example: P→G and G→C with @GroupId = G
            // returns P and C. Adding C→G as well still returns C only once.
            this._commandCollection[this.QueryIndex_GetDataByReverse].CommandText = @"SELECT          TBL_PhysicalGroup.Identifier, TBL_PhysicalGroup.Uuid, TBL_PhysicalGroup.Name, 
                      TBL_PhysicalGroup.Type, TBL_PhysicalGroup.SerialNo, 
                      TBL_PhysicalGroup.Capacity, TBL_PhysicalGroup.Description, 
                      TBL_PhysicalGroup.ManagedStatus, TBL_PhysicalGroup.SubstanceFlag, 
                      TBL_PhysicalGroup.NodeType, TBL_PhysicalGroup.NodeCapability, 
                      TBL_PhysicalGroup.ThreadId, TBL_PhysicalGroup.LastUpdateDate
FROM            TBL_PhysicalGroup INNER JOIN
                      TBL_PhysicalGroupRelation ON 
                      TBL_PhysicalGroup.Identifier = TBL_PhysicalGroupRelation.PhysicalGroupId
WHERE           (TBL_PhysicalGroupRelation.TargetId = @GroupId)
UNION
SELECT          TBL_PhysicalGroup_1.Identifier, TBL_PhysicalGroup_1.Uuid, 
                      TBL_PhysicalGroup_1.Name, TBL_PhysicalGroup_1.Type, 
                      TBL_PhysicalGroup_1.SerialNo, TBL_PhysicalGroup_1.Capacity, 
                      TBL_PhysicalGroup_1.Description, TBL_PhysicalGroup_1.ManagedStatus, 
                      TBL_PhysicalGroup_1.SubstanceFlag, 
                      TBL_PhysicalGroup_1.NodeType, TBL_PhysicalGroup_1.NodeCapability, 
                      TBL_PhysicalGroup_1.ThreadId, TBL_PhysicalGroup_1.LastUpdateDate
FROM            TBL_PhysicalGroup AS TBL_PhysicalGroup_1 INNER JOIN
                      TBL_PhysicalGroupRelation AS TBL_PhysicalGroupRelation_1 ON 
                      TBL_PhysicalGroup_1.Identifier = TBL_PhysicalGroupRelation_1.TargetId
WHERE           (TBL_PhysicalGroupRelation_1.PhysicalGroupId = @GroupId)
";
            this._commandCollection[this.QueryIndex_GetDataByReverse].CommandType = global::System.Data.CommandType.Text;
            // @GroupId appears in both halves of the UNION. One parameter supplies both, because
            // SQL Server treats every use of the same name as the same value.
            this._commandCollection[this.QueryIndex_GetDataByReverse].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByReverseWithType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByReverseWithType].Connection = this.Connection;
            // This is QueryIndex_GetDataByReverse with @Type applied to each half separately. A
            // neighbour is kept only when its own Type matches, whichever side of @GroupId it is
            // on.
            this._commandCollection[this.QueryIndex_GetDataByReverseWithType].CommandText = @"SELECT          TBL_PhysicalGroup.Identifier, TBL_PhysicalGroup.Uuid, TBL_PhysicalGroup.Name, 
                      TBL_PhysicalGroup.Type, TBL_PhysicalGroup.SerialNo, 
                      TBL_PhysicalGroup.Capacity, TBL_PhysicalGroup.Description, 
                      TBL_PhysicalGroup.ManagedStatus, TBL_PhysicalGroup.SubstanceFlag, 
                      TBL_PhysicalGroup.NodeType, TBL_PhysicalGroup.NodeCapability, 
                      TBL_PhysicalGroup.ThreadId, TBL_PhysicalGroup.LastUpdateDate
FROM            TBL_PhysicalGroup INNER JOIN
                      TBL_PhysicalGroupRelation ON 
                      TBL_PhysicalGroup.Identifier = TBL_PhysicalGroupRelation.PhysicalGroupId
WHERE           (TBL_PhysicalGroupRelation.TargetId = @GroupId) AND 
                      (TBL_PhysicalGroup.Type = @Type)
UNION
SELECT          TBL_PhysicalGroup_1.Identifier, TBL_PhysicalGroup_1.Uuid, 
                      TBL_PhysicalGroup_1.Name, TBL_PhysicalGroup_1.Type, 
                      TBL_PhysicalGroup_1.SerialNo, TBL_PhysicalGroup_1.Capacity, 
                      TBL_PhysicalGroup_1.Description, TBL_PhysicalGroup_1.ManagedStatus, 
                      TBL_PhysicalGroup_1.SubstanceFlag, 
                      TBL_PhysicalGroup_1.NodeType, TBL_PhysicalGroup_1.NodeCapability, 
                      TBL_PhysicalGroup_1.ThreadId, TBL_PhysicalGroup_1.LastUpdateDate
FROM            TBL_PhysicalGroup AS TBL_PhysicalGroup_1 INNER JOIN
                      TBL_PhysicalGroupRelation AS TBL_PhysicalGroupRelation_1 ON 
                      TBL_PhysicalGroup_1.Identifier = TBL_PhysicalGroupRelation_1.TargetId
WHERE           (TBL_PhysicalGroupRelation_1.PhysicalGroupId = @GroupId) AND 
                      (TBL_PhysicalGroup_1.Type = @Type)";
            this._commandCollection[this.QueryIndex_GetDataByReverseWithType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetDataByReverseWithType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // @Type also appears in both halves of the UNION and is supplied once here.
            this._commandCollection[this.QueryIndex_GetDataByReverseWithType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByServerGroupIdAndType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByServerGroupIdAndType].Connection = this.Connection;
            // Returns groups that TBL_GroupRelation links to @ServerGroupId through TargetId,
            // filtered by Type. Only TBL_GroupRelation is used, so links between physical groups
            // in TBL_PhysicalGroupRelation are not followed.
            this._commandCollection[this.QueryIndex_GetDataByServerGroupIdAndType].CommandText = "SELECT \r\n\tTBL_PhysicalGroup.Capacity, \r\n\tTBL_PhysicalGroup.Description, \r\n\tTBL_Phy" +
                "sicalGroup.Identifier, \r\n\tTBL_PhysicalGroup.LastUpdateDate, \r\n\tTBL_PhysicalGroup.Ma" +
                "nagedStatus, \r\n\tTBL_PhysicalGroup.Name, \r\n\tTBL_PhysicalGroup.NodeCapability, \r\n\tTBL" +
                "_PhysicalGroup.NodeType, \r\n\tTBL_PhysicalGroup.SerialNo, \r\n\tTBL_PhysicalGroup.Subst" +
                "anceFlag, \r\n\tTBL_PhysicalGroup.ThreadId, \r\n\tTBL_PhysicalGroup.Type, \r\n\tTBL_Physica" +
                "lGroup.Uuid \r\nFROM \r\n\tTBL_PhysicalGroup INNER JOIN \r\n\tTBL_GroupRelation ON \r\n\t\tTBL_" +
                "PhysicalGroup.Identifier = TBL_GroupRelation.TargetId \r\nWHERE \r\n\tTBL_GroupRelation" +
                ".GroupId = @ServerGroupId \r\nAND\tTBL_PhysicalGroup.Type = @Type\r\n";
            this._commandCollection[this.QueryIndex_GetDataByServerGroupIdAndType].CommandType = global::System.Data.CommandType.Text;
            // The source column GroupId names the relation table's column, not a TBL_PhysicalGroup
            // column.
            this._commandCollection[this.QueryIndex_GetDataByServerGroupIdAndType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServerGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "GroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByServerGroupIdAndType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataBySmartGroupPath] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataBySmartGroupPath].Connection = this.Connection;
            // Builds a slash path for every group below a parent whose NodeType is 6. Each child
            // of such a parent gets '/' + Name at HierarchyNo 1, and each deeper level appends '/'
            // + Name with HierarchyNo one higher. ElementType is the constant 32 in both halves,
            // so its filter keeps every row; the effective filters are Type = 6 and NodePath LIKE
            // @GroupPath. Example: such a parent with child A, and A with child B, gives '/A' at
            // level 1 and '/A/B' at level 2; the pattern '/A/%' returns B when B's Type is 6.
            this._commandCollection[this.QueryIndex_GetDataBySmartGroupPath].CommandText = "WITH GroupTbl (NodePath, HierarchyNo, ElementType, Identifier, Type, Name) AS \r\n( " +
                "\r\n    SELECT \'/\' + phy.Name AS NodePath, \r\n           1 AS HierarchyNo, \r\n           " +
                "32 AS ElementType, \r\n           phy.Identifier AS Identifier, \r\n           phy.Type" +
                " AS Type, \r\n           phy.Name AS Name \r\n    FROM TBL_PhysicalGroup AS phy INNER JOI" +
                "N \r\n         TBL_PhysicalGroupRelation AS phyrel ON \r\n             phy.Identifier = " +
                "phyrel.TargetId INNER JOIN \r\n         TBL_PhysicalGroup AS phy_parent ON \r\n            " +
                " phyrel.PhysicalGroupId = phy_parent.Identifier \r\n    WHERE phy_parent.NodeType = 6 " +
                "\r\n    UNION ALL \r\n    SELECT GroupTbl.NodePath + \'/\' + phy.Name AS NodePath, \r\n   " +
                "        GroupTbl.HierarchyNo + 1 AS HierarchyNo, \r\n           32 AS ElementType, \r\n   " +
                "        phy.Identifier AS Identifier, \r\n           phy.Type AS Type, \r\n           phy.N" +
                "ame AS Name \r\n    FROM TBL_PhysicalGroup AS phy INNER JOIN \r\n         TBL_PhysicalGro" +
                "upRelation AS phyrel ON \r\n             phy.Identifier = phyrel.TargetId INNER JOIN " +
                "\r\n         GroupTbl ON \r\n             phyrel.PhysicalGroupId = GroupTbl.Identifier " +
                "\r\n) \r\nSELECT GroupTbl.Identifier, GroupTbl.Name, GroupTbl.NodePath \r\nFROM GroupTbl \r\n" +
                "WHERE GroupTbl.ElementType = 32 \r\nAND   GroupTbl.Type = 6  \r\nAND   GroupTbl.NodePat" +
                "h LIKE @GroupPath \r\nORDER BY GroupTbl.NodePath, GroupTbl.HierarchyNo\r\n";
            // A group reachable along two paths appears once per path. A NULL Name makes its own
            // path, and every path below it, NULL under SQL Server's default concatenation rule,
            // so those rows never match.
            this._commandCollection[this.QueryIndex_GetDataBySmartGroupPath].CommandType = global::System.Data.CommandType.Text;
            // @GroupPath is a LIKE pattern, so '%' and '_' act as wildcards, including any that
            // occur inside group names. As VarChar(1024), a longer value is cut to 1024 characters
            // when it is sent.
            this._commandCollection[this.QueryIndex_GetDataBySmartGroupPath].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupPath", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "NodePath", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByTargetId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByTargetId].Connection = this.Connection;
            // Returns the parents of @TargetId: groups whose Identifier is the PhysicalGroupId of
            // a relation row pointing at @TargetId. These are the same rows as slot 7, with the
            // columns in a different order.
            this._commandCollection[this.QueryIndex_GetDataByTargetId].CommandText = @"SELECT TBL_PhysicalGroup.Capacity, TBL_PhysicalGroup.Description, TBL_PhysicalGroup.Identifier, TBL_PhysicalGroup.LastUpdateDate, TBL_PhysicalGroup.ManagedStatus, TBL_PhysicalGroup.Name, TBL_PhysicalGroup.NodeCapability, TBL_PhysicalGroup.NodeType, TBL_PhysicalGroup.SerialNo, TBL_PhysicalGroup.SubstanceFlag, TBL_PhysicalGroup.ThreadId, TBL_PhysicalGroup.Type, TBL_PhysicalGroup.Uuid FROM TBL_PhysicalGroup INNER JOIN TBL_PhysicalGroupRelation ON TBL_PhysicalGroup.Identifier = TBL_PhysicalGroupRelation.PhysicalGroupId WHERE (TBL_PhysicalGroupRelation.TargetId = @TargetId)";
            this._commandCollection[this.QueryIndex_GetDataByTargetId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetDataByTargetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TargetId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByTargetIdWithType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByTargetIdWithType].Connection = this.Connection;
            // This is QueryIndex_GetDataByTargetId filtered by the parent's Type.
            this._commandCollection[this.QueryIndex_GetDataByTargetIdWithType].CommandText = @"SELECT TBL_PhysicalGroup.Capacity, TBL_PhysicalGroup.Description, TBL_PhysicalGroup.Identifier, TBL_PhysicalGroup.LastUpdateDate, TBL_PhysicalGroup.ManagedStatus, TBL_PhysicalGroup.Name, TBL_PhysicalGroup.NodeCapability, TBL_PhysicalGroup.NodeType, TBL_PhysicalGroup.SerialNo, TBL_PhysicalGroup.SubstanceFlag, TBL_PhysicalGroup.ThreadId, TBL_PhysicalGroup.Type, TBL_PhysicalGroup.Uuid FROM TBL_PhysicalGroup INNER JOIN TBL_PhysicalGroupRelation ON TBL_PhysicalGroup.Identifier = TBL_PhysicalGroupRelation.PhysicalGroupId WHERE (TBL_PhysicalGroupRelation.TargetId = @TargetId) AND (TBL_PhysicalGroup.Type = @Type)";
            this._commandCollection[this.QueryIndex_GetDataByTargetIdWithType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetDataByTargetIdWithType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TargetId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByTargetIdWithType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByTopId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByTopId].Connection = this.Connection;
            // Returns groups that are never the TargetId of any relation row, including groups
            // with no relation rows at all. The correlated subquery yields the outer row's
            // Identifier once for each relation row that targets it, so NOT IN excludes exactly
            // those groups. Because the subquery never returns TargetId itself, a NULL there
            // cannot make NOT IN unknown for every row. Links held in other relation tables, such
            // as TBL_ManagerRelation, do not count.
            this._commandCollection[this.QueryIndex_GetDataByTopId].CommandText = "SELECT Capacity, Description, Identifier, LastUpdateDate, ManagedStatus, Name, Nod" +
                "eCapability, NodeType, SerialNo, SubstanceFlag, ThreadId, Type, Uuid FROM TBL_Physi" +
                "calGroup WHERE (Identifier NOT IN (SELECT TBL_PhysicalGroup.Identifier FROM TBL_Phy" +
                "sicalGroupRelation AS PhysicalGroupRelation WHERE (TBL_PhysicalGroup.Identifier = T" +
                "argetId)))";
            // This slot adds no parameters, so it can run without any values being set.
            this._commandCollection[this.QueryIndex_GetDataByTopId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetDataByType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByType].Connection = this.Connection;
            // Returns every group whose Type equals @Type. DBNull matches nothing, not even rows
            // whose Type is NULL, because '= NULL' is never true.
            this._commandCollection[this.QueryIndex_GetDataByType].CommandText = "SELECT Capacity, Description, Identifier, LastUpdateDate, ManagedStatus, Name, Nod" +
                "eCapability, NodeType, SerialNo, SubstanceFlag, ThreadId, Type, Uuid FROM TBL_Physi" +
                "calGroup WHERE (Type = @Type)";
            this._commandCollection[this.QueryIndex_GetDataByType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetDataByType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetDataByVirtualNetworkScope] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByVirtualNetworkScope].Connection = this.Connection;
            // Starts from the TBL_VirtualNetworkScope row with @Identifier and returns the groups
            // that name it as TargetId in TBL_PhysicalGroupRelation, which are its parents on the
            // PhysicalGroupId side. If the id has no TBL_VirtualNetworkScope row, the result is
            // empty even when relation rows exist. A plain JOIN here behaves as an INNER JOIN.
            this._commandCollection[this.QueryIndex_GetDataByVirtualNetworkScope].CommandText = "SELECT TBL_PhysicalGroup.Identifier,\r\n       TBL_PhysicalGroup.Uuid,\r\n\t   TBL_Phy" +
                "sicalGroup.Name,\r\n\t   TBL_PhysicalGroup.Type,\r\n\t   TBL_PhysicalGroup.SerialNo,\r\n\t " +
                "  TBL_PhysicalGroup.Capacity,\r\n\t   TBL_PhysicalGroup.Description,\r\n\t   TBL_Physica" +
                "lGroup.ManagedStatus,\r\n\t   TBL_PhysicalGroup.SubstanceFlag,\r\n\t   TBL_PhysicalGroup." +
                "NodeType,\r\n\t   TBL_PhysicalGroup.NodeCapability,\r\n\t   TBL_PhysicalGroup.ThreadId,\r\n" +
                "\t   TBL_PhysicalGroup.LastUpdateDate\r\nFROM   TBL_VirtualNetworkScope JOIN TBL_Physi" +
                "calGroupRelation ON\r\n       TBL_VirtualNetworkScope.Identifier = TBL_PhysicalGroupRe" +
                "lation.TargetId INNER JOIN\r\n\t   TBL_PhysicalGroup ON\r\n\t   TBL_PhysicalGroupRelation.Ph" +
                "ysicalGroupId = TBL_PhysicalGroup.Identifier\r\nWHERE\r\n       TBL_VirtualNetworkScope." +
                "Identifier = @Identifier";
            this._commandCollection[this.QueryIndex_GetDataByVirtualNetworkScope].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetDataByVirtualNetworkScope].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetNameByPhysicalGroupType] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetNameByPhysicalGroupType].Connection = this.Connection;
            // Returns the names of groups with Type @smartGroup and ManagedStatus @managed that
            // are targets of at least one group with Type @viewType and the same ManagedStatus.
            // The derived table wk collects those targets, and its inner alias pg is scoped apart
            // from the outer pg. There is no DISTINCT, so parents V1 and V2, both of type
            // @viewType and both linking to G named 'x', give 'x' twice in the name-sorted list.
            this._commandCollection[this.QueryIndex_GetNameByPhysicalGroupType].CommandText = @"SELECT
   pg.Name
FROM TBL_PhysicalGroup AS pg INNER JOIN
        (
            SELECT
                pgr.TargetId 
            FROM TBL_PhysicalGroup AS pg INNER JOIN
                 TBL_PhysicalGroupRelation AS pgr
              ON pg.Type = @viewType
             AND pg.ManagedStatus = @managed
             AND pg.Identifier = pgr.PhysicalGroupId
         ) AS wk
  ON pg.Identifier = wk.TargetId
WHERE  pg.Type = @smartGroup
AND    pg.ManagedStatus = @managed
ORDER BY pg.Name";
            this._commandCollection[this.QueryIndex_GetNameByPhysicalGroupType].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetNameByPhysicalGroupType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@smartGroup", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // @managed appears in both the inner and the outer condition but is supplied once, so
            // parent and child must share the same ManagedStatus value.
            this._commandCollection[this.QueryIndex_GetNameByPhysicalGroupType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@managed", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_GetNameByPhysicalGroupType].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@viewType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_InsertAndGetId].Connection = this.Connection;
            // Inserts every column except Identifier, which the database assigns. OUTPUT
            // Inserted.Identifier returns that value as a one-row, one-column result, so the new
            // id is read as a scalar or through a reader, not from an affected-row count. SQL
            // Server rejects OUTPUT without INTO on a table that has an enabled trigger.
            this._commandCollection[this.QueryIndex_InsertAndGetId].CommandText = @"INSERT INTO [TBL_PhysicalGroup] ([Uuid], [Name], [Type], [SerialNo], [Capacity], [Description], [ManagedStatus], [SubstanceFlag], [NodeType], [NodeCapability], [ThreadId], [LastUpdateDate]) 
OUTPUT Inserted.Identifier 
VALUES (@Uuid, @Name, @Type, @SerialNo, @Capacity, @Description, @ManagedStatus, @SubstanceFlag, @NodeType, @NodeCapability, @ThreadId, @LastUpdateDate)";
            this._commandCollection[this.QueryIndex_InsertAndGetId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // The size 2147483647 (int.MaxValue) marks a max-length NVarChar, so long text is not
            // cut. The same size is used for SerialNo, Description and ThreadId, and in the update
            // and count commands.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SerialNo", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "SerialNo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Capacity", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Capacity", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Description", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Description", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagedStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // SubstanceFlag is sent as Bit, so the .NET values true and false are stored as 1 and
            // 0.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubstanceFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "SubstanceFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NodeType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "NodeType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NodeCapability", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "NodeCapability", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // SqlDbType.DateTime is SQL Server's datetime type, which rounds to steps of about 3
            // milliseconds and starts at the year 1753. A value such as DateTime.MinValue
            // therefore fails instead of being stored.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarByPhysicalGroupTypeAndName] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_ScalarByPhysicalGroupTypeAndName].Connection = this.Connection;
            // Counts relation rows that go from a parent of Type @Type to a child named @Name with
            // ManagedStatus @managed. The result is 0 when nothing matches. Each matching link
            // counts, so one child under two such parents counts 2. The name comparison follows
            // the column's collation, which decides whether case matters.
            this._commandCollection[this.QueryIndex_ScalarByPhysicalGroupTypeAndName].CommandText = @"SELECT COUNT(*)
FROM TBL_PhysicalGroup INNER JOIN
     TBL_PhysicalGroupRelation ON
         TBL_PhysicalGroup.Identifier =
TBL_PhysicalGroupRelation.PhysicalGroupId INNER JOIN
     TBL_PhysicalGroup AS TBL_PhysicalGroup_1 ON
         TBL_PhysicalGroupRelation.TargetId =
TBL_PhysicalGroup_1.Identifier
WHERE TBL_PhysicalGroup.Type = @Type
AND   TBL_PhysicalGroup_1.Name = @Name
AND   TBL_PhysicalGroup_1.ManagedStatus = @managed";
            this._commandCollection[this.QueryIndex_ScalarByPhysicalGroupTypeAndName].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_ScalarByPhysicalGroupTypeAndName].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarByPhysicalGroupTypeAndName].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarByPhysicalGroupTypeAndName].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@managed", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarGroupIdByPath] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_ScalarGroupIdByPath].Connection = this.Connection;
            // Uses the same path-building CTE as QueryIndex_GetDataBySmartGroupPath, but with an
            // exact '=' match on NodePath and no Type filter, and returns only Identifier. Read as
            // a scalar, only the first row counts, and no match gives no row. Names containing '/'
            // can produce equal paths: a level-1 child named 'a/b' and the level-2 chain 'a' then
            // 'b' both give '/a/b', and ORDER BY HierarchyNo puts the level-1 row first.
            this._commandCollection[this.QueryIndex_ScalarGroupIdByPath].CommandText = "WITH GroupTbl (NodePath, HierarchyNo, ElementType, Identifier, Type, Name) AS \r\n( " +
                "\r\n    SELECT \'/\' + phy.Name AS NodePath, \r\n           1 AS HierarchyNo, 32 AS Ele" +
                "mentType, \r\n           phy.Identifier, phy.Type, phy.Name \r\n    FROM TBL_PhysicalGrou" +
                "p AS phy INNER JOIN \r\n         TBL_PhysicalGroupRelation AS phyrel ON \r\n            " +
                " phy.Identifier = phyrel.TargetId INNER JOIN \r\n         TBL_PhysicalGroup AS phy_par" +
                "ent ON \r\n             phyrel.PhysicalGroupId = phy_parent.Identifier \r\n    WHERE phy" +
                "_parent.NodeType = 6 \r\n\r\n    UNION ALL \r\n\r\n    SELECT GroupTbl.NodePath + \'/\' + ph" +
                "y.Name AS NodePath, \r\n           GroupTbl.HierarchyNo + 1 AS HierarchyNo, 32 AS Ele" +
                "mentType, \r\n           phy.Identifier, phy.Type, phy.Name \r\n    FROM TBL_PhysicalGrou" +
                "p AS phy INNER JOIN \r\n         TBL_PhysicalGroupRelation AS phyrel ON \r\n            " +
                " phy.Identifier = phyrel.TargetId INNER JOIN \r\n         GroupTbl ON \r\n             phy" +
                "rel.PhysicalGroupId = GroupTbl.Identifier \r\n) \r\nSELECT GroupTbl.Identifier\r\nFROM Grou" +
                "pTbl \r\nWHERE GroupTbl.NodePath = @groupPath\r\nORDER BY GroupTbl.NodePath, GroupTbl.Hi" +
                "erarchyNo\r\n";
            this._commandCollection[this.QueryIndex_ScalarGroupIdByPath].CommandType = global::System.Data.CommandType.Text;
            // This is VarChar(1024) like @GroupPath above. SQL Server ignores trailing spaces when
            // it compares strings with '=', so '/a ' matches the path '/a'.
            this._commandCollection[this.QueryIndex_ScalarGroupIdByPath].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@groupPath", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "NodePath", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarGroupTypeForSmartGroup] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_ScalarGroupTypeForSmartGroup].Connection = this.Connection;
            // Each UNION ALL branch yields a fixed code when @Identifier meets that branch's
            // condition in TBL_PhysicalGroup, TBL_ServerGroup or TBL_Manager, and TOP 1 with ORDER
            // BY returns the smallest code that matched. Example: a TBL_ServerGroup row with Type
            // 1 matches both the 5 and the 6 branches, giving 5. A physical group with NodeType 6
            // and Type 6 matches 1 and 99999, giving 1. No match returns no row. A NULL NodeType
            // fails 'NodeType != 6', so such a row with Type 2 or 5 never yields 4.
            this._commandCollection[this.QueryIndex_ScalarGroupTypeForSmartGroup].CommandText = "SELECT TOP 1 wk1.GroupType\r\nFROM(\r\n\tSELECT 1 AS GroupType\r\n\tFROM TBL_PhysicalG" +
                "roup as phygrp \r\n\tWHERE phygrp.Identifier = @Identifier \r\n\tAND   phygrp.NodeType = " +
                "6\r\n\tUNION ALL\r\n\tSELECT 4 AS GroupType\r\n\tFROM TBL_PhysicalGroup as phygrp \r\n\tWHERE" +
                " phygrp.Identifier = @Identifier \r\n\tAND   ( phygrp.Type = 2 \r\n\tOR      phygrp.Type = " +
                "5 ) \r\n\tAND   phygrp.NodeType != 6\r\n\tUNION ALL\r\n\tSELECT 5 AS GroupType\r\n\tFROM TB" +
                "L_ServerGroup as svrgrp \r\n\tWHERE svrgrp.Identifier = @Identifier \r\n\tAND   svrgrp.Type = 1 \r\n\tUNION ALL\r\n\tSE" +
                "LECT 6 AS GroupType\r\n\tFROM TBL_ServerGroup as svrgrp \r\n\tWHERE svrgrp.Identifier = @" +
                "Identifier \r\n\tUNION ALL\r\n\tSELECT 7 AS GroupType\r\n\tFROM TBL_Manager as mgr \r\n\tWHERE " +
                "mgr.Identifier = @Identifier \r\n\tUNION ALL\r\n\tSELECT 8 AS GroupType\r\n\tFROM TBL_Phys" +
                "icalGroup as phygrp \r\n\tWHERE phygrp.Identifier = @Identifier \r\n\tAND   phygrp.Type =" +
                " 3 \r\n\tUNION ALL\r\n\tSELECT 99999 AS GroupType\r\n\tFROM TBL_PhysicalGroup as phygrp \r" +
                "\n\tWHERE phygrp.Identifier = @Identifier \r\n\tAND   phygrp.Type = 6 \r\n) wk1\r\nORDER BY w" +
                "k1.GroupType\r\n";
            this._commandCollection[this.QueryIndex_ScalarGroupTypeForSmartGroup].CommandType = global::System.Data.CommandType.Text;
            // This value has no source column because the same id is looked up in the physical
            // group, server group and manager tables.
            this._commandCollection[this.QueryIndex_ScalarGroupTypeForSmartGroup].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarParentGroupId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_ScalarParentGroupId].Connection = this.Connection;
            // Collects every id that names @Identifier as its target in TBL_PhysicalGroupRelation,
            // TBL_GroupRelation or TBL_ManagerRelation. UNION removes duplicates, and TOP 1 takes
            // the smallest id in SQL Server's uniqueidentifier order, which compares the last six
            // bytes first and so differs from comparing Guid strings. Each branch joins
            // TBL_PhysicalGroup, so an id with no row there returns no row, as does a group with
            // no parent at all.
            this._commandCollection[this.QueryIndex_ScalarParentGroupId].CommandText = "SELECT TOP 1 wk1.ParentId\r\nFROM(\r\n\tSELECT phygrprel.PhysicalGroupId AS ParentId" +
                " \r\n\tFROM TBL_PhysicalGroup AS phygrp INNER JOIN \r\n         TBL_PhysicalGroupRelatio" +
                "n AS phygrprel ON \r\n             phygrp.Identifier = phygrprel.TargetId \r\n\tWHERE phyg" +
                "rp.Identifier = @Identifier \r\n\tUNION\r\n\tSELECT grprel.GroupId AS ParentId\r\n\tFROM TBL_" +
                "PhysicalGroup AS phygrp INNER JOIN \r\n         TBL_GroupRelation AS grprel ON \r\n     " +
                "        phygrp.Identifier = grprel.TargetId \r\n\tWHERE phygrp.Identifier = @Identifier" +
                " \r\n\tUNION\r\n\tSELECT mgrrel.ManagerId AS ParentId\r\n\tFROM TBL_PhysicalGroup AS phygrp " +
                "INNER JOIN \r\n         TBL_ManagerRelation AS mgrrel ON \r\n             phygrp.Identifi" +
                "er = mgrrel.TargetId \r\n\tWHERE phygrp.Identifier = @Identifier \r\n) wk1\r\nORDER BY wk1.Pa" +
                "rentId\r\n";
            this._commandCollection[this.QueryIndex_ScalarParentGroupId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_ScalarParentGroupId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarSameNameCountInParent] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_ScalarSameNameCountInParent].Connection = this.Connection;
            // Counts the children of @identifier that are named @name, excluding @selfId. Example:
            // parent P has children X and Y, both named 'n'. With @selfId = X the count is 1, and
            // with an id matching neither child it is 2. If @selfId is DBNull, '!=' is never true
            // and the count is always 0.
            this._commandCollection[this.QueryIndex_ScalarSameNameCountInParent].CommandText = "SELECT COUNT(*) AS Count\r\nFROM TBL_PhysicalGroupRelation AS pgr INNER JOIN\r\n    " +
                " TBL_PhysicalGroup AS children ON\r\n     pgr.TargetId = children.Identifier\r\nWHERE pg" +
                "r.PhysicalGroupId = @identifier\r\nAND   children.Name = @name\r\nAND   children.Identif" +
                "ier != @selfId \r\n";
            this._commandCollection[this.QueryIndex_ScalarSameNameCountInParent].CommandType = global::System.Data.CommandType.Text;
            // @identifier is the parent's id, as the source column PhysicalGroupId shows. The
            // element being checked is passed as @selfId.
            this._commandCollection[this.QueryIndex_ScalarSameNameCountInParent].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PhysicalGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarSameNameCountInParent].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_ScalarSameNameCountInParent].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@selfId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_UpdateById].Connection = this.Connection;
            // Overwrites all twelve data columns of the row whose Identifier equals @Identifier.
            // Only the key is compared, so whatever the other columns held is replaced, and a Guid
            // that matches nothing changes 0 rows. Identifier is not in the SET list, so this
            // command cannot change a row's key.
            this._commandCollection[this.QueryIndex_UpdateById].CommandText = "UPDATE         TBL_PhysicalGroup\r\nSET                Uuid = @Uuid, Name = @Name, Ty" +
                "pe = @Type, SerialNo = @SerialNo, \r\n                      Capacity = @Capacity, D" +
                "escription = @Description, \r\n                      ManagedStatus = @ManagedStatu" +
                "s, SubstanceFlag = @SubstanceFlag, \r\n                      NodeType = @NodeType, Nod" +
                "eCapability = @NodeCapability, \r\n                      ThreadId = @ThreadId, LastUpda" +
                "teDate = @LastUpdateDate\r\nWHERE           (Identifier = @Identifier)";
            this._commandCollection[this.QueryIndex_UpdateById].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SerialNo", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "SerialNo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Capacity", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Capacity", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Description", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Description", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagedStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubstanceFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "SubstanceFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NodeType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "NodeType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NodeCapability", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "NodeCapability", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // DataRowVersion.Original makes an update driven by a DataRow find the row by the key
            // it was loaded with. This parameter comes last in the list, which is harmless because
            // SqlClient binds parameters by name.
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
        }
    }
}
