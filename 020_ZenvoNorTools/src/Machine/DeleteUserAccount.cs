/*
 * Deletes a user account chosen by name. ParseParams fetches every account from the proxy and
 * keeps the first one whose name matches the single positional value, ignoring case. If none
 * matches, it sets a NotFound error and returns false. Invoke deletes the stored account by its
 * identifier, so it depends on the account ParseParams found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Machine
{
    /// <summary>
    /// delete user
    /// </summary>
    [Command("delete user",
        Help = "COMMANDDeleteUserAccount",
        Description = "TargetDeleteUserAccount")]
    [Command("user-account delete", Alias = "delete user")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1)]
    internal class DeleteUserAccount : CommandBase
    {
        private UserAccount userAccount;

        /// <summary>
        /// Parse parameters.
        /// </summary>
        protected override bool ParseParams(string[] args)
        {
            List<UserAccount> userAccountList = new List<UserAccount>(Context.Instance.Proxy.EnumerateUserAccount());
            // The comparison ignores case, so "ADMIN" finds an account named "admin". List.Find
            // returns the first match, or null when none matches.
            userAccount = userAccountList.Find(account => CommandParams[0].Equals(account.Name, StringComparison.OrdinalIgnoreCase));

            if(userAccount == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "UserName", CommandParams[0]);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Main method.
        /// </summary>
        protected override string Invoke()
        {
            Context.Instance.Proxy.DeleteUserAccount(userAccount.Identifier);

            return null;
        }
    }
}
