// Part of the management-server stand-in: sign-in, user accounts (API keys included), roles and the licence.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The initial roles every installation starts with; an account names its roles in UsersRole01.. (as ZenvoNor.DataAccess.UserAccount writes them).</summary>
        private static readonly Role[] InitRoles =
        {
            new Role { Identifier = new Guid("00000000-0000-0000-0000-000000000003"), Name = "Administrator", RoleType = RoleType.Administrator },
            new Role { Identifier = new Guid("00000000-0000-0000-0000-000000000004"), Name = "Operator", RoleType = RoleType.Operator },
            new Role { Identifier = new Guid("00000000-0000-0000-0000-000000000005"), Name = "Observer", RoleType = RoleType.Observer },
        };

        /// <summary>Signs in: the account's authority when the name and password match an enabled account, else Unknown. Records the sign-in.</summary>
        public UserAccountType LogOn(string userName, string password, string clientInformation)
        {
            UserAccountType authority = UserAccountType.Unknown;
            Change(t =>
            {
                Dao.UserAccount dao = t.GetDao<Dao.UserAccount>();
                UserAccount account = dao.Enumerate().FirstOrDefault(a => a.Name == userName);
                if (account == null || account.Disabled || ZenvoNor.Encoding.Decode(account.Password ?? string.Empty) != (password ?? string.Empty))
                {
                    return;
                }
                account.LoginDate = DateTime.Now;
                account.LoginIPAddress = clientInformation;
                dao.Update(account, false);
                authority = account.Authority;
            });
            return authority;
        }

        public void LogOff()
        {
        }

        public UserAccountCollection EnumerateUserAccount()
        {
            UserAccountCollection accounts = new UserAccountCollection();
            accounts.AddRange(Read(t => t.GetDao<Dao.UserAccount>().Enumerate().ToList()));
            return accounts;
        }

        public UserAccount QueryUserAccount(Guid userAccountIdentifier)
        {
            UserAccount account = Read(t => t.GetDao<Dao.UserAccount>().Read(userAccountIdentifier));
            if (account == null)
            {
                throw NotFound("User account", userAccountIdentifier);
            }
            return account;
        }

        public UserAccount QueryUserAccountByName(string userName)
        {
            UserAccount account = Read(t => t.GetDao<Dao.UserAccount>().Enumerate().FirstOrDefault(a => a.Name == userName));
            if (account == null)
            {
                throw NotFound("User account", userName);
            }
            return account;
        }

        /// <summary>Creates a local account with the role (none for Guid.Empty); the authority follows the role, the password is stored encoded.</summary>
        public void CreateUserAccount(UserAccount user, Guid roleId)
        {
            CreateUserAccountSetting(user, null, roleId == Guid.Empty ? null : new[] { roleId });
        }

        /// <summary>Writes the account (its password only when updatePassword); the roles replace the account's roles when given.</summary>
        public void UpdateUserAccount(UserAccount userAccount, Dictionary<string, Dictionary<Guid, UserAccountType>> roles, bool updatePassword)
        {
            Change(t =>
            {
                Dao.UserAccount dao = t.GetDao<Dao.UserAccount>();
                UserAccount stored = dao.Read(userAccount.Identifier);
                if (stored == null)
                {
                    throw NotFound("User account", userAccount.Identifier);
                }
                if (roles != null)
                {
                    int column = 1;
                    for (; column <= 30; column++)
                    {
                        userAccount.ExtendedParameters["UsersRole" + column.ToString("d2")] = "";
                    }
                    column = 1;
                    foreach (string role in roles.Keys)
                    {
                        userAccount.ExtendedParameters["UsersRole" + (column++).ToString("d2")] = role;
                    }
                }
                if (updatePassword)
                {
                    userAccount.Password = ZenvoNor.Encoding.Encode(userAccount.Password ?? string.Empty);
                }
                dao.Update(userAccount, updatePassword);
            });
        }

        public void DeleteUserAccount(Guid userId)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.UserAccount>().Delete(userId) == 0)
                {
                    throw NotFound("User account", userId);
                }
                Execute(t, "DELETE FROM TBL_UserGroupRelation WHERE TargetId = @Id", userId);
                t.GetDao<Dao.RoleRelation>().Release(userId);
            });
        }

        /// <summary>Changes the password when the old one matches.</summary>
        public void ChangeUserPassword(string userName, string oldPass, string newPass)
        {
            Change(t =>
            {
                Dao.UserAccount dao = t.GetDao<Dao.UserAccount>();
                UserAccount account = dao.Enumerate().FirstOrDefault(a => a.Name == userName);
                if (account == null || ZenvoNor.Encoding.Decode(account.Password ?? string.Empty) != (oldPass ?? string.Empty))
                {
                    throw NotFound("User account with that password", userName);
                }
                account.Password = ZenvoNor.Encoding.Encode(newPass ?? string.Empty);
                dao.Update(account, true);
            });
        }

        public Role[] EnumerateInitRole(string culture)
        {
            return InitRoles;
        }

        public Role[] EnumerateRole(string culture)
        {
            return InitRoles;
        }

        /// <summary>The roles the account names in its UsersRole columns.</summary>
        public Role[] EnumerateAllRoleByUserId(Guid userId, string culture)
        {
            UserAccount account = QueryUserAccount(userId);
            return InitRoles.Where(r => account.ExtendedParameters.Values.Contains(r.Identifier.ToString())).ToArray();
        }

        /// <summary>The roles of the type (ForAll: every role; ForSystem: the initial roles, which are all system roles).</summary>
        public Role[] EnumerateRoleByType(RoleType type, string culture)
        {
            return InitRoles.Where(r => type == RoleType.ForAll || type == RoleType.ForSystem || r.RoleType == type).ToArray();
        }

        /// <summary>The account's role settings: its roles over the whole system (no location), then those at resources.</summary>
        public RoleSetting[] EnumerateRoleSettingByUserId(Guid userId, string culture)
        {
            UserAccount account = QueryUserAccount(userId);
            return EnumerateAllRoleByUserId(userId, culture).Select(r => new RoleSetting { User = account, Role = r })
                .Concat(Read(t => RoleRelationsOf(t, account))).ToArray();
        }

        /// <summary>The roles the account (or the user group, as its page asks) does not hold yet, as role settings it could take.</summary>
        public RoleSetting[] EnumerateAvailableRole(Guid userAccountId, string culture)
        {
            UserGroup group = Read(t => ReadUserGroups(t, "WHERE Identifier = @Id", userAccountId)).FirstOrDefault();
            UserAccount account = group == null ? QueryUserAccount(userAccountId) : new UserAccount { Identifier = group.Identifier };
            HashSet<Guid> held = new HashSet<Guid>(group == null ? EnumerateAllRoleByUserId(userAccountId, culture).Select(r => r.Identifier)
                : group.OwnedRoleSettings.Where(s => s.Role != null).Select(s => s.Role.Identifier));
            return InitRoles.Where(r => !held.Contains(r.Identifier)).Select(r => new RoleSetting { User = account, Role = r }).ToArray();
        }

        /// <summary>
        /// The views the signed-in user may open: the stand-in keeps no sign-in session (the web
        /// console's binding carries no credential), and each initial role opens every view.
        /// </summary>
        public ZenvoNor.DataAccess.ViewType[] GetViewAccessAuthority()
        {
            return ((ZenvoNor.DataAccess.ViewType[])Enum.GetValues(typeof(ZenvoNor.DataAccess.ViewType))).Where(v => v != ZenvoNor.DataAccess.ViewType.NONE).ToArray();
        }

        /// <summary>No licence is registered here and no key is accepted: the summary is the unlicensed one.</summary>
        public License GetLicenseSummary()
        {
            return new License
            {
                IsValid = false,
                HWInfo = new Dictionary<HardwareLicense, LicenseHW>(),
                OSInfo = new Dictionary<OperatingSystemType, LicenseOS>(),
            };
        }

        public License[] EnumerateLicense()
        {
            return new License[0];
        }

        public void AddLicense(string licenseKey)
        {
            throw LicenceRefused();
        }

        public void AddLicenseKeys(string[] licenseKeys)
        {
            throw LicenceRefused();
        }

        public void DeleteLicense(string licenseKey)
        {
            throw NotFound("Licence", licenseKey);
        }

        private static Exception LicenceRefused()
        {
            ArgumentException argument = new ArgumentException("The licence key is not valid.");
            return new FaultException<ArgumentException>(argument, argument.Message);
        }
    }
}
