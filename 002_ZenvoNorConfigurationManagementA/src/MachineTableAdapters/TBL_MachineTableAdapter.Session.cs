/*
 * Gives the TBL_Machine adapter its connection, its data adapter with the machine column lists,
 * and its lazily built command array. It maps Machine models to rows through three commands:
 * insert at 69, update at 70 and delete at 1. The session constructor must set m_Session before it
 * touches Adapter or CommandCollection, because the first read of either fixes the connection for
 * good. Create stores the generated identifier back on the model, so a caller reads
 * model.Identifier after the call. Dispose releases the adapter, the connection and the commands
 * together.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.MachineTableAdapters
{
    /// <summary>
    /// The designer half of the machine adapter: the connection, the data adapter, the command
    /// collection that TBL_MachineTableAdapter.cs fills, the constructors and the model jobs.
    /// A QueryIndex is the position of its query in the command collection.
    /// </summary>
    internal partial class TBL_MachineTableAdapter
    {
        /// <summary>
        /// Read queries sit at 0 and from 10 to 68, and the writes at 69 and 70. Note that
        /// GetVmWithDeviceVlan is 67, before GetRunningMachineCount at 68.
        /// </summary>
        private const int QueryIndex_GetData = 0;
        private const int QueryIndex_DeleteById = 1;
        private const int QueryIndex_GetDataByDuplicateId = 10;
        private const int QueryIndex_GetDataByGeneralSwitchId = 11;
        private const int QueryIndex_GetDataByHostName = 12;
        private const int QueryIndex_GetDataById = 13;
        private const int QueryIndex_GetDataByInstalledScenarioId = 14;
        private const int QueryIndex_GetDataByIPAddress = 15;
        private const int QueryIndex_GetDataByLbTypeInNetworkDeviceId = 16;
        private const int QueryIndex_GetDataByLoadBalancerGroupId = 17;
        private const int QueryIndex_GetDataByLocation = 18;
        private const int QueryIndex_GetDataByLogicalMachineId = 19;
        private const int QueryIndex_GetDataByMachineId = 20;
        private const int QueryIndex_GetDataByManagerId = 21;
        private const int QueryIndex_GetDataByMatchIp = 22;
        private const int QueryIndex_GetDataByNetworkDeviceId = 23;
        private const int QueryIndex_GetDataByParts = 25;
        private const int QueryIndex_GetDataByPartsGroupId = 26;
        private const int QueryIndex_GetDataByPartsId = 27;
        private const int QueryIndex_GetDataByPhysicalGroupAll = 28;
        private const int QueryIndex_GetDataByPhysicalGroupId = 29;
        private const int QueryIndex_GetDataByPhysicalMachineId = 30;
        private const int QueryIndex_GetDataByPoolMachine = 31;
        private const int QueryIndex_GetDataByPoolMachineServeGroupId = 32;
        private const int QueryIndex_GetDataByPoolMachineServeGroupIdManagerType = 33;
        private const int QueryIndex_GetDataByPortId = 34;
        private const int QueryIndex_GetDataByPrimaryMachineId = 35;
        private const int QueryIndex_GetDataByRunningMachine = 36;
        private const int QueryIndex_GetDataByRunningMachineServeGroupId = 37;
        private const int QueryIndex_GetDataByRunningMachineServeGroupIdManagerType = 38;
        private const int QueryIndex_GetDataByScenarioId = 39;
        private const int QueryIndex_GetDataByScenarioIdAll = 40;
        private const int QueryIndex_GetDataByScenarioIdForMasterMachine = 41;
        private const int QueryIndex_GetDataByScenarioImageId = 42;
        private const int QueryIndex_GetDataByScenarioImageIdForReplicaMachine = 43;
        private const int QueryIndex_GetDataByScenarioImageIdForReplicaMachineAll = 44;
        private const int QueryIndex_GetDataBySecondaryMachineId = 45;
        private const int QueryIndex_GetDataByServerGroupIncludeLower = 46;
        private const int QueryIndex_GetDataBySharedPool = 47;
        private const int QueryIndex_GetDataBySharedPoolManagerType = 48;
        private const int QueryIndex_GetDataBySubTypeOff = 49;
        private const int QueryIndex_GetDataBySubTypeOffWithStatus = 50;
        private const int QueryIndex_GetDataBySubTypeOn = 51;
        private const int QueryIndex_GetDataBySubTypeOnWithStatus = 52;
        private const int QueryIndex_GetDataByTypeOff = 53;
        private const int QueryIndex_GetDataByTypeOffWithStatus = 54;
        private const int QueryIndex_GetDataByTypeOffWithStatusInPhysicalGroup = 55;
        private const int QueryIndex_GetDataByTypeOn = 56;
        private const int QueryIndex_GetDataByTypeOnWithStatus = 57;
        private const int QueryIndex_GetDataByTypeOnWithStatusInPhysicalGroup = 58;
        private const int QueryIndex_GetDataByUnitName = 59;
        private const int QueryIndex_GetDataByUuid = 60;
        private const int QueryIndex_GetDataByVM = 61;
        private const int QueryIndex_GetDataByVMServerPartitionId = 62;
        private const int QueryIndex_GetDataByVMServerPartitionIdWithType = 63;
        private const int QueryIndex_GetDataRelatedToServerDefinitionByIpAddress = 64;
        private const int QueryIndex_GetDataRelatedToServerDefinitionByLocation = 65;
        private const int QueryIndex_GetDataRelatedToServerDefinitionByUuid = 66;
        private const int QueryIndex_GetRunningMachineCount = 68;
        private const int QueryIndex_GetVmWithDeviceVlan = 67;
        private const int QueryIndex_InsertAndGetId = 69;
        private const int QueryIndex_UpdateById = 70;

        /// <summary>
        /// Lists all 33 columns of TBL_Machine, which are passed with OriginalColumns to
        /// CreateDataAdapter.
        /// </summary>
        private static readonly string[] Columns =
        {
            "Identifier", "Uuid", "ProductName", "ProtectFlag", "Name", "SerialNo", "Capacity", "Location", "Number",
            "PreviousGroupId", "PreviousDefinitionId", "Priority", "ExecuteStatus", "ManagedStatus", "RunningStatus",
            "HardwareStatus", "PowerStatus", "OperatingSystemStatus", "DedicatedStatus", "MaintenanceStatus",
            "EventPolicyStatus", "PreviousPoolStatus", "SummaryStatus", "Description", "SubstanceFlag", "Type",
            "MachineSubType", "Path", "ManagedSubStatus", "UnitName", "ExtendedUuid", "ThreadId", "LastUpdateDate"
        };

        /// <summary>
        /// Lists 24 of those columns; the nine left out are Identifier, ProductName, Name,
        /// SerialNo, Location, Description, Path, UnitName and ThreadId.
        /// </summary>
        private static readonly string[] OriginalColumns =
        {
            "Uuid", "ProtectFlag", "Capacity", "Number", "PreviousGroupId", "PreviousDefinitionId", "Priority",
            "ExecuteStatus", "ManagedStatus", "RunningStatus", "HardwareStatus", "PowerStatus", "OperatingSystemStatus",
            "DedicatedStatus", "MaintenanceStatus", "EventPolicyStatus", "PreviousPoolStatus", "SummaryStatus",
            "SubstanceFlag", "Type", "MachineSubType", "ManagedSubStatus", "ExtendedUuid", "LastUpdateDate"
        };

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;

        public TBL_MachineTableAdapter()
        {
            ClearBeforeFill = true;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so ClearBeforeFill is true here too.
        /// </summary>
        internal TBL_MachineTableAdapter(Transaction session) : this()
        {
            // This must come first. Adapter and CommandCollection below both read Connection,
            // which would otherwise make its own connection from the settings instead of using the
            // session's.
            m_Session = session;
            m_SortKey = "Name";
            // Reading Adapter and CommandCollection here builds them, so SetSessionToCommand
            // receives created objects rather than nulls.
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            // Takes the data-set table name from the first table mapping; the adapter must have at
            // least one mapping, or the index throws.
            m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    _adapter = CreateDataAdapter("TBL_Machine", Columns, OriginalColumns);
                    // There is no null check here, so CreateDataAdapter must return an update
                    // command for TBL_Machine, or this line throws.
                    _adapter.UpdateCommand.Connection = Connection;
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

        public int Create(ZenvoNor.Model.Machine model)
        {
            // The insert's scalar result is cast to Guid, so it must be a real identifier; a null
            // or DBNull result makes the cast throw before the model is changed.
            model.Identifier = (Guid)BindModel(CommandCollection[QueryIndex_InsertAndGetId], model).ExecuteScalar();
            // Always returns 1 once the insert has run; failures show up as exceptions, not as a
            // count.
            return 1;
        }

        public int Update(ZenvoNor.Model.Machine model)
        {
            // Returns the number of rows the database changed, or 0 when no row matches the
            // model's identifier.
            return BindModel(CommandCollection[QueryIndex_UpdateById], model).ExecuteNonQuery();
        }

        public int Delete(ZenvoNor.Model.Machine model)
        {
            // Deletes by model.Identifier only; the rest of the model is not used.
            return Utility.GetCommandById(CommandCollection[QueryIndex_DeleteById], model.Identifier).ExecuteNonQuery();
        }

        /// <summary>The machine as read: every column of its row is already on the model.</summary>
        private ZenvoNor.Model.Machine ReadAll(ZenvoNor.Model.Machine model)
        {
            // Returns the same instance unchanged, and no query runs.
            return model;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The adapter, the connection and the command array go to DisposeTableAdapter only
                // when disposing is true; the base class is disposed in both cases.
                DisposeTableAdapter(_adapter, _connection, _commandCollection);
            }
            base.Dispose(disposing);
        }
    }
}
