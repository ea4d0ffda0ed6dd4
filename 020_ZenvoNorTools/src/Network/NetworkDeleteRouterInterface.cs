/*
 * Implements "network delete-router-if". ParseParams resolves the network and checks that its
 * router has the given name. When a third value names an interface, it also finds that interface
 * in the router's list. Invoke then either removes that one interface or, when no interface was
 * named, sets the router's InterfaceList to null. Either way, it sends the whole setting back with
 * the network's tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// Determine NetworkDeleteRouterInterface command options.
    /// </summary>
    [CommandAttribute("network delete-router-if", Help = "COMMANDNetworkDeleteRouterInterface", Description = "TargetNetworkDeleteRouterInterface")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3)]
    internal class NetworkDeleteRouterInterface : CommandBase
    {
        private const string NETWORKNAME = "NetworkName";
        private const string ROUTERNAME = "RouterName";
        private const string IFNAME = "InterfaceName";

        private NetworkSetting NetworkSetting;
        /// <summary>
        /// Stays null when no interface name is given, and Invoke reads that null as a request to
        /// clear every interface.
        /// </summary>
        private NetworkProfile IfSetting;

        protected override bool ParseParams(string[] args)
        {
            //<NetworkName> <RouterName> [<interface> | omit] 

            NetworkSetting = NetworkUtility.GetNetworkSetting(CommandParams[0]);
            if (NetworkSetting == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, CommandParams[0]);
                return false;
            }
            // Unlike in the add commands, a missing router is an error here. An empty
            // RouterDefinitions, or a name that differs under a current-culture, case-insensitive
            // comparison, is reported as router not found.
            if ((NetworkSetting.RouterDefinitions.Length < 1) || (!NetworkSetting.RouterDefinitions[0].Name.Equals(CommandParams[1], StringComparison.CurrentCultureIgnoreCase)))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, ROUTERNAME, CommandParams[1]);
                return false;
            }
            if (CommandParams.Length >= 3)
            {
                List<NetworkProfile> IfList = new List<NetworkProfile>(this.NetworkSetting.RouterDefinitions[0].InterfaceList);
                // Find returns the first interface whose name matches case-insensitively, so
                // "ETH0" selects an interface stored as "eth0".
                this.IfSetting = IfList.Find(routerIf => routerIf.Name.Equals(CommandParams[2], StringComparison.CurrentCultureIgnoreCase));
                if (IfSetting == null)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, IFNAME, CommandParams[2]);
                    return false;
                }
            }

            return true;
        }

        protected override string Invoke()
        {
            this.Logger.StartMessage();
            if (IfSetting == null)
            {
                this.NetworkSetting.RouterDefinitions[0].InterfaceList = null;
            }
            else
            {
                this.SetRouterInterface();
            }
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
            List<NetworkProfile> IfList = new List<NetworkProfile>(this.NetworkSetting.RouterDefinitions[0].InterfaceList);
            // Remove deletes the first list element equal to the instance Find returned, and the
            // shorter list is written back as a new array.
            IfList.Remove(IfSetting);
            this.NetworkSetting.RouterDefinitions[0].InterfaceList = IfList.ToArray();
        }

    }
}
