/*
 * Wraps one SQL Server table behind model-level calls. Read, Enumerate, Create, Update and Delete
 * take or return PhysicalGroup models, and the Scalar helpers return single values. Every call
 * runs a command from CommandCollection, and all of those commands share Connection. That
 * connection comes from the Transaction when the session constructor is used, and from the
 * configured connection string otherwise. Connection, adapter and commands are each created on
 * first use and then cached, so whichever is touched first fixes the connection for the rest.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.PhysicalGroupTableAdapters
{
    /// <summary>
    /// The designer half of the PhysicalGroup adapter: the connection, the data adapter, the command
    /// collection, the constructors and the model jobs. A QueryIndex is the position of its query in the
    /// command collection.
    /// </summary>
    internal partial class TBL_PhysicalGroupTableAdapter
    {
        /// <summary>
        /// These indices run from 10 to 28; slots 0 to 9 are addressed by literal numbers below,
        /// such as 0 for Enumerate, 1 for Delete and 4 for Read.
        /// </summary>
        private readonly int QueryIndex_GetDataByPhysicalGroupId = 10;
        private readonly int QueryIndex_GetDataByPhysicalGroupIdAndType = 11;
        private readonly int QueryIndex_GetDataByReverse = 12;
        private readonly int QueryIndex_GetDataByReverseWithType = 13;
        private readonly int QueryIndex_GetDataByServerGroupIdAndType = 14;
        private readonly int QueryIndex_GetDataBySmartGroupPath = 15;
        private readonly int QueryIndex_GetDataByTargetId = 16;
        private readonly int QueryIndex_GetDataByTargetIdWithType = 17;
        private readonly int QueryIndex_GetDataByTopId = 18;
        private readonly int QueryIndex_GetDataByType = 19;
        private readonly int QueryIndex_GetDataByVirtualNetworkScope = 20;
        private readonly int QueryIndex_GetNameByPhysicalGroupType = 21;
        private readonly int QueryIndex_InsertAndGetId = 22;
        private readonly int QueryIndex_ScalarByPhysicalGroupTypeAndName = 23;
        private readonly int QueryIndex_ScalarGroupIdByPath = 24;
        private readonly int QueryIndex_ScalarGroupTypeForSmartGroup = 25;
        private readonly int QueryIndex_ScalarParentGroupId = 26;
        private readonly int QueryIndex_ScalarSameNameCountInParent = 27;
        private readonly int QueryIndex_UpdateById = 28;

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;

        public TBL_PhysicalGroupTableAdapter()
        {
            ClearBeforeFill = true;
        }

        internal TBL_PhysicalGroupTableAdapter(Transaction session) : this()
        {
            // m_Session must be set before Adapter or CommandCollection is first read, because
            // Connection caches whichever connection it builds first; in the other order the
            // commands would sit on a new connection from the settings.
            m_Session = session;
            m_SortKey = "Name";
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            // Reading TableMappings[0] forces the adapter to be created and requires it to hold at
            // least one mapping; with none, this indexer throws.
            m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    // Passes empty column and original-column lists; when the result has an
                    // UpdateCommand, it is moved onto the same cached connection the commands use.
                    _adapter = CreateDataAdapter("TBL_PhysicalGroup", new string[0], new string[0]);
                    if (_adapter.UpdateCommand != null)
                    {
                        _adapter.UpdateCommand.Connection = Connection;
                    }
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
                    // Chosen once: the session's connection when m_Session is set, otherwise a new
                    // SqlConnection from the pvminfConnectionString setting.
                    _connection = m_Session != null ? m_Session.Connection : new SqlConnection(Properties.Settings.Default.pvminfConnectionString);
                }
                return _connection;
            }
        }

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

        public ZenvoNor.Model.PhysicalGroup Read(Guid ElementId)
        {
            return Utility.ReadModel<ZenvoNor.Model.PhysicalGroup>((reader, epDao) => ModelReader.PhysicalGroup(reader, epDao), Utility.GetCommandById(CommandCollection[4], ElementId), ExtendedParameterDao);
        }

        public IEnumerable<ZenvoNor.Model.PhysicalGroup> Enumerate()
        {
            return Utility.EnumerateModel<ZenvoNor.Model.PhysicalGroup>((reader, epDao) => ModelReader.PhysicalGroup(reader, epDao), CommandCollection[0], ExtendedParameterDao);
        }

        public int Create(ZenvoNor.Model.PhysicalGroup model)
        {
            // The insert's scalar result is cast straight to Guid and written back to
            // model.Identifier; the return value is a fixed 1, not a row count.
            model.Identifier = (Guid)BindModel(CommandCollection[QueryIndex_InsertAndGetId], model).ExecuteScalar();
            return 1;
        }

        public int Update(ZenvoNor.Model.PhysicalGroup model)
        {
            // Returns the affected-row count from ExecuteNonQuery, so 0 means nothing was changed.
            return BindModel(CommandCollection[QueryIndex_UpdateById], model).ExecuteNonQuery();
        }

        public int Delete(ZenvoNor.Model.PhysicalGroup model)
        {
            return Utility.GetCommandById(CommandCollection[1], model.Identifier).ExecuteNonQuery();
        }

        internal object ScalarSameNameCountInParent(Guid? parentGroupId, string name, Guid? selfId)
        {
            return Scalar(QueryIndex_ScalarSameNameCountInParent, parentGroupId, name, selfId);
        }

        internal object ScalarGroupTypeForSmartGroup(Guid groupId)
        {
            return Scalar(QueryIndex_ScalarGroupTypeForSmartGroup, groupId);
        }

        internal Guid? ScalarParentGroupId(Guid physicalGroupId)
        {
            // Scalar has already turned DBNull into null, so this cast gives null both for a
            // missing row and for a NULL value.
            return (Guid?)Scalar(QueryIndex_ScalarParentGroupId, physicalGroupId);
        }

        internal object ScalarGroupIdByPath(string groupPath)
        {
            return Scalar(QueryIndex_ScalarGroupIdByPath, groupPath);
        }

        /// <summary>The first column of the first row of the query, or null.</summary>
        private object Scalar(int queryIndex, params object[] values)
        {
            object value = Utility.GetCommand(CommandCollection[queryIndex], values).ExecuteScalar();
            // ExecuteScalar gives null when no row comes back and DBNull when the column is NULL;
            // both leave here as null, so callers test for null only.
            return value == DBNull.Value ? null : value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Members that were never created through their lazy getters are still null when
                // they are passed here.
                DisposeTableAdapter(_adapter, _connection, _commandCollection);
            }
            base.Dispose(disposing);
        }
    }
}
