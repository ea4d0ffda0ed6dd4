// Part of the management-server stand-in: the placement rules of VM server groups
// (TBL_PlacementRestriction) and the restriction groups of a group that rules may name
// (TBL_RestrictionGroup, members in TBL_RestrictionGroupRelation). Applying the rules is a job the
// stand-in records as finished; it moves no VM.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.OptimalPlacement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static RestrictionGroup ReadRestrictionGroup(Transaction t, Guid id)
        {
            RestrictionGroup group = t.GetDao<Dao.RestrictionGroup>().Read(id);
            if (group == null)
            {
                throw NotFound("Restriction group", id);
            }
            return group;
        }

        /// <summary>The name of a rule's source or target: a restriction group's, a host's, or a machine's.</summary>
        private static string RuleMemberName(Transaction t, Guid id, bool isGroup)
        {
            if (id == Guid.Empty)
            {
                return null;
            }
            if (isGroup)
            {
                RestrictionGroup group = t.GetDao<Dao.RestrictionGroup>().Read(id);
                return group == null ? null : group.Name;
            }
            ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(id);
            if (host != null)
            {
                return host.HostName;
            }
            Machine machine = t.GetDao<Dao.Machine>().Read(id);
            return machine == null ? null : machine.Name;
        }

        /// <summary>Stores the rule (a new one when it has no identifier yet); answers its identifier.</summary>
        public object SetPlacementRestriction(PlacementRestriction restriction)
        {
            Change(t =>
            {
                ReadGroup(t, restriction.GroupId);
                Dao.PlacementRestriction dao = t.GetDao<Dao.PlacementRestriction>();
                if (restriction.Identifier != Guid.Empty && dao.Read(restriction.Identifier) != null)
                {
                    dao.Update(restriction);
                    return;
                }
                restriction.Identifier = Guid.NewGuid();
                dao.Create(restriction);
            });
            return restriction.Identifier;
        }

        /// <summary>Deletes the rules; answers how many it deleted.</summary>
        public object DeletePlacementRestriction(Guid[] placementRestrictionIds)
        {
            int deleted = 0;
            Change(t =>
            {
                foreach (Guid id in placementRestrictionIds ?? new Guid[0])
                {
                    deleted += t.GetDao<Dao.PlacementRestriction>().Delete(id);
                }
            });
            return deleted;
        }

        /// <summary>Deletes the group's rules that name the target as source or target (every rule of the group with no target); answers how many.</summary>
        public object DeletePlacementRestrictionByGroupId(Guid groupId, Guid targetId)
        {
            int deleted = 0;
            Change(t =>
            {
                Dao.PlacementRestriction dao = t.GetDao<Dao.PlacementRestriction>();
                deleted = dao.Delete(dao.Enumerate(ReadGroup(t, groupId).Identifier)
                    .Where(r => targetId == Guid.Empty || r.SourceId == targetId || r.TargetId == targetId).ToList());
            });
            return deleted;
        }

        /// <summary>The group's rules with the names of the group, their sources and their targets.</summary>
        public PlacementRestrictionDetail[] EnumeratePlacementRestrictionDetailByGroupId(Guid groupID)
        {
            return Read(t =>
            {
                ServerGroup group = ReadGroup(t, groupID);
                return t.GetDao<Dao.PlacementRestriction>().Enumerate(group.Identifier).OrderBy(r => r.Priority).ToList().Select(r => new PlacementRestrictionDetail
                {
                    Identifier = r.Identifier,
                    GroupId = r.GroupId,
                    GroupName = group.Name,
                    SourceId = r.SourceId,
                    SourceHostName = RuleMemberName(t, r.SourceId, (r.Flag & RestrictionFlag.SourceIsGroup) != 0),
                    TargetId = r.TargetId,
                    TargetHostName = RuleMemberName(t, r.TargetId, (r.Flag & RestrictionFlag.TargetIsGroup) != 0),
                    Type = r.Type,
                    Flag = r.Flag,
                    Priority = r.Priority,
                }).ToArray();
            });
        }

        /// <summary>
        /// The group's rules that contradict another of its rules (the same source and target, one
        /// Equal and the other NotEqual, or one Pinned and the other Refused), each with its error.
        /// </summary>
        public Dictionary<PlacementRestriction, RestrictionErrorType> VerifyPlacementRestriction(Guid groupId)
        {
            return Read(t =>
            {
                List<PlacementRestriction> rules = t.GetDao<Dao.PlacementRestriction>().Enumerate(ReadGroup(t, groupId).Identifier).ToList();
                Func<RestrictionType, RestrictionType> opposite = type =>
                    type == RestrictionType.Equal ? RestrictionType.NotEqual : type == RestrictionType.NotEqual ? RestrictionType.Equal
                    : type == RestrictionType.Pinned ? RestrictionType.Refused : type == RestrictionType.Refused ? RestrictionType.Pinned : RestrictionType.None;
                return rules.Where(r => rules.Any(o => o.SourceId == r.SourceId && o.TargetId == r.TargetId && opposite(r.Type) != RestrictionType.None && o.Type == opposite(r.Type)))
                    .ToDictionary(r => r, r => RestrictionErrorType.None);
            });
        }

        /// <summary>Applies the group's rules to the host (or the group); answers the job's number.</summary>
        public string ApplyOptimizedPlacementRule(Guid groupId, Guid hostId)
        {
            string job = null;
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, groupId);
                string target = hostId == Guid.Empty ? group.Name : ReadHost(t, hostId).HostName;
                job = RecordJob(t, "Apply placement rules", hostId == Guid.Empty ? groupId : hostId, target);
            });
            return job;
        }

        /// <summary>
        /// Creates the restriction group under the group (id empty) or renames it (a name given) and
        /// gives it exactly the members listed; answers its identifier.
        /// </summary>
        public object SetRestrictionGroup(Guid id, Guid parentId, string name, Guid[] members)
        {
            Change(t =>
            {
                Dao.RestrictionGroup dao = t.GetDao<Dao.RestrictionGroup>();
                // A group of a VM server model names hosts that rules place on (Host); of another model, the hosts rules place (Model).
                ServerGroup parent = ReadGroup(t, parentId);
                RestrictionGroup group = id == Guid.Empty
                    ? new RestrictionGroup { ParentGroupId = parentId, Type = parent.Type == ServerGroupType.VMServer ? RestrictionGroupType.Host : RestrictionGroupType.Model }
                    : ReadRestrictionGroup(t, id);
                if (name != null)
                {
                    if (name.Length == 0 || dao.Enumerate(parentId).Any(g => g.Identifier != group.Identifier && string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
                    {
                        string message = "A restriction group needs a name no other one of the group has: " + name;
                        throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                    }
                    group.Name = name;
                }
                if (id == Guid.Empty)
                {
                    group.Identifier = Guid.NewGuid();
                    dao.Create(group);
                }
                else
                {
                    dao.Update(group);
                }
                id = group.Identifier;
                dao.SetMembers(id, members ?? new Guid[0]);
            });
            return id;
        }

        /// <summary>Deletes the restriction group, its members and the rules that name it; answers its identifier.</summary>
        public object DeleteRestrictionGroup(Guid id)
        {
            Change(t =>
            {
                ReadRestrictionGroup(t, id);
                Dao.PlacementRestriction rules = t.GetDao<Dao.PlacementRestriction>();
                rules.Delete(rules.Enumerate().Where(r => r.SourceId == id || r.TargetId == id).ToList());
                t.GetDao<Dao.RestrictionGroup>().Delete(id);
            });
            return id;
        }

        /// <summary>The restriction groups of the group, of every group with no group given (of the type, unless None).</summary>
        public RestrictionGroup[] EnumerateRestrictionGroup(Guid parentId, RestrictionGroupType type)
        {
            return Read(t => (parentId == Guid.Empty ? t.GetDao<Dao.RestrictionGroup>().Enumerate() : t.GetDao<Dao.RestrictionGroup>().Enumerate(parentId))
                .Where(g => type == RestrictionGroupType.None || g.Type == type).ToArray());
        }

        /// <summary>The hosts that are members of the restriction group.</summary>
        public ServerDefinition[] EnumerateServerDefinitionByRestrictionGroup(Guid groupId)
        {
            return Read(t =>
            {
                ReadRestrictionGroup(t, groupId);
                return t.GetDao<Dao.RestrictionGroup>().EnumerateMembers(groupId).Select(id => t.GetDao<Dao.ServerDefinition>().Read(id)).Where(h => h != null).ToArray();
            });
        }
    }
}
