// Part of the management-server stand-in: a user account's settings as the console edits them (its
// user groups, its roles over the whole system in its UsersRole columns and at resources in
// TBL_RoleRelation) and the reflection of a directory (LDAP) user.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The role of the identifier.</summary>
        private static Role RoleOf(Guid roleId)
        {
            Role role = InitRoles.FirstOrDefault(r => r.Identifier == roleId);
            if (role == null)
            {
                throw NotFound("Role", roleId);
            }
            return role;
        }

        /// <summary>The authority of the strongest of the roles (Administrator, Operator, Observer); none for no role.</summary>
        private static UserAccountType? AuthorityOf(IEnumerable<Guid> roleIds)
        {
            List<Role> roles = roleIds.Select(RoleOf).ToList();
            if (roles.Count == 0)
            {
                return null;
            }
            RoleType strongest = roles.Min(r => r.RoleType);
            return strongest == RoleType.Administrator ? UserAccountType.Administrators : strongest == RoleType.Operator ? UserAccountType.Operators : UserAccountType.Users;
        }

        /// <summary>Makes the user account a member of exactly the groups.</summary>
        private static void SetUserGroups(Transaction t, Guid userId, Guid[] groupIds)
        {
            Execute(t, "DELETE FROM TBL_UserGroupRelation WHERE TargetId = @Id", userId);
            foreach (Guid groupId in (groupIds ?? new Guid[0]).Distinct())
            {
                if (ReadUserGroups(t, "WHERE Identifier = @Id", groupId).Length == 0)
                {
                    throw NotFound("User group", groupId);
                }
                SetRelation(t, "UserGroup", groupId, userId, true);
            }
        }

        /// <summary>Creates the account with the roles over the whole system (its authority that of the strongest) as a member of the groups.</summary>
        public void CreateUserAccountSetting(UserAccount user, Guid[] groupIds, Guid[] roleIds)
        {
            roleIds = roleIds ?? new Guid[0];
            if (Read(t => t.GetDao<Dao.UserAccount>().Enumerate().Any(a => string.Equals(a.Name, user.Name, StringComparison.OrdinalIgnoreCase))))
            {
                throw new System.ServiceModel.FaultException<ArgumentException>(new ArgumentException("The user account already exists: " + user.Name), "The user account already exists: " + user.Name);
            }
            user.Authority = AuthorityOf(roleIds) ?? user.Authority;
            if (user.Type == UserAccountType.Unknown)
            {
                // An account made here is a local account (the kind that ssc lists).
                user.Type = UserAccountType.Local;
            }
            user.Password = ZenvoNor.Encoding.Encode(user.Password ?? string.Empty);
            ZenvoNor.DataAccess.UserAccount.CreateUserAccount(user, roleIds.Length == 0 ? null
                : roleIds.Distinct().ToDictionary(id => id.ToString(), id => new Dictionary<Guid, UserAccountType>()));
            Change(t => SetUserGroups(t, user.Identifier, groupIds));
        }

        /// <summary>
        /// Writes the account, makes it a member of exactly the groups and gives it exactly the role
        /// settings: those over the whole system (no location) in its UsersRole columns, its
        /// authority following the strongest, the others at their resources.
        /// </summary>
        public void UpdateUserAccountSetting(UserAccount userAccount, bool updatePassword, Guid[] groupIds, RoleSetting[] roleSettings)
        {
            List<RoleSetting> settings = (roleSettings ?? new RoleSetting[0]).Where(s => s != null && s.Role != null).ToList();
            List<Guid> systemRoles = settings.Where(s => s.LocationId == Guid.Empty).Select(s => s.Role.Identifier).Distinct().ToList();
            userAccount.Authority = AuthorityOf(systemRoles) ?? userAccount.Authority;
            Change(t =>
            {
                if (t.GetDao<Dao.UserAccount>().Read(userAccount.Identifier) == null)
                {
                    throw NotFound("User account", userAccount.Identifier);
                }
                SetUserGroups(t, userAccount.Identifier, groupIds);
                SetRoleRelations(t, userAccount.Identifier, settings.Where(s => s.LocationId != Guid.Empty));
            });
            UpdateUserAccount(userAccount, systemRoles.ToDictionary(id => id.ToString(), id => new Dictionary<Guid, UserAccountType>()), updatePassword);
        }

        /// <summary>
        /// Gives the user account the relation's role in place of the role it held at the
        /// relation's resource (over the whole system when the resource is none).
        /// </summary>
        public void ChangeRoleToResource(RoleRelation relation, Guid roleId)
        {
            RoleOf(relation.RoleId);
            Change(t =>
            {
                Dao.UserAccount dao = t.GetDao<Dao.UserAccount>();
                UserAccount account = dao.Read(relation.UserAccountId);
                if (account == null)
                {
                    throw NotFound("User account", relation.UserAccountId);
                }
                if (relation.TargetResourceId == Guid.Empty)
                {
                    string column = account.ExtendedParameters.Where(p => p.Key.StartsWith("UsersRole", StringComparison.Ordinal) && p.Value == roleId.ToString()).Select(p => p.Key).FirstOrDefault();
                    if (column == null)
                    {
                        throw NotFound("Role of the user account", roleId);
                    }
                    account.ExtendedParameters[column] = relation.RoleId.ToString();
                    account.Authority = AuthorityOf(account.ExtendedParameters.Where(p => p.Key.StartsWith("UsersRole", StringComparison.Ordinal) && p.Value != "").Select(p => new Guid(p.Value))).Value;
                    dao.Update(account, false);
                    return;
                }
                List<RoleSetting> settings = RoleRelationsOf(t, account).ToList();
                RoleSetting held = settings.FirstOrDefault(s => s.Role != null && s.Role.Identifier == roleId && s.LocationId == relation.TargetResourceId);
                if (held == null)
                {
                    throw NotFound("Role of the user account at the resource", roleId);
                }
                held.Role = new Role { Identifier = relation.RoleId };
                held.IsTakeOver = relation.IsTakeOverRole;
                SetRoleRelations(t, account.Identifier, settings);
            });
        }

        /// <summary>
        /// Reflects the directory's information of an LDAP user into its account. The stand-in
        /// reaches no directory server (so it checks no password there): the job, accepted for an
        /// account that signs in through the directory, records the reflection as the account's
        /// certification date and ends finished.
        /// </summary>
        public string ReflectLDAPUserInformation(string userName, string password)
        {
            string job = null;
            Change(t =>
            {
                Dao.UserAccount dao = t.GetDao<Dao.UserAccount>();
                UserAccount account = dao.Enumerate().FirstOrDefault(a => a.Name == userName && a.CertificationType == CertificationType.SystemLDAP);
                if (account == null)
                {
                    throw NotFound("LDAP user account", userName);
                }
                account.CertificatedDate = DateTime.Now;
                dao.Update(account, false);
                job = RecordJob(t, "SyncLDAPUser", account.Identifier, account.Name);
            });
            return job;
        }
    }
}
