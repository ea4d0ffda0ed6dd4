/*
 * Gives the ServerDefinition table its connection, its data adapter, an optimistic Update and a
 * fixed set of twenty SQL commands. Columns and OriginalColumns go to both the adapter factory and
 * the update helper. InitCommandCollection builds every slot on the shared Connection. That
 * connection is taken from the session when one is set, and otherwise created from the configured
 * connection string; the adapter's UpdateCommand is moved onto the same connection. Slots 0 to 9
 * are addressed by position and slots 10 to 19 by the QueryIndex constants.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.ServerDefinitionTableAdapters
{
    /// <summary>
    /// The designer half of the ServerDefinition adapter: the connection, the data adapter, the command
    /// collection, the constructors. A QueryIndex is the position of its query in the
    /// command collection.
    /// </summary>
    internal partial class TBL_ServerDefinitionTableAdapter
    {
        /// <summary>
        /// Each constant is the slot its command fills in InitCommandCollection, so the values must
        /// stay unique and below the array length of 20.
        /// </summary>
        private const int QueryIndex_GetDataByPhysicalAndLogicalMachineId = 10;
        private const int QueryIndex_GetDataByRestrictionGroupId = 11;
        private const int QueryIndex_GetDataByScenarioId = 12;
        private const int QueryIndex_GetDataByScenarioIdAll = 13;
        private const int QueryIndex_GetDataByServerGroupId = 14;
        private const int QueryIndex_GetDataByUnusedServerGroupId = 15;
        private const int QueryIndex_GetDataByUsedFlag = 16;
        private const int QueryIndex_InsertAndGetId = 17;
        private const int QueryIndex_UpdateById = 18;
        private const int QueryIndex_UpdateByIdWithoutPassword = 19;

        /// <summary>
        /// All 22 columns, Identifier first; this list goes to both CreateDataAdapter and
        /// ExecuteOptimisticUpdate.
        /// </summary>
        private static readonly string[] Columns = { "Identifier", "OwnerGroupId", "RunningGroupId", "DedicatedGroupId", "MachineId", "HostName", "OperatingSystem", "ProductKey", "UsedFlag", "Account", "Password", "Priority", "TimezoneCustomCode", "Description", "RequestType", "PendingRequestType", "RequestStatus", "PendingRequestStatus", "AutoAssignFlag", "OptimizedPlacementFlag", "ThreadId", "LastUpdateDate" };

        /// <summary>
        /// The 14 columns whose originals are passed along; HostName, ProductKey, Account,
        /// Password, TimezoneCustomCode, Description and ThreadId appear only in Columns.
        /// </summary>
        private static readonly string[] OriginalColumns = { "OwnerGroupId", "RunningGroupId", "DedicatedGroupId", "MachineId", "OperatingSystem", "UsedFlag", "Priority", "RequestType", "PendingRequestType", "RequestStatus", "PendingRequestStatus", "AutoAssignFlag", "OptimizedPlacementFlag", "LastUpdateDate" };

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;

        public TBL_ServerDefinitionTableAdapter()
        {
            ClearBeforeFill = true;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    // Both column lists are passed here, and the resulting UpdateCommand, if any,
                    // is moved onto the cached Connection.
                    _adapter = CreateDataAdapter("TBL_ServerDefinition", Columns, OriginalColumns);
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

        /// <summary>
        /// The designer's update: the current values (Identifier first), the original identifier,
        /// then the original values of the compared columns; the row changes only while it still
        /// holds those originals.
        /// </summary>
        public virtual int Update(params object[] values)
        {
            // By the layout in the summary, a full call carries 22 current values, 1 original
            // identifier and 14 originals, 37 in all, ordered like Columns and then
            // OriginalColumns.
            return ExecuteOptimisticUpdate(Adapter.UpdateCommand, Columns, OriginalColumns, values);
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
            // Twenty slots, one more than the highest constant, 19; adding a query means growing
            // this array and adding a constant.
            _commandCollection = new SqlCommand[20];
            // Every command is created on Connection, so the first read of CommandCollection also
            // settles which connection the commands use.
            _commandCollection[0] = CreateParameterizedCommand("SELECT * FROM TBL_ServerDefinition", Connection);
            _commandCollection[1] = CreateParameterizedCommand("DELETE FROM TBL_ServerDefinition WHERE (Identifier = @Identifier)", Connection);
            // Only servers whose UsedFlag is 1 are returned for the resource pool.
            _commandCollection[2] = CreateParameterizedCommand("SELECT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_ResourceConsumptionRelation ON TBL_ServerDefinition.Identifier = TBL_ResourceConsumptionRelation.TargetId WHERE (TBL_ResourceConsumptionRelation.ResourcePoolId = @ResourcePoolId) AND (TBL_ServerDefinition.UsedFlag = 1)", Connection);
            // DISTINCT keeps a server once when several of its partitions on the same volume
            // match; slot 4 repeats this query with an extra MachineId filter.
            _commandCollection[3] = CreateParameterizedCommand("SELECT DISTINCT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_LogicalDiskRelation ON TBL_ServerDefinition.Identifier = TBL_LogicalDiskRelation.ParentId INNER JOIN TBL_DiskPartition ON TBL_LogicalDiskRelation.DiskPartitionId = TBL_DiskPartition.Identifier WHERE (TBL_DiskPartition.DiskVolumeId = @DiskVolumeId)", Connection);
            _commandCollection[4] = CreateParameterizedCommand("SELECT DISTINCT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_LogicalDiskRelation ON TBL_ServerDefinition.Identifier = TBL_LogicalDiskRelation.ParentId INNER JOIN TBL_DiskPartition ON TBL_LogicalDiskRelation.DiskPartitionId = TBL_DiskPartition.Identifier WHERE (TBL_DiskPartition.DiskVolumeId = @DiskVolumeId) AND (TBL_ServerDefinition.MachineId <> '00000000-0000-0000-0000-000000000000')", Connection);
            // Slot 5 matches on both OwnerGroupId and HostName; slot 6 reads one row by Identifier
            // and slot 9 reads by MachineId.
            _commandCollection[5] = CreateParameterizedCommand("SELECT * FROM TBL_ServerDefinition WHERE (OwnerGroupId = @ServerGroupId) AND (HostName = @HostName)", Connection);
            _commandCollection[6] = CreateParameterizedCommand("SELECT * FROM TBL_ServerDefinition WHERE (Identifier = @Identifier)", Connection);
            _commandCollection[7] = CreateParameterizedCommand("SELECT DISTINCT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_IpAddressDefinition ON TBL_ServerDefinition.Identifier = TBL_IpAddressDefinition.ServerDefinitionId WHERE (TBL_IpAddressDefinition.IpAddressPoolId = @IpAddressPoolId)", Connection);
            _commandCollection[8] = CreateParameterizedCommand("SELECT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_LoadBalancerGroupRelation ON TBL_ServerDefinition.Identifier = TBL_LoadBalancerGroupRelation.TargetId WHERE (TBL_LoadBalancerGroupRelation.LoadBalancerGroupId = @LoadBalancerGroupId)", Connection);
            _commandCollection[9] = CreateParameterizedCommand("SELECT * FROM TBL_ServerDefinition WHERE (MachineId = @MachineId)", Connection);
            // The @MachineId parameter is compared with PhysicalMachineId, while the join matches
            // the server's MachineId to LogicalMachineId, so this returns servers placed on
            // logical machines related to that physical one.
            _commandCollection[QueryIndex_GetDataByPhysicalAndLogicalMachineId] = CreateParameterizedCommand("SELECT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_LogicalMachineRelation ON TBL_ServerDefinition.MachineId = TBL_LogicalMachineRelation.LogicalMachineId WHERE (TBL_LogicalMachineRelation.PhysicalMachineId = @MachineId)", Connection);
            _commandCollection[QueryIndex_GetDataByRestrictionGroupId] = CreateParameterizedCommand("SELECT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_GroupRelation ON TBL_ServerDefinition.Identifier = TBL_GroupRelation.TargetId WHERE (TBL_GroupRelation.GroupId = @RestrictionGroupId)", Connection);
            // Slot 12 narrows by ScenarioPoint, and slot 13 takes every point of the scenario;
            // DISTINCT drops repeats when a server has several relation rows.
            _commandCollection[QueryIndex_GetDataByScenarioId] = CreateParameterizedCommand("SELECT DISTINCT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_ScenarioRelation ON TBL_ServerDefinition.Identifier = TBL_ScenarioRelation.TargetId WHERE (TBL_ScenarioRelation.ScenarioId = @ScenarioId) AND (TBL_ScenarioRelation.ScenarioPoint = @ScenarioPoint)", Connection);
            _commandCollection[QueryIndex_GetDataByScenarioIdAll] = CreateParameterizedCommand("SELECT DISTINCT TBL_ServerDefinition.* FROM TBL_ServerDefinition INNER JOIN TBL_ScenarioRelation ON TBL_ServerDefinition.Identifier = TBL_ScenarioRelation.TargetId WHERE (TBL_ScenarioRelation.ScenarioId = @ScenarioId)", Connection);
            // Slots 14 to 16 sort by HostName; slot 15 fixes UsedFlag to 0, while slot 16 takes it
            // as a parameter.
            _commandCollection[QueryIndex_GetDataByServerGroupId] = CreateParameterizedCommand("SELECT * FROM TBL_ServerDefinition WHERE (OwnerGroupId = @ServerGroupId) ORDER BY HostName", Connection);
            _commandCollection[QueryIndex_GetDataByUnusedServerGroupId] = CreateParameterizedCommand("SELECT * FROM TBL_ServerDefinition WHERE (OwnerGroupId = @ServerGroupId) AND (UsedFlag = 0) ORDER BY HostName", Connection);
            _commandCollection[QueryIndex_GetDataByUsedFlag] = CreateParameterizedCommand("SELECT * FROM TBL_ServerDefinition WHERE (UsedFlag = @UsedFlag) ORDER BY HostName", Connection);
            // No Identifier is sent; OUTPUT Inserted.Identifier returns the value the new row
            // received, so ExecuteScalar on this command yields the new id.
            _commandCollection[QueryIndex_InsertAndGetId] = CreateParameterizedCommand("INSERT INTO TBL_ServerDefinition (OwnerGroupId, RunningGroupId, DedicatedGroupId, MachineId, HostName, OperatingSystem, ProductKey, UsedFlag, Account, Password, Priority, TimezoneCustomCode, Description, RequestType, PendingRequestType, RequestStatus, PendingRequestStatus, AutoAssignFlag, OptimizedPlacementFlag, ThreadId, LastUpdateDate) OUTPUT Inserted.Identifier VALUES (@OwnerGroupId, @RunningGroupId, @DedicatedGroupId, @MachineId, @HostName, @OperatingSystem, @ProductKey, @UsedFlag, @Account, @Password, @Priority, @TimezoneCustomCode, @Description, @RequestType, @PendingRequestType, @RequestStatus, @PendingRequestStatus, @AutoAssignFlag, @OptimizedPlacementFlag, @ThreadId, @LastUpdateDate)", Connection);
            // Identifier is set from the same @Identifier used in WHERE, so the key is written
            // back unchanged.
            _commandCollection[QueryIndex_UpdateById] = CreateParameterizedCommand("UPDATE TBL_ServerDefinition SET Identifier = @Identifier, OwnerGroupId = @OwnerGroupId, RunningGroupId = @RunningGroupId, DedicatedGroupId = @DedicatedGroupId, MachineId = @MachineId, HostName = @HostName, OperatingSystem = @OperatingSystem, ProductKey = @ProductKey, UsedFlag = @UsedFlag, Account = @Account, Password = @Password, Priority = @Priority, TimezoneCustomCode = @TimezoneCustomCode, Description = @Description, RequestType = @RequestType, PendingRequestType = @PendingRequestType, RequestStatus = @RequestStatus, PendingRequestStatus = @PendingRequestStatus, AutoAssignFlag = @AutoAssignFlag, OptimizedPlacementFlag = @OptimizedPlacementFlag, ThreadId = @ThreadId, LastUpdateDate = @LastUpdateDate WHERE (Identifier = @Identifier)", Connection);
            // Password and Identifier are left out of SET, so the stored password stays as it is
            // while the other listed columns are rewritten.
            _commandCollection[QueryIndex_UpdateByIdWithoutPassword] = CreateParameterizedCommand("UPDATE TBL_ServerDefinition SET OwnerGroupId = @OwnerGroupId, RunningGroupId = @RunningGroupId, DedicatedGroupId = @DedicatedGroupId, MachineId = @MachineId, HostName = @HostName, OperatingSystem = @OperatingSystem, ProductKey = @ProductKey, UsedFlag = @UsedFlag, Account = @Account, Priority = @Priority, TimezoneCustomCode = @TimezoneCustomCode, Description = @Description, RequestType = @RequestType, PendingRequestType = @PendingRequestType, RequestStatus = @RequestStatus, PendingRequestStatus = @PendingRequestStatus, AutoAssignFlag = @AutoAssignFlag, OptimizedPlacementFlag = @OptimizedPlacementFlag, ThreadId = @ThreadId, LastUpdateDate = @LastUpdateDate WHERE (Identifier = @Identifier)", Connection);
        }
    }
}
