/*
 * Declares the log-on, password, user account, user group and role operations, with no logic of
 * their own. Role and group listings and queries take a culture string along with their ids.
 * Account and group writes take memberships as arrays of ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
namespace WebConsole.Business
{
    /// <summary>The log-on, user, user group and role operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IUserManager
    {
        void ChangeRoleToResource(ZenvoNor.Model.RoleRelation relation, System.Guid roleId);
        /// <summary>
        /// Takes the user name with the old and new password, not an account id.
        /// </summary>
        void ChangeUserPassword(string userName, string oldPass, string newPass);
        bool CheckScreenAuthority(System.Guid machineId);
        /// <summary>
        /// Takes group and role memberships as id arrays, while UpdateUserAccountSetting takes
        /// roles as RoleSetting objects.
        /// </summary>
        void CreateUserAccountSetting(ZenvoNor.Model.UserAccount user, System.Guid[] groupIds, System.Guid[] roleIds);
        void CreateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds);
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRole(System.Guid userAccountId, string culture);
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroup(System.Guid roleId, string culture);
        ZenvoNor.Model.Role[] EnumerateInitRole(string culture);
        ZenvoNor.Model.Role[] EnumerateRole(string culture);
        ZenvoNor.Model.Role[] EnumerateRoleByType(ZenvoNor.RoleType type, string culture);
        ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByUserId(System.Guid userId, string culture);
        /// <summary>
        /// Takes no culture, unlike the role and group listings.
        /// </summary>
        ZenvoNor.Model.UserAccountCollection EnumerateUserAccount();
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByUserAccountId(System.Guid userAccountId, string culture);
        ZenvoNor.DataAccess.ViewType[] GetViewAccessAuthority();
        /// <summary>
        /// Returns a UserAccountType rather than a bool, and takes a clientInformation string
        /// besides the credentials.
        /// </summary>
        ZenvoNor.UserAccountType LogOn(string userName, string password, string clientInformation);
        ZenvoNor.Model.UserAccount QueryUserAccount(System.Guid userAccountIdentifier);
        ZenvoNor.Model.UserAccount QueryUserAccountByName(string userName);
        ZenvoNor.UniversalConnector.UserGroup QueryUserGroup(System.Guid userGroupId, string culture);
        /// <summary>
        /// The updatePassword flag travels beside userAccount; groups are ids here, but roles are
        /// full RoleSetting objects.
        /// </summary>
        void UpdateUserAccountSetting(ZenvoNor.Model.UserAccount userAccount, bool updatePassword, System.Guid[] groupIds, ZenvoNor.UniversalConnector.RoleSetting[] roleSettings);
        void UpdateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds);
        /// <summary>Every user group.</summary>
        ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroup();
    }
}
