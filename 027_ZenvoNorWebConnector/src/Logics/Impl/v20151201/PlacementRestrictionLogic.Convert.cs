/*
 * Converts a stored placement restriction into its web form inside the caller's transaction. The
 * group path, host path and machine UUID are all read through that same session. The Flag bits
 * decide how the source and target ids are read and, for a pinned rule, the Force and Weak values.
 */
using System;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using res = ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201;

namespace ZenvoNor.WebConnector.Logics.Impl.v20151201
{
    /// <summary>
    /// A placement rule in the web model: its VM server group, type, source and target (a
    /// restriction group by name, or a host by path and machine UUID), and a pinned rule's
    /// priority and flags.
    /// </summary>
    internal partial class PlacementRestrictionLogic
    {
        /// <summary>
        /// SourceIsGroup and TargetIsGroup decide, for each end, whether its id names a restriction
        /// group or a host; Priority is copied for every type.
        /// </summary>
        internal res.PlacementRestriction CreatePlacementRestrictionFromCmdbModel(Transaction session, PlacementRestriction model)
        {
            var r = new res.PlacementRestriction()
            {
                Group = LogicFactory.Get<IGroupLogic>().GetGroupFullPath(session, model.GroupId),
                Type = model.Type.ToString(),
                Source = CreateRestrictionItem(session, model.SourceId, (model.Flag & RestrictionFlag.SourceIsGroup) != 0),
                Target = CreateRestrictionItem(session, model.TargetId, (model.Flag & RestrictionFlag.TargetIsGroup) != 0),
                Priority = model.Priority,
            };
            // Force and Weak are set only for pinned rules; other types leave them at their
            // defaults.
            if (model.Type == RestrictionType.Pinned)
            {
                r.Force = (model.Flag & RestrictionFlag.Force) != 0;
                r.Weak = (model.Flag & RestrictionFlag.Weak) != 0;
            }
            return r;
        }

        internal res.RestrictionItem CreateRestrictionItem(Transaction session, Guid id, bool isGroup)
        {
            // An empty id means that end is unset, reported as type None with no name or path.
            if (id == Guid.Empty)
            {
                return new res.RestrictionItem() { Type = WebRestrictionItemType.None.ToString() };
            }
            if (isGroup)
            {
                var group = session.GetDao<Dao.RestrictionGroup>().Read(id);
                // A group id not found in the database still yields the RestrictionGroup type,
                // with a null name.
                return new res.RestrictionItem() { Type = WebRestrictionItemType.RestrictionGroup.ToString(), RestrictionGroup = group == null ? null : group.Name };
            }
            var host = session.GetDao<Dao.ServerDefinition>().Read(id);
            var r = new res.RestrictionItem() { Type = WebRestrictionItemType.Host.ToString() };
            // A missing host keeps the Host type but leaves Path and UUID unset.
            if (host != null)
            {
                r.Path = LogicFactory.Get<IHostLogic>().GetHostFullPath(session, host.OwnerGroupId, host.HostName);
                // An empty MachineId skips the read, and a host with no machine record gets a null
                // UUID.
                var machine = host.MachineId == Guid.Empty ? null : session.GetDao<Dao.Machine>().Read(host.MachineId);
                r.UUID = machine == null ? null : machine.Uuid.ToString();
            }
            return r;
        }
    }
}
