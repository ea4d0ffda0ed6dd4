/*
 * Extends the server group table adapter with queries that walk the group hierarchy. The two
 * sub-group enumerators run a stored command keyed by the category's identifier. Each row the
 * ModelReader builds passes through ReadAll. For groups other than Root and DataCenter, ReadAll
 * may add an operating system type from a scalar SQL function. The three remaining methods are
 * iterators. They open their command and reader only when enumeration starts, run inside the
 * session's transaction with the large-transaction timeout, and release both when the enumerator
 * is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters;

namespace ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters
{
    using ServerGroup = ZenvoNor.Model.ServerGroup;
    #region Table Adapter

    /// <summary>
    /// グループ情報アダプタ
    /// </summary>
    internal partial class TBL_ServerGroupTableAdapter :
        ElementTableAdapterBase<ServerGroup>
    {
        /// <summary>
        /// サブグループ全検索
        /// </summary>
        /// <param name="category">カテゴリ情報</param>
        /// <returns>サブグループ情報一覧</returns>
        internal IEnumerable<ServerGroup> EnumerateSubGroupAll(ServerGroup category)
        {
            // The command comes from CommandCollection at QueryIndex_GetGroupAllByCategory and is
            // bound to the category's identifier, so a null category fails here.
            var c = Utility.GetCommandById(CommandCollection[QueryIndex_GetGroupAllByCategory], category.Identifier);
            // Every row goes through ReadAll, so with OSTypeFlag set, each sub-group below
            // DataCenter level costs one extra scalar query.
            return Utility.EnumerateModel<ServerGroup>(
                new Utility.ReadByReader<ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))),
                c, ExtendedParameterDao);
        }

        /// <summary>
        /// サブグループ全検索(カテゴリ指定)
        /// </summary>
        /// <param name="category">カテゴリ情報</param>
        /// <param name="type">モデルタイプ</param>
        /// <returns>サブグループ情報一覧</returns>
        internal IEnumerable<ServerGroup> EnumerateSubGroupAllByModelType(ServerGroup category, ServerGroupType type)
        {
            // Same path as EnumerateSubGroupAll, with the model type passed as its integer value
            // as a second argument.
            var c = Utility.GetCommandById(CommandCollection[QueryIndex_GetGroupAllByCategoryAndModelType], category.Identifier, (int)type);
            return Utility.EnumerateModel<ServerGroup>(
                new Utility.ReadByReader<ServerGroup>((reader, epDao) => ReadAll(ModelReader.ServerGroup(reader, epDao))),
                c, ExtendedParameterDao);
        }

        /// <summary>
        /// [All Server]モデルを取得可能なのは
        /// ・root
        /// ・DataCenter
        /// </summary>
        internal ServerGroup ReadAll(ServerGroup model)
        {
            // Root and DataCenter groups are returned as built, without an operating system
            // lookup.
            if ((model.Type == ServerGroupType.Root) || (model.Type == ServerGroupType.DataCenter))
            {
                return model;
            }
            // OS種別を使用しない場合は、終了する
            if (!OSTypeFlag)
            {
                // With OSTypeFlag off, OperatingSystemType keeps whatever the model already held.
                return model;
            }
            // OS種別データ取得SQL
            var query = @"SELECT dbo.FN_GetGroupOSType(@GroupId,@ParentId,@GroupType,@GroupSubType)";
            // The command is created from Session.
            var command = Utility.CreateQuery(Session);

            command.CommandType = CommandType.Text;
            command.CommandText = query;

            // GroupId
            command.Parameters.Add("@GroupId", SqlDbType.UniqueIdentifier, 16);
            // Values are assigned by position, so indexes 0 to 3 depend on the order of the Add
            // calls above.
            command.Parameters[0].Value = model.Identifier;
            // ParentId
            command.Parameters.Add("@ParentId", SqlDbType.UniqueIdentifier, 16);
            // ParentGroupId is sent as the @ParentId argument of the function.
            command.Parameters[1].Value = model.ParentGroupId;
            // GroupType
            command.Parameters.Add("@GroupType", SqlDbType.Int);
            command.Parameters[2].Value = model.Type;
            // GroupSubType
            command.Parameters.Add("@GroupSubType", SqlDbType.Int);
            command.Parameters[3].Value = model.SubType;

            // 実行(２つ以上のレコードを返した場合でも１行目の１列目の値を返す)
            model.OperatingSystemType = (OperatingSystemType)command.ExecuteScalar();

            // The same instance is returned with OperatingSystemType filled in from the first
            // column of the first row.
            return model;
        }

        /// <summary>
        /// 物理サーバのグループ名の一覧取得
        /// </summary>
        /// <param name="physicalGroupId">グループID</param>
        internal IEnumerable<String> EnumeratePhysicalModelName(Guid physicalGroupId)
        {
            // The command at index 5 takes the physical group id. Because this is an iterator, it
            // is not executed until the caller first advances the sequence.
            using (var c = Utility.GetCommand(CommandCollection[5],
                             physicalGroupId))
            {
                // Joining Session.DbTransaction makes the read run in the session's current
                // transaction.
                c.Transaction = Session.DbTransaction;
                c.CommandTimeout = Properties.Settings.Default.LargeTransactionTimeout;

                using (var r = Utility.ExecuteReader(c))
                {
                    // The Name ordinal is looked up once, then reused for every row.
                    var ordinalName = r.GetOrdinal("Name");
                    while (r.Read())
                    {
                        yield return r.GetString(ordinalName);
                    }
                }
            }
        }

        /// <summary>
        /// 指定したグループID以下のグループを取得
        /// </summary>
        internal IEnumerable<Guid> EnumerateGroupInParent(Guid parentGroupId, int maxHierarchyNo)
        {
            // Arguments are passed as maxHierarchyNo first and then parentGroupId, and this order
            // has to match the parameters of command 2.
            using (var c = Utility.GetCommand(CommandCollection[2],
                                maxHierarchyNo, parentGroupId))
            {
                c.Transaction = Session.DbTransaction;
                c.CommandTimeout = Properties.Settings.Default.LargeTransactionTimeout;

                using (var r = Utility.ExecuteReader(c))
                {
                    var identifierIndex = r.GetOrdinal("Identifier");
                    while (r.Read())
                    {
                        // One Guid is yielded per row from the Identifier column. Stopping a
                        // foreach early still disposes the reader and command.
                        yield return r.GetGuid(identifierIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 指定したグループID以下のモデルグループを取得
        /// </summary>
        internal IEnumerable<Guid> EnumerateModelGroupInParent(Guid parentGroupId)
        {
            // The VM model group query takes only the parent id and has no hierarchy depth limit.
            using (var c = Utility.GetCommand(CommandCollection[QueryIndex_GetDataByVmModelGroupInParent],
                            parentGroupId))
            {
                c.Transaction = Session.DbTransaction;
                c.CommandTimeout = Properties.Settings.Default.LargeTransactionTimeout;

                using (var r = Utility.ExecuteReader(c))
                {
                    var identifierIndex = r.GetOrdinal("Identifier");
                    while (r.Read())
                    {
                        yield return r.GetGuid(identifierIndex);
                    }
                }
            }
        }
    }

    #endregion
}
