// Part of the management-server stand-in: the firewall profiles and their rules (TBL_FirewallProfile,
// TBL_PacketFilteringProfile), the networks (TBL_Network; a network's setting, its VLAN definitions,
// address pools, firewall settings and routers, kept with it as an extended parameter), the networks
// a group uses (an extended parameter of the group) and the switches' VLANs (TBL_DeviceVlan, related
// to their switch and ports by TBL_DeviceVlanRelation). The stand-in configures no network device:
// a change of a switch is a job it records as finished.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private const string NetworkSettingKey = "NetworkSetting";
        private const string GroupNetworksKey = "NetworkSettings";
        private const string TrafficShapingKey = "TrafficShapingPolicy";

        /// <summary>The value as the contract serializes it.</summary>
        private static string ToXml<T>(T value)
        {
            StringBuilder text = new StringBuilder();
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(text))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, value);
            }
            return text.ToString();
        }

        private static T FromXml<T>(string xml)
        {
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new StringReader(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }

        #region firewall profiles

        private static FirewallProfile WithRules(Transaction t, FirewallProfile profile)
        {
            profile.PacketFilteringProfiles = t.GetDao<Dao.PacketFilteringProfile>().Enumerate(profile).OrderBy(r => r.Number).ToArray();
            return profile;
        }

        private static FirewallProfile ReadFirewallProfile(Transaction t, Guid id)
        {
            FirewallProfile profile = t.GetDao<Dao.FirewallProfile>().Read(id);
            if (profile == null)
            {
                throw NotFound("Firewall profile", id);
            }
            return WithRules(t, profile);
        }

        /// <summary>Replaces the profile's rules with those it carries.</summary>
        private static void WriteRules(Transaction t, FirewallProfile profile)
        {
            Dao.PacketFilteringProfile rules = t.GetDao<Dao.PacketFilteringProfile>();
            rules.Delete(rules.Enumerate(profile).ToList());
            foreach (PacketFilteringProfile rule in profile.PacketFilteringProfiles ?? new PacketFilteringProfile[0])
            {
                rule.Identifier = Guid.NewGuid();
                rules.Create(rule);
                Relate(t, "PacketFilteringProfile", "FirewallProfileId", profile.Identifier, rule.Identifier);
            }
        }

        public FirewallProfile[] EnumerateFirewallProfile()
        {
            return Read(t => t.GetDao<Dao.FirewallProfile>().Enumerate().ToList().Select(p => WithRules(t, p)).ToArray());
        }

        public FirewallProfile QueryFirewallProfile(Guid firewallProfileId)
        {
            return Read(t => ReadFirewallProfile(t, firewallProfileId));
        }

        /// <summary>Stores the profile with its rules; answers its identifier.</summary>
        public object CreateFirewallProfile(FirewallProfile firewallProfile)
        {
            Change(t =>
            {
                if (firewallProfile.Identifier == Guid.Empty)
                {
                    firewallProfile.Identifier = Guid.NewGuid();
                }
                t.GetDao<Dao.FirewallProfile>().Create(firewallProfile);
                WriteRules(t, firewallProfile);
            });
            return firewallProfile.Identifier;
        }

        public object UpdateFirewallProfile(FirewallProfile firewallProfile)
        {
            Change(t =>
            {
                ReadFirewallProfile(t, firewallProfile.Identifier);
                t.GetDao<Dao.FirewallProfile>().Update(firewallProfile);
                WriteRules(t, firewallProfile);
            });
            return firewallProfile.Identifier;
        }

        /// <summary>Deletes the profiles with their rules; answers how many it deleted.</summary>
        public object DeleteFirewallProfile(Guid[] firewallProfileIds)
        {
            Change(t =>
            {
                foreach (Guid id in firewallProfileIds ?? new Guid[0])
                {
                    FirewallProfile profile = ReadFirewallProfile(t, id);
                    t.GetDao<Dao.PacketFilteringProfile>().Delete(profile.PacketFilteringProfiles);
                    t.GetDao<Dao.FirewallProfile>().Delete(id);
                }
            });
            return (firewallProfileIds ?? new Guid[0]).Length;
        }

        #endregion

        #region networks

        /// <summary>The network with its setting (the setting's identifier is the network's).</summary>
        private static NetworkSetting ToSetting(Network network)
        {
            string xml;
            NetworkSetting setting = network.ExtendedParameters.TryGetValue(NetworkSettingKey, out xml) && !string.IsNullOrEmpty(xml)
                ? FromXml<NetworkSetting>(xml) : new NetworkSetting();
            network.ExtendedParameters.Remove(NetworkSettingKey);
            setting.Network = network;
            setting.Identifier = network.Identifier;
            // A network read back has its VLAN definitions, routers, firewall settings and address pools, none when it has none.
            setting.VlanDefinitions = setting.VlanDefinitions ?? new VlanDefinition[0];
            setting.RouterDefinitions = setting.RouterDefinitions ?? new RouterDefinition[0];
            setting.FirewallSettings = setting.FirewallSettings ?? new FirewallSetting[0];
            setting.IpAddressPools = setting.IpAddressPools ?? new IpAddressPool[0];
            return setting;
        }

        private static NetworkSetting ReadNetworkSetting(Transaction t, Guid networkId)
        {
            Network network = t.GetDao<Dao.Network>().Read(networkId);
            if (network == null)
            {
                throw NotFound("Network", networkId);
            }
            return ToSetting(network);
        }

        /// <summary>Writes the network with its setting (a new network keeps the identifier the caller gave it).</summary>
        private static NetworkSetting WriteNetworkSetting(Transaction t, NetworkSetting setting, bool create)
        {
            Network network = setting.Network ?? new Network();
            if (create && network.Identifier == Guid.Empty)
            {
                network.Identifier = setting.Identifier != Guid.Empty ? setting.Identifier : Guid.NewGuid();
            }
            setting.Network = null;
            if (setting.FirewallSettings != null)
            {
                // A firewall setting given as none (the console's add without a firewall) is none.
                setting.FirewallSettings = setting.FirewallSettings.Where(f => f != null).ToArray();
            }
            // A router's interfaces and routes are kept each with an identifier of its own (the console names a row of its lists by it).
            foreach (RouterDefinition router in setting.RouterDefinitions ?? new RouterDefinition[0])
            {
                foreach (NetworkProfile nic in router.InterfaceList.Where(i => i.Identifier == Guid.Empty))
                {
                    nic.Identifier = Guid.NewGuid();
                }
                foreach (RoutingDefinition route in router.RoutingList.Where(r => r.Identifier == Guid.Empty))
                {
                    route.Identifier = Guid.NewGuid();
                }
            }
            network.ExtendedParameters[NetworkSettingKey] = ToXml(setting);
            setting.Network = network;
            setting.Identifier = network.Identifier;
            if (create)
            {
                t.GetDao<Dao.Network>().Create(network);
            }
            else
            {
                ReadNetworkSetting(t, network.Identifier);
                t.GetDao<Dao.Network>().Update(network);
            }
            network.ExtendedParameters.Remove(NetworkSettingKey);
            return setting;
        }

        public NetworkSetting[] EnumerateNetworkSetting()
        {
            return Read(t => t.GetDao<Dao.Network>().Enumerate().Select(ToSetting).ToArray());
        }

        public NetworkSetting QueryNetworkSetting(Guid networkId)
        {
            return Read(t => ReadNetworkSetting(t, networkId));
        }

        public NetworkSetting CreateNetworkSetting(NetworkSetting networkSetting, string tag)
        {
            Change(t =>
            {
                WriteNetworkSetting(t, networkSetting, true);
                SetTags(t, networkSetting.Identifier, tag);
            });
            return networkSetting;
        }

        public NetworkSetting UpdateNetworkSetting(NetworkSetting networkSetting, string tag)
        {
            Change(t =>
            {
                WriteNetworkSetting(t, networkSetting, false);
                SetTags(t, networkSetting.Identifier, tag);
            });
            return networkSetting;
        }

        public string GetTagByNetworkId(Guid networkId)
        {
            Read(t => ReadNetworkSetting(t, networkId));
            return GetTags(networkId);
        }

        /// <summary>Deletes the networks with their tags; the groups that used them no longer list them.</summary>
        public void DeleteNetwork(Guid[] networkIds)
        {
            Change(t =>
            {
                foreach (Guid id in networkIds ?? new Guid[0])
                {
                    ReadNetworkSetting(t, id);
                    t.GetDao<Dao.Network>().Delete(id);
                    t.GetDao<Dao.Tag>().Delete(id);
                }
            });
        }

        /// <summary>The networks a group may use: the shared ones (those not made for one switch VLAN).</summary>
        public Network[] EnumerateAvailableNetwork(ElementType type, Guid targetId)
        {
            return Read(t => t.GetDao<Dao.Network>().Enumerate().Where(n => !n.DirectFlag).Select(n => ToSetting(n).Network).ToArray());
        }

        /// <summary>The network settings the group uses (its NIC number and tag type each), with their networks as stored now.</summary>
        private static List<NetworkSetting> GroupNetworks(Transaction t, ServerGroup group)
        {
            string xml;
            List<NetworkSetting> settings = group.ExtendedParameters.TryGetValue(GroupNetworksKey, out xml) && !string.IsNullOrEmpty(xml)
                ? FromXml<List<NetworkSetting>>(xml) : new List<NetworkSetting>();
            List<NetworkSetting> current = new List<NetworkSetting>();
            foreach (NetworkSetting setting in settings)
            {
                Network network = t.GetDao<Dao.Network>().Read(setting.Identifier);
                if (network != null)
                {
                    NetworkSetting stored = ToSetting(network);
                    stored.NicNumber = setting.NicNumber;
                    stored.TagType = setting.TagType;
                    current.Add(stored);
                }
            }
            return current;
        }

        private static void SetGroupNetworks(Transaction t, ServerGroup group, List<NetworkSetting> settings)
        {
            group.ExtendedParameters[GroupNetworksKey] = ToXml(settings.Select(s => new NetworkSetting { Identifier = s.Identifier, NicNumber = s.NicNumber, TagType = s.TagType }).ToList());
            t.GetDao<Dao.ServerGroup>().Update(group);
        }

        public NetworkSetting[] EnumerateNetworkSettingByGroupId(Guid groupId)
        {
            return Read(t => GroupNetworks(t, ReadGroup(t, groupId)).ToArray());
        }

        /// <summary>
        /// The group uses the networks on the NICs given; a setting made for a switch's VLAN (its
        /// network not stored yet) is stored as a network first.
        /// </summary>
        public void ConnectNetworkSettingToGroup(Guid groupId, NetworkSetting[] networkSettings)
        {
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, groupId);
                List<NetworkSetting> settings = GroupNetworks(t, group);
                foreach (NetworkSetting setting in networkSettings ?? new NetworkSetting[0])
                {
                    Network network = setting.Network ?? new Network();
                    if (network.Identifier == Guid.Empty || t.GetDao<Dao.Network>().Read(network.Identifier) == null)
                    {
                        WriteNetworkSetting(t, setting, true);
                    }
                    setting.Identifier = setting.Network.Identifier;
                    settings.RemoveAll(s => s.Identifier == setting.Identifier && s.NicNumber == setting.NicNumber);
                    settings.Add(setting);
                }
                SetGroupNetworks(t, group, settings);
            });
        }

        public void DisconnectNetworkSettingFromGroup(Guid groupId, NetworkSetting[] networkSettings)
        {
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, groupId);
                List<NetworkSetting> settings = GroupNetworks(t, group);
                foreach (NetworkSetting setting in networkSettings ?? new NetworkSetting[0])
                {
                    Guid id = setting.Network != null && setting.Network.Identifier != Guid.Empty ? setting.Network.Identifier : setting.Identifier;
                    settings.RemoveAll(s => s.Identifier == id && s.NicNumber == setting.NicNumber);
                }
                SetGroupNetworks(t, group, settings);
            });
        }

        #endregion

        #region VLANs

        private static NetworkDevice ReadSwitch(Transaction t, Guid id)
        {
            NetworkDevice device = t.GetDao<Dao.NetworkDevice>().Read(id);
            if (device == null)
            {
                throw NotFound("Switch", id);
            }
            return device;
        }

        private static DeviceVlan ReadVlan(Transaction t, Guid id)
        {
            DeviceVlan vlan = t.GetDao<Dao.Vlan>().Read(id);
            if (vlan == null)
            {
                throw NotFound("VLAN", id);
            }
            vlan.ExtendedParameters.Remove(TrafficShapingKey);
            return vlan;
        }

        /// <summary>The VLANs (port groups) among them; the private VLANs of distributed switches are listed apart.</summary>
        private static DeviceVlanCollection Vlans(IEnumerable<DeviceVlan> vlans)
        {
            DeviceVlanCollection collection = new DeviceVlanCollection();
            foreach (DeviceVlan vlan in vlans.Where(v => v.Type != VlanType.Private))
            {
                vlan.ExtendedParameters.Remove(TrafficShapingKey);
                collection.Add(vlan);
            }
            return collection;
        }

        /// <summary>Relates the ports to the VLAN (once each).</summary>
        private static void RelatePorts(Transaction t, Guid vlanId, DevicePort[] ports)
        {
            foreach (DevicePort port in ports ?? new DevicePort[0])
            {
                if (t.GetDao<Dao.DevicePort>().Read(port.Identifier) == null)
                {
                    throw NotFound("Port", port.Identifier);
                }
                t.GetDao<Dao.Vlan>().Relate(vlanId, port.Identifier);
            }
        }

        /// <summary>Creates the VLAN on the switch with its ports; answers the job's number.</summary>
        public string CreateVLAN(DeviceVlan deviceVlan, DevicePort[] portList, Guid switchIdentifier)
        {
            string job = null;
            Change(t =>
            {
                NetworkDevice device = ReadSwitch(t, switchIdentifier);
                if (deviceVlan.Identifier == Guid.Empty)
                {
                    deviceVlan.Identifier = Guid.NewGuid();
                }
                t.GetDao<Dao.Vlan>().Create(deviceVlan);
                t.GetDao<Dao.Vlan>().Relate(deviceVlan.Identifier, device.Identifier);
                RelatePorts(t, deviceVlan.Identifier, portList);
                job = RecordJob(t, "Create VLAN " + deviceVlan.Name, device.Identifier, device.Name);
            });
            return job;
        }

        /// <summary>Updates the VLAN, relates the ports given and keeps its traffic shaping policy; answers the job's number.</summary>
        public string UpdateVLAN(DeviceVlan deviceVlan, DevicePort[] portList, Guid switchIdentifier, TrafficShapingPolicy trafficshappingPolicy)
        {
            string job = null;
            Change(t =>
            {
                NetworkDevice device = ReadSwitch(t, switchIdentifier);
                DeviceVlan stored = t.GetDao<Dao.Vlan>().Read(deviceVlan.Identifier);
                if (stored == null)
                {
                    throw NotFound("VLAN", deviceVlan.Identifier);
                }
                string policy;
                deviceVlan.ExtendedParameters.Remove(TrafficShapingKey);
                if (trafficshappingPolicy != null)
                {
                    trafficshappingPolicy.DeviceVlanId = deviceVlan.Identifier;
                    deviceVlan.ExtendedParameters[TrafficShapingKey] = ToXml(trafficshappingPolicy);
                }
                else if (stored.ExtendedParameters.TryGetValue(TrafficShapingKey, out policy))
                {
                    deviceVlan.ExtendedParameters[TrafficShapingKey] = policy;
                }
                t.GetDao<Dao.Vlan>().Update(deviceVlan);
                RelatePorts(t, deviceVlan.Identifier, portList);
                job = RecordJob(t, "Update VLAN " + deviceVlan.Name, device.Identifier, device.Name);
            });
            return job;
        }

        /// <summary>Deletes the VLANs (with their relations to switches and ports); answers the job's number.</summary>
        public string DeleteVLAN(Guid[] deviceVlanIdentifierList, Guid switchIdentifier)
        {
            string job = null;
            Change(t =>
            {
                List<string> names = new List<string>();
                foreach (Guid id in deviceVlanIdentifierList ?? new Guid[0])
                {
                    names.Add(ReadVlan(t, id).Name);
                    t.GetDao<Dao.Vlan>().Delete(id);
                }
                job = RecordJob(t, "Delete VLAN", switchIdentifier, string.Join(",", names.ToArray()));
            });
            return job;
        }

        public DeviceVlan QueryVLAN(Guid vLANIdentifier)
        {
            return Read(t => ReadVlan(t, vLANIdentifier));
        }

        public DeviceVlan[] EnumerateVlan()
        {
            return Read(t => Vlans(t.GetDao<Dao.Vlan>().Enumerate()).ToArray());
        }

        public DeviceVlanCollection EnumerateVLANBySwitchId(Guid switchIdentifier)
        {
            return Read(t => Vlans(t.GetDao<Dao.Vlan>().Enumerate().ToList().Where(v => t.GetDao<Dao.Vlan>().EnumerateTargetIds(v.Identifier).Contains(switchIdentifier))));
        }

        /// <summary>The ports on the VLAN.</summary>
        public DevicePortCollection EnumerateDevicePortByVlanId(Guid deviceVlanIdentifier)
        {
            DevicePortCollection ports = new DevicePortCollection();
            Read(t =>
            {
                ReadVlan(t, deviceVlanIdentifier);
                ports.AddRange(t.GetDao<Dao.DevicePort>().Enumerate(t.GetDao<Dao.Vlan>().EnumerateTargetIds(deviceVlanIdentifier)));
                return ports;
            });
            return ports;
        }

        /// <summary>Takes the ports off the VLAN; answers the job's number.</summary>
        public string DisconnectVlanPort(Guid vlanId, Guid[] devicePortIds)
        {
            string job = null;
            Change(t =>
            {
                DeviceVlan vlan = ReadVlan(t, vlanId);
                foreach (Guid port in devicePortIds ?? new Guid[0])
                {
                    t.GetDao<Dao.Vlan>().Unrelate(vlanId, port);
                }
                job = RecordJob(t, "Disconnect VLAN ports", vlanId, vlan.Name);
            });
            return job;
        }

        /// <summary>The traffic shaping policy kept with the VLAN (none when none was set).</summary>
        public TrafficShapingPolicy[] EnumerateTrafficShapingPolicyByVlanId(Guid vlanId)
        {
            return Read(t =>
            {
                string xml;
                DeviceVlan vlan = t.GetDao<Dao.Vlan>().Read(vlanId);
                if (vlan == null)
                {
                    throw NotFound("VLAN", vlanId);
                }
                return vlan.ExtendedParameters.TryGetValue(TrafficShapingKey, out xml) && !string.IsNullOrEmpty(xml)
                    ? new[] { FromXml<TrafficShapingPolicy>(xml) } : new TrafficShapingPolicy[0];
            });
        }

        #endregion
    }
}
