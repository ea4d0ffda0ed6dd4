/*
 * Reads the placement restrictions of a VM server group from the configuration database and looks
 * one up by group, source and target. Listing and single lookup each open their own transaction
 * and convert entries through the versioned converter passed in; a failed single lookup throws.
 * Deletion reads the rule in a short transaction, deletes it through the client, then purges the
 * configuration cache. Source and target items are built from a host designator or a restriction
 * group name.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using PlacementRestrictionModel = ZenvoNor.Model.PlacementRestriction;
using RestrictionGroupModel = ZenvoNor.Model.RestrictionGroup;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The placement rules of a VM server group as the configuration database holds them, and the
    /// source or target a rule names.
    /// </summary>
    public partial class PlacementRestrictionLogic
    {
        /// <summary>
        /// The group is resolved before the transaction opens. Each restriction is converted with
        /// that same transaction and cast to E, and an incompatible E makes Cast throw
        /// InvalidCastException.
        /// </summary>
        internal T EnumeratePlacementRestrictionInternal<T, E>(string groupPath, Impl.v20151201.PlacementRestrictionLogic conv) where T : List<E>, new()
        {
            ServerGroup g = GetVMServerModel(groupPath);
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                return tx.GetDao<Dao.PlacementRestriction>().Enumerate(g.Identifier)
                    .Select(e => conv.CreatePlacementRestrictionFromCmdbModel(tx, e))
                    .Cast<E>()
                    .ToCollection<T, E>();
            }
        }

        /// <exception cref="HttpPlacementRestrictionNotFoundException"></exception>
        internal T GetPlacementRestriction<T>(RestrictionDesignator designator, Impl.v20151201.PlacementRestrictionLogic conv)
        {
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                PlacementRestrictionModel model = FindPlacementRestriction(tx, designator);
                if (model == null)
                {
                    throw new HttpPlacementRestrictionNotFoundException(designator);
                }
                // The double cast through object lets the converter's result come back as T; a T
                // the result is not throws InvalidCastException.
                return (T)(object)conv.CreatePlacementRestrictionFromCmdbModel(tx, model);
            }
        }

        /// <summary>
        /// The group's rule from the designator's source to its target (none: a rule without
        /// target), else null.
        /// </summary>
        internal PlacementRestrictionModel FindPlacementRestriction(Transaction tx, RestrictionDesignator designator)
        {
            ServerGroup g = GetVMServerModel(designator.Group);
            RestrictionItem source = GetRestrictionSource(designator);
            RestrictionItem target = GetRestrictionTarget(designator);
            // The first rule whose source and target identifiers both equal those of the
            // designator's items is returned; with no match the result is null and the caller
            // decides what to do.
            return tx.GetDao<Dao.PlacementRestriction>().Enumerate(g.Identifier)
                .FirstOrDefault(e => e.SourceId == source.Identifier && e.TargetId == target.Identifier);
        }

        /// <summary>
        /// The rule from the source to the target in the group; one that is not there is logged.
        /// </summary>
        internal void DeletePlacementRestriction(string groupPath, RestrictionItem source, RestrictionItem target)
        {
            ServerGroup g = GetVMServerModel(groupPath);
            PlacementRestrictionModel model;
            // The transaction only covers the read and is closed before the client call, so the
            // lookup and the delete are not one unit.
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                model = tx.GetDao<Dao.PlacementRestriction>().Enumerate(g.Identifier)
                    .FirstOrDefault(e => e.SourceId == source.Identifier && e.TargetId == target.Identifier);
            }
            // A missing rule is logged and the method returns quietly, so deleting the same rule
            // twice is not an error.
            if (model == null)
            {
                Logger.Info("PlacementRestriction not found (already deleted?): group={0}, source={1}, target={2}", groupPath, source, target);
                return;
            }
            Logger.Info("Delete PlacementRestriction: {0}", model.Identifier);
            Client.DeletePlacementRestriction(new[] { model.Identifier });
            // Runs only after a successful client delete, so cached configuration reads are
            // refreshed once the rule is gone.
            CmdbCache.Purge();
        }

        /// <summary>
        /// A host by its designator, a restriction group by its name, or none.
        /// </summary>
        /// <exception cref="HttpRestrictionGroupNotFoundException"></exception>
        internal RestrictionItem GetRestrictionItem(string name, WebRestrictionItemType type)
        {
            // Only a missing restriction group is thrown here, and the lookup passes null as its
            // first argument. Host designators are resolved entirely by the host logic. Any other
            // item type yields a RestrictionItem built with no arguments.
            switch (type)
            {
            case WebRestrictionItemType.Host:
                return new RestrictionItem(LogicFactory.Get<IHostLogic>().GetHostDetailByHostDesignator(name));
            case WebRestrictionItemType.RestrictionGroup:
                RestrictionGroupModel group = LogicFactory.Get<IRestrictionGroupLogic>().FindRestrictionGroup(null, name);
                if (group == null)
                {
                    throw new HttpRestrictionGroupNotFoundException(null, name);
                }
                return new RestrictionItem(group);
            default:
                return new RestrictionItem();
            }
        }

        /// <summary>
        /// Throws when the group's type differs from the expected one, reporting the item kind, the
        /// group name, the expected type and the actual type.
        /// </summary>
        private void ValidateType(string itemType, RestrictionGroupModel group, RestrictionGroupType type)
        {
            if (group.Type != type)
            {
                throw new HttpInvalidRestrictionItemException(itemType, group.Name, type, group.Type);
            }
        }
    }
}
