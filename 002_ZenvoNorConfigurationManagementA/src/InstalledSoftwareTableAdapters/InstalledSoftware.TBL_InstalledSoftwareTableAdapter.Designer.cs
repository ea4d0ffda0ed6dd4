namespace ZenvoNor.ConfigurationManagement.Adapter.InstalledSoftwareTableAdapters
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Diagnostics;

    internal partial class TBL_InstalledSoftwareTableAdapter
    {
        private const string TableName = "TBL_InstalledSoftware";

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public TBL_InstalledSoftwareTableAdapter()
        {
            this.ClearBeforeFill = true;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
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

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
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
                this._connection = value;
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
                foreach (SqlCommand command in this.CommandCollection)
                {
                    if (command != null)
                    {
                        command.Connection = value;
                    }
                }
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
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

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public bool ClearBeforeFill
        {
            get { return this._clearBeforeFill; }
            set { this._clearBeforeFill = value; }
        }

        private static SqlParameter CreateParameter(string name, SqlDbType type, int size, string sourceColumn, DataRowVersion version, bool sourceColumnNullMapping)
        {
            return new SqlParameter(name, type, size, ParameterDirection.Input, 0, 0, sourceColumn, version, sourceColumnNullMapping, null, "", "", "");
        }

        private static object ToDbValue(object value)
        {
            return value ?? DBNull.Value;
        }

        private static object ExecuteOnOpenConnection(SqlCommand command, bool scalar)
        {
            ConnectionState previousState = command.Connection.State;
            if ((command.Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                command.Connection.Open();
            }
            try
            {
                if (scalar)
                {
                    return command.ExecuteScalar();
                }
                return command.ExecuteNonQuery();
            }
            finally
            {
                if (previousState == ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
        }

        private static int ExecuteNonQuery(SqlCommand command)
        {
            return (int)ExecuteOnOpenConnection(command, false);
        }

        private static void AddOriginalParameters(SqlParameterCollection parameters)
        {
            parameters.Add(CreateParameter("@Original_Identifier", SqlDbType.UniqueIdentifier, 0, "Identifier", DataRowVersion.Original, false));
            parameters.Add(CreateParameter("@IsNull_TargetId", SqlDbType.Int, 0, "TargetId", DataRowVersion.Original, true));
            parameters.Add(CreateParameter("@Original_TargetId", SqlDbType.UniqueIdentifier, 0, "TargetId", DataRowVersion.Original, false));
            parameters.Add(CreateParameter("@IsNull_Type", SqlDbType.Int, 0, "Type", DataRowVersion.Original, true));
            parameters.Add(CreateParameter("@Original_Type", SqlDbType.Int, 0, "Type", DataRowVersion.Original, false));
            parameters.Add(CreateParameter("@IsNull_LastUpdateDate", SqlDbType.Int, 0, "LastUpdateDate", DataRowVersion.Original, true));
            parameters.Add(CreateParameter("@Original_LastUpdateDate", SqlDbType.DateTime, 0, "LastUpdateDate", DataRowVersion.Original, false));
        }

        private static void AddCurrentRowParameters(SqlParameterCollection parameters)
        {
            parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 0, "Identifier", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@TargetId", SqlDbType.UniqueIdentifier, 0, "TargetId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Type", SqlDbType.Int, 0, "Type", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Name", SqlDbType.NVarChar, 0, "Name", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Version", SqlDbType.NVarChar, 0, "Version", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Description", SqlDbType.NVarChar, 0, "Description", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@ThreadId", SqlDbType.NVarChar, 0, "ThreadId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@LastUpdateDate", SqlDbType.DateTime, 0, "LastUpdateDate", DataRowVersion.Current, false));
        }

        private static void AddQueryValueParameters(SqlParameterCollection parameters)
        {
            parameters.Add(CreateParameter("@TargetId", SqlDbType.UniqueIdentifier, 16, "TargetId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Type", SqlDbType.Int, 4, "Type", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Name", SqlDbType.NVarChar, int.MaxValue, "Name", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Version", SqlDbType.NVarChar, int.MaxValue, "Version", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@Description", SqlDbType.NVarChar, int.MaxValue, "Description", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@ThreadId", SqlDbType.NVarChar, int.MaxValue, "ThreadId", DataRowVersion.Current, false));
            parameters.Add(CreateParameter("@LastUpdateDate", SqlDbType.DateTime, 8, "LastUpdateDate", DataRowVersion.Current, false));
        }

        private SqlCommand CreateTextCommand(string commandText)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = this.Connection;
            command.CommandText = commandText;
            command.CommandType = CommandType.Text;
            return command;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitAdapter()
        {
            this._adapter = new SqlDataAdapter();
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = TableName;
            foreach (string column in new string[] { "Identifier", "TargetId", "Type", "Name", "Version", "Description", "ThreadId", "LastUpdateDate" })
            {
                tableMapping.ColumnMappings.Add(column, column);
            }
            this._adapter.TableMappings.Add(tableMapping);

            this._adapter.DeleteCommand = this.CreateTextCommand("DELETE FROM [TBL_InstalledSoftware] WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_TargetId = 1 AND [TargetId] IS NULL) OR ([TargetId] = @Original_TargetId)) AND ((@IsNull_Type = 1 AND [Type] IS NULL) OR ([Type] = @Original_Type)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)))");
            AddOriginalParameters(this._adapter.DeleteCommand.Parameters);

            this._adapter.InsertCommand = this.CreateTextCommand("INSERT INTO [TBL_InstalledSoftware] ([Identifier], [TargetId], [Type], [Name], [Version], [Description], [ThreadId], [LastUpdateDate]) VALUES (@Identifier, @TargetId, @Type, @Name, @Version, @Description, @ThreadId, @LastUpdateDate);\r\nSELECT Identifier, TargetId, Type, Name, Version, Description, ThreadId, LastUpdateDate FROM TBL_InstalledSoftware WHERE (Identifier = @Identifier)");
            AddCurrentRowParameters(this._adapter.InsertCommand.Parameters);

            this._adapter.UpdateCommand = this.CreateTextCommand("UPDATE [TBL_InstalledSoftware] SET [Identifier] = @Identifier, [TargetId] = @TargetId, [Type] = @Type, [Name] = @Name, [Version] = @Version, [Description] = @Description, [ThreadId] = @ThreadId, [LastUpdateDate] = @LastUpdateDate WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_TargetId = 1 AND [TargetId] IS NULL) OR ([TargetId] = @Original_TargetId)) AND ((@IsNull_Type = 1 AND [Type] IS NULL) OR ([Type] = @Original_Type)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)));\r\nSELECT Identifier, TargetId, Type, Name, Version, Description, ThreadId, LastUpdateDate FROM TBL_InstalledSoftware WHERE (Identifier = @Identifier)");
            AddCurrentRowParameters(this._adapter.UpdateCommand.Parameters);
            AddOriginalParameters(this._adapter.UpdateCommand.Parameters);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitConnection()
        {
            this._connection = new SqlConnection();
            this._connection.ConnectionString = global::ZenvoNor.ConfigurationManagement.Properties.Settings.Default.pvminfConnectionString;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitCommandCollection()
        {
            this._commandCollection = new SqlCommand[6];

            this._commandCollection[0] = this.CreateTextCommand("SELECT          Identifier, TargetId, Type, Name, Version, Description, ThreadId, \r\n                      LastUpdateDate\r\nFROM            TBL_InstalledSoftware");

            this._commandCollection[1] = this.CreateTextCommand("DELETE FROM TBL_InstalledSoftware\r\nWHERE           (Identifier = @Identifier)");
            this._commandCollection[1].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Original, false));

            this._commandCollection[2] = this.CreateTextCommand("SELECT          Description, Identifier, LastUpdateDate, Name, TargetId, ThreadId, Type, \r\n                      Version\r\nFROM            TBL_InstalledSoftware\r\nWHERE           (Identifier = @Id)");
            this._commandCollection[2].Parameters.Add(CreateParameter("@Id", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Current, false));

            this._commandCollection[3] = this.CreateTextCommand("SELECT          Description, Identifier, LastUpdateDate, Name, TargetId, ThreadId, Type, \r\n                      Version\r\nFROM            TBL_InstalledSoftware\r\nWHERE           (TargetId = @TargetId)");
            this._commandCollection[3].Parameters.Add(CreateParameter("@TargetId", SqlDbType.UniqueIdentifier, 16, "TargetId", DataRowVersion.Current, false));

            this._commandCollection[4] = this.CreateTextCommand("INSERT INTO [TBL_InstalledSoftware] ([TargetId], [Type], [Name], [Version], [Description], [ThreadId], [LastUpdateDate]) \r\nOUTPUT Inserted.[Identifier] \r\nVALUES (@TargetId, @Type, @Name, @Version, @Description, @ThreadId, @LastUpdateDate)\r\n");
            AddQueryValueParameters(this._commandCollection[4].Parameters);

            this._commandCollection[5] = this.CreateTextCommand("UPDATE         TBL_InstalledSoftware\r\nSET                TargetId = @TargetId, Type = @Type, Name = @Name, Version = @Version, \r\n                      Description = @Description, ThreadId = @ThreadId, \r\n                      LastUpdateDate = @LastUpdateDate\r\nWHERE           (Identifier = @Identifier)");
            AddQueryValueParameters(this._commandCollection[5].Parameters);
            this._commandCollection[5].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Original, false));
        }

        private int FillWith(SqlCommand select, InstalledSoftware.TBL_InstalledSoftwareDataTable dataTable)
        {
            this.Adapter.SelectCommand = select;
            if (this.ClearBeforeFill)
            {
                dataTable.Clear();
            }
            return this.Adapter.Fill(dataTable);
        }

        private InstalledSoftware.TBL_InstalledSoftwareDataTable GetWith(SqlCommand select)
        {
            this.Adapter.SelectCommand = select;
            InstalledSoftware.TBL_InstalledSoftwareDataTable dataTable = new InstalledSoftware.TBL_InstalledSoftwareDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, true)]
        public virtual int Fill(InstalledSoftware.TBL_InstalledSoftwareDataTable dataTable)
        {
            return this.FillWith(this.CommandCollection[0], dataTable);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual InstalledSoftware.TBL_InstalledSoftwareDataTable GetData()
        {
            return this.GetWith(this.CommandCollection[0]);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillById(InstalledSoftware.TBL_InstalledSoftwareDataTable dataTable, Guid Id)
        {
            SqlCommand select = this.CommandCollection[2];
            select.Parameters[0].Value = Id;
            return this.FillWith(select, dataTable);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual InstalledSoftware.TBL_InstalledSoftwareDataTable GetDataById(Guid Id)
        {
            SqlCommand select = this.CommandCollection[2];
            select.Parameters[0].Value = Id;
            return this.GetWith(select);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByTargetId(InstalledSoftware.TBL_InstalledSoftwareDataTable dataTable, Nullable<Guid> TargetId)
        {
            SqlCommand select = this.CommandCollection[3];
            select.Parameters[0].Value = ToDbValue(TargetId);
            return this.FillWith(select, dataTable);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual InstalledSoftware.TBL_InstalledSoftwareDataTable GetDataByTargetId(Nullable<Guid> TargetId)
        {
            SqlCommand select = this.CommandCollection[3];
            select.Parameters[0].Value = ToDbValue(TargetId);
            return this.GetWith(select);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(InstalledSoftware.TBL_InstalledSoftwareDataTable dataTable)
        {
            return this.Adapter.Update(dataTable);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(InstalledSoftware dataSet)
        {
            return this.Adapter.Update(dataSet, TableName);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(DataRow dataRow)
        {
            return this.Adapter.Update(new DataRow[] { dataRow });
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual int Update(DataRow[] dataRows)
        {
            return this.Adapter.Update(dataRows);
        }

        private static void SetOriginalValue(SqlParameterCollection parameters, int isNullIndex, object originalValue)
        {
            parameters[isNullIndex].Value = originalValue != null ? 0 : 1;
            parameters[isNullIndex + 1].Value = ToDbValue(originalValue);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public virtual int Delete(Guid Original_Identifier, Nullable<Guid> Original_TargetId, Nullable<int> Original_Type, Nullable<DateTime> Original_LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.DeleteCommand.Parameters;
            parameters[0].Value = Original_Identifier;
            SetOriginalValue(parameters, 1, Original_TargetId);
            SetOriginalValue(parameters, 3, Original_Type);
            SetOriginalValue(parameters, 5, Original_LastUpdateDate);
            return ExecuteNonQuery(this.Adapter.DeleteCommand);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public virtual int Insert(Guid Identifier, Nullable<Guid> TargetId, Nullable<int> Type, string Name, string Version, string Description, string ThreadId, Nullable<DateTime> LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.InsertCommand.Parameters;
            parameters[0].Value = Identifier;
            parameters[1].Value = ToDbValue(TargetId);
            parameters[2].Value = ToDbValue(Type);
            parameters[3].Value = ToDbValue(Name);
            parameters[4].Value = ToDbValue(Version);
            parameters[5].Value = ToDbValue(Description);
            parameters[6].Value = ToDbValue(ThreadId);
            parameters[7].Value = ToDbValue(LastUpdateDate);
            return ExecuteNonQuery(this.Adapter.InsertCommand);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Guid Identifier, Nullable<Guid> TargetId, Nullable<int> Type, string Name, string Version, string Description, string ThreadId, Nullable<DateTime> LastUpdateDate, Guid Original_Identifier, Nullable<Guid> Original_TargetId, Nullable<int> Original_Type, Nullable<DateTime> Original_LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.UpdateCommand.Parameters;
            parameters[0].Value = Identifier;
            parameters[1].Value = ToDbValue(TargetId);
            parameters[2].Value = ToDbValue(Type);
            parameters[3].Value = ToDbValue(Name);
            parameters[4].Value = ToDbValue(Version);
            parameters[5].Value = ToDbValue(Description);
            parameters[6].Value = ToDbValue(ThreadId);
            parameters[7].Value = ToDbValue(LastUpdateDate);
            parameters[8].Value = Original_Identifier;
            SetOriginalValue(parameters, 9, Original_TargetId);
            SetOriginalValue(parameters, 11, Original_Type);
            SetOriginalValue(parameters, 13, Original_LastUpdateDate);
            return ExecuteNonQuery(this.Adapter.UpdateCommand);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Nullable<Guid> TargetId, Nullable<int> Type, string Name, string Version, string Description, string ThreadId, Nullable<DateTime> LastUpdateDate, Guid Original_Identifier, Nullable<Guid> Original_TargetId, Nullable<int> Original_Type, Nullable<DateTime> Original_LastUpdateDate)
        {
            return this.Update(Original_Identifier, TargetId, Type, Name, Version, Description, ThreadId, LastUpdateDate, Original_Identifier, Original_TargetId, Original_Type, Original_LastUpdateDate);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteById(Guid Identifier)
        {
            SqlCommand command = this.CommandCollection[1];
            command.Parameters[0].Value = Identifier;
            return ExecuteNonQuery(command);
        }

        private static void SetValueParameters(SqlParameterCollection parameters, Nullable<Guid> TargetId, Nullable<int> Type, string Name, string Version, string Description, string ThreadId, Nullable<DateTime> LastUpdateDate)
        {
            parameters[0].Value = ToDbValue(TargetId);
            parameters[1].Value = ToDbValue(Type);
            parameters[2].Value = ToDbValue(Name);
            parameters[3].Value = ToDbValue(Version);
            parameters[4].Value = ToDbValue(Description);
            parameters[5].Value = ToDbValue(ThreadId);
            parameters[6].Value = ToDbValue(LastUpdateDate);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual object InsertAndGetId(Nullable<Guid> TargetId, Nullable<int> Type, string Name, string Version, string Description, string ThreadId, Nullable<DateTime> LastUpdateDate)
        {
            SqlCommand command = this.CommandCollection[4];
            SetValueParameters(command.Parameters, TargetId, Type, Name, Version, Description, ThreadId, LastUpdateDate);
            object result = ExecuteOnOpenConnection(command, true);
            if (result == null || result.GetType() == typeof(DBNull))
            {
                return null;
            }
            return result;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        [DataObjectMethod(DataObjectMethodType.Update, false)]
        public virtual int UpdateById(Nullable<Guid> TargetId, Nullable<int> Type, string Name, string Version, string Description, string ThreadId, Nullable<DateTime> LastUpdateDate, Guid Identifier)
        {
            SqlCommand command = this.CommandCollection[5];
            SetValueParameters(command.Parameters, TargetId, Type, Name, Version, Description, ThreadId, LastUpdateDate);
            command.Parameters[7].Value = Identifier;
            return ExecuteNonQuery(command);
        }
    }
}
