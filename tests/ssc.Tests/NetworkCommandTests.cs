/*
 * Tests the console's firewall profile, network, VLAN, private VLAN and VXLAN commands. For each
 * test, xUnit builds an instance with its own command table and an open management server. A test
 * first makes rows, either directly through a Dao transaction or through the server's client. It
 * then runs commands through Run and reads the result back through the client. Every name comes
 * from NewName, which notes it, so disposing the server deletes the rows made under those names.
 */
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
        /// <summary>
        /// A new table per test, since xUnit makes one instance of the class for each test.
        /// </summary>
        private readonly CommandTable ssc = new CommandTable();

        /// <summary>
        /// Constructed per test, so it prepares the database and opens the host before the test
        /// body runs. The "console" collection keeps these tests from running in parallel with
        /// other classes of that collection.
        /// </summary>
        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            // Disposing the server also clears the ambient transaction and deletes the rows noted
            // by NewName.
            this.server.Dispose();
        }

        private static string NewName(string kind)
        {
            // The kind plus the first 8 hex digits of a GUID. For example, "fw" gives an
            // 11-character name such as "fw-" followed by 8 digits.
            string name = kind + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(name);
            return name;
        }

        private string Run(int expected, params string[] args)
        {
            string output, error;
            // On a wrong exit code, the message shows the command line followed by the error and
            // output text.
            Assert.True(expected == Ssc.Run(ssc, out output, out error, args), string.Join(" ", args) + ": " + error + output);
            // On success the output is returned for content checks. Otherwise the trimmed error
            // text is returned, for comparison with a formatted Resource message.
            return expected == Program.Success ? output : error.Trim();
        }

        [Fact]
        public void AFirewallProfileIsCreatedShownWithItsRulesAndDeleted()
        {
            string name = NewName("fw");
            Run(Program.Success, "firewallprofile", "create", name, "-description", "web servers");
            // A second create with the same name fails and reports the name as already defined.
            Assert.Equal(string.Format(Resource.AlreadyDefined, "ProfileName", name), Run(Program.Error, "firewallprofile", "create", name));

            // A rule as the web console's profile page adds it.
            FirewallProfile stored = server.Client.EnumerateFirewallProfile().Single(p => p.Name == name);
            // Replaces the profile's whole rule list with this one rule before the update.
            stored.PacketFilteringProfiles = new[] { new PacketFilteringProfile { Number = 1, SourceIpAddress = "10.0.0.0/8", SourcePort = 0, DestinationIpAddress = "192.168.1.10", DestinationPort = 443 } };
            server.Client.UpdateFirewallProfile(stored);

            // The checks only look for substrings, so they do not depend on the layout that
            // -vertical chooses.
            string shown = Run(Program.Success, "firewallprofile", "show", name, "-vertical");
            Assert.Contains(name, shown);
            Assert.Contains("web servers", shown);
            Assert.Contains("192.168.1.10", shown);
            Assert.Contains("443", shown);

            Run(Program.Success, "firewallprofile", "delete", name);
            Assert.DoesNotContain(server.Client.EnumerateFirewallProfile(), p => p.Name == name);
            // Once the profile is deleted, show fails and reports the name as not defined.
            Assert.Equal(string.Format(Resource.NotDefined, "ProfileName", name), Run(Program.Error, "firewallprofile", "show", name));
        }

        /// <summary>A managed switch, as the management server keeps one it has collected.</summary>
        private static NetworkDevice NewSwitch()
        {
            var device = new NetworkDevice { Identifier = Guid.NewGuid(), Name = NewName("sw"), Type = NetworkDeviceType.GeneralSwitch, ManagedStatus = ManagedStatus.Managed };
            // Suppress keeps the Dao work out of any ambient transaction the in-process service
            // calls left on this thread, so the commit really reaches the database.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Create(device);
                transaction.Commit();
            }
            return device;
        }

        [Fact]
        public void AGroupUsesASwitchVlanAndASharedNetworkUntilTheyAreTakenOffOrDeleted()
        {
            NetworkDevice device = NewSwitch();
            string vlan = NewName("vlan");
            // A successful CreateVLAN answers with a non-empty string.
            Assert.False(string.IsNullOrEmpty(server.Client.CreateVLAN(new DeviceVlan { Name = vlan, VlanId = 120, Type = VlanType.Port }, null, device.Identifier)));
            string network = NewName("net");
            // The second argument is the tag that GetTagByNetworkId returns later.
            server.Client.CreateNetworkSetting(new NetworkSetting { Network = new Model.Network { Name = network, Description = "shared" } }, "dmz");
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = NewName("group"), Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
            server.Client.CreateGroup(group);

            // NIC 1 uses the switch's VLAN and is tagged. NIC 2 uses the shared network.
            Run(Program.Success, "group", "set-network", group.Name, "1", device.Name, vlan, "-tag", "on");
            Run(Program.Success, "group", "set-network", group.Name, "2", "-network", network);
            NetworkSetting[] used = server.Client.EnumerateNetworkSettingByGroupId(group.Identifier);
            Assert.Equal(2, used.Length);
            NetworkSetting onVlan = used.Single(s => s.NicNumber == 1);
            // The setting made from the VLAN has DirectFlag set and carries the switch name and
            // VLAN id in its first VLAN definition.
            Assert.True(onVlan.Network.DirectFlag);
            Assert.True(onVlan.TagType);
            Assert.Equal(vlan, onVlan.Network.Name);
            Assert.Equal(device.Name, onVlan.VlanDefinitions[0].SwitchName);
            Assert.Equal(120, onVlan.VlanDefinitions[0].PrimaryId);
            Assert.Equal(network, used.Single(s => s.NicNumber == 2).Network.Name);
            Assert.Equal("dmz", server.Client.GetTagByNetworkId(used.Single(s => s.NicNumber == 2).Network.Identifier));

            // Taking the VLAN off the group leaves the other setting, which the next line checks.
            Run(Program.Success, "group", "delete-network", group.Name, device.Name, vlan);
            Assert.Equal(network, server.Client.EnumerateNetworkSettingByGroupId(group.Identifier).Single().Network.Name);
            Run(Program.Success, "network", "delete", network);
            // Deleting the network also removes the group's setting that used it. A second delete
            // then reports the network as not found.
            Assert.Empty(server.Client.EnumerateNetworkSettingByGroupId(group.Identifier));
            Assert.Equal(string.Format(Resource.NotFound, "NetworkName", network), Run(Program.Error, "network", "delete", network));

            Run(Program.Success, "vlan", "delete", vlan);
            // After the VLAN is deleted, the switch has no VLAN left.
            Assert.Empty(server.Client.EnumerateVLANBySwitchId(device.Identifier));
        }

        [Fact]
        public void AVlanOfAPfcManagerIsDeletedByTheManagersName()
        {
            NetworkDevice device = NewSwitch();
            var manager = new Manager { Identifier = Guid.NewGuid(), Type = ManagerType.ProgrammableFlowController, HostName = NewName("pfc") };
            // The manager is created and the switch is connected to it in the same change, so the
            // VLAN's switch belongs to the manager.
            VirtualCommandTests.Change(t => { t.GetDao<ConfigurationManagement.Dao.Manager>().Create(manager); t.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Connect(manager, new[] { device }); });
            string vlan = NewName("vlan");
            server.Client.CreateVLAN(new DeviceVlan { Name = vlan, VlanId = 130, Type = VlanType.Port }, null, device.Identifier);

            // With -type pfc, the VLAN is found through the manager named by -manager.
            Run(Program.Success, "vlan", "delete", vlan, "-type", "pfc", "-manager", manager.HostName);
            Assert.Empty(server.Client.EnumerateVLANBySwitchId(device.Identifier));
        }

        [Fact]
        public void ASwitchFoundByItsAddressAmongDevicesWithoutOneIsManaged()
        {
            // A virtual switch has no address, as the VMware provider records it.
            var virtualSwitch = new NetworkDevice { Identifier = Guid.NewGuid(), Name = NewName("vsw"), Type = NetworkDeviceType.VirtualSwitch, ManagedStatus = ManagedStatus.Managed };
            // A random address in 10.254.x.y, with x from 0 to 255 and y from 1 to 254, because
            // Next excludes its upper bound.
            string address = "10.254." + new Random().Next(256) + "." + new Random().Next(1, 255);
            // The switch starts as Discovered and has an address. The virtual switch has none, so
            // the lookup by address must pass over it.
            var device = new NetworkDevice { Identifier = Guid.NewGuid(), Name = NewName("sw"), Type = NetworkDeviceType.GeneralSwitch, ManagedStatus = ManagedStatus.Discovered, IpAddress = System.Net.IPAddress.Parse(address) };
            VirtualCommandTests.Change(t => { t.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Create(virtualSwitch); t.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Create(device); });

            Run(Program.Success, "register", "hardware", "GeneralSwitch", address);
            // Registering by address turns the discovered switch into a managed one.
            Assert.Equal(ManagedStatus.Managed, server.Client.QueryNetworkDevice(new[] { device.Identifier }).Single().ManagedStatus);
            // These devices are deleted here directly.
            VirtualCommandTests.Change(t => { t.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Delete(virtualSwitch); t.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Delete(device); });
        }

        [Fact]
        public void ANetworkStoredWithoutRoutersTakesOneRouterAndItsInterface()
        {
            string network = NewName("net");
            server.Client.CreateNetworkSetting(new NetworkSetting { Network = new Model.Network { Name = network } }, null);

            Run(Program.Success, "network", "add-router", network, "r1", "10.1.0.1");
            // A second router is refused, and the message names the router already registered, r1.
            Assert.Equal(string.Format(Resource.AlreadyRegistered2, "r1", "RouterName", "r2"), Run(Program.Error, "network", "add-router", network, "r2"));
            // The interface gets an address, a mask and the device it connects to through -point.
            Run(Program.Success, "network", "add-router-if", network, "r1", "if1", "10.1.0.1", "255.255.255.0", "-point", "sw1");
            // Single asserts that the network holds exactly one router.
            RouterDefinition router = server.Client.EnumerateNetworkSetting().Single(s => s.Network.Name == network).RouterDefinitions.Single();
            Assert.Equal("10.1.0.1", router.DefaultGateway.ToString());
            Assert.Equal("sw1", router.InterfaceList.Single().ConnectedDevice);
            Run(Program.Success, "network", "delete", network);
        }

        [Fact]
        public void ANetworkStoredWithoutFirewallOrPoolsTakesAFirewallSettingAndLosesIt()
        {
            string network = NewName("net");
            server.Client.CreateNetworkSetting(new NetworkSetting { Network = new Model.Network { Name = network } }, null);
            var firewall = new NetworkDevice { Identifier = Guid.NewGuid(), Name = NewName("fw"), Type = NetworkDeviceType.Firewall, ManagedStatus = ManagedStatus.Managed };
            VirtualCommandTests.Change(t => t.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Create(firewall));
            string profile = NewName("fwp");
            Run(Program.Success, "firewallprofile", "create", profile);

            // The firewall device is named through -firewall and the profile by its name.
            Run(Program.Success, "network", "add-firewallsetting", network, profile, "-firewall", firewall.Name);
            FirewallSetting stored = server.Client.EnumerateNetworkSetting().Single(s => s.Network.Name == network).FirewallSettings.Single();
            Assert.Equal(firewall.Name, stored.FirewallName);
            Assert.Equal(profile, stored.FirewallProfiles.Single().Name);
            Run(Program.Success, "network", "delete-firewallsetting", network);
            Assert.Empty(server.Client.EnumerateNetworkSetting().Single(s => s.Network.Name == network).FirewallSettings);
            // The network has no address pool, so deleting one reports r1 as not found in this
            // network.
            Assert.Equal(string.Format(Resource.NotFound2, "RangeName", "r1", network), Run(Program.Error, "network", "delete-addresspool", network, "r1", "-ipversion", "ipv4"));

            Run(Program.Success, "network", "delete", network);
            Run(Program.Success, "firewallprofile", "delete", profile);
            VirtualCommandTests.Change(t => t.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Delete(firewall));
        }

        [Fact]
        public void ADistributedSwitchOfADatacenterTakesAPrivateVlanAndLosesIt()
        {
            var manager = new Manager { Identifier = Guid.NewGuid(), Type = ManagerType.VirtualCenter, HostName = NewName("vc") };
            var datacenter = new PhysicalGroup { Identifier = Guid.NewGuid(), Name = NewName("dc"), Type = PhysicalGroupType.Datacenter };
            var dvs = new NetworkDevice { Identifier = Guid.NewGuid(), Name = NewName("dvs"), Type = NetworkDeviceType.DistributedVirtualSwitch, ManagedStatus = ManagedStatus.Managed };
            // The datacenter of a vCenter with its distributed switch, as collecting the vCenter leaves them.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.Manager>().Create(manager);
                transaction.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Create(datacenter);
                transaction.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Create(dvs);
                // The manager is connected to the datacenter and the datacenter to the switch, so
                // the path from manager to switch exists for the commands.
                transaction.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Connect(manager, new[] { datacenter });
                transaction.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Connect(datacenter, new[] { dvs });
                transaction.Commit();
            }
            // The manager's host name, a backslash, then the datacenter name.
            string path = manager.HostName + "\\" + datacenter.Name;

            // Primary VLAN 100 and secondary VLAN 101, of the isolated type.
            Run(Program.Success, "privatevlan", "create", dvs.Name, path, "100", "101", "isolated");
            string shown = Run(Program.Success, "portgroup", "show", path, dvs.Name, "-private");
            Assert.Contains("101", shown);
            // The type is shown as "Isolated", capitalized.
            Assert.Contains("Isolated", shown);
            // Creating the same pair again fails, and the message names the pair as "100,101".
            Assert.Equal(string.Format(Resource.AlreadyDefined, "PrivateVLAN ID", "100,101"), Run(Program.Error, "privatevlan", "create", dvs.Name, path, "100", "101", "isolated"));

            Run(Program.Success, "privatevlan", "delete", dvs.Name, path, "100", "101");
            // Deleting the pair leaves the switch with no private VLAN.
            Assert.Empty(server.Client.EnumeratePrivateVlanBydvSwitchId(dvs.Identifier));
        }

        [Fact]
        public void AVxlanMadeInAScopeOfADatacenterIsShownAndDeleted()
        {
            var manager = new Manager { Identifier = Guid.NewGuid(), Type = ManagerType.VirtualCenter, HostName = NewName("vc") };
            var datacenter = new PhysicalGroup { Identifier = Guid.NewGuid(), Name = NewName("dc"), Type = PhysicalGroupType.Datacenter };
            var scope = new VirtualNetworkScope { Identifier = Guid.NewGuid(), Name = NewName("scope") };
            // A VXLAN scope of the datacenter, as collecting the vCenter leaves it.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.Manager>().Create(manager);
                transaction.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Create(datacenter);
                transaction.GetDao<ConfigurationManagement.Dao.VxlanScope>().Create(scope);
                transaction.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Connect(manager, new[] { datacenter });
                // The scope is connected to the datacenter, so the manager-and-datacenter path
                // leads to it.
                transaction.GetDao<ConfigurationManagement.Dao.VxlanScope>().Connect(datacenter, new[] { scope });
                transaction.Commit();
            }
            string path = manager.HostName + "\\" + datacenter.Name;
            string vxlan = NewName("vx");
            // As the web console's VXLAN scope page adds one.
            Assert.False(string.IsNullOrEmpty(server.Client.CreateVxlan(new OverlayVlanSetting { Name = vxlan, Description = "tenant a", TargetId = scope.Identifier })));

            Assert.Contains(vxlan, Run(Program.Success, "portgroup", "show", path, "-vxlan"));
            // The manager's datacenter shows exactly one VXLAN scope, the one made above.
            Assert.Equal(scope.Name, server.Client.EnumerateVxlanScope(manager.Identifier).Single().Name);

            // The delete names the VXLAN, its scope and the path.
            Run(Program.Success, "portgroup", "delete", vxlan, scope.Name, path, "-vxlan");
            // After the delete, the scope lists no VXLAN.
            Assert.Empty(server.Client.QueryVirtualNetworkScope(scope.Identifier).VxlanList);
        }
    }
}
