// Part of the management-server stand-in: the VXLAN scopes (TBL_VirtualNetworkScope, in the
// datacenters TBL_PhysicalGroupRelation names, as collecting their manager leaves them; their VXLANs
// kept among their extended parameters), VXLANs created in and deleted from a scope (finished jobs),
// and the networks of a group with their address use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private const string VxlansKey = "Vxlans";

        /// <summary>The scope with its datacenters and its VXLANs.</summary>
        private static VirtualNetworkScope ScopeOf(Transaction t, VirtualNetworkScope scope)
        {
            string xml;
            SetVxlans(scope, scope.ExtendedParameters.TryGetValue(VxlansKey, out xml) && !string.IsNullOrEmpty(xml) ? FromXml<OverlayVlanSetting[]>(xml) : new OverlayVlanSetting[0]);
            scope.ExtendedParameters.Remove(VxlansKey);
            HashSet<Guid> datacenters = new HashSet<Guid>(Relations(t, "PhysicalGroup").Where(r => r.Value == scope.Identifier).Select(r => r.Key));
            scope.DatacenterList = t.GetDao<Dao.PhysicalGroup>().Enumerate(datacenters).ToList();
            return scope;
        }

        /// <summary>Gives the scope its VXLANs (the model sets them only as they are read).</summary>
        private static void SetVxlans(VirtualNetworkScope scope, IEnumerable<OverlayVlanSetting> vxlans)
        {
            typeof(VirtualNetworkScope).GetProperty("VxlanList").SetValue(scope, vxlans.ToArray(), null);
        }

        private static List<VirtualNetworkScope> Scopes(Transaction t)
        {
            return t.GetDao<Dao.VxlanScope>().Enumerate().ToList().Select(s => ScopeOf(t, s)).ToList();
        }

        private static void WriteScope(Transaction t, VirtualNetworkScope scope)
        {
            scope.ExtendedParameters[VxlansKey] = ToXml(scope.VxlanList);
            t.GetDao<Dao.VxlanScope>().Update(scope);
            scope.ExtendedParameters.Remove(VxlansKey);
        }

        public VirtualNetworkScope QueryVirtualNetworkScope(Guid scopeId)
        {
            return Read(t =>
            {
                VirtualNetworkScope row = t.GetDao<Dao.VxlanScope>().Read(scopeId);
                if (row == null)
                {
                    throw NotFound("VXLAN scope", scopeId);
                }
                return ScopeOf(t, row);
            });
        }

        /// <summary>The scopes in the datacenters of the manager (or in the datacenter given).</summary>
        public VirtualNetworkScope[] EnumerateVxlanScope(Guid serverId)
        {
            return Read(t =>
            {
                HashSet<Guid> datacenters = new HashSet<Guid>(Relations(t, "Manager").Where(r => r.Key == serverId).Select(r => r.Value)) { serverId };
                return Scopes(t).Where(s => s.DatacenterList.Any(d => datacenters.Contains(d.Identifier))).ToArray();
            });
        }

        /// <summary>The scopes of the datacenter, or of the datacenter the VM server is in.</summary>
        public VirtualNetworkScope[] EnumerateVxlanScopeInfo(Guid serverId)
        {
            return Read(t =>
            {
                HashSet<Guid> datacenters = new HashSet<Guid>(Relations(t, "PhysicalGroup").Where(r => r.Value == serverId).Select(r => r.Key)) { serverId };
                return Scopes(t).Where(s => s.DatacenterList.Any(d => datacenters.Contains(d.Identifier))).ToArray();
            });
        }

        /// <summary>Creates the VXLAN in the scope it names (TargetId); answers the job's number.</summary>
        public string CreateVxlan(OverlayVlanSetting vxlanSetting)
        {
            string job = null;
            Change(t =>
            {
                VirtualNetworkScope row = t.GetDao<Dao.VxlanScope>().Read(vxlanSetting.TargetId);
                if (row == null)
                {
                    throw NotFound("VXLAN scope", vxlanSetting.TargetId);
                }
                VirtualNetworkScope scope = ScopeOf(t, row);
                if (string.IsNullOrEmpty(vxlanSetting.Name) || scope.VxlanList.Any(v => string.Equals(v.Name, vxlanSetting.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    ArgumentException argument = new ArgumentException("A VXLAN needs a name no other one of the scope has: " + vxlanSetting.Name);
                    throw new System.ServiceModel.FaultException<ArgumentException>(argument, argument.Message);
                }
                vxlanSetting.Identifier = Guid.NewGuid();
                SetVxlans(scope, scope.VxlanList.Concat(new[] { vxlanSetting }));
                WriteScope(t, scope);
                job = RecordJob(t, "Create VXLAN " + vxlanSetting.Name, scope.Identifier, scope.Name);
            });
            return job;
        }

        /// <summary>Deletes the VXLAN from its scope; answers the job's number.</summary>
        public string DeleteVxlan(Guid vxlanId)
        {
            string job = null;
            Change(t =>
            {
                VirtualNetworkScope scope = Scopes(t).FirstOrDefault(s => s.VxlanList.Any(v => v.Identifier == vxlanId));
                if (scope == null)
                {
                    throw NotFound("VXLAN", vxlanId);
                }
                OverlayVlanSetting vxlan = scope.VxlanList.First(v => v.Identifier == vxlanId);
                SetVxlans(scope, scope.VxlanList.Where(v => v.Identifier != vxlanId));
                WriteScope(t, scope);
                job = RecordJob(t, "Delete VXLAN " + vxlan.Name, scope.Identifier, scope.Name);
            });
            return job;
        }

        /// <summary>The number of addresses from start to end (IPv4 or IPv6), 0 when either is missing.</summary>
        private static double AddressCount(IPAddress start, IPAddress end)
        {
            if (start == null || end == null || start.AddressFamily != end.AddressFamily)
            {
                return 0;
            }
            byte[] first = start.GetAddressBytes();
            byte[] last = end.GetAddressBytes();
            double count = 0;
            for (int index = 0; index < first.Length; index++)
            {
                count = count * 256 + (last[index] - first[index]);
            }
            return Math.Max(count + 1, 0);
        }

        private static bool InRange(IPAddress address, IpAddressRange range)
        {
            return address != null && range.StartAddress != null && range.EndAddress != null && address.AddressFamily == range.StartAddress.AddressFamily
                && AddressCount(range.StartAddress, address) >= 1 && AddressCount(address, range.EndAddress) >= 1;
        }

        /// <summary>The addresses of the pools of the version, and how many of them the hosts hold.</summary>
        private static IpAddressAssignment Assignment(IEnumerable<IpAddressPool> pools, List<IPAddress> used, IpVersionType version)
        {
            List<IpAddressRange> ranges = pools.Where(p => p.IpVersion == version).SelectMany(p => p.IpAddressRanges ?? new IpAddressRange[0]).ToList();
            int total = (int)Math.Min(int.MaxValue, ranges.Sum(r => AddressCount(r.StartAddress, r.EndAddress)));
            int assigned = used.Count(a => ranges.Any(r => InRange(a, r)));
            return new IpAddressAssignment { Total = total, Assigned = assigned, Ratio = total == 0 ? 0 : (double)assigned / total };
        }

        /// <summary>Each VLAN of the networks the group uses (one row for a network without one), with the use of the network's addresses.</summary>
        public NetworkDetail[] EnumerateNetworkDetail(Guid groupId, bool isSync)
        {
            VlanDetail[] vlans = EnumerateNetworkPool(groupId);
            return Read(t =>
            {
                List<IPAddress> used = t.GetDao<Dao.IpAddressDefinition>().Enumerate().Select(a => a.IpAddress).Where(a => a != null).ToList();
                List<NetworkDetail> details = new List<NetworkDetail>();
                foreach (NetworkSetting setting in GroupNetworks(t, ReadGroup(t, groupId)))
                {
                    IpAddressPool[] pools = setting.IpAddressPools ?? new IpAddressPool[0];
                    IEnumerable<VlanDetail> rows = vlans.Where(v => v.Network != null && v.Network.Identifier == setting.Identifier).ToList();
                    if (!rows.Any())
                    {
                        rows = new[] { new VlanDetail { Network = setting.Network } };
                    }
                    details.AddRange(rows.Select(v => new NetworkDetail
                    {
                        VlanDetail = v,
                        Assignment = Assignment(pools, used, IpVersionType.IPv4),
                        AssignmentIpv6 = Assignment(pools, used, IpVersionType.IPv6),
                    }));
                }
                return details.ToArray();
            });
        }

        /// <summary>The networks the group uses by name (Logical) and the port groups of their VLANs (VirtualPortGroup).</summary>
        public Dictionary<NetworkType, string[]> EnumerateVirtualNetworkNameByGroupInfo(Guid groupId, Guid hostId)
        {
            return Read(t =>
            {
                List<NetworkSetting> settings = GroupNetworks(t, ReadGroup(t, groupId));
                return new Dictionary<NetworkType, string[]>
                {
                    { NetworkType.Logical, settings.Select(s => s.Network.Name).Distinct().ToArray() },
                    { NetworkType.VirtualPortGroup, settings.SelectMany(s => s.VlanDefinitions ?? new VlanDefinition[0]).Select(v => v.Name).Distinct().ToArray() },
                };
            });
        }
    }
}
