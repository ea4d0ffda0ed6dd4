/*
 * Reads and writes DiskVolume records through a table adapter bound to a Transaction session. On
 * the write paths, a DiskVolume is flattened into the positional parameters of a prepared insert
 * or update command, stamped with the current thread id and local time, and run on a connection
 * that is opened only when needed. On the read paths, a prepared command is chosen from
 * CommandCollection (or a query is built ad hoc), its key values are filled in through Utility,
 * and Utility with ModelReader.DiskVolume turns the rows into models, with ExtendedParameterDao
 * passed along. The session-taking constructor must run before any query, because it hands the
 * session to the adapter and its commands and sets the sort key that EnumerateMultiData uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement.Dao;


namespace ZenvoNor.ConfigurationManagement.Adapter.DiskVolumeTableAdapters {
    using DiskArray = ZenvoNor.Model.DiskArray;
    using DiskController = ZenvoNor.Model.DiskController;
    using DiskPartition = ZenvoNor.Model.DiskPartition;
    using DiskVolume = ZenvoNor.Model.DiskVolume;
    using Machine = ZenvoNor.Model.Machine;
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    internal partial class TBL_DiskVolumeTableAdapter : ElementTableAdapterBase<DiskVolume>, IElementTableAdapter<DiskVolume>, ITableAdapter<DiskVolume> {

        #region fields Module

        /// <summary>
        /// Writes one row keyed by Identifier from 22 arguments, whose order matches parameter
        /// positions 0 to 21. Any string or nullable argument that is null is sent as DBNull, so
        /// that column is written as SQL NULL rather than left out. The return value is the count
        /// that ExecuteNonQuery reports for the command.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int UpdateById(System.Guid Identifier, string Name, System.Nullable<int> Type, System.Nullable<bool> SharedFlag, System.Nullable<int> Size, System.Nullable<int> Usage, System.Nullable<int> Number, System.Nullable<System.Guid> DiskArrayId, string Description, System.Nullable<System.Guid> DiskControllerId, System.Nullable<int> ManagedStatus, System.Nullable<int> ManagedSubStatus, string UniqueId, System.Nullable<System.Guid> StoragePoolId, System.Nullable<long> ConsumedSize, string ExtendedUniqueId, System.Nullable<long> Limit, System.Nullable<long> Reservation, System.Nullable<bool> LimitReport, System.Nullable<int> HardwareStatus, string ThreadId, System.Nullable<System.DateTime> LastUpdateDate) {
            // The command object comes from the shared collection, so each call overwrites the
            // parameter values left by the previous call before running it.
            var cmd = this.CommandCollection[QueryIndex_UpdateById];
            // Identifier is not nullable, so position 0 always gets a value; it is the key the
            // other 21 values are written against.
            cmd.Parameters[0].Value = ((System.Guid)(Identifier));
            // Strings are tested against null rather than HasValue; an empty string is not null
            // and is stored as an empty string, not NULL.
            if ((Name == null)) {
                cmd.Parameters[1].Value = global::System.DBNull.Value;
            }
            else {
                cmd.Parameters[1].Value = ((string)(Name));
            }
            if ((Type.HasValue == true)) {
                cmd.Parameters[2].Value = ((int)(Type.Value));
            }
            else {
                cmd.Parameters[2].Value = global::System.DBNull.Value;
            }
            if ((SharedFlag.HasValue == true)) {
                cmd.Parameters[3].Value = ((bool)(SharedFlag.Value));
            }
            else {
                cmd.Parameters[3].Value = global::System.DBNull.Value;
            }
            if ((Size.HasValue == true)) {
                cmd.Parameters[4].Value = ((int)(Size.Value));
            }
            else {
                cmd.Parameters[4].Value = global::System.DBNull.Value;
            }
            if ((Usage.HasValue == true)) {
                cmd.Parameters[5].Value = ((int)(Usage.Value));
            }
            else {
                cmd.Parameters[5].Value = global::System.DBNull.Value;
            }
            if ((Number.HasValue == true)) {
                cmd.Parameters[6].Value = ((int)(Number.Value));
            }
            else {
                cmd.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((DiskArrayId.HasValue == true)) {
                cmd.Parameters[7].Value = ((System.Guid)(DiskArrayId.Value));
            }
            else {
                cmd.Parameters[7].Value = global::System.DBNull.Value;
            }

            if ((Description == null)) {
                cmd.Parameters[8].Value = global::System.DBNull.Value;
            }
            else {
                cmd.Parameters[8].Value = ((string)(Description));
            }

            if ((DiskControllerId.HasValue == true)) {
                cmd.Parameters[9].Value = ((System.Guid)(DiskControllerId.Value));
            }
            else {
                cmd.Parameters[9].Value = global::System.DBNull.Value;
            }

            if ((ManagedStatus.HasValue == true)) {
                // From here on, parameter positions are taken from QueryIndex_ constants rather
                // than literal numbers, so changing the value of one of those constants also
                // changes which parameter slot the argument is written to.
                cmd.Parameters[QueryIndex_GetDataByName].Value = ((int)(ManagedStatus.Value));
            }
            else {
                cmd.Parameters[QueryIndex_GetDataByName].Value = global::System.DBNull.Value;
            }
            if ((ManagedSubStatus.HasValue == true)) {
                cmd.Parameters[QueryIndex_GetDataByNumber].Value = ((int)(ManagedSubStatus.Value));
            }
            else {
                cmd.Parameters[QueryIndex_GetDataByNumber].Value = global::System.DBNull.Value;
            }

            if ((UniqueId == null)) {
                cmd.Parameters[QueryIndex_GetDataByParentId].Value = global::System.DBNull.Value;
            }
            else {
                cmd.Parameters[QueryIndex_GetDataByParentId].Value = ((string)(UniqueId));
            }

            if ((StoragePoolId.HasValue == true)) {
                cmd.Parameters[QueryIndex_GetDataByUsedRunning].Value = ((System.Guid)(StoragePoolId.Value));
            }
            else {
                cmd.Parameters[QueryIndex_GetDataByUsedRunning].Value = global::System.DBNull.Value;
            }

            // ConsumedSize, Limit and Reservation are long values, unlike the int Size, so they
            // are cast to long before being stored in the parameter.
            if ((ConsumedSize.HasValue == true)) {
                cmd.Parameters[QueryIndex_GetDataByVolumeGroupId].Value = ((long)(ConsumedSize.Value));
            }
            else {
                cmd.Parameters[QueryIndex_GetDataByVolumeGroupId].Value = global::System.DBNull.Value;
            }
            if ((ExtendedUniqueId == null)) {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByDatastoreId].Value = global::System.DBNull.Value;
            }
            else {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByDatastoreId].Value = ((string)(ExtendedUniqueId));
            }
            if ((Limit.HasValue == true)) {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun].Value = ((long)(Limit.Value));
            }
            else {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun].Value = global::System.DBNull.Value;
            }
            if ((Reservation.HasValue == true)) {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint].Value = ((long)(Reservation.Value));
            }
            else {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint].Value = global::System.DBNull.Value;
            }
            if ((LimitReport.HasValue == true)) {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByUniqueId].Value = ((bool)(LimitReport.Value));
            }
            else {
                cmd.Parameters[QueryIndex_GetDataOfStorageVolumeByUniqueId].Value = global::System.DBNull.Value;
            }
            if ((HardwareStatus.HasValue == true)) {
                cmd.Parameters[QueryIndex_InsertAndGetId].Value = ((int)(HardwareStatus.Value));
            }
            else {
                cmd.Parameters[QueryIndex_InsertAndGetId].Value = global::System.DBNull.Value;
            }
            if ((ThreadId == null)) {
                cmd.Parameters[QueryIndex_UpdateById].Value = global::System.DBNull.Value;
            }
            else {
                cmd.Parameters[QueryIndex_UpdateById].Value = ((string)(ThreadId));
            }
            // LastUpdateDate goes to position 21, the last argument; Update passes DateTime.Now
            // here, which is local time, not UTC.
            if ((LastUpdateDate.HasValue == true)) {
                cmd.Parameters[21].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else {
                cmd.Parameters[21].Value = global::System.DBNull.Value;
            }
            // Records the state before the call so the finally block can put the connection back
            // the way it found it.
            ConnectionState previousConnectionState = cmd.Connection.State;
            // State is tested as a flag with a bitwise AND, so any state that includes Open counts
            // as already open and is not opened again.
            if (((cmd.Connection.State & ConnectionState.Open)
                        != ConnectionState.Open)) {
                cmd.Connection.Open();
            }
            try {
                // If execution throws, the finally block still runs, so a connection this method
                // opened is not left open by a failed update.
                int updateIndex = cmd.ExecuteNonQuery();
                return updateIndex;
            }
            finally {
                // Closes only a connection that was Closed on entry; one the caller already had
                // open, for example one carrying a transaction, stays open for later commands.
                if ((previousConnectionState == ConnectionState.Closed)) {
                    cmd.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so Adapter and CommandCollection exist
        /// before the session is attached to them.
        /// </summary>
        internal TBL_DiskVolumeTableAdapter(Transaction session) : this() {
            this.m_Session = session;
            // "Name" becomes the ORDER BY key that EnumerateMultiData passes to
            // Utility.EnumerateModelCommand.
            this.m_SortKey = "Name";
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            // Takes the table name from the first table mapping, so the adapter must have at least
            // one mapping or this indexer throws.
            this.m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        #endregion
        /// <summary>
        /// The disposed flag makes repeat calls do nothing, so the adapter, connection and commands
        /// are released once and base.Dispose runs once.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (!this.disposed) {
                DisposeTableAdapter(this.Adapter, Connection, CommandCollection);
                base.Dispose(disposing);
                this.disposed = true;
            }
        }
        #region IElementTableAdapter<DiskVolume>
        /// <summary>
        /// Inserts the model and writes the returned key back into model.Identifier, so later
        /// Update or Delete calls on the same object find the new row. The enum properties are cast
        /// to int? to match the parameter types. The result of InsertAndGetId is cast straight to
        /// Guid, and the method returns 1 whenever that call returns without throwing.
        /// </summary>
        public int Create(DiskVolume model) {
            model.Identifier = (System.Guid)InsertAndGetId(model.Name, (int?)model.Type, model.SharedFlag, model.Size, model.Usage, model.Number, model.DiskArrayId, model.Description, model.DiskControllerId, (int?)model.ManagedStatus, (int?)model.ManagedSubStatus, model.UniqueId, model.StoragePoolId, model.ConsumedSize, model.ExtendedUniqueId, model.Limit, model.Reservation, model.LimitReport, (int?)model.HardwareStatus, Utility.GetThreadID(), DateTime.Now);
            return 1;
        }

        /// <summary>
        /// Sends every property, so any property left null on the model clears that column. The
        /// thread id and timestamp are refreshed on each call, and the count from UpdateById is
        /// returned unchanged.
        /// </summary>
        public int Update(DiskVolume model) {
            return UpdateById(model.Identifier, model.Name, (int?)model.Type, model.SharedFlag, model.Size, model.Usage, model.Number, model.DiskArrayId, model.Description, model.DiskControllerId, (int?)model.ManagedStatus, (int?)model.ManagedSubStatus, model.UniqueId, model.StoragePoolId, model.ConsumedSize, model.ExtendedUniqueId, model.Limit, model.Reservation, model.LimitReport, (int?)model.HardwareStatus, Utility.GetThreadID(), DateTime.Now);
        }

        /// <summary>
        /// Only Identifier is read from the model; the other properties have no effect on which row
        /// DeleteById removes.
        /// </summary>
        public int Delete(DiskVolume model) {
            return DeleteById(model.Identifier);
        }

        /// <summary>
        /// Binds ElementId to prepared command 8 and maps the result through
        /// ModelReader.DiskVolume.
        /// </summary>
        public DiskVolume Read(Guid ElementId) {
            var command = Utility.GetCommandById(CommandCollection[8], ElementId);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Uses command 0 as it is; no parameter is bound, unlike the overloads below.
        /// </summary>
        public IEnumerable<DiskVolume> Enumerate() {
            return Utility.EnumerateModel(ModelReader.DiskVolume, CommandCollection[0], ExtendedParameterDao);
        }

        /// <summary>
        /// Each of these overloads binds the given parent's Identifier to a different prepared
        /// command, so each parent type is looked up through its own query, and all of them use the
        /// same model reader.
        /// </summary>
        internal IEnumerable<DiskVolume> Enumerate(DiskArray model) {
            var command = Utility.GetCommandById(CommandCollection[5], model.Identifier);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        internal IEnumerable<DiskVolume> Enumerate(DiskController model) {
            var command = Utility.GetCommandById(CommandCollection[6], model.Identifier);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        internal IEnumerable<DiskVolume> Enumerate(VolumeGroup model) {
            var command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByVolumeGroupId], model.Identifier);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }
        /// <summary>
        /// Takes a bare Guid instead of a model, for callers that have only the parent key.
        /// </summary>
        internal IEnumerable<DiskVolume> Enumerate(Guid parentId) {
            var command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByParentId], parentId);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }
        internal IEnumerable<DiskVolume> Enumerate(DiskPartition model) {
            var command = Utility.GetCommandById(CommandCollection[7], model.Identifier);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Uses command 3, not command 6, which Enumerate(DiskController) uses, so the two can
        /// return different sets for the same controller.
        /// </summary>
        internal IEnumerable<DiskVolume> EnumerateBelong(DiskController model) {
            var command = Utility.GetCommandById(CommandCollection[3], model.Identifier);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }
        internal IEnumerable<DiskVolume> Enumerate(Machine model) {
            var command = Utility.GetCommandById(CommandCollection[9], model.Identifier);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        internal IEnumerable<DiskVolume> EnumerateUsedRunning(DiskArray model) {
            var command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByUsedRunning], model.Identifier);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Finds volumes linked through their partitions to logical-disk relation rows whose
        /// ParentId is in ids, by joining TBL_DiskVolume to TBL_DiskPartition to
        /// TBL_LogicalDiskRelation. The command is built from Utility.CreateQuery on the current
        /// session rather than taken from CommandCollection.
        /// </summary>
        internal IEnumerable<DiskVolume> Enumerate(List<string> ids) {
            var builder = Utility.CreateWhereInQuery(ids);
            SqlCommand command = Utility.CreateQuery(this.Session);
            StringBuilder builderCommand = new StringBuilder();
            // DiskIndex is selected with the volume columns, so DISTINCT only merges rows that
            // match on DiskIndex as well; a volume linked through two relation rows with DiskIndex
            // 0 and 1 comes back twice.
            builderCommand.AppendFormat("SELECT DISTINCT TBL_DiskVolume.*, TBL_LogicalDiskRelation.DiskIndex ");
            builderCommand.AppendFormat("FROM ");
            builderCommand.AppendFormat("TBL_DiskVolume INNER JOIN ");
            builderCommand.AppendFormat("TBL_DiskPartition ON ");
            builderCommand.AppendFormat("TBL_DiskVolume.Identifier = TBL_DiskPartition.DiskVolumeId INNER JOIN ");
            builderCommand.AppendFormat("TBL_LogicalDiskRelation ON ");
            builderCommand.AppendFormat("TBL_DiskPartition.Identifier = TBL_LogicalDiskRelation.DiskPartitionId ");
            builderCommand.AppendFormat("WHERE ");
            // The parenthesised list made by CreateWhereInQuery is inserted directly into the SQL
            // text at the {0} placeholder.
            builderCommand.AppendFormat("TBL_LogicalDiskRelation.ParentId IN {0} ", builder.ToString());
            // Rows come back in DiskIndex order, which is the order the returned sequence follows.
            builderCommand.AppendFormat("ORDER BY TBL_LogicalDiskRelation.DiskIndex");
            command.CommandText = builderCommand.ToString();
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Binds the datastore Guid through GetCommandById, the same helper the parent lookups use.
        /// </summary>
        internal DiskVolume ReadOfStorageVolumeByDatastoreId(Guid datastoreId) {
            SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataOfStorageVolumeByDatastoreId], datastoreId);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        internal DiskVolume ReadOfStorageVolumeByUniqueId(string uniqueId) {
            SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataOfStorageVolumeByUniqueId], uniqueId);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }
        /// <summary>
        /// GetCommand takes the key values in order, so ipAddress and mountPoint must stay in the
        /// order the prepared command expects them.
        /// </summary>
        internal DiskVolume ReadOfStorageVolumeByIpAndMountPoint(string ipAddress, string mountPoint) {
            SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint], ipAddress, mountPoint);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }
        /// <summary>
        /// Binds three keys, the machine Guid, the HBA string and the LUN number, in that order.
        /// </summary>
        internal DiskVolume ReadOfStorageVolumeByHbaNoAndLun(Guid machineId, string hbaNo, int lun) {
            SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun], machineId, hbaNo, lun);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Looks up a volume by its number within one array, with arrayId bound first and number
        /// second.
        /// </summary>
        internal DiskVolume ReadByNumber(Guid arrayId, int number) {
            SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataByNumber], arrayId, number);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Uses the command at QueryIndex_GetDataByName, while ReadByCollateName below passes the
        /// same two arguments to command 4.
        /// </summary>
        internal DiskVolume ReadByName(Guid arrayId, string name) {
            SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataByName], arrayId, name);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        internal DiskVolume ReadByCollateName(Guid arrayId, string name) {
            SqlCommand command = Utility.GetCommand(CommandCollection[4], arrayId, name);
            return Utility.ReadModel<DiskVolume>(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// The ManagedStatus enum value is passed to GetCommand as it is, without the int cast that
        /// Create and Update use.
        /// </summary>
        internal IEnumerable<DiskVolume> EnumerateByArrayId(Guid arrayId, ManagedStatus managedStatus) {
            SqlCommand command = Utility.GetCommand(CommandCollection[2], arrayId, managedStatus);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Builds a multi-id query over TBL_DiskVolume on the session and orders it by m_SortKey,
        /// which the session constructor sets to "Name".
        /// </summary>
        internal IEnumerable<DiskVolume> EnumerateMultiData(IEnumerable<Guid> ids) {
            var command = Utility.EnumerateModelCommand(this.Session, "TBL_DiskVolume", ids, m_SortKey);
            return Utility.EnumerateModel(ModelReader.DiskVolume, command, this.ExtendedParameterDao);
        }
        #endregion
    }
}
