/*
 * Manages restriction groups under a server group: lists and reads them through the v20151201
 * implementation logic, finds them by name, deletes them, and creates or updates them. Create and
 * update share SetRestrictionGroup. It first checks the name for conflicts, then resolves the
 * parent group from req.Group and the member hosts from req.Hosts. The lower overload checks the
 * members and the group type, then writes through Client.SetRestrictionGroup, and the CMDB cache
 * is purged afterwards. The group sent to the client is the parent's default model when that model
 * is a VMServer group, and otherwise the parent itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201;
using RestrictionGroupModel = ZenvoNor.Model.RestrictionGroup;
using RestrictionGroup = ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201.RestrictionGroup;
using RestrictionGroups = ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201.RestrictionGroups;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class RestrictionGroupLogic : LogicBase, IRestrictionGroupLogic
    {
        public RestrictionGroups EnumerateRestrictionGroupList(string groupPath)
        {
            var logic = LogicFactory.Get<Impl.v20151201.RestrictionGroupLogic>();
            return EnumerateRestrictionGroupInternal<RestrictionGroups, RestrictionGroup>(groupPath, logic);
        }

        public RestrictionGroup GetRestrictionGroup(string groupPath, string restrictionGroupName)
        {
            var logic = LogicFactory.Get<Impl.v20151201.RestrictionGroupLogic>();
            return GetRestrictionGroup<RestrictionGroup>(groupPath, restrictionGroupName, logic);
        }

        public RestrictionGroupModel FindRestrictionGroup(string groupPath, string restrictionGroupName)
        {
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                return FindRestrictionGroup(tx, groupPath, restrictionGroupName).ToUcModel();
            }
        }

        public void DeleteRestrictionGroup(string groupPath, string restrictionGroupName)
        {
            // Deleting a missing group only logs and returns, so repeating a delete does not fail.
            RestrictionGroupModel restrictionGroup = FindRestrictionGroup(groupPath, restrictionGroupName);
            if (restrictionGroup == null)
            {
                Logger.Info("RestrictionGroup not found (already deleted?): restrictionGroup={0}, group={1}",
                    restrictionGroupName, groupPath);
                return;
            }

            Logger.Info("Delete RestrictionGroup: {0} ({1})", restrictionGroup.Name, restrictionGroup.Identifier);
            Client.DeleteRestrictionGroup(restrictionGroup.Identifier);
        }

        public void CreateRestrictionGroup(string restrictionGroup, UpdateOrCreateRestrictionGroup req)
        {
            // A new model carries only the name from the caller; SetRestrictionGroup does the
            // rest.
            var restrictionGroupModel = new RestrictionGroupModel();
            restrictionGroupModel.Name = restrictionGroup;

            SetRestrictionGroup(restrictionGroupModel, req, true);
        }

        public void UpdateRestrictionGroup(RestrictionGroupModel original, UpdateOrCreateRestrictionGroup req)
        {
            SetRestrictionGroup(original, req, false);
        }

        #region internal functions

        internal void SetRestrictionGroup(RestrictionGroupModel model, UpdateOrCreateRestrictionGroup req,
            bool isCreate)
        {
            // The name check runs before the parent group and hosts are looked up. The cache purge
            // at the end is skipped if any step throws.
            SetRestrictionGroupModelFromWebModel(model, req, isCreate);
            ServerGroup parentGroup = GetParentGroup(req);
            IEnumerable<HostModels> models = GetHosts(req);
            SetRestrictionGroup(model, parentGroup, models);

            // キャッシュをクリアしておく
            CmdbCache.Purge();
        }

        private void SetRestrictionGroupModelFromWebModel(RestrictionGroupModel restrictionGroup,
            UpdateOrCreateRestrictionGroup req, bool isCreate)
        {
            // On create, the model's own name is checked and req.Name is ignored. On update, a
            // rename happens only when req.Name is not blank and differs from the current name.
            // The new name is checked for conflicts before it is assigned.
            if (isCreate)
            {
                CheckConflict(restrictionGroup.Name);
                return;
            }

            if (req.Name.IsNotBlank() && req.Name != restrictionGroup.Name)
            {
                // パラメータの更新が起こった場合
                CheckConflict(req.Name);
                restrictionGroup.Name = req.Name;
            }
        }

        private void CheckConflict(string name)
        {
            // Looks the name up with a null group path. Any match throws a conflict that names the
            // existing group's type and the full path of its parent.
            RestrictionGroupModel model = FindRestrictionGroup(null, name);
            if (model == null)
            {
                return;
            }

            var logic = LogicFactory.Get<IGroupLogic>();
            string group = logic.GetGroupFullPath(model.ParentGroupId);
            throw new HttpRestrictionGroupConflictException(model.Name, model.Type, group);
        }

        private ServerGroup GetParentGroup(UpdateOrCreateRestrictionGroup req)
        {
            var logic = LogicFactory.Get<IGroupLogic>();
            return logic.GetGroup(req.Group);
        }

        private IEnumerable<HostModels> GetHosts(UpdateOrCreateRestrictionGroup req)
        {
            // With no hosts requested, an empty list is returned without calling the host logic,
            // and the group is then written with no members.
            if (req.Hosts.IsEmpty())
            {
                return new List<HostModels>();
            }

            var logic = LogicFactory.Get<IHostLogic>();
            return logic.EnumerateHostDetailByHostDesignator(req.Hosts, false);
        }

        internal void SetRestrictionGroup(RestrictionGroupModel restrictionGroup, ServerGroup parentGroup,
            IEnumerable<HostModels> members)
        {
            var logic = LogicFactory.Get<IGroupLogic>();
            // Picks the group sent to the client. If the parent's default model is a VMServer
            // group, that model is used, otherwise the parent. For example, a parent whose default
            // model has type VM is itself the target.
            ServerGroup model = logic.GetDefaultModel(parentGroup);
            ServerGroup targetGroup = model.Type == ServerGroupType.VMServer ? model : parentGroup;
            Logger.Debug("Target group: {0} ({1}), type={2}", targetGroup.Name, targetGroup.Identifier, targetGroup.Type);

            Logger.Info("SetRestrictionGroup: {0} ({1}), type={2}",
                restrictionGroup.Name, restrictionGroup.Identifier, restrictionGroup.Type);
            Logger.Info("  Group: {0} ({1}), type={2}",
                parentGroup.Name, parentGroup.Identifier, parentGroup.Type);
            Logger.Info("  Model: {0} ({1}), type={2}",
                model.Name, model.Identifier, model.Type);

            foreach (HostModels m in members)
            {
                Logger.Info("  Host: {0} ({1}), parent={2}", m.HostName, m.HostId, m.OwnerGroupId);
            }

            // ホストがルールグループと同じ親を持っていない場合
            IEnumerable<HostModels> ownerGroupMissmatch =
                members.Where(e => e.OwnerGroupId != parentGroup.Identifier);
            // Members are compared with the parent group, not the target group. Only the first
            // mismatching host is named in the exception. The Where is lazy, so it is evaluated
            // again each time it is used.
            if (ownerGroupMissmatch.IsNotEmpty())
            {
                Logger.Info("Host does not match parent group:");
                foreach (HostModels m in ownerGroupMissmatch)
                {
                    Logger.Info("  Host: {0} ({1}), parent={2}", m.HostName, m.HostId, m.OwnerGroupId);
                }

                var hlogic = LogicFactory.Get<IHostLogic>();
                throw new HttpInvalidRestrictionGroupException(logic.GetGroupFullPath(parentGroup),
                    hlogic.GetHostFullPath(ownerGroupMissmatch.First().ServerDefinition));
            }

            // VM -> VMS, VMS -> VM の変化（修正不可）
            if ((restrictionGroup.Type == RestrictionGroupType.VM && model.Type == ServerGroupType.VMServer) ||
                (restrictionGroup.Type == RestrictionGroupType.VMS && model.Type == ServerGroupType.VM))
            {
                // A VM restriction group cannot sit under a VMServer model, and a VMS group cannot
                // sit under a VM model. Either case throws with the current parent's path.
                string g = logic.GetGroupFullPath(restrictionGroup.ParentGroupId);
                throw new HttpBadRequestException(
                    string.Format("Cannot modify group type: {0} => {1}, group={2}",
                        (WebRestrictionGroupType) restrictionGroup.Type, model.Type, g));
            }

            // A VMS restriction group cannot move: its existing ParentGroupId must equal the
            // chosen target group, or the request fails with the old and new paths.
            if (restrictionGroup.Type == RestrictionGroupType.VMS)
            {
                if (restrictionGroup.ParentGroupId != targetGroup.Identifier)
                {
                    string og = logic.GetGroupFullPath(restrictionGroup.ParentGroupId);
                    string ng = logic.GetGroupFullPath(targetGroup.Identifier);
                    throw new HttpBadRequestException(string.Format("Cannot modify group: {0} => {1}", og, ng));
                }
            }

            // Sends the restriction group identifier, the target group identifier, the name and
            // the member host IDs as an array.
            Client.SetRestrictionGroup(restrictionGroup.Identifier, targetGroup.Identifier, restrictionGroup.Name,
                members.Select(e => e.HostId).ToArray());
        }

        #endregion
    }
}
