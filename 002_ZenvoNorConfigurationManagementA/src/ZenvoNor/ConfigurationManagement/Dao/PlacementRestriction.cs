/*
 * Reads placement rules and restriction groups by the group they belong to, through the shared
 * TableDaoBase query and relation helpers. Each group's members live in
 * TBL_RestrictionGroupRelation: RestrictionGroupId holds the group and TargetId the member.
 * SetMembers rewrites that whole set, and EnumerateMembers reads it back.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>TBL_PlacementRestriction: the placement rules of a VM server group (GroupId).</summary>
    public class PlacementRestriction : TableDaoBase<Model.PlacementRestriction>
    {
        public IEnumerable<Model.PlacementRestriction> Enumerate(Guid groupId)
        {
            // groupId goes as parameter @p0 into SELECT * FROM TBL_PlacementRestriction.
            return Query("GroupId = @p0", groupId);
        }
    }

    /// <summary>TBL_RestrictionGroup: the restriction groups of a group (ParentGroupId), their members in TBL_RestrictionGroupRelation.</summary>
    public class RestrictionGroup : TableDaoBase<Model.RestrictionGroup>
    {
        public IEnumerable<Model.RestrictionGroup> Enumerate(Guid parentGroupId)
        {
            return Query("ParentGroupId = @p0", parentGroupId);
        }

        /// <summary>The group's members are exactly the targets given.</summary>
        public void SetMembers(Guid restrictionGroupId, IEnumerable<Guid> targetIds)
        {
            // Removing every existing member first makes the table match targetIds exactly, so an
            // empty sequence leaves the group with no members.
            Command("DELETE FROM TBL_RestrictionGroupRelation WHERE RestrictionGroupId = @p0", restrictionGroupId).ExecuteNonQuery();
            foreach (Guid targetId in targetIds)
            {
                // Relate skips a pair that already exists, so a repeated id in targetIds gives one
                // row.
                Relate("RestrictionGroup", restrictionGroupId, targetId, null);
            }
        }

        public List<Guid> EnumerateMembers(Guid restrictionGroupId)
        {
            List<Guid> ids = new List<Guid>();
            // With no ORDER BY, the order of the ids is whatever the database returns.
            using (var reader = Command("SELECT TargetId FROM TBL_RestrictionGroupRelation WHERE RestrictionGroupId = @p0", restrictionGroupId).ExecuteReader())
            {
                while (reader.Read())
                {
                    ids.Add(reader.GetGuid(0));
                }
            }
            return ids;
        }
    }
}
