/*
 * Holds the TBL_MachineAccessHistory adapter's connection, data adapter and command array, each
 * created on its first read. Three delete operations run the commands at positions 1 to 3 of that
 * array. The positions of the read, insert and update queries are readonly fields, and the delete
 * positions are constants; both kinds index CommandCollection. The connection comes from the
 * session when there is one, and it is then kept for the adapter's whole life.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.MachineAccessHistoryTableAdapters
{
    /// <summary>
    /// The designer half of the MachineAccessHistory adapter: the connection, the data adapter, the command
    /// collection, the constructors. A QueryIndex is the position of its query in the
    /// command collection.
    /// </summary>
    internal partial class TBL_MachineAccessHistoryTableAdapter
    {
        /// <summary>
        /// Array positions of the read, insert and update queries, 10 to 23, one position per name.
        /// </summary>
        private readonly int QueryIndex_GetCharged = 10;
        private readonly int QueryIndex_GetDataByNotAvailableMachine = 11;
        private readonly int QueryIndex_GetDataByNotCharged = 12;
        private readonly int QueryIndex_GetGathered = 13;
        private readonly int QueryIndex_GetGatheredByMachineId = 14;
        private readonly int QueryIndex_GetMaxRevisionByMachineId = 15;
        private readonly int QueryIndex_GetNoMachine = 16;
        private readonly int QueryIndex_GetNoMachineByUuid = 17;
        private readonly int QueryIndex_GetNotCharged = 18;
        private readonly int QueryIndex_GetNotChargedByMachineId = 19;
        private readonly int QueryIndex_GetNotGathered = 20;
        private readonly int QueryIndex_GetNotGatheredByMachineId = 21;
        private readonly int QueryIndex_InsertAndGetId = 22;
        private readonly int QueryIndex_UpdateById = 23;

        private const int QueryIndex_DeleteById = 1;
        private const int QueryIndex_DeleteByMachineId = 2;
        private const int QueryIndex_DeleteByNotAvailableMachine = 3;

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;

        public TBL_MachineAccessHistoryTableAdapter()
        {
            ClearBeforeFill = true;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    // Built with empty column lists; the update command, when there is one, gets
                    // the shared connection.
                    _adapter = CreateDataAdapter("TBL_MachineAccessHistory", new string[0], new string[0]);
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
                    // Cached on the first read. m_Session must be set before anything reads
                    // Connection, Adapter or CommandCollection; otherwise a separate connection is
                    // made from the pvminfConnectionString setting.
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

        public virtual int DeleteById(Guid Identifier)
        {
            // Returns the number of rows removed, or 0 when no row has that identifier.
            return Utility.GetCommandById(CommandCollection[QueryIndex_DeleteById], Identifier).ExecuteNonQuery();
        }

        public virtual int DeleteByMachineId(Guid? MachineId)
        {
            // The nullable MachineId is handed to Utility.GetCommand as given; the result is the
            // number of rows deleted.
            return Utility.GetCommand(CommandCollection[QueryIndex_DeleteByMachineId], MachineId).ExecuteNonQuery();
        }

        public virtual int DeleteByNotAvailableMachine()
        {
            // Binds no values before running; the number of deleted rows is returned.
            return CommandCollection[QueryIndex_DeleteByNotAvailableMachine].ExecuteNonQuery();
        }

        public bool ClearBeforeFill
        {
            get { return _clearBeforeFill; }
            set { _clearBeforeFill = value; }
        }
    }
}
