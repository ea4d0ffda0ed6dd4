/*
 * Implements "firewallprofile delete". ParseParams stores the single profile name. Invoke resolves
 * that name to a FirewallProfile through NetworkUtility.GetFirewallProfile, throws
 * ArgumentException when none is found, and otherwise deletes the profile by its identifier
 * through the proxy.
 */
using System;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// Determine FirewallProfileDelete command options.
    /// </summary>
    [CommandAttribute("firewallprofile delete",
        Help = "COMMANDFirewallProfileDelete",
        Description = "TargetFirewallProfileDelete")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1)]
    internal class FirewallProfileDelete : CommandBase
    {
        private const string PROFILENAME = "ProfileName";

        private string FirewallProfileName = string.Empty;

        protected override bool ParseParams(string[] args)
        {
            // Nothing is validated here; the one-parameter count is declared in CommandConstants,
            // and the name's existence is checked later in Invoke.
            FirewallProfileName = CommandParams[0];
            return true;
        }

        protected override string  Invoke()
        {
            // ex.  $ ssc firewallprofile delete IdProfile
            this.Logger.StartMessage();

            FirewallProfile profile = NetworkUtility.GetFirewallProfile(FirewallProfileName);
            if (profile == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    Resource.NotDefined, PROFILENAME, FirewallProfileName));
            }

            // DeleteFirewallProfile takes an array of identifiers, so the single Guid is wrapped
            // in a one-element array.
            Guid[] profileIds = { profile.Identifier };
            Context.Instance.Proxy.DeleteFirewallProfile(profileIds);
            this.Logger.CompleteMessage();
            return null;
        }
    }
}
