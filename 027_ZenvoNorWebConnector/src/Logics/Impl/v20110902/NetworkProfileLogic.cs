/*
 * Builds one network profile model per NIC, keyed by NIC number, from three sources: IP address
 * definitions, the name-server settings of a custom host profile, and the logical network links of
 * a machine profile. ConvertNetworkProfiles runs the three UpdateNetworkProfiles overloads over
 * one shared dictionary, and each may add missing entries. It then gives every profile that still
 * has no address a placeholder "DHCP" entry. GetOrCreateNetworkProfile is where all NIC numbers
 * are checked and entries are created. The virtual Create, Add and Convert members let a subclass
 * use its own model types while keeping these merge steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Base;
using NetworkProfile = ZenvoNor.WebConnector.Models.Base.NetworkProfile;

namespace ZenvoNor.WebConnector.Logics.Impl.v20110902
{
    public class NetworkProfileLogic : LogicBase, ILogic
    {
        /// <summary>
        /// The dictionary is built when this is called, but the sort runs when the result is
        /// enumerated. Profiles come out in ascending NIC number, so NICs 3, 1 and 2 are returned
        /// as 1, 2, 3.
        /// </summary>
        public IEnumerable<NetworkProfileBase> CreateNetworkProfilesFromCmdbModel(
            MachineProfile machineProfile, CustomProfile hostProfile,
            IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            return ConvertNetworkProfiles(machineProfile, hostProfile, addressDefinitions)
                    .OrderBy(e => e.Key)
                    .Select(e => e.Value);
        }

        internal void UpdateNetworkProfiles(Dictionary<int, NetworkProfileBase> networkProfiles,
            IEnumerable<IpAddressDefinition> addressDefinitions, bool createProfile)
        {
            if (addressDefinitions.IsEmpty())
            {
                return;
            }

            // Grouping by NicNumber means each NIC's profile is looked up once. Inside a group,
            // addresses are added in NicIndex order, so the profile's list follows NicIndex even
            // when the input is unordered.
            foreach (var group in addressDefinitions.ToLookup(e => e.NicNumber))
            {
                var networkProfile = GetOrCreateNetworkProfile(networkProfiles, group.Key, group, createProfile);
                // Null means the NIC number is zero or negative, or the profile is absent and
                // creation is off; that group's addresses are dropped.
                if (networkProfile == null)
                {
                    continue;
                }

                foreach (var address in group.OrderBy(e => e.NicIndex))
                {
                    AddIPAddressDefinition(networkProfile, ConvertIPAddressDefinition(address));
                }
            }
        }

        /// <summary>
        /// Only profiles with an empty address list get the single Index 0 "DHCP" entry; profiles
        /// with real addresses are left alone. Callers run this after all address updates, because
        /// a real address added later would otherwise follow the placeholder.
        /// </summary>
        internal void AddDummyDhcpIPAddressDefinition(Dictionary<int, NetworkProfileBase> networkProfiles)
        {
            foreach (var profile in networkProfiles.Values)
            {
                var address = CreateIPAddressDefinition();
                address.Index = 0;
                address.IPAddress = "DHCP";

                AddIPAddressDefinitionIfEmpty(profile, address);
            }
        }

        internal void UpdateNetworkProfiles(Dictionary<int, NetworkProfileBase> networkProfiles,
            MachineProfile machineProfile, bool createProfile)
        {
            if (machineProfile == null || machineProfile.NetworkProfiles.IsEmpty())
            {
                return;
            }

            foreach (var logNet in machineProfile.NetworkProfiles)
            {
                // IndexId of the machine profile's network entry is the NIC number here.
                var networkProfile = GetOrCreateNetworkProfile(networkProfiles, logNet.IndexId, logNet, createProfile);
                if (networkProfile == null)
                {
                    continue;
                }

                // 04.0.260.02: LogicalNetwork をセットする。
                if (logNet.Type != NetworkType.Logical)
                {
                    // For a non-logical connection the profile is kept but LogicalNetwork is not
                    // written; only a warning is logged.
                    Logger.Warn("NIC{0} connected to {1} ({2}), not logical network.",
                        logNet.IndexId, logNet.ConnectedDevice, logNet.Type);
                }
                else
                {
                    networkProfile.LogicalNetwork = logNet.ConnectedDevice;
                }
            }
        }

        internal void UpdateNetworkProfiles(Dictionary<int, NetworkProfileBase> networkProfiles,
            CustomProfile hostProfile, bool createProfile)
        {
            if (hostProfile == null || hostProfile.NetworkCustomDefinitions.IsEmpty())
            {
                return;
            }

            // The OS type is read once and decides which name-server fields below apply to every
            // NIC.
            var osType = hostProfile.OsCustomSetting.OperatingSystemType;
            foreach (var network in hostProfile.NetworkCustomDefinitions)
            {
                var networkProfile = GetOrCreateNetworkProfile(networkProfiles, network.NicNumber, network, createProfile);
                if (networkProfile == null)
                {
                    continue;
                }

                // For DNS, primary and secondary are always copied and tertiary only for
                // Linux-family systems. For WINS, the servers are copied only for Windows-family
                // systems. Any other combination leaves the profile's name-server fields
                // untouched.
                if (network.NameServerType == NameServerType.Dns)
                {
                    networkProfile.PrimaryDNS = network.PrimaryIpAddress.SafeToString();
                    networkProfile.SecondaryDNS = network.SecondaryIpAddress.SafeToString();

                    if (osType.IsLinuxFamily())
                    {
                        networkProfile.TertiaryDNS = network.TertiaryIpAddress.SafeToString();
                    }
                }
                else if (network.NameServerType == NameServerType.Wins && osType.IsWindowsFamily())
                {
                    networkProfile.PrimaryWINS = network.PrimaryIpAddress.SafeToString();
                    networkProfile.SecondaryWINS = network.SecondaryIpAddress.SafeToString();
                }
            }
        }

        /// <summary>
        /// Returns the entry for nicNumber, creating and storing one only when createProfile is
        /// true; obj is used only in the trace message. NIC numbers start at 1: zero or negative
        /// values return null, and so does a missing entry when creation is off, so every caller
        /// must skip null.
        /// </summary>
        internal NetworkProfileBase GetOrCreateNetworkProfile(
            Dictionary<int, NetworkProfileBase> networkProfiles,
            int nicNumber,
            object obj,
            bool createProfile)
        {
            if (nicNumber <= 0)
            {
                Logger.Trace("Invalid NIC number (ignored): Index={0}, Value={1}", nicNumber, obj);
                return null;
            }

            if (!networkProfiles.ContainsKey(nicNumber))
            {
                if (createProfile == false)
                {
                    return null;
                }

                var networkProfile = CreateNetworkProfile();
                networkProfile.NicNumber = nicNumber;
                networkProfiles[nicNumber] = networkProfile;
            }

            return networkProfiles[nicNumber];
        }

        internal Dictionary<int, NetworkProfileBase> ConvertNetworkProfiles(
            MachineProfile machineProfile, CustomProfile hostProfile,
            IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            // All three sources may create profiles, so a NIC named in any one of them gets an
            // entry, and each later update fills the same object.
            var ret = new Dictionary<int, NetworkProfileBase>();

            UpdateNetworkProfiles(ret, addressDefinitions, true);
            UpdateNetworkProfiles(ret, hostProfile, true);
            UpdateNetworkProfiles(ret, machineProfile, true);

            // #301086: IP アドレスが取得できない場合はダミーを作成する。
            AddDummyDhcpIPAddressDefinition(ret);
            return ret;
        }

        /// <summary>
        /// NicIndex is 1-based in the source and Index 0-based in the output, so NicIndex 2 becomes
        /// Index 1. Address, mask and gateway go through SafeToString.
        /// </summary>
        internal virtual IPAddressDefinition ConvertIPAddressDefinition(IpAddressDefinition addr)
        {
            var ipaddr = CreateIPAddressDefinition();
            ipaddr.Index = addr.NicIndex - 1;
            ipaddr.IPAddress = addr.IpAddress.SafeToString();
            ipaddr.SubnetMask = addr.NetMask.SafeToString();
            ipaddr.DefaultGateway = addr.Gateway.SafeToString();
            ipaddr.ManagementLan = addr.Monitoring;
            return ipaddr;
        }

        /// <summary>
        /// The cast needs a profile made by this class's CreateNetworkProfile; another model type
        /// throws InvalidCastException.
        /// </summary>
        internal virtual void AddIPAddressDefinition(NetworkProfileBase prof, IPAddressDefinition addr)
        {
            ((NetworkProfile)prof).IPAddresses.Add(addr);
        }

        internal virtual void AddIPAddressDefinitionIfEmpty(NetworkProfileBase prof, IPAddressDefinition addr)
        {
            if (((NetworkProfile)prof).IPAddresses.IsNotEmpty())
            {
                return;
            }

            AddIPAddressDefinition(prof, addr);
        }

        /// <summary>
        /// The list is created here so that AddIPAddressDefinition and the emptiness check never
        /// see a missing list.
        /// </summary>
        internal virtual NetworkProfileBase CreateNetworkProfile()
        {
            return new NetworkProfile()
            {
                IPAddresses = new IPAddressDefinitions()
            };
        }

        internal virtual IPAddressDefinition CreateIPAddressDefinition()
        {
            return new IPAddressDefinition();
        }
    }
}
