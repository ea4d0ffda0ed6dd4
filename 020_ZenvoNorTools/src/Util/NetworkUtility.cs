using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>
    /// Lookups of the network commands: network settings, firewall profiles, address ranges and
    /// VLANs by name (names compare case-insensitively).
    /// </summary>
    internal static class NetworkUtility
    {
        public static bool CompareString(string value1, string value2)
        {
            return string.Equals(value1, value2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The network setting of a network name; null when there is none.</summary>
        public static NetworkSetting GetNetworkSetting(string networkName)
        {
            return (Context.Instance.Proxy.EnumerateNetworkSetting() ?? new NetworkSetting[0])
                .FirstOrDefault(setting => setting.Network != null && CompareString(setting.Network.Name, networkName));
        }

        /// <summary>The firewall profile of a name; null when there is none.</summary>
        public static FirewallProfile GetFirewallProfile(string profileName)
        {
            return (Context.Instance.Proxy.EnumerateFirewallProfile() ?? new FirewallProfile[0])
                .FirstOrDefault(profile => CompareString(profile.Name, profileName));
        }

        /// <summary>The address range of a name among ranges; null when there is none.</summary>
        public static IpAddressRange GetIpAddressRange(string rangeName, List<IpAddressRange> ranges)
        {
            return ranges.Find(range => CompareString(range.Name, rangeName));
        }

        /// <summary>The VLAN among vlans with the name and switch of vlan; null when there is none.</summary>
        public static VlanDefinition GetVlanDefinition(VlanDefinition vlan, List<VlanDefinition> vlans)
        {
            return vlans.Find(each => CompareString(each.Name, vlan.Name)
                && (string.IsNullOrEmpty(vlan.SwitchName) || CompareString(each.SwitchName, vlan.SwitchName)));
        }
    
        /// <summary>The group-view node of a group path; an ArgumentException when there is none.</summary>
        public static TreeNodeItem GetTargetNode(string groupPath)
        {
            int count;
            TreeNodeItem node = Utility.GetTargetTreeNodeItem(ViewType.GroupView, groupPath, out count, true);
            if (node == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", groupPath));
            }
            return node;
        }

        /// <summary>The group of a group-view node; an ArgumentException when there is none.</summary>
        public static ServerGroup GetTargetServerGroup(string groupPath, TreeNodeItem node)
        {
            ServerGroup group = Context.Instance.Proxy.QueryGroup(node.Guid);
            if (group == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", groupPath));
            }
            return group;
        }

        /// <summary>The network device of a name (only a managed one with managedOnly); null when there is none.</summary>
        public static NetworkDevice GetNetworkDeviceByName(string name, bool managedOnly)
        {
            return Context.Instance.Proxy.EnumerateNetworkDevice()
                .FirstOrDefault(device => CompareString(device.Name, name) && (!managedOnly || device.ManagedStatus == ManagedStatus.Managed));
        }

        /// <summary>The network device of a name and type; null when there is none.</summary>
        public static NetworkDevice GetNetworkDevice(string name, NetworkDeviceType type)
        {
            return Context.Instance.Proxy.EnumerateNetworkDevice()
                .FirstOrDefault(device => CompareString(device.Name, name) && device.Type == type);
        }
    }
}
