/*
 * Attaches a firewall device, the address translation flag and optionally a firewall profile to a
 * network's firewall setting. ParseParams reads the network name, an optional profile name and the
 * -firewall, -nat and -order options into fields. Invoke resolves each name to its model object
 * and throws on any unknown one. It settles which firewall to use through DuplicateFirewallCheck
 * and rejects turning NAT on for an existing setting. It then edits the first FirewallSetting in
 * memory and sends the whole NetworkSetting back through UpdateNetworkSetting. Only element 0 of
 * FirewallSettings is read or written here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    [CommandConstants(MinParamNumber= 1, MaxParamNumber = 7, Options = new string[] { "-firewall", "-nat", "-order" })]
    [Command("network add-firewallsetting", Help = "COMMANDNetworkAddFirewallSetting", Description = "TargetNetworkAddFirewallSetting")]
    class NetworkAddFirewallSetting : CommandBase
    {
        private string firewallProfileName = string.Empty;
        private string firewallName = string.Empty;

        private const string NETWORKNAME = "NetworkName";
        private const string PROFILENAME = "ProfileName";

        private const string OPTION_FIREWALL = "-firewall";
        private const string OPTION_NAT = "-nat";
        private const string OPTION_ORDER = "-order";

        private string networkName;
        private bool isNat;
        // Zero means -order was not given; ParseParams only stores values of 1 or more.
        private int orderNumber;

        protected override bool ParseParams(string[] args)
        {
            // Positional values are the network name, which is required, and the profile name,
            // which is optional.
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

            if (OptionParamTable.ContainsKey(OPTION_FIREWALL))
            {
                if (OptionParamTable[OPTION_FIREWALL].Length < 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_FIREWALL);
                    return false;
                }

                this.firewallName = OptionParamTable[OPTION_FIREWALL][0];
            }

            if (OptionParamTable.ContainsKey(OPTION_NAT))
            {
                this.isNat = true;
            }

            if (OptionParamTable.ContainsKey(OPTION_ORDER))
            {
                if (OptionParamTable[OPTION_ORDER].Length < 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_ORDER);
                    return false;
                }

                int intValue = 0;
                // Non-numeric, zero and negative values are rejected here; an order larger than
                // the current profile count is not an error and is later handled by appending.
                if (!int.TryParse(OptionParamTable[OPTION_ORDER][0], out intValue) || intValue <= 0)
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

            // check profile.
            FirewallProfile profile = null;
            // The profile is optional; without one only the firewall device and the NAT flag can
            // change.
            if (!string.IsNullOrEmpty(this.firewallProfileName))
            {
                profile = NetworkUtility.GetFirewallProfile(this.firewallProfileName);
                if (profile == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, PROFILENAME, this.firewallProfileName));
                }
            }

            // check firewall.
            NetworkDevice firewall = null;
            if (!string.IsNullOrEmpty(this.firewallName))
            {
                firewall = NetworkUtility.GetNetworkDevice(this.firewallName, NetworkDeviceType.Firewall);
                if (firewall == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, OPTION_FIREWALL, this.firewallName));
                }
            }

            // Runs before anything is modified and may set firewall to the only firewall device
            // when none is registered and -firewall was omitted.
            DuplicateFirewallCheck(networkSetting, ref firewall);

            Logger.DebugLogging(string.Format("Target firewall = {0}", firewall == null ? "registered firewall" : firewall.Name));
            
            // check nat
            if (isNat && networkSetting.FirewallSettings.Length > 0 && networkSetting.FirewallSettings[0].AddressTranslationFlag == false)
            {
                // Reached with -nat when a setting already exists with address translation off, so
                // the flag is only ever turned on for a newly created setting or left on.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotModified, Resource.NetworkAddressTranslation));
            }

            // setting.
            SetFirewallSetting(networkSetting, firewall, profile);

            // The network's tag is looked up after the in-memory edit and passed along with the
            // update.
            string tag = Context.Instance.Proxy.GetTagByNetworkId(networkSetting.Network.Identifier);

            DebugLogging(networkSetting, tag);

            Context.Instance.Proxy.UpdateNetworkSetting(networkSetting, tag);
            
            Logger.CompleteMessage();
            return null;
        }

        // Decides the target firewall. If the setting already names a firewall and -firewall names
        // the same one, it throws AlreadyRegistered2. A different -firewall name leaves firewall
        // as that option's device, so it replaces the registered one. No -firewall leaves firewall
        // null, so the registered one is kept. If no firewall is registered, a given -firewall is
        // used as is, and an omitted one is filled in only when exactly one firewall device
        // exists.
        private void DuplicateFirewallCheck(NetworkSetting networkSetting, ref NetworkDevice firewall)
        {
            // already registerd firewall
            if (networkSetting.FirewallSettings.Length > 0 && !string.IsNullOrEmpty(networkSetting.FirewallSettings[0].FirewallName))
            {
                // specified option
                if (!string.IsNullOrEmpty(this.firewallName))
                {
                    // check already registerd and option name
                    if (NetworkUtility.CompareString(networkSetting.FirewallSettings[0].FirewallName, this.firewallName))
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.AlreadyRegistered2,
                            networkSetting.FirewallSettings[0].FirewallName, OPTION_FIREWALL, this.firewallName));
                    }
                }
            }
            // no registerd firewall
            else
            {
                // empty option or try get solitary firwall
                if (string.IsNullOrEmpty(this.firewallName))
                {
                    if (TryGetSolitaryFirewallName(out firewall) == false)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotOmissibleFirewall, OPTION_FIREWALL));
                    }
                }
            }
        }

        // Filters the enumerated network devices by Firewall type and succeeds only on exactly
        // one. Zero, or two or more, leave the out value null and return false, which makes the
        // caller demand -firewall.
        private bool TryGetSolitaryFirewallName(out NetworkDevice firewall)
        {
            firewall = null;
            List<NetworkDevice> deiveceList = Context.Instance.Proxy.EnumerateNetworkDevice().FindAll(device => device.Type == NetworkDeviceType.Firewall);

            Logger.DebugLogging(string.Format("Firewall Count = {0}", deiveceList.Count));

            if (deiveceList.Count == 1)
            {
                firewall = deiveceList[0];
                return true;
            }

            return false;
        }

        private void SetFirewallSetting(NetworkSetting networkSetting, NetworkDevice firewall, FirewallProfile profile)
        {
            // create new FirewallSetting.
            if (networkSetting.FirewallSettings.Length <= 0)
            {
                // First setting for this network: it is created with the network's identifier and
                // an empty profile array so SetFirewallProfile can build on it.
                networkSetting.FirewallSettings = new FirewallSetting[] {new FirewallSetting()};
                networkSetting.FirewallSettings[0].NetworkId = networkSetting.Network.Identifier;
                networkSetting.FirewallSettings[0].FirewallProfiles = new FirewallProfile[0];
            }

            // set firewall information.
            if (firewall != null)
            {
                // A null firewall leaves any registered device id and name unchanged.
                networkSetting.FirewallSettings[0].FirewallDeviceId = firewall.Identifier;
                networkSetting.FirewallSettings[0].FirewallName = firewall.Name;
            }

            // set nat falg
            if (isNat)
            {
                // The flag is only set here, never cleared, so omitting -nat keeps the current
                // value.
                networkSetting.FirewallSettings[0].AddressTranslationFlag = true;
            }

            SetFirewallProfile(networkSetting, profile);
        }

        private void SetFirewallProfile(NetworkSetting networkSetting, FirewallProfile profile)
        {
            if (profile == null)
            {
                return;
            }

            // A null profile array is treated as empty.
            List<FirewallProfile> fps = new List<FirewallProfile>();
            if (networkSetting.FirewallSettings[0].FirewallProfiles != null)
            {
                fps = new List<FirewallProfile>(networkSetting.FirewallSettings[0].FirewallProfiles);
            }

            // The order is 1-based: with [A, B, C] and -order 2 the result is [A, P, B, C], and
            // -order 3 gives [A, B, P, C]. An order past the count, such as 4 or 5, an empty list,
            // or no -order at all appends, giving [A, B, C, P].
            if (fps.Count > 0 && this.orderNumber > 0 && this.orderNumber <= fps.Count)
            {
                fps.Insert(this.orderNumber - 1, profile);
            }
            else
            {
                fps.Add(profile);
            }
            networkSetting.FirewallSettings[0].FirewallProfiles = fps.ToArray();
        }

        // for debug
        private void DebugLogging(NetworkSetting networkSetting, string tag)
        {
            Logger.DebugLogging(string.Format("network name = {0}", networkSetting.Network.Name));
            Logger.DebugLogging(string.Format(" tag = {0}", tag));
            Logger.DebugLogging(string.Format(" firewall name = {0}", networkSetting.FirewallSettings[0].FirewallName));
            Logger.DebugLogging(string.Format(" nat flag = {0}", networkSetting.FirewallSettings[0].AddressTranslationFlag));
            Logger.DebugLogging(string.Format(" profile count = {0}", networkSetting.FirewallSettings[0].FirewallProfiles == null ? 0 : networkSetting.FirewallSettings[0].FirewallProfiles.Length));
            foreach (FirewallProfile profile in networkSetting.FirewallSettings[0].FirewallProfiles ?? new FirewallProfile[0])
            {
            // Profiles whose Number is not positive are logged as new.
            Logger.DebugLogging(string.Format(" order = {0}", profile.Number > 0 ? profile.Number.ToString() : "new"));
                Logger.DebugLogging(string.Format(" profile name = {0}", profile.Name));
            }
        }
    }
}
