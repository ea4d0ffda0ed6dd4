/*
 * Implements "network delete-router-rt", which removes static routes from a network's router.
 * ParseParams resolves the network, checks the router name, and builds RoutingDef as a filter from
 * the optional -dest (destination and mask) and -fwd (next hop) options. Invoke clears the whole
 * routing list when neither option was given. Otherwise SetRouterRouting removes every route that
 * matches all supplied filter fields. The setting is then sent back with the network's tag.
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
    /// Determine NetworkDeleteRouterRouting command options.
    /// </summary>
    [CommandAttribute("network delete-router-rt", Help = "COMMANDNetworkDeleteRouterRouting", Description = "TargetNetworkDeleteRouterRouting")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 7, Options = new string[] { OPTION_DESTINATION, OPTION_FORWARDING })]
    internal class NetworkDeleteRouterRouting : CommandBase
    {
        private const string NETWORKNAME = "NetworkName";
        private const string ROUTERNAME = "RouterName";
        private const string OPTION_DESTINATION = "-dest";
        private const string OPTION_FORWARDING = "-fwd";

        // Set by this program
        private NetworkSetting NetworkSetting;
        // Null when neither option is given. Otherwise it is a filter rather than a route to
        // store, and its set fields decide which routes are removed.
        private RoutingDefinition RoutingDef;

        protected override bool ParseParams(string[] args)
        {
            //<NetworkName> <RouterName> [-dest <Subnet Address> <Subnet Mask>] [-fwd <Forwarding Address>]

            NetworkSetting = NetworkUtility.GetNetworkSetting(CommandParams[0]);
            if (NetworkSetting == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, CommandParams[0]);
                return false;
            }
            if ((NetworkSetting.RouterDefinitions.Length < 1) || (!NetworkSetting.RouterDefinitions[0].Name.Equals(CommandParams[1], StringComparison.CurrentCultureIgnoreCase)))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, ROUTERNAME, CommandParams[1]);
                return false;
            }

            // -dest, when given, must carry exactly two addresses. RoutingDef is created only
            // after the destination parses, so a bad first value leaves it unset.
            if (OptionParamTable.ContainsKey(OPTION_DESTINATION))
            {
                if (OptionParamTable[OPTION_DESTINATION].Length != 2)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_DESTINATION);
                    return false;
                }
                IPAddress addr;
                if (!IPAddress.TryParse(OptionParamTable[OPTION_DESTINATION][0], out addr))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_DESTINATION, OptionParamTable[OPTION_DESTINATION][0]);
                    return false;
                }
                this.RoutingDef = new RoutingDefinition();
                this.RoutingDef.DestinationAddress = addr;
                if (!IPAddress.TryParse(OptionParamTable[OPTION_DESTINATION][1], out addr))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_DESTINATION, OptionParamTable[OPTION_DESTINATION][1]);
                    return false;
                }
                RoutingDef.Netmask = addr;
            }
            if (OptionParamTable.ContainsKey(OPTION_FORWARDING))
            {
                if (OptionParamTable[OPTION_FORWARDING].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_FORWARDING);
                    return false;
                }
                IPAddress addr;
                if (!IPAddress.TryParse(OptionParamTable[OPTION_FORWARDING][0], out addr))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_FORWARDING, OptionParamTable[OPTION_FORWARDING][0]);
                    return false;
                }
                // When both options are given, this reuses the filter built from -dest, so the two
                // conditions combine. With only -fwd, a fresh definition is created.
                RoutingDef = RoutingDef ?? new RoutingDefinition();
                this.RoutingDef.NextHopAddress = addr;
            }

            return true;
        }

        protected override string Invoke()
        {
            this.Logger.StartMessage();

            // No filter means the router keeps no routes at all; the list is set to null rather
            // than to an empty array.
            if (RoutingDef == null)
            {
                this.NetworkSetting.RouterDefinitions[0].RoutingList = null;
            }
            else
            {
                this.SetRouterRouting();
            }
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
            // A router with no routing list has nothing to remove, but Invoke still sends the
            // unchanged setting afterwards.
            if (this.NetworkSetting.RouterDefinitions[0].RoutingList == null)
            {
                return;
            }
            List<RoutingDefinition> routeList = new List<RoutingDefinition>(this.NetworkSetting.RouterDefinitions[0].RoutingList);
            routeList.RemoveAll(routing =>
                {
                    // The destination and mask are compared, together, only when a destination was
                    // parsed from -dest.
                    if (RoutingDef.DestinationAddress != null)
                    {
                        if ((!RoutingDef.DestinationAddress.Equals(routing.DestinationAddress))
                            || (!RoutingDef.Netmask.Equals(routing.Netmask)))
                        {
                            return false;
                        }
                    }
                    if ((RoutingDef.NextHopAddress != null) && (!RoutingDef.NextHopAddress.Equals(routing.NextHopAddress)))
                    {
                        return false;
                    }
                    return true;
                });
            this.NetworkSetting.RouterDefinitions[0].RoutingList = routeList.ToArray();
        }
    }
}
