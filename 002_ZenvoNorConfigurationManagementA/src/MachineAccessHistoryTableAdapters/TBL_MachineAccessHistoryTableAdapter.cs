/*
 * Builds the SQL Server commands that this adapter runs against TBL_MachineAccessHistory. These
 * are one unfiltered SELECT, many filtered SELECTs, three DELETEs, an INSERT that hands back the
 * new row key, and an UPDATE keyed on Identifier. InitCommandCollection fills the
 * _commandCollection array slot by slot. Each slot gets a SqlCommand bound to the adapter's
 * Connection, plain-text SQL, and its declared parameters, so a command is later reached by slot
 * number and only needs parameter values before it runs. Each SELECT except slot 0 lists the same
 * 31 columns in the same order, so their result sets share one column layout.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.MachineAccessHistoryTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    internal partial class TBL_MachineAccessHistoryTableAdapter : ElementTableAdapterBase<Model.MachineAccessHistory>, IElementTableAdapter<ZenvoNor.Model.MachineAccessHistory>, ITableAdapter<ZenvoNor.Model.MachineAccessHistory> {
        
        /// <summary>
        /// Creates a fresh 24-slot array and fills it. Ten slots are set at the literal positions 0
        /// through 9, and fourteen are set at positions given by QueryIndex_ properties. Because
        /// the field is pointed at a new array, any commands, parameter values or connection
        /// settings made on the earlier array are no longer reached through _commandCollection
        /// after this runs. Each command takes whatever this.Connection returns at the moment it is
        /// built, so the connection must be obtainable when this method executes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitCommandCollection() {
            // The length 24 must cover every slot written below. Ten literal indices plus fourteen
            // QueryIndex_ properties come to 24, so each property must resolve to a distinct value
            // from 10 to 23. A property equal to one of 0 through 9, or two properties with the
            // same value, would make a later assignment replace an earlier command. A value of 24
            // or more throws IndexOutOfRangeException.
            this._commandCollection = new global::System.Data.SqlClient.SqlCommand[24];
            // Slot 0 selects every column with SELECT *. Its column set and order therefore follow
            // the table definition at run time, unlike the other SELECTs, which name their 31
            // columns. A column added to the table shows up here and nowhere else.
            this._commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            // Every command in this method is given the same connection object, so they all open,
            // close and enlist through one shared connection.
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT * FROM TBL_MachineAccessHistory";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[1].Connection = this.Connection;
            // Slot 1 removes the rows whose Identifier equals the supplied value. With no other
            // condition, a single call deletes every row carrying that key, and none if the key is
            // absent.
            this._commandCollection[1].CommandText = "DELETE FROM [TBL_MachineAccessHistory] WHERE ([Identifier] = @Identifier)";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            // This parameter has an empty source column, so no DataRow column feeds it and its
            // Value must be set directly before execution. Its Original row version matters only
            // when a source column is mapped. It is typed as Variant with size 1024, unlike the
            // UniqueIdentifier Identifier parameters further down.
            this._commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.Variant, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
            this._commandCollection[2] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[2].Connection = this.Connection;
            // Slot 2 clears a machine's whole history. Every row with the given MachineId is
            // deleted in one statement, whatever its Revision or its Charged and Gathered state.
            // For example, a machine with revisions 1, 2 and 3 loses all three rows.
            this._commandCollection[2].CommandText = @"DELETE FROM [TBL_MachineAccessHistory] 
WHERE ([MachineId] = @MachineId)";
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            // The parameter is mapped to MachineId with the Original row version. When filled from
            // a DataRow, it takes the value as first loaded rather than any edited value, so the
            // delete targets the machine the row originally belonged to.
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
            this._commandCollection[3] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[3].Connection = this.Connection;
            // Slot 3 has no parameter and acts on the whole table, deleting every row whose
            // DeleteMachine column holds a value. GetDataByNotAvailableMachine and GetNoMachine
            // use the identical filter, so at a given moment they read exactly the rows this
            // statement would remove.
            this._commandCollection[3].CommandText = @"DELETE FROM TBL_MachineAccessHistory
WHERE           (DeleteMachine IS NOT NULL)";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[4] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[4].Connection = this.Connection;
            // Slot 4 returns all rows with a Charged timestamp. The SQL text matches GetCharged,
            // so the two slots give the same rows. There is no ORDER BY, so the server decides the
            // row order.
            this._commandCollection[4].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Charged IS" +
                " NOT NULL)";
            this._commandCollection[4].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[5] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[5].Connection = this.Connection;
            // Slot 5 narrows slot 4 to one machine, returning rows that are both charged and carry
            // the given MachineId. If the machine has rows but none is charged, the result is
            // empty.
            this._commandCollection[5].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Charged IS" +
                " NOT NULL) AND (MachineId = @MachineId)";
            this._commandCollection[5].CommandType = global::System.Data.CommandType.Text;
            // Current row version means that, when this parameter is filled from a DataRow, the
            // edited value is used rather than the one first loaded. SELECT parameters below
            // follow the same rule.
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[6] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[6].Connection = this.Connection;
            // Slot 6 finds charged rows whose MachineId has no matching Identifier in TBL_Machine,
            // meaning history left behind by machines no longer listed there. Sorting by MachineId
            // and then Revision groups each machine's rows together in revision order. For
            // example, rows (B,2), (A,3), (B,1) come back as (A,3), (B,1), (B,2). Under SQL's NOT
            // IN rules, a single NULL Identifier in TBL_Machine makes this filter match no rows.
            this._commandCollection[6].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Charged IS" +
                " NOT NULL) AND (MachineId NOT IN (SELECT Identifier FROM TBL_Machine)) ORDER BY" +
                " MachineId, Revision";
            this._commandCollection[6].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[7] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[7].Connection = this.Connection;
            // Slot 7 fetches the rows whose Identifier equals the parameter. An unknown key yields
            // an empty result rather than an error.
            this._commandCollection[7].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Identifier " +
                "= @Identifier)";
            this._commandCollection[7].CommandType = global::System.Data.CommandType.Text;
            // The lookup key is bound as UniqueIdentifier. The value supplied therefore has to
            // convert to a Guid, or execution fails.
            this._commandCollection[7].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[8] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[8].Connection = this.Connection;
            // Slot 8 returns one machine's full history in ascending Revision order, whatever the
            // Charged, Gathered or DeleteMachine state of each row. For example, stored revisions
            // 3, 1, 2 are read back as 1, 2, 3, so the last row returned carries the highest
            // revision.
            this._commandCollection[8].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (MachineId =" +
                " @MachineId) ORDER BY Revision";
            this._commandCollection[8].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[8].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[9] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[9].Connection = this.Connection;
            // Slot 9 selects every history row recorded against a given MachineProfileId, across
            // all machines that used that profile. It has no ORDER BY, so callers cannot rely on
            // revision or machine order.
            this._commandCollection[9].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (MachineProf" +
                "ileId = @MachineProfileId)";
            this._commandCollection[9].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[9].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineProfileId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineProfileId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Returns rows whose DeleteMachine column is set, without looking at TBL_Machine. Its
            // text is the same as the GetNoMachine slot and matches the filter that slot 3
            // deletes.
            this._commandCollection[this.QueryIndex_GetDataByNotAvailableMachine] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByNotAvailableMachine].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetDataByNotAvailableMachine].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (DeleteMachi" +
                "ne IS NOT NULL)";
            this._commandCollection[this.QueryIndex_GetDataByNotAvailableMachine].CommandType = global::System.Data.CommandType.Text;
            // Returns rows with no Charged timestamp. Since IS NULL and IS NOT NULL split the
            // Charged column cleanly, every row falls into exactly one of this query and
            // GetCharged. For example, 10 rows with 4 charged give 6 here and 4 there. The
            // GetNotCharged slot uses identical text.
            this._commandCollection[this.QueryIndex_GetDataByNotCharged] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetDataByNotCharged].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetDataByNotCharged].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Charged IS " +
                "NULL)";
            this._commandCollection[this.QueryIndex_GetDataByNotCharged].CommandType = global::System.Data.CommandType.Text;
            // Returns rows that carry a Charged timestamp. The result equals slot 4 because the
            // SQL text is the same.
            this._commandCollection[this.QueryIndex_GetCharged] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetCharged].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetCharged].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Charged IS " +
                "NOT NULL)";
            this._commandCollection[this.QueryIndex_GetCharged].CommandType = global::System.Data.CommandType.Text;
            // Returns every row with a Gathered timestamp. This is the counterpart of
            // GetNotGathered: together the two cover the table once, with no overlap.
            this._commandCollection[this.QueryIndex_GetGathered] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetGathered].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetGathered].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Gathered IS" +
                " NOT NULL)";
            this._commandCollection[this.QueryIndex_GetGathered].CommandType = global::System.Data.CommandType.Text;
            // Restricts the gathered rows to one MachineId, so a row appears only when both
            // conditions hold. A machine whose rows are all ungathered gives an empty result.
            this._commandCollection[this.QueryIndex_GetGatheredByMachineId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetGatheredByMachineId].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetGatheredByMachineId].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Gathered IS" +
                " NOT NULL) AND (MachineId = @MachineId)";
            this._commandCollection[this.QueryIndex_GetGatheredByMachineId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetGatheredByMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Returns the latest revision row or rows for one machine. The subquery reads the
            // highest Revision among that machine's rows, and the outer query keeps its rows that
            // carry that revision. For example, revisions 1, 2 and 3 yield only the revision-3
            // row, and two rows both at revision 3 are both returned. For a machine with no rows,
            // MAX gives NULL, the equality never holds, and the result is empty.
            this._commandCollection[this.QueryIndex_GetMaxRevisionByMachineId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetMaxRevisionByMachineId].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetMaxRevisionByMachineId].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (MachineId =" +
                " @MachineId) AND (Revision = (SELECT MAX(Revision) AS MaxRevision FROM TBL_Machi" +
                "neAccessHistory AS TBL_MachineAccessHistory_1 WHERE (MachineId = @MachineId)))";
            this._commandCollection[this.QueryIndex_GetMaxRevisionByMachineId].CommandType = global::System.Data.CommandType.Text;
            // One @MachineId parameter serves both the outer filter and the subquery, so both
            // always refer to the same machine.
            this._commandCollection[this.QueryIndex_GetMaxRevisionByMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Selects by DeleteMachine IS NOT NULL, the same filter and text as
            // GetDataByNotAvailableMachine. This query does not consult TBL_Machine, unlike slot 6
            // and GetNoMachineByUuid.
            this._commandCollection[this.QueryIndex_GetNoMachine] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetNoMachine].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetNoMachine].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (DeleteMachi" +
                "ne IS NOT NULL)";
            this._commandCollection[this.QueryIndex_GetNoMachine].CommandType = global::System.Data.CommandType.Text;
            // Requires two things of a row: its Uuid column must equal @MachineUuid, and its
            // MachineId must be absent from TBL_Machine's Identifier values. It has no ordering,
            // and the same NOT IN NULL rule as slot 6 applies to the second condition.
            this._commandCollection[this.QueryIndex_GetNoMachineByUuid] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetNoMachineByUuid].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetNoMachineByUuid].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Uuid = @Mach" +
                "ineUuid) AND (MachineId NOT IN (SELECT Identifier FROM TBL_Machine))";
            this._commandCollection[this.QueryIndex_GetNoMachineByUuid].CommandType = global::System.Data.CommandType.Text;
            // This parameter has an empty source column, so it is never filled from a DataRow, and
            // the caller sets its Value directly. It is typed Variant with size 1024, whereas
            // @MachineUuid in the INSERT and UPDATE is UniqueIdentifier.
            this._commandCollection[this.QueryIndex_GetNoMachineByUuid].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineUuid", global::System.Data.SqlDbType.Variant, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Returns rows whose Charged column is null. The text is identical to
            // GetDataByNotCharged, so both slots give the same rows.
            this._commandCollection[this.QueryIndex_GetNotCharged] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetNotCharged].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetNotCharged].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Charged IS " +
                "NULL)";
            this._commandCollection[this.QueryIndex_GetNotCharged].CommandType = global::System.Data.CommandType.Text;
            // Returns one machine's rows that have not been charged. Together with slot 5, it
            // splits that machine's history into charged and uncharged rows with no overlap.
            this._commandCollection[this.QueryIndex_GetNotChargedByMachineId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetNotChargedByMachineId].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetNotChargedByMachineId].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Charged IS " +
                "NULL) AND (MachineId = @MachineId)";
            this._commandCollection[this.QueryIndex_GetNotChargedByMachineId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetNotChargedByMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Returns every row that has no Gathered timestamp, across all machines, in no
            // particular order.
            this._commandCollection[this.QueryIndex_GetNotGathered] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetNotGathered].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetNotGathered].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Gathered IS" +
                " NULL)";
            this._commandCollection[this.QueryIndex_GetNotGathered].CommandType = global::System.Data.CommandType.Text;
            // Narrows the ungathered rows to one MachineId. For example, a machine with revisions
            // 1 to 3 where only revision 3 is ungathered returns that single row.
            this._commandCollection[this.QueryIndex_GetNotGatheredByMachineId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_GetNotGatheredByMachineId].Connection = this.Connection;
            this._commandCollection[this.QueryIndex_GetNotGatheredByMachineId].CommandText = "SELECT Charged, CollectSoftware, DeleteMachine, Entry, Gathered, GroupPath, Ident" +
                "ifier, LastUpdateDate, MachineId, MachineName, MachineProfileId, MachineUuid, Po" +
                "ol, PowerOff, PowerOn, ProfileName, Reconstruct, ResourcePoolCompoundId, Resourc" +
                "ePoolName, Revision, RevisionEnd, RevisionPowerOnMinutes, RevisionRunningMinutes" +
                ", RevisionStart, Running, ServiceEnd, ServiceStart, Suspend, ThreadId, TotalPowe" +
                "rOnMinutes, TotalRunningMinutes FROM TBL_MachineAccessHistory WHERE (Gathered IS" +
                " NULL) AND (MachineId = @MachineId)";
            this._commandCollection[this.QueryIndex_GetNotGatheredByMachineId].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[this.QueryIndex_GetNotGatheredByMachineId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Inserts one history row and returns its key in the same round trip. Thirty columns
            // are supplied, and Identifier is left out of the list.
            this._commandCollection[this.QueryIndex_InsertAndGetId] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_InsertAndGetId].Connection = this.Connection;
            // Because Identifier is not in the column list, the server assigns it. The OUTPUT
            // clause then sends that value back as a one-row, one-column result, so reading the
            // first value of the result gives the new row's key.
            this._commandCollection[this.QueryIndex_InsertAndGetId].CommandText = @"INSERT INTO [TBL_MachineAccessHistory] 
([MachineId], [MachineUuid], [MachineName], [Entry], [Revision], [RevisionStart], [RevisionEnd], [MachineProfileId], [ResourcePoolCompoundId], [ServiceStart], [ServiceEnd], [PowerOn], [PowerOff], [Suspend], [Running], [Pool], [CollectSoftware], [RevisionPowerOnMinutes], [TotalPowerOnMinutes], [RevisionRunningMinutes], [TotalRunningMinutes], [Charged], [Reconstruct], [Gathered], [DeleteMachine], [GroupPath], [ProfileName], [ResourcePoolName], 
[ThreadId], [LastUpdateDate]) 

OUTPUT Inserted.Identifier 

VALUES 
(@MachineId, @MachineUuid, @MachineName, @Entry, @Revision, @RevisionStart, @RevisionEnd, @MachineProfileId, @ResourcePoolCompoundId, @ServiceStart, @ServiceEnd, @PowerOn, @PowerOff, @Suspend, @Running, @Pool, @CollectSoftware, @RevisionPowerOnMinutes, @TotalPowerOnMinutes, @RevisionRunningMinutes, @TotalRunningMinutes, @Charged, @Reconstruct, @Gathered, @DeleteMachine, @GroupPath, @ProfileName, @ResourcePoolName, 
@ThreadId, @LastUpdateDate)
";
            this._commandCollection[this.QueryIndex_InsertAndGetId].CommandType = global::System.Data.CommandType.Text;
            // SqlClient binds text parameters by name, so each @name here must match a placeholder
            // in the VALUES list exactly. The order of addition mirrors the column list but is not
            // what links them. A parameter left with a null Value instead of DBNull.Value is not
            // sent, and execution then fails for a missing parameter.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // MachineUuid is bound as UniqueIdentifier here. The value must therefore be a Guid or
            // a string that converts to one.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineUuid", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // The size 2147483647 is int.MaxValue, so the length of the supplied string does not
            // limit this parameter the way a fixed size would.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "MachineName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // DateTime parameters map to SQL datetime. A .NET DateTime below that type's minimum,
            // such as DateTime.MinValue, is rejected when the command runs. Missing timestamps
            // have to be passed as DBNull.Value.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Entry", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Entry", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Revision is a 4-byte Int. Its value drives the ORDER BY in slots 6 and 8 and the MAX
            // lookup in GetMaxRevisionByMachineId, so the value written here decides which row
            // those queries treat as latest.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Revision", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Revision", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionStart", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionStart", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionEnd", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionEnd", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // MachineProfileId is stored as a Guid, and slot 9 later filters by it. A row saved
            // with DBNull here is never returned by that slot, because equality with NULL is never
            // true.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineProfileId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineProfileId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourcePoolCompoundId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolCompoundId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServiceStart", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "ServiceStart", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServiceEnd", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "ServiceEnd", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PowerOn", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "PowerOn", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PowerOff", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "PowerOff", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Suspend, Running, Pool and CollectSoftware are all bound as DateTime, so each holds
            // a timestamp or DBNull rather than a flag or count.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Suspend", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Suspend", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Running", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Running", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Pool", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Pool", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@CollectSoftware", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "CollectSoftware", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // The minute counters are 4-byte Int. Their ceiling, 2147483647 minutes, divided by
            // 525600 minutes in a year is about 4085 years, and a larger value fails on
            // conversion.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionPowerOnMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionPowerOnMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TotalPowerOnMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "TotalPowerOnMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionRunningMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionRunningMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TotalRunningMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "TotalRunningMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Charged, Gathered and DeleteMachine are the columns the SELECT filters test for
            // NULL. For example, passing DBNull for Charged puts the new row in the NotCharged
            // results, while any timestamp moves it to the charged queries.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Charged", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Charged", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Reconstruct", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Reconstruct", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Gathered", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Gathered", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // A value here makes the row a target of slot 3's table-wide delete and shows it in
            // the DeleteMachine IS NOT NULL queries.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DeleteMachine", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "DeleteMachine", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupPath", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "GroupPath", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ProfileName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ProfileName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourcePoolName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // ThreadId is bound as unbounded NVarChar text, not a number, so the value is stored
            // as given and is not compared numerically by these queries.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // LastUpdateDate is written only from the caller's value. Nothing in this SQL sets it
            // automatically, so it reflects whatever the caller supplies on insert and update
            // alike.
            this._commandCollection[this.QueryIndex_InsertAndGetId].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Overwrites all thirty data columns of the row matched by Identifier in one
            // statement. Any column the caller does not intend to change must still be given its
            // existing value. The only match condition is the key, so no check is made against
            // values that another writer may have changed since the row was read.
            this._commandCollection[this.QueryIndex_UpdateById] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[this.QueryIndex_UpdateById].Connection = this.Connection;
            // The SET list mirrors the INSERT column list, and Identifier is the only column not
            // assigned. An Identifier that matches no row makes the statement affect zero rows
            // without raising an error.
            this._commandCollection[this.QueryIndex_UpdateById].CommandText = @"UPDATE [TBL_MachineAccessHistory] 
SET 
[MachineId] = @MachineId, [MachineUuid] = @MachineUuid, [MachineName] = @MachineName, [Entry] = @Entry, [Revision] = @Revision, [RevisionStart] = @RevisionStart, [RevisionEnd] = @RevisionEnd, [MachineProfileId] = @MachineProfileId, [ResourcePoolCompoundId] = @ResourcePoolCompoundId, [ServiceStart] = @ServiceStart, [ServiceEnd] = @ServiceEnd, [PowerOn] = @PowerOn, [PowerOff] = @PowerOff, [Suspend] = @Suspend, [Running] = @Running, [Pool] = @Pool, [CollectSoftware] = @CollectSoftware, [RevisionPowerOnMinutes] = @RevisionPowerOnMinutes, [TotalPowerOnMinutes] = @TotalPowerOnMinutes, [RevisionRunningMinutes] = @RevisionRunningMinutes, [TotalRunningMinutes] = @TotalRunningMinutes, [Charged] = @Charged, 
[Reconstruct] = @Reconstruct, [Gathered] = @Gathered, [DeleteMachine] = @DeleteMachine, [GroupPath] = @GroupPath, [ProfileName] = @ProfileName, [ResourcePoolName] = @ResourcePoolName, 
[ThreadId] = @ThreadId, [LastUpdateDate] = @LastUpdateDate 
WHERE  
([Identifier] = @Identifier) 
";
            this._commandCollection[this.QueryIndex_UpdateById].CommandType = global::System.Data.CommandType.Text;
            // The first thirty parameters use the Current row version. When filled from a DataRow,
            // the edited values are what get written.
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineUuid", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "MachineName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Entry", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Entry", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Revision", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Revision", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionStart", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionStart", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionEnd", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionEnd", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineProfileId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "MachineProfileId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourcePoolCompoundId", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolCompoundId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServiceStart", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "ServiceStart", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ServiceEnd", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "ServiceEnd", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PowerOn", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "PowerOn", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PowerOff", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "PowerOff", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Suspend", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Suspend", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Running", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Running", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Pool", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Pool", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@CollectSoftware", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "CollectSoftware", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionPowerOnMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionPowerOnMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TotalPowerOnMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "TotalPowerOnMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RevisionRunningMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RevisionRunningMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TotalRunningMinutes", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "TotalRunningMinutes", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Changing Charged or Gathered here between DBNull and a timestamp moves the row
            // between the charged and uncharged, or gathered and ungathered, query results.
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Charged", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Charged", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Reconstruct", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Reconstruct", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Gathered", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "Gathered", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DeleteMachine", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "DeleteMachine", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupPath", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "GroupPath", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ProfileName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ProfileName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ResourcePoolName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ResourcePoolName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // LastUpdateDate comes only from this parameter. An update that passes the old value
            // leaves the stored timestamp unchanged.
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // The key parameter comes last and uses the Original row version. When filled from a
            // DataRow, the WHERE clause matches the row by the key it had when loaded, even if the
            // row's Identifier was edited in memory.
            this._commandCollection[this.QueryIndex_UpdateById].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, this.QueryIndex_GetNoMachine, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
        }
    }
}
