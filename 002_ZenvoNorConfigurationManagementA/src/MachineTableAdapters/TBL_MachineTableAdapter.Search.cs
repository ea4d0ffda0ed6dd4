/*
 * Adds lookup queries to the machine table adapter. Each lookup takes a prepared command from
 * CommandCollection by index, binds the caller's values in order through Utility.GetCommand or
 * Utility.GetCommandById, and passes it to Utility.EnumerateModel when many rows are expected or
 * Utility.ReadModel when one Machine is wanted. Both helpers receive ExtendedParameterDao and a
 * delegate that builds each Machine with ModelReader.Machine and then passes it through ReadAll.
 * EnumerateParentResourceId differs: it builds its own SQL text over this.Session and collects
 * plain Guids instead of models. Most queries come in On/Off pairs that permitFlag picks between.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.ConfigurationManagement.Adapter.MachineTableAdapters
{
    using ServerGroup = ZenvoNor.Model.ServerGroup;
    using PhysicalGroup = ZenvoNor.Model.PhysicalGroup;
    using ResourcePoolCompound = ZenvoNor.Model.ResourcePoolCompound;
    using Machine = ZenvoNor.Model.Machine;
#pragma warning disable 1591

    internal partial class TBL_MachineTableAdapter : ElementTableAdapterBase<Machine>, IElementTableAdapter<Machine>, ITableAdapter<Machine>
    {

        #region EnumerateParentResourceId
        /// <summary>
        /// リソースIDを指定して、親リソースの論理的なリソースIDを取得する
        /// </summary>
        /// <param name="MachineId">リソースID</param>
        /// <returns>親リソースの論理的なリソースID列挙子</returns>
        internal IEnumerable<Guid> EnumerateParentResourceId(Guid MachineId)
        {
            // The list is filled completely before it is returned, so callers get a materialized
            // result; when the function yields no rows they get an empty list, never null.
            List<Guid> l = new List<Guid> {};
            // The table-valued function may return several columns, but only the first column of
            // each row is read below.
            string q = @"SELECT * FROM dbo.FN_EnumerateParentResourceId(@MachineId)";
            SqlCommand c = Utility.CreateCommand(this.Session, q);

            // Size 16 is the byte length of a uniqueidentifier, which matches the Guid bound next.
            c.Parameters.Add("@MachineId", SqlDbType.UniqueIdentifier, 16);
            // Index 0 is the parameter added just above, since this command carries no other
            // parameters.
            c.Parameters[0].Value = MachineId;
            // The using block disposes the reader before the list is returned, so every row has
            // been read by then.
            using (SqlDataReader r = Utility.ExecuteReader(c))
            {
                while (r.Read())
                {
                    // GetGuid(0) requires column 0 to be a non-null uniqueidentifier; a NULL in
                    // that column makes the read throw rather than add an empty Guid.
                    l.Add(r.GetGuid(0));
                }
            }

            return l;
        }
        #endregion

        #region アダプタ固有のSQLDesignから生成したコードに加筆した箇所

        /// <summary>
        /// 指定されたUUIDでTBL_Machineを検索する
        /// </summary>
        /// <param name="uuid">物理サーバのUUID</param>
        /// <returns>取得したデータ</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Machine is Caltetix provisioning generic.")]
        internal IEnumerable<Machine> Find(Guid uuid)
        {
            // The value array is bound in order to the parameters of the prepared UUID query, so
            // its single element must stay first.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByUuid], new object[] {uuid});
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    // ModelReader.Machine builds the Machine from the current reader row and
                    // extended parameters, and ReadAll is applied to that result before it is
                    // handed back.
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたIPアドレスでTBL_Machineを検索する
        /// </summary>
        /// <param name="ip">物理サーバのIPアドレス</param>
        /// <returns>取得したデータ</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Machine is Caltetix provisioning generic.")]
        internal IEnumerable<Machine> Find(IPAddress ip)
        {
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByIPAddress], new object[] { ip.ToString() });
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたホスト名でTBL_Machineを検索する
        /// </summary>
        /// <param name="HostName">検索を行うホスト名</param>
        /// <returns>取得したデータ</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Machine is Caltetix provisioning generic.")]
        internal IEnumerable<Machine> FindByHostName(string HostName)
        {
            // The host name goes to the prepared query unchanged, so how it matches depends on
            // that query's own comparison.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByHostName], new object[] {HostName});
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたサーバグループ以下にあり、稼動中の仮想サーバ件数を取得します
        /// </summary>
        /// <returns>稼動中の仮想サーバ件数</returns>
        internal int GetRunningMachineCount(ServerGroup model)
        {           
            // ExecuteScalar returns the first column of the first row, and the cast unboxes it, so
            // the query must yield an int. An empty result gives null and the cast throws, and a
            // DBNull value also fails the cast.
            SqlCommand c = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetRunningMachineCount], model.Identifier, new object[] {});
            return (int)c.ExecuteScalar();
        }

        /// <summary>
        /// 指定された仮想サーバが属している物理サーバを取得する
        /// </summary>
        /// <param name="model">対象の仮想サーバ</param>
        /// <returns>取得したデータ</returns>
        internal Machine ReadPhysical(Machine model)
        {
            // The virtual machine's Identifier is bound as the logical machine id, and ReadModel
            // returns a single physical Machine rather than a sequence.
            SqlCommand c = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByLogicalMachineId], model.Identifier, new object[] {});
            return Utility.ReadModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定された物理サーバに属している仮想サーバを取得する
        /// </summary>
        /// <param name="model">対象の物理サーバ</param>
        /// <returns>取得したデータ</returns>
        internal Machine ReadLogical(Machine model)
        {
            // This mirrors ReadPhysical in the other direction: the physical machine's Identifier
            // is the key, and only one Machine comes back through ReadModel.
            SqlCommand c = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByPhysicalMachineId], model.Identifier, new object[] {});
            return Utility.ReadModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたサーバグループに所属する物理サーバを取得する
        /// </summary>
        /// <param name="model">対象のサーバグループ</param>
        /// <returns>取得したデータ</returns>
        internal IEnumerable<Machine> EnumerateRunningAll(ServerGroup model)
        {
            // The group's Identifier is the only bound value. The query index name indicates that
            // machines in lower groups are included as well as the group itself.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByServerGroupIncludeLower], new object[] {model.Identifier});
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたマシンタイプの物理サーバを取得する
        /// </summary>
        /// <param name="type">検索対象のマシンタイプ</param>
        /// <param name="permitFlag">検索条件の演算子</param>
        /// <returns>取得したデータ</returns>
        internal IEnumerable<Machine> Enumerate(MachineType type, bool permitFlag)
        {
            SqlCommand c;
            // permitFlag only chooses between the On and Off variants of the type query. The same
            // int is bound twice because that command has two parameters filled in order; a type
            // whose int value is 2 binds {2, 2}.
            if (permitFlag) {
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTypeOn], new object[] { (int)type, (int)type });
            } else {
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTypeOff], new object[] { (int)type, (int)type });
            }
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたマシンタイプ・ステータスに一致する物理サーバを取得する
        /// </summary>
        /// <param name="type">検索対象のマシンタイプ</param>
        /// <param name="permitFlag">検索条件の演算子</param>
        /// <param name="status">検索対象の動作状態</param>
        /// <returns>取得したデータ</returns>
        internal IEnumerable<Machine> Enumerate(MachineType type, bool permitFlag, RunningStatus status)
        {
            SqlCommand c;
            // This is the same On/Off choice as the two-argument overload, with the status int
            // bound as a third value after the doubled type. For example, type 2 and status 1 bind
            // {2, 2, 1}.
            if (permitFlag) {
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTypeOnWithStatus], new object[] { (int)type, (int)type, (int)status });
            } else {
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTypeOffWithStatus], new object[] { (int)type, (int)type, (int)status });
            }
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// マシンサブタイプを指定して、物理サーバを取得する
        /// </summary>
        /// <param name="subtype">対象のマシンサブタイプ</param>
        /// <param name="permitFlag">検索条件</param>
        /// <returns>指定されたマシンサブタイプの物理サーバ取得結果一覧</returns>
        internal IEnumerable<Machine> Enumerate(MachineSubType subtype, bool permitFlag)
        {
            SqlCommand c;
            if (permitFlag) {
                // This matches the MachineType overload but uses the subtype queries, again
                // binding the subtype's int value twice.
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataBySubTypeOn], new object[] { (int)subtype, (int)subtype });
            } else {
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataBySubTypeOff], new object[] { (int)subtype, (int)subtype });
            }
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// マシンサブタイプと動作状態を指定して、物理サーバを取得する
        /// </summary>
        /// <param name="subtype">対象のマシンサブタイプ</param>
        /// <param name="permitFlag">検索条件</param>
        /// <param name="status">対象の動作状態</param>
        /// <returns>指定されたマシンサブタイプの物理サーバ取得結果一覧</returns>
        internal IEnumerable<Machine> Enumerate(MachineSubType subtype, bool permitFlag, RunningStatus status)
        {
            SqlCommand c;
            if (permitFlag) {
                // The values are bound in the order subtype, subtype, status, and that order must
                // match the selected command's parameters.
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataBySubTypeOnWithStatus], new object[] { (int)subtype, (int)subtype, (int)status });
            } else {
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataBySubTypeOffWithStatus], new object[] { (int)subtype, (int)subtype, (int)status });
            }
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定された動作状態・マシンタイプ(演算子仕様)のコマンドを取得する
        /// </summary>
        private SqlCommand GetCommandByType(MachineType type, bool permitFlag)
        {
            // This builds the same command as Enumerate(MachineType, bool). The index starts at
            // the On variant and switches to Off only when permitFlag is false.
            int index = QueryIndex_GetDataByTypeOn;

            if (!permitFlag) {
                index = QueryIndex_GetDataByTypeOff;
            }
            return Utility.GetCommand(this.CommandCollection[index], new object[] { (int)type, (int)type });
    }

        /// <summary>
        /// 指定された動作状態・マシンサブタイプ(演算子仕様)のコマンドを取得する
        /// </summary>
        private SqlCommand GetCommandBySubType(MachineSubType subtype, bool permitFlag)
        {
            // The subtype counterpart of GetCommandByType: it defaults to the On query and swaps
            // to Off when permitFlag is false, binding the subtype twice.
            int index = QueryIndex_GetDataBySubTypeOn;

            if (!permitFlag) {
                index = QueryIndex_GetDataBySubTypeOff;
            }
            return Utility.GetCommand(this.CommandCollection[index], new object[] { (int)subtype, (int)subtype });
        }

        /// <summary>
        /// 指定された設置場所で物理サーバを取得する
        /// </summary>
        /// <param name="location">設置場所</param>
        internal Machine ReadByLocation(string location)
        {
            // ReadModel is used here, so a location lookup yields one Machine rather than a
            // sequence.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByLocation], new object[] { location });
            return Utility.ReadModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたユニット名で物理サーバを取得する
        /// </summary>
        /// <param name="unitName">ユニット名</param>
        [SuppressMessage("Microsoft.Design", "CA1062:DoNotPassNullValuesToPublicMethods")]
        internal IEnumerable<Machine> FindByUnitName(string unitName)
        {
            // The unit name is bound as the single value of the prepared unit-name query.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByUnitName], new object[] { unitName });
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定された物理装置のタイプ情報、物理装置の動作状態、物理グループを取得する
        /// </summary>
        /// <param name="type">物理装置のタイプ</param>
        /// <param name="permitFlag">値が一致しているか</param>
        /// <param name="status">物理装置の動作状態</param>
        /// <param name="group">物理グループ</param>
        /// <returns>物理装置に該当する物理グループから一致する情報</returns>
        internal IEnumerable<Machine> Enumerate(MachineType type, bool permitFlag, RunningStatus status, PhysicalGroup group)
        {
            SqlCommand c;
            if (permitFlag) {
                // Four values are bound in order: type twice, status, then the group's Identifier.
                // A null group throws NullReferenceException while the array is being built.
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTypeOnWithStatusInPhysicalGroup], new object[] { (int)type, (int)type, (int)status, group.Identifier });
            } else {
                c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTypeOffWithStatusInPhysicalGroup], new object[] { (int)type, (int)type, (int)status, group.Identifier });
            }
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定された設置場所で仮想サーバを取得する
        /// </summary>
        /// <param name="location">設置場所</param>
        /// <returns>取得したデータ</returns>
        internal IEnumerable<Machine> EnumerateRelatedToServerDefinitionByLocation(string location)
        {
            // The location string is the only bound value, and the result can hold several
            // machines.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataRelatedToServerDefinitionByLocation], new object[] { location });
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたUUIDで仮想サーバを取得する
        /// </summary>
        /// <param name="convertedUuidList">仮想サーバのuuidリスト</param>
        /// <returns>取得したデータ</returns>
        internal Machine ReadRelatedToServerDefinitionByUuid(List<Guid> convertedUuidList)
        {
            // Exactly the first four Guids are bound positionally. A list shorter than four throws
            // ArgumentOutOfRangeException, and elements beyond index 3 are ignored; a five-element
            // list uses elements 0 through 3.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataRelatedToServerDefinitionByUuid], new object[] { convertedUuidList[0], convertedUuidList[1], convertedUuidList[2], convertedUuidList[3] });
            return Utility.ReadModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたIPアドレスで仮想サーバを取得する
        /// </summary>
        /// <param name="ipAddress">仮想サーバのIPアドレス</param>
        /// <returns>取得したデータ</returns>
        internal Machine ReadRelatedToServerDefinitionByIpAddress(string ipAddress)
        {
            // The address is bound as the caller's string without parsing, unlike Find(IPAddress),
            // which converts an IPAddress to text itself.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataRelatedToServerDefinitionByIpAddress], new object[] { ipAddress });
            return Utility.ReadModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたリソースプールに含まれる論理情報(物理情報に所属していないもの)を取得する
        /// </summary>
        /// <param name="model">検索条件となるリソースプール</param>
        /// <returns>取得したデータ</returns>
        internal IEnumerable<Machine> EnumerateConsumed(ResourcePoolCompound model)
        {
            // GetCommandById is called here with only the pool Identifier and no extra value
            // array, unlike the relation lookups above that pass an empty one.
            SqlCommand c = Utility.GetCommandById(this.CommandCollection[3], model.Identifier);
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定された名前で物理サーバを取得する
        /// </summary>
        /// <param name="name">物理サーバ名</param>
        internal IEnumerable<Machine> FindByName(string name)
        {
            // The name is the only value bound to the command at index 2 of CommandCollection.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[2], new object[] { name });
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    // As with every other query here, ReadAll runs after ModelReader.Machine, so
                    // machines found by name carry the related data as well.
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたIPアドレスで物理サーバを取得する
        /// </summary>
        /// <param name="address">IPアドレス</param>
        [SuppressMessage("Microsoft.Design", "CA1062:DoNotPassNullValuesToPublicMethods")]
        public IEnumerable<Machine> Find(string address)
        {
            // This overload is public while the other lookups are internal. A string argument
            // resolves here rather than to Find(IPAddress), and it binds the text unchanged to the
            // query at QueryIndex_GetDataByParts.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByParts], new object[] { address });
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// 指定されたVLANとネットワークIDから仮想サーバを取得する
        /// </summary>
        /// <param name="model">VLANとネットワークID</param>
        internal IEnumerable<Machine> GetVmWithDeviceVlan(DeviceVlan model)
        {
            // The DeviceVlan's Identifier and Name are bound in that order, so both must be set
            // before the call.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[QueryIndex_GetVmWithDeviceVlan], new object[] { model.Identifier, model.Name });
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// UUIDリストよりHostNameを取得する
        /// </summary>
        /// <param name="convertedExtendedUuidList">UUIDリスト</param>
        internal Machine ReadByExtendedUuidList(List<Guid> convertedExtendedUuidList)
        {            
            // This uses the same four-element rule as ReadRelatedToServerDefinitionByUuid: indexes
            // 0 to 3 must exist, and they are bound in order to the command at index 4.
            SqlCommand c = Utility.GetCommand(this.CommandCollection[4], new object[] { convertedExtendedUuidList[0], convertedExtendedUuidList[1], convertedExtendedUuidList[2], convertedExtendedUuidList[3] });
            return Utility.ReadModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        /// <summary>
        /// スレーブからマスタの情報を取得する
        /// </summary>
        /// <param name="secondary">物理サーバ</param>
        internal Machine GetMaster(Machine secondary)
        {
            // The secondary machine's Identifier is the key, and ReadModel returns the single
            // master Machine found for it.
            SqlCommand c = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataBySecondaryMachineId], secondary.Identifier);
            return Utility.ReadModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }
        /// <summary>
        /// マスタからスレーブの情報を取得する
        /// </summary>
        /// <param name="primary">物理サーバ</param>
        internal IEnumerable<Machine> EnumerateSlave(Machine primary)
        {
            // The reverse of GetMaster: the primary's Identifier is the key, and EnumerateModel
            // returns every secondary found rather than one.
            SqlCommand c = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByPrimaryMachineId], primary.Identifier);
            return Utility.EnumerateModel<Machine>(
                delegate(SqlDataReader reader, ExtendedParameter epDao)
                {
                    return this.ReadAll(ModelReader.Machine(reader, epDao));
                }
                , c, ExtendedParameterDao);
        }

        #endregion
    }
#pragma warning restore 1591
}
