using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.CodeDom.Compiler;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement.Adapter.StorageTopologyTableAdapters;
using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Adapter.StorageTopologyTableAdapters
{
    using Machine = ZenvoNor.Model.Machine;

    [DesignerCategory("code")]
    [Designer("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [DataObject(true)]
    [ToolboxItem(true)]
    [HelpKeyword("vs.data.TableAdapter")]
    internal class TBL_StorageTopologyTableAdapter : TableAdapterBase
    {
        private const Int32 QueryIndex_GetData = 0;
        private const Int32 QueryIndex_GetDataByDiskArrayId = 1;
        private const Int32 QueryIndex_GetDataByDiskArrayIdAndPoolId = 2;
        private const Int32 QueryIndex_GetDataByDiskVolume = 3;
        private const Int32 QueryIndex_GetDataByServerMachineId = 4;
        private const Int32 QueryIndex_GetDataByVirtualMachineId = 5;

        private const String SelectColumns = "SELECT ArrayIdentifier, ArrayName, DatastoreIdentifier, DatastoreName, MachineIdentifier, MachineManagedStatus, MachineManagedSubStatus, MachineName, MachineSubType, MachineType, PartitionType, PoolId, PoolIdentifier, PoolName, VmDiskIdentifier, VmDiskName, VmIdentifier, VmMachineSubType, VmMachineType, VmManagedStatus, VmManagedSubStatus, VmName, VolumeIdentifier, VolumeManagedStatus, VolumeManagedSubStatus, VolumeName, VolumeNumber, VolumeType FROM VIEW_StorageTopology";

        private const String SelectColumnsFormatted = "SELECT            ArrayIdentifier, ArrayName, PoolIdentifier, PoolId, PoolName, VolumeIdentifier, VolumeName, VolumeNumber, VolumeType, VolumeManagedStatus, VolumeManagedSubStatus, \r\n                        DatastoreIdentifier, DatastoreName, PartitionType, MachineIdentifier, MachineName, MachineType, MachineSubType, MachineManagedStatus, MachineManagedSubStatus, \r\n                        VmDiskIdentifier, VmDiskName, VmIdentifier, VmName, VmMachineType, VmMachineSubType, VmManagedStatus, VmManagedSubStatus\r\nFROM              VIEW_StorageTopology\r\n";

        private static readonly String[] MappedColumns = new String[] {
             "ArrayIdentifier", "ArrayName", "PoolIdentifier", "PoolId", "PoolName"
            ,"VolumeIdentifier", "VolumeName", "VolumeNumber", "VolumeType", "VolumeManagedStatus", "VolumeManagedSubStatus"
            ,"DatastoreIdentifier", "DatastoreName", "PartitionType"
            ,"MachineIdentifier", "MachineName", "MachineType", "MachineSubType", "MachineManagedStatus", "MachineManagedSubStatus"
            ,"VmDiskIdentifier", "VmDiskName", "VmIdentifier", "VmName", "VmMachineType", "VmMachineSubType", "VmManagedStatus", "VmManagedSubStatus"
        };

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private Boolean _clearBeforeFill;
        private Boolean disposed;

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
        public TBL_StorageTopologyTableAdapter()
        {
            this.ClearBeforeFill = true;
        }

        internal TBL_StorageTopologyTableAdapter(Transaction session)
            : this()
        {
            this.m_Session = session;

            this.m_SortKey = "ArrayName, PoolName, PoolId, PoolIdentifier, VolumeName, VolumeNumber, MachineName, VmName";

            // Transaction 属性を設定
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
        }

        #region 生成コード
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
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

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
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

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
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

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
        public Boolean ClearBeforeFill
        {
            get { return this._clearBeforeFill; }
            set { this._clearBeforeFill = value; }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
        private void InitAdapter()
        {
            this._adapter = new SqlDataAdapter();
            DataTableMapping mapping = new DataTableMapping();
            mapping.SourceTable = "Table";
            mapping.DataSetTable = "TBL_StorageTopology";
            foreach (String column in MappedColumns)
            {
                mapping.ColumnMappings.Add(column, column);
            }
            this._adapter.TableMappings.Add(mapping);
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
        private void InitConnection()
        {
            this._connection = new SqlConnection();
            this._connection.ConnectionString = global::ZenvoNor.ConfigurationManagement.Properties.Settings.Default.pvminfConnectionString;
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [DebuggerNonUserCode]
        private void InitCommandCollection()
        {
            this._commandCollection = new SqlCommand[6];

            this._commandCollection[QueryIndex_GetData] = this.CreateCommand("SELECT * FROM VIEW_StorageTopology");

            this._commandCollection[QueryIndex_GetDataByDiskArrayId] = this.CreateCommand(SelectColumns + " WHERE (ArrayIdentifier = @ArrayId)");
            this._commandCollection[QueryIndex_GetDataByDiskArrayId].Parameters.Add(CreateParameter("@ArrayId", SqlDbType.UniqueIdentifier, 16, "ArrayIdentifier"));

            this._commandCollection[QueryIndex_GetDataByDiskArrayIdAndPoolId] = this.CreateCommand(SelectColumns + " WHERE (ArrayIdentifier = @ArrayId) AND (PoolId = @PoolId)");
            this._commandCollection[QueryIndex_GetDataByDiskArrayIdAndPoolId].Parameters.Add(CreateParameter("@ArrayId", SqlDbType.UniqueIdentifier, 16, "ArrayIdentifier"));
            this._commandCollection[QueryIndex_GetDataByDiskArrayIdAndPoolId].Parameters.Add(CreateParameter("@PoolId", SqlDbType.NVarChar, Int32.MaxValue, "PoolId"));

            this._commandCollection[QueryIndex_GetDataByDiskVolume] = this.CreateCommand(SelectColumns + " WHERE (VolumeIdentifier = @VolumeId)");
            this._commandCollection[QueryIndex_GetDataByDiskVolume].Parameters.Add(CreateParameter("@VolumeId", SqlDbType.UniqueIdentifier, 16, "VolumeIdentifier"));

            this._commandCollection[QueryIndex_GetDataByServerMachineId] = this.CreateCommand(SelectColumnsFormatted + "WHERE (MachineIdentifier = @ServerMachineId)");
            this._commandCollection[QueryIndex_GetDataByServerMachineId].Parameters.Add(CreateParameter("@ServerMachineId", SqlDbType.UniqueIdentifier, 16, "MachineIdentifier"));

            this._commandCollection[QueryIndex_GetDataByVirtualMachineId] = this.CreateCommand(SelectColumnsFormatted + "WHERE (VmIdentifier = @VirtualMachineId)");
            this._commandCollection[QueryIndex_GetDataByVirtualMachineId].Parameters.Add(CreateParameter("@VirtualMachineId", SqlDbType.UniqueIdentifier, 16, "VmIdentifier"));
        }

        private SqlCommand CreateCommand(String commandText)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = this.Connection;
            command.CommandText = commandText;
            command.CommandType = CommandType.Text;
            return command;
        }

        private static SqlParameter CreateParameter(String name, SqlDbType type, Int32 size, String sourceColumn)
        {
            return new SqlParameter(name, type, size, ParameterDirection.Input, 0, 0, sourceColumn, DataRowVersion.Current, false, null, "", "", "");
        }

        private void SelectQuery(Int32 queryIndex, params Object[] values)
        {
            this.Adapter.SelectCommand = this.CommandCollection[queryIndex];
            for (Int32 i = 0; i < values.Length; i++)
            {
                this.Adapter.SelectCommand.Parameters[i].Value = values[i] ?? DBNull.Value;
            }
        }

        private Int32 FillTable(StorageTopology.TBL_StorageTopologyDataTable dataTable)
        {
            if (this.ClearBeforeFill)
            {
                dataTable.Clear();
            }
            return this.Adapter.Fill(dataTable);
        }

        private StorageTopology.TBL_StorageTopologyDataTable CreateTable()
        {
            StorageTopology.TBL_StorageTopologyDataTable dataTable = new StorageTopology.TBL_StorageTopologyDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [DataObjectMethod(DataObjectMethodType.Fill, true)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual Int32 Fill(StorageTopology.TBL_StorageTopologyDataTable dataTable)
        {
            this.SelectQuery(QueryIndex_GetData);
            return this.FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual StorageTopology.TBL_StorageTopologyDataTable GetData()
        {
            this.SelectQuery(QueryIndex_GetData);
            return this.CreateTable();
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual Int32 FillByDiskArrayId(StorageTopology.TBL_StorageTopologyDataTable dataTable, Guid ArrayId)
        {
            this.SelectQuery(QueryIndex_GetDataByDiskArrayId, ArrayId);
            return this.FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual StorageTopology.TBL_StorageTopologyDataTable GetDataByDiskArrayId(Guid ArrayId)
        {
            this.SelectQuery(QueryIndex_GetDataByDiskArrayId, ArrayId);
            return this.CreateTable();
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual Int32 FillByDiskArrayIdAndPoolId(StorageTopology.TBL_StorageTopologyDataTable dataTable, Guid ArrayId, String PoolId)
        {
            this.SelectQuery(QueryIndex_GetDataByDiskArrayIdAndPoolId, ArrayId, PoolId);
            return this.FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual StorageTopology.TBL_StorageTopologyDataTable GetDataByDiskArrayIdAndPoolId(Guid ArrayId, String PoolId)
        {
            this.SelectQuery(QueryIndex_GetDataByDiskArrayIdAndPoolId, ArrayId, PoolId);
            return this.CreateTable();
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual Int32 FillByDiskVolume(StorageTopology.TBL_StorageTopologyDataTable dataTable, Nullable<Guid> VolumeId)
        {
            this.SelectQuery(QueryIndex_GetDataByDiskVolume, (Object)VolumeId);
            return this.FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual StorageTopology.TBL_StorageTopologyDataTable GetDataByDiskVolume(Nullable<Guid> VolumeId)
        {
            this.SelectQuery(QueryIndex_GetDataByDiskVolume, (Object)VolumeId);
            return this.CreateTable();
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual Int32 FillByServerMachineId(StorageTopology.TBL_StorageTopologyDataTable dataTable, Nullable<Guid> ServerMachineId)
        {
            this.SelectQuery(QueryIndex_GetDataByServerMachineId, (Object)ServerMachineId);
            return this.FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual StorageTopology.TBL_StorageTopologyDataTable GetDataByServerMachineId(Nullable<Guid> ServerMachineId)
        {
            this.SelectQuery(QueryIndex_GetDataByServerMachineId, (Object)ServerMachineId);
            return this.CreateTable();
        }

        [DataObjectMethod(DataObjectMethodType.Fill, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual Int32 FillByVirtualMachineId(StorageTopology.TBL_StorageTopologyDataTable dataTable, Nullable<Guid> VirtualMachineId)
        {
            this.SelectQuery(QueryIndex_GetDataByVirtualMachineId, (Object)VirtualMachineId);
            return this.FillTable(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        [DebuggerNonUserCode]
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [HelpKeyword("vs.data.TableAdapter")]
        public virtual StorageTopology.TBL_StorageTopologyDataTable GetDataByVirtualMachineId(Nullable<Guid> VirtualMachineId)
        {
            this.SelectQuery(QueryIndex_GetDataByVirtualMachineId, (Object)VirtualMachineId);
            return this.CreateTable();
        }
        #endregion

        #region Utility メソッド
        protected override void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                // SC-001-001: トランザクション設定が Dispose されていないと警告が出るため、
                //             ここで Connection を Dispose する。
                this.DisposeTableAdapter(this.Adapter, this.Connection, this.CommandCollection);

                base.Dispose(disposing);

                disposed = true;
            }
        }

        /// <summary>
        /// SqlDataReader を IEnumerable&lt;StorageTopology&gt; に変換します。
        /// </summary>
        /// <remarks>
        /// iterator メソッドのため、呼び出し側がループしないと実行されない。呼び出し側に注意促す。
        /// </remarks>
        internal IEnumerable<ZenvoNor.Model.StorageTopology> Enumerate()
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetData]);
            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    ZenvoNor.Model.StorageTopology result = this.ReaderToModel(reader);
                    yield return result;
                }
            }
        }

        /// <summary>
        /// SqlDataReader を IEnumerable&lt;StorageTopology&gt; に変換します。
        /// </summary>
        /// <remarks>
        /// iterator メソッドのため、呼び出し側がループしないと実行されない。呼び出し側に注意促す。
        /// </remarks>
        internal IEnumerable<ZenvoNor.Model.StorageTopology> Enumerate(DiskArray model)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByDiskArrayId], model.Identifier);
            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    ZenvoNor.Model.StorageTopology result = this.ReaderToModel(reader);
                    yield return result;
                }
            }
        }

        /// <summary>
        /// SqlDataReader を IEnumerable&lt;StorageTopology&gt; に変換します。
        /// </summary>
        /// <remarks>
        /// iterator メソッドのため、呼び出し側がループしないと実行されない。呼び出し側に注意促す。
        /// </remarks>
        public IEnumerable<ZenvoNor.Model.StorageTopology> Enumerate(DiskArray model, String poolId)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByDiskArrayIdAndPoolId], model.Identifier, poolId);
            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    ZenvoNor.Model.StorageTopology result = this.ReaderToModel(reader);
                    yield return result;
                }
            }
        }

        /// <summary>
        /// SqlDataReader を IEnumerable&lt;StorageTopology&gt; に変換します。
        /// </summary>
        /// <remarks>
        /// iterator メソッドのため、呼び出し側がループしないと実行されない。呼び出し側に注意促す。
        /// </remarks>
        public IEnumerable<ZenvoNor.Model.StorageTopology> Enumerate(DiskVolume model)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByDiskVolume], model.Identifier);
            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    ZenvoNor.Model.StorageTopology result = this.ReaderToModel(reader);
                    yield return result;
                }
            }
        }

        /// <summary>
        /// SqlDataReader を IEnumerable&lt;StorageTopology&gt; に変換します。
        /// </summary>
        /// <remarks>
        /// iterator メソッドのため、呼び出し側がループしないと実行されない。呼び出し側に注意促す。
        /// </remarks>
        internal IEnumerable<ZenvoNor.Model.StorageTopology> EnumerateByServerMachine(Machine model)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByServerMachineId], model.Identifier);
            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    ZenvoNor.Model.StorageTopology result = this.ReaderToModel(reader);
                    yield return result;
                }
            }
        }

        /// <summary>
        /// SqlDataReader を IEnumerable&lt;StorageTopology&gt; に変換します。
        /// </summary>
        /// <remarks>
        /// iterator メソッドのため、呼び出し側がループしないと実行されない。呼び出し側に注意促す。
        /// </remarks>
        internal IEnumerable<ZenvoNor.Model.StorageTopology> EnumerateByVirtualMachine(Machine model)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByVirtualMachineId], model.Identifier);
            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    ZenvoNor.Model.StorageTopology result = this.ReaderToModel(reader);
                    yield return result;
                }
            }
        }

        /// <summary>
        /// DataReader のレコードを Model に変換します。
        /// </summary>
        private ZenvoNor.Model.StorageTopology ReaderToModel(SqlDataReader reader)
        {
            ZenvoNor.Model.StorageTopology model = new ZenvoNor.Model.StorageTopology();
            Int32 index = 0;

            // ディスクアレイ識別子
            index = reader.GetOrdinal("ArrayIdentifier");
            if (!reader.IsDBNull(index))
            {
                model.ArrayIdentifier = reader.GetGuid(index);
            }

            // ディスクアレイ名称
            index = reader.GetOrdinal("ArrayName");
            if (!reader.IsDBNull(index))
            {
                model.ArrayName = reader.GetString(index);
            }
            // ストレージプール識別子
            index = reader.GetOrdinal("PoolIdentifier");
            if (!reader.IsDBNull(index))
            {
                model.PoolIdentifier = reader.GetGuid(index);
            }

            // ストレージプールID
            index = reader.GetOrdinal("PoolId");
            if (!reader.IsDBNull(index))
            {
                model.PoolId = reader.GetString(index);
            }

            // ストレージプール名称
            index = reader.GetOrdinal("PoolName");
            if (!reader.IsDBNull(index))
            {
                model.PoolName = reader.GetString(index);
            }

            // ディスク識別子
            index = reader.GetOrdinal("VolumeIdentifier");
            if (!reader.IsDBNull(index))
            {
                model.VolumeIdentifier = reader.GetGuid(index);
            }

            // ディスク名称
            index = reader.GetOrdinal("VolumeName");
            if (!reader.IsDBNull(index))
            {
                model.VolumeName = reader.GetString(index);
            }

            // ディスク番号
            index = reader.GetOrdinal("VolumeNumber");
            if (!reader.IsDBNull(index))
            {
                model.VolumeNumber = reader.GetInt32(index);
            }

            // ディスクタイプ
            index = reader.GetOrdinal("VolumeType");
            if (!reader.IsDBNull(index))
            {
                model.VolumeType = (DiskType)Enum.ToObject(typeof(DiskType), reader.GetInt32(index));
            }

            // 管理状態
            index = reader.GetOrdinal("VolumeManagedStatus");
            if (!reader.IsDBNull(index))
            {
                model.VolumeManagedStatus = (ManagedStatus)Enum.ToObject(typeof(ManagedStatus), reader.GetInt32(index));
            }

            // 管理サブ状態
            index = reader.GetOrdinal("VolumeManagedSubStatus");
            if (!reader.IsDBNull(index))
            {
                model.VolumeManagedSubStatus = (ManagedSubStatus)Enum.ToObject(typeof(ManagedSubStatus), reader.GetInt32(index));
            }

            // データストア識別子
            index = reader.GetOrdinal("DatastoreIdentifier");
            if (!reader.IsDBNull(index))
            {
                model.DatastoreIdentifier = reader.GetGuid(index);
            }

            // データストア名称
            index = reader.GetOrdinal("DatastoreName");
            if (!reader.IsDBNull(index))
            {
                model.DatastoreName = reader.GetString(index);
            }

            // パーティションタイプ
            index = reader.GetOrdinal("PartitionType");
            if (!reader.IsDBNull(index))
            {
                model.PartitionType = (DiskType)Enum.ToObject(typeof(DiskType), reader.GetInt32(index));
            }

            // サーバー識別子
            index = reader.GetOrdinal("MachineIdentifier");
            if (!reader.IsDBNull(index))
            {
                model.MachineIdentifier = reader.GetGuid(index);
            }

            // サーバー名称
            index = reader.GetOrdinal("MachineName");
            if (!reader.IsDBNull(index))
            {
                model.MachineName = reader.GetString(index);
            }

            // 機種カテゴリ
            index = reader.GetOrdinal("MachineType");
            if (!reader.IsDBNull(index))
            {
                model.MachineType = (MachineType)Enum.ToObject(typeof(MachineType), reader.GetInt32(index));
            }

            // 機種種別
            index = reader.GetOrdinal("MachineSubType");
            if (!reader.IsDBNull(index))
            {
                model.MachineSubType = (MachineSubType)Enum.ToObject(typeof(MachineSubType), reader.GetInt32(index));
            }

            // 管理状態
            index = reader.GetOrdinal("MachineManagedStatus");
            if (!reader.IsDBNull(index))
            {
                model.MachineManagedStatus = (ManagedStatus)Enum.ToObject(typeof(ManagedStatus), reader.GetInt32(index));
            }

            // 管理サブ状態
            index = reader.GetOrdinal("MachineManagedSubStatus");
            if (!reader.IsDBNull(index))
            {
                model.MachineManagedSubStatus = (ManagedSubStatus)Enum.ToObject(typeof(ManagedSubStatus), reader.GetInt32(index));
            }

            // 仮想ディスク識別子
            index = reader.GetOrdinal("VmDiskIdentifier");
            if (!reader.IsDBNull(index))
            {
                model.VmDiskIdentifier = reader.GetGuid(index);
            }

            // 仮想ディスク名称
            index = reader.GetOrdinal("VmDiskName");
            if (!reader.IsDBNull(index))
            {
                model.VmDiskName = reader.GetString(index);
            }

            // 仮想サーバー識別子
            index = reader.GetOrdinal("VmIdentifier");
            if (!reader.IsDBNull(index))
            {
                model.VmIdentifier = reader.GetGuid(index);
            }

            // 仮想サーバー名称
            index = reader.GetOrdinal("VmName");
            if (!reader.IsDBNull(index))
            {
                model.VmName = reader.GetString(index);
            }

            // 機種カテゴリ
            index = reader.GetOrdinal("VmMachineType");
            if (!reader.IsDBNull(index))
            {
                model.VmMachineType = (MachineType)Enum.ToObject(typeof(MachineType), reader.GetInt32(index));
            }

            // 機種種別
            index = reader.GetOrdinal("VmMachineSubType");
            if (!reader.IsDBNull(index))
            {
                model.VmMachineSubType = (MachineSubType)Enum.ToObject(typeof(MachineSubType), reader.GetInt32(index));
            }

            // 管理状態
            index = reader.GetOrdinal("VmManagedStatus");
            if (!reader.IsDBNull(index))
            {
                model.VmManagedStatus = (ManagedStatus)Enum.ToObject(typeof(ManagedStatus), reader.GetInt32(index));
            }

            // 管理サブ状態
            index = reader.GetOrdinal("VmManagedSubStatus");
            if (!reader.IsDBNull(index))
            {
                model.VmManagedSubStatus = (ManagedSubStatus)Enum.ToObject(typeof(ManagedSubStatus), reader.GetInt32(index));
            }

            return model;
        }
        #endregion
    }
}
