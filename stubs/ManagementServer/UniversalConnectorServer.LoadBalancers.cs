// Part of the management-server stand-in: the groups of the load balancers (TBL_LoadBalancerGroup;
// a load balancer is a network device of type LoadBalancer), the server groups that use them and the
// hosts of those groups that are its real servers.
// The stand-in keeps the groups; it configures no load balancer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static NetworkDevice ReadLoadBalancer(Transaction t, Guid id)
        {
            NetworkDevice device = t.GetDao<Dao.NetworkDevice>().Read(id);
            if (device == null || device.Type != NetworkDeviceType.LoadBalancer)
            {
                throw NotFound("Load balancer", id);
            }
            return device;
        }

        private static Exception NameTaken(string name)
        {
            string message = "The load balancer already has a group of that name: " + name;
            return new FaultException<ArgumentException>(new ArgumentException(message), message);
        }

        public LoadBalancerGroupCollection EnumerateLoadBalancerGroupByLoadBalancerId(Guid loadBalancerIdentifier)
        {
            LoadBalancerGroupCollection groups = new LoadBalancerGroupCollection();
            groups.AddRange(Read(t => t.GetDao<Dao.LoadBalancerGroup>().Enumerate(ReadLoadBalancer(t, loadBalancerIdentifier)).ToList()));
            return groups;
        }

        public LoadBalancerGroupCollection EnumerateLoadBalancerGroupByServerGroupId(Guid serverGroupIdentifier)
        {
            LoadBalancerGroupCollection groups = new LoadBalancerGroupCollection();
            groups.AddRange(Read(t => t.GetDao<Dao.LoadBalancerGroup>().Enumerate(ReadGroup(t, serverGroupIdentifier)).ToList()));
            return groups;
        }

        public NetworkDeviceCollection EnumerateNetworkDeviceByLoadBalancerGroupId(Guid loadBalancerGroupIdentifier)
        {
            NetworkDeviceCollection devices = new NetworkDeviceCollection();
            devices.AddRange(Read(t => t.GetDao<Dao.LoadBalancerGroup>().EnumerateLoadBalancer(loadBalancerGroupIdentifier).ToList()));
            return devices;
        }

        /// <summary>Creates the group under the load balancer; a second group of its name there is refused.</summary>
        public void CreateLoadBalancerGroup(LoadBalancerGroup loadBalancerGroup, Guid loadBalancerIdentifier)
        {
            Change(t =>
            {
                Dao.LoadBalancerGroup dao = t.GetDao<Dao.LoadBalancerGroup>();
                NetworkDevice device = ReadLoadBalancer(t, loadBalancerIdentifier);
                if (dao.Enumerate(device).Any(g => string.Equals(g.Name, loadBalancerGroup.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw NameTaken(loadBalancerGroup.Name);
                }
                loadBalancerGroup.Identifier = Guid.NewGuid();
                dao.Create(loadBalancerGroup);
                dao.SetLoadBalancer(device.Identifier, loadBalancerGroup);
            });
        }

        public void UpdateLoadBalancerGroup(LoadBalancerGroup loadBalancerGroup, Guid loadBalancerIdentifier)
        {
            Change(t =>
            {
                Dao.LoadBalancerGroup dao = t.GetDao<Dao.LoadBalancerGroup>();
                if (dao.Enumerate(ReadLoadBalancer(t, loadBalancerIdentifier)).Any(g => g.Identifier != loadBalancerGroup.Identifier && string.Equals(g.Name, loadBalancerGroup.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw NameTaken(loadBalancerGroup.Name);
                }
                dao.Update(loadBalancerGroup);
            });
        }

        public void DeleteLoadBalancerGroup(Guid[] loadBalancerGroupIdentifierList, Guid loadBalancerIdentifier)
        {
            Change(t =>
            {
                Dao.LoadBalancerGroup dao = t.GetDao<Dao.LoadBalancerGroup>();
                foreach (LoadBalancerGroup group in dao.Enumerate(ReadLoadBalancer(t, loadBalancerIdentifier)).Where(g => (loadBalancerGroupIdentifierList ?? new Guid[0]).Contains(g.Identifier)).ToList())
                {
                    dao.Delete(group);
                }
            });
        }

        private const string ReleasedHostsKey = "ReleasedHosts";

        private static LoadBalancerGroup ReadLoadBalancerGroup(Transaction t, Guid id)
        {
            LoadBalancerGroup group = t.GetDao<Dao.LoadBalancerGroup>().Read(id);
            if (group == null)
            {
                throw NotFound("Load balancer group", id);
            }
            return group;
        }

        private static List<Guid> ReleasedHosts(LoadBalancerGroup group)
        {
            string ids;
            return group.ExtendedParameters.TryGetValue(ReleasedHostsKey, out ids) && !string.IsNullOrEmpty(ids)
                ? ids.Split(',').Select(id => new Guid(id)).ToList() : new List<Guid>();
        }

        public LoadBalancerGroupCollection EnumerateLoadBalancerGroup()
        {
            LoadBalancerGroupCollection groups = new LoadBalancerGroupCollection();
            groups.AddRange(Read(t => t.GetDao<Dao.LoadBalancerGroup>().Enumerate().ToList()));
            return groups;
        }

        public LoadBalancerGroup QueryLoadBalancerGroup(Guid loadBalancerGroupIdentifier)
        {
            return Read(t => ReadLoadBalancerGroup(t, loadBalancerGroupIdentifier));
        }

        /// <summary>
        /// The real servers of the load balancer group: the hosts with a machine in the server groups
        /// that use it (each with its first address and the group's virtual port), less those released.
        /// </summary>
        public LBRealServer[] EnumerateLBRealServer(Guid targetLbGroupId)
        {
            return Read(t =>
            {
                LoadBalancerGroup group = ReadLoadBalancerGroup(t, targetLbGroupId);
                List<Guid> released = ReleasedHosts(group);
                List<LBRealServer> servers = new List<LBRealServer>();
                foreach (ServerGroup serverGroup in t.GetDao<Dao.LoadBalancerGroup>().EnumerateServerGroup(group.Identifier).ToList())
                {
                    foreach (ServerDefinition host in t.GetDao<Dao.ServerDefinition>().Enumerate(serverGroup).ToList())
                    {
                        if (released.Contains(host.Identifier) || t.GetDao<Dao.Machine>().Read(host) == null)
                        {
                            continue;
                        }
                        servers.Add(new LBRealServer
                        {
                            HostId = host.Identifier,
                            Name = host.HostName,
                            IpAddress = t.GetDao<Dao.IpAddressDefinition>().Enumerate(host).FirstOrDefault(),
                            Port = group.VirtualPort,
                        });
                    }
                }
                return servers.ToArray();
            });
        }

        /// <summary>Takes the hosts out of the load balancer group's real servers; answers the job's number.</summary>
        public string ReleaseLBRealServer(Guid lbGroupId, Guid[] targetIdList)
        {
            string job = null;
            Change(t =>
            {
                LoadBalancerGroup group = ReadLoadBalancerGroup(t, lbGroupId);
                List<Guid> released = ReleasedHosts(group);
                foreach (Guid id in targetIdList ?? new Guid[0])
                {
                    ReadHost(t, id);
                    if (!released.Contains(id))
                    {
                        released.Add(id);
                    }
                }
                group.ExtendedParameters[ReleasedHostsKey] = string.Join(",", released.Select(id => id.ToString()).ToArray());
                t.GetDao<Dao.LoadBalancerGroup>().Update(group);
                job = RecordJob(t, "Release real servers", group.Identifier, group.Name);
            });
            return job;
        }

        /// <summary>The server group uses exactly the load balancer groups given.</summary>
        public void UpdateServerGroupLoadBalancerGroupSetting(Guid serverGroupIdentifier, Guid[] loadBalancerGroupIdentifierList)
        {
            Change(t =>
            {
                ReadGroup(t, serverGroupIdentifier);
                t.GetDao<Dao.LoadBalancerGroup>().SetServerGroup(serverGroupIdentifier, loadBalancerGroupIdentifierList ?? new Guid[0]);
            });
        }
    }
}
