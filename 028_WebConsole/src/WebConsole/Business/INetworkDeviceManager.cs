using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
namespace WebConsole.Business
{
    /// <summary>The network device, VLAN and firewall operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface INetworkDeviceManager
    {
        string CollectFirewall();
        object CreateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile);
        ZenvoNor.Model.NetworkSetting CreateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag);
        string CreateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier);
        void DeleteLoadBalancerGroup(System.Guid[] loadBalancerGroupIdentifierList, System.Guid loadBalancerIdentifier);
        ZenvoNor.Model.LoadBalancerGroup QueryLoadBalancerGroup(System.Guid loadBalancerGroupIdentifier);
        string DeleteVLAN(System.Guid[] deviceVlanIdentifierList, System.Guid switchIdentifier);
        ZenvoNor.UniversalConnector.LBRealServer[] EnumerateLBRealServer(System.Guid targetLbGroupId);
        ZenvoNor.UniversalConnector.NetworkDetail[] EnumerateNetworkDetail(System.Guid groupId, bool isSync);
        ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDevice();
        ZenvoNor.Model.DeviceVlanCollection EnumerateVLANBySwitchId(System.Guid switchIdentifier);
        /// <summary>The ports of a switch with what is connected to each (the service's EnumeratePortDetailByNetworkDeviceId).</summary>
        ZenvoNor.UniversalConnector.PortDetail[] EnumeratePortDetailByNetworkDeviceId(System.Guid networkDeviceId);
        /// <summary>A port with what is connected to it (the service's QueryPortDetail).</summary>
        ZenvoNor.UniversalConnector.PortDetail QueryPortDetail(System.Guid devicePortId);
        System.Collections.Generic.Dictionary<ZenvoNor.NetworkType, string[]> EnumerateVirtualNetworkNameByGroupInfo(System.Guid groupId, System.Guid hostId);
        ZenvoNor.Model.NetworkDevice[] EnumerateVirtualSwitchByVMServerId(System.Guid vmsMachineId);
        ZenvoNor.Model.VirtualTenantNetwork[] EnumerateVirtualTenantNetworkByControllerId(System.Guid controllerId);
        ZenvoNor.Model.DeviceVlan[] EnumerateVlan();
        string GetTagByNetworkId(System.Guid networkId);
        ZenvoNor.Model.VirtualTenantNetworkInfo GetVirtualTenantNetworkInfo(System.Guid vtnId);
        ZenvoNor.Model.FirewallProfile QueryFirewallProfile(System.Guid firewallProfileId);
        ZenvoNor.Model.NetworkDeviceCollection QueryNetworkDevice(System.Guid[] networkDeviceIdentifierList);
        ZenvoNor.Model.NetworkSetting QueryNetworkSetting(System.Guid networkId);
        ZenvoNor.Model.DeviceVlan QueryVLAN(System.Guid vLANIdentifier);
        void ReleaseFirewall(System.Guid[] networkDeviceIds);
        string ReleaseLBRealServer(System.Guid lbGroupId, System.Guid[] targetIdList);
        object UpdateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile);
        void UpdateNetworkDevice(ZenvoNor.Model.NetworkDevice[] networkDevice, bool updatePassword);
        ZenvoNor.Model.NetworkSetting UpdateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag);
        string UpdateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier, ZenvoNor.Model.TrafficShapingPolicy trafficshappingPolicy);
        /// <summary>A port group's VLAN changed, its traffic shaping kept (the service's UpdateVLAN with none).</summary>
        string UpdateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier);
        /// <summary>The port groups of a VM server (the service's EnumerateVlanDetailByVMServerId).</summary>
        ZenvoNor.UniversalConnector.VlanDetail[] EnumerateVlanlDetailByVMServerId(System.Guid vmsMachineId);
        /// <summary>The private VLANs of a distributed switch (the service's EnumeratePrivateVlanBydvSwitchId).</summary>
        ZenvoNor.Model.PrivateVlan[] EnumeratePrivateVlanBySwitchId(System.Guid dvSwitchId);
        void UpdateNetworkDevice(ZenvoNor.Model.NetworkDevice[] networkDevice);
        void CreateFireWall(ZenvoNor.Model.NetworkDevice networkDevice);
        /// <summary>The firewall profiles (the service's EnumerateFirewallProfile).</summary>
        ZenvoNor.Model.FirewallProfile[] EnumerateFireWallProfile();
        /// <summary>Deletes the firewall profiles (the service's DeleteFirewallProfile).</summary>
        object DeleteFireWallProfile(System.Guid[] firewallProfileIds);
        /// <summary>The managed network devices of the kinds given.</summary>
        ZenvoNor.Model.NetworkDevice[] EnumerateManagedNetworkDeviceByType(ZenvoNor.NetworkDeviceType[] types);
        /// <summary>The network devices of the type (the service's EnumerateNetworkDevice, of that type).</summary>
        ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByType(ZenvoNor.NetworkDeviceType type);
        /// <summary>The managed load balancers.</summary>
        ZenvoNor.Model.NetworkDevice[] EnumerateManagedLoadBalancer();
        string CollectLoadBalancer();
        string CollectSwitch();
        ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroupByLoadBalancerId(System.Guid loadBalancerIdentifier);
    }
}
