// Part of the management-server stand-in: the network devices (TBL_NetworkDevice: firewalls, switches,
// virtual and distributed switches, related to machines by TBL_NetworkDeviceRelation, in datacenters
// by TBL_PhysicalGroupRelation, under managers by TBL_ManagerRelation), their ports (TBL_DevicePort, a
// machine's NIC connected by TBL_PortRelation), the private VLANs of a
// distributed switch (its VLANs of the type Private), the VLANs and networks seen from a VM server or
// a group, the virtual tenant networks that the networks' settings define (with their bridges, routers
// and their controller's switches that hold the bridges' VLANs), and the collect and
// firewall jobs (recorded as finished; the stand-in commands no device).
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private const string PrivateTypeKey = "PrivateType";
        private const string GroupVirtualNetworksKey = "VirtualNetworks";

        /// <summary>The network devices related to the element: on a machine, in a datacenter, under a manager.</summary>
        private static List<NetworkDevice> DevicesOf(Transaction t, Guid targetId)
        {
            HashSet<Guid> ids = new HashSet<Guid>(Relations(t, "NetworkDevice").Where(r => r.Value == targetId).Select(r => r.Key)
                .Concat(Relations(t, "PhysicalGroup").Concat(Relations(t, "Manager")).Where(r => r.Key == targetId).Select(r => r.Value)));
            return t.GetDao<Dao.NetworkDevice>().Enumerate(ids).ToList();
        }

        /// <summary>The VLANs related to the switch.</summary>
        private static List<DeviceVlan> VlansOf(Transaction t, Guid switchId)
        {
            Dao.Vlan dao = t.GetDao<Dao.Vlan>();
            return dao.Enumerate().ToList().Where(v => dao.EnumerateTargetIds(v.Identifier).Contains(switchId)).ToList();
        }

        private static NetworkDevice ReadDevice(Transaction t, Guid id, string what)
        {
            NetworkDevice device = t.GetDao<Dao.NetworkDevice>().Read(id);
            if (device == null)
            {
                throw NotFound(what, id);
            }
            return device;
        }

        /// <summary>
        /// The port with what is connected to it: the NIC (a part related to the port in TBL_PortRelation)
        /// and the machine whose NIC it is (through the machine's parts group, else related to the machine itself).
        /// </summary>
        private static PortDetail PortDetailOf(Transaction t, DevicePort port)
        {
            PortDetail detail = new PortDetail { DevicePort = port };
            detail.Parts = t.GetDao<Dao.Parts>().Enumerate(Ids(t, "SELECT TargetId FROM TBL_PortRelation WHERE PortId = @Id", port.Identifier)).FirstOrDefault();
            if (detail.Parts != null)
            {
                List<KeyValuePair<Guid, Guid>> groups = Relations(t, "PartsGroup");
                HashSet<Guid> holders = new HashSet<Guid>(groups.Where(r => r.Value == detail.Parts.Identifier).Select(r => r.Key));
                detail.Machine = t.GetDao<Dao.Machine>().Enumerate(groups.Where(r => holders.Contains(r.Key)).Select(r => r.Value)
                    .Concat(RelatedIds(t, "Machine", detail.Parts.Identifier)).Distinct().ToList()).FirstOrDefault();
            }
            return detail;
        }

        /// <summary>The ports of the network device (those whose parent or device it is), by name, each with what is connected to it.</summary>
        public PortDetail[] EnumeratePortDetailByNetworkDeviceId(Guid networkDeviceId)
        {
            return Read(t => t.GetDao<Dao.DevicePort>().Enumerate(Ids(t, "SELECT Identifier FROM TBL_DevicePort WHERE ParentId = @Id OR NetworkDeviceId = @Id", ReadDevice(t, networkDeviceId, "Network device").Identifier))
                .OrderBy(p => p.Name, StringComparer.Ordinal).Select(p => PortDetailOf(t, p)).ToArray());
        }

        /// <summary>The port with what is connected to it.</summary>
        public PortDetail QueryPortDetail(Guid devicePortId)
        {
            return Read(t =>
            {
                DevicePort port = t.GetDao<Dao.DevicePort>().Read(devicePortId);
                if (port == null)
                {
                    throw NotFound("Port", devicePortId);
                }
                return PortDetailOf(t, port);
            });
        }

        /// <summary>
        /// Registers the firewall (a network device of the type Firewall, managed); one sent with no name
        /// (the web console's add, by its address) is named by its address, as ssc register hardware names it.
        /// </summary>
        public void CreateFirewall(NetworkDevice networkDevice)
        {
            Change(t =>
            {
                networkDevice.Type = NetworkDeviceType.Firewall;
                networkDevice.ManagedStatus = ManagedStatus.Managed;
                if (string.IsNullOrEmpty(networkDevice.Name) && networkDevice.IpAddress != null)
                {
                    networkDevice.Name = networkDevice.IpAddress.ToString();
                }
                if (networkDevice.Identifier == Guid.Empty)
                {
                    networkDevice.Identifier = Guid.NewGuid();
                }
                t.GetDao<Dao.NetworkDevice>().Create(networkDevice);
            });
        }

        /// <summary>Releases the firewalls from management (their rows and relations).</summary>
        public void ReleaseFirewall(Guid[] networkDeviceIds)
        {
            Change(t =>
            {
                foreach (Guid id in networkDeviceIds ?? new Guid[0])
                {
                    ReadDevice(t, id, "Firewall");
                    t.GetDao<Dao.NetworkDevice>().Delete(id);
                }
            });
        }

        public void UpdateNetworkDevice(NetworkDevice[] networkDevice, bool updatePassword)
        {
            Change(t =>
            {
                foreach (NetworkDevice device in networkDevice ?? new NetworkDevice[0])
                {
                    ReadDevice(t, device.Identifier, "Network device");
                    t.GetDao<Dao.NetworkDevice>().Update(device, updatePassword);
                }
            });
        }

        public NetworkDeviceCollection EnumerateNetworkDeviceByMachineIdAndType(Guid machineIdentifier, NetworkDeviceType networkDeviceType)
        {
            NetworkDeviceCollection devices = new NetworkDeviceCollection();
            devices.AddRange(Read(t => DevicesOf(t, ReadMachine(t, machineIdentifier).Identifier).Where(d => d.Type == networkDeviceType).ToList()));
            return devices;
        }

        /// <summary>The switches of the VM server: those of the machine and those the providers relate to its VM server manager.</summary>
        private static List<NetworkDevice> SwitchesOfVMServer(Transaction t, Guid vmsMachineId)
        {
            Manager manager = VMServerManager(t, ReadMachine(t, vmsMachineId).Identifier);
            return DevicesOf(t, vmsMachineId).Concat(manager == null ? new List<NetworkDevice>() : DevicesOf(t, manager.Identifier))
                .GroupBy(d => d.Identifier).Select(g => g.First()).ToList();
        }

        /// <summary>The VM server's virtual switches and the distributed switches it is on.</summary>
        public NetworkDevice[] EnumerateVirtualSwitchByVMServerId(Guid vmsMachineId)
        {
            return Read(t => SwitchesOfVMServer(t, vmsMachineId)
                .Where(d => d.Type == NetworkDeviceType.VirtualSwitch || d.Type == NetworkDeviceType.DistributedVirtualSwitch).ToArray());
        }

        public NetworkDevice[] EnumerateDistributedVirtualSwitchByDataCenterId(Guid dataCenterId)
        {
            return Read(t => DevicesOf(t, dataCenterId).Where(d => d.Type == NetworkDeviceType.DistributedVirtualSwitch).ToArray());
        }

        /// <summary>The VLANs (port groups) of the VM server's switches.</summary>
        public DeviceVlanCollection EnumerateDeviceVlanByVMServerId(Guid vmsMachineIdentifier)
        {
            return Read(t => Vlans(EnumerateVlanDetails(t, vmsMachineIdentifier).Select(d => d.DeviceVlan)));
        }

        public DeviceVlan[] EnumerateDeviceVlanByManagerId(Guid managerId)
        {
            return Read(t => Vlans(DevicesOf(t, managerId).SelectMany(d => VlansOf(t, d.Identifier))).ToArray());
        }

        /// <summary>The networks whose VLAN definitions name the VLAN on the switch.</summary>
        private static Network NetworkOfVlan(Transaction t, DeviceVlan vlan, NetworkDevice device)
        {
            return t.GetDao<Dao.Network>().Enumerate().Select(ToSetting).Where(s => (s.VlanDefinitions ?? new VlanDefinition[0])
                .Any(v => string.Equals(v.Name, vlan.Name, StringComparison.OrdinalIgnoreCase) && (string.IsNullOrEmpty(v.SwitchName) || string.Equals(v.SwitchName, device.Name, StringComparison.OrdinalIgnoreCase))))
                .Select(s => s.Network).FirstOrDefault();
        }

        private static List<VlanDetail> EnumerateVlanDetails(Transaction t, Guid vmsMachineId)
        {
            List<VlanDetail> details = new List<VlanDetail>();
            foreach (NetworkDevice device in SwitchesOfVMServer(t, vmsMachineId))
            {
                foreach (DeviceVlan vlan in VlansOf(t, device.Identifier))
                {
                    details.Add(new VlanDetail { DeviceVlan = vlan, SwitchId = device.Identifier, SwitchName = device.Name, Network = NetworkOfVlan(t, vlan, device) });
                }
            }
            return details;
        }

        /// <summary>Each VLAN of the VM server's switches with its switch and the network that uses it.</summary>
        public VlanDetail[] EnumerateVlanDetailByVMServerId(Guid vmsMachineId)
        {
            return Read(t => EnumerateVlanDetails(t, vmsMachineId).ToArray());
        }

        /// <summary>The VLANs of the networks the group uses, each with its switch and network.</summary>
        public VlanDetail[] EnumerateNetworkPool(Guid groupId)
        {
            return Read(t =>
            {
                List<NetworkDevice> devices = t.GetDao<Dao.NetworkDevice>().Enumerate().ToList();
                List<VlanDetail> details = new List<VlanDetail>();
                foreach (NetworkSetting setting in GroupNetworks(t, ReadGroup(t, groupId)))
                {
                    foreach (VlanDefinition definition in setting.VlanDefinitions ?? new VlanDefinition[0])
                    {
                        NetworkDevice device = devices.FirstOrDefault(d => string.Equals(d.Name, definition.SwitchName, StringComparison.OrdinalIgnoreCase));
                        DeviceVlan vlan = device == null ? null : VlansOf(t, device.Identifier).FirstOrDefault(v => string.Equals(v.Name, definition.Name, StringComparison.OrdinalIgnoreCase));
                        details.Add(new VlanDetail { Network = setting.Network, DeviceVlan = vlan, SwitchId = device == null ? Guid.Empty : device.Identifier, SwitchName = definition.SwitchName });
                    }
                }
                return details.ToArray();
            });
        }

        /// <summary>The group's VM model connects its VMs' NICs to the virtual networks named, in their order.</summary>
        public void SetVirtualNetworkDefinitionToGroup(Guid groupIdentifier, VirtualNetworkDefinitionCollection virtualNetworkList)
        {
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, groupIdentifier);
                group.ExtendedParameters[GroupVirtualNetworksKey] = ToXml((virtualNetworkList ?? new VirtualNetworkDefinitionCollection()).ToArray());
                t.GetDao<Dao.ServerGroup>().Update(group);
            });
        }

        /// <summary>Creates the private VLAN on the distributed switch (a VLAN of the type Private); answers the job's number.</summary>
        public string CreatePrivateVlan(PrivateVlan privateVlan, Guid dvSwitchId)
        {
            string job = null;
            Change(t =>
            {
                NetworkDevice device = ReadDevice(t, dvSwitchId, "Distributed switch");
                DeviceVlan vlan = new DeviceVlan { Identifier = Guid.NewGuid(), Name = privateVlan.Name, Type = VlanType.Private, VlanId = privateVlan.PrimaryId, SecondaryId = privateVlan.SecondaryId };
                vlan.ExtendedParameters[PrivateTypeKey] = privateVlan.PrivateType.ToString();
                t.GetDao<Dao.Vlan>().Create(vlan);
                t.GetDao<Dao.Vlan>().Relate(vlan.Identifier, device.Identifier);
                job = RecordJob(t, "Create private VLAN " + privateVlan.Name, device.Identifier, device.Name);
            });
            return job;
        }

        public string DeletePrivateVlan(Guid[] privateVlanIds, Guid dvSwitchId)
        {
            string job = null;
            Change(t =>
            {
                NetworkDevice device = ReadDevice(t, dvSwitchId, "Distributed switch");
                foreach (Guid id in privateVlanIds ?? new Guid[0])
                {
                    ReadVlan(t, id);
                    t.GetDao<Dao.Vlan>().Delete(id);
                }
                job = RecordJob(t, "Delete private VLAN", device.Identifier, device.Name);
            });
            return job;
        }

        public PrivateVlan[] EnumeratePrivateVlanBydvSwitchId(Guid dvSwitchId)
        {
            return Read(t => VlansOf(t, ReadDevice(t, dvSwitchId, "Distributed switch").Identifier).Where(v => v.Type == VlanType.Private).Select(v =>
            {
                string type;
                PrivateVlanType privateType = PrivateVlanType.Unknown;
                if (v.ExtendedParameters.TryGetValue(PrivateTypeKey, out type))
                {
                    Enum.TryParse(type, out privateType);
                }
                return new PrivateVlan { Identifier = v.Identifier, NetworkDeviceId = dvSwitchId, Name = v.Name, PrimaryId = v.VlanId, SecondaryId = v.SecondaryId, PrivateType = privateType };
            }).ToArray());
        }

        /// <summary>The network's virtual tenant network: its setting's, where it names one (a network of the controller with no VTN chosen names none).</summary>
        private static VirtualTenantNetworkSetting VtnOf(NetworkSetting setting)
        {
            VirtualTenantNetworkSetting vtn = setting.VirtualTenantNetworkSetting;
            return vtn != null && !string.IsNullOrEmpty(vtn.VirtualTenantNetworkName) ? vtn : null;
        }

        /// <summary>The settings of the networks that name a virtual tenant network of the controller.</summary>
        private static List<NetworkSetting> VtnNetworks(Transaction t, Guid controllerId)
        {
            return t.GetDao<Dao.Network>().Enumerate().Select(ToSetting).Where(s => VtnOf(s) != null && s.VirtualTenantNetworkSetting.ControllerId == controllerId).ToList();
        }

        /// <summary>The virtual tenant networks that the networks' settings define on the controller (each once by its name, identified by the first network that names it).</summary>
        public VirtualTenantNetwork[] EnumerateVirtualTenantNetworkByControllerId(Guid controllerId)
        {
            return Read(t =>
            {
                Manager controller = t.GetDao<Dao.Manager>().Read(controllerId);
                return VtnNetworks(t, controllerId).GroupBy(s => s.VirtualTenantNetworkSetting.VirtualTenantNetworkName).Select(g => g.First())
                    .Select(s => new VirtualTenantNetwork { Identifier = s.Identifier, Name = s.VirtualTenantNetworkSetting.VirtualTenantNetworkName, DestinationManager = controller })
                    .ToArray();
            });
        }

        /// <summary>
        /// The virtual tenant network of the network, with what every network that names it defines: its bridges with the VLAN
        /// each maps (none where its VLAN id is none) and the router interfaces connected to each, its routers with their
        /// interfaces, and its external nodes: the switches of its controller (those the controller manages, whose VLANs ssc vlan
        /// delete -type pfc -manager reads) that hold the bridges' VLANs, each with its ports on them (port and VLAN).
        /// </summary>
        public VirtualTenantNetworkInfo GetVirtualTenantNetworkInfo(Guid vtnId)
        {
            return Read(t =>
            {
                NetworkSetting setting = ReadNetworkSetting(t, vtnId);
                VirtualTenantNetworkSetting vtn = VtnOf(setting);
                if (vtn == null)
                {
                    throw NotFound("Virtual tenant network", vtnId);
                }
                List<DeviceVlan> vlans = t.GetDao<Dao.Vlan>().Enumerate().ToList();
                List<NetworkSetting> settings = VtnNetworks(t, vtn.ControllerId).Where(s => s.VirtualTenantNetworkSetting.VirtualTenantNetworkName == vtn.VirtualTenantNetworkName).ToList();
                VirtualBridgeDefinition[] bridges = settings.SelectMany(s => s.VirtualTenantNetworkSetting.VirtualBridgeDefinitions ?? new VirtualBridgeDefinition[0]).ToArray();
                // A router of no name (the network form's save with its Router field empty) is none.
                List<RouterDefinition> routers = settings.SelectMany(s => s.RouterDefinitions).Where(r => !string.IsNullOrEmpty(r.Name)).ToList();
                // A router interface's MAC address is its Address (as ssc network add-router-if -mac gives it).
                Func<NetworkProfile, DevicePort> port = nic => new DevicePort { Identifier = nic.Identifier, Name = nic.Name, IpAddress = nic.IpAddress, Netmask = nic.Netmask, MacAddress = nic.Address };
                List<NetworkProfile> interfaces = routers.SelectMany(r => r.InterfaceList).ToList();
                Dictionary<Guid, VirtualExternalInfo> nodes = new Dictionary<Guid, VirtualExternalInfo>();
                HashSet<Guid> switches = new HashSet<Guid>(DevicesOf(t, vtn.ControllerId).Select(d => d.Identifier));
                foreach (DeviceVlan vlan in vlans.Where(v => bridges.Any(b => b.VlanId == v.VlanId)))
                {
                    List<Guid> targets = t.GetDao<Dao.Vlan>().EnumerateTargetIds(vlan.Identifier);
                    List<DevicePort> ports = t.GetDao<Dao.DevicePort>().Enumerate(targets).ToList();
                    foreach (NetworkDevice device in t.GetDao<Dao.NetworkDevice>().Enumerate(targets.Where(switches.Contains)))
                    {
                        VirtualExternalInfo node;
                        if (!nodes.TryGetValue(device.Identifier, out node))
                        {
                            nodes[device.Identifier] = node = new VirtualExternalInfo { VirtualNode = device, OfsmapList = new Dictionary<DevicePort, DeviceVlan>() };
                        }
                        foreach (DevicePort on in ports.Where(p => p.NetworkDeviceId == device.Identifier || p.ParentId == device.Identifier))
                        {
                            node.OfsmapList[on] = vlan;
                        }
                    }
                }
                return new VirtualTenantNetworkInfo
                {
                    VirtualTenantNetwork = new VirtualTenantNetwork { Identifier = setting.Identifier, Name = vtn.VirtualTenantNetworkName, DestinationManager = t.GetDao<Dao.Manager>().Read(vtn.ControllerId) },
                    VirtualBridgeList = bridges.Select(b => new VirtualBridgeInfo
                    {
                        Bridge = b,
                        InterfaceList = interfaces.Where(i => i.ConnectedDevice == b.Name).Select(port).ToArray(),
                        VlanList = b.VlanId > 0 ? new[] { new DeviceVlan { Name = b.Name, VlanId = b.VlanId } } : new DeviceVlan[0],
                    }).ToArray(),
                    VirtualRouterList = routers.Select(r => new VirtualRouterInfo { Router = r, InterfaceList = r.InterfaceList.Select(port).ToArray() }).ToArray(),
                    VirtualNodeList = nodes.Values.ToArray(),
                };
            });
        }

        private static string CollectDevices(NetworkDeviceType type, string job)
        {
            string number = null;
            Change(t => number = RecordJob(t, job, Guid.Empty, type.ToString()));
            return number;
        }

        /// <summary>Collects the firewalls (a finished job: the stand-in reads no device).</summary>
        public string CollectFirewall()
        {
            return CollectDevices(NetworkDeviceType.Firewall, "Collect firewalls");
        }

        public string CollectLoadBalancer()
        {
            return CollectDevices(NetworkDeviceType.LoadBalancer, "Collect load balancers");
        }

        public string CollectSwitch()
        {
            return CollectDevices(NetworkDeviceType.GeneralSwitch, "Collect switches");
        }

        private static string NetworkJob(Guid networkId, string job)
        {
            string number = null;
            Change(t =>
            {
                NetworkSetting setting = ReadNetworkSetting(t, networkId);
                number = RecordJob(t, job, networkId, setting.Network.Name);
            });
            return number;
        }

        /// <summary>Applies the network's firewall settings to its firewalls again; answers the job's number.</summary>
        public string ReapplyFirewallSetting(Guid networkId)
        {
            return NetworkJob(networkId, "Reapply firewall setting");
        }

        public string UpdateFirewallSettingStatus(Guid networkId)
        {
            return NetworkJob(networkId, "Update firewall setting status");
        }
    }
}
