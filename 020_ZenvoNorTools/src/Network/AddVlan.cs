/*
 * Connects one network setting to a server group's NIC. The setting is built either from a switch
 * VLAN named on the command line or from an existing network chosen with the network option.
 * ParseParams checks the positional group, NIC, switch and VLAN values and the tag and network
 * options, and stores them in fields. Invoke resolves the node and server group from the path and
 * asks GetNetworkSetting for a setting. GetNetworkSetting picks GenerateVLAN when a switch was
 * given and GenerateNetwork otherwise, then stamps the NIC number and tag flag onto the result,
 * which Invoke sends to the connect call in a one-element array.
 */
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// add vlan coomand.
    /// </summary>
    [Command("group set-network", Help = "COMMANDAddVlan", Description = "TargetAddVlan")]
    [Command("gsn", Alias = "group set-network")]
    [Command("add vlan", Alias = "group set-network")]
    [Command("addvlan", Alias = "group set-network")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 6, Options = new string[] { OPT_TAG, OPT_NETWORK })]

    internal class AddVlan : CommandBase
    {
        /// <summary>
        /// GroupName or Group path
        /// </summary>
        string groupPath;
        /// <summary>
        /// NIC Number
        /// </summary>
        int nicNumber;
        /// <summary>
        /// Switch Name
        /// </summary>
        string switchName;
        /// <summary>
        /// VLAN Name
        /// </summary>
        string vlanName;
        /// <summary>
        /// Tag flag
        /// </summary>
        bool isTag;
        /// <summary>
        /// network name
        /// </summary>
        string networkName;

        /// <summary>
        /// Parse command parameter.
        /// </summary>
        /// <param name="args">stirng[]</param>
        /// <returns>true:ok false:error</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // Every field is reset at the start of parsing, so no value from an earlier parse
            // survives.
            this.groupPath = "";
            this.nicNumber = 0;
            this.switchName = null;
            this.vlanName = null;
            this.isTag = false;
            this.networkName = null;

            // Only positional values are counted here; options live in OptionParamTable. The order
            // is group, NIC, switch, VLAN. A count of 3 passes this check but fails below because
            // vlanName stays null, so in practice 2 or 4 positionals work.
            if (CommandParams.Length < 2 || CommandParams.Length > 4)
            {
                this.ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }

            this.groupPath = CommandParams[0];
            if (String.IsNullOrEmpty(this.groupPath))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "GroupName");
                return false;
            }

            if (String.IsNullOrEmpty(CommandParams[1]))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "NicNumber");
                return false;
            }
            else
            {
                // NIC Number
                Utility.CheckNicNumber(CommandParams[1], out this.nicNumber);
            }

            // Switch and VLAN form a pair. The VLAN name comes from the fourth positional, and a
            // switch without one is rejected.
            if (CommandParams.Length > 2)
            {
                this.switchName = CommandParams[2];
                if (String.IsNullOrEmpty(this.switchName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "SwitchName");
                    return false;
                }

                if (CommandParams.Length > 3)
                {
                    this.vlanName = CommandParams[3];
                }

                if (String.IsNullOrEmpty(this.vlanName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "VlanName");
                    return false;
                }
            }

            // The tag option takes exactly one value, "on" or "off", in any case. Leaving the
            // option out keeps isTag false.
            if (OptionParamTable.ContainsKey(OPT_TAG))//-tag
            {
                if (OptionParamTable[OPT_TAG].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", OPT_TAG);
                    return false;
                }

                switch (OptionParamTable[OPT_TAG][0].ToLower())
                {
                    case "on":
                        //tag
                        this.isTag = true;
                        break;
                    case "off":
                        //タグなし
                        this.isTag = false;
                        break;
                    default:
                        //エラー
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, OPT_TAG, OptionParamTable[OPT_TAG][0]);
                        return false;
                }
            }

            if (OptionParamTable.ContainsKey(OPT_NETWORK))//-network
            {
                // A switch and the network option exclude each other. This leaves
                // GetNetworkSetting exactly one builder to choose.
                if (!String.IsNullOrEmpty(this.switchName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.CombinationError, "SwitchName", OPT_NETWORK);
                    return false;
                }

                if (OptionParamTable[OPT_NETWORK].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", OPT_NETWORK);
                    return false;
                }

                this.networkName = OptionParamTable[OPT_NETWORK][0];
                if (String.IsNullOrEmpty(this.networkName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPT_NETWORK);
                    return false;
                }
            }

            //スイッチ&VLAN, ネットワークいずれかが入力されていない時はエラー
            if (String.IsNullOrEmpty(this.switchName) && String.IsNullOrEmpty(this.networkName))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.SpecifiedError, "SwitchName", OPT_NETWORK);
                return false;
            }

            Logger.CompleteMessage();

            return true;
        }


        /// <summary>
        /// Invoke command.
        /// </summary>
        /// <returns>result string.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            // The node is resolved first because GetTargetServerGroup needs it, together with the
            // path, to find the group.
            var node = NetworkUtility.GetTargetNode(this.groupPath);

            var group = NetworkUtility.GetTargetServerGroup(this.groupPath, node);

            var networkSetting = this.GetNetworkSetting(group);

            // Only the single built setting is sent, wrapped in an array.
            Context.Instance.Proxy.ConnectNetworkSettingToGroup(group.Identifier, new[] { networkSetting });

            Logger.CompleteMessage();

            return null;
        }

        /// <summary>
        /// Get new Network setting
        /// </summary>
        /// <returns>result string.</returns>
        private NetworkSetting GetNetworkSetting(ServerGroup serverGroup)
        {
            NetworkSetting networkSetting = null;

            // The switch is checked first, although parsing already forbids giving both a switch
            // and a network.
            if (!String.IsNullOrEmpty(this.switchName))
            {
                networkSetting = this.GenerateVLAN();
            }
            else if (!String.IsNullOrEmpty(this.networkName))
            {
                networkSetting = this.GenerateNetwork(serverGroup.Identifier);
            }

            // Both builders throw when nothing matches, so this check trips only if neither name
            // is set, and ParseParams rules that out.
            if (networkSetting == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "NetworkSetting"));
            }

            // NIC number and tag flag are applied after building, so the VLAN path and the network
            // path share them.
            networkSetting.NicNumber = this.nicNumber;
            networkSetting.TagType = this.isTag;

            return networkSetting;
        }

        private NetworkSetting GenerateVLAN()
        {
            var proxy = Context.Instance.Proxy;

            NetworkSetting networkSetting = null;
            // A switch that cannot be found by name raises ArgumentException naming the switch.
            NetworkDevice switchInfo = NetworkUtility.GetNetworkDeviceByName(this.switchName, true);
            if (switchInfo == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "SwitchName", this.switchName));
            }

            // VLAN names match case-insensitively. The loop does not stop at a match, so if
            // several VLANs on the switch share the name, the last one builds the setting.
            foreach (DeviceVlan info in proxy.EnumerateVLANBySwitchId(switchInfo.Identifier))
            {
                if (info.Name.ToUpper() != this.vlanName.ToUpper())
                {
                    continue;
                }

                networkSetting = new NetworkSetting();

                networkSetting.Network = new Model.Network();
                networkSetting.Network.Name = info.Name;
                // DirectFlag true marks a switch-VLAN setting. DeleteVlan's VLAN filter selects
                // only settings with this flag, and its network filter only those without it.
                networkSetting.Network.DirectFlag = true;

                VlanDefinition targetDifinition = new VlanDefinition();
                targetDifinition.SwitchName = switchInfo.Name;
                targetDifinition.Name = info.Name;
                // A single port-type definition carries the switch name, the switch type and the
                // VLAN's numeric ID taken from the switch listing.
                targetDifinition.Type = VlanType.Port;
                targetDifinition.PrimaryId = info.VlanId;
                targetDifinition.SwitchType = switchInfo.Type;

                networkSetting.VlanDefinitions = new VlanDefinition[] { targetDifinition };
            }

            // If no VLAN on the switch has that name, ArgumentException names the VLAN.
            if (networkSetting == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "VlanName", this.vlanName));
            }

            return networkSetting;
        }

        private NetworkSetting GenerateNetwork(Guid groupId)
        {
            var proxy = Context.Instance.Proxy;

            NetworkSetting networkSetting = null;

            // Only networks available to this server group are candidates. Entries with DirectFlag
            // set are skipped, so a VLAN-backed network cannot be picked by name here.
            foreach (Model.Network info in proxy.EnumerateAvailableNetwork(ElementType.ServerGroup, groupId))
            {
                if (info.DirectFlag)
                {
                    continue;
                }

                if (info.Name.ToUpper() != this.networkName.ToUpper())
                {
                    continue;
                }

                // As in GenerateVLAN, the last case-insensitive match wins. The enumerated Network
                // object itself is attached, and its DirectFlag is set to false.
                networkSetting = new NetworkSetting();
                networkSetting.Network = info;
                networkSetting.Network.DirectFlag = false;
            }

            if (networkSetting == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, OPT_NETWORK, this.networkName));
            }

            return networkSetting;
        }

    }
}
