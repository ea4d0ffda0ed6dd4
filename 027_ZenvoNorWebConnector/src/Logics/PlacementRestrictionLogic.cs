/*
 * Handles placement-restriction requests for a VM server group. Listing and reading go through the
 * v20151201 implementation logic. Create, update and delete first resolve the designator's source
 * and target items and check their types. A source must be a VM restriction group or a host whose
 * running group is VM. A target must be a VMS restriction group or a host whose running group is
 * VMServer, and its parent must be the designated group. Create and update both pass through
 * SetRestrictionParams, then SetPlacementRestriction, which writes through the client and purges
 * the CMDB cache. SetOptimizedPlacement switches the group's "PlacementRestriction" extended
 * parameter between "Enabled" and "Disabled".
 */
using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201;
using PlacementRestrictionModel = ZenvoNor.Model.PlacementRestriction;
using PlacementRestriction = ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201.PlacementRestriction;
using PlacementRestrictions = ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201.PlacementRestrictions;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class PlacementRestrictionLogic : LogicBase, IPlacementRestrictionLogic
    {
        #region IPlacementRestriction

        /// <summary>
        /// Returns the list built from the v20151201 implementation logic, typed as the v20151201
        /// response models aliased at the top of the file.
        /// </summary>
        public PlacementRestrictions EnumeratePlacementRestrictionList(string groupPath)
        {
            var logic = LogicFactory.Get<Impl.v20151201.PlacementRestrictionLogic>();
            return EnumeratePlacementRestrictionInternal<PlacementRestrictions, PlacementRestriction>(groupPath, logic);
        }

        public PlacementRestriction GetPlacementRestriction(RestrictionDesignator designator)
        {
            var logic = LogicFactory.Get<Impl.v20151201.PlacementRestrictionLogic>();
            return GetPlacementRestriction<PlacementRestriction>(designator, logic);
        }

        /// <summary>
        /// The transaction lives only for the lookup, and the record is turned into the model with
        /// ToUcModel before the transaction is disposed.
        /// </summary>
        public PlacementRestrictionModel FindPlacementRestriction(RestrictionDesignator designator)
        {
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                return FindPlacementRestriction(tx, designator).ToUcModel();
            }
        }

        /// <summary>
        /// Resolves the source named in the designator. Groups must be VM restriction groups, and
        /// hosts must run in a VM server group; an item that is neither group nor host is returned
        /// without a type check.
        /// </summary>
        internal RestrictionItem GetRestrictionSource(RestrictionDesignator designator)
        {
            var source = GetRestrictionItem(designator.Source, designator.SourceType);
            if (source.IsGroup)
            {
                ValidateType("Source", source.RestrictionGroup, RestrictionGroupType.VM);
            }
            else if (source.IsHost)
            {
                ValidateType("Source", designator.Source, source.Host, ServerGroupType.VM);
            }
            return source;
        }

        internal RestrictionItem GetRestrictionTarget(RestrictionDesignator designator)
        {
            // Targets follow the same pattern as sources, but groups must be VMS restriction
            // groups and hosts must run in a VMServer group.
            RestrictionItem target = GetRestrictionItem(designator.Target, designator.TargetType);
            if (target.IsGroup)
            {
                ValidateType("Target", target.RestrictionGroup, RestrictionGroupType.VMS);
            }
            else if (target.IsHost)
            {
                ValidateType("Target", designator.Target, target.Host, ServerGroupType.VMServer);
            }

            // 選択されたグループと、ターゲットの親グループを比較する
            if (target.IsNotNone)
            {
                // Only a target that is set is compared with the designated group. Its
                // ParentGroupId must equal the identifier of the VM server model resolved from
                // designator.Group, otherwise the whole designator is reported as invalid.
                var logic = LogicFactory.Get<IGroupLogic>();
                var group = logic.GetVMServerModel(designator.Group);
                if (target.ParentGroupId != group.Identifier)
                {
                    throw new HttpInvalidRestrictionItemException("Target", designator);
                }
            }

            return target;
        }

        /// <summary>
        /// Validation looks up the group the host is running in (RunningGroupId), not its owner
        /// group, and compares that group's type with the expected one.
        /// </summary>
        private void ValidateType(string itemType, string name, HostModels v, ServerGroupType type)
        {
            var logic = LogicFactory.Get<IGroupLogic>();
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                ServerGroup g = logic.GetServerGroup(tx, v.RunningGroupId);

                // 妥当性を検証する場合は、OwnerGroup 判断ではなく
                // RunningGroupId で行う

                string owner = logic.GetGroupFullPath(tx, v.OwnerGroupId);

                // Returns on a match; otherwise throws with the item kind, the name, the expected
                // type and the type actually found.
                if (g.Type == type)
                {
                    return;
                }

                throw new HttpInvalidRestrictionItemException(itemType, name, type, g.Type);
                }
            }

        internal ServerGroup GetVMServerModel(string groupPath)
        {
            var logic = LogicFactory.Get<IGroupLogic>();
            return logic.GetVMServerModel(groupPath);
        }

        public void DeletePlacementRestriction(RestrictionDesignator designator, bool deleteAll)
        {
            // Both items are resolved and validated before anything is deleted, so an invalid
            // designator throws without deleting.
            var source = GetRestrictionSource(designator);
            var target = GetRestrictionTarget(designator);

            Logger.Trace("RestrictionItem: source={0}", source);
            Logger.Trace("RestrictionItem: target={0}", target);

            // deleteAll 指定がないか、source / target が none ではない場合
            if ( ! deleteAll || (source.IsNotNone && target.IsNotNone ))
            {
                // Deletes a single restriction when deleteAll is false or both items are set. The
                // bulk path runs only when deleteAll is true and at least one side is none. For
                // example, deleteAll=true with a source and no target goes to
                // DeleteAllPlacementRestriction.
                DeletePlacementRestriction(designator.Group, source, target);
                return ;
            }

            DeleteAllPlacementRestriction(designator.Group, source, target);
        }

        private void DeleteAllPlacementRestriction(string groupPath, RestrictionItem source, RestrictionItem target)
        {
            // パラメータの src / target から ServerId を取得
            var g = GetVMServerModel(groupPath);

            // The source is preferred over the target for the ID filter. If both are none,
            // Guid.Empty is passed to the client with the group's identifier.
            var id = Guid.Empty; 
            if ( source.IsNotNone ){
                id = source.Identifier ;
            }else if ( target.IsNotNone ){
                id = target.Identifier;
            }

            Logger.Info("Delete PlacementRestriction all: group={0} ({1}), id={2}", g.Name, g.Identifier, id, source, target);
            this.Client.DeletePlacementRestrictionByGroupId(g.Identifier, id);
        }

        public void CreatePlacementRestriction(RestrictionDesignator designator, UpdateOrCreatePlacementRestriction req)
        {
            // The type string in the request is turned into a RestrictionType through ToEnum, with
            // "Type" as the parameter name.
            RestrictionType type = req.Type.ToEnum<RestrictionType>("Type");

            ServerGroup g = GetVMServerModel(designator.Group);
            RestrictionItem source = GetRestrictionSource(designator);
            RestrictionItem target = GetRestrictionTarget(designator);
            Logger.Trace("Group: {0} ({1}), type={2} ({3})", g.Name, g.Identifier, g.Type, g.SubType);
            Logger.Trace("RestrictionItem: source={0}", source);
            Logger.Trace("RestrictionItem: target={0}", target);

            var model = new PlacementRestrictionModel();
            model.Type = type;
            model.GroupId = g.Identifier;
            model.SourceId = source.Identifier;
            model.TargetId = target.Identifier;
            // The group flags are ORed onto the new model's Flag, so each side that is a
            // restriction group rather than a host is marked separately.
            if (source.IsGroup)
            {
                model.Flag |= RestrictionFlag.SourceIsGroup;
            }
            if (target.IsGroup)
            {
                model.Flag |= RestrictionFlag.TargetIsGroup;
            }

            SetRestrictionParams(model, req);
            SetPlacementRestriction(model);
        }

        /// <summary>
        /// The restriction type cannot change on update. A mismatch throws
        /// HttpInvalidArgumentException; otherwise the request parameters are applied to the
        /// original model, which is then saved.
        /// </summary>
        public void UpdatePlacementRestriction(PlacementRestrictionModel original, UpdateOrCreatePlacementRestriction req)
        {
            var type = req.Type.ToEnum<RestrictionType>("Type");
            if (original.Type != type)
            {
                throw new HttpInvalidArgumentException(
                    string.Format("Cannot modify placement restriction type: {0} => {1}", original.Type, type));
            }

            SetRestrictionParams(original, req);
            SetPlacementRestriction(original);
        }

        internal void SetRestrictionParams(PlacementRestrictionModel v, UpdateOrCreatePlacementRestriction req)
        {
            SetPinnedRestrictionParams(v, req);
        }

        /// <summary>
        /// Only Pinned restrictions carry these parameters; other types return unchanged. A missing
        /// priority resets Priority to 1.
        /// </summary>
        internal void SetPinnedRestrictionParams(PlacementRestrictionModel v, UpdateOrCreatePlacementRestriction req)
        {
            if (v.Type != RestrictionType.Pinned)
            {
                return;
            }

            // priority
            if (req.Priority != null)
            {
                v.Priority = (int) req.Priority;
            }
            else
            {
                v.Priority = 1;
            }

            // Force and Weak are set or cleared on every call, so an update that omits them clears
            // them. For example, an existing Force flag with req.Force null gives false from
            // GetValueOrDefault and is removed.
            if (req.Force.GetValueOrDefault())
            {
                v.Flag |= RestrictionFlag.Force;
            }
            else
            {
                v.Flag &= ~RestrictionFlag.Force;
            }

            if (req.Weak.GetValueOrDefault())
            {
                v.Flag |= RestrictionFlag.Weak;
            }else {
                v.Flag &= ~RestrictionFlag.Weak;
            }
        }

        #endregion

        #region internal functions

        internal void SetPlacementRestriction(PlacementRestrictionModel v)
        {
            Logger.Info("SetPlacementRestriction: Id={0}, Type={1}, SourceId={2}, TargetId={3}, GroupId={4}, Flag={5}",
                v.Identifier, v.Type, v.SourceId, v.TargetId, v.GroupId, v.Flag);
            // The CMDB cache is purged after the client write so later reads through the cache
            // fetch the new state; if the write throws, the purge is skipped.
            Client.SetPlacementRestriction(v);
            CmdbCache.Purge();
        }

        /// <summary>
        /// Enabling is just SetOptimizedPlacement with true.
        /// </summary>
        public void EnablePlacementRestriction(string groupPath)
        {
            SetOptimizedPlacement(groupPath, true);
        }

        public void SetOptimizedPlacement(string groupPath, bool enabled)
        {
            string setting = enabled ? "Enabled" : "Disabled";

            ServerGroup g = GetVMServerModel(groupPath);

            // When the group's extended parameter already holds the wanted "Enabled" or "Disabled"
            // string, no client call is made.
            if (g.ExtendedParameters.SafeGetValue("PlacementRestriction") == setting )
            {
                return;
            }

            var param = new Dictionary<string, string> { { "PlacementRestriction", setting } };
            Logger.Info("SetOptimizedPlacement: PlacementRestriction={0}, group={1}, model={2} ({3}), setting={4}", setting, groupPath, g.Name, g.Identifier, setting);
            Client.SetOptimizedPlacement(g.Identifier, param);
        }

#endregion

    }
}
