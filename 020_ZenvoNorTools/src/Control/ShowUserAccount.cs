/*
 * Lists local user accounts as CSV lines on the console. Invoke takes an optional user name and
 * calls GetUserInformation. That method enumerates accounts through Context.Instance.Proxy and
 * keeps only local ones. It flattens each into a UserInformation of display strings (permission
 * label, local login time, filtered role names) and sorts the list by name. Invoke then writes one
 * header line and one double-quoted row per account. The settingFlag field, written by ParseParams
 * and read by Invoke, decides whether the header and rows are printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// ログインユーザのリストを表示する処理を行う
    /// </summary>
    [CommandAttribute("user-account show", Alias = "show user")]
    [CommandAttribute("ls user-account", Alias = "show user")]
    [CommandAttribute("show user", Help = "COMMANDShowUserAccount",
         Description = "TargetShowUserAccount")]
    [CommandAttribute("ls user", Alias = "show user")]
    [CommandConstantsAttribute(Options = new string[] { "-settings" }, MaxParamNumber = 0)]
    class ShowUserAccount : CommandBase
    {
        // Decides whether Invoke prints the listing; it starts as true, and ParseParams also sets
        // it to true when the -settings option is present.
        private bool settingFlag = true;
        #region Override Method

        /// <summary>
        /// パラメータ解析
        /// </summary>
        /// <param name="args">引数 List<string></param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            if (OptionParamTable.ContainsKey("-settings"))
            {
                settingFlag = true;
            }
            return true;
        }

        /// <summary>
        /// Commandボディの実装
        /// </summary>
        /// <returns></returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            string userName = null;
            // A first positional parameter, when present, narrows the listing to the account with
            // exactly that name; otherwise every local account is listed.
            if (CommandParams.Length > 0)
            {
                userName = CommandParams[0];
            }

            List<UserInformation> userList = GetUserInformation(userName);

            if (this.settingFlag)
            {
                // The header columns match the twelve placeholders written for each row below one
                // to one, so adding a column means changing both lines together.
                System.Console.WriteLine("#UserName,Permission,LoginDate,LoginIPAddress,Disabled,DisabledType,InitialRole,EmailAddress,CertificationType,CertificatedDate,DomainName,Description");
                foreach (UserInformation ui in userList)
                {
                    // Each value is wrapped in double quotes, and a property left null, such as
                    // LoginDate for an account with no recorded login, prints as an empty quoted
                    // field because String.Format renders null as empty. The role list becomes one
                    // field with names separated by spaces, e.g. roles A and B give "A B".
                    System.Console.WriteLine("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",\"{8}\",\"{9}\",\"{10}\",\"{11}\"",
                        ui.Name, ui.Permission, ui.LoginDate, ui.LoginIp, ui.Disabled, ui.DisabledType, string.Join(" ", ui.Roles.ToArray())
                        , ui.EmailAddress, ui.CertificationType, ui.CertificatedDate, ui.DomainName, ui.Description);
                }
            }

            Logger.CompleteMessage();
            // Returns null; the listing itself goes only to the console.
            return null;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// ログインユーザリストを取得する
        /// </summary>
        /// <param name="userName">ユーザー名</param>
        /// <returns>ログインユーザ</returns>
        private List<UserInformation> GetUserInformation(string userName)
        {
            Logger.StartMessage();
            List<UserInformation> infoList = new List<UserInformation>();
            UserAccountCollection userList = Context.Instance.Proxy.EnumerateUserAccount();

            // When the proxy returns no collection at all, the result is an empty list and Invoke
            // prints just the header.
            if (userList == null)
            {
                return new List<UserInformation>();
            }

            foreach (UserAccount user in userList)
            { 
                // Only accounts whose Type is Local are reported; any other type is skipped before
                // the name filter is applied.
                if (user.Type == UserAccountType.Local) 
                {
                    // The name match is an exact, case-sensitive string comparison, and a null
                    // userName accepts every local account.
                    if ((userName == null) || (userName == user.Name))
                    {
                        UserInformation ui = new UserInformation();

                        ui.Name = user.Name;
                        // Authority is compared with UserAccountType values and turned into a
                        // display label; Users shows as Observer, and any value not listed leaves
                        // Permission empty.
                        switch (user.Authority)
                        {
                            case UserAccountType.Administrators:
                                ui.Permission = "Administrator";
                                break;
                            case UserAccountType.Operators:
                                ui.Permission = "Operator";
                                break;
                            case UserAccountType.Users:
                                ui.Permission = "Observer";
                                break;
                            case UserAccountType.UserSetting:
                                ui.Permission = "UserSetting";
                                break;
                            default :
                                ui.Permission = String.Empty;
                                break;
                        }
                        if (user.LoginDate != null)
                        {
                            // LoginDate is nullable, so it is cast, converted to local time and
                            // formatted with the current culture; with no login recorded the field
                            // stays null.
                            ui.LoginDate
                                = ((DateTime)user.LoginDate).ToLocalTime().ToString();
                        }
                        if (user.LoginIPAddress != null)
                        {
                            ui.LoginIp = (user.LoginIPAddress).ToString();
                        }
                        ui.Disabled = user.Disabled.ToString();
                        // NotDisabled prints as an empty field, so only an actual disable type
                        // shows in the DisabledType column.
                        ui.DisabledType = (user.DisabledType == DisabledType.NotDisabled) ? "" : user.DisabledType.ToString();

                        ui.Roles = new List<string>();
                        List<Role> roles =new List<Role>(Context.Instance.Proxy.EnumerateAllRoleByUserId(user.Identifier, CultureInfo.CurrentCulture.Name));
                        if (roles != null)
                        {
                            foreach(Role role in roles)
                            {
                                Logger.DebugLogging("RoleName = [" + role.Name + "], RoleType = [" + role.RoleType + "]");
                                // A role is kept only when its RoleType has every bit of ForAll,
                                // or every bit of ForSystem, set; other roles appear only in the
                                // debug log line above.
                                if (((role.RoleType & RoleType.ForAll) == RoleType.ForAll)
                                    || ((role.RoleType & RoleType.ForSystem) == RoleType.ForSystem))
                                {
                                    // Names are de-duplicated, so two matching roles both called A
                                    // yield A once, and names keep their first-seen order.
                                    if (!ui.Roles.Contains(role.Name))
                                    {
                                        ui.Roles.Add(role.Name);
                                    }
                                }
                            }
                        }

                        ui.CertificationType = user.CertificationType.ToString();
                        if (user.CertificatedDate != null)
                        {
                            ui.CertificatedDate = user.CertificatedDate.ToString();
                        }
                        ui.DomainName = user.DomainName;
                        ui.EmailAddress = user.EmailAddress;
                        ui.Description = user.Description;

                        infoList.Add(ui);
                        // When a name was requested, the loop stops at the first local account
                        // with that name, so at most one row is returned.
                        if (userName == user.Name)
                        {
                            break;
                        }
                    }
                }
            }

            // ユーザー名で昇順に並べる。
            infoList.Sort((x, y) => x.Name.CompareTo(y.Name));

            return infoList;
        }

        // Holds one account already converted to the strings printed by Invoke; each property maps
        // to one CSV column, and Roles is joined into a single column.
        private class UserInformation
        {
            public string Name { set; get; }
            public string Permission { set; get; }
            public string LoginDate { set; get; }
            public string LoginIp { set; get; }
            public string Disabled { set; get; }
            public string DisabledType { set; get; }
            public List<string> Roles { set; get; }
            public string EmailAddress { set; get; }
            public string CertificationType { set; get; }
            public string CertificatedDate { set; get; }
            public string DomainName { set; get; }
            public string Description { set; get; }
            public UserInformation()
            {
            }
        }
        #endregion
    }
}
