/*
 * Checks the load balancer group detail page end to end. A load balancer device and a managed
 * machine are written straight into the store. Through the connector server, the test then makes a
 * load balancer group on that device and a general group under the fixture's category, gives the
 * group one host on the machine, and ties the group to the load balancer group. It signs in, reads
 * the detail page and releases the host through the same action page. It then removes what it
 * made, each object before the one it depends on.
 */
using System;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>
    /// The network, dependency, custom object and policy pages of the site in front of the
    /// management server's stand-in (one site for the four files of the class).
    /// </summary>
    public partial class StandInPagesTests : IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// xUnit builds one fixture for the whole class and shares it among the tests of all four
        /// partial files; it gives them LogIn, Read and CategoryId.
        /// </summary>
        private readonly ServedSiteFixture site;

        public StandInPagesTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void LoadBalancerGroupDetail_ListsTheHostsOfTheGroupsUsingIt_UntilOneIsReleased()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            var loadBalancer = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "lb-" + Guid.NewGuid().ToString("N"), Type = NetworkDeviceType.LoadBalancer };
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "m-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed };
            // The ambient transaction is suppressed so that this store transaction commits on its
            // own, before the connector calls below refer to the device and the machine by
            // identifier.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.NetworkDevice>().Create(loadBalancer);
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            var lbGroup = new LoadBalancerGroup { Name = "web", VirtualPort = 8080, VirtualIpAddress = IPAddress.Parse("10.9.0.100") };
            data.CreateLoadBalancerGroup(lbGroup, loadBalancer.Identifier);
            var group = new ServerGroup { Name = "lbg-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            string hostName = "real-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            data.CreateHost(group.Identifier, new ServerDefinition { HostName = hostName, MachineId = machine.Identifier }, 1, new IpAddressDefinition { IpAddress = IPAddress.Parse("10.9.0.11"), NicNumber = 1 }, null);
            data.UpdateServerGroupLoadBalancerGroupSetting(group.Identifier, new[] { lbGroup.Identifier });
            // The group has only the host made just above, so index 0 is that host; its identifier
            // is what the release action takes in selectedIds.
            Guid hostId = data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier;

            CookieContainer cookies = site.LogIn();
            string page = "Resource/Network/Action/LoadBalancerGroupDetailAction.aspx?id=" + lbGroup.Identifier.ToString("N");
            // The show action needs lbid, the device, in addition to id, the group; the answer
            // must carry the virtual address, the host name and the host's address.
            string shown = site.Read(page + "&action=show&lbid=" + loadBalancer.Identifier.ToString("N"), cookies);
            Assert.Contains("10.9.0.100", shown);
            Assert.Contains(hostName, shown);
            Assert.Contains("10.9.0.11", shown);

            // deleterealserver takes the host's N-format identifier, and its answer must no longer
            // name the host.
            string released = site.Read(page + "&action=deleterealserver&selectedIds=" + hostId.ToString("N"), cookies);
            Assert.DoesNotContain(hostName, released);
            // Cleanup runs in order of dependence: the group's jobs first, then the group on its
            // device, then the server group with its host, and the device last.
            AreaSiteTests.DeleteJobs(lbGroup.Identifier, null);
            data.DeleteLoadBalancerGroup(new[] { lbGroup.Identifier }, loadBalancer.Identifier);
            AreaSiteTests.DeleteHosted(group);
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.NetworkDevice>().Delete(loadBalancer.Identifier));
        }
    }
}
