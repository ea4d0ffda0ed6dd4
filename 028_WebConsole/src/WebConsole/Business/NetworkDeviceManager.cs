/*
 * Almost every public method makes a single WcfClient call with the same arguments and returns its
 * result unchanged, so strings, object values and collections arrive as the service built them.
 * EnumerateManagedNetworkDeviceByType is the exception: it reuses EnumerateNetworkDevice and
 * filters that list locally, and EnumerateManagedLoadBalancer builds on it. The overloads of
 * UpdateNetworkDevice and UpdateVLAN each end in one service call. No fields are kept here, so no
 * call depends on an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the network device, VLAN and firewall operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public partial class NetworkDeviceManager : AbstractManager, INetworkDeviceManager
    {
        /// <summary>
        /// The string from the service is passed back without being read or checked;
        /// CollectLoadBalancer and CollectSwitch behave the same way.
        /// </summary>
        public string CollectFirewall()
        {
            try
            {
                return WcfClient.CollectFirewall();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Declared as object, so this layer gives callers no type and they must cast whatever the
        /// service returns; UpdateFirewallProfile and DeleteFireWallProfile share this shape.
        /// </summary>
        public object CreateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile)
        {
            try
            {
                return WcfClient.CreateFirewallProfile(firewallProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// tag travels as a separate argument next to the setting. UpdateNetworkSetting takes the
        /// same pair, and GetTagByNetworkId reads a tag back by network identifier.
        /// </summary>
        public ZenvoNor.Model.NetworkSetting CreateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag)
        {
            try
            {
                return WcfClient.CreateNetworkSetting(networkSetting, tag);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// portList and switchIdentifier go in the one call together with the VLAN; this method
        /// does no per-port work of its own.
        /// </summary>
        public string CreateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier)
        {
            try
            {
                return WcfClient.CreateVLAN(deviceVlan, portList, switchIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.LoadBalancerGroup QueryLoadBalancerGroup(System.Guid loadBalancerGroupIdentifier)
        {
            try
            {
                return WcfClient.QueryLoadBalancerGroup(loadBalancerGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The group identifiers are sent with loadBalancerIdentifier in a single call. An empty
        /// array is still forwarded, since nothing is checked here.
        /// </summary>
        public void DeleteLoadBalancerGroup(System.Guid[] loadBalancerGroupIdentifierList, System.Guid loadBalancerIdentifier)
        {
            try
            {
                WcfClient.DeleteLoadBalancerGroup(loadBalancerGroupIdentifierList, loadBalancerIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// As in DeleteLoadBalancerGroup, the whole identifier array and the switch identifier go
        /// in one call; the string result is returned unread.
        /// </summary>
        public string DeleteVLAN(System.Guid[] deviceVlanIdentifierList, System.Guid switchIdentifier)
        {
            try
            {
                return WcfClient.DeleteVLAN(deviceVlanIdentifierList, switchIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.LBRealServer[] EnumerateLBRealServer(System.Guid targetLbGroupId)
        {
            try
            {
                return WcfClient.EnumerateLBRealServer(targetLbGroupId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// isSync is forwarded untouched; nothing in this method branches on it.
        /// </summary>
        public ZenvoNor.UniversalConnector.NetworkDetail[] EnumerateNetworkDetail(System.Guid groupId, bool isSync)
        {
            try
            {
                return WcfClient.EnumerateNetworkDetail(groupId, isSync);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Also the source list for EnumerateManagedNetworkDeviceByType, which filters this result
        /// locally.
        /// </summary>
        public ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDevice()
        {
            try
            {
                return WcfClient.EnumerateNetworkDevice();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DeviceVlanCollection EnumerateVLANBySwitchId(System.Guid switchIdentifier)
        {
            try
            {
                return WcfClient.EnumerateVLANBySwitchId(switchIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.PortDetail[] EnumeratePortDetailByNetworkDeviceId(System.Guid networkDeviceId)
        {
            try
            {
                return WcfClient.EnumeratePortDetailByNetworkDeviceId(networkDeviceId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.PortDetail QueryPortDetail(System.Guid devicePortId)
        {
            try
            {
                return WcfClient.QueryPortDetail(devicePortId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The dictionary comes back as the service built it, keyed by NetworkType with an array of
        /// names per key; nothing is merged or filtered here.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.NetworkType, string[]> EnumerateVirtualNetworkNameByGroupInfo(System.Guid groupId, System.Guid hostId)
        {
            try
            {
                return WcfClient.EnumerateVirtualNetworkNameByGroupInfo(groupId, hostId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Keyed by a VM server machine identifier, like EnumerateVlanlDetailByVMServerId in the
        /// port groups part of this class.
        /// </summary>
        public ZenvoNor.Model.NetworkDevice[] EnumerateVirtualSwitchByVMServerId(System.Guid vmsMachineId)
        {
            try
            {
                return WcfClient.EnumerateVirtualSwitchByVMServerId(vmsMachineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.VirtualTenantNetwork[] EnumerateVirtualTenantNetworkByControllerId(System.Guid controllerId)
        {
            try
            {
                return WcfClient.EnumerateVirtualTenantNetworkByControllerId(controllerId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes no switch identifier, unlike EnumerateVLANBySwitchId above, and returns an array
        /// rather than a DeviceVlanCollection.
        /// </summary>
        public ZenvoNor.Model.DeviceVlan[] EnumerateVlan()
        {
            try
            {
                return WcfClient.EnumerateVlan();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string GetTagByNetworkId(System.Guid networkId)
        {
            try
            {
                return WcfClient.GetTagByNetworkId(networkId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.VirtualTenantNetworkInfo GetVirtualTenantNetworkInfo(System.Guid vtnId)
        {
            try
            {
                return WcfClient.GetVirtualTenantNetworkInfo(vtnId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.FirewallProfile QueryFirewallProfile(System.Guid firewallProfileId)
        {
            try
            {
                return WcfClient.QueryFirewallProfile(firewallProfileId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes several identifiers at once and returns one collection, unlike the
        /// single-identifier Query methods around it.
        /// </summary>
        public ZenvoNor.Model.NetworkDeviceCollection QueryNetworkDevice(System.Guid[] networkDeviceIdentifierList)
        {
            try
            {
                return WcfClient.QueryNetworkDevice(networkDeviceIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.NetworkSetting QueryNetworkSetting(System.Guid networkId)
        {
            try
            {
                return WcfClient.QueryNetworkSetting(networkId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.DeviceVlan QueryVLAN(System.Guid vLANIdentifier)
        {
            try
            {
                return WcfClient.QueryVLAN(vLANIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Sends all identifiers in one call and returns nothing, so the caller gets no outcome per
        /// device; only an exception signals failure.
        /// </summary>
        public void ReleaseFirewall(System.Guid[] networkDeviceIds)
        {
            try
            {
                WcfClient.ReleaseFirewall(networkDeviceIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Unlike ReleaseFirewall, this returns the service's string, passed back unread.
        /// </summary>
        public string ReleaseLBRealServer(System.Guid lbGroupId, System.Guid[] targetIdList)
        {
            try
            {
                return WcfClient.ReleaseLBRealServer(lbGroupId, targetIdList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public object UpdateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile)
        {
            try
            {
                return WcfClient.UpdateFirewallProfile(firewallProfile);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// updatePassword is forwarded as given; the one-argument overload below always sends
        /// false.
        /// </summary>
        public void UpdateNetworkDevice(ZenvoNor.Model.NetworkDevice[] networkDevice, bool updatePassword)
        {
            try
            {
                WcfClient.UpdateNetworkDevice(networkDevice, updatePassword);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.NetworkSetting UpdateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag)
        {
            try
            {
                return WcfClient.UpdateNetworkSetting(networkSetting, tag);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// trafficshappingPolicy may be null, because the three-argument UpdateVLAN overload sends
        /// null; this method forwards it unchanged.
        /// </summary>
        public string UpdateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier, ZenvoNor.Model.TrafficShapingPolicy trafficshappingPolicy)
        {
            try
            {
                return WcfClient.UpdateVLAN(deviceVlan, portList, switchIdentifier, trafficshappingPolicy);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>Saves the devices; their passwords stay as they are.</summary>
        public void UpdateNetworkDevice(ZenvoNor.Model.NetworkDevice[] networkDevice)
        {
            try
            {
                // Passing false here is the only difference from the two-argument overload, which
                // forwards the caller's flag.
                WcfClient.UpdateNetworkDevice(networkDevice, false);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Spelled CreateFireWall here but forwards to WcfClient.CreateFirewall.
        /// EnumerateFireWallProfile and DeleteFireWallProfile differ from their service calls in
        /// the same way, which matters when searching for either name.
        /// </summary>
        public void CreateFireWall(ZenvoNor.Model.NetworkDevice networkDevice)
        {
            try
            {
                WcfClient.CreateFirewall(networkDevice);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.FirewallProfile[] EnumerateFireWallProfile()
        {
            try
            {
                return WcfClient.EnumerateFirewallProfile();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public object DeleteFireWallProfile(System.Guid[] firewallProfileIds)
        {
            try
            {
                return WcfClient.DeleteFirewallProfile(firewallProfileIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Filters on the client side after fetching the full device list through
        /// EnumerateNetworkDevice, so a fault there already arrives as an SSCException and no try
        /// block is needed here. The result keeps the service's order. Example: for types
        /// {LoadBalancer} and devices A (managed load balancer), B (unmanaged load balancer) and C
        /// (managed device of another type), only A is returned.
        /// </summary>
        public ZenvoNor.Model.NetworkDevice[] EnumerateManagedNetworkDeviceByType(ZenvoNor.NetworkDeviceType[] types)
        {
            List<ZenvoNor.Model.NetworkDevice> devices = new List<ZenvoNor.Model.NetworkDevice>();
            foreach (ZenvoNor.Model.NetworkDevice device in EnumerateNetworkDevice())
            {
                // The type test runs only for managed devices because && short-circuits. A null
                // types array therefore throws ArgumentNullException from Array.IndexOf only once
                // a managed device is met. Duplicate entries in types change nothing, since each
                // device is tested once.
                if (device.ManagedStatus == ManagedStatus.Managed && Array.IndexOf(types, device.Type) >= 0)
                {
                    devices.Add(device);
                }
            }
            // Always a new array, empty rather than null when no device matches or types is empty.
            return devices.ToArray();
        }

        public ZenvoNor.Model.NetworkDevice[] EnumerateManagedLoadBalancer()
        {
            // A one-element type array, so the result is every managed device whose Type is
            // LoadBalancer.
            return EnumerateManagedNetworkDeviceByType(new ZenvoNor.NetworkDeviceType[] { ZenvoNor.NetworkDeviceType.LoadBalancer });
        }

        public string CollectLoadBalancer()
        {
            try
            {
                return WcfClient.CollectLoadBalancer();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string CollectSwitch()
        {
            try
            {
                return WcfClient.CollectSwitch();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the service's LoadBalancerGroupCollection. Single groups are read by
        /// QueryLoadBalancerGroup and removed by DeleteLoadBalancerGroup.
        /// </summary>
        public ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroupByLoadBalancerId(System.Guid loadBalancerIdentifier)
        {
            try
            {
                return WcfClient.EnumerateLoadBalancerGroupByLoadBalancerId(loadBalancerIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
