/*
 * Disconnects network settings from a server group: the ones built from a switch VLAN, the ones
 * tied to a named network, or all of them. ParseParams checks the positional group, switch and
 * VLAN values and the network, all, nic and confirm options, and enforces which of them may be
 * combined. Invoke optionally asks for confirmation, resolves the node and group from the path,
 * and passes the group to GetDeleteNetworkList. That method fetches every setting on the group.
 * Unless -all was given, it filters them through GenerateVLANList or GenerateNetworkList by
 * DirectFlag, optional NIC number and case-insensitive names. An empty result raises an error
 * before the disconnect call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// delete vlan command.
    /// </summary>
    [Command("deletevlan", Alias = "group delete-network")]
    [Command("del vlan", Alias = "group delete-network")]
    [Command("delvlan", Alias = "group delete-network")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 6, Options = new string[] { OPT_ALL_DELETE, OPT_CONFIRM, OPT_NETWORK, OPT_NIC })]
    [Command("gdn", Alias = "group delete-network")]
    [Command("delete vlan", Alias = "group delete-network")]
    [Command("group delete-network", Help = "COMMANDDeleteVlan", Description = "TargetDeleteVlan")]

    internal class DeleteVlan : CommandBase
    {
        /// <summary>
        /// GroupName or Group path
        /// </summary>
        string groupPath;
        /// <summary>
        /// Switch Name
        /// </summary>
        string switchName;
        /// <summary>
        /// VLAN Name
        /// </summary>
        string vlanName;
        /// <summary>
        /// Confirmation
        /// </summary>
        bool confirm; // "-i"
        /// <summary>
        /// All delete
        /// </summary>
        bool allDelete; // "-all"
        /// <summary>
        /// Delete target NIC number.
        /// </summary>
        int nic;
        /// <summary>
        /// Delete target network name
        /// </summary>
        string networkName; // "-network"

        /// <summary>
        /// Parse command parameter.
        /// </summary>
        /// <param name="args">stirng[]</param>
        /// <returns>true:ok false:error</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            this.groupPath = "";
            this.switchName = null;
            this.vlanName = null;
            this.confirm = false;
            this.allDelete = false;
            this.nic = 0;
            // networkName starts as an empty string rather than null. The IsNullOrEmpty checks
            // below treat both the same.
            this.networkName = "";

            // Only positional values are counted: the group, then an optional switch and VLAN
            // pair. With 2 the VLAN stays null and parsing fails, so 1 or 3 positionals work.
            if (this.CommandParams.Length < 1 || this.CommandParams.Length > 3)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            this.groupPath = this.CommandParams[0];
            if (String.IsNullOrEmpty(this.groupPath))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "GroupName");
                return false;
            }

            if (this.CommandParams.Length > 1)
            {
                this.switchName = this.CommandParams[1];
                if (String.IsNullOrEmpty(this.switchName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "SwitchName");
                    return false;
                }

                if (this.CommandParams.Length > 2)
                {
                    this.vlanName = this.CommandParams[2];
                }

                if (String.IsNullOrEmpty(this.vlanName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "VlanName");
                    return false;
                }
            }

            // As in AddVlan, the network option cannot come with a switch and must carry exactly
            // one non-empty value.
            if (this.OptionParamTable.ContainsKey(OPT_NETWORK))//-network
            {
                if (!String.IsNullOrEmpty(this.switchName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.CombinationError, "SwitchName", OPT_NETWORK);
                    return false;
                }

                if (this.OptionParamTable[OPT_NETWORK].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", OPT_NETWORK);
                    return false;
                }

                this.networkName = this.OptionParamTable[OPT_NETWORK][0];
                if (String.IsNullOrEmpty(this.networkName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPT_NETWORK);
                    return false;
                }
            }

            // -all takes no value and cannot be combined with a switch or the network option. The
            // error message names whichever of those two was given.
            if (this.OptionParamTable.ContainsKey(OPT_ALL_DELETE))//-all
            {
                if (!String.IsNullOrEmpty(this.switchName) || !String.IsNullOrEmpty(this.networkName))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.CombinationError, (String.IsNullOrEmpty(this.switchName) ? OPT_NETWORK : "SwitchName"), OPT_ALL_DELETE);
                    return false;
                }

                if (this.OptionParamTable[OPT_ALL_DELETE].Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", OPT_ALL_DELETE);
                    return false;
                }

                this.allDelete = true;
            }

            // -nic narrows the switch or network selection to one NIC number and is rejected
            // together with -all. When it is left out, nic stays 0, which the filters read as any
            // NIC.
            if (this.OptionParamTable.ContainsKey(OPT_NIC))//-nic
            {
                if (this.allDelete)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.CombinationError, OPT_ALL_DELETE, OPT_NIC);
                    return false;
                }

                if (this.OptionParamTable[OPT_NIC].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", OPT_NIC);
                    return false;
                }

                if (String.IsNullOrEmpty(this.OptionParamTable[OPT_NIC][0]))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPT_NIC);
                    return false;
                }

                Utility.CheckNicNumber(this.OptionParamTable[OPT_NIC][0], out this.nic);
            }

            // -i takes no value and only makes Invoke ask for confirmation.
            if (this.OptionParamTable.ContainsKey(OPT_CONFIRM))//-i
            {
                if (this.OptionParamTable[OPT_CONFIRM].Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }

                this.confirm = true;
            }

            //スイッチ & VLAN, ネットワークいずれか未指定時はエラー
            if (String.IsNullOrEmpty(this.switchName) && String.IsNullOrEmpty(this.networkName) && !this.allDelete)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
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
            // Anything other than y, in any case, prints the break message and stops before the
            // group is resolved.
            if (this.confirm)
            {
                Console.WriteLine(Resource.Confirmation);
                string answer = Console.ReadLine();

                if (!answer.Equals("y", StringComparison.CurrentCultureIgnoreCase))
                {
                    Console.WriteLine(Resource.Break);
                    return null;
                }

                Console.WriteLine(Resource.Continue);
            }

            var node = NetworkUtility.GetTargetNode(this.groupPath);

            var group = NetworkUtility.GetTargetServerGroup(this.groupPath, node);

            var networkSettingList = this.GetDeleteNetworkList(group);

            // A filter that matched nothing ends here with a no-more-data error instead of an
            // empty disconnect call.
            if (networkSettingList == null || networkSettingList.Count == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NoMoreData));
            }

            // The selected settings, as returned by the group's enumeration, are sent in one call.
            Context.Instance.Proxy.DisconnectNetworkSettingFromGroup(group.Identifier, networkSettingList.ToArray());

            Logger.CompleteMessage();

            return null;
        }

        /// <summary>
        /// Get delete target Network setting list
        /// </summary>
        /// <returns>result list.</returns>
        private List<NetworkSetting> GetDeleteNetworkList(ServerGroup serverGroup)
        {
            // A group with no settings at all fails here, before any filtering.
            List<NetworkSetting> networkSettingList = this.GenerateAllNetworkSettingList(serverGroup.Identifier);

            if (networkSettingList == null || networkSettingList.Count == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NoMoreData));
            }

            // Only one branch runs. -all comes first and skips filtering, so -nic has no effect
            // there, in line with ParseParams refusing that combination.
            if (this.allDelete)
            {
                return networkSettingList;
            }
            else if (!String.IsNullOrEmpty(this.switchName))
            {
                return this.GenerateVLANList(networkSettingList);
            }
            else if (!String.IsNullOrEmpty(this.networkName))
            {
                return this.GenerateNetworkList(networkSettingList);
            }

            // Reached only if none of the three was set, which ParseParams rejects. Invoke treats
            // a null result like an empty list.
            return null;
        }

        private List<NetworkSetting> GenerateAllNetworkSettingList(Guid groupId)
        {
            // An empty group identifier is reported as the group path not being found.
            if (groupId == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", this.groupPath));
            }

            var proxy = Context.Instance.Proxy;
            return new List<NetworkSetting>(proxy.EnumerateNetworkSettingByGroupId(groupId));
        }

        private List<NetworkSetting> GenerateVLANList(List<NetworkSetting> networkSettingList)
        {
            var deleteNetworkSettingList = new List<NetworkSetting>();

            if (String.IsNullOrEmpty(this.switchName) || String.IsNullOrEmpty(this.vlanName))
            {
                return deleteNetworkSettingList;
            }

            // Each setting must pass these checks in order: it is direct (VLAN-based), its NIC
            // matches if nic is non-zero, its name matches the VLAN, it has exactly one VLAN
            // definition, and that definition's switch matches. Name checks ignore case. Example:
            // sw1 v10 -nic 2 keeps only a direct setting on NIC 2 named V10 whose single
            // definition is on SW1.
            foreach (NetworkSetting networkSetting in networkSettingList)
            {
                if (!networkSetting.Network.DirectFlag)
                {
                    continue;
                }

                if (this.nic != 0)
                {
                    if (networkSetting.NicNumber != this.nic)
                    {
                        continue;
                    }
                }

                if (networkSetting.Network.Name.ToUpper() != this.vlanName.ToUpper())
                {
                    continue;
                }

                if (networkSetting.VlanDefinitions.Length != 1)
                {
                    continue;
                }

                if (networkSetting.VlanDefinitions[0].SwitchName.ToUpper() != this.switchName.ToUpper())
                {
                    continue;
                }

                deleteNetworkSettingList.Add(networkSetting);
            }

            return deleteNetworkSettingList;
        }

        private List<NetworkSetting> GenerateNetworkList(List<NetworkSetting> networkSettingList)
        {
            var deleteNetworkSettingList = new List<NetworkSetting>();

            if (String.IsNullOrEmpty(this.networkName))
            {
                return deleteNetworkSettingList;
            }

            // This is the VLAN filter's counterpart for non-direct settings: an optional NIC
            // number, then a case-insensitive network name. Every match is kept, so a network
            // attached to several NICs is removed from all of them unless -nic narrows it.
            foreach (NetworkSetting networkSetting in networkSettingList)
            {
                if (networkSetting.Network.DirectFlag)
                {
                    continue;
                }

                if (this.nic != 0)
                {
                    if (networkSetting.NicNumber != this.nic)
                    {
                        continue;
                    }
                }

                if (networkSetting.Network.Name.ToUpper() != this.networkName.ToUpper())
                {
                    continue;
                }

                deleteNetworkSettingList.Add(networkSetting);
            }

            return deleteNetworkSettingList;
        }
    }
}
