/*
 * Prints firewall profiles for the firewallprofile show command. ParseParams takes an optional
 * profile name and the -vertical flag. Invoke then does one of two things: it prints every profile
 * the proxy enumerates as summary rows, or it looks up the one named profile and prints it
 * followed by its packet filtering rules. Both printers share isVerticalFormat. That flag decides
 * whether a column header is printed and whether rows go out as CSV or in vertical form.
 */
using System;
using System.Collections.Generic;

using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.Network
{
    [Command("firewallprofile show", Help = "COMMANDFirewallProfileShow", Description = "TargetFirewallProfileShow")]
    [CommandConstants(MaxParamNumber = 2, Options = new string[] { "-vertical" })]
    class FirewallProfileShow : CommandBase
    {
        private const string PROFILENAME = "ProfileName";

        private const string OPTION_VERTICAL = "-vertical";

        // Empty means no name was given, which makes Invoke list all profiles instead of one.
        private string firewallProfileName = string.Empty;
        private bool isVerticalFormat;

        protected override bool ParseParams(string[] args)
        {
            // At most one positional value, the profile name, is accepted; more than one fails the
            // parse with the parameter count error.
            if (CommandParams.Length > 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            if (CommandParams.Length == 1)
            {
                this.firewallProfileName = CommandParams[0];
            }

            if (OptionParamTable.ContainsKey(OPTION_VERTICAL))
            {
                isVerticalFormat = true;
            }

            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // get all
            if (string.IsNullOrEmpty(this.firewallProfileName))
            {
                ShowFirewallProfileInfo(Context.Instance.Proxy.EnumerateFirewallProfile(), false);
            }
            // get profile
            else
            {
                // An unknown name becomes an ArgumentException instead of an empty listing.
                FirewallProfile profile = NetworkUtility.GetFirewallProfile(this.firewallProfileName);
                if (profile == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, PROFILENAME, this.firewallProfileName));
                }

                // The packet filtering rules are only printed on this single-profile path.
                ShowFirewallProfileInfo(new FirewallProfile[] { profile }, true );
            }

            Logger.CompleteMessage();
            return null;
        }

        private void ShowFirewallProfileInfo(FirewallProfile[] profileList, bool outputDetail)
        {
            List<string> header = ShowUtility.GetFormatHeader(null, ElementType.FirewallProfile, null);
            if (!this.isVerticalFormat)
            {
                ShowUtility.ShowFormatHeader(header);
            }

            // Labels are numbered only when the array has more than one element: one profile gives
            // "FirewallProfile", three give "FirewallProfile-1" to "FirewallProfile-3". The
            // counter advances only for non-null entries, so null slots are skipped without gaps
            // in the numbering.
            int cnt = 0;
            string entryHeadder = "FirewallProfile";
            foreach (FirewallProfile fp in profileList)
            {
                if (fp != null)
                {
                    Dictionary<string, string> element = ShowUtility.GetFirewallProfileInfo(fp);

                    ShowUtility.ShowData(this.isVerticalFormat ? "" : "CSV", element, header, profileList.Length == 1 ? entryHeadder : string.Format("{0}-{1}", entryHeadder, ++cnt));

                    if (outputDetail)
                    {
                        ShowPacketFilteringProfileInfo(fp.PacketFilteringProfiles);
                    }
                }
            }
        }

        private void ShowPacketFilteringProfileInfo(PacketFilteringProfile[] ruleList)
        {
            List<string> header = ShowUtility.GetFormatHeader(null, ElementType.PacketFilteringProfile, null);
            if (!this.isVerticalFormat)
            {
                ShowUtility.ShowFormatHeader(header);
            }

            // The header above is already printed when this returns, so a profile without rules
            // still shows an empty rule table in CSV mode.
            if (ruleList == null || ruleList.Length <= 0)
            {
                return;
            }

            int cnt = 0;
            string entryHeadder = "PacketFilteringRule";

            // Rule labels are always numbered, even for a single rule, e.g. PacketFilteringRule-1.
            foreach (PacketFilteringProfile rule in ruleList)
            {
                Dictionary<string, string> element = ShowUtility.GetPacketFilteringProfileInfo(rule);

                ShowUtility.ShowData(this.isVerticalFormat ? "" : "CSV", element, header, string.Format("{0}-{1}", entryHeadder, ++cnt));
            }
        }
    }
}
