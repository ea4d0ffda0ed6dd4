/*
 * Walks one logical network through its life over HTTP. It is created, then read in the current
 * API version and in two older ones. It then takes an empty update and a refused scope change
 * before being deleted. The Guid in the name keeps runs from colliding.
 */
using System;
using System.Net;
using Xunit;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// Logical networks through the host over HTTP, kept by the management server's stand-in.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class LogicalNetworkTests
    {
        private readonly HostFixture host;

        public LogicalNetworkTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void PutCreatesANetworkThatReadsBackInEachVersionUntilDeleted()
        {
            string name = "ln-" + Guid.NewGuid().ToString("N");
            // A Public network with a port group, one IPv4 pool holding one range, and one
            // firewall rule, so every part of the body can be checked on read-back.
            string body = "{\"Scope\":\"Public\",\"PortGroup\":{\"Name\":\"pg\",\"Switch\":\"vSwitch0\",\"SwitchType\":\"VirtualSwitch\",\"VLANID\":\"10\"},"
                + "\"IPAddressPools\":[{\"IPVersion\":\"IPv4\",\"SubnetMask\":\"255.255.255.0\",\"DefaultGateway\":\"10.1.0.1\",\"Ranges\":[{\"Name\":\"r1\",\"StartAddress\":\"10.1.0.10\",\"EndAddress\":\"10.1.0.20\",\"ManagementLan\":true}]}],"
                + "\"FirewallSetting\":{\"Firewall\":\"fw1\",\"PacketFilteringRules\":[{\"Protocol\":\"Tcp\",\"DestinationPort\":80,\"Action\":\"Deny\"}]}}";

            Assert.Equal(HttpStatusCode.Created, host.Send("PUT", "logicalnetworks/" + name, json: body).Item1);

            var read = host.Send("GET", "logicalnetworks/" + name);
            Assert.Equal(HttpStatusCode.OK, read.Item1);
            // Fields come back in the host's own order, with VLANID before SwitchType and the
            // switch type in lower case.
            Assert.Contains("\"PortGroup\":{\"Name\":\"pg\",\"Switch\":\"vSwitch0\",\"VLANID\":\"10\",\"SwitchType\":\"virtualswitch\"}", read.Item3);
            Assert.Contains("\"StartAddress\":\"10.1.0.10\"", read.Item3);
            Assert.Contains("\"ManagementLan\":true", read.Item3);
            Assert.Contains("\"DestinationPort\":80,\"Action\":\"Deny\"", read.Item3);
            // Version 2012-10-20 still shows the pool's mask and gateway.
            Assert.Contains("\"SubnetMask\":\"255.255.255.0\",\"DefaultGateway\":\"10.1.0.1\"", host.Send("GET", "logicalnetworks/" + name, version: "2012-10-20").Item3);
            // In the 2012-03-04 list, each network appears in a short form of name, group and VLAN
            // id.
            Assert.Contains("{\"Name\":\"" + name + "\",\"Group\":null,\"VLANID\":\"10\"}", host.Send("GET", "logicalnetworks", version: "2012-03-04").Item3);

            // An empty body updates the existing network, answering 200 rather than 201, and
            // clears its port group.
            Assert.Equal(HttpStatusCode.OK, host.Send("PUT", "logicalnetworks/" + name, json: "{}").Item1);
            Assert.Contains("\"PortGroup\":null", host.Send("GET", "logicalnetworks/" + name).Item3);

            var rescoped = host.Send("PUT", "logicalnetworks/" + name, json: "{\"Scope\":\"Private\"}");
            // Scope is fixed once created, so changing Public to Private is refused.
            Assert.Equal(HttpStatusCode.BadRequest, rescoped.Item1);
            Assert.Contains("Cannot modify LogicalNetwork scope", rescoped.Item3);

            Assert.Equal(HttpStatusCode.NoContent, host.Send("DELETE", "logicalnetworks/" + name).Item1);
            Assert.Equal(HttpStatusCode.NotFound, host.Send("GET", "logicalnetworks/" + name).Item1);
        }
    }
}
