/*
 * Reads and writes rows of the TBL_PlacementRestriction SQL Server table in two ways: through a
 * SqlDataAdapter with concurrency-checked insert, update and delete commands, and through a fixed
 * array of thirteen commands addressed by the QueryIndex constants. The connection, the adapter
 * and the command array are each created on first access, and all of them share one SqlConnection,
 * which the Connection setter re-points on every command. Typed-table methods (Fill*, GetData*,
 * Update) run through the adapter. Scalar-parameter methods set values on the shared command
 * objects and run them through RunNonQuery or ExecuteScalar, which open the connection only when
 * it is closed. The model-facing members at the end turn PlacementRestriction, ServerGroup,
 * ServerDefinition and RestrictionGroup models into those calls or into Utility readers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.ConfigurationManagement.Adapter.PlacementRestrictionTableAdapters
{
    /// <summary>
    /// Table adapter for one table, built on ElementTableAdapterBase. Its inherited members
    /// m_Session, m_TableName, SetSessionToCommand, DisposeTableAdapter, Session and
    /// ExtendedParameterDao are used by the session constructor, Dispose and the model readers.
    /// </summary>
    [DesignerCategory("code")]
    [Designer("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [HelpKeyword("vs.data.TableAdapter")]
    [ToolboxItem(true)]
    [DataObject(true)]
	internal class TBL_PlacementRestrictionTableAdapter : ElementTableAdapterBase<Model.PlacementRestriction>, IElementTableAdapter<Model.PlacementRestriction>, ITableAdapter<Model.PlacementRestriction>
	{
        /// <summary>
        /// Each QueryIndex value is a slot in _commandCollection. InitCommandCollection fills slots
        /// 0 to 12 and the public methods read them by the same constant, so adding a query means
        /// changing the array length of 13 and the new constant together.
        /// </summary>
        private const int QueryIndex_GetData = 0;
        private const int QueryIndex_DeleteByGroupIdAndDefinitionId = 1;
        private const int QueryIndex_DeleteById = 2;
        private const int QueryIndex_DeleteByRestrictionGroupId = 3;
        private const int QueryIndex_DeleteByServerDefinitionId = 4;
        private const int QueryIndex_DeleteByServerGroupId = 5;
        private const int QueryIndex_DeleteByServerGroupIdAndRestrictionGroupId = 6;
        private const int QueryIndex_GetDataByGroupId = 7;
        private const int QueryIndex_GetDataById = 8;
        private const int QueryIndex_GetDataByRestrictionGroupId = 9;
        private const int QueryIndex_GetDataByServerDefinitionId = 10;
        private const int QueryIndex_InsertAndGetId = 11;
        private const int QueryIndex_UpdateById = 12;

        /// <summary>
        /// Created by InitAdapter on first access. It holds the table mapping and the Insert,
        /// Update and Delete commands. SelectCommand is never set at creation; each Fill or GetData
        /// method points it at one entry of the command array just before running.
        /// </summary>
        private SqlDataAdapter _adapter;
        /// <summary>
        /// One connection shared by every command this instance builds. When nothing has been
        /// assigned, it is created from Properties.Settings on first read.
        /// </summary>
        private SqlConnection _connection;
        /// <summary>
        /// Indexed by the QueryIndex constants. The SqlCommand objects and their parameters are
        /// reused across calls, so each method sets every parameter value it relies on before
        /// executing.
        /// </summary>
        private SqlCommand[] _commandCollection;
        /// <summary>
        /// Read only by FillTable. The GetData methods always fill a brand-new table, so they
        /// ignore it.
        /// </summary>
        private bool _clearBeforeFill;
        /// <summary>
        /// Set after the first Dispose so that later calls skip the teardown.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Only the ClearBeforeFill flag is set here. The connection, adapter and commands wait for
        /// their lazy getters.
        /// </summary>
        public TBL_PlacementRestrictionTableAdapter()
        {
            this.ClearBeforeFill = true;
        }

        /// <summary>
        /// Lazily builds the adapter. InitAdapter calls CreateCommand, which reads Connection, so
        /// the first access also creates the connection when none was assigned.
        /// </summary>
        private SqlDataAdapter Adapter
        {
            get
            {
                if (this._adapter == null)
                {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }

        /// <summary>
        /// Getter creates the connection from settings on first use. The setter moves every
        /// existing command onto the new connection.
        /// </summary>
        internal SqlConnection Connection
        {
            get
            {
                if (this._connection == null)
                {
                    this.InitConnection();
                }
                return this._connection;
            }
            set
            {
                // The field is stored first because reading Adapter and CommandCollection below
                // may run their lazy initializers for the first time. Those initializers call
                // CreateCommand, which reads Connection, and they then pick up this new value
                // rather than building a default connection.
                this._connection = value;
                // The adapter's SelectCommand is not re-pointed here; it is always one of the
                // CommandCollection entries, which the loop below updates.
                if (this.Adapter.InsertCommand != null)
                {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if (this.Adapter.DeleteCommand != null)
                {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if (this.Adapter.UpdateCommand != null)
                {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                // Covers the adapter's select queries and every scalar command, so a connection or
                // session change reaches all thirteen slots.
                foreach (SqlCommand command in this.CommandCollection)
                {
                    if (command != null)
                    {
                        command.Connection = value;
                    }
                }
            }
        }

        /// <summary>
        /// Lazily builds the thirteen commands on first access. Each command is bound to the
        /// Connection current at that moment.
        /// </summary>
        protected SqlCommand[] CommandCollection
        {
            get
            {
                if (this._commandCollection == null)
                {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }

        /// <summary>
        /// When true, Fill methods empty the passed table before loading. When false, rows
        /// accumulate, and the adapter refreshes rows that match on primary key.
        /// </summary>
        public bool ClearBeforeFill
        {
            get { return this._clearBeforeFill; }
            set { this._clearBeforeFill = value; }
        }

        /// <summary>
        /// Builds an input parameter with precision and scale 0 and no value. Callers or the
        /// adapter assign the value later, and sourceColumn and version tell the adapter which
        /// DataRow value to copy during Update.
        /// </summary>
        private static SqlParameter CreateParameter(string name, SqlDbType type, int size, string sourceColumn, DataRowVersion version, bool sourceColumnNullMapping)
        {
            return new SqlParameter(name, type, size, ParameterDirection.Input, (byte)0, (byte)0, sourceColumn, version, sourceColumnNullMapping, null, "", "", "");
        }

        /// <summary>
        /// Binds to the Connection property rather than the field, so the first command created
        /// also forces the default connection into existence.
        /// </summary>
        private SqlCommand CreateCommand(string commandText)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = this.Connection;
            command.CommandText = commandText;
            command.CommandType = CommandType.Text;
            return command;
        }

        /// <summary>
        /// Adds nine parameters at fixed positions 0 to 8, Identifier first. Insert and the full
        /// Update write them by index, so the order here must match SetRowValues(parameters, 1,
        /// ...).
        /// </summary>
        private static void AddRowParameters(SqlParameterCollection parameters)
        {
            parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 0, "Identifier", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@GroupId", SqlDbType.UniqueIdentifier, 0, "GroupId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@SourceId", SqlDbType.UniqueIdentifier, 0, "SourceId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@TargetId", SqlDbType.UniqueIdentifier, 0, "TargetId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Type", SqlDbType.Int, 0, "Type", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Flag", SqlDbType.Int, 0, "Flag", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Priority", SqlDbType.Int, 0, "Priority", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@ThreadId", SqlDbType.NVarChar, 0, "ThreadId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@LastUpdateDate", SqlDbType.DateTime, 0, "LastUpdateDate", DataRowVersion.Current, false));
        }

        private static void AddOriginalParameters(SqlParameterCollection parameters)
        {
            parameters.Add(CreateParameter("@Original_Identifier", SqlDbType.UniqueIdentifier, 0, "Identifier", DataRowVersion.Original, false));
            AddOriginalNullableParameter(parameters, "GroupId", SqlDbType.UniqueIdentifier);
            AddOriginalNullableParameter(parameters, "SourceId", SqlDbType.UniqueIdentifier);
            AddOriginalNullableParameter(parameters, "TargetId", SqlDbType.UniqueIdentifier);
            AddOriginalNullableParameter(parameters, "Type", SqlDbType.Int);
            AddOriginalNullableParameter(parameters, "Flag", SqlDbType.Int);
            AddOriginalNullableParameter(parameters, "Priority", SqlDbType.Int);
            AddOriginalNullableParameter(parameters, "LastUpdateDate", SqlDbType.DateTime);
        }

        /// <summary>
        /// Adds two adjacent parameters per column: the null indicator, then the original value.
        /// SetOriginalValue depends on this order, writing the indicator at index i and the value
        /// at i + 1.
        /// </summary>
        private static void AddOriginalNullableParameter(SqlParameterCollection parameters, string column, SqlDbType type)
        {
            // Typed Int with sourceColumnNullMapping true, so during adapter updates it carries a
            // null flag for the original column value rather than the value itself.
            parameters.Add(CreateParameter("@IsNull_" + column, SqlDbType.Int, 0, column, DataRowVersion.Original, true));
            parameters.Add(CreateParameter("@Original_" + column, type, 0, column, DataRowVersion.Original, false));
        }

        /// <summary>
        /// Adds eight value parameters at positions 0 to 7 without Identifier, for the two
        /// statements that either let the database pick the identifier or take it as a trailing
        /// parameter. Sizes are explicit here, while AddRowParameters passes 0.
        /// </summary>
        private static void AddValueParameters(SqlParameterCollection parameters)
        {
            parameters.Add(CreateParameter("@GroupId", SqlDbType.UniqueIdentifier, 16, "GroupId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@SourceId", SqlDbType.UniqueIdentifier, 16, "SourceId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@TargetId", SqlDbType.UniqueIdentifier, 16, "TargetId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Type", SqlDbType.Int, 4, "Type", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Flag", SqlDbType.Int, 4, "Flag", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Priority", SqlDbType.Int, 4, "Priority", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@ThreadId", SqlDbType.NVarChar, int.MaxValue, "ThreadId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@LastUpdateDate", SqlDbType.DateTime, 8, "LastUpdateDate", DataRowVersion.Current, false));
        }

        /// <summary>
        /// Builds the adapter used by the typed-table methods. The DELETE and UPDATE statements
        /// compare every original column value, and the INSERT and UPDATE statements re-select the
        /// row so the adapter can copy database values back into the DataRow.
        /// </summary>
        private void InitAdapter()
        {
            this._adapter = new SqlDataAdapter();

            // "Table" is the name SqlDataAdapter gives the first result set. Mapping it to
            // "TBL_PlacementRestriction" lets Fill and Update(dataSet, "TBL_PlacementRestriction")
            // find the typed table, and the session constructor reads this name into m_TableName.
            DataTableMapping mapping = new DataTableMapping();
            mapping.SourceTable = "Table";
            mapping.DataSetTable = "TBL_PlacementRestriction";
            // Columns map by name to identical names, so the differing column order of the select
            // queries does not affect how Fill places values.
            foreach (string column in new string[] { "Identifier", "GroupId", "SourceId", "TargetId", "Type", "Flag", "Priority", "ThreadId", "LastUpdateDate" })
            {
                mapping.ColumnMappings.Add(column, column);
            }
            this._adapter.TableMappings.Add(mapping);

            // Optimistic concurrency: a row is deleted only when its Identifier and every listed
            // original column still match. The (@IsNull_X = 1 AND [X] IS NULL) branch is needed
            // because [X] = NULL is never true in SQL. A result of 0 rows affected means the row
            // was changed or removed in the meantime.
            this._adapter.DeleteCommand = this.CreateCommand(
                "DELETE FROM [TBL_PlacementRestriction] WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_GroupId = 1 AND [GroupId] IS NULL) OR ([GroupId] = @Original_GroupId)) AND ((@IsNull_SourceId = 1 AND [SourceId] IS NULL) OR ([SourceId] = @Original_SourceId)) AND ((@IsNull_TargetId = 1 AND [TargetId] IS NULL) OR ([TargetId] = @Original_TargetId)) AND ((@IsNull_Type = 1 AND [Type] IS NULL) OR ([Type] = @Original_Type)) AND ((@IsNull_Flag = 1 AND [Flag] IS NULL) OR ([Flag] = @Original_Flag)) AND ((@IsNull_Priority = 1 AND [Priority] IS NULL) OR ([Priority] = @Original_Priority)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)))");
            AddOriginalParameters(this._adapter.DeleteCommand.Parameters);

            // The trailing SELECT returns the stored row. During Adapter.Update it refreshes the
            // inserted DataRow; through the direct Insert method, ExecuteNonQuery discards it.
            this._adapter.InsertCommand = this.CreateCommand(
                "INSERT INTO [TBL_PlacementRestriction] ([Identifier], [GroupId], [SourceId], [TargetId], [Type], [Flag], [Priority], [ThreadId], [LastUpdateDate]) VALUES (@Identifier, @GroupId, @SourceId, @TargetId, @Type, @Flag, @Priority, @ThreadId, @LastUpdateDate);\r\nSELECT Identifier, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate FROM TBL_PlacementRestriction WHERE (Identifier = @Identifier)");
            AddRowParameters(this._adapter.InsertCommand.Parameters);

            // Sets all nine columns, including Identifier, but only when the original values still
            // match, then re-selects by the new @Identifier so the adapter can refresh the
            // DataRow.
            this._adapter.UpdateCommand = this.CreateCommand(
                "UPDATE [TBL_PlacementRestriction] SET [Identifier] = @Identifier, [GroupId] = @GroupId, [SourceId] = @SourceId, [TargetId] = @TargetId, [Type] = @Type, [Flag] = @Flag, [Priority] = @Priority, [ThreadId] = @ThreadId, [LastUpdateDate] = @LastUpdateDate WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_GroupId = 1 AND [GroupId] IS NULL) OR ([GroupId] = @Original_GroupId)) AND ((@IsNull_SourceId = 1 AND [SourceId] IS NULL) OR ([SourceId] = @Original_SourceId)) AND ((@IsNull_TargetId = 1 AND [TargetId] IS NULL) OR ([TargetId] = @Original_TargetId)) AND ((@IsNull_Type = 1 AND [Type] IS NULL) OR ([Type] = @Original_Type)) AND ((@IsNull_Flag = 1 AND [Flag] IS NULL) OR ([Flag] = @Original_Flag)) AND ((@IsNull_Priority = 1 AND [Priority] IS NULL) OR ([Priority] = @Original_Priority)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)));\r\nSELECT Identifier, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate FROM TBL_PlacementRestriction WHERE (Identifier = @Identifier)");
            // Row parameters must come before the original ones. That yields indices 0–8 for new
            // values and 9–23 for the concurrency check, and the full Update overload writes by
            // exactly these indices.
            AddRowParameters(this._adapter.UpdateCommand.Parameters);
            AddOriginalParameters(this._adapter.UpdateCommand.Parameters);
        }

        /// <summary>
        /// Only assigns the connection string from settings. Opening happens per call in
        /// RunNonQuery, InsertAndGetId or the adapter.
        /// </summary>
        private void InitConnection()
        {
            this._connection = new SqlConnection();
            this._connection.ConnectionString = Properties.Settings.Default.pvminfConnectionString;
        }

        /// <summary>
        /// Fills every slot 0 to 12. Commands are parameterized by position, and each public method
        /// sets parameter indices matching the Add order below.
        /// </summary>
        private void InitCommandCollection()
        {
            this._commandCollection = new SqlCommand[13];
            SqlCommand command;

            // Unfiltered select with no parameters, shared by Fill, GetData and Enumerate.
            this._commandCollection[QueryIndex_GetData] = this.CreateCommand("SELECT * FROM TBL_PlacementRestriction");

            // AND binds tighter than OR, so this removes rows in @GroupId whose TargetId or
            // SourceId equals @DefinitionId. For example, group G and definition D delete both
            // G/D→x and G/x→D rows.
            command = this._commandCollection[QueryIndex_DeleteByGroupIdAndDefinitionId] = this.CreateCommand(
                "DELETE FROM TBL_PlacementRestriction\r\nWHERE  (GroupId = @GroupId) AND (TargetId = @DefinitionId)\r\nOR         \r\n(SourceId = @DefinitionId) AND (GroupId = @GroupId)\r\n                      ");
            command.Parameters.Add(CreateParameter("@GroupId", SqlDbType.UniqueIdentifier, 16, "GroupId", DataRowVersion.Original, false));
            command.Parameters.Add(CreateParameter("@DefinitionId", SqlDbType.UniqueIdentifier, 16, "TargetId", DataRowVersion.Original, false));

            // Deletes at most the row with this Identifier. The method returns the affected count,
            // so 0 means no such row.
            command = this._commandCollection[QueryIndex_DeleteById] = this.CreateCommand(
                "DELETE FROM TBL_PlacementRestriction\r\nWHERE           (Identifier = @Identifier)");
            command.Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Original, false));

            // Removes every row that references @RgId at either end, as source or as target,
            // across all groups.
            command = this._commandCollection[QueryIndex_DeleteByRestrictionGroupId] = this.CreateCommand(
                "DELETE FROM TBL_PlacementRestriction\r\nWHERE           (SourceId = @RgId) OR\r\n                      (TargetId = @RgId)");
            command.Parameters.Add(CreateParameter("@RgId", SqlDbType.UniqueIdentifier, 16, "SourceId", DataRowVersion.Original, false));

            // Same either-end shape as the restriction-group delete, keyed on @ServerDefinitionId.
            command = this._commandCollection[QueryIndex_DeleteByServerDefinitionId] = this.CreateCommand(
                "DELETE FROM TBL_PlacementRestriction\r\nWHERE           (SourceId = @ServerDefinitionId) OR\r\n                      (TargetId = @ServerDefinitionId)");
            command.Parameters.Add(CreateParameter("@ServerDefinitionId", SqlDbType.UniqueIdentifier, 16, "SourceId", DataRowVersion.Original, false));

            // Removes every restriction belonging to @ServerGroupId.
            command = this._commandCollection[QueryIndex_DeleteByServerGroupId] = this.CreateCommand(
                "DELETE FROM TBL_PlacementRestriction\r\nWHERE           (GroupId = @ServerGroupId)");
            command.Parameters.Add(CreateParameter("@ServerGroupId", SqlDbType.UniqueIdentifier, 16, "GroupId", DataRowVersion.Original, false));

            // Equivalent to GroupId = @GroupId AND (SourceId = @RgId OR TargetId = @RgId), so it
            // only touches that one group's rows referencing the restriction group.
            command = this._commandCollection[QueryIndex_DeleteByServerGroupIdAndRestrictionGroupId] = this.CreateCommand(
                "DELETE FROM TBL_PlacementRestriction\r\nWHERE           (GroupId = @GroupId) AND (SourceId = @RgId) OR\r\n                      (GroupId = @GroupId) AND (TargetId = @RgId)");
            command.Parameters.Add(CreateParameter("@GroupId", SqlDbType.UniqueIdentifier, 16, "GroupId", DataRowVersion.Original, false));
            command.Parameters.Add(CreateParameter("@RgId", SqlDbType.UniqueIdentifier, 16, "SourceId", DataRowVersion.Original, false));

            // The INNER JOIN keeps only rows whose GroupId matches a TBL_ServerGroup Identifier. A
            // restriction whose group row is gone is not returned even when GroupId equals
            // @GroupId.
            command = this._commandCollection[QueryIndex_GetDataByGroupId] = this.CreateCommand(
                "SELECT TBL_PlacementRestriction.Flag, TBL_PlacementRestriction.GroupId, TBL_PlacementRestriction.Identifier, TBL_PlacementRestriction.LastUpdateDate, TBL_PlacementRestriction.Priority, TBL_PlacementRestriction.SourceId, TBL_PlacementRestriction.TargetId, TBL_PlacementRestriction.ThreadId, TBL_PlacementRestriction.Type FROM TBL_PlacementRestriction INNER JOIN TBL_ServerGroup ON TBL_PlacementRestriction.GroupId = TBL_ServerGroup.Identifier WHERE (TBL_PlacementRestriction.GroupId = @GroupId)");
            command.Parameters.Add(CreateParameter("@GroupId", SqlDbType.UniqueIdentifier, 16, "GroupId", DataRowVersion.Current, false));

            // Select by Identifier with an explicit column list. It backs FillById, GetDataById
            // and Read.
            command = this._commandCollection[QueryIndex_GetDataById] = this.CreateCommand(
                "SELECT Flag, GroupId, Identifier, LastUpdateDate, Priority, SourceId, TargetId, ThreadId, Type FROM TBL_PlacementRestriction WHERE (Identifier = @Identifier)");
            command.Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Current, false));

            // Returns rows referencing @RgId as source or target.
            command = this._commandCollection[QueryIndex_GetDataByRestrictionGroupId] = this.CreateCommand(
                "SELECT          Identifier, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, \r\n                      LastUpdateDate\r\nFROM            TBL_PlacementRestriction\r\nWHERE           (SourceId = @RgId) OR\r\n                      (TargetId = @RgId)");
            command.Parameters.Add(CreateParameter("@RgId", SqlDbType.UniqueIdentifier, 16, "SourceId", DataRowVersion.Current, false));

            // DISTINCT collapses identical rows. Its column order differs from the other selects,
            // which is harmless because the table mapping and ModelReader go by column name or by
            // the reader used.
            command = this._commandCollection[QueryIndex_GetDataByServerDefinitionId] = this.CreateCommand(
                "SELECT DISTINCT \r\n                      Identifier, GroupId, SourceId, TargetId, Type, Flag, ThreadId, LastUpdateDate, \r\n                      Priority\r\nFROM            TBL_PlacementRestriction\r\nWHERE           (SourceId = @ServerDefinitionId) OR\r\n                      (TargetId = @ServerDefinitionId)");
            command.Parameters.Add(CreateParameter("@ServerDefinitionId", SqlDbType.UniqueIdentifier, 16, "SourceId", DataRowVersion.Current, false));

            // Identifier is left out of the column list, and OUTPUT Inserted.[Identifier] returns
            // whatever value the database stored for it. ExecuteScalar in InsertAndGetId reads
            // that single value.
            command = this._commandCollection[QueryIndex_InsertAndGetId] = this.CreateCommand(
                "INSERT INTO [TBL_PlacementRestriction] ([GroupId], [SourceId], [TargetId], [Type], [Flag], [Priority], [ThreadId], [LastUpdateDate]) \r\nOUTPUT Inserted.[Identifier] \r\nVALUES (@GroupId, @SourceId, @TargetId, @Type, @Flag, @Priority, @ThreadId, @LastUpdateDate)\r\n");
            AddValueParameters(command.Parameters);

            // Updates by Identifier alone, with no original-value check, so it overwrites whatever
            // the row currently holds.
            command = this._commandCollection[QueryIndex_UpdateById] = this.CreateCommand(
                "UPDATE         TBL_PlacementRestriction\r\nSET                GroupId = @GroupId, SourceId = @SourceId, TargetId = @TargetId, \r\n                      Type = @Type, Flag = @Flag, Priority = @Priority, ThreadId = @ThreadId, \r\n                      LastUpdateDate = @LastUpdateDate\r\nWHERE           (Identifier = @Identifier)");
            AddValueParameters(command.Parameters);
            // Appended after the eight value parameters, which puts @Identifier at index 8 as
            // UpdateById expects.
            command.Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Original, false));
        }

        /// <summary>
        /// Maps a null nullable struct to DBNull.Value, because a parameter whose Value is plain
        /// null is not sent as SQL NULL.
        /// </summary>
        private static object ToDbValue<T>(T? value) where T : struct
        {
            return value.HasValue ? (object)value.Value : DBNull.Value;
        }

        /// <summary>
        /// Same mapping for strings. An empty string stays a value and is not turned into NULL.
        /// </summary>
        private static object ToDbValue(string value)
        {
            return value == null ? (object)DBNull.Value : value;
        }

        private static void SetOriginalValue<T>(SqlParameterCollection parameters, int isNullIndex, T? value) where T : struct
        {
            parameters[isNullIndex].Value = value.HasValue ? 0 : 1;
            parameters[isNullIndex + 1].Value = ToDbValue(value);
        }

        private static void SetRowValues(SqlParameterCollection parameters, int start, Guid? groupId, Guid? sourceId, Guid? targetId, int? type, int? flag, int? priority, string threadId, DateTime? lastUpdateDate)
        {
            parameters[start].Value = ToDbValue(groupId);
            parameters[start + 1].Value = ToDbValue(sourceId);
            parameters[start + 2].Value = ToDbValue(targetId);
            parameters[start + 3].Value = ToDbValue(type);
            parameters[start + 4].Value = ToDbValue(flag);
            parameters[start + 5].Value = ToDbValue(priority);
            parameters[start + 6].Value = ToDbValue(threadId);
            parameters[start + 7].Value = ToDbValue(lastUpdateDate);
        }

        /// <summary>
        /// Runs a statement and returns its affected-row count from ExecuteNonQuery. The connection
        /// is opened only when closed, and closed again only if this call opened it.
        /// </summary>
        private static int RunNonQuery(SqlCommand command)
        {
            // Remembers the incoming state so that a connection the caller already opened, for
            // example inside a session, is left open afterwards.
            ConnectionState previousState = command.Connection.State;
            if ((command.Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                command.Connection.Open();
            }
            try
            {
                return command.ExecuteNonQuery();
            }
            finally
            {
                // Runs in finally, so a failing statement still closes a connection this method
                // opened before the exception propagates.
                if (previousState == ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Shared by every Fill method after SelectCommand has been set. It returns the count of
        /// rows added or refreshed by SqlDataAdapter.Fill.
        /// </summary>
        private int FillTable(DataTable dataTable)
        {
            if (this.ClearBeforeFill)
            {
                dataTable.Clear();
            }
            return this.Adapter.Fill(dataTable);
        }

        /// <summary>
        /// Fills a new empty typed table with whatever SelectCommand currently points to, so
        /// ClearBeforeFill plays no part.
        /// </summary>
        private PlacementRestriction.TBL_PlacementRestrictionDataTable SelectTable()
        {
            PlacementRestriction.TBL_PlacementRestrictionDataTable dataTable = new PlacementRestriction.TBL_PlacementRestrictionDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        /// <summary>
        /// Loads every row into the caller's table, clearing it first when ClearBeforeFill is true.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, true)]
        public virtual int Fill(PlacementRestriction.TBL_PlacementRestrictionDataTable dataTable)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetData];
            return this.FillTable(dataTable);
        }

        /// <summary>
        /// Returns a new table holding every row of TBL_PlacementRestriction.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual PlacementRestriction.TBL_PlacementRestrictionDataTable GetData()
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetData];
            return this.SelectTable();
        }

        /// <summary>
        /// A null GroupId becomes DBNull. Since GroupId = NULL is never true in SQL, that case
        /// fills no rows.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByGroupId(PlacementRestriction.TBL_PlacementRestrictionDataTable dataTable, Guid? GroupId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataByGroupId];
            this.Adapter.SelectCommand.Parameters[0].Value = ToDbValue(GroupId);
            return this.FillTable(dataTable);
        }

        /// <summary>
        /// Same query as FillByGroupId but returns a fresh table. Only restrictions whose group
        /// exists in TBL_ServerGroup appear.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PlacementRestriction.TBL_PlacementRestrictionDataTable GetDataByGroupId(Guid? GroupId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataByGroupId];
            this.Adapter.SelectCommand.Parameters[0].Value = ToDbValue(GroupId);
            return this.SelectTable();
        }

        /// <summary>
        /// Identifier is non-nullable here, so the parameter is always a real value and at most one
        /// row loads.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillById(PlacementRestriction.TBL_PlacementRestrictionDataTable dataTable, Guid Identifier)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataById];
            this.Adapter.SelectCommand.Parameters[0].Value = Identifier;
            return this.FillTable(dataTable);
        }

        /// <summary>
        /// Returns a new table holding zero or one row for the given Identifier.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PlacementRestriction.TBL_PlacementRestrictionDataTable GetDataById(Guid Identifier)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataById];
            this.Adapter.SelectCommand.Parameters[0].Value = Identifier;
            return this.SelectTable();
        }

        /// <summary>
        /// Loads rows where RgId is the source or the target. A null RgId matches nothing.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByRestrictionGroupId(PlacementRestriction.TBL_PlacementRestrictionDataTable dataTable, Guid? RgId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataByRestrictionGroupId];
            this.Adapter.SelectCommand.Parameters[0].Value = ToDbValue(RgId);
            return this.FillTable(dataTable);
        }

        /// <summary>
        /// Fresh-table form of FillByRestrictionGroupId.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PlacementRestriction.TBL_PlacementRestrictionDataTable GetDataByRestrictionGroupId(Guid? RgId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataByRestrictionGroupId];
            this.Adapter.SelectCommand.Parameters[0].Value = ToDbValue(RgId);
            return this.SelectTable();
        }

        /// <summary>
        /// Loads the distinct rows that reference ServerDefinitionId at either end.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByServerDefinitionId(PlacementRestriction.TBL_PlacementRestrictionDataTable dataTable, Guid? ServerDefinitionId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataByServerDefinitionId];
            this.Adapter.SelectCommand.Parameters[0].Value = ToDbValue(ServerDefinitionId);
            return this.FillTable(dataTable);
        }

        /// <summary>
        /// Fresh-table form of FillByServerDefinitionId.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PlacementRestriction.TBL_PlacementRestrictionDataTable GetDataByServerDefinitionId(Guid? ServerDefinitionId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[QueryIndex_GetDataByServerDefinitionId];
            this.Adapter.SelectCommand.Parameters[0].Value = ToDbValue(ServerDefinitionId);
            return this.SelectTable();
        }

        /// <summary>
        /// SqlDataAdapter.Update runs InsertCommand, UpdateCommand or DeleteCommand per row
        /// according to its RowState and returns the number of rows processed.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(PlacementRestriction.TBL_PlacementRestrictionDataTable dataTable)
        {
            return this.Adapter.Update(dataTable);
        }

        /// <summary>
        /// Resolves the typed table through the "TBL_PlacementRestriction" mapping set up in
        /// InitAdapter.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(PlacementRestriction dataSet)
        {
            return this.Adapter.Update(dataSet, "TBL_PlacementRestriction");
        }

        /// <summary>
        /// Wraps the single row in an array so the array overload of SqlDataAdapter.Update handles
        /// it.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(DataRow dataRow)
        {
            return this.Adapter.Update(new DataRow[] { dataRow });
        }

        /// <summary>
        /// Sends only the given rows, each through the command matching its RowState.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(DataRow[] dataRows)
        {
            return this.Adapter.Update(dataRows);
        }

        /// <summary>
        /// Direct delete with concurrency check. Index 0 takes the identifier, and each
        /// SetOriginalValue fills the (IsNull, Original) pair at 1–2, 3–4, 5–6, 7–8, 9–10, 11–12
        /// and 13–14, matching AddOriginalParameters. The caller must pass the values last read, or
        /// 0 rows are deleted.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public virtual int Delete(Guid Original_Identifier, Guid? Original_GroupId, Guid? Original_SourceId, Guid? Original_TargetId, int? Original_Type, int? Original_Flag, int? Original_Priority, DateTime? Original_LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.DeleteCommand.Parameters;
            parameters[0].Value = Original_Identifier;
            SetOriginalValue(parameters, 1, Original_GroupId);
            SetOriginalValue(parameters, 3, Original_SourceId);
            SetOriginalValue(parameters, 5, Original_TargetId);
            SetOriginalValue(parameters, 7, Original_Type);
            SetOriginalValue(parameters, 9, Original_Flag);
            SetOriginalValue(parameters, 11, Original_Priority);
            SetOriginalValue(parameters, 13, Original_LastUpdateDate);
            // Returns the affected count: 1 when the row still matched, 0 otherwise.
            return RunNonQuery(this.Adapter.DeleteCommand);
        }

        /// <summary>
        /// Unlike InsertAndGetId, the caller supplies Identifier. Index 0 takes it and SetRowValues
        /// fills 1 to 8, and the returned count comes from the INSERT since the trailing SELECT's
        /// rows are not counted.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public virtual int Insert(Guid Identifier, Guid? GroupId, Guid? SourceId, Guid? TargetId, int? Type, int? Flag, int? Priority, string ThreadId, DateTime? LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.InsertCommand.Parameters;
            parameters[0].Value = Identifier;
            SetRowValues(parameters, 1, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate);
            return RunNonQuery(this.Adapter.InsertCommand);
        }

        /// <summary>
        /// Index 0 takes the new Identifier, 1–8 the new values, and 9 the original Identifier,
        /// then the pairs at 10–11 through 22–23, which is the layout produced by AddRowParameters
        /// followed by AddOriginalParameters.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Guid Identifier, Guid? GroupId, Guid? SourceId, Guid? TargetId, int? Type, int? Flag, int? Priority, string ThreadId, DateTime? LastUpdateDate, Guid Original_Identifier, Guid? Original_GroupId, Guid? Original_SourceId, Guid? Original_TargetId, int? Original_Type, int? Original_Flag, int? Original_Priority, DateTime? Original_LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.UpdateCommand.Parameters;
            parameters[0].Value = Identifier;
            SetRowValues(parameters, 1, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate);
            parameters[9].Value = Original_Identifier;
            SetOriginalValue(parameters, 10, Original_GroupId);
            SetOriginalValue(parameters, 12, Original_SourceId);
            SetOriginalValue(parameters, 14, Original_TargetId);
            SetOriginalValue(parameters, 16, Original_Type);
            SetOriginalValue(parameters, 18, Original_Flag);
            SetOriginalValue(parameters, 20, Original_Priority);
            SetOriginalValue(parameters, 22, Original_LastUpdateDate);
            return RunNonQuery(this.Adapter.UpdateCommand);
        }

        /// <summary>
        /// Convenience overload that keeps the key unchanged by passing Original_Identifier as both
        /// the new and the original Identifier.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Guid? GroupId, Guid? SourceId, Guid? TargetId, int? Type, int? Flag, int? Priority, string ThreadId, DateTime? LastUpdateDate, Guid Original_Identifier, Guid? Original_GroupId, Guid? Original_SourceId, Guid? Original_TargetId, int? Original_Type, int? Original_Flag, int? Original_Priority, DateTime? Original_LastUpdateDate)
        {
            return this.Update(Original_Identifier, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate,
                Original_Identifier, Original_GroupId, Original_SourceId, Original_TargetId, Original_Type, Original_Flag, Original_Priority, Original_LastUpdateDate);
        }

        /// <summary>
        /// Null for either argument becomes DBNull, and that equality can never match, so nothing
        /// is deleted in that case.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteByGroupIdAndDefinitionId(Guid? GroupId, Guid? DefinitionId)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_DeleteByGroupIdAndDefinitionId];
            command.Parameters[0].Value = ToDbValue(GroupId);
            command.Parameters[1].Value = ToDbValue(DefinitionId);
            return RunNonQuery(command);
        }

        /// <summary>
        /// Returns 1 when the row existed and 0 otherwise.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteById(Guid Identifier)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_DeleteById];
            command.Parameters[0].Value = Identifier;
            return RunNonQuery(command);
        }

        /// <summary>
        /// Returns how many rows named RgId as source or target in any group.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteByRestrictionGroupId(Guid? RgId)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_DeleteByRestrictionGroupId];
            command.Parameters[0].Value = ToDbValue(RgId);
            return RunNonQuery(command);
        }

        /// <summary>
        /// Returns how many rows referenced the server definition at either end.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteByServerDefinitionId(Guid? ServerDefinitionId)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_DeleteByServerDefinitionId];
            command.Parameters[0].Value = ToDbValue(ServerDefinitionId);
            return RunNonQuery(command);
        }

        /// <summary>
        /// Returns how many rows belonged to the server group.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteByServerGroupId(Guid? ServerGroupId)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_DeleteByServerGroupId];
            command.Parameters[0].Value = ToDbValue(ServerGroupId);
            return RunNonQuery(command);
        }

        /// <summary>
        /// Limited to one server group, unlike DeleteByRestrictionGroupId, which clears the
        /// restriction group's rows everywhere.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteByServerGroupIdAndRestrictionGroupId(Guid? GroupId, Guid? RgId)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_DeleteByServerGroupIdAndRestrictionGroupId];
            command.Parameters[0].Value = ToDbValue(GroupId);
            command.Parameters[1].Value = ToDbValue(RgId);
            return RunNonQuery(command);
        }

        /// <summary>
        /// Inserts a row and returns the Identifier from the OUTPUT clause as an object, or null
        /// when no value came back.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual object InsertAndGetId(Guid? GroupId, Guid? SourceId, Guid? TargetId, int? Type, int? Flag, int? Priority, string ThreadId, DateTime? LastUpdateDate)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_InsertAndGetId];
            SetRowValues(command.Parameters, 0, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate);

            // Same open-if-closed and close-only-if-we-opened handling as RunNonQuery, written out
            // because this path needs ExecuteScalar's first column of the first row instead of a
            // row count.
            ConnectionState previousState = command.Connection.State;
            if ((command.Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                command.Connection.Open();
            }
            object result;
            try
            {
                result = command.ExecuteScalar();
            }
            finally
            {
                if (previousState == ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
            // Normalizes both an empty result (null) and a SQL NULL (DBNull) to a plain null for
            // the caller.
            if (result == null || result.GetType() == typeof(DBNull))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Index 0–7 take the new values through SetRowValues starting at 0, and index 8 takes the
        /// key. The return is the affected count, so 0 means no row had that Identifier.
        /// </summary>
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Update, false)]
        public virtual int UpdateById(Guid? GroupId, Guid? SourceId, Guid? TargetId, int? Type, int? Flag, int? Priority, string ThreadId, DateTime? LastUpdateDate, Guid Identifier)
        {
            SqlCommand command = this.CommandCollection[QueryIndex_UpdateById];
            SetRowValues(command.Parameters, 0, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate);
            command.Parameters[8].Value = Identifier;
            return RunNonQuery(command);
        }

        /// <summary>
        /// Runs the default constructor first, then passes the session, the adapter and all
        /// commands to the inherited SetSessionToCommand. Reading Adapter and CommandCollection
        /// here forces both lazy initializers before that call.
        /// </summary>
        internal TBL_PlacementRestrictionTableAdapter(Transaction session) : this()
        {
            this.m_Session = session;
            this.SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        /// <summary>
        /// Guarded by disposed so repeated calls do nothing. The adapter, connection and commands
        /// go to the inherited DisposeTableAdapter before the base Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.DisposeTableAdapter(this.Adapter, this.Connection, this.CommandCollection);
                base.Dispose(disposing);
                this.disposed = true;
            }
        }

        #region ITableAdapter<PlacementRestriction> メンバ

        /// <summary>
        /// The database chooses the identifier, and the cast result overwrites model.Identifier.
        /// Type and Flag are cast to int, ThreadId comes from Utility.GetThreadID, and
        /// LastUpdateDate is the local DateTime.Now. The method returns 1 regardless of the insert
        /// count.
        /// </summary>
        public int Create(Model.PlacementRestriction model)
        {
            model.Identifier = (Guid)this.InsertAndGetId(model.GroupId, model.SourceId, model.TargetId, (int)model.Type, (int)model.Flag,
                model.Priority, Utility.GetThreadID(), DateTime.Now);
            return 1;
        }

        /// <summary>
        /// Uses the non-concurrency-checked UpdateById, refreshing ThreadId and LastUpdateDate the
        /// same way as Create, and returns the affected count.
        /// </summary>
        public int Update(Model.PlacementRestriction model)
        {
            return this.UpdateById(model.GroupId, model.SourceId, model.TargetId, (int)model.Type, (int)model.Flag,
                model.Priority, Utility.GetThreadID(), DateTime.Now, model.Identifier);
        }

        /// <summary>
        /// Deletes by the model's Identifier alone, ignoring its other fields.
        /// </summary>
        public int Delete(Model.PlacementRestriction model)
        {
            return this.DeleteById(model.Identifier);
        }


        /// <summary>
        /// Passes the by-Identifier select and ElementId to Utility.GetCommandById, then lets
        /// Utility.ReadModel map the result with ModelReader.PlacementRestriction and
        /// ExtendedParameterDao.
        /// </summary>
        public Model.PlacementRestriction Read(Guid ElementId)
        {
            SqlCommand cmd=Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataById],ElementId);
            return Utility.ReadModel<Model.PlacementRestriction>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) { return ModelReader.PlacementRestriction(reader, epDao); }, cmd, ExtendedParameterDao);

        }

        /// <summary>
        /// Enumerates every row through the unfiltered select, mapping each with
        /// ModelReader.PlacementRestriction.
        /// </summary>
        public IEnumerable<Model.PlacementRestriction> Enumerate()
        {
            return
            Utility.EnumerateModel<Model.PlacementRestriction>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) { return ModelReader.PlacementRestriction(reader, epDao); },
                this.CommandCollection[QueryIndex_GetData], ExtendedParameterDao);
        }


        /// <summary>
        /// Uses the INNER JOIN query, so only restrictions of groups present in TBL_ServerGroup are
        /// returned.
        /// </summary>
        internal IEnumerable<Model.PlacementRestriction> Enumerate(Model.ServerGroup model)
        {
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByGroupId], model.Identifier);
            return
                Utility.EnumerateModel<Model.PlacementRestriction>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) { return ModelReader.PlacementRestriction(reader, epDao); },
                cmd, ExtendedParameterDao);
        }

        /// <summary>
        /// Returns the distinct restrictions where the server definition is the source or the
        /// target.
        /// </summary>
        internal IEnumerable<Model.PlacementRestriction> Enumerate(Model.ServerDefinition model)
        {
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByServerDefinitionId], model.Identifier);
            return
                Utility.EnumerateModel<Model.PlacementRestriction>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) { return ModelReader.PlacementRestriction(reader, epDao); },
                cmd, ExtendedParameterDao);
        }


        /// <summary>
        /// An iterator, so no query runs until enumeration starts. The reader stays open while the
        /// caller iterates and is disposed when iteration ends or the enumerator is disposed.
        /// </summary>
        internal IEnumerable<Model.PlacementRestrictionDetail> EnumerateDetail(Model.ServerGroup model)
        {
            SqlCommand cmd = Utility.CreateQuery("View_PlacementRestrictionDetail", this.Session);
            // The filter is appended as text to whatever CreateQuery produced for the view, while
            // the group id itself goes in as a parameter.
            cmd.CommandText += " Where GroupId = @GroupId";
            cmd.Parameters.Add("@GroupId", System.Data.SqlDbType.UniqueIdentifier, 16);
            // Index 0 refers to the parameter added just above, which holds only if the command
            // from CreateQuery carries no parameters of its own.
            cmd.Parameters[0].Value = model.Identifier;

            using (SqlDataReader reader = Utility.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    Model.PlacementRestrictionDetail detail = new Model.PlacementRestrictionDetail();
                    // ModelReader gets null instead of ExtendedParameterDao. Only the seven core
                    // fields below are copied into the detail.
                    Model.PlacementRestriction pr = ModelReader.PlacementRestriction(reader, null);

                    detail.Identifier = pr.Identifier;
                    detail.GroupId = pr.GroupId;
                    detail.SourceId = pr.SourceId;
                    detail.TargetId = pr.TargetId;
                    detail.Type = pr.Type;
                    detail.Flag = pr.Flag;
                    detail.Priority = pr.Priority;

                    int ordinal;

                    // The name columns come from the view. Each is assigned only when non-NULL, so
                    // a missing group, source or target name leaves that detail property at its
                    // default.
                    ordinal = reader.GetOrdinal("GroupName");
                    if (!reader.IsDBNull(ordinal)) detail.GroupName = reader.GetString(ordinal);

                    ordinal = reader.GetOrdinal("SourceName");
                    if (!reader.IsDBNull(ordinal)) detail.SourceHostName = reader.GetString(ordinal);

                    ordinal = reader.GetOrdinal("TargetName");
                    if (!reader.IsDBNull(ordinal)) detail.TargetHostName = reader.GetString(ordinal);

                    yield return detail;
                }
            }
        }

        /// <summary>
        /// Removes the group's rows that name the definition as source or target. The affected
        /// count is discarded.
        /// </summary>
        internal void Delete(Model.ServerGroup group, Model.ServerDefinition def)
        {
            this.DeleteByGroupIdAndDefinitionId(group.Identifier, def.Identifier);
        }

        /// <summary>
        /// Removes every restriction referencing the definition, in any group.
        /// </summary>
        internal int Delete(Model.ServerDefinition model)
        {
            return this.DeleteByServerDefinitionId(model.Identifier);
        }

        /// <summary>
        /// Removes every restriction in the group.
        /// </summary>
        internal int Delete(Model.ServerGroup model)
        {
            return this.DeleteByServerGroupId(model.Identifier);
        }

        /// <summary>
        /// Restrictions that reference the restriction group at either end, across all server
        /// groups.
        /// </summary>
        internal IEnumerable<Model.PlacementRestriction> Enumerate(Model.RestrictionGroup rg)
        {
            SqlCommand cmd = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByRestrictionGroupId], rg.Identifier);
            return
                Utility.EnumerateModel<Model.PlacementRestriction>(
                delegate(SqlDataReader reader, ExtendedParameter epDao) { return ModelReader.PlacementRestriction(reader, epDao); },
                cmd, ExtendedParameterDao);
        }

        /// <summary>
        /// Only the server group's rows referencing the restriction group are removed.
        /// </summary>
        internal int Delete(Model.ServerGroup sg, Model.RestrictionGroup rg)
        {
            return this.DeleteByServerGroupIdAndRestrictionGroupId(sg.Identifier, rg.Identifier);
        }

        /// <summary>
        /// Removes the restriction group's rows in every server group and returns the count.
        /// </summary>
        internal int Delete(Model.RestrictionGroup rg)
        {
            return this.DeleteByRestrictionGroupId(rg.Identifier);
        }
        #endregion
    }
}
