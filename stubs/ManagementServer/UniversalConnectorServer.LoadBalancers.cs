// Part of the management-server stand-in: the groups of the load balancers (TBL_LoadBalancerGroup;
// a load balancer is a network device of type LoadBalancer) and the server groups that use them.
// The stand-in keeps the groups; it configures no load balancer.
using System;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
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
