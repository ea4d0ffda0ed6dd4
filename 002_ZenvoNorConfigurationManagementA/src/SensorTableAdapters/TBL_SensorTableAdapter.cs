/*
 * Wraps all SQL access to the TBL_Sensor table. It holds ten prepared SqlCommands indexed by the
 * QueryIndex constants, plus a SqlDataAdapter with a table mapping and concurrency-checked insert,
 * update and delete commands. The connection, the adapter and the command array are each built on
 * first access, and the Connection setter pushes a new connection into every command built so far.
 * Query methods bind their arguments by parameter position through SetValues or SetOriginalValues,
 * so the column arrays, the parameter-building loops and the method argument lists must stay in
 * the same order. Execute opens a closed connection only for the duration of one command and
 * leaves an already open one as it was.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

#endregion

namespace ZenvoNor.ConfigurationManagement.Adapter.SensorTableAdapters
{
    /// <summary>
    /// センサ情報テーブルへのアクセス処理をまとめたクラスです。
    /// </summary>
    [System.ComponentModel.Design.HelpKeyword("vs.data.TableAdapter")]
    [Designer("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    [DataObject(true)]
    internal partial class TBL_SensorTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.Sensor>, IElementTableAdapter<ZenvoNor.Model.Sensor>, ITableAdapter<ZenvoNor.Model.Sensor>
    {
        /// <summary>
        /// Positions of the prepared commands in the array built by InitCommandCollection. That
        /// array has exactly 10 slots, so a new query needs index 10 and a larger array, and each
        /// constant must keep matching the slot its command is stored in.
        /// </summary>
        private const int QueryIndex_GetData = 0;
        private const int QueryIndex_DeleteById = 1;
        private const int QueryIndex_DeleteBySensorGroupId = 2;
        private const int QueryIndex_GetDataById = 3;
        private const int QueryIndex_GetDataByReverseFlag = 4;
        private const int QueryIndex_GetDataBySensor = 5;
        private const int QueryIndex_GetDataBySensorTypeAndSensorNumber = 6;
        private const int QueryIndex_InsertAndGetId = 7;
        private const int QueryIndex_ScalarByLastReadingDate = 8;
        private const int QueryIndex_UpdateById = 9;

        /// <summary>
        /// Every column of TBL_Sensor, in the order used for the adapter's column mapping and for
        /// the parameters of its InsertCommand and UpdateCommand. Insert and Update bind their
        /// arguments by position in this order, so reordering the array without changing those
        /// argument lists puts values into the wrong columns. Its 31 entries fill update parameters
        /// 0 to 30, which is why the original-value parameters there start at 31.
        /// </summary>
        private static readonly string[] TableColumns =
        {
            "Identifier", "SensorGroupId", "SensorNumber", "RecordID", "IDStrings", "LowCritical", "NonLowCritical",
            "NonUpperCritical", "UpperCritical", "SDRBytes", "SensorTypeValue", "EventReading", "BaseUnit", "SensorUnit",
            "ModifierUnit", "Linearization", "ReadingValue", "ReadingState", "Status", "ExclusionStatus", "LastReadingDate",
            "UpperCriticalRearm", "UpperWarningRearm", "LowerCriticalRearm", "LowerWarningRearm", "UpperNonrecoverable",
            "UpperNonrecoverableRearm", "LowerNonrecoverable", "LowerNonrecoverableRearm", "ThreadId", "LastUpdateDate"
        };

        /// <summary>
        /// Columns compared in the optimistic-concurrency WHERE clause of the adapter's
        /// DeleteCommand and UpdateCommand. Each entry adds an IsNull_ flag and an Original_ value
        /// parameter, in this order, and the Delete and Update methods pass their Original_
        /// arguments in the same order. The nvarchar columns such as IDStrings and the threshold
        /// strings are not listed. A change made meanwhile to only those columns therefore still
        /// lets an update or delete match the row.
        /// </summary>
        private static readonly string[] OriginalColumns =
        {
            "SensorGroupId", "SensorNumber", "RecordID", "SensorTypeValue", "EventReading", "BaseUnit", "SensorUnit",
            "ModifierUnit", "Linearization", "Status", "ExclusionStatus", "LastReadingDate", "LastUpdateDate"
        };

        /// <summary>
        /// Parameter order for the InsertAndGetId command. Identifier is left out because the
        /// database produces it and returns it through OUTPUT Inserted.Identifier. ThreadId and
        /// LastUpdateDate sit right after LastReadingDate, unlike in TableColumns, to match the
        /// InsertAndGetId argument list.
        /// </summary>
        private static readonly string[] InsertAndGetIdColumns =
        {
            "SensorGroupId", "SensorNumber", "RecordID", "IDStrings", "LowCritical", "NonLowCritical", "NonUpperCritical",
            "UpperCritical", "SDRBytes", "SensorTypeValue", "EventReading", "BaseUnit", "SensorUnit", "ModifierUnit",
            "Linearization", "ReadingValue", "ReadingState", "Status", "ExclusionStatus", "LastReadingDate", "ThreadId",
            "LastUpdateDate", "UpperCriticalRearm", "UpperWarningRearm", "LowerCriticalRearm", "LowerWarningRearm",
            "UpperNonrecoverable", "UpperNonrecoverableRearm", "LowerNonrecoverable", "LowerNonrecoverableRearm"
        };

        /// <summary>
        /// Parameter order for the UpdateById command, matching the UpdateById argument list.
        /// UpperWarningRearm comes before UpperCriticalRearm here, the reverse of the other arrays,
        /// so callers must pass those two in this order.
        /// </summary>
        private static readonly string[] UpdateByIdColumns =
        {
            "Identifier", "SensorGroupId", "SensorNumber", "RecordID", "IDStrings", "LowCritical", "NonLowCritical",
            "NonUpperCritical", "UpperCritical", "SDRBytes", "SensorTypeValue", "EventReading", "BaseUnit", "SensorUnit",
            "ModifierUnit", "Linearization", "ReadingValue", "ReadingState", "Status", "ExclusionStatus", "LastReadingDate",
            "ThreadId", "LastUpdateDate", "UpperWarningRearm", "UpperCriticalRearm", "LowerCriticalRearm",
            "LowerWarningRearm", "UpperNonrecoverable", "UpperNonrecoverableRearm", "LowerNonrecoverable",
            "LowerNonrecoverableRearm"
        };

        /// <summary>
        /// SQL type of each column, looked up by AddCurrentParameters and AddOriginalParameters. A
        /// column named in any of the arrays above but missing here makes the dictionary indexer
        /// throw KeyNotFoundException the first time the commands are built.
        /// </summary>
        private static readonly Dictionary<string, SqlDbType> ColumnTypes = new Dictionary<string, SqlDbType>
        {
            { "Identifier", SqlDbType.UniqueIdentifier },
            { "SensorGroupId", SqlDbType.UniqueIdentifier },
            { "SensorNumber", SqlDbType.Int },
            { "RecordID", SqlDbType.Int },
            { "IDStrings", SqlDbType.NVarChar },
            { "LowCritical", SqlDbType.NVarChar },
            { "NonLowCritical", SqlDbType.NVarChar },
            { "NonUpperCritical", SqlDbType.NVarChar },
            { "UpperCritical", SqlDbType.NVarChar },
            { "SDRBytes", SqlDbType.NVarChar },
            { "SensorTypeValue", SqlDbType.Int },
            { "EventReading", SqlDbType.Int },
            { "BaseUnit", SqlDbType.Int },
            { "SensorUnit", SqlDbType.Int },
            { "ModifierUnit", SqlDbType.Int },
            { "Linearization", SqlDbType.Int },
            { "ReadingValue", SqlDbType.NVarChar },
            { "ReadingState", SqlDbType.NVarChar },
            { "Status", SqlDbType.Int },
            { "ExclusionStatus", SqlDbType.Bit },
            { "LastReadingDate", SqlDbType.DateTime },
            { "UpperCriticalRearm", SqlDbType.NVarChar },
            { "UpperWarningRearm", SqlDbType.NVarChar },
            { "LowerCriticalRearm", SqlDbType.NVarChar },
            { "LowerWarningRearm", SqlDbType.NVarChar },
            { "UpperNonrecoverable", SqlDbType.NVarChar },
            { "UpperNonrecoverableRearm", SqlDbType.NVarChar },
            { "LowerNonrecoverable", SqlDbType.NVarChar },
            { "LowerNonrecoverableRearm", SqlDbType.NVarChar },
            { "ThreadId", SqlDbType.NVarChar },
            { "LastUpdateDate", SqlDbType.DateTime }
        };

        /// <summary>
        /// Built by InitAdapter on first read of Adapter. It holds the table mapping and the
        /// row-level insert, update and delete commands, and its SelectCommand is repointed by
        /// SelectQuery.
        /// </summary>
        private SqlDataAdapter _adapter;
        /// <summary>
        /// Stays null until Connection is first read or assigned.
        /// </summary>
        private SqlConnection _connection;
        /// <summary>
        /// Stays null until CommandCollection is first read, then holds the ten prepared commands.
        /// </summary>
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        /// <summary>
        /// Set after the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// New instances start with ClearBeforeFill on, so Fill methods empty the target table
        /// first.
        /// </summary>
        public TBL_SensorTableAdapter()
        {
            ClearBeforeFill = true;
        }

        /// <summary>
        /// Binds this adapter to an existing transaction session. Reading Adapter and
        /// CommandCollection as arguments builds both, and with them the default connection, before
        /// SetSessionToCommand receives them. m_TableName takes the DataSetTable of the single
        /// mapping that InitAdapter adds, which is TBL_Sensor.
        /// </summary>
        internal TBL_SensorTableAdapter(Transaction session)
            : this()
        {
            m_Session = session;
            SetSessionToCommand(session, this.Adapter, CommandCollection);
            m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        /// <summary>
        /// The first read runs InitAdapter, which creates its commands through CreateCommand and so
        /// also reads Connection. The first access to the adapter therefore also creates the
        /// connection if none was assigned.
        /// </summary>
        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    InitAdapter();
                }
                return _adapter;
            }
        }

        /// <summary>
        /// The getter creates a connection from the application settings on first read. The setter
        /// replaces the connection on every command already built.
        /// </summary>
        internal SqlConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    InitConnection();
                }
                return _connection;
            }
            set
            {
                // The field is assigned before Adapter is read. If the adapter does not exist yet,
                // InitAdapter builds its commands through CreateCommand, which reads this
                // property, so those commands already get the new connection.
                _connection = value;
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
                // The adapter's SelectCommand needs no separate update, because SelectQuery only
                // ever points it at an entry of this array. Reading CommandCollection here builds
                // the array with the new connection if it did not exist yet.
                for (int i = 0; i < CommandCollection.Length; i++)
                {
                    if (CommandCollection[i] != null)
                    {
                        CommandCollection[i].Connection = value;
                    }
                }
            }
        }

        /// <summary>
        /// Prepared queries indexed by the QueryIndex constants, built on first read by
        /// InitCommandCollection.
        /// </summary>
        protected SqlCommand[] CommandCollection
        {
            get
            {
                if (_commandCollection == null)
                {
                    InitCommandCollection();
                }
                return _commandCollection;
            }
        }

        /// <summary>
        /// When true, FillTable empties the target table before filling it. When false, fetched
        /// rows are added to the rows already there. GetTable ignores this flag because it always
        /// fills a new table.
        /// </summary>
        public bool ClearBeforeFill
        {
            get { return _clearBeforeFill; }
            set { _clearBeforeFill = value; }
        }

        /// <summary>
        /// Sets up the adapter used by Fill, GetData and the DataTable, DataSet and DataRow Update
        /// overloads. It maps the result set named Table onto TBL_Sensor with same-named columns.
        /// It also creates the insert, update and delete commands that Adapter.Update runs for each
        /// row according to its RowState.
        /// </summary>
        private void InitAdapter()
        {
            _adapter = new SqlDataAdapter();
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TBL_Sensor";
            foreach (string column in TableColumns)
            {
                tableMapping.ColumnMappings.Add(column, column);
            }
            _adapter.TableMappings.Add(tableMapping);

            // Deletes a row only if its Identifier matches and each of the 13 OriginalColumns
            // still holds the value read earlier. NULL never equals NULL under '=', so for each
            // column an @IsNull_ flag of 1 lets the row match when both the original and the
            // stored value are NULL. If another writer changed one of these columns, zero rows are
            // affected, and Adapter.Update reports that as a DBConcurrencyException.
            _adapter.DeleteCommand = CreateCommand("DELETE FROM [TBL_Sensor] WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_SensorGroupId = 1 AND [SensorGroupId] IS NULL) OR ([SensorGroupId] = @Original_SensorGroupId)) AND ((@IsNull_SensorNumber = 1 AND [SensorNumber] IS NULL) OR ([SensorNumber] = @Original_SensorNumber)) AND ((@IsNull_RecordID = 1 AND [RecordID] IS NULL) OR ([RecordID] = @Original_RecordID)) AND ((@IsNull_SensorTypeValue = 1 AND [SensorTypeValue] IS NULL) OR ([SensorTypeValue] = @Original_SensorTypeValue)) AND ((@IsNull_EventReading = 1 AND [EventReading] IS NULL) OR ([EventReading] = @Original_EventReading)) AND ((@IsNull_BaseUnit = 1 AND [BaseUnit] IS NULL) OR ([BaseUnit] = @Original_BaseUnit)) AND ((@IsNull_SensorUnit = 1 AND [SensorUnit] IS NULL) OR ([SensorUnit] = @Original_SensorUnit)) AND ((@IsNull_ModifierUnit = 1 AND [ModifierUnit] IS NULL) OR ([ModifierUnit] = @Original_ModifierUnit)) AND ((@IsNull_Linearization = 1 AND [Linearization] IS NULL) OR ([Linearization] = @Original_Linearization)) AND ((@IsNull_Status = 1 AND [Status] IS NULL) OR ([Status] = @Original_Status)) AND ((@IsNull_ExclusionStatus = 1 AND [ExclusionStatus] IS NULL) OR ([ExclusionStatus] = @Original_ExclusionStatus)) AND ((@IsNull_LastReadingDate = 1 AND [LastReadingDate] IS NULL) OR ([LastReadingDate] = @Original_LastReadingDate)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)))");
            AddOriginalParameters(_adapter.DeleteCommand);

            // The trailing SELECT reads the inserted row back by @Identifier, so the adapter can
            // refresh the DataRow with what the database stored.
            _adapter.InsertCommand = CreateCommand("INSERT INTO [TBL_Sensor] ([Identifier], [SensorGroupId], [SensorNumber], [RecordID], [IDStrings], [LowCritical], [NonLowCritical], [NonUpperCritical], [UpperCritical], [SDRBytes], [SensorTypeValue], [EventReading], [BaseUnit], [SensorUnit], [ModifierUnit], [Linearization], [ReadingValue], [ReadingState], [Status], [ExclusionStatus], [LastReadingDate], [UpperCriticalRearm], [UpperWarningRearm], [LowerCriticalRearm], [LowerWarningRearm], [UpperNonrecoverable], [UpperNonrecoverableRearm], [LowerNonrecoverable], [LowerNonrecoverableRearm], [ThreadId], [LastUpdateDate]) VALUES (@Identifier, @SensorGroupId, @SensorNumber, @RecordID, @IDStrings, @LowCritical, @NonLowCritical, @NonUpperCritical, @UpperCritical, @SDRBytes, @SensorTypeValue, @EventReading, @BaseUnit, @SensorUnit, @ModifierUnit, @Linearization, @ReadingValue, @ReadingState, @Status, @ExclusionStatus, @LastReadingDate, @UpperCriticalRearm, @UpperWarningRearm, @LowerCriticalRearm, @LowerWarningRearm, @UpperNonrecoverable, @UpperNonrecoverableRearm, @LowerNonrecoverable, @LowerNonrecoverableRearm, @ThreadId, @LastUpdateDate);\r\nSELECT Identifier, SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical, NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit, ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate, UpperCriticalRearm, UpperWarningRearm, LowerCriticalRearm, LowerWarningRearm, UpperNonrecoverable, UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm, ThreadId, LastUpdateDate FROM TBL_Sensor WHERE (Identifier = @Identifier)");
            // Current-value parameters follow TableColumns order with size 0, so the provider
            // takes each size from the value.
            AddCurrentParameters(_adapter.InsertCommand, TableColumns, false);

            // Sets every column from the current row values, but only where the original
            // Identifier and the concurrency columns still match. It then re-selects the row by
            // the new @Identifier so the DataRow reflects the stored values.
            _adapter.UpdateCommand = CreateCommand("UPDATE [TBL_Sensor] SET [Identifier] = @Identifier, [SensorGroupId] = @SensorGroupId, [SensorNumber] = @SensorNumber, [RecordID] = @RecordID, [IDStrings] = @IDStrings, [LowCritical] = @LowCritical, [NonLowCritical] = @NonLowCritical, [NonUpperCritical] = @NonUpperCritical, [UpperCritical] = @UpperCritical, [SDRBytes] = @SDRBytes, [SensorTypeValue] = @SensorTypeValue, [EventReading] = @EventReading, [BaseUnit] = @BaseUnit, [SensorUnit] = @SensorUnit, [ModifierUnit] = @ModifierUnit, [Linearization] = @Linearization, [ReadingValue] = @ReadingValue, [ReadingState] = @ReadingState, [Status] = @Status, [ExclusionStatus] = @ExclusionStatus, [LastReadingDate] = @LastReadingDate, [UpperCriticalRearm] = @UpperCriticalRearm, [UpperWarningRearm] = @UpperWarningRearm, [LowerCriticalRearm] = @LowerCriticalRearm, [LowerWarningRearm] = @LowerWarningRearm, [UpperNonrecoverable] = @UpperNonrecoverable, [UpperNonrecoverableRearm] = @UpperNonrecoverableRearm, [LowerNonrecoverable] = @LowerNonrecoverable, [LowerNonrecoverableRearm] = @LowerNonrecoverableRearm, [ThreadId] = @ThreadId, [LastUpdateDate] = @LastUpdateDate WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_SensorGroupId = 1 AND [SensorGroupId] IS NULL) OR ([SensorGroupId] = @Original_SensorGroupId)) AND ((@IsNull_SensorNumber = 1 AND [SensorNumber] IS NULL) OR ([SensorNumber] = @Original_SensorNumber)) AND ((@IsNull_RecordID = 1 AND [RecordID] IS NULL) OR ([RecordID] = @Original_RecordID)) AND ((@IsNull_SensorTypeValue = 1 AND [SensorTypeValue] IS NULL) OR ([SensorTypeValue] = @Original_SensorTypeValue)) AND ((@IsNull_EventReading = 1 AND [EventReading] IS NULL) OR ([EventReading] = @Original_EventReading)) AND ((@IsNull_BaseUnit = 1 AND [BaseUnit] IS NULL) OR ([BaseUnit] = @Original_BaseUnit)) AND ((@IsNull_SensorUnit = 1 AND [SensorUnit] IS NULL) OR ([SensorUnit] = @Original_SensorUnit)) AND ((@IsNull_ModifierUnit = 1 AND [ModifierUnit] IS NULL) OR ([ModifierUnit] = @Original_ModifierUnit)) AND ((@IsNull_Linearization = 1 AND [Linearization] IS NULL) OR ([Linearization] = @Original_Linearization)) AND ((@IsNull_Status = 1 AND [Status] IS NULL) OR ([Status] = @Original_Status)) AND ((@IsNull_ExclusionStatus = 1 AND [ExclusionStatus] IS NULL) OR ([ExclusionStatus] = @Original_ExclusionStatus)) AND ((@IsNull_LastReadingDate = 1 AND [LastReadingDate] IS NULL) OR ([LastReadingDate] = @Original_LastReadingDate)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)));\r\nSELECT Identifier, SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical, NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit, ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate, UpperCriticalRearm, UpperWarningRearm, LowerCriticalRearm, LowerWarningRearm, UpperNonrecoverable, UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm, ThreadId, LastUpdateDate FROM TBL_Sensor WHERE (Identifier = @Identifier)");
            // Order matters here. The 31 current parameters come first and the original-value
            // parameters follow from index 31, which the explicit-argument Update method relies
            // on.
            AddCurrentParameters(_adapter.UpdateCommand, TableColumns, false);
            AddOriginalParameters(_adapter.UpdateCommand);
        }

        /// <summary>
        /// Takes the connection string from the application settings and does not open the
        /// connection. Execute and Adapter.Fill open it only when needed.
        /// </summary>
        private void InitConnection()
        {
            _connection = new SqlConnection();
            _connection.ConnectionString = ZenvoNor.ConfigurationManagement.Properties.Settings.Default.pvminfConnectionString;
        }

        /// <summary>
        /// Builds the ten prepared commands. Each command gets the connection current at that
        /// moment, and its parameters are declared in the order the calling methods bind them by
        /// position.
        /// </summary>
        private void InitCommandCollection()
        {
            _commandCollection = new SqlCommand[10];

            // Unfiltered select used by Fill, GetData and the model-level Enumerate().
            _commandCollection[QueryIndex_GetData] = CreateCommand("SELECT * FROM TBL_Sensor");

            // Deletes by key alone. The value is set directly by DeleteById, so the declared
            // Original row version only matters if an adapter binds this command to a DataRow.
            _commandCollection[QueryIndex_DeleteById] = CreateCommand("DELETE FROM TBL_Sensor WHERE (Identifier = @Identifier)");
            _commandCollection[QueryIndex_DeleteById].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Original, false));

            // Removes all sensors of one group in one statement. A null group id binds DBNull, and
            // since '=' with NULL matches nothing, no rows are deleted.
            _commandCollection[QueryIndex_DeleteBySensorGroupId] = CreateCommand("DELETE\r\nFROM TBL_Sensor\r\nWHERE TBL_Sensor.SensorGroupId = @sensorGroupId");
            _commandCollection[QueryIndex_DeleteBySensorGroupId].Parameters.Add(CreateParameter("@sensorGroupId", SqlDbType.UniqueIdentifier, 16, "SensorGroupId", DataRowVersion.Original, false));

            _commandCollection[QueryIndex_GetDataById] = CreateCommand("SELECT BaseUnit, EventReading, ExclusionStatus, IDStrings, Identifier, LastReadingDate, LastUpdateDate, Linearization, LowCritical, LowerCriticalRearm, LowerNonrecoverable, LowerNonrecoverableRearm, LowerWarningRearm, ModifierUnit, NonLowCritical, NonUpperCritical, ReadingState, ReadingValue, RecordID, SDRBytes, SensorGroupId, SensorNumber, SensorTypeValue, SensorUnit, Status, ThreadId, UpperCritical, UpperCriticalRearm, UpperNonrecoverable, UpperNonrecoverableRearm, UpperWarningRearm FROM TBL_Sensor WHERE (Identifier = @Identifier)");
            _commandCollection[QueryIndex_GetDataById].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Current, false));

            // Finds the sensors of one machine by joining through TBL_SensorGroup on MachineId.
            // @reverseFlag is compared with the sensor's Linearization column.
            _commandCollection[QueryIndex_GetDataByReverseFlag] = CreateCommand("SELECT ss.BaseUnit, ss.EventReading, ss.ExclusionStatus, ss.IDStrings, ss.Identifier, ss.LastReadingDate, ss.LastUpdateDate, ss.Linearization, ss.LowCritical, ss.LowerCriticalRearm, ss.LowerNonrecoverable, ss.LowerNonrecoverableRearm, ss.LowerWarningRearm, ss.ModifierUnit, ss.NonLowCritical, ss.NonUpperCritical, ss.ReadingState, ss.ReadingValue, ss.RecordID, ss.SDRBytes, ss.SensorGroupId, ss.SensorNumber, ss.SensorTypeValue, ss.SensorUnit, ss.Status, ss.ThreadId, ss.UpperCritical, ss.UpperCriticalRearm, ss.UpperNonrecoverable, ss.UpperNonrecoverableRearm, ss.UpperWarningRearm FROM TBL_SensorGroup AS sg INNER JOIN TBL_Sensor AS ss ON sg.Identifier = ss.SensorGroupId WHERE (sg.MachineId = @identifier) AND (ss.Linearization = @reverseFlag)");
            _commandCollection[QueryIndex_GetDataByReverseFlag].Parameters.Add(CreateParameter("@identifier", SqlDbType.UniqueIdentifier, 16, "MachineId", DataRowVersion.Current, false));
            _commandCollection[QueryIndex_GetDataByReverseFlag].Parameters.Add(CreateParameter("@reverseFlag", SqlDbType.Int, 4, "Linearization", DataRowVersion.Current, false));

            // Returns the machine's sensors ordered by the group's SensorTypeValue and then by
            // SensorNumber, and that order is what Enumerate(machineId) yields.
            _commandCollection[QueryIndex_GetDataBySensor] = CreateCommand("SELECT Sensor.BaseUnit, Sensor.EventReading, Sensor.ExclusionStatus, Sensor.IDStrings, Sensor.Identifier, Sensor.LastReadingDate, Sensor.LastUpdateDate, Sensor.Linearization, Sensor.LowCritical, Sensor.LowerCriticalRearm, Sensor.LowerNonrecoverable, Sensor.LowerNonrecoverableRearm, Sensor.LowerWarningRearm, Sensor.ModifierUnit, Sensor.NonLowCritical, Sensor.NonUpperCritical, Sensor.ReadingState, Sensor.ReadingValue, Sensor.RecordID, Sensor.SDRBytes, Sensor.SensorGroupId, Sensor.SensorNumber, Sensor.SensorTypeValue, Sensor.SensorUnit, Sensor.Status, Sensor.ThreadId, Sensor.UpperCritical, Sensor.UpperCriticalRearm, Sensor.UpperNonrecoverable, Sensor.UpperNonrecoverableRearm, Sensor.UpperWarningRearm FROM TBL_Sensor AS Sensor INNER JOIN TBL_SensorGroup AS SensorGroup ON Sensor.SensorGroupId = SensorGroup.Identifier WHERE (SensorGroup.MachineId = @machineId) ORDER BY SensorGroup.SensorTypeValue, Sensor.SensorNumber");
            _commandCollection[QueryIndex_GetDataBySensor].Parameters.Add(CreateParameter("@machineId", SqlDbType.UniqueIdentifier, 16, "MachineId", DataRowVersion.Current, false));

            // Filters on the sensor row's own SensorTypeValue, not the group's, together with the
            // machine id and the sensor number.
            _commandCollection[QueryIndex_GetDataBySensorTypeAndSensorNumber] = CreateCommand("SELECT ss.BaseUnit, ss.EventReading, ss.ExclusionStatus, ss.IDStrings, ss.Identifier, ss.LastReadingDate, ss.LastUpdateDate, ss.Linearization, ss.LowCritical, ss.LowerCriticalRearm, ss.LowerNonrecoverable, ss.LowerNonrecoverableRearm, ss.LowerWarningRearm, ss.ModifierUnit, ss.NonLowCritical, ss.NonUpperCritical, ss.ReadingState, ss.ReadingValue, ss.RecordID, ss.SDRBytes, ss.SensorGroupId, ss.SensorNumber, ss.SensorTypeValue, ss.SensorUnit, ss.Status, ss.ThreadId, ss.UpperCritical, ss.UpperCriticalRearm, ss.UpperNonrecoverable, ss.UpperNonrecoverableRearm, ss.UpperWarningRearm FROM TBL_SensorGroup AS sg INNER JOIN TBL_Sensor AS ss ON sg.Identifier = ss.SensorGroupId WHERE (sg.MachineId = @machineId) AND (ss.SensorTypeValue = @sensorType) AND (ss.SensorNumber = @sensorNumber)");
            _commandCollection[QueryIndex_GetDataBySensorTypeAndSensorNumber].Parameters.Add(CreateParameter("@machineId", SqlDbType.UniqueIdentifier, 16, "MachineId", DataRowVersion.Current, false));
            _commandCollection[QueryIndex_GetDataBySensorTypeAndSensorNumber].Parameters.Add(CreateParameter("@sensorType", SqlDbType.Int, 4, "SensorTypeValue", DataRowVersion.Current, false));
            _commandCollection[QueryIndex_GetDataBySensorTypeAndSensorNumber].Parameters.Add(CreateParameter("@sensorNumber", SqlDbType.Int, 4, "SensorNumber", DataRowVersion.Current, false));

            // OUTPUT Inserted.Identifier returns the key the database assigns, and InsertAndGetId
            // reads it with ExecuteScalar as the first column of the first row. Here the
            // parameters get explicit sizes from GetQuerySize: 16 for uniqueidentifier, 4 for int
            // and int.MaxValue for nvarchar.
            _commandCollection[QueryIndex_InsertAndGetId] = CreateCommand("INSERT INTO  TBL_Sensor\r\n                        (SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical, NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, \r\n                        SensorUnit, ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate, ThreadId, LastUpdateDate, UpperCriticalRearm, UpperWarningRearm, \r\n                        LowerCriticalRearm, LowerWarningRearm, UpperNonrecoverable, UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm)\r\nOUTPUT          Inserted.Identifier\r\nVALUES          (@SensorGroupId,@SensorNumber,@RecordID,@IDStrings,@LowCritical,@NonLowCritical,@NonUpperCritical,@UpperCritical,@SDRBytes,@SensorTypeValue,@EventReading,@BaseUnit,@SensorUnit,@ModifierUnit,@Linearization,@ReadingValue,@ReadingState,@Status,@ExclusionStatus,@LastReadingDate,@ThreadId,@LastUpdateDate,@UpperCriticalRearm,@UpperWarningRearm,@LowerCriticalRearm,@LowerWarningRearm,@UpperNonrecoverable,@UpperNonrecoverableRearm,@LowerNonrecoverable,@LowerNonrecoverableRearm)");
            AddCurrentParameters(_commandCollection[QueryIndex_InsertAndGetId], InsertAndGetIdColumns, true);

            // MAX yields NULL when no rows join, or when every joined LastReadingDate is NULL. In
            // both cases ScalarByLastReadingDate returns null.
            _commandCollection[QueryIndex_ScalarByLastReadingDate] = CreateCommand("SELECT MAX(ss.LastReadingDate)\r\nFROM TBL_SensorGroup sg INNER JOIN TBL_Sensor ss\r\n\tON sg.Identifier = ss.SensorGroupId\r\nWHERE sg.MachineId = @identifier\r\n");
            _commandCollection[QueryIndex_ScalarByLastReadingDate].Parameters.Add(CreateParameter("@identifier", SqlDbType.UniqueIdentifier, 16, "MachineId", DataRowVersion.Current, false));

            // The WHERE clause uses the same @Identifier that SET assigns, so the key itself never
            // changes. An unknown key affects 0 rows.
            _commandCollection[QueryIndex_UpdateById] = CreateCommand("UPDATE          TBL_Sensor\r\nSET                  Identifier = @Identifier, SensorGroupId = @SensorGroupId, SensorNumber = @SensorNumber, RecordID = @RecordID, IDStrings = @IDStrings, LowCritical = @LowCritical, \r\n                        NonLowCritical = @NonLowCritical, NonUpperCritical = @NonUpperCritical, UpperCritical = @UpperCritical, SDRBytes = @SDRBytes, SensorTypeValue = @SensorTypeValue, \r\n                        EventReading = @EventReading, BaseUnit = @BaseUnit, SensorUnit = @SensorUnit, ModifierUnit = @ModifierUnit, Linearization = @Linearization, ReadingValue = @ReadingValue, \r\n                        ReadingState = @ReadingState, Status = @Status, ExclusionStatus = @ExclusionStatus, LastReadingDate = @LastReadingDate, ThreadId = @ThreadId, \r\n                        LastUpdateDate = @LastUpdateDate, UpperWarningRearm = @UpperWarningRearm, UpperCriticalRearm = @UpperCriticalRearm, LowerCriticalRearm = @LowerCriticalRearm, \r\n                        LowerWarningRearm = @LowerWarningRearm, UpperNonrecoverable = @UpperNonrecoverable, UpperNonrecoverableRearm = @UpperNonrecoverableRearm, \r\n                        LowerNonrecoverable = @LowerNonrecoverable, LowerNonrecoverableRearm = @LowerNonrecoverableRearm\r\nWHERE             (Identifier = @Identifier)");
            AddCurrentParameters(_commandCollection[QueryIndex_UpdateById], UpdateByIdColumns, true);
        }

        /// <summary>
        /// Loads every sensor row into the given table, clearing it first when ClearBeforeFill is
        /// set, and returns the row count the adapter reports.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, true)]
        public virtual int Fill(Sensor.TBL_SensorDataTable dataTable)
        {
            SelectQuery(QueryIndex_GetData);
            return FillTable(dataTable);
        }

        /// <summary>
        /// Same query as Fill, but into a new table that is returned.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual Sensor.TBL_SensorDataTable GetData()
        {
            SelectQuery(QueryIndex_GetData);
            return GetTable();
        }

        /// <summary>
        /// Loads at most the rows with the given key, since the query matches on Identifier.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillById(Sensor.TBL_SensorDataTable dataTable, Guid Identifier)
        {
            SelectQuery(QueryIndex_GetDataById, Identifier);
            return FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual Sensor.TBL_SensorDataTable GetDataById(Guid Identifier)
        {
            SelectQuery(QueryIndex_GetDataById, Identifier);
            return GetTable();
        }

        /// <summary>
        /// A null identifier or flag binds DBNull, and the '=' comparisons of the query then match
        /// no rows, so the table stays empty apart from any rows kept when ClearBeforeFill is off.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByReverseFlag(Sensor.TBL_SensorDataTable dataTable, Guid? identifier, int? reverseFlag)
        {
            SelectQuery(QueryIndex_GetDataByReverseFlag, identifier, reverseFlag);
            return FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual Sensor.TBL_SensorDataTable GetDataByReverseFlag(Guid? identifier, int? reverseFlag)
        {
            SelectQuery(QueryIndex_GetDataByReverseFlag, identifier, reverseFlag);
            return GetTable();
        }

        /// <summary>
        /// Rows come in the query's order, sorted by the group's SensorTypeValue and then by
        /// SensorNumber.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillBySensor(Sensor.TBL_SensorDataTable dataTable, Guid? machineId)
        {
            SelectQuery(QueryIndex_GetDataBySensor, machineId);
            return FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual Sensor.TBL_SensorDataTable GetDataBySensor(Guid? machineId)
        {
            SelectQuery(QueryIndex_GetDataBySensor, machineId);
            return GetTable();
        }

        /// <summary>
        /// All three filters must match. A null argument binds DBNull and matches nothing.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillBySensorTypeAndSensorNumber(Sensor.TBL_SensorDataTable dataTable, Guid? machineId, int? sensorType, int? sensorNumber)
        {
            SelectQuery(QueryIndex_GetDataBySensorTypeAndSensorNumber, machineId, sensorType, sensorNumber);
            return FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual Sensor.TBL_SensorDataTable GetDataBySensorTypeAndSensorNumber(Guid? machineId, int? sensorType, int? sensorNumber)
        {
            SelectQuery(QueryIndex_GetDataBySensorTypeAndSensorNumber, machineId, sensorType, sensorNumber);
            return GetTable();
        }

        /// <summary>
        /// Each Update overload that takes rows hands them to the adapter. The adapter runs
        /// InsertCommand, UpdateCommand or DeleteCommand for each changed row according to its
        /// RowState and returns the number of rows it processed.
        /// </summary>
        public virtual int Update(Sensor.TBL_SensorDataTable dataTable)
        {
            return this.Adapter.Update(dataTable);
        }

        public virtual int Update(Sensor dataSet)
        {
            // Works on the data set's table named TBL_Sensor, the same name the mapping uses as
            // its DataSetTable.
            return this.Adapter.Update(dataSet, "TBL_Sensor");
        }

        public virtual int Update(DataRow dataRow)
        {
            // Wraps the single row in an array so the same per-row command choice applies.
            return this.Adapter.Update(new DataRow[] { dataRow });
        }

        public virtual int Update(DataRow[] dataRows)
        {
            return this.Adapter.Update(dataRows);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public virtual int Delete(Guid Original_Identifier, Guid? Original_SensorGroupId, int? Original_SensorNumber, int? Original_RecordID, int? Original_SensorTypeValue, int? Original_EventReading, int? Original_BaseUnit, int? Original_SensorUnit, int? Original_ModifierUnit, int? Original_Linearization, int? Original_Status, bool? Original_ExclusionStatus, DateTime? Original_LastReadingDate, DateTime? Original_LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.DeleteCommand.Parameters;
            parameters[0].Value = Original_Identifier;
            SetOriginalValues(parameters, 1,
                Original_SensorGroupId, Original_SensorNumber, Original_RecordID, Original_SensorTypeValue,
                Original_EventReading, Original_BaseUnit, Original_SensorUnit, Original_ModifierUnit,
                Original_Linearization, Original_Status, Original_ExclusionStatus, Original_LastReadingDate,
                Original_LastUpdateDate);
            return Execute(this.Adapter.DeleteCommand, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Inserts a row with a caller-chosen Identifier, binding all 31 arguments in TableColumns
        /// order, with nulls becoming DBNull. Returns the affected row count.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public virtual int Insert(Guid Identifier, Guid? SensorGroupId, int? SensorNumber, int? RecordID, string IDStrings, string LowCritical, string NonLowCritical, string NonUpperCritical, string UpperCritical, string SDRBytes, int? SensorTypeValue, int? EventReading, int? BaseUnit, int? SensorUnit, int? ModifierUnit, int? Linearization, string ReadingValue, string ReadingState, int? Status, bool? ExclusionStatus, DateTime? LastReadingDate, string UpperCriticalRearm, string UpperWarningRearm, string LowerCriticalRearm, string LowerWarningRearm, string UpperNonrecoverable, string UpperNonrecoverableRearm, string LowerNonrecoverable, string LowerNonrecoverableRearm, string ThreadId, DateTime? LastUpdateDate)
        {
            SetValues(this.Adapter.InsertCommand.Parameters, 0,
                Identifier, SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical,
                NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit,
                ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate,
                UpperCriticalRearm, UpperWarningRearm, LowerCriticalRearm, LowerWarningRearm, UpperNonrecoverable,
                UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm, ThreadId, LastUpdateDate);
            return Execute(this.Adapter.InsertCommand, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Current values fill parameters 0 to 30, Original_Identifier goes to 31, and the original
        /// pairs start at 32. Original_SensorGroupId sets IsNull_SensorGroupId at 32 and its value
        /// at 33, and Original_LastUpdateDate (i = 12) lands at 56 and 57. Returns 0 when a
        /// concurrency column no longer matches.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Guid Identifier, Guid? SensorGroupId, int? SensorNumber, int? RecordID, string IDStrings, string LowCritical, string NonLowCritical, string NonUpperCritical, string UpperCritical, string SDRBytes, int? SensorTypeValue, int? EventReading, int? BaseUnit, int? SensorUnit, int? ModifierUnit, int? Linearization, string ReadingValue, string ReadingState, int? Status, bool? ExclusionStatus, DateTime? LastReadingDate, string UpperCriticalRearm, string UpperWarningRearm, string LowerCriticalRearm, string LowerWarningRearm, string UpperNonrecoverable, string UpperNonrecoverableRearm, string LowerNonrecoverable, string LowerNonrecoverableRearm, string ThreadId, DateTime? LastUpdateDate, Guid Original_Identifier, Guid? Original_SensorGroupId, int? Original_SensorNumber, int? Original_RecordID, int? Original_SensorTypeValue, int? Original_EventReading, int? Original_BaseUnit, int? Original_SensorUnit, int? Original_ModifierUnit, int? Original_Linearization, int? Original_Status, bool? Original_ExclusionStatus, DateTime? Original_LastReadingDate, DateTime? Original_LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.UpdateCommand.Parameters;
            SetValues(parameters, 0,
                Identifier, SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical,
                NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit,
                ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate,
                UpperCriticalRearm, UpperWarningRearm, LowerCriticalRearm, LowerWarningRearm, UpperNonrecoverable,
                UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm, ThreadId, LastUpdateDate);
            parameters[31].Value = Original_Identifier;
            SetOriginalValues(parameters, 32,
                Original_SensorGroupId, Original_SensorNumber, Original_RecordID, Original_SensorTypeValue,
                Original_EventReading, Original_BaseUnit, Original_SensorUnit, Original_ModifierUnit,
                Original_Linearization, Original_Status, Original_ExclusionStatus, Original_LastReadingDate,
                Original_LastUpdateDate);
            return Execute(this.Adapter.UpdateCommand, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Overload without a new Identifier. It passes Original_Identifier as the new key, so the
        /// row keeps its key while the other columns change under the same concurrency checks.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Guid? SensorGroupId, int? SensorNumber, int? RecordID, string IDStrings, string LowCritical, string NonLowCritical, string NonUpperCritical, string UpperCritical, string SDRBytes, int? SensorTypeValue, int? EventReading, int? BaseUnit, int? SensorUnit, int? ModifierUnit, int? Linearization, string ReadingValue, string ReadingState, int? Status, bool? ExclusionStatus, DateTime? LastReadingDate, string UpperCriticalRearm, string UpperWarningRearm, string LowerCriticalRearm, string LowerWarningRearm, string UpperNonrecoverable, string UpperNonrecoverableRearm, string LowerNonrecoverable, string LowerNonrecoverableRearm, string ThreadId, DateTime? LastUpdateDate, Guid Original_Identifier, Guid? Original_SensorGroupId, int? Original_SensorNumber, int? Original_RecordID, int? Original_SensorTypeValue, int? Original_EventReading, int? Original_BaseUnit, int? Original_SensorUnit, int? Original_ModifierUnit, int? Original_Linearization, int? Original_Status, bool? Original_ExclusionStatus, DateTime? Original_LastReadingDate, DateTime? Original_LastUpdateDate)
        {
            return Update(Original_Identifier, SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical, NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit, ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate, UpperCriticalRearm, UpperWarningRearm, LowerCriticalRearm, LowerWarningRearm, UpperNonrecoverable, UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm, ThreadId, LastUpdateDate, Original_Identifier, Original_SensorGroupId, Original_SensorNumber, Original_RecordID, Original_SensorTypeValue, Original_EventReading, Original_BaseUnit, Original_SensorUnit, Original_ModifierUnit, Original_Linearization, Original_Status, Original_ExclusionStatus, Original_LastReadingDate, Original_LastUpdateDate);
        }

        /// <summary>
        /// Deletes by key alone, without the concurrency checks of the adapter's DeleteCommand.
        /// Returns 0 when no row has that key.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteById(Guid Identifier)
        {
            SqlCommand command = CommandCollection[QueryIndex_DeleteById];
            command.Parameters[0].Value = Identifier;
            return Execute(command, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Deletes every sensor whose SensorGroupId equals the argument and returns how many were
        /// removed.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteBySensorGroupId(Guid? sensorGroupId)
        {
            SqlCommand command = CommandCollection[QueryIndex_DeleteBySensorGroupId];
            SetValues(command.Parameters, 0, sensorGroupId);
            return Execute(command, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Binds its 30 arguments in InsertAndGetIdColumns order. It returns the database-generated
        /// Identifier as a boxed Guid, or null when the scalar comes back null or as DBNull. Create
        /// in the model writer casts this result to Guid.
        /// </summary>
        public virtual object InsertAndGetId(Guid? SensorGroupId, int? SensorNumber, int? RecordID, string IDStrings, string LowCritical, string NonLowCritical, string NonUpperCritical, string UpperCritical, string SDRBytes, int? SensorTypeValue, int? EventReading, int? BaseUnit, int? SensorUnit, int? ModifierUnit, int? Linearization, string ReadingValue, string ReadingState, int? Status, bool? ExclusionStatus, DateTime? LastReadingDate, string ThreadId, DateTime? LastUpdateDate, string UpperCriticalRearm, string UpperWarningRearm, string LowerCriticalRearm, string LowerWarningRearm, string UpperNonrecoverable, string UpperNonrecoverableRearm, string LowerNonrecoverable, string LowerNonrecoverableRearm)
        {
            SqlCommand command = CommandCollection[QueryIndex_InsertAndGetId];
            SetValues(command.Parameters, 0,
                SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical, NonUpperCritical,
                UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit, ModifierUnit,
                Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate, ThreadId,
                LastUpdateDate, UpperCriticalRearm, UpperWarningRearm, LowerCriticalRearm, LowerWarningRearm,
                UpperNonrecoverable, UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm);
            // ExecuteScalar takes the first column of the first row, which is the OUTPUT
            // Identifier.
            object result = Execute(command, c => c.ExecuteScalar());
            if (result == null || result is DBNull)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Returns the latest LastReadingDate across the machine's sensors exactly as the database
        /// gives it, with no DateTimeKind set. Returns null for no matching rows or a NULL maximum.
        /// </summary>
        public virtual DateTime? ScalarByLastReadingDate(Guid? identifier)
        {
            SqlCommand command = CommandCollection[QueryIndex_ScalarByLastReadingDate];
            SetValues(command.Parameters, 0, identifier);
            object result = Execute(command, c => c.ExecuteScalar());
            if (result == null || result is DBNull)
            {
                return null;
            }
            // A non-null scalar from MAX over a datetime column unboxes directly to DateTime.
            return (DateTime)result;
        }

        /// <summary>
        /// Binds the arguments in UpdateByIdColumns order with no concurrency checks and returns
        /// the affected count. Update(Sensor model) depends on this argument order.
        /// </summary>
        public virtual int UpdateById(Guid Identifier, Guid? SensorGroupId, int? SensorNumber, int? RecordID, string IDStrings, string LowCritical, string NonLowCritical, string NonUpperCritical, string UpperCritical, string SDRBytes, int? SensorTypeValue, int? EventReading, int? BaseUnit, int? SensorUnit, int? ModifierUnit, int? Linearization, string ReadingValue, string ReadingState, int? Status, bool? ExclusionStatus, DateTime? LastReadingDate, string ThreadId, DateTime? LastUpdateDate, string UpperWarningRearm, string UpperCriticalRearm, string LowerCriticalRearm, string LowerWarningRearm, string UpperNonrecoverable, string UpperNonrecoverableRearm, string LowerNonrecoverable, string LowerNonrecoverableRearm)
        {
            SqlCommand command = CommandCollection[QueryIndex_UpdateById];
            SetValues(command.Parameters, 0,
                Identifier, SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical,
                NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit,
                ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate,
                ThreadId, LastUpdateDate, UpperWarningRearm, UpperCriticalRearm, LowerCriticalRearm,
                LowerWarningRearm, UpperNonrecoverable, UpperNonrecoverableRearm, LowerNonrecoverable,
                LowerNonrecoverableRearm);
            return Execute(command, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs once per instance. Reading Adapter, Connection and CommandCollection here builds
        /// any of them that were never used, before they are handed to DisposeTableAdapter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                DisposeTableAdapter(this.Adapter, Connection, CommandCollection);
                base.Dispose(disposing);
                disposed = true;
            }
        }

        /// <summary>
        /// Each command holds Connection as it is at creation time, and later connection changes
        /// reach it only through the Connection setter.
        /// </summary>
        private SqlCommand CreateCommand(string commandText)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = Connection;
            command.CommandText = commandText;
            command.CommandType = CommandType.Text;
            return command;
        }

        /// <summary>
        /// Creates an input parameter with precision and scale 0, no initial value and empty XML
        /// schema fields. sourceColumn and version tell the adapter which DataRow value to copy
        /// during Adapter.Update. The direct methods set Value themselves instead.
        /// </summary>
        private static SqlParameter CreateParameter(string name, SqlDbType type, int size, string sourceColumn, DataRowVersion version, bool sourceColumnNullMapping)
        {
            return new SqlParameter(name, type, size, ParameterDirection.Input, 0, 0, sourceColumn, version, sourceColumnNullMapping, null, "", "", "");
        }

        /// <summary>
        /// Gives the parameter size for commands built with sized = true. The fixed widths are
        /// uniqueidentifier 16, int 4, bit 1 and datetime 8. Every other type, here the nvarchar
        /// columns, gets int.MaxValue.
        /// </summary>
        private static int GetQuerySize(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.UniqueIdentifier:
                    return 16;
                case SqlDbType.Int:
                    return 4;
                case SqlDbType.Bit:
                    return 1;
                case SqlDbType.DateTime:
                    return 8;
                default:
                    return int.MaxValue;
            }
        }

        private static void AddCurrentParameters(SqlCommand command, IEnumerable<string> columns, bool sized)
        {
            foreach (string column in columns)
            {
                SqlDbType type = ColumnTypes[column];
                command.Parameters.Add(CreateParameter("@" + column, type, sized ? GetQuerySize(type) : 0, column, DataRowVersion.Current, false));
            }
        }

        private static void AddOriginalParameters(SqlCommand command)
        {
            command.Parameters.Add(CreateParameter("@Original_Identifier", SqlDbType.UniqueIdentifier, 0, "Identifier", DataRowVersion.Original, false));
            foreach (string column in OriginalColumns)
            {
                command.Parameters.Add(CreateParameter("@IsNull_" + column, SqlDbType.Int, 0, column, DataRowVersion.Original, true));
                command.Parameters.Add(CreateParameter("@Original_" + column, ColumnTypes[column], 0, column, DataRowVersion.Original, false));
            }
        }

        /// <summary>
        /// Writes values into consecutive parameters from start, replacing null with DBNull.Value
        /// so the database receives SQL NULL. More values than parameters past start make the
        /// collection indexer throw.
        /// </summary>
        private static void SetValues(SqlParameterCollection parameters, int start, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                parameters[start + i].Value = values[i] ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Fills IsNull_/Original_ pairs with a stride of 2. For the value at i, the flag goes to
        /// start + 2i (1 for null, 0 otherwise) and the value, or DBNull, goes to start + 2i + 1.
        /// With start 1 and i = 2 this writes to parameters 5 and 6.
        /// </summary>
        private static void SetOriginalValues(SqlParameterCollection parameters, int start, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                parameters[start + 2 * i].Value = values[i] == null ? 1 : 0;
                parameters[start + 2 * i + 1].Value = values[i] ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Runs one command with its connection open and returns whatever the action returns.
        /// </summary>
        private static TResult Execute<TResult>(SqlCommand command, Func<SqlCommand, TResult> action)
        {
            ConnectionState previousState = command.Connection.State;
            // Tests the Open flag bitwise, so an open connection that is also executing or
            // fetching is not opened a second time.
            if ((command.Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                command.Connection.Open();
            }
            try
            {
                return action(command);
            }
            finally
            {
                // Only a connection that was Closed before the call is closed again, and the
                // finally block does this even when the action throws. A connection a caller or a
                // session already opened stays open.
                if (previousState == ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Points the adapter's shared SelectCommand at the chosen prepared command and binds
        /// values to its parameters from index 0. The choice stays in place until the next call, so
        /// FillTable or GetTable must run right after it.
        /// </summary>
        private void SelectQuery(int index, params object[] values)
        {
            this.Adapter.SelectCommand = CommandCollection[index];
            SetValues(this.Adapter.SelectCommand.Parameters, 0, values);
        }

        private int FillTable(Sensor.TBL_SensorDataTable dataTable)
        {
            if (ClearBeforeFill)
            {
                dataTable.Clear();
            }
            // Adapter.Fill opens the connection if needed, restores its state afterwards and
            // returns the number of rows added or refreshed.
            return this.Adapter.Fill(dataTable);
        }

        /// <summary>
        /// Always fills a new table, so ClearBeforeFill has no effect here, and the row count from
        /// Fill is discarded.
        /// </summary>
        private Sensor.TBL_SensorDataTable GetTable()
        {
            Sensor.TBL_SensorDataTable dataTable = new Sensor.TBL_SensorDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
    }
}
