/*
 * Sets up the backing of the served site and runs tests of its pages against it. ServedSiteFixture
 * writes the database connection settings into Mono's registry, runs the database script with
 * retries, opens the management server's service over HTTP on a free port, and then seeds an
 * account, a category with one general group, a discovered machine and a manager, all but the
 * account named with fresh Guids; Dispose removes them and closes the host. ServedSiteTests signs
 * in for each test and reads pages, making and deleting any extra rows through the store or the
 * management server. MadeSiteTests gives derived classes a list of deletes that runs in reverse
 * when each test ends.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Linq;
using Caltetix.UniversalConnectorService;
using Microsoft.Win32;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>
    /// The site (through fastcgi-mono-server4 and nginx) in front of the management server's stand-in, hosted
    /// here on a free port of this machine over the console's binding, on pvminf of the SQL Server
    /// stand-in; one account to sign in with and one category group.
    /// </summary>
    public sealed class ServedSiteFixture : SiteFixture
    {
        /// <summary>
        /// The account the constructor creates and LogIn signs in with; it keeps the same name from
        /// run to run.
        /// </summary>
        public const string UserName = "webconsole-test";
        public const string Password = "pass-1";
        /// <summary>
        /// Names carry a fresh Guid for each fixture, so pages can be searched for them without
        /// matching rows of other fixtures or earlier runs.
        /// </summary>
        public readonly string CategoryName = "category-" + Guid.NewGuid().ToString("N");
        public readonly string GroupName = "group-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Taken from the category object once CreateGroup has returned, and used as the general
        /// group's parent.
        /// </summary>
        public readonly Guid CategoryId;
        public readonly string HyperVManagerName = "hyperv-" + Guid.NewGuid().ToString("N");
        public readonly string MachineName = "machine-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// managerId is chosen here and handed to CreateManager; machineId and groupId are read
        /// from their rows once they are made. Dispose deletes all three.
        /// </summary>
        private readonly Guid machineId, managerId = Guid.NewGuid(), groupId;
        /// <summary>
        /// The service host of the management server, opened in the constructor and closed last in
        /// Dispose.
        /// </summary>
        private readonly ServiceHost server;
        /// <summary>
        /// One lock for every fixture in the process, held for the registry writes and for opening
        /// and closing service hosts.
        /// </summary>
        private static readonly object HostTable = new object();

        /// <summary>
        /// A static constructor runs once, before the first fixture is made, so the registry path
        /// is set before any registry access by these fixtures.
        /// </summary>
        static ServedSiteFixture()
        {
            // Mono's registry in a folder of this test run, so the setting written here is this run's.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "webconsole-tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        /// <summary>
        /// Picks a free port and hands it to the private constructor, which uses it for both the
        /// site's address and the service endpoint.
        /// </summary>
        public ServedSiteFixture() : this(FreePort())
        {
        }

        /// <summary>
        /// The address given to SiteFixture and the service endpoint below share this port on the
        /// loopback address.
        /// </summary>
        private ServedSiteFixture(int port) : base("127.0.0.1:" + port)
        {
            // Mono's registry drops a key's handle when one fixture closes it, under another fixture writing the same key at once.
            lock (HostTable)
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer"))
            {
                // These values tell the console where the database is and how to sign in; the
                // password is stored through Encoding.Encode rather than as given.
                key.SetValue("HostName", "127.0.0.1");
                key.SetValue("InstanceName", "SQLEXPRESS");
                key.SetValue("Account", "sa");
                key.SetValue("Password", ZenvoNor.Encoding.Encode("sa"));
                key.SetValue("WindowsAuthentication", 0);
            }
            // The database script is read from the folder the tests run from.
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pvminf.sql"));
            // Up to five tries, one second apart: a SqlException on tries 1 to 4 is caught and
            // retried, while one on the fifth passes the filter uncaught and fails the fixture.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    {
                        connection.Open();
                        // The whole script is sent as one command through ExecuteNonQuery.
                        new SqlCommand(script, connection).ExecuteNonQuery();
                    }
                    break;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
            server = new ServiceHost(ManagementServer.ServiceType.Build());
            // MaxReceivedMessageSize is raised to int.MaxValue so large messages are not refused
            // at the binding's default limit of 65536 bytes.
            server.AddServiceEndpoint(typeof(IUniversalConnectorServer), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "http://127.0.0.1:" + port + "/UniversalConnectorServer");
            lock (HostTable)
            {
                // Mono's table of HTTP listeners is not safe for hosts opened at once by fixtures of classes run side by side.
                server.Open();
            }
            // Seeding calls go through ManagementServer.UniversalConnectorServer directly, not
            // through the host opened above.
            var data = new ManagementServer.UniversalConnectorServer();
            try
            {
                // The account's name is the same in every run, so a second run on the same
                // database gets a fault carrying an ArgumentException, which is ignored.
                data.CreateUserAccount(new UserAccount { Name = UserName, Password = Password }, new Guid("00000000-0000-0000-0000-000000000003"));
            }
            catch (FaultException<ArgumentException>)
            {
                // made by an earlier run on the same database
            }
            var category = new ServerGroup { Name = CategoryName, Type = ServerGroupType.Category, Description = "made by the test" };
            // The category is made first, since the general group below needs CategoryId as its
            // parent.
            data.CreateGroup(category);
            CategoryId = category.Identifier;
            // A machine the management server has found and not yet registered, with a warning.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                var machine = new Machine
                {
                    Identifier = Guid.NewGuid(), Name = MachineName, ManagedStatus = ManagedStatus.Discovered,
                    PowerStatus = PowerStatus.On, SummaryStatus = SummaryStatus.Warning,
                };
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
                // The Identifier was set before Create, so the saved Guid is known here for
                // Dispose.
                machineId = machine.Identifier;
            }
            // The manager is made with managerId, the Guid chosen in the field, so Dispose can
            // delete it without looking it up.
            data.CreateManager(new Manager { Type = ManagerType.HyperVManager, HostName = HyperVManagerName }, managerId);
            // ParentGroupId puts this group under the category: the category detail must list it,
            // and the operating summary of top groups must not.
            var group = new ServerGroup { Name = GroupName, Type = ServerGroupType.General, ParentGroupId = CategoryId, Description = "a group of the category" };
            data.CreateGroup(group);
            groupId = group.Identifier;
        }

        /// <summary>A session signed in as UserName.</summary>
        public CookieContainer LogIn()
        {
            CookieContainer cookies = new CookieContainer();
            // Login answers exactly this JSON on success; the container now holds the session's
            // cookies, and callers pass it to every later Read.
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + UserName + "&password=" + Password, cookies));
            return cookies;
        }

        /// <summary>
        /// The seeded rows are deleted first, then base.Dispose runs, and the host closes last.
        /// </summary>
        public override void Dispose()
        {
            // The rows it made go with it (its groups only when no test left a host or group in them).
            var data = new ManagementServer.UniversalConnectorServer();
            data.DeleteMachine(new[] { machineId });
            data.DeleteManager(managerId);
            // Deleting a group fails with a FaultException when a test left a host or group inside
            // it; the fault is swallowed, and a failure on the general group also skips the
            // category.
            try
            {
                data.DeleteGroup(groupId);
                data.DeleteGroup(CategoryId);
            }
            catch (FaultException)
            {
            }
            base.Dispose();
            // Closing takes the same lock as opening, since the fixtures of classes run side by
            // side share Mono's listener table.
            lock (HostTable)
            {
                server.Close();
            }
        }
    }

    /// <summary>A test class whose tests delete what they made (made, the last first) when they end.</summary>
    public abstract class MadeSiteTests : IDisposable
    {
        /// <summary>The deletes of what the test made.</summary>
        protected readonly List<Action> made = new List<Action>();

        /// <summary>
        /// xUnit disposes each test class instance after its test, so the deletes run once per
        /// test, the last made first; if one throws, ForEach stops and the rest do not run.
        /// </summary>
        public void Dispose()
        {
            made.Reverse();
            made.ForEach(delete => delete());
        }
    }

    /// <summary>
    /// Page tests sharing one ServedSiteFixture: most read only the fixture's seeded rows, and
    /// those that make more delete them in finally blocks.
    /// </summary>
    public class ServedSiteTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public ServedSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void CategoryDetail_ListsTheGroupsOfTheCategory()
        {
            // The category detail must list the child group by both its name and its description.
            string answer = site.Read("Operating/Action/CategoryTabAction/CategoryGeneralInfoAction.aspx?action=show&id=" + site.CategoryId.ToString("N"), site.LogIn());

            Assert.Contains(site.GroupName, answer);
            Assert.Contains("a group of the category", answer);
        }

        [Fact]
        public void OpeningATreeNode_RunsTheActionOfItsKind_ForThatNode()
        {
            CookieContainer cookies = site.LogIn();
            // The tree is built in the session first; DetailAction then finds the category node by
            // id and answers the action of its kind, here the category's group list.
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);

            string answer = site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + site.CategoryId.ToString("N"), cookies);

            Assert.Contains("categorygrouplist", answer);
            Assert.Contains(site.GroupName, answer);
        }

        [Fact]
        public void AutoRefresh_AfterANodeTheTreeDoesNotHoldWasSelected_AnswersTheTreesChanges()
        {
            CookieContainer cookies = site.LogIn();
            // Selects a random Guid that no tree node has; the next automatic refresh must still
            // answer a treediff rather than fail.
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree&treeNodeId=" + Guid.NewGuid().ToString("N"), cookies);

            Assert.Contains("\"treediff\"", site.Read("Common/MainPage/Action/BodyAction.aspx?action=AutoRefreshTree", cookies));
        }

        [Fact]
        public void PortalRoot_OpensThePortalPage_WhoseGeneralTabListsTheHostsVMs()
        {
            CookieContainer cookies = site.LogIn();
            // Switches to Portal and builds its tree before the Portal root node is opened.
            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Portal", cookies);
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);
            string root = WebConsole.Perspective.Portal.PortalTreeNodeProvider.RootNode_Id;

            string answer = site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + root, cookies);
            string general = site.Read("Portal/Action/PortalMainPageTabAction/PortalGeneralInfoAction.aspx?action=show&id=" + root + "&nodeId=" + root, cookies);

            // The root is not a server group, and its general tab carries the machine list table.
            Assert.Contains("\"isservergroup\":false", answer);
            Assert.Contains("machinelisttable", general);
        }

        /// <summary>The page the node of the id opens in the perspective's tree (its action), the tree built anew.</summary>
        private string NodePage(string perspective, Guid id, CookieContainer cookies)
        {
            // Like Tree, sets the perspective and builds the tree again, then walks it depth first
            // and returns the action of the first node whose id matches.
            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=" + perspective, cookies);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies));
            var nodes = new Stack<Dictionary<string, object>>();
            nodes.Push((Dictionary<string, object>)((Dictionary<string, object>)answer["tree"])["rootnode"]);
            while (nodes.Count > 0)
            {
                var node = nodes.Pop();
                // Tree ids are Guids in the N format, so the id is compared in that same format.
                if ((string)node["id"] == id.ToString("N"))
                {
                    return (string)node["action"];
                }
                // as object[] with ?? turns a null or non-array children value into no children,
                // so leaves end their branch.
                foreach (Dictionary<string, object> child in node["children"] as object[] ?? new object[0])
                {
                    nodes.Push(child);
                }
            }
            // Returned when no node matches; tests compare against this exact text to show that a
            // node has left the tree.
            return "no node " + id;
        }

        [Fact]
        public void TreeNodes_OpenThePageOfTheirKind_VMServerDiskArrayNetworkDevicesAndDevices()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // The first 8 hex digits of a Guid keep the names short while telling runs apart.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var datacenter = new PhysicalGroup { Name = "dc-" + tag };
            data.CreateDataCenter(datacenter, data.EnumerateManager().Single(m => m.HostName == site.HyperVManagerName).Identifier);
            // MachineType is combined as flags: VMServer together with HyperV.
            var vmServer = new Machine { Identifier = Guid.NewGuid(), Name = "hv-" + tag, Type = MachineType.VMServer | MachineType.HyperV, ManagedStatus = ManagedStatus.Managed };
            var array = new DiskArray { Identifier = Guid.NewGuid(), Name = "array-" + tag, ManagedStatus = ManagedStatus.Managed };
            var balancer = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "lb-" + tag, Type = NetworkDeviceType.LoadBalancer, ManagedStatus = ManagedStatus.Managed };
            var networkSwitch = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "sw-" + tag, Type = NetworkDeviceType.GeneralSwitch, ManagedStatus = ManagedStatus.Managed };
            var device = new CustomObject { Identifier = Guid.NewGuid(), Name = "ups-" + tag, Type = "UPS", IPAddress = IPAddress.Parse("10.20.30.42") };
            // All five rows are made in one VirtualSiteTests.Change call, which also relates the
            // VM server to the data center.
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.Machine>().Create(vmServer);
                VirtualSiteTests.Relate(t, "PhysicalGroup", datacenter.Identifier, vmServer.Identifier);
                t.GetDao<Dao.DiskArray>().Create(array);
                t.GetDao<Dao.NetworkDevice>().Create(balancer);
                t.GetDao<Dao.NetworkDevice>().Create(networkSwitch);
                t.GetDao<Dao.CustomObject>().Create(device);
            });
            // Everything made above is deleted in finally, even when an assert fails.
            try
            {
                CookieContainer cookies = site.LogIn();

                // Each kind opens its own detail page: the VM server in Virtual, and the disk
                // array, load balancer and switch in Resource.
                Assert.Equal("Virtual/VMServerDetail.aspx", NodePage("Virtual", vmServer.Identifier, cookies));
                // The VM server's detail is also opened through DetailAction by its id, and its
                // answer must carry the server's name.
                Assert.Contains(vmServer.Name, site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + vmServer.Identifier.ToString("N"), cookies));
                Assert.Equal("Resource/Storage/DiskArrayDetail.aspx", NodePage("Resource", array.Identifier, cookies));
                Assert.Equal("Resource/Network/LoadBalancerDetail.aspx", NodePage("Resource", balancer.Identifier, cookies));
                Assert.Equal("Resource/Network/SwitchDetail.aspx", NodePage("Resource", networkSwitch.Identifier, cookies));
                // The device is checked through the node with the fixed Guid built from 21 rather
                // than through its own id; that node must open the custom object list.
                Assert.Equal("Resource/CustomObject/CustomObjectList.aspx", NodePage("Resource", new Guid(21, 0, 0, new byte[8]), cookies));
            }
            finally
            {
                // The data center is removed through the management server, the store rows through
                // Change, and the custom object by name.
                data.DeleteResource(datacenter.Identifier);
                VirtualSiteTests.Change(t =>
                {
                    t.GetDao<Dao.Machine>().Delete(vmServer);
                    t.GetDao<Dao.DiskArray>().Delete(array.Identifier);
                    t.GetDao<Dao.NetworkDevice>().Delete(balancer.Identifier);
                    t.GetDao<Dao.NetworkDevice>().Delete(networkSwitch.Identifier);
                });
                data.DeleteCustomObject(new ZenvoNor.UniversalConnector.DeleteCustomObjectSpec { Name = device.Name });
            }
        }

        [Fact]
        public void ALoadBalancerAndADiskArrayReleasedFromTheirPages_LeaveTheTree_WhoseNodeTheyAnswerStays()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var array = new DiskArray { Identifier = Guid.NewGuid(), Name = "array-" + tag, ManagedStatus = ManagedStatus.Managed };
            var balancer = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "lb-" + tag, Type = NetworkDeviceType.LoadBalancer, ManagedStatus = ManagedStatus.Managed };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.DiskArray>().Create(array);
                t.GetDao<Dao.NetworkDevice>().Create(balancer);
            });
            try
            {
                CookieContainer cookies = site.LogIn();
                // Both devices are first shown to be in the Resource tree, so their absence later
                // comes from the release.
                Assert.Equal("Resource/Network/LoadBalancerDetail.aspx", NodePage("Resource", balancer.Identifier, cookies));
                Assert.Equal("Resource/Storage/DiskArrayDetail.aspx", NodePage("Resource", array.Identifier, cookies));

                // The id of the load balancers' list node, built from its node type.
                string lbNode = WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(WebConsole.Perspective.Resource.ResourceTreeNodeType.LB);
                // The release answer names that list node in returnid, asserted as an exact JSON
                // pair.
                Assert.Contains("\"returnid\":\"" + lbNode + "\"", site.Read("Resource/Network/Action/LoadBalancerDetailAction.aspx?action=releaseloadbalancer&id=" + balancer.Identifier.ToString("N"), cookies));
                site.Read("Resource/Storage/Action/DiskArrayDetailAction.aspx?action=releasediskarray&id=" + array.Identifier.ToString("N"), cookies);

                // After release NodePage finds neither device, yet the list node named in returnid
                // still opens the load balancer list.
                Assert.Equal("no node " + balancer.Identifier, NodePage("Resource", balancer.Identifier, cookies));
                Assert.Equal("no node " + array.Identifier, NodePage("Resource", array.Identifier, cookies));
                Assert.Equal("Resource/Network/LoadBalancerList.aspx", NodePage("Resource", new Guid(lbNode), cookies));
            }
            finally
            {
                // The rows are deleted from the store whether or not the release ran.
                VirtualSiteTests.Change(t =>
                {
                    t.GetDao<Dao.DiskArray>().Delete(array.Identifier);
                    t.GetDao<Dao.NetworkDevice>().Delete(balancer.Identifier);
                });
            }
        }

        [Fact]
        public void ResourceRoot_TheFirewallRowsNode_OpensTheFirewallList_WhereTheFirewallIsListed()
        {
            var firewall = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "fw-" + Guid.NewGuid().ToString("N"), Type = NetworkDeviceType.Firewall, ManagedStatus = ManagedStatus.Managed };
            VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Create(firewall));
            try
            {
                CookieContainer cookies = site.LogIn();
                // The id of the firewall list node, built from its node type.
                string node = WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(WebConsole.Perspective.Resource.ResourceTreeNodeType.Firewall);

                Assert.Equal("Resource/Network/FirewallList.aspx", NodePage("Resource", new Guid(node), cookies));
                // The resource root page must link to the firewall node by calling openDetailView
                // with its id.
                Assert.Contains("openDetailView('" + node, site.Read("Resource/Machine/Action/SystemResourceRootAction.aspx?action=show&id=" + new Guid().ToString("N"), cookies));
                Assert.Contains(firewall.Name, site.Read("Resource/Network/Action/FirewallListAction.aspx?action=show&id=" + node, cookies));
            }
            finally
            {
                VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Delete(firewall.Identifier));
            }
        }

        [Fact]
        public void ARowOfAListThatIsNoTreeNode_OpensThePageOfTheListsRows()
        {
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.Template };
            var device = new CustomObject { Identifier = Guid.NewGuid(), Name = "ups-" + Guid.NewGuid().ToString("N"), Type = "UPS", IPAddress = IPAddress.Parse("10.20.30.43") };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.Scenario>().Create(template);
                t.GetDao<Dao.CustomObject>().Create(device);
            });
            try
            {
                CookieContainer cookies = site.LogIn();
                // The template group's node id is a Guid built from two NodeType values in its
                // first two fields.
                string templates = new Guid((int)NodeType.TemplateGroup, (short)NodeType.SoftwareGroupTop, 0, new byte[8]).ToString("N");
                Assert.Equal("Resource/Software/PartOfSoftList.aspx", NodePage("Resource", new Guid(templates), cookies));
                string detail = "Common/MainPage/Action/DetailAction.aspx?action=show&requestUrl=true&id=";

                // The template group's list, then a template of it; the device node's list, then an object of it.
                site.Read(detail + templates + "&openUrl=Resource/Software/PartOfSoftList.aspx", cookies);
                // After the list is opened, a template's id, which no tree node has, must lead to
                // the template detail action.
                Assert.Contains("Resource/Software/Action/TemplateDetailAction.aspx", site.Read(detail + template.Identifier.ToString("N"), cookies));
                site.Read(detail + new Guid(21, 0, 0, new byte[8]).ToString("N") + "&openUrl=Resource/CustomObject/CustomObjectList.aspx", cookies);
                Assert.Contains("Resource/CustomObject/Action/CustomObjectDetailAction.aspx", site.Read(detail + device.Identifier.ToString("N"), cookies));
            }
            finally
            {
                // The template is deleted in the store, and the device through the management
                // server by name.
                VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Delete(template.Identifier));
                new ManagementServer.UniversalConnectorServer().DeleteCustomObject(new ZenvoNor.UniversalConnector.DeleteCustomObjectSpec { Name = device.Name });
            }
        }

        [Fact]
        public void OperatingSummary_ListsTheTopGroups()
        {
            // The top list must name the category but not its child group.
            string answer = site.Read("Operating/Action/OperationAction.aspx?action=show", site.LogIn());

            Assert.Contains("categorygrouplist", answer);
            Assert.Contains(site.CategoryName, answer);
            Assert.DoesNotContain(site.GroupName, answer);
        }

        [Fact]
        public void MachineSearch_ListsTheMachinesNamed_WithTheirStatusAndPower()
        {
            // isAllMachine=true searches every machine, and the keyword is the unique name of the
            // fixture's discovered machine.
            string answer = site.Read("Search/Action/MachineSearchAction.aspx?isAllMachine=true&keywordinput=" + site.MachineName, site.LogIn());

            Assert.Contains(site.MachineName, answer);
            // The Warning summary and On power set in the fixture are shown as these two images.
            Assert.Contains("Images/Img_MachineStatus_Warning.png", answer);
            Assert.Contains("Images/Img_PowerStatus_On.png", answer);
        }

        [Fact]
        public void RegisterMachine_ListsTheDiscoveredMachines()
        {
            // The discovered machine, not yet registered, must be listed in the unmanaged machine
            // table.
            string answer = site.Read("Resource/Machine/Action/RegisterMachineAction.aspx?from=group", site.LogIn());

            Assert.Contains("unmanagedmachinelisttable", answer);
            Assert.Contains(site.MachineName, answer);
        }

        [Fact]
        public void VirtualSummary_ListsTheVirtualManagers_EachWithTheImageOfItsKind()
        {
            string answer = site.Read("Virtual/Action/VirtualSummaryAction.aspx?action=show", site.LogIn());

            int at = answer.IndexOf(site.HyperVManagerName);
            // at > 0 rather than >= 0, so the name must not be the very first text of the answer.
            Assert.True(at > 0, answer);
            // A 600-character window starting 300 before the name, or at 0 when the name is nearer
            // the start: a name at 120 gives characters 0 to 599, one at 1000 gives 700 to 1299.
            Assert.Contains("Images/Img_HyperV.png", answer.Substring(at - 300 < 0 ? 0 : at - 300, 600));
        }

        [Fact]
        public void AfterLogin_TheOperatingTreeListsTheServersGroups_UnderItsRoot_OpeningTheirPages()
        {
            string tree = site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", site.LogIn());

            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(tree);
            var root = (Dictionary<string, object>)((Dictionary<string, object>)answer["tree"])["rootnode"];
            // The operating tree's root opens Operating.aspx.
            Assert.Equal("Operating.aspx", root["action"]);
            Dictionary<string, object> category = null;
            // Only the root's direct children are searched, so the category must be a top-level
            // node.
            foreach (Dictionary<string, object> child in (object[])root["children"])
            {
                if ((string)child["text"] == site.CategoryName)
                {
                    category = child;
                }
            }
            Assert.NotNull(category);
            Assert.Equal("Operation/CategoryDetail.aspx", category["action"]);
        }

        [Fact]
        public void Labels_ComeFromTheGlobalResources_AndThePagesOwn()
        {
            CookieContainer cookies = site.LogIn();

            // One label comes from the global resources and one from the detail page's own;
            // opening a node's detail without requestActionUrl answers the page's error label.
            Assert.Contains("Registers and shows the licenses.", site.Read("Control/Action/ControlInfoAction.aspx?action=show", cookies));
            Assert.Contains("Error Request Url NULL", site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&id=" + site.CategoryId.ToString("N"), cookies));
        }
    }
}
