/*
 * Builds the adapter's table of 71 SQL Server commands over TBL_Machine and the relation tables
 * that link machines to groups, parts, disks, scenarios, managers and networks. Each slot of
 * _commandCollection gets a new SqlCommand tied to the adapter's Connection, a fixed text
 * statement and typed input parameters whose values start unset and must be filled in before
 * execution. Slot 0 reads every machine, slot 1 deletes one, slots 2 to 67 are filtered reads,
 * slot 68 returns a count, slot 69 inserts and returns the new Identifier, and slot 70 updates one
 * row. A statement is known only by its index, so reordering entries changes what each index runs.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.MachineTableAdapters {
    internal partial class TBL_MachineTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.Machine>, IElementTableAdapter<ZenvoNor.Model.Machine>, ITableAdapter<ZenvoNor.Model.Machine> {
        /// <summary>
        /// The method fills _commandCollection in one pass but never opens the connection or runs a
        /// statement, so calling it has no effect on the database. The debugger steps over it
        /// because of the attributes. Nothing here sets CommandTimeout or Transaction, so each
        /// command starts with the SqlCommand defaults: a 30-second timeout and no transaction.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitCommandCollection() {
            // Allocates exactly 71 slots, indexes 0 through 70, and the code below assigns every
            // one of them. To add a statement, raise this size too. Otherwise the assignment to
            // index 71 throws IndexOutOfRangeException when the method runs, and lowering the size
            // fails the same way on the highest index. Any array already held in the field is
            // replaced whole.
            this._commandCollection = new global::System.Data.SqlClient.SqlCommand[71];
            // Slot 0 returns every row and every column of TBL_Machine, with no filter and no
            // order. Because it uses SELECT *, its columns follow the table definition at run
            // time. The slots with named column lists always return the same 33 columns. On an
            // empty table the reader yields no rows rather than failing.
            this._commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            // Each command receives whatever the adapter's Connection property returns at this
            // point, so whoever opens that connection controls when the command can run.
            // ExecuteReader or ExecuteNonQuery on a closed connection throws
            // InvalidOperationException, while SqlDataAdapter.Fill opens and closes the connection
            // on its own.
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT * FROM TBL_Machine";
            // CommandType.Text sends the string as a batch with named parameters. SqlClient
            // therefore binds each parameter by its @ name, and the order in which parameters are
            // added has no effect on binding. The same holds for every slot in this method.
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            // Slot 1 deletes the TBL_Machine rows whose Identifier equals @Identifier, and
            // ExecuteNonQuery reports how many rows were removed. Zero means no row had that key.
            // The statement touches only TBL_Machine. Nothing in it removes rows of other tables
            // that refer to the machine, so any such rows stay as they are.
            this._commandCollection[1] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[1].Connection = this.Connection;
            this._commandCollection[1].CommandText = "DELETE FROM TBL_Machine\r\nWHERE           (Identifier = @Identifier)";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            // This parameter reads DataRowVersion.Original, so when a data adapter fills it from a
            // DataRow, the key comes from the row as it was loaded. Example: a row loaded with
            // Identifier A and then edited to B still deletes A, the row actually stored. When the
            // command is run directly, Value must be set by hand. SqlClient treats a Value left
            // null, rather than DBNull.Value, as a parameter that was not supplied, and the call
            // fails.
            this._commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
            // Slot 2 returns the machines whose Name equals @Name exactly, using the fixed
            // 33-column list. Nothing in the statement requires names to be unique, so a caller
            // can get several rows or none. Case handling follows the column's collation, not this
            // text. A DBNull value matches no row, because NULL = NULL is not true under the
            // default ANSI_NULLS setting.
            this._commandCollection[2] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[2].Connection = this.Connection;
            this._commandCollection[2].CommandText = "SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus" +
                ", ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSu" +
                "bType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, Operat" +
                "ingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, Prev" +
                "iousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, Su" +
                "bstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHE" +
                "RE (Name = @Name)";
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            // The size 2147483647 is larger than any string a caller can pass, so SqlClient never
            // shortens the value. Every text parameter in this method uses this same size.
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 3 first builds ConsumedResourcePools, a recursive CTE. The anchor takes the
            // TBL_ResourcePoolCompound row whose Identifier is @Identifier, and each pass adds the
            // rows whose ParentId is an Identifier already found, so the set is that pool plus all
            // its descendants. Example: pool A with children B and C, and D under C, gives A, B,
            // C, D. Machines are then reached through their server definition and consumption
            // relation. SELECT * returns the columns of all four joined sources, and with no
            // DISTINCT a machine appears once per matching relation row.
            this._commandCollection[3] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[3].Connection = this.Connection;
            this._commandCollection[3].CommandText = @"WITH ConsumedResourcePools(Identifier, ParentId) AS (
 SELECT Identifier, ParentId FROM TBL_ResourcePoolCompound AS rpc
  WHERE (Identifier = @Identifier)
 UNION ALL
  SELECT rpc.Identifier, rpc.ParentId FROM TBL_ResourcePoolCompound AS rpc 
   INNER JOIN ConsumedResourcePools AS parent ON 
   rpc.ParentId = parent.Identifier)

SELECT * FROM TBL_Machine AS machine
 INNER JOIN TBL_ServerDefinition AS sdef ON machine.Identifier = sdef.MachineId 
 INNER JOIN TBL_ResourceConsumptionRelation AS relation ON sdef.Identifier = relation.TargetId 
 INNER JOIN ConsumedResourcePools AS pools ON relation.ResourcePoolId = pools.Identifier
";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            // The recursion is limited by SQL Server's default MAXRECURSION of 100 levels, so a
            // ParentId cycle or a deeper hierarchy ends the query with an error instead of
            // looping. An unknown @Identifier leaves the anchor empty, so the whole result is
            // empty. The source column is empty, so this parameter can only be filled by setting
            // Value directly.
            this._commandCollection[3].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 4 returns every column of the machines whose ExtendedUuid equals any of the
            // four parameters @ExtendedUuid0 to @ExtendedUuid3. More than four keys need several
            // executions, and the query does not merge rows that come back from different
            // executions. The table is aliased as machine, but the WHERE clause uses unqualified
            // column names, which resolve to that single table.
            this._commandCollection[4] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[4].Connection = this.Connection;
            this._commandCollection[4].CommandText = @"SELECT            *
FROM              TBL_Machine AS machine
WHERE             (ExtendedUuid = @ExtendedUuid0) OR
                        (ExtendedUuid = @ExtendedUuid1) OR
                        (ExtendedUuid = @ExtendedUuid2) OR
                        (ExtendedUuid = @ExtendedUuid3)";
            this._commandCollection[4].CommandType = global::System.Data.CommandType.Text;
            // All four ExtendedUuid parameters must hold a value before execution, because
            // SqlClient counts an unset one as missing. To search for fewer than four keys, repeat
            // a key or pass DBNull.Value in the spare slots. A repeated key cannot duplicate rows,
            // because OR only decides whether a row qualifies, and DBNull never equals a stored
            // value. Example: keys X, X, Y and DBNull return the rows for X and Y once each.
            this._commandCollection[4].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExtendedUuid0", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ExtendedUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[4].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExtendedUuid1", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ExtendedUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[4].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExtendedUuid2", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ExtendedUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[4].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExtendedUuid3", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ExtendedUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 5 matches on Uuid instead of ExtendedUuid, with the same four-parameter OR
            // shape as slot 4. It lists the 33 columns by name, so its result shape stays fixed if
            // TBL_Machine gains columns. The same rule for spare parameters applies: each one
            // needs a value, and DBNull.Value or a repeated key is how fewer than four keys are
            // searched. A machine whose Uuid is NULL never matches.
            this._commandCollection[5] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[5].Connection = this.Connection;
            this._commandCollection[5].CommandText = "SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus" +
                ", ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSu" +
                "bType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, Operat" +
                "ingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, Prev" +
                "iousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, Su" +
                "bstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine AS" +
                " machine WHERE (Uuid = @Uuid0) OR (Uuid = @Uuid1) OR (Uuid = @Uuid2) OR (Uuid =" +
                " @Uuid3)";
            this._commandCollection[5].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid0", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid1", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid2", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid3", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 6 is slot 5 with an extra bit test: in T-SQL, & binds tighter than =, so the
            // condition reads (Type & 196608) = 0 and keeps only rows whose Type shares no bit
            // with that mask. The mask is 131072 + 65536, so it covers two bits. Example: Type 1
            // gives 1 & 196608 = 0 and is kept, while Type 65537 gives 65536 and is dropped. A
            // NULL Type makes the test unknown, so that row is dropped too.
            this._commandCollection[6] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[6].Connection = this.Connection;
            this._commandCollection[6].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (Type & 196608 = 0) AND (Uuid = @Uuid0 OR Uuid = @Uuid1 OR Uuid = @Uuid2 OR Uuid = @Uuid3)";
            this._commandCollection[6].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[6].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid0", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[6].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid1", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[6].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid2", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[6].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid3", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 7 finds the machines tied to a disk array through hardware parts. From a
            // machine it goes to the machine's parts group, then to every member of that group,
            // then to the disk controllers attached to those members. Next come the volume
            // relations whose TargetId is such a controller, and finally the volumes whose
            // DiskArrayId is @DiskArrayId. DISTINCT keeps one row per machine. Example: two
            // volumes of the array under one controller of machine M return M once.
            this._commandCollection[7] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[7].Connection = this.Connection;
            this._commandCollection[7].CommandText = @"SELECT DISTINCT 
    TBL_Machine.*
FROM
    TBL_Machine INNER JOIN
    TBL_PartsGroupRelation ON TBL_Machine.Identifier = TBL_PartsGroupRelation.TargetId INNER JOIN
    TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 ON TBL_PartsGroupRelation.PartsGroupId = TBL_PartsGroupRelation_1.PartsGroupId INNER JOIN
    TBL_DiskControllerRelation ON TBL_PartsGroupRelation_1.TargetId = TBL_DiskControllerRelation.TargetId INNER JOIN
    TBL_DiskVolumeRelation ON TBL_DiskControllerRelation.DiskControllerId = TBL_DiskVolumeRelation.TargetId INNER JOIN
    TBL_DiskVolume ON TBL_DiskVolume.Identifier = TBL_DiskVolumeRelation.DiskVolumeId
WHERE
    (TBL_DiskVolume.DiskArrayId = @DiskArrayId)";
            this._commandCollection[7].CommandType = global::System.Data.CommandType.Text;
            // The source column DiskArrayId belongs to TBL_DiskVolume, not to TBL_Machine. It is
            // used only when a DataRow supplies the value; a direct caller sets Value to the
            // array's Guid.
            this._commandCollection[7].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DiskArrayId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "DiskArrayId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 8 walks the slot 7 chain in reverse, starting from one disk partition. Its
            // DiskVolumeId leads to volume relations, their TargetId leads to controller
            // relations, and the controller's TargetId is a part that shares a parts group with
            // the machine. In the nested form TBL_Machine INNER JOIN ... ON ... ON, the machine
            // and parts group joins are built first, and the trailing ON clause then attaches them
            // to the controller relation. DISTINCT removes repeats, and an unknown partition
            // returns no rows.
            this._commandCollection[8] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[8].Connection = this.Connection;
            this._commandCollection[8].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.Last" +
                "UpdateDate, \r\n                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitNa" +
                "me, TBL_Machine.ExtendedUuid\r\nFROM              TBL_DiskPartition INNER JOIN\r" +
                "\n                        TBL_DiskVolumeRelation ON TBL_DiskPartition.DiskVolumeId = TBL" +
                "_DiskVolumeRelation.DiskVolumeId INNER JOIN\r\n                        TBL_DiskControlle" +
                "rRelation ON TBL_DiskVolumeRelation.TargetId = TBL_DiskControllerRelation.DiskControlle" +
                "rId INNER JOIN\r\n                        TBL_Machine INNER JOIN\r\n                     " +
                "   TBL_PartsGroupRelation ON TBL_Machine.Identifier = TBL_PartsGroupRelation.TargetId INN" +
                "ER JOIN\r\n                        TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 ON T" +
                "BL_PartsGroupRelation.PartsGroupId = TBL_PartsGroupRelation_1.PartsGroupId ON \r\n       " +
                "                 TBL_DiskControllerRelation.TargetId = TBL_PartsGroupRelation_1.Targe" +
                "tId\r\nWHERE             (TBL_DiskPartition.Identifier = @DiskPartitionId)";
            this._commandCollection[8].CommandType = global::System.Data.CommandType.Text;
            // Although the parameter is named @DiskPartitionId, its source column is Identifier.
            // That is the partition's own key, which the WHERE clause compares against.
            this._commandCollection[8].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DiskPartitionId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 9 is slot 7 stopped one table earlier. It filters on
            // TBL_DiskVolumeRelation.DiskVolumeId instead of joining TBL_DiskVolume, so no
            // DiskArrayId condition applies. It returns the machines whose parts group contains a
            // member linked to a controller that holds the given volume. Example: volume V
            // attached to controller C, where C is related to a part in machine M's parts group,
            // returns M once even if V has several relation rows.
            this._commandCollection[9] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[9].Connection = this.Connection;
            this._commandCollection[9].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.Last" +
                "UpdateDate, \r\n                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitNa" +
                "me, TBL_Machine.ExtendedUuid\r\nFROM              TBL_Machine INNER JOIN\r\n       " +
                "                 TBL_PartsGroupRelation ON TBL_Machine.Identifier = TBL_PartsGroupRelation.T" +
                "argetId INNER JOIN\r\n                        TBL_PartsGroupRelation AS TBL_PartsGroupRe" +
                "lation_1 ON TBL_PartsGroupRelation.PartsGroupId = TBL_PartsGroupRelation_1.PartsGroupId I" +
                "NNER JOIN\r\n                        TBL_DiskControllerRelation ON TBL_PartsGroupRelation_1.TargetI" +
                "d = TBL_DiskControllerRelation.TargetId INNER JOIN\r\n                        TBL_DiskVolu" +
                "meRelation ON TBL_DiskControllerRelation.DiskControllerId = TBL_DiskVolumeRelation." +
                "TargetId\r\nWHERE             (TBL_DiskVolumeRelation.DiskVolumeId = @DiskVolumeId)";
            this._commandCollection[9].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[9].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DiskVolumeId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "DiskVolumeId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 10 lists the machines that appear in the deploy history of any scenario
            // belonging to duplicate @DuplicateId. The path runs from duplicate to scenarios by
            // DuplicateId, from scenarios to history rows by ScenarioId, and from history rows to
            // machines by MachineId. A machine deployed many times has many history rows, and
            // DISTINCT keeps one result row per machine. A duplicate with no scenarios, or
            // scenarios with no history, gives an empty result.
            this._commandCollection[10] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[10].Connection = this.Connection;
            this._commandCollection[10].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.Last" +
                "UpdateDate, \r\n                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitNa" +
                "me, TBL_Machine.ExtendedUuid\r\nFROM              TBL_Duplicate INNER JOIN\r\n        " +
                "                TBL_Scenario ON TBL_Duplicate.Identifier = TBL_Scenario.DuplicateId INNER J" +
                "OIN\r\n                        TBL_DeployHistory ON TBL_Scenario.Identifier = TBL_Deploy" +
                "History.ScenarioId INNER JOIN\r\n                        TBL_Machine ON TBL_DeployHistor" +
                "y.MachineId = TBL_Machine.Identifier\r\nWHERE             (TBL_Duplicate.Identifier = @DuplicateId)";
            this._commandCollection[10].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[10].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DuplicateId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 11 starts from the device ports whose ParentId is @GeneralSwitchId and follows
            // each port to the part it is related to. It keeps only parts whose Type equals the
            // literal '3', then reaches the machines that share a parts group with that part. No
            // DISTINCT is applied, so a machine with two such parts linked to ports under the same
            // parent returns two identical rows. The tab characters in the text are only spacing.
            this._commandCollection[11] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[11].Connection = this.Connection;
            this._commandCollection[11].CommandText = "SELECT\r\n\tTBL_Machine.*\r\nFROM\r\n\tTBL_DevicePort INNER JOIN\r\n\tTBL_PortRelation" +
                " ON\tTBL_DevicePort.Identifier = TBL_PortRelation.PortId INNER JOIN\r\n\tTBL_Parts" +
                " ON TBL_PortRelation.TargetId = TBL_Parts.Identifier INNER JOIN\r\n\tTBL_PartsGroup" +
                "Relation AS PartsGroupRelation_Nic\tON\r\n\tTBL_Parts.Identifier = PartsGroupRelatio" +
                "n_Nic.TargetId\tINNER\tJOIN\r\n\tTBL_PartsGroup ON\r\n\tPartsGroupRelation_Nic.PartsGrou" +
                "pId\t=\tTBL_PartsGroup.Identifier\tINNER\tJOIN\r\n\tTBL_PartsGroupRelation AS PartsGro" +
                "upRelation_Machine\tON\r\n\tTBL_PartsGroup.Identifier = PartsGroupRelation_Machine.Part" +
                "sGroupId\tINNER\tJOIN\r\n\tTBL_Machine ON\r\n\tPartsGroupRelation_Machine.TargetId\t=\tTB" +
                "L_Machine.Identifier\r\nWHERE\r\n\tTBL_Parts.Type\t=\t\'3\' \r\n\tAND TBL_DevicePort.Paren" +
                "tId = @GeneralSwitchId";
            this._commandCollection[11].CommandType = global::System.Data.CommandType.Text;
            // @GeneralSwitchId maps to the ParentId source column of TBL_DevicePort, the same
            // column it is compared with.
            this._commandCollection[11].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GeneralSwitchId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ParentId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 12 finds machines by a server definition's HostName and adds that HostName as
            // an extra column, so each row has one column beyond the machine columns. DISTINCT
            // merges several definitions of the same machine that share the host name. Different
            // machines with the same host name all appear. Case handling follows the column's
            // collation.
            this._commandCollection[12] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[12].Connection = this.Connection;
            this._commandCollection[12].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.Last" +
                "UpdateDate, \r\n                        TBL_Machine.ManagedSubStatus, TBL_ServerDefinit" +
                "ion.HostName, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\nFROM              TBL_" +
                "Machine INNER JOIN\r\n                        TBL_ServerDefinition ON TBL_Machine.Identi" +
                "fier = TBL_ServerDefinition.MachineId\r\nWHERE             (TBL_ServerDefinition.HostNa" +
                "me = @hostname)";
            this._commandCollection[12].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[12].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@hostname", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "HostName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 13 reads machines by Identifier, the same key that slots 1 and 70 use, with the
            // fixed 33-column list. An unknown key returns no row. Unlike slot 20, it joins no
            // relation tables, so a machine with no group or manager still comes back.
            this._commandCollection[13] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[13].Connection = this.Connection;
            this._commandCollection[13].CommandText = "SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus" +
                ", ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSu" +
                "bType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, Operat" +
                "ingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, Prev" +
                "iousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, Su" +
                "bstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHE" +
                "RE (Identifier = @Identifier)";
            this._commandCollection[13].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[13].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 14 returns the machines whose most recent deploy record belongs to @ScenarioId
            // at @ScenarioPoint. The CTE keeps the distinct (ScenarioId, MachineId, CurrentNumber)
            // triples for that scenario and point. The outer filter keeps a triple only when its
            // CurrentNumber equals the highest CurrentNumber among all of that machine's history
            // rows, whatever their scenario or point. Example: machine M has (S1, p, 3) and (S2,
            // p, 5); asking for S1 returns nothing for M because 3 is not 5, while asking for S2
            // returns M.
            this._commandCollection[14] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[14].Connection = this.Connection;
            this._commandCollection[14].CommandText = @"WITH InstalledScenario AS (SELECT            ScenarioId, MachineId, CurrentNumber
                                                FROM              TBL_DeployHistory
                                                WHERE             (ScenarioId = @ScenarioId) AND (ScenarioPoint = @ScenarioPoint)
                                                GROUP BY       ScenarioId, MachineId, CurrentNumber)
    SELECT DISTINCT 
                              Machine.Identifier, Machine.Uuid, Machine.ProductName, Machine.ProtectFlag, Machine.Name, Machine.SerialNo, Machine.Capacity, Machine.Location, Machine.Number, 
                              Machine.PreviousGroupId, Machine.PreviousDefinitionId, Machine.Priority, Machine.ExecuteStatus, Machine.ManagedStatus, Machine.RunningStatus, Machine.HardwareStatus, 
                              Machine.PowerStatus, Machine.OperatingSystemStatus, Machine.DedicatedStatus, Machine.MaintenanceStatus, Machine.EventPolicyStatus, Machine.PreviousPoolStatus, 
                              Machine.SummaryStatus, Machine.Description, Machine.SubstanceFlag, Machine.Type, Machine.MachineSubType, Machine.Path, Machine.ManagedSubStatus, Machine.ThreadId, 
                              Machine.LastUpdateDate, Machine.UnitName, Machine.ExtendedUuid
      FROM              TBL_Machine AS Machine INNER JOIN
                              InstalledScenario AS Installed ON Machine.Identifier = Installed.MachineId
      WHERE             (Installed.CurrentNumber IN
                                  (SELECT            MAX(CurrentNumber) AS Expr1
                                     FROM              TBL_DeployHistory AS TBL_DeployHistory_1
                                     WHERE             (MachineId = Installed.MachineId)))";
            this._commandCollection[14].CommandType = global::System.Data.CommandType.Text;
            // Both parameters have empty source columns, so they can only be set by value.
            // @ScenarioPoint is compared only inside the CTE, which is why the latest-record test
            // in the MAX subquery ignores the point. DBNull in either parameter makes the CTE
            // empty.
            this._commandCollection[14].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[14].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioPoint", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 15 finds the machines whose server definition has an IP address definition
            // equal to @ipaddress, and adds that IpAddress as an extra column. The match is plain
            // text equality with no address parsing, so a value with leading zeros or surrounding
            // spaces counts as different. DISTINCT merges repeats of the same machine and address.
            // Slot 64 reads the same path without DISTINCT and without the extra column.
            this._commandCollection[15] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[15].Connection = this.Connection;
            this._commandCollection[15].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ManagedSubStatus, \r\n      " +
                "                  TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate, TBL_IpAddressD" +
                "efinition.IpAddress, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\nFROM          " +
                "    TBL_ServerDefinition INNER JOIN\r\n                        TBL_IpAddressDefinition" +
                " ON TBL_ServerDefinition.Identifier = TBL_IpAddressDefinition.ServerDefinitionId IN" +
                "NER JOIN\r\n                        TBL_Machine ON TBL_ServerDefinition.MachineId = TBL" +
                "_Machine.Identifier\r\nWHERE             (TBL_IpAddressDefinition.IpAddress = @ipaddres" +
                "s)";
            this._commandCollection[15].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[15].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ipaddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "IpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 16 connects a network device to machines through load balancer groups. The
            // device's relation rows give a TargetId that is read as a LoadBalancerGroupId, the
            // group's relation rows give server definitions, and each definition gives its
            // machine. The trailing ON clause attaches the machine, definition and group block to
            // the device relation after those three are joined. DISTINCT keeps one row per machine
            // when several groups or definitions lead to it.
            this._commandCollection[16] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[16].Connection = this.Connection;
            this._commandCollection[16].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.Last" +
                "UpdateDate, \r\n                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitNa" +
                "me, TBL_Machine.ExtendedUuid\r\nFROM              TBL_NetworkDeviceRelation INNER" +
                " JOIN\r\n                        TBL_Machine INNER JOIN\r\n                        TBL_S" +
                "erverDefinition ON TBL_Machine.Identifier = TBL_ServerDefinition.MachineId INNER JOIN\r" +
                "\n                        TBL_LoadBalancerGroupRelation ON TBL_ServerDefinition.Identifie" +
                "r = TBL_LoadBalancerGroupRelation.TargetId ON \r\n                        TBL_NetworkD" +
                "eviceRelation.TargetId = TBL_LoadBalancerGroupRelation.LoadBalancerGroupId\r\nWHERE    " +
                "         (TBL_NetworkDeviceRelation.NetworkDeviceId = @NetworkDeviceId)";
            this._commandCollection[16].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[16].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NetworkDeviceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "NetworkDeviceId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 17 lists the machines whose server definitions are members of load balancer
            // group @LoadBalancerGroupId, with the 33 machine columns qualified by table name. No
            // DISTINCT is applied, so a machine appears once per definition of it in the group. It
            // is the inner part of slot 16 without the network device step.
            this._commandCollection[17] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[17].Connection = this.Connection;
            this._commandCollection[17].CommandText = "SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description" +
                ", TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedU" +
                "uid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateD" +
                "ate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceSt" +
                "atus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name," +
                " TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Ma" +
                "chine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId" +
                ", TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName," +
                " TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Ma" +
                "chine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine" +
                ".Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_LoadBalancerGroupRelation" +
                " INNER JOIN TBL_ServerDefinition ON TBL_LoadBalancerGroupRelation.TargetId = TBL" +
                "_ServerDefinition.Identifier INNER JOIN TBL_Machine ON TBL_ServerDefinition.Machi" +
                "neId = TBL_Machine.Identifier WHERE (TBL_LoadBalancerGroupRelation.LoadBalancerGr" +
                "oupId = @LoadBalancerGroupId)";
            this._commandCollection[17].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[17].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LoadBalancerGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "LoadBalancerGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 18 matches Location exactly. A machine whose Location holds a comma-separated
            // list is found only when the whole string equals @location. Slot 65 also matches one
            // element of such a list, but only for machines with a server definition. Example:
            // Location 'A,B' is found here by 'A,B' but not by 'A'.
            this._commandCollection[18] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[18].Connection = this.Connection;
            this._commandCollection[18].CommandText = "SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus" +
                ", ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSu" +
                "bType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, Operat" +
                "ingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, Prev" +
                "iousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, Su" +
                "bstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHE" +
                "RE (Location = @location)";
            this._commandCollection[18].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[18].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@location", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Location", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 19 returns the physical machines behind one logical machine. The
            // TBL_LogicalMachineRelation rows with LogicalMachineId = @LogicalMachineId give
            // PhysicalMachineId values, which are matched to TBL_Machine.Identifier. Slot 30 does
            // the reverse lookup. No DISTINCT is applied, so a repeated relation row repeats the
            // machine.
            this._commandCollection[19] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[19].Connection = this.Connection;
            this._commandCollection[19].CommandText = "SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description" +
                ", TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedU" +
                "uid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateD" +
                "ate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceSt" +
                "atus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name," +
                " TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Ma" +
                "chine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId" +
                ", TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName," +
                " TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Ma" +
                "chine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine" +
                ".Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_Log" +
                "icalMachineRelation ON TBL_Machine.Identifier = TBL_LogicalMachineRelation.Physic" +
                "alMachineId WHERE (TBL_LogicalMachineRelation.LogicalMachineId = @LogicalMachineI" +
                "d)";
            this._commandCollection[19].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[19].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LogicalMachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "LogicalMachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 20 returns machine @MachineId only if it belongs to a physical group that is
            // itself the target of a manager relation whose ManagerId exists in TBL_Manager.
            // Otherwise it returns nothing, so the result works as a membership test. The nested
            // joins pair the machine with its group relations first and attach them to manager
            // relations through the trailing ON. With no DISTINCT, a machine in two managed
            // groups, or in a group with two managers, comes back once per pairing.
            this._commandCollection[20] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[20].Connection = this.Connection;
            this._commandCollection[20].CommandText = "SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description" +
                ", TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedU" +
                "uid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateD" +
                "ate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceSt" +
                "atus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name," +
                " TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Ma" +
                "chine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId" +
                ", TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName," +
                " TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Ma" +
                "chine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine" +
                ".Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_ManagerRelation INNER JOI" +
                "N TBL_Manager ON TBL_ManagerRelation.ManagerId = TBL_Manager.Identifier INNER JOI" +
                "N TBL_Machine INNER JOIN TBL_PhysicalGroupRelation ON TBL_Machine.Identifier = TB" +
                "L_PhysicalGroupRelation.TargetId ON TBL_ManagerRelation.TargetId = TBL_PhysicalGr" +
                "oupRelation.PhysicalGroupId WHERE (TBL_Machine.Identifier = @MachineId)";
            this._commandCollection[20].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[20].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 21 combines two ways a machine can belong to @ManagerId: it is a direct target
            // of the manager's relation, or it sits in a physical group that is the target. UNION,
            // unlike UNION ALL, removes identical rows, so a machine reached both ways or through
            // two groups appears once. Both branches read Machine.*, so their column lists always
            // line up. The one parameter feeds both branches by name.
            this._commandCollection[21] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[21].Connection = this.Connection;
            this._commandCollection[21].CommandText = "SELECT Machine.* FROM TBL_Machine AS Machine INNER JOIN TBL_ManagerRelation AS Ma" +
                "nagerR ON Machine.Identifier = ManagerR.TargetId WHERE (ManagerR.ManagerId = @Ma" +
                "nagerId) UNION SELECT Machine.* FROM TBL_Machine AS Machine INNER JOIN TBL_Physic" +
                "alGroupRelation AS PgR ON Machine.Identifier = PgR.TargetId INNER JOIN TBL_Manage" +
                "rRelation AS ManagerR ON PgR.PhysicalGroupId = ManagerR.TargetId WHERE (ManagerR." +
                "ManagerId = @ManagerId)";
            this._commandCollection[21].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[21].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagerId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 22 finds machines through their accounts and protocols. The machine must have
            // an account whose Hostname equals @ipAddress and whose Type equals @connectType, and
            // that account must have a protocol row whose AccountProtocol equals @accountProtocol.
            // Despite its name, @ipAddress is compared with the Hostname column, so the caller
            // must pass whatever text the account stores there. With no DISTINCT, two protocol
            // rows with the same AccountProtocol under one account return the machine twice.
            this._commandCollection[22] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[22].Connection = this.Connection;
            this._commandCollection[22].CommandText = @"SELECT machine.Capacity, machine.DedicatedStatus, machine.Description, machine.EventPolicyStatus, machine.ExecuteStatus, machine.ExtendedUuid, machine.HardwareStatus, machine.Identifier, machine.LastUpdateDate, machine.Location, machine.MachineSubType, machine.MaintenanceStatus, machine.ManagedStatus, machine.ManagedSubStatus, machine.Name, machine.Number, machine.OperatingSystemStatus, machine.Path, machine.PowerStatus, machine.PreviousDefinitionId, machine.PreviousGroupId, machine.PreviousPoolStatus, machine.Priority, machine.ProductName, machine.ProtectFlag, machine.RunningStatus, machine.SerialNo, machine.SubstanceFlag, machine.SummaryStatus, machine.ThreadId, machine.Type, machine.UnitName, machine.Uuid FROM TBL_Machine AS machine INNER JOIN TBL_MachineAccount AS ma ON machine.Identifier = ma.ParentId INNER JOIN TBL_Protocol AS protocol ON ma.Identifier = protocol.ParentId WHERE (ma.Hostname = @ipAddress) AND (ma.Type = @connectType) AND (protocol.AccountProtocol = @accountProtocol) ORDER BY ma.Hostname";
            this._commandCollection[22].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[22].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ipAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Hostname", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[22].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@connectType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[22].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@accountProtocol", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "AccountProtocol", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 23 finds the machines that share a VLAN with network device @NetworkDeviceId.
            // From the device's VLAN relation it takes the VLAN and finds every other relation to
            // that VLAN whose TargetId is a port. It follows the port relation to the part holding
            // the port, then reaches the machines in that part's parts group. The nested INNER
            // JOIN ... ON ... ON blocks pair tables from the inside out before the outer ON
            // clauses connect them. DISTINCT keeps one row per machine.
            this._commandCollection[23] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[23].Connection = this.Connection;
            this._commandCollection[23].CommandText = @"SELECT DISTINCT 
                        TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.HardwareStatus, 
                        TBL_Machine.Identifier, TBL_Machine.Location, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.Name, TBL_Machine.Number, 
                        TBL_Machine.OperatingSystemStatus, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, 
                        TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.Uuid, 
                        TBL_Machine.SummaryStatus, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate, 
                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid
FROM              TBL_PartsGroupRelation INNER JOIN
                        TBL_PortRelation INNER JOIN
                        TBL_DeviceVlanRelation AS TBL_DeviceVlanRelation_1 INNER JOIN
                        TBL_DeviceVlanRelation ON TBL_DeviceVlanRelation_1.DeviceVlanId = TBL_DeviceVlanRelation.DeviceVlanId ON TBL_PortRelation.PortId = TBL_DeviceVlanRelation_1.TargetId ON 
                        TBL_PartsGroupRelation.TargetId = TBL_PortRelation.TargetId INNER JOIN
                        TBL_Machine INNER JOIN
                        TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 ON TBL_Machine.Identifier = TBL_PartsGroupRelation_1.TargetId ON 
                        TBL_PartsGroupRelation.PartsGroupId = TBL_PartsGroupRelation_1.PartsGroupId
WHERE             (TBL_DeviceVlanRelation.TargetId = @NetworkDeviceId)";
            this._commandCollection[23].CommandType = global::System.Data.CommandType.Text;
            // The source column is TargetId of TBL_DeviceVlanRelation, the column the WHERE clause
            // compares with.
            this._commandCollection[23].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NetworkDeviceId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 24 returns the machines linked to a custom object. The TBL_CustomObjectRelation
            // rows whose TargetType is 23 and whose ObjectId equals @ObjectId point at machine
            // identifiers through TargetId. The TargetType literal limits the match to one target
            // kind, so relation rows of other target types with the same ObjectId are ignored. No
            // DISTINCT is applied, so duplicate relation rows repeat the machine.
            this._commandCollection[24] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[24].Connection = this.Connection;
            this._commandCollection[24].CommandText = "SELECT TBL_Machine.* \r\nFROM TBL_Machine INNER JOIN TBL_CustomObjectRelation ON" +
                " \r\nTBL_Machine.Identifier = TBL_CustomObjectRelation.TargetId\r\nWHERE (TBL_Custom" +
                "ObjectRelation.TargetType = 23) AND (TBL_CustomObjectRelation.ObjectId = @Object" +
                "Id)";
            this._commandCollection[24].CommandType = global::System.Data.CommandType.Text;
            // @ObjectId is a Variant parameter of size 1024, so SqlClient takes the SQL type from
            // the .NET value it is given. Its source column is empty, so it can only be set by
            // value.
            this._commandCollection[24].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ObjectId", global::System.Data.SqlDbType.Variant, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 25 finds the machines in the same parts group as a part whose Address or
            // ExpandedAddress equals @Address; the one parameter feeds both tests. DISTINCT
            // returns each machine once, even for a part that matches on both columns. Matching is
            // exact text comparison, so a difference in separators never matches, while case
            // handling follows the column's collation.
            this._commandCollection[25] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[25].Connection = this.Connection;
            this._commandCollection[25].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.HardwareStatus, \r\n" +
                "                        TBL_Machine.Identifier, TBL_Machine.Location, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.Name, TBL_Machine.Number, \r\n" +
                "                        TBL_Machine.OperatingSystemStatus, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, \r\n" +
                "                        TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.Uuid, \r\n" +
                "                        TBL_Machine.SummaryStatus, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate, \r\n" +
                "                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\n" +
                "FROM              TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 INNER JOIN\r\n" +
                "                        TBL_PartsGroupRelation INNER JOIN\r\n" +
                "                        TBL_Machine ON TBL_PartsGroupRelation.TargetId = TBL_Machine.Identifier ON TBL_PartsGroupRelation_1.PartsGroupId = TBL_PartsGroupRelation.PartsGroupId INNER JOIN\r\n" +
                "                        TBL_Parts ON TBL_PartsGroupRelation_1.TargetId = TBL_Parts.Identifier\r\n" +
                "WHERE             (TBL_Parts.Address = @Address) OR\r\n" +
                "                        (TBL_Parts.ExpandedAddress = @Address)";
            this._commandCollection[25].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[25].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Address", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Address", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 26 lists the direct members of parts group @PartsGroupId. It reads
            // TBL_PartsGroupRelation once, with no second hop, so only relation rows whose
            // TargetId is a machine identifier produce rows. Relation rows for parts find no
            // machine in the join and drop out. No DISTINCT is applied.
            this._commandCollection[26] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[26].Connection = this.Connection;
            this._commandCollection[26].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_PartsGroupRelation ON TBL_Machine.Identifier = TBL_PartsGroupRelation.TargetId WHERE (TBL_PartsGroupRelation.PartsGroupId = @PartsGroupId)";
            this._commandCollection[26].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[26].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PartsGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PartsGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 27 starts from part @PartsId, finds every parts group the part belongs to, and
            // returns the machines that are members of those groups. The relation table is joined
            // to itself: the _1 copy holds the part's membership, and the other copy holds the
            // machine's membership under the same PartsGroupId. DISTINCT merges a machine reached
            // through several shared groups. Example: part P in groups G1 and G2, both containing
            // machine M, returns M once.
            this._commandCollection[27] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[27].Connection = this.Connection;
            this._commandCollection[27].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.HardwareStatus, \r\n" +
                "                        TBL_Machine.Identifier, TBL_Machine.Location, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.Name, TBL_Machine.Number, \r\n" +
                "                        TBL_Machine.OperatingSystemStatus, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, \r\n" +
                "                        TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.Uuid, \r\n" +
                "                        TBL_Machine.SummaryStatus, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate, \r\n" +
                "                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\n" +
                "FROM              TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 INNER JOIN\r\n" +
                "                        TBL_PartsGroupRelation INNER JOIN\r\n" +
                "                        TBL_Machine ON TBL_PartsGroupRelation.TargetId = TBL_Machine.Identifier ON TBL_PartsGroupRelation_1.PartsGroupId = TBL_PartsGroupRelation.PartsGroupId\r\n" +
                "WHERE             (TBL_PartsGroupRelation_1.TargetId = @PartsId)";
            this._commandCollection[27].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[27].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PartsId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 28 returns every machine anywhere under physical group @PhysicalGroupId.
            // PhysicalGroupEntries starts with the group's direct targets, and on each pass it
            // treats every target found as a group id and adds that group's targets, so nested
            // groups are expanded to any depth. Example: G holds M1 and subgroup H, and H holds
            // M2; the CTE yields M1, H and M2, and the join to TBL_Machine keeps M1 and M2. The
            // recursion stops with an error at SQL Server's default limit of 100 levels, which a
            // membership cycle would reach.
            this._commandCollection[28] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[28].Connection = this.Connection;
            this._commandCollection[28].CommandText = "WITH PhysicalGroupEntries(TargetId) AS (SELECT            TargetId\r\n" +
                "                                                                       FROM              TBL_PhysicalGroupRelation AS g\r\n" +
                "                                                                       WHERE             (PhysicalGroupId = @PhysicalGroupId)\r\n" +
                "                                                                       UNION ALL\r\n" +
                "                                                                       SELECT            g.TargetId\r\n" +
                "                                                                       FROM              TBL_PhysicalGroupRelation AS g INNER JOIN\r\n" +
                "                                                                                               PhysicalGroupEntries AS childs ON g.PhysicalGroupId = childs.TargetId)\r\n" +
                "    SELECT DISTINCT \r\n" +
                "                              m.Identifier, m.Uuid, m.ProductName, m.ProtectFlag, m.Name, m.SerialNo, m.Capacity, m.Location, m.Number, m.PreviousGroupId, m.PreviousDefinitionId, m.Priority, \r\n" +
                "                              m.ExecuteStatus, m.ManagedStatus, m.RunningStatus, m.HardwareStatus, m.PowerStatus, m.OperatingSystemStatus, m.DedicatedStatus, m.MaintenanceStatus, \r\n" +
                "                              m.EventPolicyStatus, m.PreviousPoolStatus, m.SummaryStatus, m.Description, m.SubstanceFlag, m.Type, m.MachineSubType, m.Path, m.ManagedSubStatus, m.UnitName, \r\n" +
                "                              m.ThreadId, m.LastUpdateDate, m.ExtendedUuid\r\n" +
                "      FROM              TBL_Machine AS m INNER JOIN\r\n" +
                "                              PhysicalGroupEntries AS PhysicalGroupEntries_1 ON m.Identifier = PhysicalGroupEntries_1.TargetId";
            this._commandCollection[28].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[28].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 29 reads only the direct targets of @PhysicalGroupId, with no recursion. In the
            // example given for slot 28, it returns M1 but not M2, which sits in the subgroup.
            // Without DISTINCT, a duplicated relation row repeats the machine.
            this._commandCollection[29] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[29].Connection = this.Connection;
            this._commandCollection[29].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_PhysicalGroupRelation ON TBL_Machine.Identifier = TBL_PhysicalGroupRelation.TargetId WHERE (TBL_PhysicalGroupRelation.PhysicalGroupId = @PhysicalGroupId)";
            this._commandCollection[29].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[29].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PhysicalGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 30 is the reverse of slot 19. Given @PhysicalMachineId, it returns the logical
            // machines that relation rows tie to it, joining on LogicalMachineId. A machine with
            // no logical machines returns nothing.
            this._commandCollection[30] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[30].Connection = this.Connection;
            this._commandCollection[30].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_LogicalMachineRelation ON TBL_Machine.Identifier = TBL_LogicalMachineRelation.LogicalMachineId WHERE (TBL_LogicalMachineRelation.PhysicalMachineId = @PhysicalMachineId)";
            this._commandCollection[30].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[30].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalMachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PhysicalMachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 31 returns every machine that appears in any TBL_PoolMachineRelation row,
            // whatever its group. A machine in several pools produces several join rows, which
            // DISTINCT reduces to one. The command has no parameters, so it can run as soon as its
            // connection is open.
            this._commandCollection[31] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[31].Connection = this.Connection;
            this._commandCollection[31].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.HardwareStatus, \r\n" +
                "                        TBL_Machine.Identifier, TBL_Machine.Location, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.Name, TBL_Machine.Number, \r\n" +
                "                        TBL_Machine.OperatingSystemStatus, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, \r\n" +
                "                        TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.Uuid, \r\n" +
                "                        TBL_Machine.SummaryStatus, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate, \r\n" +
                "                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\n" +
                "FROM              TBL_Machine INNER JOIN\r\n" +
                "                        TBL_PoolMachineRelation ON TBL_Machine.Identifier = TBL_PoolMachineRelation.MachineId";
            this._commandCollection[31].CommandType = global::System.Data.CommandType.Text;
            // Slot 32 restricts slot 31 to one group: the relation's ServerGroupId must equal
            // @SeverGroupId, a parameter name spelled the same way in slots 33 and 38. No DISTINCT
            // is applied, so the result has one row per relation row.
            this._commandCollection[32] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[32].Connection = this.Connection;
            this._commandCollection[32].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_PoolMachineRelation ON TBL_Machine.Identifier = TBL_PoolMachineRelation.MachineId WHERE (TBL_PoolMachineRelation.ServerGroupId = @SeverGroupId)";
            this._commandCollection[32].CommandType = global::System.Data.CommandType.Text;
            // The source column is ServerGroupId even though the parameter name differs, so a call
            // driven by a DataRow reads the ServerGroupId column.
            this._commandCollection[32].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SeverGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ServerGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 33 returns the pool members of @SeverGroupId that are under a manager of Type
            // @ManagerType. The first branch accepts machines that are a manager relation's target
            // directly, and the second accepts machines inside a physical group that is the
            // target. UNION merges the branches and drops identical rows, so a machine matching
            // both ways appears once. Both parameters appear in both branches and are bound by
            // name, so each is supplied once.
            this._commandCollection[33] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[33].Connection = this.Connection;
            this._commandCollection[33].CommandText = @"SELECT TBL_Machine.* FROM TBL_Machine INNER JOIN TBL_PoolMachineRelation ON TBL_Machine.Identifier = TBL_PoolMachineRelation.MachineId INNER JOIN TBL_ManagerRelation ON TBL_Machine.Identifier = TBL_ManagerRelation.TargetId INNER JOIN TBL_Manager ON TBL_ManagerRelation.ManagerId = TBL_Manager.Identifier WHERE (TBL_PoolMachineRelation.ServerGroupId = @SeverGroupId) AND (TBL_Manager.Type = @ManagerType) UNION SELECT TBL_Machine_1.* FROM TBL_Manager AS TBL_Manager_1 INNER JOIN TBL_ManagerRelation AS TBL_ManagerRelation_1 ON TBL_Manager_1.Identifier = TBL_ManagerRelation_1.ManagerId INNER JOIN TBL_PhysicalGroupRelation ON TBL_ManagerRelation_1.TargetId = TBL_PhysicalGroupRelation.PhysicalGroupId INNER JOIN TBL_Machine AS TBL_Machine_1 INNER JOIN TBL_PoolMachineRelation AS TBL_PoolMachineRelation_1 ON TBL_Machine_1.Identifier = TBL_PoolMachineRelation_1.MachineId ON TBL_PhysicalGroupRelation.TargetId = TBL_Machine_1.Identifier WHERE (TBL_PoolMachineRelation_1.ServerGroupId = @SeverGroupId) AND (TBL_Manager_1.Type = @ManagerType)";
            this._commandCollection[33].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[33].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SeverGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // @ManagerType maps to the Type column of TBL_Manager. A value that no manager has
            // gives an empty result.
            this._commandCollection[33].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagerType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 34 finds the machines in the same parts group as the part attached to port
            // @PortId. The port relation's TargetId is that part, the part's parts group
            // membership gives the PartsGroupId, and the _1 relation gives every machine member of
            // that group. The block TBL_PortRelation INNER JOIN TBL_PartsGroupRelation ON ... ON
            // pairs the port with the part's membership before the outer join to the machine.
            // DISTINCT removes repeats.
            this._commandCollection[34] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[34].Connection = this.Connection;
            this._commandCollection[34].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.HardwareStatus, \r\n" +
                "                        TBL_Machine.Identifier, TBL_Machine.Location, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.Name, TBL_Machine.Number, \r\n" +
                "                        TBL_Machine.OperatingSystemStatus, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, \r\n" +
                "                        TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.Uuid, \r\n" +
                "                        TBL_Machine.SummaryStatus, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate, \r\n" +
                "                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\n" +
                "FROM              TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 INNER JOIN\r\n" +
                "                        TBL_Machine ON TBL_PartsGroupRelation_1.TargetId = TBL_Machine.Identifier INNER JOIN\r\n" +
                "                        TBL_PortRelation INNER JOIN\r\n" +
                "                        TBL_PartsGroupRelation ON TBL_PortRelation.TargetId = TBL_PartsGroupRelation.TargetId ON TBL_PartsGroupRelation_1.PartsGroupId = TBL_PartsGroupRelation.PartsGroupId\r\n" +
                "WHERE             (TBL_PortRelation.PortId = @PortId)";
            this._commandCollection[34].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[34].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PortId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PortId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 35 reads TBL_MachineRelation from the MachineId side: rows whose MachineId is
            // @MachineId give TargetId values, and the machines with those identifiers are
            // returned. Slot 45 reads the same table from the TargetId side. Example: a relation
            // row (MachineId A, TargetId B) makes slot 35 return B when given A, and slot 45
            // return A when given B.
            this._commandCollection[35] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[35].Connection = this.Connection;
            this._commandCollection[35].CommandText = "SELECT            TBL_Machine.Identifier, TBL_Machine.Uuid, TBL_Machine.ProductN" +
                "ame, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machine.SerialNo, TBL_Machine" +
                ".Capacity, \r\n                        TBL_Machine.Location, TBL_Machine.Number, TBL_M" +
                "achine.PreviousGroupId, TBL_Machine.PreviousDefinitionId, TBL_Machine.Priority, TB" +
                "L_Machine.ExecuteStatus, \r\n                        TBL_Machine.ManagedStatus, TBL_Ma" +
                "chine.RunningStatus, TBL_Machine.HardwareStatus, TBL_Machine.PowerStatus, TBL_Machin" +
                "e.OperatingSystemStatus, \r\n                        TBL_Machine.DedicatedStatus, TBL_Ma" +
                "chine.MaintenanceStatus, TBL_Machine.EventPolicyStatus, TBL_Machine.PreviousPoolStatu" +
                "s, TBL_Machine.SummaryStatus, \r\n                        TBL_Machine.Description, TBL_" +
                "Machine.SubstanceFlag, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path," +
                " TBL_Machine.ManagedSubStatus, \r\n                        TBL_Machine.UnitName, TBL_Mach" +
                "ine.ExtendedUuid, TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate\r\nFROM            " +
                "  TBL_Machine INNER JOIN\r\n                        TBL_MachineRelation ON TBL_Machine.I" +
                "dentifier = TBL_MachineRelation.TargetId\r\nWHERE             (TBL_MachineRelation.Machine" +
                "Id = @MachineId)";
            this._commandCollection[35].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[35].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 36 takes no parameters and returns every machine that has at least one server
            // definition. No DISTINCT is applied, so a machine with two definitions appears twice,
            // and a machine with none is absent.
            this._commandCollection[36] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[36].Connection = this.Connection;
            this._commandCollection[36].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_ServerDefinition ON TBL_Machine.Identifier = TBL_ServerDefinition.MachineId";
            this._commandCollection[36].CommandType = global::System.Data.CommandType.Text;
            // Slot 37 keeps only the server definitions whose RunningGroupId equals @GroupId and
            // returns each one's machine. It differs from slot 32, which reads pool membership
            // from TBL_PoolMachineRelation rather than the running group stored on the definition.
            this._commandCollection[37] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[37].Connection = this.Connection;
            this._commandCollection[37].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_ServerDefinition ON TBL_Machine.Identifier = TBL_ServerDefinition.MachineId WHERE (TBL_ServerDefinition.RunningGroupId = @GroupId)";
            this._commandCollection[37].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[37].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@GroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "RunningGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 38 is slot 33 with the server definition's running group in place of pool
            // membership. Each branch requires TBL_ServerDefinition.RunningGroupId to equal
            // @SeverGroupId and a manager of Type @ManagerType, reached directly or through a
            // physical group. UNION removes rows that are identical across the two branches. The
            // blank lines around UNION are only layout.
            this._commandCollection[38] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[38].Connection = this.Connection;
            this._commandCollection[38].CommandText = "SELECT TBL_Machine.* FROM TBL_Machine INNER JOIN TBL_ServerDefinition ON TBL_Machine.Identifier = TBL_ServerDefinition.MachineId INNER JOIN TBL_ManagerRelation ON TBL_Machine.Identifier = TBL_ManagerRelation.TargetId INNER JOIN TBL_Manager ON TBL_ManagerRelation.ManagerId = TBL_Manager.Identifier WHERE (TBL_ServerDefinition.RunningGroupId = @SeverGroupId) AND (TBL_Manager.Type = @ManagerType) \r\n" +
                "\r\n" +
                "UNION \r\n" +
                "\r\n" +
                "SELECT TBL_Machine_1.* FROM TBL_Manager AS TBL_Manager_1 INNER JOIN TBL_ManagerRelation AS TBL_ManagerRelation_1 ON TBL_Manager_1.Identifier = TBL_ManagerRelation_1.ManagerId INNER JOIN TBL_PhysicalGroupRelation ON TBL_ManagerRelation_1.TargetId = TBL_PhysicalGroupRelation.PhysicalGroupId INNER JOIN TBL_Machine AS TBL_Machine_1 INNER JOIN TBL_ServerDefinition AS TBL_ServerDefinition_1 ON TBL_Machine_1.Identifier = TBL_ServerDefinition_1.MachineId ON TBL_PhysicalGroupRelation.TargetId = TBL_Machine_1.Identifier WHERE (TBL_ServerDefinition_1.RunningGroupId = @SeverGroupId) AND (TBL_Manager_1.Type = @ManagerType)";
            this._commandCollection[38].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[38].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SeverGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[38].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagerType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 39 returns the machines targeted by scenario relation rows that match
            // @ScenarioId, @ScenarioPoint and @RelationType. The relation's Priority is aliased
            // Expr1, and rows are sorted by it in ascending order. Because Expr1 is in the
            // DISTINCT column list, a machine related twice with different priorities returns two
            // rows, and with equal priorities one. Example: priorities 2 for M1 and 1 for M2 put
            // M2 first. Rows with the same priority have no defined order among themselves.
            this._commandCollection[39] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[39].Connection = this.Connection;
            this._commandCollection[39].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.Description, \r\n       " +
                "                 TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.Type" +
                ", TBL_ScenarioRelation.Priority AS Expr1, TBL_Machine.MachineSubType, TBL_Machine.Pat" +
                "h, \r\n                        TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate, TBL_Ma" +
                "chine.ManagedSubStatus, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\nFROM        " +
                "      TBL_Machine INNER JOIN\r\n                        TBL_ScenarioRelation ON TBL_Ma" +
                "chine.Identifier = TBL_ScenarioRelation.TargetId\r\nWHERE             (TBL_ScenarioRelat" +
                "ion.ScenarioId = @ScenarioId) AND (TBL_ScenarioRelation.ScenarioPoint = @ScenarioPoin" +
                "t) AND (TBL_ScenarioRelation.Type = @RelationType)\r\nORDER BY       Expr1";
            this._commandCollection[39].CommandType = global::System.Data.CommandType.Text;
            // The three parameters map to ScenarioId, ScenarioPoint and Type of
            // TBL_ScenarioRelation, not of TBL_Machine. In particular, @RelationType filters the
            // relation's Type, not the machine's Type column.
            this._commandCollection[39].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[39].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioPoint", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioPoint", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[39].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RelationType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 40 is slot 39 without the ScenarioPoint condition, so relation rows at every
            // point of the scenario count. A machine related at two points with the same priority
            // still yields one row through DISTINCT; with different priorities it yields one row
            // per priority.
            this._commandCollection[40] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[40].Connection = this.Connection;
            this._commandCollection[40].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machine.SerialNo, TBL_Machine.Capacity, \r\n" +
                "                        TBL_Machine.Location, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinitionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n" +
                "                        TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareStatus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n" +
                "                        TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.EventPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.Description, \r\n" +
                "                        TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, \r\n" +
                "                        TBL_Machine.LastUpdateDate, TBL_Machine.ManagedSubStatus, TBL_ScenarioRelation.Priority AS Expr1, TBL_Machine.UnitName, TBL_Machine.ExtendedUuid\r\n" +
                "FROM              TBL_Machine INNER JOIN\r\n" +
                "                        TBL_ScenarioRelation ON TBL_Machine.Identifier = TBL_ScenarioRelation.TargetId\r\n" +
                "WHERE             (TBL_ScenarioRelation.ScenarioId = @ScenarioId) AND (TBL_ScenarioRelation.Type = @RelationType)\r\n" +
                "ORDER BY       Expr1";
            this._commandCollection[40].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[40].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[40].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RelationType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 41 returns the machine recorded on scenario @ScenarioId through
            // TBL_Scenario.MachineId. The inner join needs a matching machine, so it returns no
            // rows for a scenario whose MachineId is NULL or for a scenario that does not exist.
            this._commandCollection[41] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[41].Connection = this.Connection;
            this._commandCollection[41].CommandText = "SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description" +
                ", TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedU" +
                "uid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateD" +
                "ate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceSt" +
                "atus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name," +
                " TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Ma" +
                "chine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId" +
                ", TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName," +
                " TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Ma" +
                "chine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine" +
                ".Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_Sce" +
                "nario ON TBL_Machine.Identifier = TBL_Scenario.MachineId WHERE (TBL_Scenario.Iden" +
                "tifier = @ScenarioId)";
            this._commandCollection[41].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[41].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 42 applies the slot 14 rule to scenario images. A machine is returned only when
            // its highest CurrentNumber across all deploy history belongs to a row for
            // @ScenarioImageId at @ScenarioPoint. Example: machine M with history (I1, p, 4) and
            // (I2, p, 6) is returned for I2 but not for I1. The MAX subquery looks at every
            // history row of the machine, including rows for another image, scenario or point.
            this._commandCollection[42] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[42].Connection = this.Connection;
            this._commandCollection[42].CommandText = @"WITH InstalledScenarioImage AS (SELECT            ScenarioImageId, MachineId, CurrentNumber
                                                          FROM               TBL_DeployHistory
                                                          WHERE             (ScenarioImageId = @ScenarioImageId) AND (ScenarioPoint = @ScenarioPoint)
                                                          GROUP BY       ScenarioImageId, MachineId, CurrentNumber)
    SELECT DISTINCT 
                              Machine.Identifier, Machine.Uuid, Machine.ProductName, Machine.ProtectFlag, Machine.Name, Machine.SerialNo, Machine.Capacity, Machine.Location, Machine.Number, 
                              Machine.PreviousGroupId, Machine.PreviousDefinitionId, Machine.Priority, Machine.ExecuteStatus, Machine.ManagedStatus, Machine.RunningStatus, Machine.HardwareStatus, 
                              Machine.PowerStatus, Machine.OperatingSystemStatus, Machine.DedicatedStatus, Machine.MaintenanceStatus, Machine.EventPolicyStatus, Machine.PreviousPoolStatus, 
                              Machine.SummaryStatus, Machine.Description, Machine.SubstanceFlag, Machine.Type, Machine.MachineSubType, Machine.Path, Machine.ManagedSubStatus, Machine.UnitName, 
                              Machine.ThreadId, Machine.LastUpdateDate, Machine.ExtendedUuid
      FROM              TBL_Machine AS Machine INNER JOIN
                              InstalledScenarioImage AS Installed ON Machine.Identifier = Installed.MachineId
      WHERE             (Installed.CurrentNumber IN
                                  (SELECT            MAX(CurrentNumber) AS Expr1
                                     FROM              TBL_DeployHistory AS TBL_DeployHistory_1
                                     WHERE             (MachineId = Installed.MachineId)))";
            this._commandCollection[42].CommandType = global::System.Data.CommandType.Text;
            // As in slot 14, these parameters have empty source columns and are set by value.
            // DBNull in either one makes the CTE empty, since ScenarioImageId = NULL is never
            // true.
            this._commandCollection[42].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioImageId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[42].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioPoint", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 43 lists the machines related to scenario image @ScenarioImageId whose Location
            // also equals @Location exactly. A comma-separated Location matches only as a whole
            // string, unlike in slot 65. Slot 44 is the same query without the Location condition.
            this._commandCollection[43] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[43].Connection = this.Connection;
            this._commandCollection[43].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_ScenarioImageRelation ON TBL_Machine.Identifier = TBL_ScenarioImageRelation.MachineId WHERE (TBL_ScenarioImageRelation.ScenarioImageId = @ScenarioImageId) AND (TBL_Machine.Location = @Location)";
            this._commandCollection[43].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[43].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioImageId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioImageId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[43].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Location", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Location", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 44 returns every machine linked to @ScenarioImageId in
            // TBL_ScenarioImageRelation. No DISTINCT is applied, so there is one row per relation
            // row.
            this._commandCollection[44] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[44].Connection = this.Connection;
            this._commandCollection[44].CommandText = @"SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description, TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedUuid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateDate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceStatus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name, TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Machine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Machine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine.Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_Machine INNER JOIN TBL_ScenarioImageRelation ON TBL_Machine.Identifier = TBL_ScenarioImageRelation.MachineId WHERE (TBL_ScenarioImageRelation.ScenarioImageId = @ScenarioImageId)";
            this._commandCollection[44].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[44].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ScenarioImageId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ScenarioImageId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 45 is the TargetId-side lookup described at slot 35: it returns the machines
            // whose relation rows name @TargetId as their target. Its column list ends with
            // UnitName, ExtendedUuid, ThreadId and LastUpdateDate in a different order from most
            // slots, so reading its columns by position differs from those slots.
            this._commandCollection[45] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[45].Connection = this.Connection;
            this._commandCollection[45].CommandText = "SELECT            TBL_Machine.Identifier, TBL_Machine.Uuid, TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machine.SerialNo, TBL_Machine.Capacity, \r\n" +
                "                        TBL_Machine.Location, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinitionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n" +
                "                        TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareStatus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n" +
                "                        TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.EventPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n" +
                "                        TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, TBL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ManagedSubStatus, \r\n" +
                "                        TBL_Machine.UnitName, TBL_Machine.ExtendedUuid, TBL_Machine.ThreadId, TBL_Machine.LastUpdateDate\r\n" +
                "FROM              TBL_Machine INNER JOIN\r\n" +
                "                        TBL_MachineRelation ON TBL_Machine.Identifier = TBL_MachineRelation.MachineId\r\n" +
                "WHERE             (TBL_MachineRelation.TargetId = @TargetId)";
            this._commandCollection[45].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[45].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TargetId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 46 expands server group @Identifier into itself and all its descendant groups,
            // using a recursive CTE that follows ParentGroupId downward. It then returns the rows
            // of VIEW_RunningMachineWithModelGroup whose ServerGroupId is in that set, sorted by
            // Name. The columns are whatever the view defines, not the 33-column machine list.
            // Example: group G with child H returns the view rows of G and H together. An unknown
            // group yields no rows, and the 100-level recursion limit applies.
            this._commandCollection[46] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[46].Connection = this.Connection;
            this._commandCollection[46].CommandText = @"WITH ServerGroupEntries(Identifier, ParentGroupId) AS (
 SELECT Identifier, ParentGroupId FROM TBL_ServerGroup AS sg
  WHERE (Identifier = @Identifier)
 UNION ALL
  SELECT sg.Identifier, sg.ParentGroupId FROM TBL_ServerGroup AS sg 
   INNER JOIN ServerGroupEntries AS parent ON 
   sg.ParentGroupId = parent.Identifier)

SELECT m.* FROM VIEW_RunningMachineWithModelGroup AS m 
 INNER JOIN ServerGroupEntries AS ServerGroupEntries_1 ON 
 m.ServerGroupId = ServerGroupEntries_1.Identifier
 ORDER BY m.Name";
            this._commandCollection[46].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[46].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 47 takes no parameters. It returns the machines with ManagedStatus equal to 2
            // that have no server definition and no pool relation and are not the physical side of
            // any logical machine relation. NOT IN is never true for any row when its subquery
            // returns a NULL, so a single NULL MachineId or PhysicalMachineId in those tables
            // makes the whole result empty. Example: machine M with ManagedStatus 2 and no related
            // rows is returned until a definition for M is added.
            this._commandCollection[47] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[47].Connection = this.Connection;
            this._commandCollection[47].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (Identifier NOT IN (SELECT MachineId FROM TBL_ServerDefinition)) AND (Identifier NOT IN (SELECT MachineId FROM TBL_PoolMachineRelation)) AND (ManagedStatus = 2) AND (Identifier NOT IN (SELECT PhysicalMachineId FROM TBL_LogicalMachineRelation))";
            this._commandCollection[47].CommandType = global::System.Data.CommandType.Text;
            // Slot 48 adds the manager test of slots 33 and 38 to slot 47. The first branch
            // requires the machine to be the target of a manager relation whose manager has Type
            // @ManagerType. The second requires the machine to be inside a physical group that
            // such a relation targets. Both branches keep ManagedStatus = 2 and the three NOT IN
            // exclusions, with the same NULL rule, and UNION removes machines found by both.
            this._commandCollection[48] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[48].Connection = this.Connection;
            this._commandCollection[48].CommandText = @"SELECT          *
FROM            TBL_Machine
WHERE           (Identifier NOT IN
                          (SELECT          MachineId
                             FROM             TBL_ServerDefinition)) AND (Identifier NOT IN
                          (SELECT          MachineId
                             FROM             TBL_PoolMachineRelation)) AND (Identifier IN
                          (SELECT          TargetId
                             FROM             TBL_ManagerRelation
                             WHERE            (ManagerId IN
                                                        (SELECT          Identifier
                                                           FROM             TBL_Manager
                                                           WHERE            (Type = @ManagerType))))) AND 
                      (ManagedStatus = 2) AND (Identifier NOT IN
                          (SELECT          PhysicalMachineId
                             FROM             TBL_LogicalMachineRelation))
UNION
SELECT          *
FROM            TBL_Machine AS TBL_Machine_1
WHERE           (Identifier NOT IN
                          (SELECT          MachineId
                             FROM             TBL_ServerDefinition AS TBL_ServerDefinition_1)) AND 
                      (Identifier NOT IN
                          (SELECT          MachineId
                             FROM             TBL_PoolMachineRelation AS TBL_PoolMachineRelation_1)) AND 
                      (Identifier IN
                          (SELECT          TargetId
                             FROM             TBL_PhysicalGroupRelation
                             WHERE            (PhysicalGroupId IN
                                                        (SELECT          TargetId
                                                           FROM             TBL_ManagerRelation AS TBL_ManagerRelation_1
                                                           WHERE            (ManagerId IN
                                                                                      (SELECT          Identifier
                                                                                         FROM             TBL_Manager AS Manager
                                                                                         WHERE            (Type = @ManagerType)))))))
                       AND (ManagedStatus = 2) AND (Identifier NOT IN
                          (SELECT          PhysicalMachineId
                             FROM             TBL_LogicalMachineRelation AS TBL_LogicalMachineRelation_1))";
            this._commandCollection[48].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[48].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagerType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 49 filters with ~MachineSubType & @Subtype = @SubType2. In T-SQL, ~ binds
            // tightest, then &, then =, so this reads ((~MachineSubType) & @Subtype) = @SubType2
            // and tests the bits of @Subtype that are clear in MachineSubType. With @SubType2 = 0,
            // a row passes only when every bit of @Subtype is set. Example: with mask 6, subtype 7
            // gives ~7 & 6 = 0 and passes, while subtype 5 gives ~5 & 6 = 2 and fails. With
            // @SubType2 equal to the mask, those bits must all be clear instead.
            this._commandCollection[49] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[49].Connection = this.Connection;
            this._commandCollection[49].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (~ MachineSubType & @Subtype = @SubType2)";
            this._commandCollection[49].CommandType = global::System.Data.CommandType.Text;
            // @Subtype is declared VarChar with size 1024, and @SubType2 is declared Int with size
            // 0. SqlClient ignores Size for fixed-length types such as Int, so the 0 has no
            // effect. Both have empty source columns and are set by value.
            this._commandCollection[49].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Subtype", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[49].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 50 adds RunningStatus = @RunningStatus to slot 49, so both conditions must
            // hold. Example: mask 6 with @SubType2 = 0 and @RunningStatus = 1 returns the machines
            // that have both subtype bits set and RunningStatus 1. A NULL RunningStatus never
            // matches.
            this._commandCollection[50] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[50].Connection = this.Connection;
            this._commandCollection[50].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (~ MachineSubType & @Subtype = @SubType2) AND (RunningStatus = @RunningStatus)";
            this._commandCollection[50].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[50].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Subtype", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[50].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[50].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 51 drops the ~ and tests the set bits directly: (MachineSubType & @Subtype) =
            // @SubType2. Example: mask 6 with @SubType2 = 6 keeps subtype 7 (7 & 6 = 6) and drops
            // 5 (5 & 6 = 4); @SubType2 = 0 keeps rows with neither bit, such as 1. A @SubType2
            // with bits outside the mask can never match, since the AND clears those bits.
            this._commandCollection[51] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[51].Connection = this.Connection;
            this._commandCollection[51].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (MachineSubType & @Subtype = @SubType2)";
            this._commandCollection[51].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[51].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Subtype", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[51].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 52 is slot 51 plus RunningStatus = @RunningStatus, with the same three
            // parameter names as slot 50. All three must hold values before execution.
            this._commandCollection[52] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[52].Connection = this.Connection;
            this._commandCollection[52].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (MachineSubType & @Subtype = @SubType2) AND (RunningStatus = @RunningStatus)";
            this._commandCollection[52].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[52].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Subtype", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[52].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubType2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[52].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 53 applies the slot 49 test to the Type column instead of MachineSubType:
            // ((~Type) & @Type) = @Type2. Example: @Type = 3 with @Type2 = 0 keeps Type 7 (~7 & 3
            // = 0) and drops Type 4 (~4 & 3 = 3). Here @Type is the mask, not a value compared
            // with Type.
            this._commandCollection[53] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[53].Connection = this.Connection;
            this._commandCollection[53].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (~ Type & @Type = @Type2)";
            this._commandCollection[53].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[53].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[53].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 54 adds RunningStatus = @RunningStatus to slot 53. All three parameters must be
            // set, and only rows that pass both the bit test and the status test are returned.
            this._commandCollection[54] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[54].Connection = this.Connection;
            this._commandCollection[54].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (~ Type & @Type = @Type2) AND (RunningStatus = @RunningStatus)";
            this._commandCollection[54].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[54].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[54].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[54].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 55 combines the recursive physical group walk of slot 28 with the slot 54
            // filter, applied to the machine rows the walk reaches. DISTINCT m.* merges a machine
            // reached through two nested groups. Example: group G holds subgroup H, and H holds M
            // with matching bits and status; M is returned once even if G also lists M directly.
            this._commandCollection[55] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[55].Connection = this.Connection;
            this._commandCollection[55].CommandText = @"WITH PhysicalGroupEntries(TargetId) AS (
 SELECT TargetId FROM TBL_PhysicalGroupRelation AS g
  WHERE (PhysicalGroupId = @PhysicalGroupId)
UNION ALL
 SELECT g.TargetId FROM TBL_PhysicalGroupRelation AS g 
  INNER JOIN PhysicalGroupEntries AS childs ON 
   g.PhysicalGroupId = childs.TargetId
)
SELECT DISTINCT m.* FROM TBL_Machine AS m 
 INNER JOIN PhysicalGroupEntries AS PhysicalGroupEntries_1 
  ON m.Identifier = PhysicalGroupEntries_1.TargetId
WHERE (~ m.Type & @Type = @Type2) AND (m.RunningStatus = @RunningStatus)
";
            this._commandCollection[55].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[55].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[55].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[55].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // @PhysicalGroupId is added last although the text uses it first. With
            // CommandType.Text, SqlClient matches parameters by name, so the order of the four Add
            // calls does not affect binding.
            this._commandCollection[55].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 56 is the set-bit test of slot 51 applied to Type: (Type & @Type) = @Type2 over
            // all machines. Example: @Type = 12 with @Type2 = 4 keeps Type 5 (5 & 12 = 4) and
            // drops Type 13 (13 & 12 = 12).
            this._commandCollection[56] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[56].Connection = this.Connection;
            this._commandCollection[56].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (Type & @Type = @Type2)";
            this._commandCollection[56].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[56].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[56].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 57 is slot 56 restricted to RunningStatus = @RunningStatus. A machine with a
            // NULL RunningStatus is never returned.
            this._commandCollection[57] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[57].Connection = this.Connection;
            this._commandCollection[57].CommandText = @"SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus, ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSubType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, OperatingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, PreviousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, SubstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHERE (Type & @Type = @Type2) AND (RunningStatus = @RunningStatus)";
            this._commandCollection[57].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[57].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[57].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[57].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 58 is slot 55 with the set-bit form (m.Type & @Type) = @Type2 in place of the
            // complement form. It again covers every machine reached through nested physical
            // groups under @PhysicalGroupId, with the 100-level recursion limit and DISTINCT.
            this._commandCollection[58] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[58].Connection = this.Connection;
            this._commandCollection[58].CommandText = @"WITH PhysicalGroupEntries(TargetId) AS (
 SELECT TargetId FROM TBL_PhysicalGroupRelation AS g
  WHERE (PhysicalGroupId = @PhysicalGroupId)
UNION ALL
 SELECT g.TargetId FROM TBL_PhysicalGroupRelation AS g 
  INNER JOIN PhysicalGroupEntries AS childs ON 
   g.PhysicalGroupId = childs.TargetId
)
SELECT DISTINCT m.* FROM TBL_Machine AS m 
 INNER JOIN PhysicalGroupEntries AS PhysicalGroupEntries_1 
  ON m.Identifier = PhysicalGroupEntries_1.TargetId
WHERE (m.Type & @Type = @Type2) AND (m.RunningStatus = @RunningStatus)
";
            this._commandCollection[58].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[58].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[58].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type2", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[58].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[58].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PhysicalGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 59 matches UnitName exactly and returns every machine with that unit name.
            // Nothing in the statement requires unit names to be unique, and DBNull matches no
            // row.
            this._commandCollection[59] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[59].Connection = this.Connection;
            this._commandCollection[59].CommandText = "SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus" +
                ", ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSu" +
                "bType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, Operat" +
                "ingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, Prev" +
                "iousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, Su" +
                "bstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHE" +
                "RE (UnitName = @UnitName)";
            this._commandCollection[59].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[59].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UnitName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "UnitName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 60 is the single-key form of slot 5, comparing Uuid with @uuid. It returns
            // every machine with that Uuid, so a caller expecting one machine can still get
            // several or none.
            this._commandCollection[60] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[60].Connection = this.Connection;
            this._commandCollection[60].CommandText = "SELECT Capacity, DedicatedStatus, Description, EventPolicyStatus, ExecuteStatus" +
                ", ExtendedUuid, HardwareStatus, Identifier, LastUpdateDate, Location, MachineSu" +
                "bType, MaintenanceStatus, ManagedStatus, ManagedSubStatus, Name, Number, Operat" +
                "ingSystemStatus, Path, PowerStatus, PreviousDefinitionId, PreviousGroupId, Prev" +
                "iousPoolStatus, Priority, ProductName, ProtectFlag, RunningStatus, SerialNo, Su" +
                "bstanceFlag, SummaryStatus, ThreadId, Type, UnitName, Uuid FROM TBL_Machine WHE" +
                "RE (Uuid = @uuid)";
            this._commandCollection[60].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[60].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@uuid", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 61 returns the machines on which the managers of @TargetId are installed.
            // Manager relations that target @TargetId give a ManagerId, the manager row gives
            // InstalledMachineId, and that identifier is matched to TBL_Machine. The target itself
            // need not be a machine. A manager with a NULL InstalledMachineId contributes nothing,
            // and with no DISTINCT a machine hosting two such managers appears twice.
            this._commandCollection[61] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[61].Connection = this.Connection;
            this._commandCollection[61].CommandText = "SELECT TBL_Machine.Capacity, TBL_Machine.DedicatedStatus, TBL_Machine.Description" +
                ", TBL_Machine.EventPolicyStatus, TBL_Machine.ExecuteStatus, TBL_Machine.ExtendedU" +
                "uid, TBL_Machine.HardwareStatus, TBL_Machine.Identifier, TBL_Machine.LastUpdateD" +
                "ate, TBL_Machine.Location, TBL_Machine.MachineSubType, TBL_Machine.MaintenanceSt" +
                "atus, TBL_Machine.ManagedStatus, TBL_Machine.ManagedSubStatus, TBL_Machine.Name," +
                " TBL_Machine.Number, TBL_Machine.OperatingSystemStatus, TBL_Machine.Path, TBL_Ma" +
                "chine.PowerStatus, TBL_Machine.PreviousDefinitionId, TBL_Machine.PreviousGroupId" +
                ", TBL_Machine.PreviousPoolStatus, TBL_Machine.Priority, TBL_Machine.ProductName," +
                " TBL_Machine.ProtectFlag, TBL_Machine.RunningStatus, TBL_Machine.SerialNo, TBL_Ma" +
                "chine.SubstanceFlag, TBL_Machine.SummaryStatus, TBL_Machine.ThreadId, TBL_Machine" +
                ".Type, TBL_Machine.UnitName, TBL_Machine.Uuid FROM TBL_ManagerRelation INNER JOIN" +
                " TBL_Manager ON TBL_ManagerRelation.ManagerId = TBL_Manager.Identifier INNER JOIN" +
                " TBL_Machine ON TBL_Manager.InstalledMachineId = TBL_Machine.Identifier WHERE (TB" +
                "L_ManagerRelation.TargetId = @TargetId)";
            this._commandCollection[61].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[61].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@TargetId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 62 starts from the relation rows whose TargetId is @DiskPartitionId, takes
            // their DiskPartitionId, and uses VIEW_DiskPartitionInMachine to find the machine
            // holding that partition. The parameter refers to the target side of
            // TBL_DiskPartitionRelation, as its TargetId source column shows, not to the partition
            // finally looked up. DISTINCT merges machines reached through several related
            // partitions.
            this._commandCollection[62] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[62].Connection = this.Connection;
            this._commandCollection[62].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.Last" +
                "UpdateDate, \r\n                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitNa" +
                "me, TBL_Machine.ExtendedUuid\r\nFROM              TBL_DiskPartitionRelation INNER JOIN" +
                "\r\n                        VIEW_DiskPartitionInMachine ON TBL_DiskPartitionRelation.DiskPart" +
                "itionId = VIEW_DiskPartitionInMachine.DiskPartitionId INNER JOIN\r\n                   " +
                "     TBL_Machine ON VIEW_DiskPartitionInMachine.MachineId = TBL_Machine.Identifier\r\nWHE" +
                "RE             (TBL_DiskPartitionRelation.TargetId = @DiskPartitionId)";
            this._commandCollection[62].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[62].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DiskPartitionId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 63 is slot 62 restricted by the view's DiskPartitionType. CAST turns the
            // VarChar @DiskPartitionType into an int, and the > 0 test keeps partitions that share
            // at least one bit with it. Example: type 5 with '4' gives 5 & 4 = 4 and passes, while
            // with '2' it gives 0 and fails. Text that is not an integer makes SQL Server raise a
            // conversion error when the statement runs.
            this._commandCollection[63] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[63].Connection = this.Connection;
            this._commandCollection[63].CommandText = "SELECT DISTINCT \r\n                        TBL_Machine.Identifier, TBL_Machine.Uuid," +
                " TBL_Machine.ProductName, TBL_Machine.ProtectFlag, TBL_Machine.Name, TBL_Machin" +
                "e.SerialNo, TBL_Machine.Capacity, \r\n                        TBL_Machine.Locati" +
                "on, TBL_Machine.Number, TBL_Machine.PreviousGroupId, TBL_Machine.PreviousDefinit" +
                "ionId, TBL_Machine.Priority, TBL_Machine.ExecuteStatus, \r\n                    " +
                "    TBL_Machine.ManagedStatus, TBL_Machine.RunningStatus, TBL_Machine.HardwareSt" +
                "atus, TBL_Machine.PowerStatus, TBL_Machine.OperatingSystemStatus, \r\n            " +
                "            TBL_Machine.DedicatedStatus, TBL_Machine.MaintenanceStatus, TBL_Machine.Ev" +
                "entPolicyStatus, TBL_Machine.PreviousPoolStatus, TBL_Machine.SummaryStatus, \r\n   " +
                "                     TBL_Machine.Description, TBL_Machine.SubstanceFlag, TBL_Machine.Type, T" +
                "BL_Machine.MachineSubType, TBL_Machine.Path, TBL_Machine.ThreadId, TBL_Machine.Last" +
                "UpdateDate, \r\n                        TBL_Machine.ManagedSubStatus, TBL_Machine.UnitNa" +
                "me, TBL_Machine.ExtendedUuid\r\nFROM              TBL_DiskPartitionRelation INNER JOIN" +
                "\r\n                        VIEW_DiskPartitionInMachine ON TBL_DiskPartitionRelation.DiskPart" +
                "itionId = VIEW_DiskPartitionInMachine.DiskPartitionId INNER JOIN\r\n                   " +
                "     TBL_Machine ON VIEW_DiskPartitionInMachine.MachineId = TBL_Machine.Identifier\r\nWHE" +
                "RE             (TBL_DiskPartitionRelation.TargetId = @DiskPartitionId) AND (VIEW_DiskPart" +
                "itionInMachine.DiskPartitionType & CAST(@DiskPartitionType AS INT) > 0)";
            this._commandCollection[63].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[63].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DiskPartitionId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "TargetId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // This parameter has no source column and is sent as text of up to 1024 characters;
            // the CAST to int happens on the server.
            this._commandCollection[63].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DiskPartitionType", global::System.Data.SqlDbType.VarChar, 1024, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 64 reads the same server definition and IP address path as slot 15, but without
            // DISTINCT and without the IpAddress column. Its rows therefore keep the 33-column
            // machine shape, and a machine with the address on two definitions appears twice.
            this._commandCollection[64] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[64].Connection = this.Connection;
            this._commandCollection[64].CommandText = "SELECT m.Capacity, m.DedicatedStatus, m.Description, m.EventPolicyStatus, m.Execu" +
                "teStatus, m.ExtendedUuid, m.HardwareStatus, m.Identifier, m.LastUpdateDate, m.Lo" +
                "cation, m.MachineSubType, m.MaintenanceStatus, m.ManagedStatus, m.ManagedSubStat" +
                "us, m.Name, m.Number, m.OperatingSystemStatus, m.Path, m.PowerStatus, m.Previous" +
                "DefinitionId, m.PreviousGroupId, m.PreviousPoolStatus, m.Priority, m.ProductName" +
                ", m.ProtectFlag, m.RunningStatus, m.SerialNo, m.SubstanceFlag, m.SummaryStatus, " +
                "m.ThreadId, m.Type, m.UnitName, m.Uuid FROM TBL_Machine AS m INNER JOIN TBL_Serv" +
                "erDefinition AS sd ON m.Identifier = sd.MachineId INNER JOIN TBL_IpAddressDefini" +
                "tion AS ipd ON sd.Identifier = ipd.ServerDefinitionId WHERE (ipd.IpAddress = @ip" +
                "Address)";
            this._commandCollection[64].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[64].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ipAddress", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "IpAddress", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 65 treats Location as a comma-separated list and matches @location as one whole
            // element: the whole value, the first, a middle or the last element. Example: 'A,B,C'
            // matches 'B' through '%,B,%', while 'AB,C' does not match 'B'. Elements separated by
            // a comma and a space do not match, and % or _ inside @location act as LIKE wildcards.
            // Only machines with a server definition are searched, and one with two definitions
            // appears twice.
            this._commandCollection[65] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[65].Connection = this.Connection;
            this._commandCollection[65].CommandText = @"SELECT m.Capacity, m.DedicatedStatus, m.Description, m.EventPolicyStatus, m.ExecuteStatus, m.ExtendedUuid, m.HardwareStatus, m.Identifier, m.LastUpdateDate, m.Location, m.MachineSubType, m.MaintenanceStatus, m.ManagedStatus, m.ManagedSubStatus, m.Name, m.Number, m.OperatingSystemStatus, m.Path, m.PowerStatus, m.PreviousDefinitionId, m.PreviousGroupId, m.PreviousPoolStatus, m.Priority, m.ProductName, m.ProtectFlag, m.RunningStatus, m.SerialNo, m.SubstanceFlag, m.SummaryStatus, m.ThreadId, m.Type, m.UnitName, m.Uuid FROM TBL_Machine AS m INNER JOIN TBL_ServerDefinition AS sd ON m.Identifier = sd.MachineId WHERE (m.Location = @location) OR (m.Location LIKE @location + ',%') OR (m.Location LIKE '%,' + @location + ',%') OR (m.Location LIKE '%,' + @location)";
            this._commandCollection[65].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[65].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@location", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Location", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 66 is the four-key Uuid search of slot 5, limited to machines that have a
            // server definition through m.Identifier = sd.MachineId. Spare keys follow the same
            // rule as in slot 4. With no DISTINCT, a machine with two definitions appears twice.
            this._commandCollection[66] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[66].Connection = this.Connection;
            this._commandCollection[66].CommandText = "SELECT m.Capacity, m.DedicatedStatus, m.Description, m.EventPolicyStatus, m.Execu" +
                "teStatus, m.ExtendedUuid, m.HardwareStatus, m.Identifier, m.LastUpdateDate, m.Lo" +
                "cation, m.MachineSubType, m.MaintenanceStatus, m.ManagedStatus, m.ManagedSubStat" +
                "us, m.Name, m.Number, m.OperatingSystemStatus, m.Path, m.PowerStatus, m.Previous" +
                "DefinitionId, m.PreviousGroupId, m.PreviousPoolStatus, m.Priority, m.ProductName" +
                ", m.ProtectFlag, m.RunningStatus, m.SerialNo, m.SubstanceFlag, m.SummaryStatus, " +
                "m.ThreadId, m.Type, m.UnitName, m.Uuid FROM TBL_Machine AS m INNER JOIN TBL_Serv" +
                "erDefinition AS sd ON m.Identifier = sd.MachineId WHERE (m.Uuid = @Uuid0) OR (m." +
                "Uuid = @Uuid1) OR (m.Uuid = @Uuid2) OR (m.Uuid = @Uuid3)";
            this._commandCollection[66].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[66].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid0", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[66].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid1", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[66].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid2", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[66].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid3", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 67 returns a machine when two links meet. First, it shares a parts group with a
            // part of Type 3 whose ConnectedDevice equals @Name. Second, it is the target of a
            // manager that also targets a network device related to VLAN @DeviceVlanId. The nested
            // joins pair tables from the inside out, and the trailing ON clauses connect the
            // manager, VLAN and parts blocks to the machine. DISTINCT merges machines reached
            // through several parts or managers.
            this._commandCollection[67] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[67].Connection = this.Connection;
            this._commandCollection[67].CommandText = @"SELECT DISTINCT 
                      TBL_Machine.*
FROM            TBL_ManagerRelation AS TBL_ManagerRelation_1 INNER JOIN
                      TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 INNER JOIN
                      TBL_Machine ON TBL_PartsGroupRelation_1.TargetId = TBL_Machine.Identifier ON
                       TBL_ManagerRelation_1.TargetId = TBL_Machine.Identifier INNER JOIN
                      TBL_DeviceVlan INNER JOIN
                      TBL_DeviceVlanRelation ON 
                      TBL_DeviceVlan.Identifier = TBL_DeviceVlanRelation.DeviceVlanId INNER JOIN
                      TBL_NetworkDevice ON 
                      TBL_DeviceVlanRelation.TargetId = TBL_NetworkDevice.Identifier INNER JOIN
                      TBL_ManagerRelation ON 
                      TBL_NetworkDevice.Identifier = TBL_ManagerRelation.TargetId ON 
                      TBL_ManagerRelation_1.ManagerId = TBL_ManagerRelation.ManagerId INNER JOIN
                      TBL_PartsGroupRelation INNER JOIN
                      TBL_Parts ON TBL_PartsGroupRelation.TargetId = TBL_Parts.Identifier ON 
                      TBL_PartsGroupRelation_1.PartsGroupId = TBL_PartsGroupRelation.PartsGroupId
WHERE           (TBL_Parts.Type = 3) AND (TBL_DeviceVlan.Identifier = @DeviceVlanId) AND 
                      (TBL_Parts.ConnectedDevice = @Name)";
            this._commandCollection[67].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[67].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DeviceVlanId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // @Name is compared with TBL_Parts.ConnectedDevice, as its source column states, not
            // with the machine's Name.
            this._commandCollection[67].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ConnectedDevice", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 68 returns one row holding RunningMachineCount: the number of view rows, in
            // server group @Identifier and its descendants, that pass every status test. COUNT
            // over no rows gives 0, so an unknown group yields 0 rather than an empty result, and
            // ExecuteScalar reads the count directly. A row with NULL in any tested status is not
            // counted, because <> and = with NULL are not true. The count is of view rows, so a
            // machine appearing in two such rows counts twice.
            this._commandCollection[68] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[68].Connection = this.Connection;
            this._commandCollection[68].CommandText = @"WITH ServerGroupEntries(Identifier, ParentGroupId) AS (
 SELECT Identifier, ParentGroupId FROM TBL_ServerGroup AS sg
  WHERE (Identifier = @Identifier)
 UNION ALL
  SELECT sg.Identifier, sg.ParentGroupId FROM TBL_ServerGroup AS sg 
   INNER JOIN ServerGroupEntries AS parent ON 
   sg.ParentGroupId = parent.Identifier)
 
SELECT count(m.Identifier) AS RunningMachineCount 
FROM VIEW_RunningMachineWithModelGroup AS m 
 INNER JOIN ServerGroupEntries AS ServerGroupEntries_1 ON 
 m.ServerGroupId = ServerGroupEntries_1.Identifier
 
 WHERE (m.ExecuteStatus <> 2 AND
 m.HardwareStatus <> 2 AND 
 m.MaintenanceStatus <> 2 AND 
 m.DedicatedStatus <> 2 AND 
 m.PowerStatus = 2 AND 
 m.ExecuteStatus <> 3) ";
            this._commandCollection[68].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[68].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 69 inserts one machine from 32 parameters, one per listed column. Identifier is
            // not in the column list, so the table itself produces its value, and OUTPUT
            // Inserted.[Identifier] returns that value as a one-row result. The caller must run
            // the command with ExecuteScalar or a reader to learn the new key; ExecuteNonQuery
            // inserts the row but discards the returned key. If a constraint fails, the statement
            // aborts and returns neither a row nor a key.
            this._commandCollection[69] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[69].Connection = this.Connection;
            this._commandCollection[69].CommandText = @"INSERT INTO  TBL_Machine
                        (Uuid, ProductName, ProtectFlag, Name, SerialNo, Capacity, Location, Number, PreviousGroupId, PreviousDefinitionId, Priority, ExecuteStatus, ManagedStatus, RunningStatus, 
                        HardwareStatus, PowerStatus, OperatingSystemStatus, DedicatedStatus, MaintenanceStatus, EventPolicyStatus, PreviousPoolStatus, SummaryStatus, Description, SubstanceFlag, Type, 
                        MachineSubType, Path, ManagedSubStatus, UnitName, ExtendedUuid, ThreadId, LastUpdateDate)
OUTPUT          Inserted.[Identifier]
VALUES          (@Uuid,@ProductName,@ProtectFlag,@Name,@SerialNo,@Capacity,@Location,@Number,@PreviousGroupId,@PreviousDefinitionId,@Priority,@ExecuteStatus,@ManagedStatus,@RunningStatus,@HardwareStatus,@PowerStatus,@OperatingSystemStatus,@DedicatedStatus,@MaintenanceStatus,@EventPolicyStatus,@PreviousPoolStatus,@SummaryStatus,@Description,@SubstanceFlag,@Type,@MachineSubType,@Path,@ManagedSubStatus,@UnitName,@ExtendedUuid,@ThreadId,@LastUpdateDate)";
            this._commandCollection[69].CommandType = global::System.Data.CommandType.Text;
            // The parameters are added in the same order as the VALUES list, though binding is by
            // name. When a DataRow supplies values, each parameter reads the Current version of
            // its same-named source column.
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ProductName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ProductName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // ProtectFlag and SubstanceFlag are Bit parameters, so a .NET bool is stored as 0 or
            // 1. DBNull stores NULL where the column allows it; otherwise the insert fails.
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ProtectFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "ProtectFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SerialNo", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "SerialNo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Capacity", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Capacity", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Location", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Location", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Number", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Number", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PreviousGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PreviousGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PreviousDefinitionId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PreviousDefinitionId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Priority", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Priority", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExecuteStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ExecuteStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagedStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@HardwareStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "HardwareStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PowerStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "PowerStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@OperatingSystemStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "OperatingSystemStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DedicatedStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "DedicatedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MaintenanceStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MaintenanceStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@EventPolicyStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "EventPolicyStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PreviousPoolStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "PreviousPoolStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SummaryStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "SummaryStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Description", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Description", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubstanceFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "SubstanceFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineSubType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MachineSubType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Path", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Path", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagedSubStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedSubStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UnitName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "UnitName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExtendedUuid", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ExtendedUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // LastUpdateDate is sent as SQL datetime. That type has a narrower range than .NET
            // DateTime, so SqlClient rejects DateTime.MinValue with an overflow error instead of
            // storing it. It also rounds to steps of about 1/300 second, so 12:00:00.001 is stored
            // as 12:00:00.000.
            this._commandCollection[69].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // Slot 70 overwrites all 32 data columns of the row whose Identifier matches, so a
            // caller changing one field must still supply every other current value. Any parameter
            // set to DBNull.Value writes NULL over the stored value. The WHERE clause tests only
            // the key, so the statement succeeds whatever another update wrote since the row was
            // read. ExecuteNonQuery returns the number of rows whose key matched, which is 0 when
            // none did.
            this._commandCollection[70] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[70].Connection = this.Connection;
            this._commandCollection[70].CommandText = @"UPDATE          TBL_Machine
SET                  Uuid = @Uuid, ProductName = @ProductName, ProtectFlag = @ProtectFlag, Name = @Name, SerialNo = @SerialNo, Capacity = @Capacity, Location = @Location, 
                        Number = @Number, PreviousGroupId = @PreviousGroupId, PreviousDefinitionId = @PreviousDefinitionId, Priority = @Priority, ExecuteStatus = @ExecuteStatus, 
                        ManagedStatus = @ManagedStatus, RunningStatus = @RunningStatus, HardwareStatus = @HardwareStatus, PowerStatus = @PowerStatus, 
                        OperatingSystemStatus = @OperatingSystemStatus, DedicatedStatus = @DedicatedStatus, MaintenanceStatus = @MaintenanceStatus, EventPolicyStatus = @EventPolicyStatus, 
                        PreviousPoolStatus = @PreviousPoolStatus, SummaryStatus = @SummaryStatus, Description = @Description, SubstanceFlag = @SubstanceFlag, Type = @Type, 
                        MachineSubType = @MachineSubType, Path = @Path, ManagedSubStatus = @ManagedSubStatus, UnitName = @UnitName, ExtendedUuid = @ExtendedUuid, ThreadId = @ThreadId, 
                        LastUpdateDate = @LastUpdateDate
WHERE             (Identifier = @Identifier)";
            this._commandCollection[70].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Uuid", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Uuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ProductName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ProductName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ProtectFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "ProtectFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Name", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SerialNo", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "SerialNo", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Capacity", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Capacity", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Location", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Location", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Number", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Number", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PreviousGroupId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PreviousGroupId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PreviousDefinitionId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "PreviousDefinitionId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Priority", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Priority", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExecuteStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ExecuteStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagedStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RunningStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "RunningStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@HardwareStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "HardwareStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PowerStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "PowerStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@OperatingSystemStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "OperatingSystemStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DedicatedStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "DedicatedStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MaintenanceStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MaintenanceStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@EventPolicyStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "EventPolicyStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PreviousPoolStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "PreviousPoolStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SummaryStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "SummaryStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Description", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Description", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SubstanceFlag", global::System.Data.SqlDbType.Bit, 1, global::System.Data.ParameterDirection.Input, 0, 0, "SubstanceFlag", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Type", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "Type", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineSubType", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "MachineSubType", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Path", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "Path", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ManagedSubStatus", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.Input, 0, 0, "ManagedSubStatus", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UnitName", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "UnitName", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ExtendedUuid", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "ExtendedUuid", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ThreadId", global::System.Data.SqlDbType.NVarChar, 2147483647, global::System.Data.ParameterDirection.Input, 0, 0, "ThreadId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LastUpdateDate", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 0, 0, "LastUpdateDate", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            // @Identifier comes last and, unlike the SET values, reads the Original row version.
            // When a DataRow is the source, a key edited in memory therefore still finds the
            // stored row. Example: a row loaded with key A and edited to B updates the row stored
            // as A, and B is not written, because Identifier is not in the SET list.
            this._commandCollection[70].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Identifier", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "Identifier", global::System.Data.DataRowVersion.Original, false, null, "", "", ""));
        }
    }
}
#pragma warning restore 1591
