/*
 * Extends the earlier network profile logic for a newer model version. It adds MAC addresses, sets
 * subnet prefix length and IP version on each address, and overrides the factory and add members
 * so every profile and address is of the newer model type. ConvertNetworkProfiles2 changes the
 * merge: only the machine profile and the MAC map may create profiles. Address definitions and the
 * host profile fill in existing profiles only. CreateNetworkProfilesFromCmdbModel2 first adjusts
 * the machine profile through IProfileLogic, then converts and sorts by NIC number.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using ModelV20131013 = ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
    public class NetworkProfileLogic : Impl.v20110902.NetworkProfileLogic
    {
        internal Dictionary<int, Models.Base.NetworkProfileBase> ConvertNetworkProfiles2(
            MachineProfile machineProfile, CustomProfile hostProfile,
            IEnumerable<IpAddressDefinition> addressDefinitions,
            Dictionary<int, string> macAddresses)
        {
            var ret = new Dictionary<int, Models.Base.NetworkProfileBase>();

            // Order matters: the creating sources run first, so the non-creating address and host
            // updates find their profiles. A NIC that appears only in the address definitions is
            // therefore dropped, for example addresses for NIC 3 when neither the machine profile
            // nor the MAC map has NIC 3.
            UpdateNetworkProfiles(ret, machineProfile, true);
            UpdateNetworkProfiles(ret, macAddresses, true);
            UpdateNetworkProfiles(ret, addressDefinitions, false);
            UpdateNetworkProfiles(ret, hostProfile, false);

            // #301086: IP アドレスが取得できない場合はダミーを作成する。
            AddDummyDhcpIPAddressDefinition(ret);
            return ret;
        }

        public IEnumerable<Models.Base.NetworkProfileBase> CreateNetworkProfilesFromCmdbModel2(
            MachineProfile machineProfile,
            MachineProfile machineConfiguration,
            CustomProfile hostProfile,
            IEnumerable<IpAddressDefinition> addressDefinitions,
            Dictionary<int, string> macAddresses)
        {
            // The three calls change machineProfile in place, in this order, before it is
            // converted, so the conversion sees their results.
            var profile = LogicFactory.Get<IProfileLogic>();
            profile.RemoveScenarioNetworkProfiles(machineProfile);
            profile.RemoveOrphanNetworkProfiles(machineProfile, machineConfiguration);
            profile.ComplementNetworkProfiles(machineProfile, machineConfiguration);

            return ConvertNetworkProfiles2(machineProfile, hostProfile, addressDefinitions, macAddresses)
                    .OrderBy(e => e.Key)
                    .Select(e => e.Value);
        }

        internal void UpdateNetworkProfiles(Dictionary<int, Models.Base.NetworkProfileBase> networkProfiles,
            Dictionary<int, string> macAddresses, bool createProfile)
        {
            // Each key is a NIC number and each value the MAC string; keys of zero or below are
            // ignored by GetOrCreateNetworkProfile.
            if (macAddresses.IsEmpty())
            {
                return;
            }

            foreach (var mac in macAddresses)
            {
                var networkProfile = GetOrCreateNetworkProfile(networkProfiles, mac.Key, mac.Value, createProfile);
                if (networkProfile != null)
                {
                    ((ModelV20131013.NetworkProfile)networkProfile).MACAddress = mac.Value;
                }
            }
        }

        /// <summary>
        /// The base method builds its object through the overridden CreateIPAddressDefinition, so
        /// it already has the newer type and the cast succeeds. IPVersion from the source replaces
        /// the IPv4 default set at creation.
        /// </summary>
        internal override Models.Base.IPAddressDefinition ConvertIPAddressDefinition(IpAddressDefinition addr)
        {
            var ipaddr = base.ConvertIPAddressDefinition(addr);
            var _ipaddr = (ModelV20131013.IPAddressDefinition)ipaddr;

            _ipaddr.SubnetPrefixLength = addr.SubnetPrefixLength;
            _ipaddr.IPVersion = addr.IpVersion.ToLowerString();

            return ipaddr;
        }

        /// <summary>
        /// Both casts need objects from this class's factory methods; profiles or addresses of the
        /// older model type throw InvalidCastException.
        /// </summary>
        internal override void AddIPAddressDefinition(
            Models.Base.NetworkProfileBase prof,
            Models.Base.IPAddressDefinition addr)
        {
            ((ModelV20131013.NetworkProfile)prof).IPAddresses.Add((ModelV20131013.IPAddressDefinition)addr);
        }

        internal override void AddIPAddressDefinitionIfEmpty(
            Models.Base.NetworkProfileBase prof,
            Models.Base.IPAddressDefinition addr)
        {
            if (((ModelV20131013.NetworkProfile)prof).IPAddresses.IsNotEmpty())
            {
                return;
            }

            AddIPAddressDefinition(prof, addr);
        }

        internal override Models.Base.NetworkProfileBase CreateNetworkProfile()
        {
            return new ModelV20131013.NetworkProfile()
            {
                IPAddresses = new ModelV20131013.IPAddressDefinitions()
            };
        }

        /// <summary>
        /// IPv4 is the default here, so the DHCP placeholder, which never goes through
        /// ConvertIPAddressDefinition, still carries an IP version.
        /// </summary>
        internal override Models.Base.IPAddressDefinition CreateIPAddressDefinition()
        {
            return new ModelV20131013.IPAddressDefinition()
            {
                IPVersion = IpVersionType.IPv4.ToLowerString()
            };
        }
    }
}
