/*
 * Sets up the pieces that the TBL_DiskVolume queries share: one connection, one SqlDataAdapter
 * built from the two column lists, and an array of commands, each created on its first read.
 * Whichever getter first needs Connection settles it, and from then on the adapter's update
 * command uses that same connection. The QueryIndex constants name array positions 10 to 20, so
 * callers index CommandCollection by name rather than by number.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.DiskVolumeTableAdapters
{
    /// <summary>
    /// The designer half of the DiskVolume adapter: the connection, the data adapter, the command
    /// collection, the constructors. A QueryIndex is the position of its query in the
    /// command collection.
    /// </summary>
    internal partial class TBL_DiskVolumeTableAdapter
    {
        private const int QueryIndex_GetDataByName = 10;
        private const int QueryIndex_GetDataByNumber = 11;
        private const int QueryIndex_GetDataByParentId = 12;
        private const int QueryIndex_GetDataByUsedRunning = 13;
        private const int QueryIndex_GetDataByVolumeGroupId = 14;
        private const int QueryIndex_GetDataOfStorageVolumeByDatastoreId = 15;
        private const int QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun = 16;
        private const int QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint = 17;
        private const int QueryIndex_GetDataOfStorageVolumeByUniqueId = 18;
        private const int QueryIndex_InsertAndGetId = 19;
        private const int QueryIndex_UpdateById = 20;

        /// <summary>
        /// Lists the table's 22 columns, which are passed with OriginalColumns to
        /// CreateDataAdapter.
        /// </summary>
        private static readonly string[] Columns = { "Identifier", "Name", "Type", "SharedFlag", "Size", "Usage", "Number", "DiskArrayId", "Description", "DiskControllerId", "ManagedStatus", "ManagedSubStatus", "UniqueId", "StoragePoolId", "ConsumedSize", "ExtendedUniqueId", "Limit", "Reservation", "LimitReport", "HardwareStatus", "ThreadId", "LastUpdateDate" };

        /// <summary>
        /// Lists 16 of the names in Columns; Identifier, Name, Description, UniqueId,
        /// ExtendedUniqueId and ThreadId are left out.
        /// </summary>
        private static readonly string[] OriginalColumns = { "Type", "SharedFlag", "Size", "Usage", "Number", "DiskArrayId", "DiskControllerId", "ManagedStatus", "ManagedSubStatus", "StoragePoolId", "ConsumedSize", "Limit", "Reservation", "LimitReport", "HardwareStatus", "LastUpdateDate" };

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;

        public TBL_DiskVolumeTableAdapter()
        {
            // Set through the property, so every new adapter starts with ClearBeforeFill true.
            ClearBeforeFill = true;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    _adapter = CreateDataAdapter("TBL_DiskVolume", Columns, OriginalColumns);
                    // The connection is attached to the update command only when CreateDataAdapter
                    // produced one.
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
                    // Chosen once: with a session, its connection is shared; without one, a new
                    // SqlConnection is made from the pvminfConnectionString setting. The cached
                    // value is kept even if m_Session is set later.
                    _connection = m_Session != null ? m_Session.Connection : new SqlConnection(Properties.Settings.Default.pvminfConnectionString);
                }
                return _connection;
            }
        }

        protected SqlCommand[] CommandCollection
        {
            get
            {
                // Built on the first read and reused for every later query.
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
