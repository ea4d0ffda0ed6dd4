/*
 * Writes disk volume rows to SQL Server through the table adapter's SqlCommand objects. It offers
 * a full-row update with a check against the row's original values, a delete by identifier, and an
 * insert that returns a scalar result. Each method copies its arguments into the command's
 * positional parameters, turning a null string or an empty Nullable into DBNull.Value, and then
 * runs the command. Every method opens the command's connection only when it is not already open.
 * In a finally block it closes the connection again only if it was Closed before the call, so a
 * caller that opened the connection itself keeps it open across calls. The shorter Update overload
 * forwards to the full one and reuses the original identifier as the new one.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.DiskVolumeTableAdapters {
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data.SqlClient;
    
    
    /// <summary>
    ///Provides methods for modifying a particular data table.
    ///</summary>
    internal partial class TBL_DiskVolumeTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.DiskVolume>, IElementTableAdapter<ZenvoNor.Model.DiskVolume> {

        /// <summary>
        /// Overwrites every column of one row and returns the count that ExecuteNonQuery reports.
        /// Parameters 0 to 21 carry the new values in column order. From 22 on come the original
        /// values that pick out the row as it was read. Only nullable value-type columns have an
        /// original pair. Name, Description, UniqueId, ExtendedUniqueId and ThreadId get a new
        /// value but no original, so their old contents are never passed to the command.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(System.Guid Identifier, string Name, System.Nullable<int> Type, System.Nullable<bool> SharedFlag, System.Nullable<int> Size, System.Nullable<int> Usage, System.Nullable<int> Number, System.Nullable<System.Guid> DiskArrayId, string Description, System.Nullable<System.Guid> DiskControllerId, System.Nullable<int> ManagedStatus, System.Nullable<int> ManagedSubStatus, string UniqueId, System.Nullable<System.Guid> StoragePoolId, System.Nullable<long> ConsumedSize, string ExtendedUniqueId, System.Nullable<long> Limit, System.Nullable<long> Reservation, System.Nullable<bool> LimitReport, System.Nullable<int> HardwareStatus, string ThreadId, System.Nullable<System.DateTime> LastUpdateDate, System.Guid Original_Identifier, System.Nullable<int> Original_Type, System.Nullable<bool> Original_SharedFlag, System.Nullable<int> Original_Size, System.Nullable<int> Original_Usage, System.Nullable<int> Original_Number, System.Nullable<System.Guid> Original_DiskArrayId, System.Nullable<System.Guid> Original_DiskControllerId, System.Nullable<int> Original_ManagedStatus, System.Nullable<int> Original_ManagedSubStatus, System.Nullable<System.Guid> Original_StoragePoolId, System.Nullable<long> Original_ConsumedSize, System.Nullable<long> Original_Limit, System.Nullable<long> Original_Reservation, System.Nullable<bool> Original_LimitReport, System.Nullable<int> Original_HardwareStatus, System.Nullable<System.DateTime> Original_LastUpdateDate) {
            // Slot 0 is the new key, which is always set because Identifier is a plain Guid. It
            // differs from Original_Identifier only when a caller of this overload deliberately
            // changes the key.
            this.Adapter.UpdateCommand.Parameters[0].Value = ((System.Guid)(Identifier));
            // A null string becomes DBNull.Value, so the column is written as SQL NULL rather than
            // left as it was. Any non-null string, however short, is passed through unchanged.
            if ((Name == null)) {
                this.Adapter.UpdateCommand.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[1].Value = ((object)(Name));
            }
            // Nullable arguments follow the same rule through HasValue, and so do all the
            // arguments below. Passing null does not mean "keep the current value": it clears that
            // column, because every column is rewritten. A caller that wants to change one field
            // must pass all the others as they were read.
            if ((Type.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[2].Value = ((object)(Type.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[2].Value = System.DBNull.Value;
            }
            if ((SharedFlag.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[3].Value = ((object)(SharedFlag.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[3].Value = System.DBNull.Value;
            }
            // Size and Usage are int here, while ConsumedSize, Limit and Reservation further down
            // are long. A caller converting from other numeric types must fit each value to its
            // parameter's range.
            if ((Size.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[4].Value = ((object)(Size.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[4].Value = System.DBNull.Value;
            }
            if ((Usage.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[5].Value = ((object)(Usage.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[5].Value = System.DBNull.Value;
            }
            if ((Number.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[6].Value = ((object)(Number.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[6].Value = System.DBNull.Value;
            }
            // Foreign-key style Guids such as DiskArrayId, DiskControllerId and StoragePoolId are
            // nullable. A row can therefore be stored without a link to an array, controller or
            // pool.
            if ((DiskArrayId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[7].Value = ((object)(DiskArrayId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[7].Value = System.DBNull.Value;
            }
            if ((Description == null)) {
                this.Adapter.UpdateCommand.Parameters[8].Value = ((object)(System.DBNull.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[8].Value = ((object)(Description));
            }
            if ((DiskControllerId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[9].Value = ((object)(DiskControllerId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[9].Value = System.DBNull.Value;
            }
            if ((ManagedStatus.HasValue == true)) {
                // From ManagedStatus through ThreadId the parameter slots come from named
                // constants instead of literals. Any change to the value of one of these constants
                // also moves which update parameter receives the matching argument.
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByName].Value = ((object)(ManagedStatus.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByName].Value = System.DBNull.Value;
            }
            if ((ManagedSubStatus.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByNumber].Value = ((object)(ManagedSubStatus.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByNumber].Value = System.DBNull.Value;
            }
            if ((UniqueId == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByParentId].Value = ((object)(System.DBNull.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByParentId].Value = ((object)(UniqueId));
            }
            if ((StoragePoolId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByUsedRunning].Value = ((object)(StoragePoolId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByUsedRunning].Value = System.DBNull.Value;
            }
            // ConsumedSize, Limit and Reservation are long values. They use the same
            // null-to-DBNull rule as the int columns above.
            if ((ConsumedSize.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByVolumeGroupId].Value = ((object)(ConsumedSize.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataByVolumeGroupId].Value = System.DBNull.Value;
            }
            if ((ExtendedUniqueId == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByDatastoreId].Value = ((object)(System.DBNull.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByDatastoreId].Value = ((object)(ExtendedUniqueId));
            }
            if ((Limit.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun].Value = ((object)(Limit.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun].Value = System.DBNull.Value;
            }
            if ((Reservation.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint].Value = ((object)(Reservation.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint].Value = System.DBNull.Value;
            }
            if ((LimitReport.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByUniqueId].Value = ((object)(LimitReport.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_GetDataOfStorageVolumeByUniqueId].Value = System.DBNull.Value;
            }
            if ((HardwareStatus.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_InsertAndGetId].Value = ((object)(HardwareStatus.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_InsertAndGetId].Value = System.DBNull.Value;
            }
            // ThreadId is the last string column. Like the other strings, a null becomes SQL NULL.
            if ((ThreadId == null)) {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateById].Value = ((object)(System.DBNull.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[QueryIndex_UpdateById].Value = ((object)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true)) {
                // Slot 21 holds LastUpdateDate, the last of the new values. Everything after it
                // describes the row as it was before the update.
                this.Adapter.UpdateCommand.Parameters[21].Value = ((object)(LastUpdateDate.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[21].Value = System.DBNull.Value;
            }
            // Original_Identifier selects the row to change. The remaining originals follow from
            // slot 23 in pairs: a flag first, then the value.
            this.Adapter.UpdateCommand.Parameters[22].Value = ((System.Guid)(Original_Identifier));
            // A present original gives flag 0 and the value, while a missing one gives flag 1 and
            // DBNull. For example, Original_Type = 3 sets slot 23 to 0 and slot 24 to 3, and
            // Original_Type = null sets slot 23 to 1 and slot 24 to DBNull. The flag lets the
            // command tell a null original from a supplied one.
            if ((Original_Type.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[23].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[24].Value = ((object)(Original_Type.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[23].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[24].Value = System.DBNull.Value;
            }
            // The shared flag's original uses the same pairing at slots 25 and 26. Each later pair
            // takes the next two slots in the order of the Original_ parameters.
            if ((Original_SharedFlag.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[25].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[26].Value = ((object)(Original_SharedFlag.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[25].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[26].Value = System.DBNull.Value;
            }
            if ((Original_Size.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[27].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[28].Value = ((object)(Original_Size.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[27].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[28].Value = System.DBNull.Value;
            }
            if ((Original_Usage.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[29].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[30].Value = ((object)(Original_Usage.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[29].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[30].Value = System.DBNull.Value;
            }
            if ((Original_Number.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[31].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[32].Value = ((object)(Original_Number.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[31].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[32].Value = System.DBNull.Value;
            }
            // The Guid originals (disk array here, then disk controller and storage pool) pair up
            // like the numeric ones. A row whose link was null is described by flag 1 rather than
            // by an empty Guid.
            if ((Original_DiskArrayId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[33].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[34].Value = ((object)(Original_DiskArrayId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[33].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[34].Value = System.DBNull.Value;
            }
            if ((Original_DiskControllerId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[35].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[36].Value = ((object)(Original_DiskControllerId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[35].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[36].Value = System.DBNull.Value;
            }
            if ((Original_ManagedStatus.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[37].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[38].Value = ((object)(Original_ManagedStatus.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[37].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[38].Value = System.DBNull.Value;
            }
            if ((Original_ManagedSubStatus.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[39].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[40].Value = ((object)(Original_ManagedSubStatus.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[39].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[40].Value = System.DBNull.Value;
            }
            if ((Original_StoragePoolId.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[41].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[42].Value = ((object)(Original_StoragePoolId.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[41].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[42].Value = System.DBNull.Value;
            }
            // The long originals ConsumedSize, Limit and Reservation occupy slots 43 to 48. Each
            // is still a flag followed by its value.
            if ((Original_ConsumedSize.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[43].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[44].Value = ((object)(Original_ConsumedSize.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[43].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[44].Value = System.DBNull.Value;
            }
            if ((Original_Limit.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[45].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[46].Value = ((object)(Original_Limit.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[45].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[46].Value = System.DBNull.Value;
            }
            if ((Original_Reservation.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[47].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[48].Value = ((object)(Original_Reservation.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[47].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[48].Value = System.DBNull.Value;
            }
            // Original_LimitReport is a nullable bool. It gets flag 1 only when it is null, not
            // when it is false, because false still counts as a present value.
            if ((Original_LimitReport.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[49].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[50].Value = ((object)(Original_LimitReport.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[49].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[50].Value = System.DBNull.Value;
            }
            if ((Original_HardwareStatus.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[51].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[52].Value = ((object)(Original_HardwareStatus.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[51].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[52].Value = System.DBNull.Value;
            }
            // Original_LastUpdateDate is the last pair, at slots 53 and 54, which makes 55
            // parameters in all. A caller passing a stale date here is describing a different row
            // state than the one stored.
            if ((Original_LastUpdateDate.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[53].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[54].Value = ((object)(Original_LastUpdateDate.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[53].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[54].Value = System.DBNull.Value;
            }
            // The state is saved before opening so that the finally block can restore it to what
            // the caller had.
            ConnectionState previousConnectionState = this.Adapter.UpdateCommand.Connection.State;
            // This tests the Open bit with a mask rather than comparing states for equality. Any
            // state without that bit, Closed included, leads to Open(), which throws if the
            // connection cannot be opened.
            if (((this.Adapter.UpdateCommand.Connection.State & ConnectionState.Open) 
                        != ConnectionState.Open)) {
                this.Adapter.UpdateCommand.Connection.Open();
            }
            try {
                // Returns the count ExecuteNonQuery reports. A caller can read 0 as "no row was
                // updated", for example when the key or an original value no longer matches.
                int returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                // The connection is closed only if it was exactly Closed on entry. A connection
                // the caller had already opened stays open for further commands. An exception from
                // ExecuteNonQuery still reaches the caller after this block runs.
                if ((previousConnectionState == ConnectionState.Closed)) {
                    this.Adapter.UpdateCommand.Connection.Close();
                }
            }
        }
        
        /// <summary>
        /// Runs the same update for callers that keep the key. It forwards Original_Identifier as
        /// both the new Identifier and the original one. For example, Original_Identifier = G puts
        /// G into slot 0 and slot 22, so the key column is written back unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(string Name, System.Nullable<int> Type, System.Nullable<bool> SharedFlag, System.Nullable<int> Size, System.Nullable<int> Usage, System.Nullable<int> Number, System.Nullable<System.Guid> DiskArrayId, string Description, System.Nullable<System.Guid> DiskControllerId, System.Nullable<int> ManagedStatus, System.Nullable<int> ManagedSubStatus, string UniqueId, System.Nullable<System.Guid> StoragePoolId, System.Nullable<long> ConsumedSize, string ExtendedUniqueId, System.Nullable<long> Limit, System.Nullable<long> Reservation, System.Nullable<bool> LimitReport, System.Nullable<int> HardwareStatus, string ThreadId, System.Nullable<System.DateTime> LastUpdateDate, System.Guid Original_Identifier, System.Nullable<int> Original_Type, System.Nullable<bool> Original_SharedFlag, System.Nullable<int> Original_Size, System.Nullable<int> Original_Usage, System.Nullable<int> Original_Number, System.Nullable<System.Guid> Original_DiskArrayId, System.Nullable<System.Guid> Original_DiskControllerId, System.Nullable<int> Original_ManagedStatus, System.Nullable<int> Original_ManagedSubStatus, System.Nullable<System.Guid> Original_StoragePoolId, System.Nullable<long> Original_ConsumedSize, System.Nullable<long> Original_Limit, System.Nullable<long> Original_Reservation, System.Nullable<bool> Original_LimitReport, System.Nullable<int> Original_HardwareStatus, System.Nullable<System.DateTime> Original_LastUpdateDate) {
            return this.Update(Original_Identifier, Name, Type, SharedFlag, Size, Usage, Number, DiskArrayId, Description, DiskControllerId, ManagedStatus, ManagedSubStatus, UniqueId, StoragePoolId, ConsumedSize, ExtendedUniqueId, Limit, Reservation, LimitReport, HardwareStatus, ThreadId, LastUpdateDate, Original_Identifier, Original_Type, Original_SharedFlag, Original_Size, Original_Usage, Original_Number, Original_DiskArrayId, Original_DiskControllerId, Original_ManagedStatus, Original_ManagedSubStatus, Original_StoragePoolId, Original_ConsumedSize, Original_Limit, Original_Reservation, Original_LimitReport, Original_HardwareStatus, Original_LastUpdateDate);
        }

        /// <summary>
        /// Deletes by key using the command at position 1 of CommandCollection, whose only set
        /// parameter is the identifier. It returns the count ExecuteNonQuery reports, and no
        /// original values are supplied.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        public virtual int DeleteById(System.Guid Identifier) {
            System.Data.SqlClient.SqlCommand command = this.CommandCollection[1];
            // The Guid is always present, so no DBNull handling is needed for this parameter.
            command.Parameters[0].Value = ((System.Guid)(Identifier));
            // This uses the same open-if-needed and close-if-it-was-Closed pattern as Update. The
            // command's connection is left in the state the caller gave it.
            ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & ConnectionState.Open) 
                        != ConnectionState.Open)) {
                command.Connection.Open();
            }
            try {
                // An exception from the command passes to the caller once the finally block has
                // restored the connection state.
                int returnValue = command.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Inserts one row from 21 column values and returns the command's scalar result, or null.
        /// It takes no identifier, so each value sits one slot lower than in Update: Name is slot 0
        /// here but slot 1 there. Nulls are mapped to DBNull exactly as in Update.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual object InsertAndGetId(string Name, System.Nullable<int> Type, System.Nullable<bool> SharedFlag, System.Nullable<int> Size, System.Nullable<int> Usage, System.Nullable<int> Number, System.Nullable<System.Guid> DiskArrayId, string Description, System.Nullable<System.Guid> DiskControllerId, System.Nullable<int> ManagedStatus, System.Nullable<int> ManagedSubStatus, string UniqueId, System.Nullable<System.Guid> StoragePoolId, System.Nullable<long> ConsumedSize, string ExtendedUniqueId, System.Nullable<long> Limit, System.Nullable<long> Reservation, System.Nullable<bool> LimitReport, System.Nullable<int> HardwareStatus, string ThreadId, System.Nullable<System.DateTime> LastUpdateDate) {
            // The insert command is looked up in CommandCollection by a named constant.
            // DeleteById, by contrast, picks its command with a literal index.
            System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_InsertAndGetId];
            // A null Name is stored as SQL NULL. Nothing here rejects a missing name before the
            // command runs.
            if ((Name == null)) {
                command.Parameters[0].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[0].Value = ((object)(Name));
            }
            if ((Type.HasValue == true)) {
                command.Parameters[1].Value = ((object)(Type.Value));
            }
            else {
                command.Parameters[1].Value = System.DBNull.Value;
            }
            if ((SharedFlag.HasValue == true)) {
                command.Parameters[2].Value = ((object)(SharedFlag.Value));
            }
            else {
                command.Parameters[2].Value = System.DBNull.Value;
            }
            if ((Size.HasValue == true)) {
                command.Parameters[3].Value = ((object)(Size.Value));
            }
            else {
                command.Parameters[3].Value = System.DBNull.Value;
            }
            if ((Usage.HasValue == true)) {
                command.Parameters[4].Value = ((object)(Usage.Value));
            }
            else {
                command.Parameters[4].Value = System.DBNull.Value;
            }
            if ((Number.HasValue == true)) {
                command.Parameters[5].Value = ((object)(Number.Value));
            }
            else {
                command.Parameters[5].Value = System.DBNull.Value;
            }
            if ((DiskArrayId.HasValue == true)) {
                command.Parameters[6].Value = ((object)(DiskArrayId.Value));
            }
            else {
                command.Parameters[6].Value = System.DBNull.Value;
            }
            if ((Description == null)) {
                command.Parameters[7].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[7].Value = ((object)(Description));
            }
            if ((DiskControllerId.HasValue == true)) {
                command.Parameters[8].Value = ((object)(DiskControllerId.Value));
            }
            else {
                command.Parameters[8].Value = System.DBNull.Value;
            }
            if ((ManagedStatus.HasValue == true)) {
                command.Parameters[9].Value = ((object)(ManagedStatus.Value));
            }
            else {
                command.Parameters[9].Value = System.DBNull.Value;
            }
            if ((ManagedSubStatus.HasValue == true)) {
                // From ManagedSubStatus on, slots again come from named constants, each one
                // constant earlier than in Update. For example, ManagedSubStatus uses
                // QueryIndex_GetDataByName here but QueryIndex_GetDataByNumber there.
                command.Parameters[QueryIndex_GetDataByName].Value = ((object)(ManagedSubStatus.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByName].Value = System.DBNull.Value;
            }
            if ((UniqueId == null)) {
                command.Parameters[QueryIndex_GetDataByNumber].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByNumber].Value = ((object)(UniqueId));
            }
            if ((StoragePoolId.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataByParentId].Value = ((object)(StoragePoolId.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByParentId].Value = System.DBNull.Value;
            }
            if ((ConsumedSize.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataByUsedRunning].Value = ((object)(ConsumedSize.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByUsedRunning].Value = System.DBNull.Value;
            }
            if ((ExtendedUniqueId == null)) {
                command.Parameters[QueryIndex_GetDataByVolumeGroupId].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataByVolumeGroupId].Value = ((object)(ExtendedUniqueId));
            }
            if ((Limit.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByDatastoreId].Value = ((object)(Limit.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByDatastoreId].Value = System.DBNull.Value;
            }
            if ((Reservation.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun].Value = ((object)(Reservation.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByHbaNoAndLun].Value = System.DBNull.Value;
            }
            if ((LimitReport.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint].Value = ((object)(LimitReport.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByIpAndMountPoint].Value = System.DBNull.Value;
            }
            if ((HardwareStatus.HasValue == true)) {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByUniqueId].Value = ((object)(HardwareStatus.Value));
            }
            else {
                command.Parameters[QueryIndex_GetDataOfStorageVolumeByUniqueId].Value = System.DBNull.Value;
            }
            if ((ThreadId == null)) {
                command.Parameters[QueryIndex_InsertAndGetId].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[QueryIndex_InsertAndGetId].Value = ((object)(ThreadId));
            }
            // LastUpdateDate is the last value set. Its slot constant is the same one that Update
            // uses for ThreadId.
            if ((LastUpdateDate.HasValue == true)) {
                command.Parameters[QueryIndex_UpdateById].Value = ((object)(LastUpdateDate.Value));
            }
            else {
                command.Parameters[QueryIndex_UpdateById].Value = System.DBNull.Value;
            }
            // This is the same connection handling as the other methods: it opens only when the
            // Open bit is clear and closes only if the connection was Closed on entry.
            ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & ConnectionState.Open) 
                        != ConnectionState.Open)) {
                command.Connection.Open();
            }
            // Declared outside the try so the result outlives the finally block and can be checked
            // after the connection state is restored.
            object returnValue;
            try {
                // ExecuteScalar yields the first column of the first row the command returns, or
                // null when it returns no rows.
                returnValue = command.ExecuteScalar();
            }
            finally {
                if ((previousConnectionState == ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            // A missing row (null) and a SQL NULL (DBNull) both become null, so callers test a
            // single case. Any other value is returned boxed as object, and its type is whatever
            // the command produced.
            if (((returnValue == null) 
                        || (returnValue.GetType() == typeof(global::System.DBNull)))) {
                return null;
            }
            else {
                return ((object)(returnValue));
            }
        }
    }
}
