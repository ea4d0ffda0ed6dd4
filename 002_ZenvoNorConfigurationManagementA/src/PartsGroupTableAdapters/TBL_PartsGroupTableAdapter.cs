/*
 * Reads and writes the TBL_PartsGroup table in SQL Server, both as a typed-DataSet table adapter
 * and as a model-level store for PartsGroup objects. Commands are built lazily. The Adapter holds
 * the insert, update and delete commands used with DataRow batches, while a twelve-slot command
 * array holds the select, delete-by-id, insert-returning-id and update-by-id queries, each found
 * by a QueryIndex constant. Fill and GetData methods pick one of those select commands, set its
 * parameters by position and run it through the adapter. The model methods Create, Update, Delete,
 * Read and Enumerate reuse the same commands and map rows to PartsGroup models through
 * ModelReader. Every command is created on the same lazily built SqlConnection, and the execute
 * helpers open it around a call only when it was closed beforehand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using PartsGroupModel = ZenvoNor.Model.PartsGroup;
using PartsGroupTypeModel = ZenvoNor.Model.PartsGroupType;

namespace ZenvoNor.ConfigurationManagement.Adapter.PartsGroupTableAdapters
{
    /// <summary>
    /// Members used below but not declared in this class, such as m_Session, m_SortKey,
    /// m_TableName, ExtendedParameterDao, SetSessionToCommand and DisposeTableAdapter, come from
    /// ElementTableAdapterBase. The DataObject attributes let design-time data binding list the
    /// Fill, Select, Insert, Update and Delete methods.
    /// </summary>
    [System.ComponentModel.Design.HelpKeyword("vs.data.TableAdapter")]
    [DataObject(true)]
    [Designer("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    internal class TBL_PartsGroupTableAdapter : ElementTableAdapterBase<PartsGroupModel>, IElementTableAdapter<PartsGroupModel>, ITableAdapter<PartsGroupModel>
    {
        /// <summary>
        /// Each QueryIndex constant is the slot of a command in the array built by
        /// InitCommandCollection. That array has 12 slots, so adding a query means adding a
        /// constant, enlarging the array and filling the new slot.
        /// </summary>
        private const int QueryIndex_GetData = 0;
        private const int QueryIndex_DeleteById = 1;
        private const int QueryIndex_GetDataById = 2;
        private const int QueryIndex_GetDataByNicTeamingId = 3;
        private const int QueryIndex_GetDataByPartsGroupId = 4;
        private const int QueryIndex_GetDataByPhysicalGroupId = 5;
        private const int QueryIndex_GetDataByPhysicalGroupIdWithType = 6;
        private const int QueryIndex_GetDataByReverse = 7;
        private const int QueryIndex_GetDataByTargetId = 8;
        private const int QueryIndex_GetDataByTargetIdWithType = 9;
        /// <summary>
        /// InsertAndGetId and UpdateById get their parameters from AddSizedValueParameters, so
        /// their positions differ from the adapter's InsertCommand and UpdateCommand, which start
        /// with Identifier.
        /// </summary>
        private const int QueryIndex_InsertAndGetId = 10;
        private const int QueryIndex_UpdateById = 11;

        /// <summary>
        /// Parallel to ColumnTypes: entry i names the column whose SQL type is ColumnTypes[i], and
        /// both arrays have 17 entries. The order also fixes parameter positions: Identifier at
        /// index 0, then Uuid through LastUpdateDate, which SetCurrentValues fills in that same
        /// order.
        /// </summary>
        private static readonly string[] ColumnNames =
        {
            "Identifier", "Uuid", "Name", "Type", "Description", "Size", "HardwareStatus", "PowerStatus",
            "ManagedStatus", "Number", "SubstanceFlag", "CpuSockets", "CpuThreads", "CpuCores", "LogicalCpus",
            "ThreadId", "LastUpdateDate"
        };

        /// <summary>
        /// Must stay aligned with ColumnNames. Reordering either array shifts every generated
        /// parameter and binds values to the wrong columns.
        /// </summary>
        private static readonly SqlDbType[] ColumnTypes =
        {
            SqlDbType.UniqueIdentifier, SqlDbType.UniqueIdentifier, SqlDbType.NVarChar, SqlDbType.Int, SqlDbType.NVarChar,
            SqlDbType.NVarChar, SqlDbType.Int, SqlDbType.Int, SqlDbType.Int, SqlDbType.Int, SqlDbType.Bit, SqlDbType.Int,
            SqlDbType.Int, SqlDbType.Int, SqlDbType.Int, SqlDbType.NVarChar, SqlDbType.DateTime
        };

        /// <summary>
        /// Row-to-model mapper passed to Utility.ReadModel and Utility.EnumerateModel. It forwards
        /// each reader and the extended-parameter DAO to ModelReader.PartsGroup.
        /// </summary>
        private static readonly Utility.ReadByReader<PartsGroupModel> PartsGroupReader =
            (reader, epDao) => ModelReader.PartsGroup(reader, epDao);

        /// <summary>
        /// Created on first read of the Adapter property, together with its insert, update and
        /// delete commands.
        /// </summary>
        private SqlDataAdapter _adapter;
        /// <summary>
        /// Created on first read of Connection from the application setting. The setter moves every
        /// command already built onto a new connection.
        /// </summary>
        private SqlConnection _connection;
        /// <summary>
        /// Twelve commands indexed by the QueryIndex constants, built on first read of
        /// CommandCollection.
        /// </summary>
        private SqlCommand[] _commandCollection;
        /// <summary>
        /// When true, FillTable empties the target table before loading, so a fill replaces rows
        /// rather than adding to them. The public constructor sets it to true.
        /// </summary>
        private bool _clearBeforeFill;
        /// <summary>
        /// Lets Dispose release the adapter, connection and commands only on its first call.
        /// </summary>
        private bool disposed;

        public TBL_PartsGroupTableAdapter()
        {
            ClearBeforeFill = true;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so ClearBeforeFill is true. It then stores the
        /// session, sets the sort key to the Name column, and passes the session together with the
        /// adapter and command array to SetSessionToCommand. Reading Adapter and CommandCollection
        /// here builds both, along with the connection they share.
        /// </summary>
        internal TBL_PartsGroupTableAdapter(Transaction session) : this()
        {
            m_Session = session;
            m_SortKey = "Name";
            SetSessionToCommand(session, this.Adapter, CommandCollection);
            // Takes the table name from the mapping that InitAdapter adds at index 0, which maps
            // source table "Table" to "TBL_PartsGroup".
            m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        /// <summary>
        /// Builds the adapter on first read. InitAdapter reads Connection in turn, so the
        /// connection exists before any adapter command is attached to it.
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
                // Stored before the adapter and command array are read, so any command they build
                // lazily below picks up this new connection through the getter.
                _connection = value;
                // Reading Adapter and CommandCollection in this setter builds them if they do not
                // exist yet. Existing commands are then moved onto the new connection one by one.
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
                for (int index = 0; index < CommandCollection.Length; index++)
                {
                    if (CommandCollection[index] != null)
                    {
                        CommandCollection[index].Connection = value;
                    }
                }
            }
        }

        /// <summary>
        /// Built once on first read and reused afterwards. Parameter values set by one call stay on
        /// a command until the next call that uses it overwrites them.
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

        public bool ClearBeforeFill
        {
            get { return _clearBeforeFill; }
            set { _clearBeforeFill = value; }
        }

        /// <summary>
        /// Maps the adapter's default source table name to TBL_PartsGroup, with each column mapped
        /// to itself. It then creates the three write commands that Adapter.Update uses for DataRow
        /// batches.
        /// </summary>
        private void InitAdapter()
        {
            _adapter = new SqlDataAdapter();
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TBL_PartsGroup";
            foreach (string column in ColumnNames)
            {
                tableMapping.ColumnMappings.Add(column, column);
            }
            _adapter.TableMappings.Add(tableMapping);

            // Deletes only when the stored row still matches the original values. Identifier and
            // Type are compared directly, while each nullable column uses an IsNull flag so that a
            // null original matches a stored NULL. Name, Description, Size and ThreadId are not
            // part of the condition. When nothing matches, no row is deleted.
            _adapter.DeleteCommand = new SqlCommand();
            _adapter.DeleteCommand.Connection = Connection;
            _adapter.DeleteCommand.CommandText = "DELETE FROM [TBL_PartsGroup] WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_Uuid = 1 AND [Uuid] IS NULL) OR ([Uuid] = @Original_Uuid)) AND ([Type] = @Original_Type) AND ((@IsNull_HardwareStatus = 1 AND [HardwareStatus] IS NULL) OR ([HardwareStatus] = @Original_HardwareStatus)) AND ((@IsNull_PowerStatus = 1 AND [PowerStatus] IS NULL) OR ([PowerStatus] = @Original_PowerStatus)) AND ((@IsNull_ManagedStatus = 1 AND [ManagedStatus] IS NULL) OR ([ManagedStatus] = @Original_ManagedStatus)) AND ((@IsNull_Number = 1 AND [Number] IS NULL) OR ([Number] = @Original_Number)) AND ((@IsNull_SubstanceFlag = 1 AND [SubstanceFlag] IS NULL) OR ([SubstanceFlag] = @Original_SubstanceFlag)) AND ((@IsNull_CpuSockets = 1 AND [CpuSockets] IS NULL) OR ([CpuSockets] = @Original_CpuSockets)) AND ((@IsNull_CpuThreads = 1 AND [CpuThreads] IS NULL) OR ([CpuThreads] = @Original_CpuThreads)) AND ((@IsNull_CpuCores = 1 AND [CpuCores] IS NULL) OR ([CpuCores] = @Original_CpuCores)) AND ((@IsNull_LogicalCpus = 1 AND [LogicalCpus] IS NULL) OR ([LogicalCpus] = @Original_LogicalCpus)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)))";
            _adapter.DeleteCommand.CommandType = CommandType.Text;
            // Adds 24 parameters, indices 0 to 23, in the order the WHERE clause uses them.
            // SetOriginalValues addresses them by these positions.
            AddOriginalParameters(_adapter.DeleteCommand.Parameters);

            _adapter.InsertCommand = new SqlCommand();
            _adapter.InsertCommand.Connection = Connection;
            // Writes all 17 columns, including a caller-supplied Identifier, then selects the
            // stored row back by that Identifier. When run through Adapter.Update, the second
            // statement gives the adapter a row to refresh the DataRow from.
            _adapter.InsertCommand.CommandText = "INSERT INTO [TBL_PartsGroup] ([Identifier], [Uuid], [Name], [Type], [Description], [Size], [HardwareStatus], [PowerStatus], [ManagedStatus], [Number], [SubstanceFlag], [CpuSockets], [CpuThreads], [CpuCores], [LogicalCpus], [ThreadId], [LastUpdateDate]) VALUES (@Identifier, @Uuid, @Name, @Type, @Description, @Size, @HardwareStatus, @PowerStatus, @ManagedStatus, @Number, @SubstanceFlag, @CpuSockets, @CpuThreads, @CpuCores, @LogicalCpus, @ThreadId, @LastUpdateDate);\r\nSELECT Identifier, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate FROM TBL_PartsGroup WHERE (Identifier = @Identifier)";
            _adapter.InsertCommand.CommandType = CommandType.Text;
            // Seventeen parameters with size 0 and Identifier at index 0; Insert sets them by
            // these positions.
            AddCurrentParameters(_adapter.InsertCommand.Parameters);

            _adapter.UpdateCommand = new SqlCommand();
            _adapter.UpdateCommand.Connection = Connection;
            // Sets all 17 columns, Identifier included, under the same original-value condition as
            // the delete command. It then selects the row back by its new Identifier.
            _adapter.UpdateCommand.CommandText = "UPDATE [TBL_PartsGroup] SET [Identifier] = @Identifier, [Uuid] = @Uuid, [Name] = @Name, [Type] = @Type, [Description] = @Description, [Size] = @Size, [HardwareStatus] = @HardwareStatus, [PowerStatus] = @PowerStatus, [ManagedStatus] = @ManagedStatus, [Number] = @Number, [SubstanceFlag] = @SubstanceFlag, [CpuSockets] = @CpuSockets, [CpuThreads] = @CpuThreads, [CpuCores] = @CpuCores, [LogicalCpus] = @LogicalCpus, [ThreadId] = @ThreadId, [LastUpdateDate] = @LastUpdateDate WHERE (([Identifier] = @Original_Identifier) AND ((@IsNull_Uuid = 1 AND [Uuid] IS NULL) OR ([Uuid] = @Original_Uuid)) AND ([Type] = @Original_Type) AND ((@IsNull_HardwareStatus = 1 AND [HardwareStatus] IS NULL) OR ([HardwareStatus] = @Original_HardwareStatus)) AND ((@IsNull_PowerStatus = 1 AND [PowerStatus] IS NULL) OR ([PowerStatus] = @Original_PowerStatus)) AND ((@IsNull_ManagedStatus = 1 AND [ManagedStatus] IS NULL) OR ([ManagedStatus] = @Original_ManagedStatus)) AND ((@IsNull_Number = 1 AND [Number] IS NULL) OR ([Number] = @Original_Number)) AND ((@IsNull_SubstanceFlag = 1 AND [SubstanceFlag] IS NULL) OR ([SubstanceFlag] = @Original_SubstanceFlag)) AND ((@IsNull_CpuSockets = 1 AND [CpuSockets] IS NULL) OR ([CpuSockets] = @Original_CpuSockets)) AND ((@IsNull_CpuThreads = 1 AND [CpuThreads] IS NULL) OR ([CpuThreads] = @Original_CpuThreads)) AND ((@IsNull_CpuCores = 1 AND [CpuCores] IS NULL) OR ([CpuCores] = @Original_CpuCores)) AND ((@IsNull_LogicalCpus = 1 AND [LogicalCpus] IS NULL) OR ([LogicalCpus] = @Original_LogicalCpus)) AND ((@IsNull_LastUpdateDate = 1 AND [LastUpdateDate] IS NULL) OR ([LastUpdateDate] = @Original_LastUpdateDate)));\r\nSELECT Identifier, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate FROM TBL_PartsGroup WHERE (Identifier = @Identifier)";
            _adapter.UpdateCommand.CommandType = CommandType.Text;
            // The 17 current-value parameters take indices 0 to 16, and the 24 original-value
            // parameters follow from index 17. The full Update overload passes 17 as the offset to
            // SetOriginalValues for this reason.
            AddCurrentParameters(_adapter.UpdateCommand.Parameters);
            AddOriginalParameters(_adapter.UpdateCommand.Parameters);
        }

        /// <summary>
        /// Only the connection string is set here. The execute helpers open the connection when
        /// needed, and Adapter.Fill opens a closed connection itself.
        /// </summary>
        private void InitConnection()
        {
            _connection = new SqlConnection();
            _connection.ConnectionString = ZenvoNor.ConfigurationManagement.Properties.Settings.Default.pvminfConnectionString;
        }

        private void InitCommandCollection()
        {
            // Holds slots 0 through 11; each slot below is filled at its QueryIndex.
            _commandCollection = new SqlCommand[12];

            _commandCollection[QueryIndex_GetData] = CreateCommand("SELECT * FROM TBL_PartsGroup");

            // Deletes by Identifier alone, with no comparison of other columns. The parameter
            // reads the Original row version if it is ever bound to DataRows.
            _commandCollection[QueryIndex_DeleteById] = CreateCommand("DELETE FROM TBL_PartsGroup\r\nWHERE           (Identifier = @Identifier)");
            _commandCollection[QueryIndex_DeleteById].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Original, false));

            _commandCollection[QueryIndex_GetDataById] = CreateCommand("SELECT CpuCores, CpuSockets, CpuThreads, Description, HardwareStatus, Identifier, LastUpdateDate, LogicalCpus, ManagedStatus, Name, Number, PowerStatus, Size, SubstanceFlag, ThreadId, Type, Uuid FROM TBL_PartsGroup WHERE (Identifier = @Identifier)");
            _commandCollection[QueryIndex_GetDataById].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Current, false));

            // Goes from a virtual NIC to its real NICs in TBL_NicTeamingRelation, then to parts
            // groups whose relation targets one of those NICs. DISTINCT keeps a group once even
            // when several NICs of the team point to it.
            _commandCollection[QueryIndex_GetDataByNicTeamingId] = CreateCommand("SELECT DISTINCT \r\n                      TBL_PartsGroup.*\r\nFROM            TBL_PartsGroup INNER JOIN\r\n                      TBL_PartsGroupRelation ON \r\n                      TBL_PartsGroup.Identifier = TBL_PartsGroupRelation.PartsGroupId INNER JOIN\r\n                      TBL_NicTeamingRelation ON \r\n                      TBL_PartsGroupRelation.TargetId = TBL_NicTeamingRelation.RealNicId\r\nWHERE           (TBL_NicTeamingRelation.VirtualNicId = @NicTeamingId)");
            _commandCollection[QueryIndex_GetDataByNicTeamingId].Parameters.Add(CreateParameter("@NicTeamingId", SqlDbType.UniqueIdentifier, 16, "VirtualNicId", DataRowVersion.Current, false));

            // The UNION combines groups that are targets of @Identifier with groups that have
            // @Identifier as a target, so relations are followed in both directions. UNION also
            // drops rows that appear in both halves.
            _commandCollection[QueryIndex_GetDataByPartsGroupId] = CreateCommand("SELECT          TBL_PartsGroup.*\r\nFROM            TBL_PartsGroup INNER JOIN\r\n                      TBL_PartsGroupRelation ON \r\n                      TBL_PartsGroup.Identifier = TBL_PartsGroupRelation.TargetId\r\nWHERE           (TBL_PartsGroupRelation.PartsGroupId = @Identifier)\r\nUNION\r\nSELECT          TBL_PartsGroup_1.*\r\nFROM            TBL_PartsGroup AS TBL_PartsGroup_1 INNER JOIN\r\n                      TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 ON \r\n                      TBL_PartsGroup_1.Identifier = TBL_PartsGroupRelation_1.PartsGroupId\r\nWHERE           (TBL_PartsGroupRelation_1.TargetId = @Identifier)");
            // Has an empty source column, so it is only ever set by position, never from a DataRow
            // column.
            _commandCollection[QueryIndex_GetDataByPartsGroupId].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "", DataRowVersion.Current, false));

            // Returns the parts groups listed as targets of the given physical group in
            // TBL_PhysicalGroupRelation.
            _commandCollection[QueryIndex_GetDataByPhysicalGroupId] = CreateCommand("SELECT TBL_PartsGroup.CpuCores, TBL_PartsGroup.CpuSockets, TBL_PartsGroup.CpuThreads, TBL_PartsGroup.Description, TBL_PartsGroup.HardwareStatus, TBL_PartsGroup.Identifier, TBL_PartsGroup.LastUpdateDate, TBL_PartsGroup.LogicalCpus, TBL_PartsGroup.ManagedStatus, TBL_PartsGroup.Name, TBL_PartsGroup.Number, TBL_PartsGroup.PowerStatus, TBL_PartsGroup.Size, TBL_PartsGroup.SubstanceFlag, TBL_PartsGroup.ThreadId, TBL_PartsGroup.Type, TBL_PartsGroup.Uuid FROM TBL_PhysicalGroupRelation INNER JOIN TBL_PartsGroup ON TBL_PhysicalGroupRelation.TargetId = TBL_PartsGroup.Identifier WHERE (TBL_PhysicalGroupRelation.PhysicalGroupId = @PhysicalGroupId)");
            _commandCollection[QueryIndex_GetDataByPhysicalGroupId].Parameters.Add(CreateParameter("@PhysicalGroupId", SqlDbType.UniqueIdentifier, 16, "PhysicalGroupId", DataRowVersion.Current, false));

            // Same join as the previous query, narrowed to one Type. @PhysicalGroupId must stay at
            // index 0 and @Type at index 1, because FillTable and GetTable bind values by
            // position.
            _commandCollection[QueryIndex_GetDataByPhysicalGroupIdWithType] = CreateCommand("SELECT TBL_PartsGroup.CpuCores, TBL_PartsGroup.CpuSockets, TBL_PartsGroup.CpuThreads, TBL_PartsGroup.Description, TBL_PartsGroup.HardwareStatus, TBL_PartsGroup.Identifier, TBL_PartsGroup.LastUpdateDate, TBL_PartsGroup.LogicalCpus, TBL_PartsGroup.ManagedStatus, TBL_PartsGroup.Name, TBL_PartsGroup.Number, TBL_PartsGroup.PowerStatus, TBL_PartsGroup.Size, TBL_PartsGroup.SubstanceFlag, TBL_PartsGroup.ThreadId, TBL_PartsGroup.Type, TBL_PartsGroup.Uuid FROM TBL_PartsGroup INNER JOIN TBL_PhysicalGroupRelation ON TBL_PartsGroup.Identifier = TBL_PhysicalGroupRelation.TargetId WHERE (TBL_PhysicalGroupRelation.PhysicalGroupId = @PhysicalGroupId) AND (TBL_PartsGroup.Type = @Type)");
            _commandCollection[QueryIndex_GetDataByPhysicalGroupIdWithType].Parameters.Add(CreateParameter("@PhysicalGroupId", SqlDbType.UniqueIdentifier, 16, "PhysicalGroupId", DataRowVersion.Current, false));
            _commandCollection[QueryIndex_GetDataByPhysicalGroupIdWithType].Parameters.Add(CreateParameter("@Type", SqlDbType.Int, 4, "Type", DataRowVersion.Current, false));

            // Same both-direction lookup as the PartsGroupId query, but with the halves swapped
            // and explicit column lists. The first half returns groups that have @GroupId as their
            // target, and the second returns groups that @GroupId points to. Both halves list
            // their columns in ColumnNames order.
            _commandCollection[QueryIndex_GetDataByReverse] = CreateCommand("SELECT          TBL_PartsGroup.Identifier, TBL_PartsGroup.Uuid, TBL_PartsGroup.Name, \r\n                      TBL_PartsGroup.Type, TBL_PartsGroup.Description, TBL_PartsGroup.Size, \r\n                      TBL_PartsGroup.HardwareStatus, TBL_PartsGroup.PowerStatus, \r\n                      TBL_PartsGroup.ManagedStatus, TBL_PartsGroup.Number, \r\n                      TBL_PartsGroup.SubstanceFlag, TBL_PartsGroup.CpuSockets, \r\n                      TBL_PartsGroup.CpuThreads, TBL_PartsGroup.CpuCores, \r\n                      TBL_PartsGroup.LogicalCpus, TBL_PartsGroup.ThreadId, \r\n                      TBL_PartsGroup.LastUpdateDate\r\nFROM            TBL_PartsGroup INNER JOIN\r\n                      TBL_PartsGroupRelation ON \r\n                      TBL_PartsGroup.Identifier = TBL_PartsGroupRelation.PartsGroupId\r\nWHERE           (TBL_PartsGroupRelation.TargetId = @GroupId)\r\nUNION\r\nSELECT          TBL_PartsGroup_1.Identifier, TBL_PartsGroup_1.Uuid, TBL_PartsGroup_1.Name, \r\n                      TBL_PartsGroup_1.Type, TBL_PartsGroup_1.Description, TBL_PartsGroup_1.Size, \r\n                      TBL_PartsGroup_1.HardwareStatus, TBL_PartsGroup_1.PowerStatus, \r\n                      TBL_PartsGroup_1.ManagedStatus, TBL_PartsGroup_1.Number, \r\n                      TBL_PartsGroup_1.SubstanceFlag, TBL_PartsGroup_1.CpuSockets, \r\n                      TBL_PartsGroup_1.CpuThreads, TBL_PartsGroup_1.CpuCores, \r\n                      TBL_PartsGroup_1.LogicalCpus, TBL_PartsGroup_1.ThreadId, \r\n                      TBL_PartsGroup_1.LastUpdateDate\r\nFROM            TBL_PartsGroup AS TBL_PartsGroup_1 INNER JOIN\r\n                      TBL_PartsGroupRelation AS TBL_PartsGroupRelation_1 ON \r\n                      TBL_PartsGroup_1.Identifier = TBL_PartsGroupRelation_1.TargetId\r\nWHERE           (TBL_PartsGroupRelation_1.PartsGroupId = @GroupId)");
            _commandCollection[QueryIndex_GetDataByReverse].Parameters.Add(CreateParameter("@GroupId", SqlDbType.UniqueIdentifier, 16, "", DataRowVersion.Current, false));

            // Returns groups whose relation row names @TargetId as its target, following the
            // relation in one direction only.
            _commandCollection[QueryIndex_GetDataByTargetId] = CreateCommand("SELECT TBL_PartsGroup.CpuCores, TBL_PartsGroup.CpuSockets, TBL_PartsGroup.CpuThreads, TBL_PartsGroup.Description, TBL_PartsGroup.HardwareStatus, TBL_PartsGroup.Identifier, TBL_PartsGroup.LastUpdateDate, TBL_PartsGroup.LogicalCpus, TBL_PartsGroup.ManagedStatus, TBL_PartsGroup.Name, TBL_PartsGroup.Number, TBL_PartsGroup.PowerStatus, TBL_PartsGroup.Size, TBL_PartsGroup.SubstanceFlag, TBL_PartsGroup.ThreadId, TBL_PartsGroup.Type, TBL_PartsGroup.Uuid FROM TBL_PartsGroup INNER JOIN TBL_PartsGroupRelation ON TBL_PartsGroup.Identifier = TBL_PartsGroupRelation.PartsGroupId WHERE (TBL_PartsGroupRelation.TargetId = @TargetId)");
            _commandCollection[QueryIndex_GetDataByTargetId].Parameters.Add(CreateParameter("@TargetId", SqlDbType.UniqueIdentifier, 16, "TargetId", DataRowVersion.Current, false));

            // The TargetId lookup narrowed to one Type, with @TargetId at index 0 and @Type at
            // index 1.
            _commandCollection[QueryIndex_GetDataByTargetIdWithType] = CreateCommand("SELECT TBL_PartsGroup.CpuCores, TBL_PartsGroup.CpuSockets, TBL_PartsGroup.CpuThreads, TBL_PartsGroup.Description, TBL_PartsGroup.HardwareStatus, TBL_PartsGroup.Identifier, TBL_PartsGroup.LastUpdateDate, TBL_PartsGroup.LogicalCpus, TBL_PartsGroup.ManagedStatus, TBL_PartsGroup.Name, TBL_PartsGroup.Number, TBL_PartsGroup.PowerStatus, TBL_PartsGroup.Size, TBL_PartsGroup.SubstanceFlag, TBL_PartsGroup.ThreadId, TBL_PartsGroup.Type, TBL_PartsGroup.Uuid FROM TBL_PartsGroup INNER JOIN TBL_PartsGroupRelation ON TBL_PartsGroup.Identifier = TBL_PartsGroupRelation.PartsGroupId WHERE (TBL_PartsGroupRelation.TargetId = @TargetId) AND (TBL_PartsGroup.Type = @Type)");
            _commandCollection[QueryIndex_GetDataByTargetIdWithType].Parameters.Add(CreateParameter("@TargetId", SqlDbType.UniqueIdentifier, 16, "TargetId", DataRowVersion.Current, false));
            _commandCollection[QueryIndex_GetDataByTargetIdWithType].Parameters.Add(CreateParameter("@Type", SqlDbType.Int, 4, "Type", DataRowVersion.Current, false));

            // Identifier is left out of the column list, so its value comes from the database.
            // OUTPUT Inserted.Identifier returns it as the single value that ExecuteScalar reads.
            _commandCollection[QueryIndex_InsertAndGetId] = CreateCommand("INSERT INTO [TBL_PartsGroup] ([Uuid], [Name], [Type], [Description], [Size], [HardwareStatus], [PowerStatus], [ManagedStatus], [Number], [SubstanceFlag], [CpuSockets], [CpuThreads], [CpuCores], [LogicalCpus], [ThreadId], [LastUpdateDate]) OUTPUT Inserted.Identifier \r\nVALUES (@Uuid, @Name, @Type, @Description, @Size, @HardwareStatus, @PowerStatus, @ManagedStatus, @Number, @SubstanceFlag, @CpuSockets, @CpuThreads, @CpuCores, @LogicalCpus, @ThreadId, @LastUpdateDate)");
            // Sixteen parameters, Uuid at index 0 through LastUpdateDate at index 15, matching
            // SetCurrentValues with offset 0.
            AddSizedValueParameters(_commandCollection[QueryIndex_InsertAndGetId].Parameters);

            // Updates every column except Identifier and matches on Identifier alone. Unlike the
            // adapter's UpdateCommand, it does not compare any original values.
            _commandCollection[QueryIndex_UpdateById] = CreateCommand("UPDATE         TBL_PartsGroup\r\nSET                Uuid = @Uuid, Name = @Name, Type = @Type, Description = @Description, \r\n                      Size = @Size, HardwareStatus = @HardwareStatus, PowerStatus = @PowerStatus,\r\n                       ManagedStatus = @ManagedStatus, Number = @Number, \r\n                      SubstanceFlag = @SubstanceFlag, CpuSockets = @CpuSockets, \r\n                      CpuThreads = @CpuThreads, CpuCores = @CpuCores, LogicalCpus = @LogicalCpus, \r\n                      ThreadId = @ThreadId, LastUpdateDate = @LastUpdateDate\r\nWHERE           (Identifier = @Identifier)");
            AddSizedValueParameters(_commandCollection[QueryIndex_UpdateById].Parameters);
            // Appended after the 16 value parameters, so it sits at index 16, which is where
            // UpdateById sets it.
            _commandCollection[QueryIndex_UpdateById].Parameters.Add(CreateParameter("@Identifier", SqlDbType.UniqueIdentifier, 16, "Identifier", DataRowVersion.Original, false));
        }

        /// <summary>
        /// Binds each new command to the shared Connection; reading that property creates the
        /// connection if needed.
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
        /// Wraps the full SqlParameter constructor with input direction, zero precision and scale,
        /// and a null value. Passing sourceColumnNullMapping as true makes the adapter fill the
        /// parameter with 1 or 0 depending on whether the source column is null, as the IsNull_
        /// parameters require.
        /// </summary>
        private static SqlParameter CreateParameter(string parameterName, SqlDbType dbType, int size, string sourceColumn, DataRowVersion sourceVersion, bool sourceColumnNullMapping)
        {
            return new SqlParameter(parameterName, dbType, size, ParameterDirection.Input, 0, 0, sourceColumn, sourceVersion, sourceColumnNullMapping, null, "", "", "");
        }

        /// <summary>
        /// Adds one parameter per ColumnNames entry, Identifier included, each named "@" plus the
        /// column. They use size 0 and read the Current row version, which holds the new values
        /// when the adapter writes a row.
        /// </summary>
        private static void AddCurrentParameters(SqlParameterCollection parameters)
        {
            for (int index = 0; index < ColumnNames.Length; index++)
            {
                parameters.Add(CreateParameter("@" + ColumnNames[index], ColumnTypes[index], 0, ColumnNames[index], DataRowVersion.Current, false));
            }
        }

        /// <summary>
        /// Starts at index 1 to skip Identifier, which gives 16 parameters. Each gets an explicit
        /// size from GetFixedSize; for example, Number is Int and gets size 4.
        /// </summary>
        private static void AddSizedValueParameters(SqlParameterCollection parameters)
        {
            for (int index = 1; index < ColumnNames.Length; index++)
            {
                parameters.Add(CreateParameter("@" + ColumnNames[index], ColumnTypes[index], GetFixedSize(ColumnTypes[index]), ColumnNames[index], DataRowVersion.Current, false));
            }
        }

        /// <summary>
        /// Returns the byte width of each fixed-size type and int.MaxValue for NVarChar. Every type
        /// used in ColumnTypes is listed, so the default of 0 is not reached by the current
        /// columns.
        /// </summary>
        private static int GetFixedSize(SqlDbType dbType)
        {
            switch (dbType)
            {
                case SqlDbType.UniqueIdentifier:
                    return 16;
                case SqlDbType.NVarChar:
                    return int.MaxValue;
                case SqlDbType.Int:
                    return 4;
                case SqlDbType.Bit:
                    return 1;
                case SqlDbType.DateTime:
                    return 8;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Builds the 24 original-value parameters in the order SetOriginalValues expects:
        /// Original_Identifier at 0, the IsNull_Uuid and Original_Uuid pair at 1 and 2,
        /// Original_Type at 3, then ten more flag/value pairs from 4 to 23. Identifier and Type get
        /// no IsNull flag, because the WHERE clauses compare them directly.
        /// </summary>
        private static void AddOriginalParameters(SqlParameterCollection parameters)
        {
            parameters.Add(CreateParameter("@Original_Identifier", SqlDbType.UniqueIdentifier, 0, "Identifier", DataRowVersion.Original, false));
            AddNullableOriginalParameter(parameters, "Uuid", SqlDbType.UniqueIdentifier);
            parameters.Add(CreateParameter("@Original_Type", SqlDbType.Int, 0, "Type", DataRowVersion.Original, false));
            AddNullableOriginalParameter(parameters, "HardwareStatus", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "PowerStatus", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "ManagedStatus", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "Number", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "SubstanceFlag", SqlDbType.Bit);
            AddNullableOriginalParameter(parameters, "CpuSockets", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "CpuThreads", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "CpuCores", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "LogicalCpus", SqlDbType.Int);
            AddNullableOriginalParameter(parameters, "LastUpdateDate", SqlDbType.DateTime);
        }

        /// <summary>
        /// Adds the flag before the value, so a flag at index n has its value at n+1. The flag is
        /// Int and null-mapped, so when used with DataRows the adapter sets it from whether the
        /// original column is null.
        /// </summary>
        private static void AddNullableOriginalParameter(SqlParameterCollection parameters, string column, SqlDbType dbType)
        {
            parameters.Add(CreateParameter("@IsNull_" + column, SqlDbType.Int, 0, column, DataRowVersion.Original, true));
            parameters.Add(CreateParameter("@Original_" + column, dbType, 0, column, DataRowVersion.Original, false));
        }

        /// <summary>
        /// Turns an empty nullable into DBNull.Value, because a parameter must hold DBNull rather
        /// than null to send SQL NULL. For example, a null CpuCores becomes DBNull, while 8 stays
        /// 8.
        /// </summary>
        private static object ToDbValue<T>(T? value) where T : struct
        {
            return value.HasValue ? (object)value.Value : DBNull.Value;
        }

        /// <summary>
        /// The same mapping for strings: null becomes DBNull.Value, while an empty string is passed
        /// unchanged.
        /// </summary>
        private static object ToDbValue(string value)
        {
            return value == null ? DBNull.Value : (object)value;
        }

        /// <summary>
        /// Writes 16 values at offset through offset+15 in ColumnNames order, starting from Uuid.
        /// Callers choose the offset so this block lands after any leading Identifier parameter: 1
        /// for the adapter's insert and update commands, 0 for InsertAndGetId and UpdateById. Type
        /// is written as a plain int because it is never null.
        /// </summary>
        private static void SetCurrentValues(SqlParameterCollection parameters, int offset, Guid? uuid, string name, int type, string description, string size, int? hardwareStatus, int? powerStatus, int? managedStatus, int? number, bool? substanceFlag, int? cpuSockets, int? cpuThreads, int? cpuCores, int? logicalCpus, string threadId, DateTime? lastUpdateDate)
        {
            parameters[offset].Value = ToDbValue(uuid);
            parameters[offset + 1].Value = ToDbValue(name);
            parameters[offset + 2].Value = type;
            parameters[offset + 3].Value = ToDbValue(description);
            parameters[offset + 4].Value = ToDbValue(size);
            parameters[offset + 5].Value = ToDbValue(hardwareStatus);
            parameters[offset + 6].Value = ToDbValue(powerStatus);
            parameters[offset + 7].Value = ToDbValue(managedStatus);
            parameters[offset + 8].Value = ToDbValue(number);
            parameters[offset + 9].Value = ToDbValue(substanceFlag);
            parameters[offset + 10].Value = ToDbValue(cpuSockets);
            parameters[offset + 11].Value = ToDbValue(cpuThreads);
            parameters[offset + 12].Value = ToDbValue(cpuCores);
            parameters[offset + 13].Value = ToDbValue(logicalCpus);
            parameters[offset + 14].Value = ToDbValue(threadId);
            parameters[offset + 15].Value = ToDbValue(lastUpdateDate);
        }

        /// <summary>
        /// Fills the 24-parameter original block starting at offset. Identifier and Type get plain
        /// values, and each nullable column gets an IsNull flag plus a value. With offset 17, as in
        /// the full Update, the Uuid flag lands at index 18 and its value at 19.
        /// </summary>
        private static void SetOriginalValues(SqlParameterCollection parameters, int offset, Guid originalIdentifier, Guid? originalUuid, int originalType, int? originalHardwareStatus, int? originalPowerStatus, int? originalManagedStatus, int? originalNumber, bool? originalSubstanceFlag, int? originalCpuSockets, int? originalCpuThreads, int? originalCpuCores, int? originalLogicalCpus, DateTime? originalLastUpdateDate)
        {
            parameters[offset].Value = originalIdentifier;
            SetNullableOriginalValue(parameters, offset + 1, originalUuid);
            // Uses offset+3 because offset+1 and offset+2 already hold the Uuid flag and value.
            parameters[offset + 3].Value = originalType;
            SetNullableOriginalValue(parameters, offset + 4, originalHardwareStatus);
            SetNullableOriginalValue(parameters, offset + 6, originalPowerStatus);
            SetNullableOriginalValue(parameters, offset + 8, originalManagedStatus);
            SetNullableOriginalValue(parameters, offset + 10, originalNumber);
            SetNullableOriginalValue(parameters, offset + 12, originalSubstanceFlag);
            SetNullableOriginalValue(parameters, offset + 14, originalCpuSockets);
            SetNullableOriginalValue(parameters, offset + 16, originalCpuThreads);
            SetNullableOriginalValue(parameters, offset + 18, originalCpuCores);
            SetNullableOriginalValue(parameters, offset + 20, originalLogicalCpus);
            SetNullableOriginalValue(parameters, offset + 22, originalLastUpdateDate);
        }

        /// <summary>
        /// Sets the flag to 0 together with the value when one is present, or to 1 together with
        /// DBNull when none is. In the WHERE clause an equality test against NULL never matches, so
        /// a flag of 1 is the only way a null original can match a stored NULL.
        /// </summary>
        private static void SetNullableOriginalValue<T>(SqlParameterCollection parameters, int isNullIndex, T? value) where T : struct
        {
            if (value.HasValue)
            {
                parameters[isNullIndex].Value = 0;
                parameters[isNullIndex + 1].Value = value.Value;
            }
            else
            {
                parameters[isNullIndex].Value = 1;
                parameters[isNullIndex + 1].Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Opens the connection only if it is not already open, and closes it afterwards only if it
        /// was closed before the call. A connection the caller opened, for example within a
        /// session, therefore stays open. Returns the number of affected rows.
        /// </summary>
        private static int ExecuteNonQuery(SqlCommand command)
        {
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
                // Runs even when execution throws, so a connection this method opened is closed
                // again.
                if (previousState == ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Uses the same open-and-restore handling as ExecuteNonQuery, but returns the first column
        /// of the first row.
        /// </summary>
        private static object ExecuteScalar(SqlCommand command)
        {
            ConnectionState previousState = command.Connection.State;
            if ((command.Connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                command.Connection.Open();
            }
            object returnValue;
            try
            {
                returnValue = command.ExecuteScalar();
            }
            finally
            {
                if (previousState == ConnectionState.Closed)
                {
                    command.Connection.Close();
                }
            }
            // Turns both an absent result and a database NULL into null, so callers only need to
            // test for one case.
            if (returnValue == null || returnValue.GetType() == typeof(DBNull))
            {
                return null;
            }
            return returnValue;
        }

        /// <summary>
        /// Makes the chosen command the adapter's select command and assigns values to its
        /// parameters by position, so values must follow the command's parameter order, for example
        /// PhysicalGroupId and then Type. Returns the row count reported by Adapter.Fill.
        /// </summary>
        private int FillTable(PartsGroup.TBL_PartsGroupDataTable dataTable, int queryIndex, params object[] values)
        {
            // The adapter keeps this select command after the call until the next Fill or GetData
            // replaces it.
            this.Adapter.SelectCommand = CommandCollection[queryIndex];
            for (int index = 0; index < values.Length; index++)
            {
                this.Adapter.SelectCommand.Parameters[index].Value = values[index];
            }
            // Without clearing, rows from earlier fills stay in the table.
            if (ClearBeforeFill)
            {
                dataTable.Clear();
            }
            return this.Adapter.Fill(dataTable);
        }

        /// <summary>
        /// Binds parameters the same way as FillTable but fills a new typed table. ClearBeforeFill
        /// therefore plays no part, and the returned table holds only this query's rows.
        /// </summary>
        private PartsGroup.TBL_PartsGroupDataTable GetTable(int queryIndex, params object[] values)
        {
            this.Adapter.SelectCommand = CommandCollection[queryIndex];
            for (int index = 0; index < values.Length; index++)
            {
                this.Adapter.SelectCommand.Parameters[index].Value = values[index];
            }
            PartsGroup.TBL_PartsGroupDataTable dataTable = new PartsGroup.TBL_PartsGroupDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        /// <summary>
        /// Loads every row of TBL_PartsGroup through slot 0.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, true)]
        public virtual int Fill(PartsGroup.TBL_PartsGroupDataTable dataTable)
        {
            return FillTable(dataTable, QueryIndex_GetData);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetData()
        {
            return GetTable(QueryIndex_GetData);
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillById(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid Identifier)
        {
            return FillTable(dataTable, QueryIndex_GetDataById, Identifier);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataById(Guid Identifier)
        {
            return GetTable(QueryIndex_GetDataById, Identifier);
        }

        /// <summary>
        /// Loads the groups reached through the NIC team's member NICs, using the DISTINCT query in
        /// slot 3.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByNicTeamingId(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid NicTeamingId)
        {
            return FillTable(dataTable, QueryIndex_GetDataByNicTeamingId, NicTeamingId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataByNicTeamingId(Guid NicTeamingId)
        {
            return GetTable(QueryIndex_GetDataByNicTeamingId, NicTeamingId);
        }

        /// <summary>
        /// Loads groups related to the given group in either direction of TBL_PartsGroupRelation.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByPartsGroupId(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid Identifier)
        {
            return FillTable(dataTable, QueryIndex_GetDataByPartsGroupId, Identifier);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataByPartsGroupId(Guid Identifier)
        {
            return GetTable(QueryIndex_GetDataByPartsGroupId, Identifier);
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByPhysicalGroupId(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid PhysicalGroupId)
        {
            return FillTable(dataTable, QueryIndex_GetDataByPhysicalGroupId, PhysicalGroupId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataByPhysicalGroupId(Guid PhysicalGroupId)
        {
            return GetTable(QueryIndex_GetDataByPhysicalGroupId, PhysicalGroupId);
        }

        /// <summary>
        /// The physical group id and the type are passed in that order to match parameter indices 0
        /// and 1.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByPhysicalGroupIdWithType(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid PhysicalGroupId, int Type)
        {
            return FillTable(dataTable, QueryIndex_GetDataByPhysicalGroupIdWithType, PhysicalGroupId, Type);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataByPhysicalGroupIdWithType(Guid PhysicalGroupId, int Type)
        {
            return GetTable(QueryIndex_GetDataByPhysicalGroupIdWithType, PhysicalGroupId, Type);
        }

        /// <summary>
        /// Returns the same both-direction set as FillByPartsGroupId, through the query with
        /// explicit columns.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByReverse(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid GroupId)
        {
            return FillTable(dataTable, QueryIndex_GetDataByReverse, GroupId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataByReverse(Guid GroupId)
        {
            return GetTable(QueryIndex_GetDataByReverse, GroupId);
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByTargetId(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid TargetId)
        {
            return FillTable(dataTable, QueryIndex_GetDataByTargetId, TargetId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataByTargetId(Guid TargetId)
        {
            return GetTable(QueryIndex_GetDataByTargetId, TargetId);
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        public virtual int FillByTargetIdWithType(PartsGroup.TBL_PartsGroupDataTable dataTable, Guid TargetId, int Type)
        {
            return FillTable(dataTable, QueryIndex_GetDataByTargetIdWithType, TargetId, Type);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public virtual PartsGroup.TBL_PartsGroupDataTable GetDataByTargetIdWithType(Guid TargetId, int Type)
        {
            return GetTable(QueryIndex_GetDataByTargetIdWithType, TargetId, Type);
        }

        /// <summary>
        /// Sends every added, changed and deleted row through the adapter's insert, update and
        /// delete commands. If a changed or deleted row's original values no longer match the
        /// stored row, no row is affected, and the adapter reports this as a concurrency exception.
        /// </summary>
        public virtual int Update(PartsGroup.TBL_PartsGroupDataTable dataTable)
        {
            return this.Adapter.Update(dataTable);
        }

        /// <summary>
        /// Updates only the TBL_PartsGroup table of the dataset, the name given by the table
        /// mapping.
        /// </summary>
        public virtual int Update(PartsGroup dataSet)
        {
            return this.Adapter.Update(dataSet, "TBL_PartsGroup");
        }

        /// <summary>
        /// Wraps the single row in an array so that the array overload of Adapter.Update handles
        /// it.
        /// </summary>
        public virtual int Update(DataRow dataRow)
        {
            return this.Adapter.Update(new DataRow[] { dataRow });
        }

        public virtual int Update(DataRow[] dataRows)
        {
            return this.Adapter.Update(dataRows);
        }

        /// <summary>
        /// Runs the concurrency-checked delete with originals supplied by the caller. Returns the
        /// number of rows removed, which is 0 when any compared value differs from the stored row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public virtual int Delete(Guid Original_Identifier, Guid? Original_Uuid, int Original_Type, int? Original_HardwareStatus, int? Original_PowerStatus, int? Original_ManagedStatus, int? Original_Number, bool? Original_SubstanceFlag, int? Original_CpuSockets, int? Original_CpuThreads, int? Original_CpuCores, int? Original_LogicalCpus, DateTime? Original_LastUpdateDate)
        {
            SetOriginalValues(this.Adapter.DeleteCommand.Parameters, 0, Original_Identifier, Original_Uuid, Original_Type, Original_HardwareStatus, Original_PowerStatus, Original_ManagedStatus, Original_Number, Original_SubstanceFlag, Original_CpuSockets, Original_CpuThreads, Original_CpuCores, Original_LogicalCpus, Original_LastUpdateDate);
            return ExecuteNonQuery(this.Adapter.DeleteCommand);
        }

        /// <summary>
        /// Unlike Create, the caller supplies the Identifier here; it goes to parameter 0, ahead of
        /// the 16 value parameters.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public virtual int Insert(Guid Identifier, Guid? Uuid, string Name, int Type, string Description, string Size, int? HardwareStatus, int? PowerStatus, int? ManagedStatus, int? Number, bool? SubstanceFlag, int? CpuSockets, int? CpuThreads, int? CpuCores, int? LogicalCpus, string ThreadId, DateTime? LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.InsertCommand.Parameters;
            parameters[0].Value = Identifier;
            SetCurrentValues(parameters, 1, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate);
            // The SELECT at the end of the command text returns a row, but ExecuteNonQuery
            // discards it and returns only the inserted-row count.
            return ExecuteNonQuery(this.Adapter.InsertCommand);
        }

        /// <summary>
        /// Sets the current values at indices 0 to 16 and the originals from 17 onward. The row
        /// changes only when the originals match the stored row, and the return value is the number
        /// of rows changed.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Guid Identifier, Guid? Uuid, string Name, int Type, string Description, string Size, int? HardwareStatus, int? PowerStatus, int? ManagedStatus, int? Number, bool? SubstanceFlag, int? CpuSockets, int? CpuThreads, int? CpuCores, int? LogicalCpus, string ThreadId, DateTime? LastUpdateDate, Guid Original_Identifier, Guid? Original_Uuid, int Original_Type, int? Original_HardwareStatus, int? Original_PowerStatus, int? Original_ManagedStatus, int? Original_Number, bool? Original_SubstanceFlag, int? Original_CpuSockets, int? Original_CpuThreads, int? Original_CpuCores, int? Original_LogicalCpus, DateTime? Original_LastUpdateDate)
        {
            SqlParameterCollection parameters = this.Adapter.UpdateCommand.Parameters;
            parameters[0].Value = Identifier;
            SetCurrentValues(parameters, 1, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate);
            SetOriginalValues(parameters, 17, Original_Identifier, Original_Uuid, Original_Type, Original_HardwareStatus, Original_PowerStatus, Original_ManagedStatus, Original_Number, Original_SubstanceFlag, Original_CpuSockets, Original_CpuThreads, Original_CpuCores, Original_LogicalCpus, Original_LastUpdateDate);
            return ExecuteNonQuery(this.Adapter.UpdateCommand);
        }

        /// <summary>
        /// Keeps the key unchanged by passing Original_Identifier as both the new and the original
        /// Identifier.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public virtual int Update(Guid? Uuid, string Name, int Type, string Description, string Size, int? HardwareStatus, int? PowerStatus, int? ManagedStatus, int? Number, bool? SubstanceFlag, int? CpuSockets, int? CpuThreads, int? CpuCores, int? LogicalCpus, string ThreadId, DateTime? LastUpdateDate, Guid Original_Identifier, Guid? Original_Uuid, int Original_Type, int? Original_HardwareStatus, int? Original_PowerStatus, int? Original_ManagedStatus, int? Original_Number, bool? Original_SubstanceFlag, int? Original_CpuSockets, int? Original_CpuThreads, int? Original_CpuCores, int? Original_LogicalCpus, DateTime? Original_LastUpdateDate)
        {
            return Update(Original_Identifier, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate, Original_Identifier, Original_Uuid, Original_Type, Original_HardwareStatus, Original_PowerStatus, Original_ManagedStatus, Original_Number, Original_SubstanceFlag, Original_CpuSockets, Original_CpuThreads, Original_CpuCores, Original_LogicalCpus, Original_LastUpdateDate);
        }

        /// <summary>
        /// Deletes by key alone, with no concurrency check; returns 0 when no row has that
        /// Identifier.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, false)]
        public virtual int DeleteById(Guid Identifier)
        {
            SqlCommand command = CommandCollection[QueryIndex_DeleteById];
            command.Parameters[0].Value = Identifier;
            return ExecuteNonQuery(command);
        }

        /// <summary>
        /// Returns the database-generated Identifier from ExecuteScalar, or null when the insert
        /// produced no value.
        /// </summary>
        public virtual object InsertAndGetId(Guid? Uuid, string Name, int Type, string Description, string Size, int? HardwareStatus, int? PowerStatus, int? ManagedStatus, int? Number, bool? SubstanceFlag, int? CpuSockets, int? CpuThreads, int? CpuCores, int? LogicalCpus, string ThreadId, DateTime? LastUpdateDate)
        {
            SqlCommand command = CommandCollection[QueryIndex_InsertAndGetId];
            SetCurrentValues(command.Parameters, 0, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate);
            return ExecuteScalar(command);
        }

        /// <summary>
        /// Identifier is the last argument because its parameter sits at index 16, after the 16
        /// value parameters.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, false)]
        public virtual int UpdateById(Guid? Uuid, string Name, int Type, string Description, string Size, int? HardwareStatus, int? PowerStatus, int? ManagedStatus, int? Number, bool? SubstanceFlag, int? CpuSockets, int? CpuThreads, int? CpuCores, int? LogicalCpus, string ThreadId, DateTime? LastUpdateDate, Guid Identifier)
        {
            SqlCommand command = CommandCollection[QueryIndex_UpdateById];
            SetCurrentValues(command.Parameters, 0, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate);
            // Set after SetCurrentValues, which covers only indices 0 to 15.
            command.Parameters[16].Value = Identifier;
            return ExecuteNonQuery(command);
        }

        /// <summary>
        /// The disposed flag makes every call after the first do nothing. Reading Adapter,
        /// Connection and CommandCollection here builds any that were never created before they are
        /// passed to DisposeTableAdapter.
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
        /// Inserts the model using the value from Utility.GetThreadID and the local time as
        /// LastUpdateDate, then stores the generated Identifier on the model. The enum properties
        /// are cast to int for the Int columns. If InsertAndGetId returns null, the cast to Guid
        /// throws and the model's Identifier is not assigned. Returns 1 whenever an id comes back.
        /// </summary>
        public int Create(PartsGroupModel model)
        {
            model.Identifier = (Guid)InsertAndGetId(model.Uuid, model.Name, (int)model.Type, model.Description, model.Size, (int)model.HardwareStatus, (int)model.PowerStatus, (int)model.ManagedStatus, model.Number, model.SubstanceFlag, model.CpuSockets, model.CpuThreads, model.CpuCores, model.LogicalCpus, Utility.GetThreadID(), DateTime.Now);
            return 1;
        }

        /// <summary>
        /// Overwrites every column except Identifier, stamping the current thread value and local
        /// time. Returns 0 when no row has the model's Identifier.
        /// </summary>
        public int Update(PartsGroupModel model)
        {
            return UpdateById(model.Uuid, model.Name, (int)model.Type, model.Description, model.Size, (int)model.HardwareStatus, (int)model.PowerStatus, (int)model.ManagedStatus, model.Number, model.SubstanceFlag, model.CpuSockets, model.CpuThreads, model.CpuCores, model.LogicalCpus, Utility.GetThreadID(), DateTime.Now, model.Identifier);
        }

        /// <summary>
        /// Removes the row by key only; this method issues no statement against the relation
        /// tables.
        /// </summary>
        public int Delete(PartsGroupModel model)
        {
            return DeleteById(model.Identifier);
        }

        /// <summary>
        /// Passes the GetDataById command, the id and an empty extra-value array to
        /// Utility.GetCommandById, then maps the result to a model with PartsGroupReader and
        /// ExtendedParameterDao.
        /// </summary>
        public PartsGroupModel Read(Guid ElementId)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataById], ElementId, new object[0]);
            return Utility.ReadModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Enumerates every row through the SELECT * in slot 0, mapping each row with
        /// PartsGroupReader.
        /// </summary>
        public IEnumerable<PartsGroupModel> Enumerate()
        {
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, CommandCollection[QueryIndex_GetData], ExtendedParameterDao);
        }

        /// <summary>
        /// Uses the reverse query, so the result holds groups related to this model in either
        /// direction of TBL_PartsGroupRelation.
        /// </summary>
        internal IEnumerable<PartsGroupModel> Enumerate(PartsGroupModel model)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByReverse], model.Identifier, new object[0]);
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Returns groups listed as targets of the physical group, keyed by the physical group's
        /// Identifier.
        /// </summary>
        internal IEnumerable<PartsGroupModel> Enumerate(ZenvoNor.Model.PhysicalGroup model)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPhysicalGroupId], model.Identifier, new object[0]);
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }

        internal IEnumerable<PartsGroupModel> Enumerate(ZenvoNor.Model.PhysicalGroup model, PartsGroupTypeModel eType)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPhysicalGroupIdWithType], model.Identifier, new object[] { (int)eType });
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Returns groups whose relation names targetId as its target, in one direction only.
        /// </summary>
        internal IEnumerable<PartsGroupModel> EnumerateByTargetId(Guid targetId)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByTargetId], targetId, new object[0]);
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }

        internal IEnumerable<PartsGroupModel> EnumerateByTargetId(Guid targetId, PartsGroupTypeModel eType)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByTargetIdWithType], targetId, new object[] { (int)eType });
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }

        /// <summary>
        /// The same both-direction lookup as Enumerate(PartsGroupModel), through the query that
        /// selects TBL_PartsGroup.*.
        /// </summary>
        internal IEnumerable<PartsGroupModel> EnumerateByPartsGroupId(Guid elementId)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPartsGroupId], elementId, new object[0]);
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Uses the NIC team model's Identifier as the virtual NIC id and returns each matching
        /// group once.
        /// </summary>
        internal IEnumerable<PartsGroupModel> Enumerate(ZenvoNor.Model.NicTeaming model)
        {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByNicTeamingId], model.Identifier, new object[0]);
            return Utility.EnumerateModel<PartsGroupModel>(PartsGroupReader, command, ExtendedParameterDao);
        }
    }
}
