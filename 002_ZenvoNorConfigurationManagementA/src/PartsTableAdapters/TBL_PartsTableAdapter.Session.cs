/*
 * Sets up the TBL_Parts adapter: its connection, its data adapter and a 22-slot command array that
 * InitCommandCollection fills on the first read. It also holds the update and delete calls, which
 * run slots 21 and 1. Most reads find parts through relation tables: parts that share a parts
 * group with a machine, members of a group, the real NICs under a teaming, and parts on a port or
 * disk controller. When the adapter is built with a session, the session's connection is fixed
 * before the adapter and the commands are created, so every command runs on it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.PartsTableAdapters
{
    /// <summary>
    /// The designer half of the Parts adapter: the connection, the data adapter, the command
    /// collection, the constructors. A QueryIndex is the position of its query in the
    /// command collection.
    /// </summary>
    internal partial class TBL_PartsTableAdapter
    {

        /// <summary>
        /// Only the two write positions are named; the read slots 0 and 2 to 20 are filled by
        /// number.
        /// </summary>
        private const int QueryIndex_DeleteById = 1;
        private const int QueryIndex_UpdateById = 21;

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;

        public TBL_PartsTableAdapter()
        {
            ClearBeforeFill = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so ClearBeforeFill is true before the session
        /// is stored.
        /// </summary>
        internal TBL_PartsTableAdapter(Transaction session) : this()
        {
            // Stored before Adapter and CommandCollection are read below, so their first read of
            // Connection picks up the session's connection.
            m_Session = session;
            m_SortKey = "Name";
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            // The adapter needs at least one table mapping; the first mapping's data-set table
            // becomes m_TableName.
            m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    // No column lists are given for this table; the update command is wired to the
                    // connection only if one exists.
                    _adapter = CreateDataAdapter("TBL_Parts", new string[0], new string[0]);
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
                    // Fixed on the first read and never replaced for this instance.
                    _connection = m_Session != null ? m_Session.Connection : new SqlConnection(Properties.Settings.Default.pvminfConnectionString);
                }
                return _connection;
            }
        }

        /// <summary>Writes the part's columns; the values in the order of the update's columns, the identifier last.</summary>
        public virtual int UpdateById(params object[] values)
        {
            // Expects 23 values: the 22 SET columns from Uuid to LastUpdateDate, then Identifier.
            // Returns the number of rows changed, or 0 when the identifier matches no row.
            return Utility.GetCommand(CommandCollection[QueryIndex_UpdateById], values).ExecuteNonQuery();
        }

        public virtual int DeleteById(Guid Identifier)
        {
            // Returns the number of rows deleted, or 0 when no part has that identifier.
            return Utility.GetCommandById(CommandCollection[QueryIndex_DeleteById], Identifier).ExecuteNonQuery();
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

        private void InitCommandCollection()
        {
            // Slots 0 to 21, all filled below.
            _commandCollection = new SqlCommand[22];
            _commandCollection[0] = CreateParameterizedCommand("SELECT * FROM TBL_Parts", Connection);
            _commandCollection[1] = CreateParameterizedCommand("DELETE FROM TBL_Parts WHERE (Identifier = @Identifier)", Connection);
            // Reads one part by Identifier, with the same text as slot 20.
            _commandCollection[2] = CreateParameterizedCommand("SELECT * FROM TBL_Parts WHERE (Identifier = @Identifier)", Connection);
            // Matches a part whose Address or ExpandedAddress equals @Address; the one value is
            // compared with both columns.
            _commandCollection[3] = CreateParameterizedCommand("SELECT * FROM TBL_Parts WHERE (Address = @Address) OR (ExpandedAddress = @Address)", Connection);
            _commandCollection[4] = CreateParameterizedCommand("SELECT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_DiskControllerRelation ON TBL_Parts.Identifier = TBL_DiskControllerRelation.TargetId WHERE (TBL_DiskControllerRelation.DiskControllerId = @DiskControllerId) ORDER BY TBL_Parts.Name", Connection);
            // Returns only one column: the distinct, non-null addresses of one type.
            _commandCollection[5] = CreateParameterizedCommand("SELECT DISTINCT Address FROM TBL_Parts WHERE (Type = @Type) AND (Address IS NOT NULL)", Connection);
            // Self-join on TBL_PartsGroupRelation: a part qualifies when any group that holds it
            // also holds @MachineId. A part in two such groups yields two join rows, and DISTINCT
            // keeps one of them.
            _commandCollection[6] = CreateParameterizedCommand("SELECT DISTINCT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId INNER JOIN TBL_PartsGroupRelation AS MachineGroup ON TBL_PartsGroupRelation.PartsGroupId = MachineGroup.PartsGroupId AND MachineGroup.TargetId = @MachineId ORDER BY TBL_Parts.Name", Connection);
            // Returns the real NICs behind the teaming whose virtual NIC is @NicTeamingId.
            _commandCollection[7] = CreateParameterizedCommand("SELECT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_NicTeamingRelation ON TBL_Parts.Identifier = TBL_NicTeamingRelation.RealNicId WHERE (TBL_NicTeamingRelation.VirtualNicId = @NicTeamingId) ORDER BY TBL_Parts.Name", Connection);
            _commandCollection[8] = CreateParameterizedCommand("SELECT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId WHERE (TBL_PartsGroupRelation.PartsGroupId = @PartsGroupId) ORDER BY TBL_Parts.Name", Connection);
            _commandCollection[9] = CreateParameterizedCommand("SELECT * FROM TBL_Parts WHERE (Type = @Type) ORDER BY Name", Connection);
            _commandCollection[10] = CreateParameterizedCommand("SELECT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PortRelation ON TBL_Parts.Identifier = TBL_PortRelation.TargetId WHERE (TBL_PortRelation.PortId = @PortId) ORDER BY TBL_Parts.Name", Connection);
            _commandCollection[11] = CreateParameterizedCommand("SELECT DISTINCT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId INNER JOIN TBL_PartsGroupRelation AS MachineGroup ON TBL_PartsGroupRelation.PartsGroupId = MachineGroup.PartsGroupId AND MachineGroup.TargetId = @MachineId WHERE (TBL_Parts.Type = @Type) AND (TBL_Parts.VirtualFlag = @VirtualFlag) ORDER BY TBL_Parts.Name", Connection);
            // Uses the same machine-group search, limited to @Type and to parts that are not the
            // real NIC of any teaming.
            _commandCollection[12] = CreateParameterizedCommand("SELECT DISTINCT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId INNER JOIN TBL_PartsGroupRelation AS MachineGroup ON TBL_PartsGroupRelation.PartsGroupId = MachineGroup.PartsGroupId AND MachineGroup.TargetId = @MachineId WHERE (TBL_Parts.Type = @Type) AND (TBL_Parts.Identifier NOT IN (SELECT RealNicId FROM TBL_NicTeamingRelation)) ORDER BY TBL_Parts.Name", Connection);
            _commandCollection[13] = CreateParameterizedCommand("SELECT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId WHERE (TBL_PartsGroupRelation.PartsGroupId = @PartsGroupId) AND (TBL_Parts.Type = @Type) AND (TBL_Parts.VirtualFlag = @VirtualFlag) ORDER BY TBL_Parts.Name", Connection);
            // Uses the group-member search, limited to @Type and without the real NICs of any
            // teaming.
            _commandCollection[14] = CreateParameterizedCommand("SELECT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId WHERE (TBL_PartsGroupRelation.PartsGroupId = @PartsGroupId) AND (TBL_Parts.Type = @Type) AND (TBL_Parts.Identifier NOT IN (SELECT RealNicId FROM TBL_NicTeamingRelation)) ORDER BY TBL_Parts.Name", Connection);
            _commandCollection[15] = CreateParameterizedCommand("SELECT * FROM TBL_Parts WHERE (Type = @Type) AND (VirtualFlag = @VirtualFlag) ORDER BY Name", Connection);
            _commandCollection[16] = CreateParameterizedCommand("SELECT DISTINCT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId INNER JOIN TBL_PartsGroupRelation AS MachineGroup ON TBL_PartsGroupRelation.PartsGroupId = MachineGroup.PartsGroupId AND MachineGroup.TargetId = @MachineId WHERE (TBL_Parts.Type = @Type) ORDER BY TBL_Parts.Name", Connection);
            // Returns at most one Address, taken from the first part by Name whose ShareValue or
            // Location matches; either match is enough.
            _commandCollection[17] = CreateParameterizedCommand("SELECT TOP 1 TBL_Parts.Address FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId INNER JOIN TBL_PartsGroupRelation AS MachineGroup ON TBL_PartsGroupRelation.PartsGroupId = MachineGroup.PartsGroupId AND MachineGroup.TargetId = @MachineId WHERE (TBL_Parts.Type = @Type) AND (TBL_Parts.ShareValue = @ShareValue OR TBL_Parts.Location = @Location) ORDER BY TBL_Parts.Name", Connection);
            _commandCollection[18] = CreateParameterizedCommand("SELECT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId WHERE (TBL_PartsGroupRelation.PartsGroupId = @PartsGroupId) AND (TBL_Parts.Type = @Type) ORDER BY TBL_Parts.Name", Connection);
            // Uses the machine-group search filtered on HardwareStatus alone, with no type limit.
            _commandCollection[19] = CreateParameterizedCommand("SELECT DISTINCT TBL_Parts.* FROM TBL_Parts INNER JOIN TBL_PartsGroupRelation ON TBL_Parts.Identifier = TBL_PartsGroupRelation.TargetId INNER JOIN TBL_PartsGroupRelation AS MachineGroup ON TBL_PartsGroupRelation.PartsGroupId = MachineGroup.PartsGroupId AND MachineGroup.TargetId = @MachineId WHERE (TBL_Parts.HardwareStatus = @HardwareStatus) ORDER BY TBL_Parts.Name", Connection);
            // Identical to slot 2; both read one part by Identifier.
            _commandCollection[20] = CreateParameterizedCommand("SELECT * FROM TBL_Parts WHERE (Identifier = @Identifier)", Connection);
            // Writes every column except Identifier, which only selects the row.
            _commandCollection[QueryIndex_UpdateById] = CreateParameterizedCommand("UPDATE TBL_Parts SET Uuid = @Uuid, Name = @Name, Description = @Description, ShareValue = @ShareValue, Product = @Product, Version = @Version, HardwareStatus = @HardwareStatus, ManagedStatus = @ManagedStatus, Type = @Type, Spec = @Spec, Location = @Location, Address = @Address, ExpandedAddress = @ExpandedAddress, VirtualFlag = @VirtualFlag, Quantity = @Quantity, Limit = @Limit, ConnectedDevice = @ConnectedDevice, Reservation = @Reservation, ManagedSubStatus = @ManagedSubStatus, Disabled = @Disabled, ThreadId = @ThreadId, LastUpdateDate = @LastUpdateDate WHERE (Identifier = @Identifier)", Connection);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The adapter, the connection and the commands are released only when disposing is
                // true; the base class is disposed in both cases.
                DisposeTableAdapter(_adapter, _connection, _commandCollection);
            }
            base.Dispose(disposing);
        }
    }
}
