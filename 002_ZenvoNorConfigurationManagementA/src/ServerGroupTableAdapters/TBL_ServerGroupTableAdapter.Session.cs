/*
 * Holds the database plumbing that the ServerGroup table adapter's query methods run on: a
 * connection, a data adapter for TBL_ServerGroup, and an array of commands picked by QueryIndex.
 * Each property creates its object on first read and returns the same instance after that, so the
 * connection chosen on first use stays for the adapter's life. The data adapter's update command
 * is bound to that same connection, which ties it to m_Session when one is set. ClearBeforeFill
 * starts true and is only stored here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters
{
    /// <summary>
    /// The designer half of the ServerGroup adapter: the connection, the data adapter, the command
    /// collection, the constructors. A QueryIndex is the position of its query in the
    /// command collection.
    /// </summary>
    internal partial class TBL_ServerGroupTableAdapter
    {
        /// <summary>
        /// Each value is an index into CommandCollection, so it must match the order in which
        /// InitCommandCollection puts the commands; a shifted number would run a different query
        /// with the caller's parameters.
        /// </summary>
        private const int QueryIndex_GetDataByPoolMachineId = 10;
        private const int QueryIndex_GetDataByResource = 11;
        private const int QueryIndex_GetDataByResourceId = 12;
        private const int QueryIndex_GetDataByRunningMachineId = 13;
        private const int QueryIndex_GetDataByScenarioId = 14;
        private const int QueryIndex_GetDataByScenarioIdAll = 15;
        private const int QueryIndex_GetDataByServerGroupAll = 16;
        private const int QueryIndex_GetDataByServerGroupAllIdentifier = 17;
        private const int QueryIndex_GetDataBySmartGroupPath = 18;
        private const int QueryIndex_GetDataBySubType = 19;
        private const int QueryIndex_GetDataByTargetId = 20;
        private const int QueryIndex_GetDataByTenantByCustomProfileId = 21;
        private const int QueryIndex_GetDataByTenantByMachineProfileId = 22;
        private const int QueryIndex_GetDataByTenantByNetworkId = 23;
        private const int QueryIndex_GetDataByTenantByScenarioId = 24;
        private const int QueryIndex_GetDataByTenantId = 25;
        private const int QueryIndex_GetDataByTopId = 26;
        private const int QueryIndex_GetDataByTopResourceId = 27;
        private const int QueryIndex_GetDataByType = 28;
        private const int QueryIndex_GetDataByVmModelGroupInParent = 29;
        private const int QueryIndex_GetDefaultModel = 30;
        private const int QueryIndex_GetGroupAllByCategory = 31;
        private const int QueryIndex_GetGroupAllByCategoryAndModelType = 32;
        private const int QueryIndex_GetMonitoringModel = 33;
        private const int QueryIndex_GetPoolGroupCountByMachineId = 34;
        private const int QueryIndex_GetTopGroup = 35;
        private const int QueryIndex_InsertAndGetId = 36;
        private const int QueryIndex_ScalarDpmServerCount = 37;
        private const int QueryIndex_ScalarGroupIdByPath = 38;
        private const int QueryIndex_ScalarGroupInDpmCount = 39;
        private const int QueryIndex_ScalarSameNameCountInParent = 40;
        private const int QueryIndex_UpdateById = 41;
        private const int QueryIndex_UpdateByIdWithoutPassword = 42;
        private const int QueryIndex_UpdateResourceGroupId = 43;

        /// <summary>
        /// These are the 27 columns of TBL_ServerGroup handed to CreateDataAdapter, in this order;
        /// every name in OriginalColumns below is also in this list.
        /// </summary>
        private static readonly string[] Columns = { "Identifier", "Name", "ParentGroupId", "OperatingSystemType", "PoolServerSearchMode", "Priority", "DpmWebIpAddress", "DpmManagerIpAddress", "SanBootFlag", "Description", "Type", "ResourceGroupId", "DefaultAccount", "DefaultPassword", "SubType", "MinRunningCount", "MaxRunningCount", "ScaleOutCount", "ScaleInCount", "TenantId", "ScaleOutGroup", "ScaleInMode", "VmsLicenseMode", "MailTo", "UseHigherPolicy", "ThreadId", "LastUpdateDate" };

        /// <summary>
        /// These seventeen Columns names are passed as CreateDataAdapter's third argument;
        /// Identifier, Name, Description and MailTo are among those left out.
        /// </summary>
        private static readonly string[] OriginalColumns = { "ParentGroupId", "OperatingSystemType", "PoolServerSearchMode", "Priority", "SanBootFlag", "Type", "ResourceGroupId", "SubType", "MinRunningCount", "MaxRunningCount", "ScaleOutCount", "ScaleInCount", "ScaleOutGroup", "ScaleInMode", "VmsLicenseMode", "UseHigherPolicy", "LastUpdateDate" };

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;
        private bool m_OSTypeFlag;

        /// <summary>
        /// Only ClearBeforeFill is set; the connection, adapter and commands stay null until
        /// something first reads them.
        /// </summary>
        public TBL_ServerGroupTableAdapter()
        {
            ClearBeforeFill = true;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                // The adapter is built once and later reads return the cached one; only
                // UpdateCommand is rebound here, and only when CreateDataAdapter produced one.
                if (_adapter == null)
                {
                    _adapter = CreateDataAdapter("TBL_ServerGroup", Columns, OriginalColumns);
                    if (_adapter.UpdateCommand != null)
                    {
                        // Reading Connection here also creates it, so updates run on the same
                        // connection object that this adapter exposes.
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
                // The choice is made once, so a session set after the first read is not picked up;
                // when m_Session is null, a new SqlConnection is built from the
                // pvminfConnectionString setting but is not opened here.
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
                // InitCommandCollection must leave _commandCollection filled, because every
                // QueryIndex reads this array and a null here would be returned as it is.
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
    }
}
