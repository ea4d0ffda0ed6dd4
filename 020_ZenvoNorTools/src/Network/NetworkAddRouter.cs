/*
 * Implements "network add-router", which attaches one router definition to an existing network.
 * ParseParams looks up the network by name and keeps the fetched NetworkSetting. It fills
 * RouterDef with the router name, the network's identifier as ParentId and an optional default
 * gateway. Invoke installs RouterDef into that setting, marks the network as ProgrammableFlow, and
 * writes the whole setting back with UpdateNetworkSetting, using the tag read for the network.
 */
using System;
using System.Globalization;
using System.Net;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// Determine NetworkAddRouter command options.
    /// </summary>
    [CommandAttribute("network add-router", Help = "COMMANDNetworkAddRouter", Description = "TargetNetworkAddRouter")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3)]
    internal class NetworkAddRouter : CommandBase
    {
        private const string NETWORKNAME = "NetworkName";
        private const string ROUTERNAME = "RouterName";
        private const string GATEWAY = "Gateway";

        /// <summary>
        /// Built up during parsing and placed into NetworkSetting.RouterDefinitions by
        /// SetRouterDefinition.
        /// </summary>
        private RouterDefinition RouterDef = new RouterDefinition();
        private NetworkSetting NetworkSetting;

        protected override bool ParseParams(string[] args)
        {
            //<NetworkName> <RouterName> [<Gateway IPAddress>]
            if (CommandParams.Length < 1)
            {
                // Name is omitted.
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, NETWORKNAME);
                return false;
            }

            // The network is looked up during parsing, so an unknown name fails as a parameter
            // error before Invoke runs. The returned setting is the same object that is later
            // modified and sent back.
            NetworkSetting = NetworkUtility.GetNetworkSetting(CommandParams[0]);
            if (NetworkSetting == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, CommandParams[0]);
                return false;
            }

            if (CommandParams.Length < 2)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, ROUTERNAME);
                return false;
            }
            this.RouterDef.Name = CommandParams[1];
            this.RouterDef.ParentId = NetworkSetting.Network.Identifier;

            if (CommandParams.Length >= 3)
            {
                IPAddress ipAddress;
                if (!IPAddress.TryParse(CommandParams[2], out ipAddress))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, GATEWAY, CommandParams[2]);
                    return false;
                }
                this.RouterDef.DefaultGateway = ipAddress;
            }
            RouterDef.Name = CommandParams[1];
            RouterDef.ParentId = NetworkSetting.Network.Identifier;

            return true;
        }

        protected override string Invoke()
        {
            this.Logger.StartMessage();
            // Runs before the virtualization type changes and before the update is sent, so a
            // network that already has a router throws and nothing is written.
            this.SetRouterDefinition();
            NetworkSetting.Network.NetworkVirtualizationType = NetworkVirtualizationType.ProgrammableFlow;
            // The tag read for this network is passed to UpdateNetworkSetting together with the
            // modified setting.
            string tag = Context.Instance.Proxy.GetTagByNetworkId(NetworkSetting.Network.Identifier);
            Context.Instance.Proxy.UpdateNetworkSetting(NetworkSetting, tag);
            this.Logger.CompleteMessage();
            return null;
        }

        private void SetRouterDefinition()
        {
            // This command allows at most one router per network. Any existing definition causes
            // an InvalidOperationException that names both the existing router and the requested
            // one.
            if (NetworkSetting.RouterDefinitions.Length > 0)
            {
                throw new InvalidOperationException(string.Format(Resource.AlreadyRegistered2, this.NetworkSetting.RouterDefinitions[0].Name, ROUTERNAME, RouterDef.Name));
            }

            this.NetworkSetting.RouterDefinitions = new RouterDefinition[] { this.RouterDef };
        }

    }
}
