/*
 * Removes firewall profiles from a network's firewall setting, or removes the setting itself.
 * ParseParams takes the network name, an optional profile name and an optional -order position.
 * Invoke loads the network's setting and requires at least one FirewallSetting.
 * SetDeletedFirewallProfileList edits it in memory, and the result is sent back with the network's
 * tag through UpdateNetworkSetting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.Network
{
    [Command("network delete-firewallsetting", Help = "COMMANDNetworkDeleteFirewallSetting", Description = "TargetNetworkDeleteFirewallSetting")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 3, Options = new string[] { "-order" })]
    class NetworkDeleteFirewallSetting : CommandBase
    {
        private string firewallProfileName = string.Empty;

        private const string NETWORKNAME = "NetworkName";
        private const string PROFILENAME = "ProfileName";

        private const string OPTION_ORDER = "-order";

        private string networkName;
        // 1-based position from -order; zero means the option was not given.
        private int orderNumber;

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length > 2)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            if (CommandParams.Length < 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, NETWORKNAME);
                return false;
            }

            this.networkName = CommandParams[0];

            if (CommandParams.Length == 2)
            {
                this.firewallProfileName = CommandParams[1];
            }

            if (OptionParamTable.ContainsKey(OPTION_ORDER))
            {
                if (OptionParamTable[OPTION_ORDER].Length < 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_ORDER);
                    return false;
                }

                int intValue = 0;
                // Relies on the profile name being read above: -order is refused when a profile
                // name was also given, so the two ways of picking a profile are exclusive. The
                // value must also parse as an integer of at least 1.
                if (!string.IsNullOrEmpty(this.firewallProfileName) || !int.TryParse(OptionParamTable[OPTION_ORDER][0], out intValue) || intValue < 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_ORDER, OptionParamTable[OPTION_ORDER][0]);
                    return false;
                }

                this.orderNumber = intValue;
            }

            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // check network.
            NetworkSetting networkSetting = NetworkUtility.GetNetworkSetting(this.networkName);
            if (networkSetting == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, NETWORKNAME, this.networkName));
            }

            if (networkSetting.FirewallSettings.Length <= 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, PROFILENAME, this.networkName));
            }

            SetDeletedFirewallProfileList(networkSetting);

            Context.Instance.Proxy.UpdateNetworkSetting(networkSetting, Context.Instance.Proxy.GetTagByNetworkId(networkSetting.Network.Identifier));

            Logger.CompleteMessage();
            return null;
        }

        // Three outcomes. With no name and no -order, the whole FirewallSettings array is replaced
        // by an empty one, which drops the firewall device and NAT flag along with every profile.
        // With no name and -order n, the nth profile is removed. With a name, the first profile
        // that NetworkUtility.CompareString matches is removed.
        private void SetDeletedFirewallProfileList(NetworkSetting networkSetting)
        {
            List<FirewallProfile> profileList = new List<FirewallProfile>(networkSetting.FirewallSettings[0].FirewallProfiles ?? new FirewallProfile[0]);

            if (string.IsNullOrEmpty(this.firewallProfileName))
            {
                // remove all.
                if (orderNumber == 0)
                {
                    networkSetting.FirewallSettings = new List<FirewallSetting>().ToArray();
                    return;
                }

                // remove order number.
                if (profileList.Count < this.orderNumber)
                {
                    // With 3 profiles, -order 3 removes index 2, while -order 4 lands here and
                    // throws before anything changes.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, OPTION_ORDER, this.orderNumber));
                }

                profileList.RemoveAt(this.orderNumber - 1);
            }
            else
            {
                // List.Find returns only the first match, so at most one profile with that name is
                // removed per call.
                FirewallProfile fp = profileList.Find(profile => NetworkUtility.CompareString(profile.Name, this.firewallProfileName));
                if (fp == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, PROFILENAME, this.firewallProfileName));
                }

                // remove profile.
                profileList.Remove(fp);
            }

            // remove.
            networkSetting.FirewallSettings[0].FirewallProfiles = profileList.ToArray();
        }
    }
}
