/*
 * Fills a logical network response of any version from 2012-10-20 on, using the NetworkSetting and
 * VlanDefinition the class holds. SetData builds the port group, every pool, the first IPv4 pool
 * and the firewall setting once, then hands each to the members that the response's runtime type
 * has. Each version check is separate, so a response that is of more than one of these types gets
 * each matching block in turn.
 */
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base.v20121020;
using Responses = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks;

namespace ZenvoNor.WebConnector.Logics.Impl.v20121020
{
	/// <summary>
	/// The scope, port group, IP address pools and firewall setting of a logical network, each in
	/// the model of the response's version.
	/// </summary>
	public partial class LogicalNetworkLogic
	{
		/// <summary>
		/// PortGroup and IPAddressPool(s) from 2012-10-20, FirewallSetting from 2013-04-06; before
		/// 2013-10-13 the one pool is the IPv4 pool, from 2014-04-10 every pool is listed.
		/// </summary>
		internal override void SetData(Responses.v20120304.LogicalNetworkBase r)
		{
			((Responses.v20121020.LogicalNetworkBase)r).Scope = ((WebLogicalNetworkScope)NetworkSetting.Network.ResourcePoolType).ToString();

			// Stays null when there is no VLAN definition, so the response then carries no port
			// group.
			PortGroupDetail portGroup = null;
			if (VlanDefinition != null)
			{
				portGroup = CreatePortGroupDetail();
				portGroup.Name = VlanDefinition.Name;
				portGroup.Switch = VlanDefinition.SwitchName;
				portGroup.VLANID = NetworkLogic.GetVlanId(VlanDefinition);
				SetPortGroupDetailData(portGroup, VlanDefinition);
			}
			// A network without pools counts as having none, so the mapping and the emptiness
			// check below still work.
			var cmdbPools = NetworkSetting.IpAddressPools ?? new Model.IpAddressPool[0];
			var pools = cmdbPools.Select(CreateIPAddressPoolFromCmdbModel).ToList();
			// The first IPv4 pool, mapped again on its own, or null when the network has only IPv6
			// pools or none.
			var ipv4Pool = cmdbPools.Where(e => e.IpVersion == IpVersionType.IPv4).Select(CreateIPAddressPoolFromCmdbModel).FirstOrDefault();
			var firewall = CreateFirewallSettingFromCmdbModel(NetworkSetting.FirewallSettings);

			var r2 = r as Responses.v20121020.LogicalNetwork;
			if (r2 != null)
			{
				r2.PortGroup = portGroup;
				r2.IPAddressPool = ipv4Pool;
			}
			var r3 = r as Responses.v20130406.LogicalNetwork;
			if (r3 != null)
			{
				r3.PortGroup = portGroup;
				r3.IPAddressPool = ipv4Pool;
				r3.FirewallSetting = firewall;
			}
			var r4 = r as Responses.v20131013.LogicalNetwork;
			if (r4 != null)
			{
				// For these versions the port group and pools are cast straight to the 2013-10-13
				// models; an object of another type here throws InvalidCastException.
				r4.PortGroup = (Models.Base.v20131013.PortGroupDetail)portGroup;
				// The first pool in the setting's order, whatever its IP version, unlike the
				// IPv4-only pool of the older versions.
				r4.IPAddressPool = (Models.Base.v20131013.IPAddressPool)pools.FirstOrDefault();
				r4.FirewallSetting = firewall;
			}
			var r5 = r as Responses.v20140410.LogicalNetwork;
			if (r5 != null)
			{
				r5.PortGroup = (Models.Base.v20131013.PortGroupDetail)portGroup;
				// No pools gives null rather than an empty collection.
				r5.IPAddressPools = pools.IsEmpty() ? null : new Models.Base.v20131013.IPAddressPools(pools.Cast<Models.Base.v20131013.IPAddressPool>());
				r5.FirewallSetting = firewall;
			}
		}

		/// <summary>
		/// The pool with its ranges; a range of type None is excluded, one with Monitoring is the
		/// management LAN.
		/// </summary>
		internal IPAddressPool CreateIPAddressPoolFromCmdbModel(Model.IpAddressPool pool)
		{
			var r = CreateIPAddressPool();
			r.SubnetMask = pool.SubnetMask.SafeToString();
			r.DefaultGateway = pool.Gateway.SafeToString();
			// A pool without ranges gets an empty range list. Monitoring is tested as a flag, so a
			// range that also has other types set is still the management LAN.
			r.Ranges = new IPAddressRanges((pool.IpAddressRanges ?? new Model.IpAddressRange[0]).Select(e => new IPAddressRange()
			{
				Name = e.Name,
				StartAddress = e.StartAddress.SafeToString(),
				EndAddress = e.EndAddress.SafeToString(),
				PublicStartAddress = e.PublicStartAddress.SafeToString(),
				PublicEndAddress = e.PublicEndAddress.SafeToString(),
				ExcludedAddress = (e.Type == IpAddressRangeType.None),
				ManagementLan = e.Type.IsSet(IpAddressRangeType.Monitoring),
			}));
			// Only the 2013-10-13 pool model has a name, prefix length and IP version.
			var r2 = r as Models.Base.v20131013.IPAddressPool;
			if (r2 != null)
			{
				r2.Name = pool.Name;
				r2.SubnetPrefixLength = pool.SubnetPrefixLength;
				r2.IPVersion = pool.IpVersion.ToString();
			}
			return r;
		}

		/// <summary>
		/// The first firewall setting with its packet-filtering rules in their order (null when
		/// the network has none).
		/// </summary>
		internal Models.Base.v20130406.FirewallSetting CreateFirewallSettingFromCmdbModel(Model.FirewallSetting[] settings)
		{
			// A network without firewall settings gives null.
			if (settings.IsEmpty())
			{
				return null;
			}
			// Only the first setting is used; any others are ignored.
			var firewall = settings[0];
			// Profiles are ordered by Number and their rules flattened in that order; with
			// profiles numbered 2 and 1, the rules of profile 1 come first. Missing profile or
			// rule arrays count as empty.
			var rules = (firewall.FirewallProfiles ?? new Model.FirewallProfile[0]).OrderBy(e => e.Number)
				.SelectMany(e => e.PacketFilteringProfiles ?? new Model.PacketFilteringProfile[0])
				.Select(e => new Models.Base.v20130406.PacketFilteringRule()
				{
					Protocol = e.Protocol.ToString(),
					SourceIPAddress = e.SourceIpAddress,
					SourcePort = e.SourcePort,
					DestinationIPAddress = e.DestinationIpAddress,
					DestinationPort = e.DestinationPort,
					Action = e.Handling.ToString(),
				});
			return new Models.Base.v20130406.FirewallSetting()
			{
				Firewall = firewall.FirewallName,
				AddressTranslation = firewall.AddressTranslationFlag,
				PacketFilteringRules = new Models.Base.v20130406.PacketFilteringRules(rules),
			};
		}
	}
}
