/*
 * Implements the "firewallprofile create" command. ParseParams validates one profile name and an
 * optional -description value and keeps them in fields. Invoke then rejects a name that is already
 * in use and sends a new FirewallProfile built from those fields to Context.Instance.Proxy.
 * ParseParams must succeed before Invoke runs, because Invoke reads only the fields it filled.
 * Invoke returns null and reports progress through the Logger start and complete messages.
 */
using System;
using ZenvoNor.Model;
using System.Globalization;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// Determine FirewallProfileCreate command options.
    /// </summary>
    [CommandAttribute("firewallprofile create",
        Help = "COMMANDFirewallProfileCreate",
        Description = "TargetFirewallProfileCreate")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 3, Options = new string[] { OPTION_DESCRIPTION })]
    internal class FirewallProfileCreate : CommandBase
    {
        // Label placed into error messages for the positional name argument; it is not a value
        // sent to the server.
        private const string PROFILENAME = "ProfileName";
        private const string OPTION_DESCRIPTION = "-description";

        private string FirewallProfileName = string.Empty;
        private string Description = string.Empty;

        protected override bool ParseParams(string[] args)
        {
            //<ProfileName> [-description <description>]
            //set the parameter of arguments. 
            if (CommandParams.Length >= 2)
            {
                // Any second positional value fails here, so the description can only arrive
                // through the -description option.
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // An empty positional list means the name was left out, which gets its own message,
            // separate from the too-many case above.
            if (CommandParams.Length < 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, PROFILENAME);
                return false;
            }
            FirewallProfileName = CommandParams[0];

            if (OptionParamTable.ContainsKey(OPTION_DESCRIPTION))
            {
                // The option key exists but carries no value, so there is nothing to store.
                if (OptionParamTable[OPTION_DESCRIPTION].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_DESCRIPTION);
                    return false;
                }

                // Descriptions longer than 255 characters are rejected: 255 characters pass and
                // 256 fail. Only the first value after the option is checked and stored.
                if (OptionParamTable[OPTION_DESCRIPTION][0].Length > 255)
                {
                    // [-description <description>]
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                       Resource.IllegalValueError, OPTION_DESCRIPTION, OptionParamTable[OPTION_DESCRIPTION][0]);
                    return false;
                }
                Description = OptionParamTable[OPTION_DESCRIPTION][0];
            }
            return true;
        }
        protected override string  Invoke()
        {
            // The profile name must be unique.
            this.Logger.StartMessage();
            // The duplicate check runs before the profile is built, so an existing name throws
            // ArgumentException and nothing is sent to the proxy.
            this.CheckDuplicateFirewallProfile(this.FirewallProfileName);
            FirewallProfile profile = new FirewallProfile();
            profile.Name = this.FirewallProfileName;
            profile.Description = Description;

            Context.Instance.Proxy.CreateFirewallProfile(profile);
            this.Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// Check FirewallProfile name duplicated.
        /// </summary>
        /// <param name="profileName">profileName</param>
        private void CheckDuplicateFirewallProfile(string profileName)
        {
            // Lists every existing profile and compares names with string ==, an ordinal,
            // case-sensitive match, so "Web" and "web" count as different profiles.
            foreach (FirewallProfile temp in Context.Instance.Proxy.EnumerateFirewallProfile())
            {
                if (temp.Name == profileName)
                {
                    // Already defined
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        Resource.AlreadyDefined, PROFILENAME, profileName));
                }
            }
        }
    }
}
