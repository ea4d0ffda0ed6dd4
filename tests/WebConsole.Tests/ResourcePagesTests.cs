/*
 * Drives the served site through one signed-in cookie session per test, reading pages with the
 * fixture's Read and Get, and checks the answers against rows made or read straight through
 * ManagementServer.UniversalConnectorServer and the configuration store's transactions. Each test
 * names its own rows with fresh Guids, so tests sharing the one class fixture and its database
 * cannot match each other's data, and removes those rows at its end. Tree walks parse the JSON of
 * BodyAction's RefreshTree after TopAction has switched the session to a perspective, so those two
 * reads keep that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>
    /// The Virtual and Portal perspectives' trees through the site, from the management server
    /// stand-in's tree nodes of their views; a rack added through the resource page is read back;
    /// a top group renamed by its page; the machine list of the delete page and its deletion; a
    /// finished job on the dashboard and in the log; a group's integrated topology.
    /// </summary>
    public class ResourcePagesTests : IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// The one fixture xUnit shares across every test of this class: one served site, one
        /// account and one set of seeded rows.
        /// </summary>
        private readonly ServedSiteFixture site;

        public ResourcePagesTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>The texts of the perspective's tree nodes, at every depth.</summary>
        private List<string> Tree(string perspective, CookieContainer cookies)
        {
            // The perspective is set through TopAction before the tree is read, the same order
            // NodePage keeps.
            string top = site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=" + perspective, cookies);
            // TopAction answers a single space on success; any other answer is passed as the
            // failure message, so the page's own text shows in the test report.
            Assert.True(top == " ", top);
            // The answer is JSON whose tree.rootnode holds nodes with a text and, when they have
            // any, a children array; JavaScriptSerializer gives objects as dictionaries and arrays
            // as object[].
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies));
            var texts = new List<string>();
            // An explicit stack walks the tree depth first without recursion; the order of the
            // texts does not matter, since callers only test whether a name is among them.
            var nodes = new Stack<Dictionary<string, object>>();
            nodes.Push((Dictionary<string, object>)((Dictionary<string, object>)answer["tree"])["rootnode"]);
            while (nodes.Count > 0)
            {
                var node = nodes.Pop();
                texts.Add((string)node["text"]);
                object children;
                // A node with no children key, or whose children value is not an array (null,
                // say), adds nothing, so leaves end their branch of the walk.
                foreach (Dictionary<string, object> child in node.TryGetValue("children", out children) && children is object[] ? (object[])children : new object[0])
                {
                    nodes.Push(child);
                }
            }
            return texts;
        }

        [Fact]
        public void VirtualAndPortalTrees_ShowTheirViewsNodes_AndAnAddedRackIsReadBack()
        {
            // Each test signs in for itself, so the perspective it chooses is held only by its own
            // session.
            CookieContainer cookies = site.LogIn();
            var data = new ManagementServer.UniversalConnectorServer();
            Manager manager = data.EnumerateManager().Single(m => m.HostName == site.HyperVManagerName);
            // A Guid in the name keeps this data center and the rack below apart from rows that
            // other tests or earlier runs left in the same database.
            string datacenter = "dc-" + Guid.NewGuid().ToString("N");
            // The data center is made under the fixture's manager through the management server,
            // so the Virtual tree can show it.
            data.CreateDataCenter(new PhysicalGroup { Name = datacenter }, manager.Identifier);
            string rack = "rack-" + Guid.NewGuid().ToString("N");
            // The rack is made through the page instead, with submit=true; the id is the fixed
            // Guid built from 1 that the group and delete tests pass too.
            site.Read("Resource/Machine/Action/ResourceGroupSettingAction.aspx?submit=true&action=addrack&name=" + rack + "&description=r&id=" + new Guid(1, 0, 0, new byte[8]).ToString("N"), cookies);

            List<string> virtualTree = Tree("Virtual", cookies);
            Assert.Contains(site.HyperVManagerName, virtualTree);
            Assert.Contains(datacenter, virtualTree);
            // The Portal tree is checked only for the fixture's general group, the one made under
            // its category.
            Assert.Contains(site.GroupName, Tree("Portal", cookies));

            // The rack is read back through its page.
            Guid rackId = data.EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType.ResourceView).Single(i => i.Name == rack && i.PhysicalGroupType == PhysicalGroupType.Rack).Guid;
            // The editrack answer is searched for the whole JSON name pair, not just the name, so
            // the match must be the rack's own name field.
            Assert.Contains("\"name\":\"" + rack + "\"", site.Read("Resource/Machine/Action/ResourceGroupSettingAction.aspx?action=editrack&id=" + rackId.ToString("N"), cookies));
            // Cleanup runs only when every assert passed; after a failure the rack and data center
            // stay, and their unique names keep them from clashing with later runs.
            data.DeleteResource(rackId);
            // The data center is found again by its unique name among the manager's data centers
            // to get the identifier to delete.
            data.DeleteResource(data.EnumerateDataCenterByManagerId(manager.Identifier).Single(d => d.Name == datacenter).Identifier);
        }

        [Fact]
        public void TopGroupEditedByItsPage_TakesTheNewName_AndStaysAtTheTop()
        {
            CookieContainer cookies = site.LogIn();
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "top-" + Guid.NewGuid().ToString("N");
            string page = "Resource/Machine/Action/ResourceGroupSettingAction.aspx?submit=true&description=d&name=" + name;
            // The group is added with the same fixed Guid as the rack, then found by its unique
            // name among the resource view's top items to learn its Guid.
            site.Read(page + "&action=addgroup&id=" + new Guid(1, 0, 0, new byte[8]).ToString("N"), cookies);
            Guid id = data.EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType.ResourceView).Single(i => i.Name == name).Guid;
            // From here on the group exists, so the finally block deletes it even when an assert
            // fails.
            try
            {
                // The page string ends with the name value, so appending -renamed changes the name
                // itself: top-abc is sent as top-abc-renamed along with editgroup and the group's
                // id.
                site.Read(page + "-renamed&action=editgroup&id=" + id.ToString("N"), cookies);

                // The new name is read back from the management server rather than from the page's
                // answer.
                Assert.Equal(name + "-renamed", data.QueryResource(id).Name);
                // Renaming must not move the group: it is still one of the resource view's top
                // items.
                Assert.Contains(data.EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType.ResourceView), i => i.Guid == id);
            }
            finally
            {
                data.DeleteResource(id);
            }
        }

        [Fact]
        public void DeletePage_ListsTheMachinesNoHostUses_AndDeletesTheSelectedOne()
        {
            CookieContainer cookies = site.LogIn();
            // The machine is made Managed straight in the store, with no server definition using
            // it as a host.
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "spare-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed };
            // Suppressing any ambient transaction lets the store's own transaction commit by
            // itself, so the row is saved before the pages are read.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            // The fixed Guid built from 1, passed to the delete page as the node whose machines it
            // lists.
            string machinesNode = new Guid(1, 0, 0, new byte[8]).ToString("N");

            // The list is read before and after the delete, so a page that never listed the
            // machine could not pass.
            Assert.Contains(machine.Name, site.Read("Resource/Machine/Action/MachineDeleteAction.aspx?id=" + machinesNode, cookies));
            // selected carries the machine's Guid in the N format, 32 hex digits without dashes,
            // as all the page ids here do.
            site.Read("Resource/Machine/Action/MachineDeleteAction.aspx?action=delete&id=" + machinesNode + "&selected=" + machine.Identifier.ToString("N"), cookies);
            Assert.DoesNotContain(machine.Name, site.Read("Resource/Machine/Action/MachineDeleteAction.aspx?id=" + machinesNode, cookies));
            // The machine must be gone from the management server's list as well, not only from
            // the page.
            Assert.DoesNotContain(new ManagementServer.UniversalConnectorServer().EnumerateMachine(), m => m.Identifier == machine.Identifier);
        }

        [Fact]
        public void AFinishedPowerJob_IsInTheDashboardsMessages_AndInTheOperatingLog_WithItsDetail()
        {
            CookieContainer cookies = site.LogIn();
            var data = new ManagementServer.UniversalConnectorServer();
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "power-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.Off };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            // The first poll of the messages marks the time from which the next one lists jobs.
            site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies);
            // The job is started straight through the management server; the job number it returns
            // is what the pages are searched for.
            string job = data.StartupMachine(new[] { machine.Identifier });

            string messages = site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies);
            Assert.Contains(job, messages);
            // Nothing waits between starting the job and this poll, so the test relies on the job
            // having finished by the time StartupMachine returns.
            Assert.Contains("Completed", messages);
            Assert.Contains(job, site.Read("Monitor/Action/OperatingLogAction.aspx?action=show", cookies));
            // The job's link in the log opens its detail: its target and its log; a number the history does not hold is an error.
            string detail = site.Read("Monitor/Action/EventDetailAction.aspx?action=show&from=operatinglog&id=" + job, cookies);
            // The name in quotes shows it is written as a whole JSON string value in the job's
            // detail.
            Assert.Contains("\"" + machine.Name + "\"", detail);
            Assert.Contains("StartupMachine: Completed", detail);
            // Get hands back the response with its status code, so an unknown job number's 500
            // answer can be checked where Read would only give text.
            Assert.Equal(HttpStatusCode.InternalServerError, site.Get("Monitor/Action/EventDetailAction.aspx?action=show&from=operatinglog&id=JOB-none", cookies).StatusCode);
            // The job rows kept for this machine are removed before the machine itself, through
            // AreaSiteTests.DeleteJobs.
            AreaSiteTests.DeleteJobs(machine.Identifier, null);
            data.DeleteMachine(new[] { machine.Identifier });
        }

        [Fact]
        public void GroupTopology_ShowsTheMachineItsHostRuns_LinkedToTheObjectRelatedToIt()
        {
            CookieContainer cookies = site.LogIn();
            var data = new ManagementServer.UniversalConnectorServer();
            // A general group with no parent, made straight through the management server.
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "topo-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
            data.CreateGroup(group);
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "topo-m-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed };
            var ups = new CustomObject { Identifier = Guid.NewGuid(), Name = "topo-ups-" + Guid.NewGuid().ToString("N"), Type = "UPS" };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.CustomObject>().Create(ups);
                // The server definition named web1 ties the machine to the group as the host it
                // runs; this is the host the topology must show.
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerDefinition>().Create(new ServerDefinition { HostName = "web1", OwnerGroupId = group.Identifier, MachineId = machine.Identifier });
                transaction.Commit();
            }
            // Relates the UPS object to the machine in the forward direction, the link that brings
            // the object into the group's topology.
            data.ConnectTargetResource(ups.Identifier, machine.Identifier, ElementType.Machine, ObjectDirection.forward);

            // One read of the group's integrated topology must carry the host, its machine and the
            // related object.
            string topology = site.Read("Operating/Action/GroupTabAction/IntegratedTopologyAction.aspx?action=show&id=" + group.Identifier.ToString("N"), cookies);
            Assert.Contains("web1", topology);
            Assert.Contains(machine.Name, topology);
            Assert.Contains(ups.Name, topology);
            // The custom object is deleted by name; the group and what the test put in it are left
            // to AreaSiteTests.DeleteHosted.
            data.DeleteCustomObject(new ZenvoNor.UniversalConnector.DeleteCustomObjectSpec { Name = ups.Name });
            AreaSiteTests.DeleteHosted(group);
        }
    }
}
