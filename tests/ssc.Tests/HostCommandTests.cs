/*
 * Tests create host, add ipaddress and delete host against a ManagementServer made per test.
 * CreateGroup makes a general group together with a model group of the chosen type and returns the
 * group as read back by path. Addresses finds a host by name in that group and lists its IP
 * address definitions. The tests check the stored host and address fields, addresses handed out
 * across several hosts with -hc, the validation messages for gateway, mask, address and option
 * use, and which placement options each model type accepts.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// create host and add ipaddress against the management server's stand-in: a general group
    /// whose default model is a VM model.
    /// </summary>
    [Collection("console")]
    public class HostCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        private static ServerGroup CreateGroup(ManagementServer server, ServerGroupType modelType)
        {
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "hosts-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
            ZenvoNor.Tests.MadeRows.Note(group.Name);
            // The model is a second ServerGroup of the requested type with SubType Container,
            // created with the group in one call. Its type decides which placement options create
            // host accepts, as PlacementOptionsNeedTheirModelType shows.
            server.Client.CreateGroupAndModel(group, new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = modelType, SubType = ServerGroupSubType.Container });
            // The group is read back by path through GroupView, and that object is returned
            // instead of the local one.
            return server.Client.QueryGroupByPath(DataAccess.ViewType.GroupView, group.Name);
        }

        private static IpAddressDefinition[] Addresses(ManagementServer server, ServerGroup group, string hostName)
        {
            // Single throws when the host name is missing or repeated, which fails the test.
            ServerDefinition host = server.Client.EnumerateServerDefinitionOfGroup(group.Identifier).Single(h => h.HostName == hostName);
            return server.Client.EnumerateIPAddressDefinitionByServerDefinitionId(host.Identifier).ToArray();
        }

        [Fact]
        public void CreateHostDefinesTheHostWithItsAddress()
        {
            using (var server = new ManagementServer())
            {
                ServerGroup group = CreateGroup(server, ServerGroupType.VM);
                string output, error;
                // The positional arguments are group, host name, address, mask and gateway.
                // -monitor takes no value, and -autostartup takes "on".
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "web", "192.168.10.10", "255.255.255.0", "192.168.10.1", "-monitor", "-autostartup", "on"));

                ServerDefinition host = server.Client.EnumerateServerDefinitionOfGroup(group.Identifier).Single();
                Assert.Equal("web", host.HostName);
                // Masking with AutoStartup checks only that bit, whatever other placement bits are
                // set.
                Assert.Equal(OptimizedPlacementFlag.AutoStartup, host.OptimizedPlacementFlag & OptimizedPlacementFlag.AutoStartup);
                IpAddressDefinition address = Addresses(server, group, "web").Single();
                Assert.Equal("192.168.10.10", address.IpAddress.ToString());
                Assert.Equal("255.255.255.0", address.NetMask.ToString());
                Assert.Equal("192.168.10.1", address.Gateway.ToString());
                Assert.True(address.Monitoring);
                // With no NIC given, the address is stored on NIC 1.
                Assert.Equal(1, address.NicNumber);

                // The hosts found are deleted; one not in the group is named with its group.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "delete", "host", group.Name, "web", "nohost"));
                Assert.Equal("HostName \"nohost\" was not found in Group.", error.Trim());
                Assert.Empty(server.Client.EnumerateServerDefinitionOfGroup(group.Identifier));
            }
        }

        [Fact]
        public void AddIPAddressGivesEachFollowingHostTheNextAddress()
        {
            using (var server = new ManagementServer())
            {
                ServerGroup group = CreateGroup(server, ServerGroupType.VM);
                string output, error;
                // Base name "h" with -hc 3 yields hosts h1, h2 and h3, as the lookups below show.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "h", "-hc", "3"));
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "add", "ipaddress", group.Name, "h1", "2", "10.0.0.5", "255.255.255.0", "-hc", "2"));

                IpAddressDefinition first = Addresses(server, group, "h1").Single();
                Assert.Equal("10.0.0.5", first.IpAddress.ToString());
                Assert.Equal(2, first.NicNumber);
                // The first address on a NIC gets index 1.
                Assert.Equal(1, first.NicIndex);
                Assert.Equal("10.0.0.6", Addresses(server, group, "h2").Single().IpAddress.ToString());
                Assert.Empty(Addresses(server, group, "h3"));

                // A second address on the same NIC takes the next index.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "addipaddress", group.Name, "h1", "2", "10.0.0.9"));
                Assert.Equal(2, Addresses(server, group, "h1").Single(a => a.IpAddress.ToString() == "10.0.0.9").NicIndex);
            }
        }

        [Fact]
        public void AddressesThatDoNotFitTheirSubnetAreRefused()
        {
            using (var server = new ManagementServer())
            {
                ServerGroup group = CreateGroup(server, ServerGroupType.VM);
                string output, error;
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "a", "192.168.10.10", "255.255.255.0", "10.0.0.1"));
                Assert.Equal(string.Format(Resource.InvalidValueError, "DefaultGateway", "10.0.0.1"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "a", "192.168.10.10", "255.0.255.0"));
                Assert.Equal(string.Format(Resource.InvalidValueError, "SubnetMask", "255.0.255.0"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "a", "192.168.10.255", "255.255.255.0"));
                Assert.Equal(string.Format(Resource.InvalidValueError, "IPAddress", "192.168.10.255"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "a", "192.168.10.x"));
                // A value that does not parse gets FormatError; a parsed value that does not fit
                // gets InvalidValueError.
                Assert.Equal(string.Format(Resource.FormatError, "IPAddress", "192.168.10.x"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "a", "-monitor"));
                // -monitor without any address fails with NotOmissible2 naming the option and
                // IPAddress.
                Assert.Equal(string.Format(Resource.NotOmissible2, "-monitor", "IPAddress"), error.Trim());

                // Two hosts from .253 would need .255, the broadcast address.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "add", "ipaddress", group.Name, "a1", "1", "10.0.0.253", "255.255.255.0", "-hc", "3"));
                Assert.Equal(Resource.IpAddressOver, error.Trim());
                // None of the refused commands left a host in the group.
                Assert.Empty(server.Client.EnumerateServerDefinitionOfGroup(group.Identifier));
            }
        }

        [Fact]
        public void PlacementOptionsNeedTheirModelType()
        {
            using (var server = new ManagementServer())
            {
                ServerGroup group = CreateGroup(server, ServerGroupType.VMServer);
                string output, error;
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "a", "-autostartup", "on"));
                // A VMServer model refuses -autostartup with TypeError naming the model type.
                Assert.Equal(string.Format(Resource.TypeError, "MachineType", ServerGroupType.VMServer), error.Trim());
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "create", "host", group.Name, "a", "-emergency", "on"));
                // -emergency on stores exactly OptimizedPlacementFlag.Reserved and no other bit.
                Assert.Equal(OptimizedPlacementFlag.Reserved, server.Client.EnumerateServerDefinitionOfGroup(group.Identifier).Single().OptimizedPlacementFlag);
            }
        }
    }
}
