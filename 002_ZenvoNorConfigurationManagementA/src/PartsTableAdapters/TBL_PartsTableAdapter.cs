/*
 * Reads and writes part records through a table of prepared SQL commands held in
 * CommandCollection, where each method picks one slot by index. Most methods pass that command to
 * Utility.GetCommandById or Utility.GetCommand, together with a key and extra values given in
 * order. They then hand it to Utility.ReadModel for one part or Utility.EnumerateModel for many.
 * Rows are turned into Parts objects by the same delegate, which calls ModelReader.Parts with the
 * ExtendedParameterDao from the base class. Two methods skip the mapper: one streams raw MAC
 * address strings with its own reader, and one returns a single scalar value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;

namespace ZenvoNor.ConfigurationManagement.Adapter.PartsTableAdapters
{
    using DevicePort = ZenvoNor.Model.DevicePort;
    using DiskController = ZenvoNor.Model.DiskController;
    using Machine = ZenvoNor.Model.Machine;
    using Parts = ZenvoNor.Model.Parts;
    using PartsGroup = ZenvoNor.Model.PartsGroup;
    /// <summary>
    /// パーツ情報を取り扱う TableAdapter 定義
    /// </summary>
    internal partial class TBL_PartsTableAdapter : ElementTableAdapterBase<Parts>
    {
        /// <summary>
        /// パーツ情報の更新
        /// </summary>
        /// <param name="model">パーツ情報</param>
        /// <returns>更新行数</returns>
        public int Update(Model.Parts model) => UpdateById(model.Uuid, model.Name, model.Description, model.ShareValue, model.Product, model.Version, (int)model.HardwareStatus, (int)model.ManagedStatus, (int)model.Type, model.Spec, model.Location, model.Address, model.ExpandedAddress, model.VirtualFlag, model.Quantity, model.Limit, model.ConnectedDevice, model.Reservation, (int)model.ManagedSubStatus, model.Disabled, Utility.GetThreadID(), DateTime.Now, model.Identifier);

        /// <summary>
        /// パーツ情報の削除
        /// </summary>
        /// <param name="model">対象のパーツ情報</param>
        /// <returns>更新行数</returns>
        public int Delete(Model.Parts model) => DeleteById(model.Identifier);

        /// <summary>
        /// パーツ情報を読み込む
        /// </summary>
        /// <param name="ElementId">パーツID</param>
        /// <returns>パーツ情報</returns>
        public Model.Parts Read(Guid ElementId)
        {
            // Slot 2 of CommandCollection is the command for reading one part. The element id
            // passed in becomes its key through GetCommandById.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[2], ElementId);
            // ReadModel yields a single Parts object rather than a sequence. The mapping delegate
            // receives both the row reader and the extended-parameter DAO, so ModelReader.Parts
            // can combine the row with extended parameters.
            return Utility.ReadModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// パーツ情報を列挙する
        /// </summary>
        /// <returns>パーツ情報の列挙</returns>
        public IEnumerable<Model.Parts> Enumerate() => Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
            // Slot 0 is used as stored, with no key or values bound. This overload therefore
            // applies no filter in this code and maps every returned row through
            // ModelReader.Parts.
            return ModelReader.Parts(reader, epDao);
        }, this.CommandCollection[0], base.ExtendedParameterDao);

        /// <summary>
        /// パーツ情報を検索する
        /// </summary>
        /// <param name="address">MACアドレス</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Find(string address)
        {
            // The address string is the only positional value bound to slot 3, and GetCommand is
            // used because no element id is involved.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[3], new object[] { address });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                // This is the same row mapper used by every Parts-returning method here, so a
                // change to ModelReader.Parts affects all of them at once.
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// タイプを限定してパーツ情報を列挙する
        /// </summary>
        /// <param name="eType">パーツ種別</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(PartsType eType)
        {
            // The enum is cast to int before binding, so the command receives the numeric value of
            // PartsType rather than the enum itself.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[9], new object[] { (int)eType });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// パーツグループに紐づくパーツを列挙する
        /// </summary>
        /// <param name="model">パーツグループ情報</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(PartsGroup model)
        {
            // The group's Identifier is the key bound to slot 8, which lists parts belonging to
            // that group.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[8], model.Identifier);
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// パーツグループとタイプを限定してパーツ情報を列挙する
        /// </summary>
        /// <param name="model">パーツグループ情報</param>
        /// <param name="eType">パーツ種別</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(PartsGroup model, PartsType eType)
        {
            // Index 0x12 is slot 18. Values in the object array are bound after the id in array
            // order, so their order must match the parameter order the command in that slot
            // expects.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[0x12], model.Identifier, new object[] { (int)eType });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// マシンに紐づくパーツを列挙する
        /// </summary>
        /// <param name="model">マシン情報</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(Machine model)
        {
            // Slot 6 is keyed by the machine's Identifier and takes no type filter, unlike slots
            // 0x10, 11 and 12, which also take a PartsType.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[6], model.Identifier);
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// マシンとタイプを限定してパーツ情報を列挙する
        /// </summary>
        /// <param name="model">マシン情報</param>
        /// <param name="eType">パーツ種別</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(Machine model, PartsType eType)
        {
            // Index 0x10 is slot 16. It takes the machine id followed by the part type as an int.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[0x10], model.Identifier, new object[] { (int)eType });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// ポートに紐づくパーツを列挙する
        /// </summary>
        /// <param name="model">ポート情報</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(DevicePort model)
        {
            // Slot 10 is keyed by the device port's Identifier.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[10], model.Identifier);
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// ディスクコントローラーに紐づくパーツを列挙する
        /// </summary>
        /// <param name="model">HBA情報</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(DiskController model)
        {
            // Slot 4 is keyed by the disk controller's Identifier.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[4], model.Identifier);
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// アンノウンに紐づくパーツを列挙する
        /// </summary>
        /// <param name="model">マシン情報</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> EnumerateUnknown(Machine model)
        {
            // Index 0x13 is slot 19. After the machine id it binds a fixed value 1 instead of a
            // caller-supplied value, so callers cannot change that second parameter.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[0x13], model.Identifier, new object[] { 1 });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// NIC冗長に紐づくパーツを列挙する
        /// </summary>
        /// <param name="model">NIC冗長設定情報</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(NicTeaming model)
        {
            // Slot 7 is keyed by the teaming record's own Identifier and returns a sequence of
            // parts.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[7], model.Identifier);
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// 仮想NICを読み込む
        /// </summary>
        /// <param name="model">NIC冗長設定情報</param>
        /// <returns>パーツ情報</returns>
        internal Model.Parts Read(NicTeaming model)
        {
            // Unlike the Enumerate overload for the same model type, this read is keyed by
            // model.PartsId rather than model.Identifier. Slot 20 is written in decimal and is
            // 0x14, a different slot from 0x12.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[20], model.PartsId);
            return Utility.ReadModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                // ReadModel returns one mapped part for the PartsId key, while the Enumerate
                // overload above returns a sequence.
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// マシンとタイプと仮想を限定してパーツ情報を列挙する
        /// </summary>
        /// <param name="model">マシン情報</param>
        /// <param name="eType">パーツ種別</param>
        /// <param name="virtualFlag">仮想</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(Machine model, PartsType eType, bool virtualFlag)
        {
            // Slot 11 takes three values in order: the machine id, the part type as an int, and
            // the virtual flag as a bool.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[11], model.Identifier, new object[] { (int)eType, virtualFlag });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// パーツグループとタイプと仮想を限定してパーツ情報を列挙する
        /// </summary>
        /// <param name="model">パーツグループ情報</param>
        /// <param name="eType">パーツ種別</param>
        /// <param name="virtualFlag">仮想</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(PartsGroup model, PartsType eType, bool virtualFlag)
        {
            // Slot 13 is the part-group counterpart of slot 11 and binds the same three values in
            // the same order.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[13], model.Identifier, new object[] { (int)eType, virtualFlag });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// タイプを限定してパーツ情報を列挙する
        /// </summary>
        /// <param name="eType">パーツ種別</param>
        /// <param name="virtualFlag">仮想</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> Enumerate(PartsType eType, bool virtualFlag)
        {
            // Slot 15 binds only type and virtual flag, so GetCommand is used here in place of
            // GetCommandById.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommand(this.CommandCollection[15], new object[] { (int)eType, virtualFlag });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// マシンに紐づくのパーツ情報を列挙する（非仮想）
        /// </summary>
        /// <param name="model">マシン情報</param>
        /// <param name="eType">パーツ種別</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> EnumerateGeneral(Machine model, PartsType eType)
        {
            // Apart from the slot, slot 12 here versus slot 0x10 in Enumerate(Machine, PartsType),
            // this method is identical to that overload. Any difference in which rows come back
            // lies entirely in the command stored in slot 12.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[12], model.Identifier, new object[] { (int)eType });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// パーツグループに紐づくのパーツ情報を列挙する（非仮想）
        /// </summary>
        /// <param name="model">パーツグループ情報</param>
        /// <param name="eType">パーツ種別</param>
        /// <returns>パーツ情報の列挙</returns>
        internal IEnumerable<Model.Parts> EnumerateGeneral(PartsGroup model, PartsType eType)
        {
            // Slot 14 is to Enumerate(PartsGroup, PartsType) at slot 0x12 what slot 12 is to the
            // machine overload. The code differs only in the slot index.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[14], model.Identifier, new object[] { (int)eType });
            return Utility.EnumerateModel<Model.Parts>(delegate (System.Data.SqlClient.SqlDataReader reader, ExtendedParameter epDao) {
                return ModelReader.Parts(reader, epDao);
            }, command, base.ExtendedParameterDao);
        }

        /// <summary>
        /// NICタイプのMACアドレスを列挙する
        /// </summary>
        /// <returns>MACアドレスの列挙</returns>
        internal IEnumerable<string> EnumerateMacAddress()
        {
            // Because this method uses yield return, nothing here runs until the caller starts
            // enumerating. The command and reader are created then and disposed when the loop
            // finishes or the enumerator is disposed, so a caller that stops early must dispose
            // the enumerator to release the reader.
            using (var command = Utility.GetCommand(this.CommandCollection[5], 3))
            using (var reader = Utility.ExecuteReader(command))
            {
                // Each row produces exactly one string, so the sequence has as many items as the
                // query returns rows.
                while (reader.Read())
                {
                    // The Address column is located by name on every row rather than by a fixed
                    // position, so column order in the query does not matter.
                    var ordinal = reader.GetOrdinal("Address");
                    // SqlDataReader.GetString throws on a database NULL. A row with no Address
                    // value therefore ends the enumeration with an exception instead of yielding
                    // null.
                    yield return reader.GetString(ordinal);
                }
            }
        }

        /// <summary>
        /// プライマリーMACアドレスを取得する
        /// </summary>
        /// <param name="model">マシン情報</param>
        /// <param name="eType">パーツ種別</param>
        /// <returns>MACアドレス</returns>
        internal string GetPrimaryMacAddress(Machine model, PartsType eType)
        {
            // Index 0x11 is slot 17. It binds the machine id and the part type as an int, then two
            // string values "1" in that order, and the count and order must match the command's
            // parameters.
            System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[0x11], model.Identifier, new object[] { (int)eType, "1", "1" });
            // ExecuteScalar returns the first column of the first row, or null when no row comes
            // back, so null means no matching address. A database NULL is returned as DBNull, and
            // the string cast would throw on it.
            return (string)command.ExecuteScalar();
        }
    }
}
