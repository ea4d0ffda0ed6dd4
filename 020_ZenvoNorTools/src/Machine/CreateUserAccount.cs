using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Machine
{
    /// <summary>
    /// create user
    /// </summary>
    [Command("create user", 
        Help = "COMMANDCreateUserAccount", 
        Description = "TargetCreateUserAccount")]
    [Command("user-account create", Alias = "create user")]
    [CommandConstants(MinParamNumber = 2, Options = new string[] { "-permission", "-role" , "-description", "-type", "-norole" })]
    [ConcealLog(Locations = new int[]{2})]
    internal class CreateUserAccount : CommandBase
    {
        private string userName = string.Empty;
        private string password;
        private Role targetRole;
        private RoleType roleType = RoleType.Administrator;
        private string description = string.Empty;
        private CertificationType certificationType;
        private bool isNoRole = false;
        /// <summary>
        /// Parse string list argsand assign to field value.
        /// </summary>
        /// <param name="args">args.Length >= 2</param>
        /// <returns>true is success to parse</returns>
        protected override bool ParseParams(string[] args)
        {

#if DEBUG
            Logger.StartMessage();
#endif
                if (OptionParamTable.ContainsKey("-norole"))
                {
                    if (OptionParamTable["-norole"].Length != 0)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                        Resource.InvalidValueError, "-norole", OptionParamTable["-norole"][0]);
                        return false;
                    }
                    if(OptionParamTable.ContainsKey("-permission"))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                       Resource.NotSpecifyWith, "-norole", "-permission");
                        return false;
                    }
                    if(OptionParamTable.ContainsKey("-role"))
                    {
                       ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                       Resource.NotSpecifyWith, "-norole", "-role");
                        return false;
                    }
                    isNoRole = true;
                }

                this.certificationType = CertificationType.LocalUser;
                if (OptionParamTable.ContainsKey("-type"))
                {
                    
                    if (OptionParamTable["-type"].Length != 1)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.FormatError, "Option Parameter", "-type");
                        return false;
                    }

                    //For case insensitive
                    switch(OptionParamTable["-type"][0].ToLower())
                    {
                        case "local":
                            this.certificationType = CertificationType.LocalUser;
                            break;

                        case "systemldap":
                            this.certificationType = CertificationType.SystemLDAP;
                            break;

                        default:
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.TypeError, "-type", OptionParamTable["-type"][0]);
                            return false;
                    }
                }


                switch (this.certificationType)
                {
                    case CertificationType.LocalUser:
                        if (CommandParams.Length != 2)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.ParameterNumberError);
                            return false;
                        }

                        if (CommandParams[1].Length > 128)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.IllegalValueError, "Password", CommandParams[1]);
                            return false;
                        }

                        this.password = CommandParams[1];
                        break;

                    case CertificationType.SystemLDAP:
                        if (CommandParams.Length != 1)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.ParameterNumberError);
                            return false;
                        }
                        this.password = null;
                        break;
                }

                if (CommandParams[0].Length > 32)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                    Resource.IllegalValueError, "UserName", CommandParams[0]);
                    return false;
                }
                this.userName = CommandParams[0];

                if (OptionParamTable.ContainsKey("-permission"))
                {
                    if (OptionParamTable["-permission"].Length != 1)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.FormatError, "Option Parameter", "-permission");
                        return false;
                    }

                    //For case insensitive
                    List<Role> roleList = new List<Role>(Context.Instance.Proxy.EnumerateInitRole("en"));
                    switch (OptionParamTable["-permission"][0].ToLower())
                    {
                        case "administrator":
                            roleType = RoleType.Administrator;
                            break;

                        case "operator":
                            roleType = RoleType.Operator;
                            break;

                        case "observer":
                            roleType = RoleType.Observer;
                            break;

                        default:
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.TypeError, "-permission", OptionParamTable["-permission"][0]);
                            return false;
                    }
                    foreach (Role r in roleList)
                    {
                        if ((r.RoleType & this.roleType) == this.roleType)
                        {
                            targetRole = r;
                            break;
                        }
                    }
                }

                if (OptionParamTable.ContainsKey("-role") && !OptionParamTable.ContainsKey("-permission"))
                {
                    if (OptionParamTable["-role"].Length != 1)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.FormatError, "Option Parameter", "-role");
                        return false;
                    }
                    string checkingRoleName = OptionParamTable["-role"][0];
                    string currentCultureName = CultureInfo.CurrentCulture.Name;

                    #region Initialize role list.

                    var roleList = new List<Role>(Context.Instance.Proxy.EnumerateRole(currentCultureName));
                    var initRoleList = new List<Role>(Context.Instance.Proxy.EnumerateRole("en"));

                    #endregion
                    #region Check current specification of role list.

                    foreach (Role role in roleList)
                    {
                        if (role.Name.ToLower() == checkingRoleName.ToLower())
                        {
                            targetRole = role;
                            break;
                        }
                    }
                    if (targetRole == null)
                    {
                        // The name of a tag in the role column is set to EN by fixation.
                        foreach (Role role in initRoleList)
                        {
                            if (role.Name.ToLower() == checkingRoleName.ToLower())
                            {
                                targetRole = role;
                                break;
                            }
                        }
                    }
                    if (targetRole == null)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.NotFound, "-role", checkingRoleName);
                        return false;
                    }

                    if (((targetRole.RoleType & RoleType.ForAll) != RoleType.ForAll) &&
                        ((targetRole.RoleType & RoleType.ForSystem) != RoleType.ForSystem))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.NotSpecify, checkingRoleName);
                        return false;
                    }

                    #endregion
                }

                if (OptionParamTable.ContainsKey("-description"))
                {
                    if (OptionParamTable["-description"].Length != 1)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.FormatError, "Option Parameter", "-description");
                        return false;
                    }

                    if (OptionParamTable["-description"][0].Length > 128)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.IllegalValueError, "-description", OptionParamTable["-description"][0]);
                        return false;
                    }

                    description = OptionParamTable["-description"][0];
                }
#if DEBUG
            Logger.CompleteMessage();
#endif
            return true;
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <returns>Run result.</returns>
        protected override string Invoke()
        {
#if DEBUG
            Logger.StartMessage();
#endif
                UserAccount userAccount = new UserAccount();
                userAccount.Name = userName;
                userAccount.Password = password;
                userAccount.Description = description;

                userAccount.CertificationType = certificationType;

                if (targetRole == null)
                {
                    List<Role> roleList = new List<Role>(Context.Instance.Proxy.EnumerateInitRole("en"));
                    foreach (Role r in roleList)
                    {
                        if ((r.RoleType & RoleType.Administrator) == RoleType.Administrator)
                        {
                            targetRole = r;
                            break;
                        }
                    }
                }

                if (isNoRole)
                {
                    Context.Instance.Proxy.CreateUserAccount(userAccount, Guid.Empty);
                }
                else
                {
                    Context.Instance.Proxy.CreateUserAccount(userAccount, targetRole.Identifier);
                }
#if DEBUG
            Logger.CompleteMessage();
#endif
            return null;
        }
    }
}
