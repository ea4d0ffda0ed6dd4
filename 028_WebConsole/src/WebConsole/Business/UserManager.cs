/*
 * Backs the console's log-on, account, user group and role screens by calling the inherited
 * WcfClient once per method, with the arguments in the same order the service takes them. Nothing
 * is stored between calls, so each method is a separate round trip and none depends on an earlier
 * one. Most reads take a culture string that is forwarded as given. The write methods return void,
 * so success shows only as the absence of an exception. Service faults reach callers as
 * SSCException, while transport failures keep their own types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the log-on, user, user group and role operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class UserManager : AbstractManager, IUserManager
    {
        /// <summary>
        /// Returns nothing, so a caller knows the change went through only because no exception was
        /// raised. The RoleRelation object is handed over as it is.
        /// </summary>
        public void ChangeRoleToResource(ZenvoNor.Model.RoleRelation relation, System.Guid roleId)
        {
            try
            {
                WcfClient.ChangeRoleToResource(relation, roleId);
            }
            catch (FaultException e)
            {
                // The fault is handed to the SSCException constructor. Because only FaultException
                // is caught, a timeout or lost connection escapes as its own type, and callers
                // that catch only SSCException need to handle those separately.
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// All three strings are forwarded as given, and this layer does not inspect or compare
        /// them.
        /// </summary>
        public void ChangeUserPassword(string userName, string oldPass, string newPass)
        {
            try
            {
                WcfClient.ChangeUserPassword(userName, oldPass, newPass);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the service's bool for one machine Guid directly. Nothing is cached, so every
        /// check is a new request.
        /// </summary>
        public bool CheckScreenAuthority(System.Guid machineId)
        {
            try
            {
                return WcfClient.CheckScreenAuthority(machineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The account, its group Guids and its role Guids travel in one request rather than as
        /// separate calls for memberships.
        /// </summary>
        public void CreateUserAccountSetting(ZenvoNor.Model.UserAccount user, System.Guid[] groupIds, System.Guid[] roleIds)
        {
            try
            {
                WcfClient.CreateUserAccountSetting(user, groupIds, roleIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Forwards the second array under its name userGroupIds, next to roleIds. Since both
        /// arrays are Guid[], swapping them still compiles, so keep the order of the service call.
        /// </summary>
        public void CreateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds)
        {
            try
            {
                WcfClient.CreateUserGroup(userGroup, userGroupIds, roleIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Keyed by account Guid plus culture. EnumerateRoleSettingByUserId below takes the same
        /// pair but calls a different service operation.
        /// </summary>
        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRole(System.Guid userAccountId, string culture)
        {
            try
            {
                return WcfClient.EnumerateAvailableRole(userAccountId, culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Here the Guid is a role Guid, unlike the group reads that take an account Guid.
        /// </summary>
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroup(System.Guid roleId, string culture)
        {
            try
            {
                return WcfClient.EnumerateAvailableUserGroup(roleId, culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// EnumerateInitRole, EnumerateRole and EnumerateRoleByType all return Role arrays. They
        /// differ only in the service operation they call and, for the last, the RoleType filter.
        /// </summary>
        public ZenvoNor.Model.Role[] EnumerateInitRole(string culture)
        {
            try
            {
                return WcfClient.EnumerateInitRole(culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.Role[] EnumerateRole(string culture)
        {
            try
            {
                return WcfClient.EnumerateRole(culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.Role[] EnumerateRoleByType(ZenvoNor.RoleType type, string culture)
        {
            try
            {
                return WcfClient.EnumerateRoleByType(type, culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByUserId(System.Guid userId, string culture)
        {
            try
            {
                return WcfClient.EnumerateRoleSettingByUserId(userId, culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The only account read here that takes no culture. It returns a UserAccountCollection
        /// rather than an array.
        /// </summary>
        public ZenvoNor.Model.UserAccountCollection EnumerateUserAccount()
        {
            try
            {
                return WcfClient.EnumerateUserAccount();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroupByUserAccountId(System.Guid userAccountId, string culture)
        {
            try
            {
                return WcfClient.EnumerateUserGroupByUserAccountId(userAccountId, culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes no arguments, and the set of ViewType values returned is whatever the service
        /// sends back.
        /// </summary>
        public ZenvoNor.DataAccess.ViewType[] GetViewAccessAuthority()
        {
            try
            {
                return WcfClient.GetViewAccessAuthority();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// clientInformation travels with the credentials. The UserAccountType from the service is
        /// returned as is, and a fault during log-on reaches the caller as SSCException.
        /// </summary>
        public ZenvoNor.UserAccountType LogOn(string userName, string password, string clientInformation)
        {
            try
            {
                return WcfClient.LogOn(userName, password, clientInformation);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.UserAccount QueryUserAccount(System.Guid userAccountIdentifier)
        {
            try
            {
                return WcfClient.QueryUserAccount(userAccountIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Looks an account up by name, where QueryUserAccount above looks one up by Guid.
        /// </summary>
        public ZenvoNor.Model.UserAccount QueryUserAccountByName(string userName)
        {
            try
            {
                return WcfClient.QueryUserAccountByName(userName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.UserGroup QueryUserGroup(System.Guid userGroupId, string culture)
        {
            try
            {
                return WcfClient.QueryUserGroup(userGroupId, culture);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// updatePassword travels as a flag with the account. Roles are sent as RoleSetting objects
        /// here, not as the Guid array CreateUserAccountSetting takes.
        /// </summary>
        public void UpdateUserAccountSetting(ZenvoNor.Model.UserAccount userAccount, bool updatePassword, System.Guid[] groupIds, ZenvoNor.UniversalConnector.RoleSetting[] roleSettings)
        {
            try
            {
                WcfClient.UpdateUserAccountSetting(userAccount, updatePassword, groupIds, roleSettings);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Same argument shape as CreateUserGroup, forwarded in the same order.
        /// </summary>
        public void UpdateUserGroup(ZenvoNor.UniversalConnector.UserGroup userGroup, System.Guid[] userGroupIds, System.Guid[] roleIds)
        {
            try
            {
                WcfClient.UpdateUserGroup(userGroup, userGroupIds, roleIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Unlike the other group reads, this one takes no culture and no key and returns every
        /// group the service lists.
        /// </summary>
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateUserGroup()
        {
            try
            {
                return WcfClient.EnumerateUserGroup();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
