    /*
     * Forwards each operation of the IUniversalConnectorServer service contract to a remote
     * service through the WCF channel that ClientBase holds. The operations cover VLANs, ports,
     * load balancer groups, server groups, networks, firewalls, virtual tenant networks, VXLANs,
     * accounts, roles, licenses, managers, machines, profiles and placement restrictions. Each
     * method passes its arguments unchanged to base.Channel and returns the service's answer, with
     * no validation, caching or error handling of its own. All methods share that one channel, so
     * its state affects every call: it is opened on first use and can be left faulted by a
     * communication failure. Exceptions raised by the channel reach the caller as thrown.
     */
    using System;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    public partial class UniversalConnectorServerClient : System.ServiceModel.ClientBase<Caltetix.UniversalConnectorService.IUniversalConnectorServer>, Caltetix.UniversalConnectorService.IUniversalConnectorServer
    {
        
        /// <summary>
        /// The machine Guid and the NetworkDeviceType value go out as given, and no filter is
        /// applied to the returned collection, so the service alone decides which devices match.
        /// </summary>
        public ZenvoNor.Model.NetworkDeviceCollection EnumerateNetworkDeviceByMachineIdAndType(System.Guid machineIdentifier, ZenvoNor.NetworkDeviceType networkDeviceType)
        {
            // Reading base.Channel creates the channel on first access, and WCF opens it on the
            // first call if needed, so the first operation through a new client can take longer
            // than later ones.
            return base.Channel.EnumerateNetworkDeviceByMachineIdAndType(machineIdentifier, networkDeviceType);
        }
        
        /// <summary>
        /// deviceVlan and portList are serialized into the request exactly as passed. A null
        /// portList is not replaced by an empty array here, so the service sees whatever the caller
        /// supplied.
        /// </summary>
        public string CreateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier)
        {
            // The returned string is handed back unparsed, so its meaning must be read by the
            // caller.
            return base.Channel.CreateVLAN(deviceVlan, portList, switchIdentifier);
        }
        
        /// <summary>
        /// Because this operation returns a value it is request-reply, so the call blocks until the
        /// reply arrives or the binding's send timeout ends; the traffic shaping policy travels in
        /// the same message as the VLAN and ports.
        /// </summary>
        public string UpdateVLAN(ZenvoNor.Model.DeviceVlan deviceVlan, ZenvoNor.Model.DevicePort[] portList, System.Guid switchIdentifier, ZenvoNor.Model.TrafficShapingPolicy trafficshappingPolicy)
        {
            return base.Channel.UpdateVLAN(deviceVlan, portList, switchIdentifier, trafficshappingPolicy);
        }
        
        /// <summary>
        /// All VLAN Guids go in one request, so deleting several VLANs costs one round trip; an
        /// empty or null array is not checked here.
        /// </summary>
        public string DeleteVLAN(System.Guid[] deviceVlanIdentifierList, System.Guid switchIdentifier)
        {
            return base.Channel.DeleteVLAN(deviceVlanIdentifierList, switchIdentifier);
        }
        
        /// <summary>
        /// A missing VLAN is not turned into an exception here; whatever the service returns,
        /// including null, is passed back as is.
        /// </summary>
        public ZenvoNor.Model.DeviceVlan QueryVLAN(System.Guid vLANIdentifier)
        {
            return base.Channel.QueryVLAN(vLANIdentifier);
        }
        
        /// <summary>
        /// The collection is built by deserializing the reply, so editing it locally changes
        /// nothing on the service until an update call sends data back.
        /// </summary>
        public ZenvoNor.Model.DeviceVlanCollection EnumerateVLANBySwitchId(System.Guid switchIdentifier)
        {
            return base.Channel.EnumerateVLANBySwitchId(switchIdentifier);
        }
        
        /// <summary>
        /// Same result type as EnumerateVLANBySwitchId, but the lookup key is a VM server machine
        /// Guid instead of a switch Guid.
        /// </summary>
        public ZenvoNor.Model.DeviceVlanCollection EnumerateDeviceVlanByVMServerId(System.Guid vmsMachineIdentifier)
        {
            return base.Channel.EnumerateDeviceVlanByVMServerId(vmsMachineIdentifier);
        }
        
        /// <summary>
        /// Ports are looked up by the VLAN's Guid; which ports count as members of that VLAN is
        /// decided by the service.
        /// </summary>
        public ZenvoNor.Model.DevicePortCollection EnumerateDevicePortByVlanId(System.Guid deviceVlanIdentifier)
        {
            return base.Channel.EnumerateDevicePortByVlanId(deviceVlanIdentifier);
        }
        
        /// <summary>
        /// Takes the same switch Guid as EnumerateUnusedDevicePortBySwitchId; any difference
        /// between the two results comes from the service, not from this class.
        /// </summary>
        public ZenvoNor.Model.DevicePortCollection EnumerateDevicePortBySwitchId(System.Guid switchIdentifier)
        {
            return base.Channel.EnumerateDevicePortBySwitchId(switchIdentifier);
        }
        
        /// <summary>
        /// Lookup by machine Guid, returning the same collection type as the switch and VLAN
        /// lookups.
        /// </summary>
        public ZenvoNor.Model.DevicePortCollection EnumerateDevicePortByMachineId(System.Guid machineIdentifier)
        {
            return base.Channel.EnumerateDevicePortByMachineId(machineIdentifier);
        }
        
        /// <summary>
        /// The "unused" selection happens entirely on the service; no filtering is done on the
        /// client side.
        /// </summary>
        public ZenvoNor.Model.DevicePortCollection EnumerateUnusedDevicePortBySwitchId(System.Guid switchIdentifier)
        {
            return base.Channel.EnumerateUnusedDevicePortBySwitchId(switchIdentifier);
        }
        
        /// <summary>
        /// The parts Guid is forwarded unchanged and the port collection is returned without
        /// change.
        /// </summary>
        public ZenvoNor.Model.DevicePortCollection EnumerateDevicePortByPartsId(System.Guid partsIdentifier)
        {
            return base.Channel.EnumerateDevicePortByPartsId(partsIdentifier);
        }
        
        /// <summary>
        /// Nothing is returned, so a failure reaches the caller only through an exception from the
        /// channel; no created identifier comes back from this call.
        /// </summary>
        public void CreateLoadBalancerGroup(ZenvoNor.Model.LoadBalancerGroup loadBalancerGroup, System.Guid loadBalancerIdentifier)
        {
            base.Channel.CreateLoadBalancerGroup(loadBalancerGroup, loadBalancerIdentifier);
        }
        
        /// <summary>
        /// The load balancer Guid is passed separately from the group object, so both must be
        /// supplied; they are not cross-checked here.
        /// </summary>
        public void UpdateLoadBalancerGroup(ZenvoNor.Model.LoadBalancerGroup loadBalancerGroup, System.Guid loadBalancerIdentifier)
        {
            base.Channel.UpdateLoadBalancerGroup(loadBalancerGroup, loadBalancerIdentifier);
        }
        
        /// <summary>
        /// Several group Guids are removed in one request for the given load balancer; the array is
        /// not checked for null or duplicates.
        /// </summary>
        public void DeleteLoadBalancerGroup(System.Guid[] loadBalancerGroupIdentifierList, System.Guid loadBalancerIdentifier)
        {
            base.Channel.DeleteLoadBalancerGroup(loadBalancerGroupIdentifierList, loadBalancerIdentifier);
        }
        
        /// <summary>
        /// Returns the single group the service reports for this Guid, or whatever it sends for an
        /// unknown one.
        /// </summary>
        public ZenvoNor.Model.LoadBalancerGroup QueryLoadBalancerGroup(System.Guid loadBalancerGroupIdentifier)
        {
            return base.Channel.QueryLoadBalancerGroup(loadBalancerGroupIdentifier);
        }
        
        /// <summary>
        /// Lists groups by their load balancer, whereas EnumerateLoadBalancerGroupByServerGroupId
        /// lists them by the server group that uses them.
        /// </summary>
        public ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroupByLoadBalancerId(System.Guid loadBalancerIdentifier)
        {
            return base.Channel.EnumerateLoadBalancerGroupByLoadBalancerId(loadBalancerIdentifier);
        }
        
        public ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroupByServerGroupId(System.Guid serverGroupIdentifier)
        {
            // Both enumerate methods return LoadBalancerGroupCollection, so callers can handle
            // their results with the same code.
            return base.Channel.EnumerateLoadBalancerGroupByServerGroupId(serverGroupIdentifier);
        }
        
        /// <summary>
        /// The Guid list is forwarded as given. Whether it replaces or adds to the group's current
        /// setting is decided by the service.
        /// </summary>
        public void UpdateServerGroupLoadBalancerGroupSetting(System.Guid serverGroupIdentifier, System.Guid[] loadBalancerGroupIdentifierList)
        {
            base.Channel.UpdateServerGroupLoadBalancerGroupSetting(serverGroupIdentifier, loadBalancerGroupIdentifierList);
        }
        
        /// <summary>
        /// No arguments and no paging: the whole collection arrives in one reply, which the
        /// binding's maximum received message size must be able to hold or the call throws.
        /// </summary>
        public ZenvoNor.Model.LoadBalancerGroupCollection EnumerateLoadBalancerGroup()
        {
            return base.Channel.EnumerateLoadBalancerGroup();
        }
        
        /// <summary>
        /// The created group is not returned; callers that need the stored version must read it
        /// back with QueryGroup or EnumerateGroup.
        /// </summary>
        public void CreateGroup(ZenvoNor.Model.ServerGroup serverGroup)
        {
            base.Channel.CreateGroup(serverGroup);
        }
        
        /// <summary>
        /// Differs from UpdateGroup only by also sending a policy name; both forward updatePassword
        /// as a plain flag.
        /// </summary>
        public void UpdateGroupAndPolicy(ZenvoNor.Model.ServerGroup serverGroup, string policyName, bool updatePassword)
        {
            base.Channel.UpdateGroupAndPolicy(serverGroup, policyName, updatePassword);
        }
        
        /// <summary>
        /// The flag is forwarded unchanged; serverGroup's fields are not inspected here.
        /// </summary>
        public void UpdateGroup(ZenvoNor.Model.ServerGroup serverGroup, bool updatePassword)
        {
            base.Channel.UpdateGroup(serverGroup, updatePassword);
        }
        
        /// <summary>
        /// Sends one policy name; SetPoliciesToGroup sends an array of names for the same group
        /// Guid.
        /// </summary>
        public void SetPolicyToGroup(System.Guid groupIdentifier, string policyName)
        {
            base.Channel.SetPolicyToGroup(groupIdentifier, policyName);
        }
        
        /// <summary>
        /// The string array is sent in one request; empty or null arrays are not checked here.
        /// </summary>
        public void SetPoliciesToGroup(System.Guid groupIdentifier, string[] policyNameList)
        {
            base.Channel.SetPoliciesToGroup(groupIdentifier, policyNameList);
        }
        
        /// <summary>
        /// Only the group Guid is sent; nothing is returned, so the result is known only through
        /// the absence of an exception.
        /// </summary>
        public void DeleteGroup(System.Guid serverGroupIdentifier)
        {
            base.Channel.DeleteGroup(serverGroupIdentifier);
        }
        
        /// <summary>
        /// Returns what the service sends for this Guid without a null check.
        /// </summary>
        public ZenvoNor.Model.ServerGroup QueryGroup(System.Guid serverGroupIdentifier)
        {
            return base.Channel.QueryGroup(serverGroupIdentifier);
        }
        
        /// <summary>
        /// groupPath is forwarded without trimming or normalizing separators, so it must already
        /// match the format the service expects for the given ViewType.
        /// </summary>
        public ZenvoNor.Model.ServerGroup QueryGroupByPath(ZenvoNor.DataAccess.ViewType viewType, string groupPath)
        {
            return base.Channel.QueryGroupByPath(viewType, groupPath);
        }
        
        /// <summary>
        /// EnumerateGroupTop, EnumerateGroup and EnumerateSubgroup share a result type; which
        /// groups each includes is decided by the service.
        /// </summary>
        public ZenvoNor.Model.ServerGroupCollection EnumerateGroupTop()
        {
            return base.Channel.EnumerateGroupTop();
        }
        
        public ZenvoNor.Model.ServerGroupCollection EnumerateGroup()
        {
            return base.Channel.EnumerateGroup();
        }
        
        /// <summary>
        /// Takes the parent group's Guid and returns the service's list of its subgroups.
        /// </summary>
        public ZenvoNor.Model.ServerGroupCollection EnumerateSubgroup(System.Guid serverGroupIdentifier)
        {
            return base.Channel.EnumerateSubgroup(serverGroupIdentifier);
        }
        
        /// <summary>
        /// Returns a single ServerGroup for the machine, unlike EnumeratePoolGroupByMachineId,
        /// which returns a collection.
        /// </summary>
        public ZenvoNor.Model.ServerGroup GetGroupByMachineId(System.Guid machineIdentifier)
        {
            return base.Channel.GetGroupByMachineId(machineIdentifier);
        }
        
        /// <summary>
        /// The machine Guid is the only input; the collection comes back as deserialized.
        /// </summary>
        public ZenvoNor.Model.ServerGroupCollection EnumeratePoolGroupByMachineId(System.Guid machineIdentifier)
        {
            return base.Channel.EnumeratePoolGroupByMachineId(machineIdentifier);
        }
        
        /// <summary>
        /// The private VLAN Guid is forwarded, and the object is returned as the service sent it.
        /// </summary>
        public ZenvoNor.Model.PrivateVlan QueryPrivateVlan(System.Guid privateVlanId)
        {
            return base.Channel.QueryPrivateVlan(privateVlanId);
        }
        
        /// <summary>
        /// The whole PrivateVlan object is serialized into the request; the string reply is passed
        /// back unparsed.
        /// </summary>
        public string UpdatePrivateVlan(ZenvoNor.Model.PrivateVlan privateVlan)
        {
            return base.Channel.UpdatePrivateVlan(privateVlan);
        }
        
        /// <summary>
        /// Detaches many ports from one VLAN; DisconnectPortFromVlan does the reverse, one port
        /// from many VLANs.
        /// </summary>
        public string DisconnectVlanPort(System.Guid vlanId, System.Guid[] devicePortIds)
        {
            return base.Channel.DisconnectVlanPort(vlanId, devicePortIds);
        }
        
        /// <summary>
        /// The keys are deserialized NetworkDevice objects, so a lookup with a device taken from
        /// another call works only if that type's Equals and GetHashCode compare by value;
        /// iterating the pairs avoids this.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.NetworkDevice, ZenvoNor.UniversalConnector.PortDetail[]> EnumeratePortDetailWithNetworkDeviceByVlanId(System.Guid vlanId)
        {
            return base.Channel.EnumeratePortDetailWithNetworkDeviceByVlanId(vlanId);
        }
        
        /// <summary>
        /// Returns the PortDetail for one device port Guid with no client-side processing.
        /// </summary>
        public ZenvoNor.UniversalConnector.PortDetail QueryPortDetail(System.Guid devicePortId)
        {
            return base.Channel.QueryPortDetail(devicePortId);
        }
        
        /// <summary>
        /// Returns a plain array in one reply; no paging or filtering is done here.
        /// </summary>
        public ZenvoNor.Model.Network[] EnumerateNetwork()
        {
            return base.Channel.EnumerateNetwork();
        }
        
        /// <summary>
        /// The ElementType value and target Guid together pick the target; which networks count as
        /// available is decided by the service.
        /// </summary>
        public ZenvoNor.Model.Network[] EnumerateAvailableNetwork(ZenvoNor.ElementType type, System.Guid targetId)
        {
            return base.Channel.EnumerateAvailableNetwork(type, targetId);
        }
        
        /// <summary>
        /// Lists every network setting the service returns, in one message.
        /// </summary>
        public ZenvoNor.Model.NetworkSetting[] EnumerateNetworkSetting()
        {
            return base.Channel.EnumerateNetworkSetting();
        }
        
        /// <summary>
        /// QueryNetworkSetting and QueryNetworkSettingInfo both take a network Guid; only the
        /// latter also sends isSync.
        /// </summary>
        public ZenvoNor.Model.NetworkSetting QueryNetworkSetting(System.Guid networkId)
        {
            return base.Channel.QueryNetworkSetting(networkId);
        }
        
        public ZenvoNor.Model.NetworkSetting QueryNetworkSettingInfo(System.Guid networkId, bool isSync)
        {
            // isSync is forwarded unchanged; nothing here waits or retries based on it.
            return base.Channel.QueryNetworkSettingInfo(networkId, isSync);
        }
        
        /// <summary>
        /// Arguments that are not ref or out are not updated by a WCF call, so the returned
        /// instance is the only place the service's version of the new setting appears.
        /// </summary>
        public ZenvoNor.Model.NetworkSetting CreateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag)
        {
            return base.Channel.CreateNetworkSetting(networkSetting, tag);
        }
        
        /// <summary>
        /// As with creation, read the returned NetworkSetting rather than the argument to see the
        /// stored result.
        /// </summary>
        public ZenvoNor.Model.NetworkSetting UpdateNetworkSetting(ZenvoNor.Model.NetworkSetting networkSetting, string tag)
        {
            return base.Channel.UpdateNetworkSetting(networkSetting, tag);
        }
        
        /// <summary>
        /// Several network Guids are deleted in one request with no null or empty check here.
        /// </summary>
        public void DeleteNetwork(System.Guid[] networkIds)
        {
            base.Channel.DeleteNetwork(networkIds);
        }
        
        /// <summary>
        /// Returns the tag string for a network Guid as the service sends it.
        /// </summary>
        public string GetTagByNetworkId(System.Guid networkId)
        {
            return base.Channel.GetTagByNetworkId(networkId);
        }
        
        /// <summary>
        /// Keyed by deserialized ServerGroup objects, so the same key-equality caution as
        /// EnumeratePortDetailWithNetworkDeviceByVlanId applies.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerGroup, ZenvoNor.UniversalConnector.VlanDetail[]> EnumerateVlanDetailSettingByNetworkId(System.Guid networkId)
        {
            return base.Channel.EnumerateVlanDetailSettingByNetworkId(networkId);
        }
        
        /// <summary>
        /// Returns VLAN details for a VM server machine Guid in one array.
        /// </summary>
        public ZenvoNor.UniversalConnector.VlanDetail[] EnumerateVlanDetailByVMServerId(System.Guid vmsMachineId)
        {
            return base.Channel.EnumerateVlanDetailByVMServerId(vmsMachineId);
        }
        
        /// <summary>
        /// Lists virtual switches per VM server; EnumerateDistributedVirtualSwitchByDataCenterId
        /// lists them per data center.
        /// </summary>
        public ZenvoNor.Model.NetworkDevice[] EnumerateVirtualSwitchByVMServerId(System.Guid vmsMachineId)
        {
            return base.Channel.EnumerateVirtualSwitchByVMServerId(vmsMachineId);
        }
        
        /// <summary>
        /// The data center Guid is forwarded unchanged.
        /// </summary>
        public ZenvoNor.Model.NetworkDevice[] EnumerateDistributedVirtualSwitchByDataCenterId(System.Guid dataCenterId)
        {
            return base.Channel.EnumerateDistributedVirtualSwitchByDataCenterId(dataCenterId);
        }
        
        /// <summary>
        /// Returns the settings the service links to the group Guid.
        /// </summary>
        public ZenvoNor.Model.NetworkSetting[] EnumerateNetworkSettingByGroupId(System.Guid groupId)
        {
            return base.Channel.EnumerateNetworkSettingByGroupId(groupId);
        }
        
        /// <summary>
        /// Full NetworkSetting objects are sent, not just their Guids, so the request grows with
        /// each setting passed.
        /// </summary>
        public void ConnectNetworkSettingToGroup(System.Guid groupId, ZenvoNor.Model.NetworkSetting[] networkSettings)
        {
            base.Channel.ConnectNetworkSettingToGroup(groupId, networkSettings);
        }
        
        /// <summary>
        /// Mirrors ConnectNetworkSettingToGroup with the same argument shapes.
        /// </summary>
        public void DisconnectNetworkSettingFromGroup(System.Guid groupId, ZenvoNor.Model.NetworkSetting[] networkSettings)
        {
            base.Channel.DisconnectNetworkSettingFromGroup(groupId, networkSettings);
        }
        
        /// <summary>
        /// The result is nested: for example result[key][device] gives a PortDetail array for one
        /// string key and one NetworkDevice, and the inner dictionary carries the same key-equality
        /// caution as other NetworkDevice-keyed results.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<ZenvoNor.Model.NetworkDevice, ZenvoNor.UniversalConnector.PortDetail[]>> GetDifferencePortInfo(System.Guid vlanId, System.Guid[] devicePortIds)
        {
            return base.Channel.GetDifferencePortInfo(vlanId, devicePortIds);
        }
        
        /// <summary>
        /// One port Guid with many VLAN Guids, the reverse of DisconnectVlanPort; the string reply
        /// is not parsed here.
        /// </summary>
        public string DisconnectPortFromVlan(System.Guid portId, System.Guid[] vlanIds)
        {
            return base.Channel.DisconnectPortFromVlan(portId, vlanIds);
        }
        
        /// <summary>
        /// Takes a group Guid and returns the service's VlanDetail array.
        /// </summary>
        public ZenvoNor.UniversalConnector.VlanDetail[] EnumerateNetworkPool(System.Guid groupId)
        {
            return base.Channel.EnumerateNetworkPool(groupId);
        }
        
        /// <summary>
        /// Both Guids are forwarded positionally, so swapping vmModelGroupId and hostId would
        /// compile but query the wrong pair.
        /// </summary>
        public string[] EnumeratePortGroupNameByGroupInfo(System.Guid vmModelGroupId, System.Guid hostId)
        {
            return base.Channel.EnumeratePortGroupNameByGroupInfo(vmModelGroupId, hostId);
        }
        
        /// <summary>
        /// Names come grouped by NetworkType; enum keys compare by value, so lookups by a
        /// NetworkType constant work directly.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.NetworkType, string[]> EnumerateVirtualNetworkNameByGroupInfo(System.Guid groupId, System.Guid hostId)
        {
            return base.Channel.EnumerateVirtualNetworkNameByGroupInfo(groupId, hostId);
        }
        
        /// <summary>
        /// Returns device VLANs for a manager Guid as an array rather than a collection type.
        /// </summary>
        public ZenvoNor.Model.DeviceVlan[] EnumerateDeviceVlanByManagerId(System.Guid managerId)
        {
            return base.Channel.EnumerateDeviceVlanByManagerId(managerId);
        }
        
        /// <summary>
        /// Returns the traffic shaping policies for one VLAN Guid.
        /// </summary>
        public ZenvoNor.Model.TrafficShapingPolicy[] EnumerateTrafficShapingPolicyByVlanId(System.Guid vlanId)
        {
            return base.Channel.EnumerateTrafficShapingPolicyByVlanId(vlanId);
        }
        
        /// <summary>
        /// Lists the real servers for one load balancer group Guid.
        /// </summary>
        public ZenvoNor.UniversalConnector.LBRealServer[] EnumerateLBRealServer(System.Guid targetLbGroupId)
        {
            return base.Channel.EnumerateLBRealServer(targetLbGroupId);
        }
        
        /// <summary>
        /// Releases several targets from one group in a single request; the string reply is handed
        /// back unparsed.
        /// </summary>
        public string ReleaseLBRealServer(System.Guid lbGroupId, System.Guid[] targetIdList)
        {
            return base.Channel.ReleaseLBRealServer(lbGroupId, targetIdList);
        }
        
        /// <summary>
        /// isSync is forwarded unchanged with the group Guid.
        /// </summary>
        public ZenvoNor.UniversalConnector.NetworkDetail[] EnumerateNetworkDetail(System.Guid groupId, bool isSync)
        {
            return base.Channel.EnumerateNetworkDetail(groupId, isSync);
        }

        /// <summary>
        /// Takes no input and returns every VlanSetting the service lists as used.
        /// </summary>
        public ZenvoNor.Model.VlanSetting[] EnumerateUsedVlanInfo()
        {
            return base.Channel.EnumerateUsedVlanInfo();
        }

        /// <summary>
        /// The parameter is named for an address pool; the Guid is forwarded unchanged.
        /// </summary>
        public ZenvoNor.Model.IpAddressDetail QueryIpAddressDetailById(System.Guid ipAddressPoolId)
        {
            return base.Channel.QueryIpAddressDetailById(ipAddressPoolId);
        }

        /// <summary>
        /// Returns one FirewallSetting by Guid without a null check.
        /// </summary>
        public ZenvoNor.Model.FirewallSetting QueryFirewallSetting(System.Guid firewallSettingId)
        {
            return base.Channel.QueryFirewallSetting(firewallSettingId);
        }

        /// <summary>
        /// Returns one FirewallProfile by Guid; EnumerateFirewallProfile returns all of them.
        /// </summary>
        public ZenvoNor.Model.FirewallProfile QueryFirewallProfile(System.Guid firewallProfileId)
        {
            return base.Channel.QueryFirewallProfile(firewallProfileId);
        }

        public ZenvoNor.Model.FirewallProfile[] EnumerateFirewallProfile()
        {
            return base.Channel.EnumerateFirewallProfile();
        }

        /// <summary>
        /// Takes no input; the string reply is passed back unparsed.
        /// </summary>
        public string CollectFirewall()
        {
            return base.Channel.CollectFirewall();
        }

        /// <summary>
        /// The whole NetworkDevice object is serialized into the request, and nothing is returned.
        /// </summary>
        public void CreateFirewall(ZenvoNor.Model.NetworkDevice networkDevice)
        {
            base.Channel.CreateFirewall(networkDevice);
        }

        /// <summary>
        /// Several device Guids are released in one request.
        /// </summary>
        public void ReleaseFirewall(System.Guid[] networkDeviceIds)
        {
            base.Channel.ReleaseFirewall(networkDeviceIds);
        }

        /// <summary>
        /// The result is typed object, so the caller must cast it; a cast to the wrong type throws
        /// InvalidCastException, and the runtime type depends on the types the serializer knows for
        /// this contract.
        /// </summary>
        public object CreateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile)
        {
            return base.Channel.CreateFirewallProfile(firewallProfile);
        }

        /// <summary>
        /// Also returns object, so the same casting rule applies.
        /// </summary>
        public object DeleteFirewallProfile(System.Guid[] firewallProfileIds)
        {
            return base.Channel.DeleteFirewallProfile(firewallProfileIds);
        }

        /// <summary>
        /// Returns object like the other profile-changing calls; nothing here converts it.
        /// </summary>
        public object UpdateFirewallProfile(ZenvoNor.Model.FirewallProfile firewallProfile)
        {
            return base.Channel.UpdateFirewallProfile(firewallProfile);
        }

        /// <summary>
        /// The network Guid is forwarded and the status string returned unparsed.
        /// </summary>
        public string UpdateFirewallSettingStatus(System.Guid networkId)
        {
            return base.Channel.UpdateFirewallSettingStatus(networkId);
        }

        /// <summary>
        /// Same input and output shape as UpdateFirewallSettingStatus; the service decides how the
        /// two differ.
        /// </summary>
        public string ReapplyFirewallSetting(System.Guid networkId)
        {
            return base.Channel.ReapplyFirewallSetting(networkId);
        }

        /// <summary>
        /// The network Guid is forwarded, and the string reply is returned unchanged.
        /// </summary>
        public string ApplyVirtualTenantNetwork(System.Guid networkId)
        {
            return base.Channel.ApplyVirtualTenantNetwork(networkId);
        }

        /// <summary>
        /// Lists all virtual tenant networks; EnumerateVirtualTenantNetworkByControllerId narrows
        /// them by controller Guid.
        /// </summary>
        public ZenvoNor.Model.VirtualTenantNetwork[] EnumerateVirtualTenantNetwork()
        {
            return base.Channel.EnumerateVirtualTenantNetwork();
        }

        public ZenvoNor.Model.VirtualTenantNetwork[] EnumerateVirtualTenantNetworkByControllerId(System.Guid controllerId)
        {
            return base.Channel.EnumerateVirtualTenantNetworkByControllerId(controllerId);
        }

        /// <summary>
        /// Returns the info type rather than the network type; GetVirtualTenantNetworkInfo fetches
        /// one entry by Guid.
        /// </summary>
        public ZenvoNor.Model.VirtualTenantNetworkInfo[] EnumerateVirtualTenantNetworkInfo()
        {
            return base.Channel.EnumerateVirtualTenantNetworkInfo();
        }

        public ZenvoNor.Model.VirtualTenantNetworkInfo GetVirtualTenantNetworkInfo(System.Guid vtnId)
        {
            return base.Channel.GetVirtualTenantNetworkInfo(vtnId);
        }
        
        /// <summary>
        /// EnumerateVxlanScope and EnumerateVxlanScopeInfo take the same server Guid and return the
        /// same element type; any difference comes from the service.
        /// </summary>
        public ZenvoNor.Model.VirtualNetworkScope[] EnumerateVxlanScope(System.Guid serverId)
        {
            return base.Channel.EnumerateVxlanScope(serverId);
        }
        
        public ZenvoNor.Model.VirtualNetworkScope[] EnumerateVxlanScopeInfo(System.Guid serverId)
        {
            return base.Channel.EnumerateVxlanScopeInfo(serverId);
        }
        
        /// <summary>
        /// Returns one scope by its Guid without a null check.
        /// </summary>
        public ZenvoNor.Model.VirtualNetworkScope QueryVirtualNetworkScope(System.Guid scopeId)
        {
            return base.Channel.QueryVirtualNetworkScope(scopeId);
        }
        
        /// <summary>
        /// The OverlayVlanSetting is serialized whole; the string reply is not interpreted.
        /// </summary>
        public string CreateVxlan(ZenvoNor.Model.OverlayVlanSetting vxlanSetting)
        {
            return base.Channel.CreateVxlan(vxlanSetting);
        }
        
        /// <summary>
        /// Deletes one VXLAN per call, unlike the array-based delete methods elsewhere here.
        /// </summary>
        public string DeleteVxlan(System.Guid vxlanId)
        {
            return base.Channel.DeleteVxlan(vxlanId);
        }
        
        /// <summary>
        /// The three strings go out unchanged and the UserAccountType reply is returned without
        /// being checked, so a rejected logon shows as whatever value or exception the service
        /// produces.
        /// </summary>
        public ZenvoNor.UserAccountType LogOn(string userName, string password, string clientInformation)
        {
            return base.Channel.LogOn(userName, password, clientInformation);
        }
        
        /// <summary>
        /// Sends a request over the shared channel only; it does not close the client, so Close or
        /// Abort must still be called to release the channel.
        /// </summary>
        public void LogOff()
        {
            base.Channel.LogOff();
        }
        
        /// <summary>
        /// Returns one License summary object as the service builds it.
        /// </summary>
        public ZenvoNor.Model.License GetLicenseSummary()
        {
            return base.Channel.GetLicenseSummary();
        }
        
        /// <summary>
        /// Returns every license entry in one array.
        /// </summary>
        public ZenvoNor.Model.License[] EnumerateLicense()
        {
            return base.Channel.EnumerateLicense();
        }
        
        /// <summary>
        /// The key string is forwarded without trimming or format checks.
        /// </summary>
        public void AddLicense(string licenseKey)
        {
            base.Channel.AddLicense(licenseKey);
        }
        
        /// <summary>
        /// The key must match the stored one exactly as the service compares it, since nothing here
        /// normalizes it.
        /// </summary>
        public void DeleteLicense(string licenseKey)
        {
            base.Channel.DeleteLicense(licenseKey);
        }
        
        /// <summary>
        /// roles is nested: an outer string key maps to a dictionary from Guid to UserAccountType,
        /// and the whole structure is serialized with the account in one request.
        /// </summary>
        public void UpdateUserAccount(ZenvoNor.Model.UserAccount userAccount, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UserAccountType>> roles, bool updatePassword)
        {
            base.Channel.UpdateUserAccount(userAccount, roles, updatePassword);
        }
        
        /// <summary>
        /// Returns the account for the Guid as the service sends it.
        /// </summary>
        public ZenvoNor.Model.UserAccount QueryUserAccount(System.Guid userAccountIdentifier)
        {
            return base.Channel.QueryUserAccount(userAccountIdentifier);
        }
        
        /// <summary>
        /// The RoleInfo object is sent whole and nothing comes back.
        /// </summary>
        public void CreateRoleInfo(ZenvoNor.UniversalConnector.RoleInfo roleInfo)
        {
            base.Channel.CreateRoleInfo(roleInfo);
        }
        
        /// <summary>
        /// Same argument shape as CreateRoleInfo; whether the role exists is checked by the
        /// service, not here.
        /// </summary>
        public void UpdateRoleInfo(ZenvoNor.UniversalConnector.RoleInfo roleInfo)
        {
            base.Channel.UpdateRoleInfo(roleInfo);
        }
        
        /// <summary>
        /// Returns one RoleInfo by Guid without a null check.
        /// </summary>
        public ZenvoNor.UniversalConnector.RoleInfo QueryRoleInfo(System.Guid roleInfoIdentifier)
        {
            return base.Channel.QueryRoleInfo(roleInfoIdentifier);
        }
        
        /// <summary>
        /// Several role Guids are deleted in one request.
        /// </summary>
        public void DeleteRoleInfo(System.Guid[] roleInfoIdentifierList)
        {
            base.Channel.DeleteRoleInfo(roleInfoIdentifierList);
        }
        
        /// <summary>
        /// Returns every RoleInfo the service lists.
        /// </summary>
        public ZenvoNor.UniversalConnector.RoleInfo[] EnumerateRoleInfo()
        {
            return base.Channel.EnumerateRoleInfo();
        }
        
        /// <summary>
        /// Returns the roles assigned to the account; EnumerateUnusedRoleInfoByUserAccountId
        /// returns the rest as the service defines them.
        /// </summary>
        public ZenvoNor.UniversalConnector.RoleInfo[] EnumerateRoleInfoByUserAccountId(System.Guid userAccountIdentifier)
        {
            return base.Channel.EnumerateRoleInfoByUserAccountId(userAccountIdentifier);
        }
        
        public ZenvoNor.UniversalConnector.RoleInfo[] EnumerateUnusedRoleInfoByUserAccountId(System.Guid userAccountIdentifier)
        {
            return base.Channel.EnumerateUnusedRoleInfoByUserAccountId(userAccountIdentifier);
        }
        
        /// <summary>
        /// The group-based pair mirrors the account-based pair with a group Guid as the key.
        /// </summary>
        public ZenvoNor.UniversalConnector.RoleInfo[] EnumerateRoleInfoByGroupId(System.Guid groupIdentifier)
        {
            return base.Channel.EnumerateRoleInfoByGroupId(groupIdentifier);
        }
        
        public ZenvoNor.UniversalConnector.RoleInfo[] EnumerateUnusedRoleInfoByGroupId(System.Guid groupIdentifier)
        {
            return base.Channel.EnumerateUnusedRoleInfoByGroupId(groupIdentifier);
        }
        
        /// <summary>
        /// The Guid array is forwarded as given; whether it replaces or extends the account's roles
        /// is decided by the service.
        /// </summary>
        public void SetRoleInfoToUser(System.Guid userAccountIdentifier, System.Guid[] roleInfoIdentifier)
        {
            base.Channel.SetRoleInfoToUser(userAccountIdentifier, roleInfoIdentifier);
        }
        
        /// <summary>
        /// Same shape as SetRoleInfoToUser, keyed by group Guid.
        /// </summary>
        public void SetRoleInfoToGroup(System.Guid groupIdentifier, System.Guid[] roleInfoIdentifier)
        {
            base.Channel.SetRoleInfoToGroup(groupIdentifier, roleInfoIdentifier);
        }
        
        /// <summary>
        /// Reverse lookup: the groups that use one role Guid.
        /// </summary>
        public ZenvoNor.Model.ServerGroupCollection EnumerateGroupByRoleInfoId(System.Guid roleInfoIdentifier)
        {
            return base.Channel.EnumerateGroupByRoleInfoId(roleInfoIdentifier);
        }
        
        /// <summary>
        /// Settings arrive as string pairs, so any numeric or boolean value must be parsed by the
        /// caller.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> EnumerateEnvironmentSettings()
        {
            return base.Channel.EnumerateEnvironmentSettings();
        }
        
        /// <summary>
        /// The whole dictionary is sent in one request; keys are not validated here.
        /// </summary>
        public void UpdateEnvironmentSettings(System.Collections.Generic.Dictionary<string, string> settings)
        {
            base.Channel.UpdateEnvironmentSettings(settings);
        }
        
        /// <summary>
        /// Takes the settings dictionary itself, so values can be passed without first calling
        /// UpdateEnvironmentSettings.
        /// </summary>
        public void SendTestMail(System.Collections.Generic.Dictionary<string, string> settings)
        {
            base.Channel.SendTestMail(settings);
        }
        
        /// <summary>
        /// The Manager object and a separate manager Guid are both forwarded; they are not
        /// cross-checked here.
        /// </summary>
        public string CreateManager(ZenvoNor.Model.Manager manager, System.Guid managerIdentifier)
        {
            return base.Channel.CreateManager(manager, managerIdentifier);
        }
        
        /// <summary>
        /// updatePassword is a plain flag forwarded with the manager and its Guid.
        /// </summary>
        public string UpdateManager(ZenvoNor.Model.Manager manager, System.Guid managerIdentifier, bool updatePassword)
        {
            return base.Channel.UpdateManager(manager, managerIdentifier, updatePassword);
        }
        
        /// <summary>
        /// Deletes one manager per call and returns the service's string unparsed.
        /// </summary>
        public string DeleteManager(System.Guid managerIdentifier)
        {
            return base.Channel.DeleteManager(managerIdentifier);
        }
        
        /// <summary>
        /// Returns one Manager by Guid without a null check.
        /// </summary>
        public ZenvoNor.Model.Manager QueryManager(System.Guid managerIdentifier)
        {
            return base.Channel.QueryManager(managerIdentifier);
        }
        
        /// <summary>
        /// EnumerateManager, EnumerateManagerByType and EnumerateManagerByMachineId share a result
        /// type and differ only in the filter sent.
        /// </summary>
        public ZenvoNor.Model.ManagerCollection EnumerateManager()
        {
            return base.Channel.EnumerateManager();
        }
        
        public ZenvoNor.Model.ManagerCollection EnumerateManagerByType(ZenvoNor.ManagerType managerType)
        {
            return base.Channel.EnumerateManagerByType(managerType);
        }
        
        public ZenvoNor.Model.ManagerCollection EnumerateManagerByMachineId(System.Guid machineIdentifier)
        {
            return base.Channel.EnumerateManagerByMachineId(machineIdentifier);
        }
        
        /// <summary>
        /// Returns a single Manager for a VM server machine Guid.
        /// </summary>
        public ZenvoNor.Model.Manager GetVMServerManagerByVmsMachineId(System.Guid vmServerMachineIdentifier)
        {
            return base.Channel.GetVMServerManagerByVmsMachineId(vmServerMachineIdentifier);
        }
        
        /// <summary>
        /// Takes no input and returns the logical machines as an array.
        /// </summary>
        public ZenvoNor.Model.Machine[] EnumerateLogicalMachine()
        {
            return base.Channel.EnumerateLogicalMachine();
        }
        
        /// <summary>
        /// Both keys and values are MachineDetail objects, so lookups by key depend on that type's
        /// equality; iterating the pairs avoids this.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineDetail> EnumerateLogicalMachineDetail()
        {
            return base.Channel.EnumerateLogicalMachineDetail();
        }
        
        /// <summary>
        /// Same dictionary shape as EnumerateLogicalMachineDetail, limited to one machine Guid.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineDetail> GetLogicalMachineDetail(System.Guid machineIdentifier)
        {
            return base.Channel.GetLogicalMachineDetail(machineIdentifier);
        }
        
        /// <summary>
        /// deleteDisk is forwarded as given; host Guids go in one array for the group.
        /// </summary>
        public string DeleteRunningVirtualMachines(System.Guid groupId, System.Guid[] hostIdList, bool deleteDisk)
        {
            return base.Channel.DeleteRunningVirtualMachines(groupId, hostIdList, deleteDisk);
        }
        
        /// <summary>
        /// The Machine object and three Guids are forwarded positionally; sourceMachineId,
        /// vmsMachineId and datastoreId share a type, so a swap compiles silently.
        /// </summary>
        public string CopyVirtualMachine(ZenvoNor.Model.Machine copyMahine, System.Guid sourceMachineId, System.Guid vmsMachineId, System.Guid datastoreId)
        {
            return base.Channel.CopyVirtualMachine(copyMahine, sourceMachineId, vmsMachineId, datastoreId);
        }
        
        /// <summary>
        /// Returns machine details linked to one disk volume Guid.
        /// </summary>
        public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailByDiskVolumeId(System.Guid diskvolumeId)
        {
            return base.Channel.EnumerateMachineDetailByDiskVolumeId(diskvolumeId);
        }

        /// <summary>
        /// The ElementType and target Guid pick the profile's owner.
        /// </summary>
        public ZenvoNor.Model.CustomProfile GetHostProfile(ZenvoNor.ElementType type, System.Guid targetId)
        {
            return base.Channel.GetHostProfile(type, targetId);
        }

        public ZenvoNor.Model.CustomProfile SetHostProfile(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords)
        {
            // updatePasswords is forwarded as a string-to-bool dictionary; no key is checked here.
            return base.Channel.SetHostProfile(type, targetId, hostProfile, updatePasswords);
        }

        /// <summary>
        /// Control machine features.
        /// </summary>
        /// <param name="machineIdentifier">The machine identifier of machine on which to control.</param>
        /// <param name="funcValue">The functions.</param>
        /// <param name="enable">true is enable, false is not enable.</param>
        public void ControlFeature(System.Guid machineIdentifier, ZenvoNor.SSCSupportFeatures funcValue, bool enable)
        {
            // The same call serves both directions: enable true turns the feature on and false
            // turns it off.
            base.Channel.ControlFeature(machineIdentifier, funcValue, enable);
        }

        /// <summary>
        /// Gets the list of disabled features of the specific machine. 
        /// </summary>
        /// <param name="machineId">ID of the target server.</param>
        /// <returns>NotSupportedFeature[]. Returns M::S::NotSupportedFeature[] which disabled features are.</returns>
        public ZenvoNor.Model.NotSupportedFeature[] GetDisabledFeature(System.Guid machineId)
        {
            // The machine Guid is forwarded and the array is returned unchanged.
            return base.Channel.GetDisabledFeature(machineId);
        }
		
		/// <summary>
        /// Comprehensive diagnosis hardware parts status with machine  
        /// </summary>
        /// <param name="machineId">server Id.</param>
        /// <param name="isFlagForHWStutas">if it's a force inquire, false: inquire all the parts status and refresh the cache; true: get status from cache directly.</param>
        /// <returns>returns a string contains all server parts code by sequence.</returns>
        public string ComprehensiveDiagnosisHardwarePartsStatus(System.Guid machineId, bool isFlagForHWStutas)
        {
            // The cache flag is forwarded as given; no caching happens in this class.
            return base.Channel.ComprehensiveDiagnosisHardwarePartsStatus(machineId,isFlagForHWStutas);
        }
        
        /// <summary>
        /// Gets the list of HostProfile.
        /// </summary>
        /// <returns>Returns M::S::HostProfile[].</returns>
        public ZenvoNor.Model.CustomProfile[] EnumerateHostProfile()
        {
            // Takes no input and returns every profile in one array.
            return base.Channel.EnumerateHostProfile();
        }

        /// <summary>
        /// Gets the list of HostProfile to reference form target type and ID.
        /// </summary>
        /// <param name="targetId">ID of the target.</param>
        /// <param name="targetType">The target type.</param>
        /// <returns>Returns The collection of M::S::HostProfile[].</returns>
        public ZenvoNor.Model.CustomProfile[] EnumerateReferenceHostProfile(System.Guid targetId, ZenvoNor.ElementType targetType)
        {
            // Argument order is target Guid then type, the reverse of GetHostProfile; the compiler
            // rejects a swap because the types differ.
            return base.Channel.EnumerateReferenceHostProfile(targetId, targetType);
        }

        /// <summary>
        /// Create a HostProfile.
        /// </summary>
        /// <param name="hostProfile">the HostProfile to create.</param>
        /// <param name="updatePasswords">Updated setting.</param>
        /// <returns>Return the M::S::HostProfile which created just now.</returns>
        public ZenvoNor.Model.CustomProfile CreateHostProfile(ZenvoNor.Model.CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords)
        {
            // The profile and password flags are sent together in one request.
            return base.Channel.CreateHostProfile(hostProfile, updatePasswords);
        }

        /// <summary>
        /// Delete one or multiple HostProfile.
        /// </summary>
        /// <param name="hostProfileIdList">the list(s) of CustomProfile id.</param>
        public void DeleteHostProfile(System.Guid[] hostProfileIdList)
        {
            // Several profile Guids are deleted in one request without a null check.
            base.Channel.DeleteHostProfile(hostProfileIdList);
        }

        /// <summary>
        /// Update one HostProfile.
        /// </summary>
        /// <param name="hostProfile">HostProfile to modify.</param>
        /// <param name="updatePasswords">Updated setting.</param>
        /// <returns>Return the M::S::HostProfile to be modified.</returns>
        public ZenvoNor.Model.CustomProfile UpdateHostProfile(ZenvoNor.Model.CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords)
        {
            // The returned profile, not the argument, reflects what the service stored, since the
            // argument is not updated by the call.
            return base.Channel.UpdateHostProfile(hostProfile, updatePasswords);
        }

        /// <summary>
        /// Gets the list of named machine profile.
        /// </summary>
        /// <returns>Returns M::S::MachineProfile[].</returns>
        public ZenvoNor.Model.MachineProfile[] EnumerateNamedMachineProfile()
        {
            // Takes no input and returns all named machine profiles.
            return base.Channel.EnumerateNamedMachineProfile();
        }

        /// <summary>
        /// Create a named machine profile.
        /// </summary>
        /// <param name="machineProfile">the named machine profile to create.</param>
        /// <returns>Return the M::S::MachineProfile which created just now.</returns>
        public ZenvoNor.Model.MachineProfile CreateNamedMachineProfile(ZenvoNor.Model.MachineProfile machineProfile)
        {
            // The created profile comes back as the return value; the argument object is left
            // unchanged.
            return base.Channel.CreateNamedMachineProfile(machineProfile);
        }

        /// <summary>
        /// Delete one or multiple named machine profile.
        /// </summary>
        /// <param name="machineProfileIdList">the list(s) of named machine profile id.</param>
        public void DeleteNamedMachineProfile(System.Guid[] machineProfileIdList)
        {
            // Several profile Guids go in one request.
            base.Channel.DeleteNamedMachineProfile(machineProfileIdList);
        }

        /// <summary>
        /// Update one named machine profile.
        /// </summary>
        /// <param name="machineProfile">named machine profile to modify.</param>
        /// <returns>Return the M::S::MachineProfile to be modified.</returns>
        public ZenvoNor.Model.MachineProfile UpdateNamedMachineProfile(ZenvoNor.Model.MachineProfile machineProfile)
        {
            // Read the return value to see the stored profile.
            return base.Channel.UpdateNamedMachineProfile(machineProfile);
        }

        /// <summary>
        /// Gets the list of named machine profile references.
        /// </summary>
        /// <returns>Returns The collection of M::S::MachineProfileSetting[].</returns>
        public ZenvoNor.Model.MachineProfileSetting[] EnumerateReferenceMachineProfile()
        {
            // Takes no input; EnumerateReferenceMachineProfileByTargetId narrows the same result
            // type by target.
            return base.Channel.EnumerateReferenceMachineProfile();
        }

        /// <summary>
        /// Gets a MachineProfile.
        /// </summary>
        /// <param name="namedMachineProfileId">the identifier of MachineProfile.</param>
        /// <returns>Return the M::S::MachineProfile instance.</returns>
        public ZenvoNor.Model.MachineProfile GetNamedMachineProfileById(System.Guid namedMachineProfileId)
        {
            // Returns one profile by Guid without a null check.
            return base.Channel.GetNamedMachineProfileById(namedMachineProfileId);
        }
        
        /// <summary>
        /// Gets the list of named machine profile to reference form target type and ID.
        /// </summary>
        /// <param name="type">type of the target to list up.</param>
        /// <param name="targetId">ID of the target to list up.</param>
        /// <returns>Returns The collection of M::S::MachineProfileSetting[].</returns>
        public ZenvoNor.Model.MachineProfileSetting[] EnumerateReferenceMachineProfileByTargetId(ZenvoNor.ElementType type, System.Guid targetId)
        {
            // Here type comes before the target Guid, matching GetHostProfile's order.
            return base.Channel.EnumerateReferenceMachineProfileByTargetId(type, targetId);
        }

        /// <summary>
        /// Returns the address definitions for one machine Guid.
        /// </summary>
        public ZenvoNor.Model.IpAddressDefinition[] EnumerateIPAddressInfoByMachineId(System.Guid machineIdentifier)
        {
            return base.Channel.EnumerateIPAddressInfoByMachineId(machineIdentifier);
        }

        /// <summary>
        /// Reboot server by ID list.
        /// </summary>
        /// <param name="machineIdentifierList">The list of machines to reboot.</param>
        public string RebootMachine(System.Guid[] machineIdentifierList)
        {
            // All machines go in one request; the returned string is not parsed here.
            return base.Channel.RebootMachine(machineIdentifierList);
        }

        /// <summary>
        /// Reboot server by machine identifiers, and set the estimated time dynamically.
        /// </summary>
        /// <param name="machineIdentifierList">The list of machines to reboot.</param>
        /// <param name="info">Set the estimated time dynamically.The point set to start time.
        /// (point start from 1, but have not 7.[1,5])
        /// 1:Power off (in mSec) -> start up time.
        /// 2:Start up -> target VM arrange time.
        /// 3:target VM arrange -> target VM pool time.
        /// 4:target VM pool -> LB arrange time.
        /// 5:LB arrange -> LB connect time.
        /// </param>
        public string RebootMachineWithInfo(System.Guid[] machineIdentifierList, System.Collections.Generic.Dictionary<string, int> info)
        {
            // The info dictionary is sent unchanged; no check limits its keys to the points listed
            // above.
            return base.Channel.RebootMachineWithInfo(machineIdentifierList, info);
        }

        /// <summary>
        /// Suspend server by ID list.
        /// </summary>
        /// <param name="machineIdentifierList">The list of machines to suspend.</param>
        public string SuspendMachine(System.Guid[] machineIdentifierList)
        {
            // Same shape as RebootMachine, with the string reply passed back unparsed.
            return base.Channel.SuspendMachine(machineIdentifierList);
        }

        /// <summary>
        /// Start up server by ID list.
        /// </summary>
        /// <param name="machineIdentifierList">The list of machines to start up.</param>
        public string StartupMachine(System.Guid[] machineIdentifierList)
        {
            // StartupMachineWithInfo is the variant that also sends timing info.
            return base.Channel.StartupMachine(machineIdentifierList);
        }

        /// <summary>
        /// Start up server by machine identifiers, and set the estimated time dynamically.
        /// </summary>
        /// <param name="machineIdentifierList">The list of machines to start up.</param>
        /// <param name="info">Set the estimated time dynamically.The point set to start time.
        /// (point start from 1, but have not 7.[1,5])
        /// 1:Power off (in mSec) -> start up time.
        /// 2:Start up -> target VM arrange time.
        /// 3:target VM arrange -> target VM pool time.
        /// 4:target VM pool -> LB arrange time.
        /// 5:LB arrange -> LB connect time.
        /// </param>
        public string StartupMachineWithInfo(System.Guid[] machineIdentifierList, System.Collections.Generic.Dictionary<string, int> info)
        {
            // As with RebootMachineWithInfo, the keys and values of info are not validated before
            // sending.
            return base.Channel.StartupMachineWithInfo(machineIdentifierList, info);
        }

        /// <summary>
        /// Shutdown server by ID list.
        /// </summary>
        /// <param name="machineIdentifierList">The list of machines to shut down.</param>
        public string ShutdownMachine(System.Guid[] machineIdentifierList)
        {
            // Same input and output shape as the other power calls.
            return base.Channel.ShutdownMachine(machineIdentifierList);
        }

        /// <summary>
        /// Gets the list of PlacementRestrictionDetail.
        /// </summary>
        /// <param name="groupId">the group identifier.</param>
        /// <returns>Returns M::S::PlacementRestrictionDetail[].</returns>
        public ZenvoNor.Model.PlacementRestrictionDetail[] EnumerateLegacyRestriction(System.Guid groupId)
        {
            // Returns the restriction details for one group Guid.
            return base.Channel.EnumerateLegacyRestriction(groupId);
        }
        
        /// <summary>
        /// Verifies PlacementRestriction of specified Group and returns validation result.
        /// </summary>
        /// <param name="groupId">the group identifier.</param>
        /// <returns>Returns the validation result for each PlacementRestriction.</returns>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.PlacementRestriction, ZenvoNor.OptimalPlacement.RestrictionErrorType> VerifyPlacementRestriction(System.Guid groupId)
        {
            // Keys are deserialized PlacementRestriction objects, so iterate the pairs rather than
            // look up by another instance; values are enum results that compare by value.
            return base.Channel.VerifyPlacementRestriction(groupId);
        }

        /// <summary>
        /// Gets the list of the RestrictionGroup by restriction group type.
        /// </summary>
        /// <param name="parentId">ID of the parent.</param>
        /// <param name="type">The restriction group type.</param>
        /// <returns>Returns M::S::RestrictionGroup[] which meets the specified condition.</returns>
        public ZenvoNor.Model.RestrictionGroup[] EnumerateRestrictionGroup(System.Guid parentId, ZenvoNor.RestrictionGroupType type)
        {
            // The parent Guid and group type together form the filter sent to the service.
            return base.Channel.EnumerateRestrictionGroup(parentId, type);
        }
        
        /// <summary>
        /// Gets the RestrictionGroup by ID.
        /// </summary>
        /// <param name="restGroupId">ID of the restriction group.</param>
        /// <returns>Returns M::S::RestrictionGroup.</returns>
        public ZenvoNor.Model.RestrictionGroup GetRestrictionGroupById(System.Guid restGroupId)
        {
            // Returns one restriction group by Guid without a null check.
            return base.Channel.GetRestrictionGroupById(restGroupId);
        }
    }
