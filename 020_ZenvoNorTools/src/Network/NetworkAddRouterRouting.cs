/*
 * Implements "network add-router-rt", which appends one static route to a network's router.
 * ParseParams takes the network and router names as positional values. It also requires a -dest
 * option with exactly two addresses (destination and mask) and a -fwd option with the next-hop
 * address, storing all three in RoutingDef. Invoke runs SetRouterRouting, which adds RoutingDef to
 * the first router definition and creates that router when the network has none. It then sends the
 * full NetworkSetting back with the network's tag.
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
    /// Determine NetworkAddRouterRouting command options.
    /// </summary>
    [CommandAttribute("network add-router-rt", Help = "COMMANDNetworkAddRouterRouting", Description = "TargetNetworkAddRouterRouting")]
    [CommandConstants(MinParamNumber = 7, MaxParamNumber = 7, Options = new string[] { OPTION_DESTINATION, OPTION_FORWARDING })]
    internal class NetworkAddRouterRouting : CommandBase
    {
        private const string NETWORKNAME = "NetworkName";
        private const string ROUTERNAME = "RouterName";
        private const string OPTION_DESTINATION = "-dest";
        private const string OPTION_FORWARDING = "-fwd";

        private string RouterName = string.Empty;

        // Set by this program
        private NetworkSetting NetworkSetting;
        // Holds the route being added: DestinationAddress and Netmask come from -dest, and
        // NextHopAddress comes from -fwd.
        private RoutingDefinition RoutingDef = new RoutingDefinition();

        protected override bool ParseParams(string[] args)
        {
            //<NetworkName> <RouterName> -dest <Subnet Address> <Subnet Mask> -fwd <Forwarding Address>

            if (this.CommandParams.Length != 2)
            {
                // Only the two names may be positional; the addresses must come through -dest and
                // -fwd.
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            NetworkSetting = NetworkUtility.GetNetworkSetting(CommandParams[0]);
            if (NetworkSetting == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, CommandParams[0]);
                return false;
            }
            // An existing router must match the given name case-insensitively under the current
            // culture. With no router, the name is kept and used to create one in
            // SetRouterRouting.
            if ((NetworkSetting.RouterDefinitions.Length > 0) && (!NetworkSetting.RouterDefinitions[0].Name.Equals(CommandParams[1], StringComparison.CurrentCultureIgnoreCase)))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, ROUTERNAME, CommandParams[1]);
                return false;
            }
            RouterName = CommandParams[1];

            if (!OptionParamTable.ContainsKey(OPTION_DESTINATION))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, OPTION_DESTINATION);
                return false;
            }
            if (OptionParamTable[OPTION_DESTINATION].Length != 2)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_DESTINATION);
                return false;
            }
            IPAddress addr;
            // Each -dest value is parsed separately, so the error message names the exact bad
            // value: first the destination, then the mask.
            if (!IPAddress.TryParse(OptionParamTable[OPTION_DESTINATION][0], out addr))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_DESTINATION, OptionParamTable[OPTION_DESTINATION][0]);
                return false;
            }
            RoutingDef.DestinationAddress = addr;
            if (!IPAddress.TryParse(OptionParamTable[OPTION_DESTINATION][1], out addr))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_DESTINATION, OptionParamTable[OPTION_DESTINATION][1]);
                return false;
            }
            RoutingDef.Netmask = addr;

            // -fwd is required, and a missing option and an option without a value get different
            // messages. Only its first value is parsed as the next hop.
            if (!OptionParamTable.ContainsKey(OPTION_FORWARDING))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, OPTION_FORWARDING);
                return false;
            }
            if (OptionParamTable[OPTION_FORWARDING].Length < 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_FORWARDING);
                return false;
            }
            if (!IPAddress.TryParse(OptionParamTable[OPTION_FORWARDING][0], out addr))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_FORWARDING, OptionParamTable[OPTION_FORWARDING][0]);
                return false;
            }
            this.RoutingDef.NextHopAddress = addr;
            return true;
        }

        protected override string Invoke()
        {
            this.Logger.StartMessage();
            this.SetRouterRouting();
            string tag = Context.Instance.Proxy.GetTagByNetworkId(this.NetworkSetting.Network.Identifier);
            Context.Instance.Proxy.UpdateNetworkSetting(this.NetworkSetting, tag);
            this.Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// Set router routing list
        /// </summary>
        private void SetRouterRouting()
        {
            RouterDefinition router;
            if (this.NetworkSetting.RouterDefinitions.Length < 1)
            {
                // A new router gets the command-line name and an empty routing list, and the
                // network is switched to the ProgrammableFlow type.
                this.NetworkSetting.Network.NetworkVirtualizationType = NetworkVirtualizationType.ProgrammableFlow;
                router = new RouterDefinition();
                router.Name = RouterName;
                router.RoutingList = new RoutingDefinition[0];
                this.NetworkSetting.RouterDefinitions = new RouterDefinition[] { router };
            }
            // An existing router may have a null RoutingList, so ?? substitutes an empty array
            // before copying. The new route is appended without checking for an identical existing
            // one.
            List<RoutingDefinition> routeList = new List<RoutingDefinition>(this.NetworkSetting.RouterDefinitions[0].RoutingList ?? new RoutingDefinition[0]);
            routeList.Add(this.RoutingDef);
            this.NetworkSetting.RouterDefinitions[0].RoutingList = routeList.ToArray();
        }

    }
}
