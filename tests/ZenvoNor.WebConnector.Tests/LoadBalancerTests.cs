/*
 * Tests load balancer groups created through the host on a load balancer seeded into pvminf. xUnit
 * makes a new instance per test, so each test gets its own uniquely named load balancer. That name
 * is noted with MadeRows for removal when the fixture is disposed. The first test creates a group,
 * reads it back and attaches it to a server group, after which the group cannot be deleted. The
 * second shows that a refused session type stores nothing.
 */
using System;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The load balancer group jobs through the host over HTTP, on a load balancer registered in
    /// pvminf, whose groups the management server's stand-in keeps.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class LoadBalancerTests
    {
        private readonly HostFixture host;
        /// <summary>
        /// The field initialiser runs once per test instance, so every test gets a different name.
        /// </summary>
        private readonly string loadBalancer = "lb-" + Guid.NewGuid().ToString("N");

        public LoadBalancerTests(HostFixture host)
        {
            this.host = host;
            ZenvoNor.Tests.MadeRows.Note(loadBalancer);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // A NetworkDevice row of type LoadBalancer, committed so the host process can see
                // it.
                transaction.GetDao<Dao.NetworkDevice>().Create(new Model.NetworkDevice { Name = loadBalancer, Type = NetworkDeviceType.LoadBalancer, ModelName = "LoadBalancer" });
                transaction.Commit();
            }
        }

        [Fact]
        public void GroupCreatedOnALoadBalancerIsListedAndUsedByAGroup()
        {
            var created = host.Send("PUT", "loadbalancers/" + loadBalancer + "/web", json: "{\"VirtualServer\":{\"IPAddress\":\"192.0.2.5\",\"Port\":\"80\",\"SessionType\":\"Cookie\"},\"RealServer\":{\"NetworkAddress\":\"192.0.2.0\",\"Port\":8080}}");
            Assert.Equal(HttpStatusCode.Created, created.Item1);
            Assert.Contains("\"LoadBalancer\":\"" + loadBalancer + "\"", created.Item3);
            string listed = host.Send("GET", "loadbalancers/" + loadBalancer).Item3;
            Assert.Contains("\"Name\":\"web\"", listed);
            Assert.Contains("\"VirtualServer\":{\"IPAddress\":\"192.0.2.5\",\"Port\":\"80\"", listed);
            Assert.Contains("\"SessionType\":\"Cookie\"", listed);
            // SubnetMask was not sent, so it reads back as null.
            Assert.Contains("\"RealServer\":{\"NetworkAddress\":\"192.0.2.0\",\"SubnetMask\":null,\"Port\":8080", listed);

            string category = "cat-" + Guid.NewGuid().ToString("N");
            GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty);
            var group = host.Send("PUT", "groups/" + category + "/g", json: "{\"Type\":\"Group\",\"MachineType\":\"VM\",\"OSType\":\"Linux\",\"LoadBalancers\":[\"" + loadBalancer + "/web\"]}");
            Assert.Equal(HttpStatusCode.Created, group.Item1);
            // The host's JSON escapes the slash as \/, hence the doubled backslash in the expected
            // text.
            Assert.Contains("\"LoadBalancers\":[\"" + loadBalancer + "\\/web\"]", group.Item3);

            var inUse = host.Send("DELETE", "loadbalancers/" + loadBalancer + "/web");
            // A group still in use by a server group is refused with a 403 whose message names the
            // using group, whose path ends in /g.
            Assert.Equal(HttpStatusCode.Forbidden, inUse.Item1);
            Assert.Contains("/g]", inUse.Item3);
        }

        [Fact]
        public void SessionTypeTheLoadBalancerKindLacksIsRefusedAndNothingStored()
        {
            var response = host.Send("PUT", "loadbalancers/" + loadBalancer + "/web", json: "{\"VirtualServer\":{\"SessionType\":\"Url\"},\"RealServer\":{}}");

            Assert.Equal(HttpStatusCode.BadRequest, response.Item1);
            // The 404 proves the refused PUT left no group behind.
            Assert.Equal(HttpStatusCode.NotFound, host.Send("GET", "loadbalancers/" + loadBalancer + "/web").Item1);
        }
    }
}
