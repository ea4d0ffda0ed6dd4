/*
 * Lists and finds restriction groups in the configuration database. With a blank group path every
 * restriction group is read. Otherwise the groups stored under the named group and under its
 * default model are merged. Listing sorts by name and converts each entry in the same transaction;
 * single lookup takes the first exact-name match and throws when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using RestrictionGroupModel = ZenvoNor.Model.RestrictionGroup;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The restriction groups as the configuration database holds them: those of a group (kept
    /// under the group or under its VM server model), or every one when no group is named.
    /// </summary>
    public partial class RestrictionGroupLogic
    {
        internal T EnumerateRestrictionGroupInternal<T, E>(string groupPath, Impl.v20151201.RestrictionGroupLogic conv) where T : List<E>, new()
        {
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                return EnumerateRestrictionGroup(tx, groupPath)
                    .OrderBy(e => e.Name)
                    .Select(e => conv.CreateRestrictionGroupFromCmdbModel(tx, e))
                    .Cast<E>()
                    .ToCollection<T, E>();
            }
        }

        /// <exception cref="HttpRestrictionGroupNotFoundException"></exception>
        internal T GetRestrictionGroup<T>(string groupPath, string restrictionGroupName, Impl.v20151201.RestrictionGroupLogic conv)
        {
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                RestrictionGroupModel model = FindRestrictionGroup(tx, groupPath, restrictionGroupName);
                if (model == null)
                {
                    throw new HttpRestrictionGroupNotFoundException(groupPath, restrictionGroupName);
                }
                return (T)(object)conv.CreateRestrictionGroupFromCmdbModel(tx, model);
            }
        }

        internal RestrictionGroupModel FindRestrictionGroup(Transaction tx, string groupPath, string restrictionGroupName)
        {
            // The name comparison is ordinal and case-sensitive. If both parents hold a group of
            // that name, the one enumerated first wins, and a HashSet does not promise an order.
            return EnumerateRestrictionGroup(tx, groupPath).FirstOrDefault(e => e.Name == restrictionGroupName);
        }

        private IEnumerable<RestrictionGroupModel> EnumerateRestrictionGroup(Transaction tx, string groupPath)
        {
            var dao = tx.GetDao<Dao.RestrictionGroup>();
            if (groupPath.IsBlank())
            {
                // ToList reads every entry while the transaction is open, so the DAO is queried
                // exactly once per call.
                return dao.Enumerate().ToList();
            }
            var logic = LogicFactory.Get<IGroupLogic>();
            ServerGroup group = logic.GetGroup(groupPath);
            ServerGroup model = logic.GetDefaultModel(group);
            // The set drops the duplicate when the group is its own default model: if both
            // identifiers equal G, G's restriction groups are listed only once.
            var parents = new HashSet<Guid> { group.Identifier, model.Identifier };
            return parents.SelectMany(dao.Enumerate).ToList();
        }
    }
}
