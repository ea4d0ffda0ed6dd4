/*
 * Implements "network add-router-if", which appends one interface to a network's router.
 * ParseParams checks five positional values: network, router, interface name, IP address and
 * subnet mask. It also requires a -point option, accepts an optional -mac option, stores the
 * values in IfSetting and keeps the fetched NetworkSetting. Invoke calls SetRouterInterface to add
 * IfSetting to the first router definition, creating that router when the network has none. It
 * then sends the whole setting back with the network's tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// Determine NetworkAddRouterInterface command options.
    /// </summary>
    [CommandAttribute("network add-router-if", Help = "COMMANDNetworkAddRouterInterface", Description = "TargetNetworkAddRouterInterface")]
    [CommandConstants(MinParamNumber = 7, MaxParamNumber = 9, Options = new string[] { OPTION_ACCESSPOINT, OPTION_MAC })]
    internal class NetworkAddRouterInterface : CommandBase
    {
        private const string NETWORKNAME = "NetworkName";
        private const string ROUTERNAME = "RouterName";
        private const string IFNAME = "InterfaceName";
        private const string IPADDRESS = "IPAddress";
        private const string SUBNETMASK = "SubnetMask";
        private const string OPTION_ACCESSPOINT = "-point";
        private const string OPTION_MAC = "-mac";

        private string RouterName = string.Empty;

        // Set by this program
        private NetworkSetting NetworkSetting;
        // Describes the new interface; it is filled field by field in ParseParams and appended
        // as-is to the router's InterfaceList.
        private NetworkProfile IfSetting = new NetworkProfile();

        protected override bool ParseParams(string[] args)
        {
            // <NetworkName> <RouterName> <InterfaceName> <IPAddress> <SubnetMask>  -point <Connected Device> [-mac <MacAddress>]

            // Check number of parameter
            if (CommandParams.Length != 5)
            {
                // Exactly five positional values, matching the usage line above, must be present;
                // four or six both fail here.
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            NetworkSetting = NetworkUtility.GetNetworkSetting(CommandParams[0]);
            if (NetworkSetting == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, CommandParams[0]);
                return false;
            }
            // When a router already exists, the given name must match it under a current-culture,
            // case-insensitive comparison, so "R1" matches "r1". When no router exists, any name
            // is accepted, and SetRouterInterface later creates a router with it.
            if ((NetworkSetting.RouterDefinitions.Length > 0) && (!NetworkSetting.RouterDefinitions[0].Name.Equals(CommandParams[1], StringComparison.CurrentCultureIgnoreCase)))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, ROUTERNAME, CommandParams[1]);
                return false;
            }
            RouterName = CommandParams[1];
            this.IfSetting.Name = CommandParams[2];

            IPAddress addr;
            if (!IPAddress.TryParse(CommandParams[3], out addr))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, IPADDRESS, CommandParams[3]);
                return false;
            }
            IfSetting.IpAddress = addr;
            if (!IPAddress.TryParse(CommandParams[4], out addr))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, SUBNETMASK, CommandParams[4]);
                return false;
            }
            IfSetting.Netmask = addr;


            // -point is mandatory even though it is written as an option. A missing key and a key
            // with no value are reported with different messages.
            if (!OptionParamTable.ContainsKey(OPTION_ACCESSPOINT))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, OPTION_ACCESSPOINT);
                return false;
            }
            if (OptionParamTable[OPTION_ACCESSPOINT].Length < 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_ACCESSPOINT);
                return false;
            }
            // Only the first value after -point is used. The same holds for -mac below, whose
            // string is stored without any format check.
            IfSetting.ConnectedDevice = OptionParamTable[OPTION_ACCESSPOINT][0];
            if (OptionParamTable.ContainsKey(OPTION_MAC))
            {
                if (OptionParamTable[OPTION_MAC].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_MAC);
                    return false;
                }
                IfSetting.Address = OptionParamTable[OPTION_MAC][0];
            }
            return true;
        }

        protected override string Invoke()
        {
            this.Logger.StartMessage();
            this.SetRouterInterface();
            string tag = Context.Instance.Proxy.GetTagByNetworkId(this.NetworkSetting.Network.Identifier);
            Context.Instance.Proxy.UpdateNetworkSetting(this.NetworkSetting, tag);
            this.Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// Set router interface list
        /// </summary>
        private void SetRouterInterface()
        {
            RouterDefinition router;
            // With no router yet, a new one named from the command line is created with an empty
            // interface list, and the network is switched to ProgrammableFlow. When a router
            // already exists, the virtualization type is left unchanged.
            if (this.NetworkSetting.RouterDefinitions.Length < 1)
            {
                this.NetworkSetting.Network.NetworkVirtualizationType = NetworkVirtualizationType.ProgrammableFlow;
                router = new RouterDefinition();
                router.Name = RouterName;
                router.InterfaceList = new NetworkProfile[0];
                this.NetworkSetting.RouterDefinitions = new RouterDefinition[] { router };
            }
            // The array is copied into a list, the new interface is appended at the end, and a new
            // array is assigned back. No duplicate-name check is made, so adding "eth0" twice
            // produces two entries.
            List<NetworkProfile> IfList = new List<NetworkProfile>(this.NetworkSetting.RouterDefinitions[0].InterfaceList);
            IfList.Add(this.IfSetting);
            this.NetworkSetting.RouterDefinitions[0].InterfaceList = IfList.ToArray();
        }
    }
}
