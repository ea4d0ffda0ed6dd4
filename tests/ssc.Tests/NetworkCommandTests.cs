using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The firewall profile, network and VLAN commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class NetworkCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        private static string NewName(string kind)
        {
            return kind + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private string Run(int expected, params string[] args)
        {
            string output, error;
            Assert.Equal(expected, Ssc.Run(ssc, out output, out error, args));
            return expected == Program.Success ? output : error.Trim();
        }

        [Fact]
        public void AFirewallProfileIsCreatedShownWithItsRulesAndDeleted()
        {
            string name = NewName("fw");
            Run(Program.Success, "firewallprofile", "create", name, "-description", "web servers");
            Assert.Equal(string.Format(Resource.AlreadyDefined, "ProfileName", name), Run(Program.Error, "firewallprofile", "create", name));

            // A rule as the web console's profile page adds it.
            FirewallProfile stored = server.Client.EnumerateFirewallProfile().Single(p => p.Name == name);
            stored.PacketFilteringProfiles = new[] { new PacketFilteringProfile { Number = 1, SourceIpAddress = "10.0.0.0/8", SourcePort = 0, DestinationIpAddress = "192.168.1.10", DestinationPort = 443 } };
            server.Client.UpdateFirewallProfile(stored);

            string shown = Run(Program.Success, "firewallprofile", "show", name, "-vertical");
            Assert.Contains(name, shown);
            Assert.Contains("web servers", shown);
            Assert.Contains("192.168.1.10", shown);
            Assert.Contains("443", shown);

            Run(Program.Success, "firewallprofile", "delete", name);
            Assert.DoesNotContain(server.Client.EnumerateFirewallProfile(), p => p.Name == name);
            Assert.Equal(string.Format(Resource.NotDefined, "ProfileName", name), Run(Program.Error, "firewallprofile", "show", name));
        }
    }
}
