// Part of the management-server stand-in: the user groups (TBL_UserGroup), their members
// (TBL_UserGroupRelation: UserGroupId, TargetId the user account) and their roles (TBL_RoleRelation,
// held under the group's identifier, as the console ties a group's role settings to it).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The user groups the condition selects (on @Id), each with its members and role settings.</summary>
        private static UserGroup[] ReadUserGroups(Transaction t, string where, Guid id)
        {
            List<UserGroup> groups = new List<UserGroup>();
            using (SqlCommand command = new SqlCommand("SELECT Identifier, Name, Description FROM TBL_UserGroup " + where, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", id);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        groups.Add(new UserGroup
                        {
                            Identifier = reader.GetGuid(0),
                            Name = reader.IsDBNull(1) ? null : reader.GetString(1),
                            Description = reader.IsDBNull(2) ? null : reader.GetString(2),
                        });
                    }
                }
            }
            foreach (UserGroup group in groups)
            {
                group.OwnedUsers = t.GetDao<Dao.UserAccount>().Enumerate(Ids(t, "SELECT TargetId FROM TBL_UserGroupRelation WHERE UserGroupId = @Id", group.Identifier)).ToArray();
                group.OwnedRoleSettings = RoleRelationsOf(t, new UserAccount { Identifier = group.Identifier });
            }
            return groups.ToArray();
        }

        /// <summary>The roles the holder (a user account, or a user group under its identifier) holds at resources, as role settings.</summary>
        private static RoleSetting[] RoleRelationsOf(Transaction t, UserAccount holder)
        {
            return t.GetDao<Dao.RoleRelation>().Enumerate(holder)
                .Select(r => new RoleSetting { User = holder, Role = InitRoles.FirstOrDefault(role => role.Identifier == r.RoleId), LocationId = r.TargetResourceId, IsTakeOver = r.IsTakeOverRole })
                .ToArray();
        }

        /// <summary>Replaces the holder's roles at resources with the role settings (a role of none: not kept).</summary>
        private static void SetRoleRelations(Transaction t, Guid holderId, IEnumerable<RoleSetting> settings)
        {
            Dao.RoleRelation dao = t.GetDao<Dao.RoleRelation>();
            dao.Release(holderId);
            foreach (RoleSetting setting in settings.Where(s => s != null && s.Role != null))
            {
                dao.Create(new RoleRelation(RoleOf(setting.Role.Identifier).Identifier, holderId, setting.LocationId, null, setting.IsTakeOver));
            }
        }

        /// <summary>Writes the group's name and description, and replaces its members with the user accounts.</summary>
        private static void WriteUserGroup(Transaction t, UserGroup userGroup, Guid[] userIds, bool created)
        {
            string text = created
                ? "INSERT INTO TBL_UserGroup (Identifier, Name, Description, LastUpdateDate) VALUES (@Id, @Name, @Description, @Now)"
                : "UPDATE TBL_UserGroup SET Name = @Name, Description = @Description, LastUpdateDate = @Now WHERE Identifier = @Id";
            using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", userGroup.Identifier);
                command.Parameters.AddWithValue("@Name", (object)userGroup.Name ?? DBNull.Value);
                command.Parameters.AddWithValue("@Description", (object)userGroup.Description ?? DBNull.Value);
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                if (command.ExecuteNonQuery() == 0)
                {
                    throw NotFound("User group", userGroup.Identifier);
                }
            }
            Execute(t, "DELETE FROM TBL_UserGroupRelation WHERE UserGroupId = @Id", userGroup.Identifier);
            foreach (Guid userId in (userIds ?? new Guid[0]).Distinct())
            {
                if (t.GetDao<Dao.UserAccount>().Read(userId) == null)
                {
                    throw NotFound("User account", userId);
                }
                SetRelation(t, "UserGroup", userGroup.Identifier, userId, true);
            }
        }

        /// <summary>Creates the group (keeping the identifier the caller gives) with the user accounts and the roles over the whole system.</summary>
        public void CreateUserGroup(UserGroup userGroup, Guid[] userGroupIds, Guid[] roleIds)
        {
            Change(t =>
            {
                if (ReadUserGroups(t, "", Guid.Empty).Any(g => string.Equals(g.Name, userGroup.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new FaultException<ArgumentException>(new ArgumentException("The user group already exists: " + userGroup.Name), "The user group already exists: " + userGroup.Name);
                }
                if (userGroup.Identifier == Guid.Empty)
                {
                    userGroup.Identifier = Guid.NewGuid();
                }
                WriteUserGroup(t, userGroup, userGroupIds, true);
                SetRoleRelations(t, userGroup.Identifier, (roleIds ?? new Guid[0]).Select(id => new RoleSetting { Role = new Role { Identifier = id } }));
            });
        }

        /// <summary>Writes the group, its members and its roles: its role settings when it carries them, else the roles over the whole system.</summary>
        public void UpdateUserGroup(UserGroup userGroup, Guid[] userGroupIds, Guid[] roleIds)
        {
            Change(t =>
            {
                WriteUserGroup(t, userGroup, userGroupIds, false);
                SetRoleRelations(t, userGroup.Identifier, userGroup.OwnedRoleSettings
                    ?? (roleIds ?? new Guid[0]).Select(id => new RoleSetting { Role = new Role { Identifier = id } }).ToArray());
            });
        }

        public UserGroup QueryUserGroup(Guid userGroupId, string culture)
        {
            UserGroup group = Read(t => ReadUserGroups(t, "WHERE Identifier = @Id", userGroupId)).FirstOrDefault();
            if (group == null)
            {
                throw NotFound("User group", userGroupId);
            }
            return group;
        }

        public UserGroup[] EnumerateUserGroup()
        {
            return Read(t => ReadUserGroups(t, "", Guid.Empty));
        }

        /// <summary>The groups that do not hold the role yet (every group for none).</summary>
        public UserGroup[] EnumerateAvailableUserGroup(Guid roleId, string culture)
        {
            return EnumerateUserGroup().Where(g => roleId == Guid.Empty || !g.OwnedRoleSettings.Any(s => s.Role != null && s.Role.Identifier == roleId)).ToArray();
        }

        /// <summary>The groups the user account is a member of.</summary>
        public UserGroup[] EnumerateUserGroupByUserAccountId(Guid userAccountId, string culture)
        {
            return Read(t => ReadUserGroups(t, "WHERE Identifier IN (SELECT UserGroupId FROM TBL_UserGroupRelation WHERE TargetId = @Id)", userAccountId));
        }
    }
}
