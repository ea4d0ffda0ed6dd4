/*
 * Reads rows for the machine typed table through a set of fixed SQL commands, each offered twice:
 * a Fill method that loads a table the caller passes in, and a GetData method that returns a new
 * table. Every method runs the same steps on the one adapter the class holds. It picks a prepared
 * command from CommandCollection by query index, writes the arguments into that command's
 * parameters by position, then calls Adapter.Fill. SelectCommand and the parameter values are
 * shared state that each call overwrites, so one call must finish before another starts on the
 * same instance.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.MachineTableAdapters {
    
    
    /// <summary>
    ///Machine に一致する ZenvoNor.Model.Machine の表すデータのアダプター。
    ///</summary>
    internal partial class TBL_MachineTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.Machine>, IElementTableAdapter<ZenvoNor.Model.Machine> {

        /// <summary>
        /// Fill variant for the pool query. It points the shared adapter at the prepared command,
        /// optionally empties the caller's table, then loads rows into it. The return value is the
        /// row count that DataAdapter.Fill reports for this call, not the table's total row count.
        /// When ClearBeforeFill is false, that difference matters: rows already in the table stay,
        /// and loaded rows that match an existing primary key refresh that row instead of adding a
        /// new one.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByPoolMachine(Machine.TBL_MachineDataTable dataTable) {
            // SelectCommand belongs to the one adapter that every query method in this class uses.
            // Each method must reassign it before filling, or Fill would run whichever query the
            // previous call left in place.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPoolMachine];
            // The table is cleared only after the command is chosen and before Fill. With
            // ClearBeforeFill off, a second call adds to the earlier results, and the return value
            // counts only this call's rows.
            if ((this.ClearBeforeFill == true)) {
                // Clear drops every row, including rows with pending changes, and writes nothing
                // to the database. If the Fill below then throws, the caller is left with the
                // emptied table, not its earlier contents. A null dataTable throws
                // NullReferenceException here when ClearBeforeFill is true.
                dataTable.Clear();
            }
            // Fill opens the adapter's connection if it is closed and closes it again afterwards,
            // and it leaves an already open connection open. For example, take ClearBeforeFill
            // false, a primary key on the table, 4 existing rows, and a query that returns 3 rows,
            // 1 of which matches an existing key. The call returns 3 and the table ends with 6
            // rows.
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Runs the same pool query as FillByPoolMachine but returns a new table instead of loading
        /// the caller's. The DataObjectMethod attribute marks it as the Select method for
        /// design-time data source tools, and DebuggerNonUserCode makes the debugger step over it
        /// under Just My Code.
        /// </summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByPoolMachine() {
            // GetData variants always build a new table, so ClearBeforeFill has no effect on them.
            // Each call returns only this query's rows, and an empty result gives an empty table
            // rather than null.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPoolMachine];
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            // The row count Fill reports is discarded here, so callers get the result size from
            // the returned table's Rows.
            this.Adapter.Fill(c);
            // Each call returns a distinct table, so results from two calls never share row
            // objects.
            return c;
        }

        /// <summary>
        /// Pool-machine query narrowed to one server group. The argument is a plain Guid, so this
        /// method cannot ask for a null group, and Guid.Empty is sent as an ordinary value. The
        /// running-machine variants take a nullable Guid instead. The parameter name SeverGroupId
        /// is part of the signature, so callers that use named arguments must spell it exactly this
        /// way.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByPoolMachineServeGroupId(Machine.TBL_MachineDataTable dataTable, System.Guid SeverGroupId) {
            // The command chosen here must declare at least one parameter. Indexing a slot that
            // its Parameters collection lacks throws before any query runs.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPoolMachineServeGroupId];
            // Parameters are bound by position, not by name. Index 0 must match the first
            // parameter of the command stored at this query index. Reordering the command's
            // parameters without changing these indexes would bind the group id to the wrong
            // placeholder.
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(SeverGroupId));
            // ClearBeforeFill is read on every call. Changing it between two calls decides whether
            // the second call replaces the first call's rows or adds to them.
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Select counterpart of FillByPoolMachineServeGroupId. It makes the same command choice
        /// and parameter binding, and puts the result in a new table.
        /// </summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByPoolMachineServeGroupId(System.Guid SeverGroupId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPoolMachineServeGroupId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(SeverGroupId));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Pool-machine query narrowed by both a server group and a manager type. Neither argument
        /// is nullable, so both reach the database as concrete values on every call.
        /// </summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByPoolMachineServeGroupIdManagerType(Machine.TBL_MachineDataTable dataTable, System.Guid SeverGroupId, int ManagerType) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPoolMachineServeGroupIdManagerType];
            // The group id goes in slot 0 and the manager type in slot 1. The values stay on the
            // shared command after the call returns, and the next method that selects this query
            // overwrites both.
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(SeverGroupId));
            // The int is boxed and stored as it is. Nothing here checks its range, so any int,
            // including a negative one, reaches the query.
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ManagerType));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Same two-argument binding as FillByPoolMachineServeGroupIdManagerType, returning a fresh
        /// table. The argument order, group then type, must match slots 0 and 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByPoolMachineServeGroupIdManagerType(System.Guid SeverGroupId, int ManagerType) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPoolMachineServeGroupIdManagerType];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(SeverGroupId));
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ManagerType));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Port-based query with one Guid parameter. As with the other Fill methods, the return
        /// value counts the rows this call added or refreshed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByPortId(Machine.TBL_MachineDataTable dataTable, System.Guid PortId) {
            // Because the command object is shared, this parameter value is left set on it after
            // the fill. Every method here assigns all of its parameters on each call, so a value
            // from an earlier call is never reused.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPortId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(PortId));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Returns the port query's rows in a new table. A port with no matching rows yields an
        /// empty table that still has its typed columns.
        /// </summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByPortId(System.Guid PortId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPortId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(PortId));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Loads the rows the primary-machine query returns for one machine id. Guid.Empty is
        /// accepted and sent unchanged, so it matches whatever rows the SQL finds for that value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByPrimaryMachineId(Machine.TBL_MachineDataTable dataTable, System.Guid MachineId) {
            // The MachineId argument is bound to slot 0 of the primary-machine query. Compare
            // FillBySecondaryMachineId, which binds an argument named TargetId in the same way.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPrimaryMachineId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(MachineId));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// New-table counterpart of FillByPrimaryMachineId, binding MachineId to the same slot.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByPrimaryMachineId(System.Guid MachineId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByPrimaryMachineId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(MachineId));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Running-machine query with no filter argument. With ClearBeforeFill false, each repeated
        /// call loads the same result set again. Rows matching an existing primary key are
        /// refreshed, and if the table has no primary key they are added as duplicates.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByRunningMachine(Machine.TBL_MachineDataTable dataTable) {
            // This query takes no parameters, so only the command selection and the optional clear
            // come before Fill.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByRunningMachine];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Parameterless running-machine query that returns a new table, so two calls give two
        /// independent snapshots of the same query.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByRunningMachine() {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByRunningMachine];
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Running-machine query narrowed by an optional group. Unlike the pool variant, the group
        /// is nullable, so a caller can pass null and the command receives a database null in slot
        /// 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByRunningMachineServeGroupId(Machine.TBL_MachineDataTable dataTable, global::System.Nullable<global::System.Guid> GroupId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByRunningMachineServeGroupId];
            // A null GroupId is sent as DBNull.Value, because ADO.NET does not accept a C# null as
            // a parameter value. How the query treats that database null depends on its SQL text,
            // not on this method.
            if ((GroupId.HasValue == true)) {
                // GroupId.Value is read only after HasValue has been checked. Reading Value on an
                // empty Nullable throws InvalidOperationException.
                this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(GroupId.Value));
            }
            else {
                // DBNull.Value is written explicitly so that the Guid from a previous call on this
                // shared parameter is replaced and not silently reused.
                this.Adapter.SelectCommand.Parameters[0].Value = global::System.DBNull.Value;
            }
            // The clear comes after the nullable branch, so the caller's table is still untouched
            // if anything before this point throws.
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Select counterpart of FillByRunningMachineServeGroupId. Its null handling must stay
        /// identical to that method's, so that both return the same rows for the same argument.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByRunningMachineServeGroupId(global::System.Nullable<global::System.Guid> GroupId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByRunningMachineServeGroupId];
            if ((GroupId.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(GroupId.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[0].Value = global::System.DBNull.Value;
            }
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Running-machine query with an optional group and a required manager type. For example, a
        /// call with null and 2 sends DBNull.Value in slot 0 and 2 in slot 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByRunningMachineServeGroupIdManagerType(Machine.TBL_MachineDataTable dataTable, global::System.Nullable<global::System.Guid> SeverGroupId, int ManagerType) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByRunningMachineServeGroupIdManagerType];
            // Only the server group id is nullable here. ManagerType is a plain int, so it is
            // always bound as a value, and 0 is sent as the number 0, not as null.
            if ((SeverGroupId.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(SeverGroupId.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[0].Value = global::System.DBNull.Value;
            }
            // The manager type is assigned after the nullable branch but before Fill. Both slots
            // must be set before the command executes.
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ManagerType));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// New-table form of FillByRunningMachineServeGroupIdManagerType, with the same slot order:
        /// the group or DBNull.Value first, then the manager type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByRunningMachineServeGroupIdManagerType(global::System.Nullable<global::System.Guid> SeverGroupId, int ManagerType) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByRunningMachineServeGroupIdManagerType];
            if ((SeverGroupId.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(SeverGroupId.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[0].Value = global::System.DBNull.Value;
            }
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ManagerType));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Scenario query with a required scenario id and point and an optional relation type. For
        /// example, ScenarioId g, ScenarioPoint 1 and RelationType null bind g, 1 and DBNull.Value
        /// to slots 0, 1 and 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByScenarioId(Machine.TBL_MachineDataTable dataTable, System.Guid ScenarioId, int ScenarioPoint, global::System.Nullable<int> RelationType) {
            // This is the scenario query with three positional parameters: slot 0 is the scenario
            // id, slot 1 the scenario point, and slot 2 the optional relation type.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioId));
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ScenarioPoint));
            // RelationType is optional. When it has no value the third parameter gets
            // DBNull.Value, and ScenarioId and ScenarioPoint are still always sent as concrete
            // values.
            if ((RelationType.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[2].Value = ((int)(RelationType.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Returns the scenario query's rows in a new table, binding the three slots exactly as
        /// FillByScenarioId does.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByScenarioId(System.Guid ScenarioId, int ScenarioPoint, global::System.Nullable<int> RelationType) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioId));
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ScenarioPoint));
            if ((RelationType.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[2].Value = ((int)(RelationType.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Scenario query with no point argument. A caller switching from FillByScenarioId drops
        /// ScenarioPoint, and the remaining arguments keep their order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByscenarioIdAll(Machine.TBL_MachineDataTable dataTable, System.Guid ScenarioId, global::System.Nullable<int> RelationType) {
            // This query is the same as the scenario query but without a ScenarioPoint, so the
            // relation type moves to slot 1. The method name spells "scenario" in lower case while
            // its GetData counterpart does not, and callers must use the names exactly as written.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioIdAll];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioId));
            if ((RelationType.HasValue == true)) {
                // The relation type goes into slot 1 here, while FillByScenarioId puts the same
                // value into slot 2. The two methods therefore cannot share binding code
                // unchanged.
                this.Adapter.SelectCommand.Parameters[1].Value = ((int)(RelationType.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// New-table counterpart of FillByscenarioIdAll. RelationType sits in slot 1 here, not in
        /// slot 2 as in GetDataByScenarioId.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByScenarioIdAll(System.Guid ScenarioId, global::System.Nullable<int> RelationType) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioIdAll];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioId));
            if ((RelationType.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[1].Value = ((int)(RelationType.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Master-machine scenario query with one required Guid. It has no optional argument, so
        /// every call binds exactly one value before Fill.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByScenarioIdForMasterMachine(Machine.TBL_MachineDataTable dataTable, System.Guid ScenarioId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioIdForMasterMachine];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioId));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Returns the master-machine scenario rows in a new table. An id with no matches gives an
        /// empty table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByScenarioIdForMasterMachine(System.Guid ScenarioId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioIdForMasterMachine];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioId));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Scenario-image query with an optional image id and a required point. For example, null
        /// and 3 bind DBNull.Value and 3, and an image id x with 3 binds x and 3.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByScenarioImageId(Machine.TBL_MachineDataTable dataTable, global::System.Nullable<global::System.Guid> ScenarioImageId, int ScenarioPoint) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioImageId];
            // A null ScenarioImageId becomes DBNull.Value in slot 0, while ScenarioPoint in slot 1
            // is always a concrete int.
            if ((ScenarioImageId.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioImageId.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[0].Value = global::System.DBNull.Value;
            }
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ScenarioPoint));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Select counterpart of FillByScenarioImageId, with the same nullable handling for slot 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByScenarioImageId(global::System.Nullable<global::System.Guid> ScenarioImageId, int ScenarioPoint) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioImageId];
            if ((ScenarioImageId.HasValue == true)) {
                this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioImageId.Value));
            }
            else {
                this.Adapter.SelectCommand.Parameters[0].Value = global::System.DBNull.Value;
            }
            this.Adapter.SelectCommand.Parameters[1].Value = ((int)(ScenarioPoint));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Replica-machine query by scenario image id and location. Here the image id is the
        /// required Guid, and the optional argument is the string Location, which is tested against
        /// null instead of with HasValue.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByScenarioImageIdForReplicaMachine(Machine.TBL_MachineDataTable dataTable, System.Guid ScenarioImageId, string Location) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioImageIdForReplicaMachine];
            // The image id is required, so Guid.Empty goes to the database as a value, never as
            // DBNull.Value.
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioImageId));
            // A null Location is sent as DBNull.Value. An empty string is not null, so it is sent
            // as a string value, and the two can select different rows.
            if ((Location == null)) {
                this.Adapter.SelectCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.SelectCommand.Parameters[1].Value = ((string)(Location));
            }
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// New-table counterpart of FillByScenarioImageIdForReplicaMachine. Its null check on
        /// Location must match that method's, so that both send the same value for the same
        /// argument.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByScenarioImageIdForReplicaMachine(System.Guid ScenarioImageId, string Location) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioImageIdForReplicaMachine];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioImageId));
            if ((Location == null)) {
                this.Adapter.SelectCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.SelectCommand.Parameters[1].Value = ((string)(Location));
            }
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Replica-machine query for one scenario image with no location argument. Compared with
        /// FillByScenarioImageIdForReplicaMachine, it binds one slot instead of two.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByScenarioImageIdForReplicaMachineAll(Machine.TBL_MachineDataTable dataTable, System.Guid ScenarioImageId) {
            // This is the replica query without a Location parameter, so only the scenario image
            // id is bound.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioImageIdForReplicaMachineAll];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioImageId));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Returns the replica rows for one image, across all locations, in a new table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByScenarioImageIdForReplicaMachineAll(System.Guid ScenarioImageId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByScenarioImageIdForReplicaMachineAll];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(ScenarioImageId));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Loads the rows of the secondary-machine query for one target id into the caller's table.
        /// It keeps the same order as every other Fill method: choose the command, bind, clear if
        /// asked, then fill.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillBySecondaryMachineId(Machine.TBL_MachineDataTable dataTable, System.Guid TargetId) {
            // The TargetId argument fills slot 0 of the secondary-machine query. The naming
            // differs from the primary-machine query, but the binding is the same.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataBySecondaryMachineId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(TargetId));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// New-table counterpart of FillBySecondaryMachineId.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataBySecondaryMachineId(System.Guid TargetId) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataBySecondaryMachineId];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(TargetId));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }

        /// <summary>
        /// Server-group query whose single Guid argument is named Identifier. With ClearBeforeFill
        /// false, calling it for two groups in turn gathers both results in one table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int FillByServerGroupIncludeLower(Machine.TBL_MachineDataTable dataTable, System.Guid Identifier) {
            // The single Identifier parameter selects the server group. Which groups count as
            // lower, and how they are included, is decided by the SQL of this command, not here.
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByServerGroupIncludeLower];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(Identifier));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int c = this.Adapter.Fill(dataTable);
            return c;
        }

        /// <summary>
        /// Returns the server-group query's rows for one Identifier in a new table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual Machine.TBL_MachineDataTable GetDataByServerGroupIncludeLower(System.Guid Identifier) {
            this.Adapter.SelectCommand = CommandCollection[QueryIndex_GetDataByServerGroupIncludeLower];
            // The parameter is set after the command is chosen, because the index refers to the
            // newly selected command's own parameter collection.
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(Identifier));
            Machine.TBL_MachineDataTable c = new Machine.TBL_MachineDataTable();
            this.Adapter.Fill(c);
            return c;
        }
    }
}
#pragma warning restore 1591
