/*
 * Lists the virtual network definitions of one server group. Enumerate validates the group, opens
 * a CMDB transaction and lets the VirtualNetworkDefinition DAO enumerate by server group. It
 * copies each definition into a new collection and returns it through the ModifyCommand and
 * TryInvoke wrappers.
 */
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using VnicDao = ZenvoNor.ConfigurationManagement.Dao.VirtualNetworkDefinition;
using System;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// 仮想ネットワーク定義アクセスクラスです。
    /// </summary>
    public class VirtualNetworkDefinition : DataAccessBase<Model.VirtualNetworkDefinition, Model.VirtualNetworkDefinitionCollection>
    {
	/// <summary>
	/// 仮想ネットワーク定義の列挙を行います。
	/// </summary>
	/// <param name="serverGroup">サーバグループ</param>
	/// <returns>仮想ネットワーク定義の一覧</returns>
	/// <exception cref="System.ArgumentNullException">serverGroup</exception>
	/// <exception cref="System.ArgumentException">serverGroup.IdentifierがGuid.Empty</exception>
        public static Model.VirtualNetworkDefinitionCollection Enumerate(Model.ServerGroup serverGroup)
        {
            return TryInvoke(
                ModifyCommand
                (
                    delegate()
                    {
                        // A null group, or one whose Identifier is Guid.Empty, is rejected before
                        // any transaction is opened.
                        if (serverGroup == null) { throw new ArgumentNullException("serverGroup"); }
                        if (serverGroup.Identifier == Guid.Empty) { throw new ArgumentException(string.Format(Resource.NOT_APPOINT_IDENTIFIER, "serverGroup.Identifier")); }

                        // Items are copied inside the using block, so they are all read while the
                        // transaction is open. A group with no definitions yields an empty
                        // collection, not null.
                        Model.VirtualNetworkDefinitionCollection collection = new Model.VirtualNetworkDefinitionCollection();
                        using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                        {
                            VnicDao dao = transaction.GetDao<VnicDao>();
                            foreach (Model.VirtualNetworkDefinition definition in dao.Enumerate(serverGroup))
                            {
                                collection.Add(definition);
                            }
                        }
                        return collection;
                    }
                )
            ) as Model.VirtualNetworkDefinitionCollection;
        }
    }
}
