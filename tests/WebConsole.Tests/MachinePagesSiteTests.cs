/*
 * Runs the resource and portal pages of the served site against data each test writes first.
 * Machines go straight into the configuration store on a transaction apart from any ambient one,
 * while groups, hosts, pools and links go through the connector. Each test signs in for a cookie
 * container, calls page actions by URL in the order a user would, and checks both the text of each
 * answer and the state read back through the connector. Pages opened from a tree select their
 * perspective and refresh the tree before the detail is asked for. Cleanup is either handed to
 * made right after creation or placed in a finally block.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The resource view's machine pages through the site: the machine list with its tag cloud, a rack's detail, a smart group, a machine's account page, a machine's detail, the portal's main page and a category's resource pools.</summary>
    public class MachinePagesSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// The fixture every test in the class shares; all logins and requests go through it.
        /// </summary>
        private readonly ServedSiteFixture site;

        public MachinePagesSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>A managed machine of the name, made in pvminf, with the tags given.</summary>
        private static Machine CreateMachine(string name, string tags)
        {
            // The machine is written and committed on its own transaction, apart from any ambient
            // one, so the site sees it on its next request.
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = name, ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            // A null tags argument leaves the machine untagged. Tags are set through the connector
            // only after the commit.
            if (tags != null)
            {
                new ManagementServer.UniversalConnectorServer().SetTagByMachineId(machine.Identifier, tags);
            }
            return machine;
        }

        [Fact]
        public void MachineList_ShowsTheCloudOfTheMachinesTags_AndSearchesByTag_AndPutsSelectedInMaintenance()
        {
            // The tag is a "t" plus 12 hex characters, so only the machine made here carries it.
            string tag = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Machine machine = CreateMachine("ml-" + Guid.NewGuid().ToString("N"), tag);
            // The deletion is handed to made before any request is sent, so it is recorded even
            // when a later step fails.
            made.Add(() => new ManagementServer.UniversalConnectorServer().DeleteMachine(new[] { machine.Identifier }));
            CookieContainer cookies = site.LogIn();
            // The list action is called with a fixed identifier built from 1 and zero bytes, and
            // page ends in action= for each call.
            string page = "Resource/Machine/Action/MachineListAction.aspx?id=" + new Guid(1, 0, 0, new byte[8]).ToString("N") + "&action=";

            string shown = site.Read(page + "show", cookies);
            string tagged = site.Read(page + "searchbytag&tagcloud.selectedtags=" + tag, cookies);
            site.Read(page + "maintenance&selected=" + machine.Identifier.ToString("N"), cookies);

            // The cloud maps each tag to its machine count, so the unique tag must show as
            // "tag":1.
            Assert.Contains("\"" + tag + "\":1", shown);
            Assert.Contains("\"text\":\"" + machine.Name + "\"", tagged);
            Assert.Equal(MaintenanceStatus.On, new ManagementServer.UniversalConnectorServer().QueryMachine(machine.Identifier).MaintenanceStatus);
            // Asked again, the machine already in maintenance is refused.
            Assert.Equal(HttpStatusCode.InternalServerError, site.Get(page + "maintenance&selected=" + machine.Identifier.ToString("N"), cookies).StatusCode);
        }
            /// <summary>
            /// A machine is moved under a new rack in the resource view, and the rack's detail is
            /// then opened the way the tree opens it.
            /// </summary>
            [Fact]
        public void RackOpenedFromTheResourceTree_ShowsItsMachinesWithTheirTags_AndItsBaseInformation()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string tag = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Machine machine = CreateMachine("rm-" + Guid.NewGuid().ToString("N"), tag);
            made.Add(() => data.DeleteMachine(new[] { machine.Identifier }));
            PhysicalGroup rack = new PhysicalGroup { Identifier = Guid.NewGuid(), Name = "rack-" + Guid.NewGuid().ToString("N"), Description = "the test's rack", Type = PhysicalGroupType.Rack, ManagedStatus = ManagedStatus.Managed };
            data.CreateResource(rack, Guid.Empty, Guid.Empty);
            // Moving the machine under the rack is what puts it in the rack's machine list.
            data.MoveTreeNode(ZenvoNor.DataAccess.ViewType.ResourceView, machine.Identifier, rack.Identifier);
            CookieContainer cookies = site.LogIn();
            // The perspective is selected first and the tree refreshed after it, both before the
            // detail request.
            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Resource", cookies);
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);

            string answer = site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + rack.Identifier.ToString("N"), cookies);

            Assert.Contains("\"text\":\"" + machine.Name + "\"", answer);
            Assert.Contains("\"" + tag + "\":1", answer);
            Assert.Contains("the test's rack", answer);
            Assert.Contains("\"physicalGroupType\":\"Rack\"", answer);
            // The rack is deleted only when the assertions pass. The machine's deletion is already
            // in made.
            data.DeleteResource(rack.Identifier);
        }
            /// <summary>
            /// A smart group with the single condition "machine name begins with a fresh prefix" is
            /// searched, added and read back, so only the machine made here matches it.
            /// </summary>
            [Fact]
        public void SmartGroupAdded_ListsTheMachinesItsConditionsSelect_AndIsReadBackForEditing()
        {
            string prefix = "sg" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // The machine is named prefix-web, so the BeginWith condition on the prefix selects
            // it.
            Machine machine = CreateMachine(prefix + "-web", null);
            made.Add(() => new ManagementServer.UniversalConnectorServer().DeleteMachine(new[] { machine.Identifier }));
            CookieContainer cookies = site.LogIn();
            // Added under the resource tree's machines node, as the tree names it.
            string top = WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(WebConsole.Perspective.Resource.ResourceTreeNodeType.Machine);
            // The condition list is written as JSON and escaped so it can go into the query
            // string.
            string conditions = Uri.EscapeDataString("[{\"target\":\"MachineName\",\"formula\":\"BeginWith\",\"value\":\"" + prefix + "\"}]");
            string page = "Physical/Action/AddSmartGroupAction.aspx?jointype=And&conditions=" + conditions + "&action=";

            string found = site.Read(page + "search&id=" + top, cookies);
            // The group is named after the prefix itself, which both the lookup below and the edit
            // answer use.
            site.Read(page + "addcomplete&groupname=" + prefix + "&id=" + top, cookies);
            // The group is found by its path, resource:\ followed by its name, and the first match
            // is taken.
            Guid id = new ManagementServer.UniversalConnectorServer().EnumerateSmartGroup("resource:\\" + prefix)[0].Group.Identifier;
            string edited = site.Read("Physical/Action/AddSmartGroupAction.aspx?action=edit&id=" + id.ToString("N"), cookies);

            Assert.Contains("\"text\":\"" + machine.Name + "\"", found);
            Assert.Contains("\"name\":\"" + prefix + "\"", edited);
            Assert.Contains("\"formula\":\"BeginWith\"", edited);
            Assert.Contains("\"value\":\"" + prefix + "\"", edited);
            // The group is deleted only when the assertions pass.
            new ManagementServer.UniversalConnectorServer().DeleteSmartGroup(id);
        }
        [Fact]
        public void MachineAccountPage_AddsAndShowsTheAccountOfTheMachineItIsOpenedFor()
        {
            Machine machine = CreateMachine("acc-" + Guid.NewGuid().ToString("N"), null);
            string id = machine.Identifier.ToString("N");
            CookieContainer cookies = site.LogIn();
            // The action with the values the page gives it, as the console's script calls it for the machine's node.
            Match view = Regex.Match(site.Read("Resource/Machine/MachineAccountSetting.aspx", cookies), "data-action=\"([^\"]+)\" data-params=\"([^\"]+)\"");
            // In the page's params, &amp; becomes & and {id} becomes the machine's id, which is
            // also sent as id.
            string page = view.Groups[1].Value + "?id=" + id + "&" + view.Groups[2].Value.Replace("&amp;", "&").Replace("{id}", id);
            try
            {
                // The params carry action=show. Changing it to add stores an OOB account with
                // these values.
                site.Read(page.Replace("action=show", "action=add") + "&accountTypeComboBox=OOB&username=bmc-user&password=pw&hostname=bmc1", cookies);
                // The account is read back as the edit view of the OOB account, which must show
                // the user and host that were saved.
                string shown = site.Read(page + "&type=edit&accountTypeComboBox=OOB", cookies);

                Assert.Contains("\"username\":\"bmc-user\"", shown);
                Assert.Contains("\"hostname\":\"bmc1\"", shown);
            }
            finally
            {
                // Jobs recorded for the machine are removed before the machine itself.
                AreaSiteTests.DeleteJobs(machine.Identifier, null);
                new ManagementServer.UniversalConnectorServer().DeleteMachine(new[] { machine.Identifier });
            }
        }
            [Fact]
        public void MachineDetail_ShowsItsBaseInformationAndServices_AndItsMaintenanceOnceSet()
        {
            // Uuid, product name and location are set so the show answer can be checked for each
            // one. The Uuid is matched in upper case.
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Uuid = Guid.NewGuid(), Name = "md-" + Guid.NewGuid().ToString("N"), ProductName = "PX-100", Location = "room 7", ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
            string service = "svc-" + Guid.NewGuid().ToString("N");
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                // The service row is created in the same transaction as the machine, so both
                // commit together.
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.OsServiceSetting>().Create(new OsServiceSetting { Identifier = Guid.NewGuid(), MachineId = machine.Identifier, Name = service, DisplayName = "the test's service", StartupType = ServiceStartupType.Manual });
                transaction.Commit();
            }
            made.Add(() => new ManagementServer.UniversalConnectorServer().DeleteMachine(new[] { machine.Identifier }));
            // Removes every service setting enumerated for the machine, in its own committed
            // change.
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.OsServiceSetting>().Delete(t.GetDao<ZenvoNor.ConfigurationManagement.Dao.OsServiceSetting>().Enumerate(machine))));
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Machine/Action/MachineDetailAction.aspx?id=" + machine.Identifier.ToString("N") + "&action=";

            string shown = site.Read(page + "show", cookies);
            // Maintenance is set between the two shows, so the first answer has it off and the
            // last one has it on.
            site.Read(page + "maintenance", cookies);

            Assert.Contains("\"machinename\":\"" + machine.Name + "\"", shown);
            Assert.Contains(machine.Uuid.ToString().ToUpper(), shown);
            Assert.Contains("PX-100", shown);
            Assert.Contains("room 7", shown);
            Assert.Contains("\"machineType\":\"General\"", shown);
            Assert.Contains("the test's service", shown);
            Assert.Contains("\"isMaintenanceOn\":false", shown);
            Assert.Contains("\"text\":\"(Status Detail)\"", shown);
            Assert.Contains("\"isMaintenanceOn\":true", site.Read(page + "show", cookies));
        }
        [Fact]
        public void MachineDetail_SavesAServiceByItsStartupText_PowersOffByItsController_AndNamesItAsTheServersOwn_ThenStopsManagingIt()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // The SSC subtype is set so the name action can answer with the machine's name as
            // SscAppName.
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "mdo-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On, MachineSubType = MachineSubType.SSC };
            OsServiceSetting service = new OsServiceSetting { Identifier = Guid.NewGuid(), MachineId = machine.Identifier, Name = "svc-" + Guid.NewGuid().ToString("N"), DisplayName = "the test's service", StartupType = ServiceStartupType.Manual };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.OsServiceSetting>().Create(service);
                transaction.Commit();
            }
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Machine/Action/MachineDetailAction.aspx?id=" + machine.Identifier.ToString("N") + "&action=";
            // save ends in startuptype=, so each call appends the startup text and waitforstartup.
            string save = page + "saveservice&serviceid=" + service.Identifier.ToString("N") + "&servicetruename=" + service.Name + "&servicename=renamed&startuptype=";
            try
            {
                // The startup type as the page's text gives it; a start waits only for "true".
                string saved = site.Read(save + Uri.EscapeDataString("Automatic (Delayed Start)") + "&waitforstartup=true", cookies);
                // The setting is read right after each save, because the next save changes the
                // same row.
                OsServiceSetting delayed = data.EnumerateOsServiceSettingByMachineId(machine.Identifier)[0];
                // A text the page does not offer is Disabled.
                site.Read(save + "Off&waitforstartup=True", cookies);
                OsServiceSetting disabled = data.EnumerateOsServiceSettingByMachineId(machine.Identifier)[0];
                // dcoff powers the machine off and delete stops managing it; both results are read
                // back through QueryMachine.
                site.Read(page + "dcoff", cookies);
                string named = site.Read(page + "getSscAppMachineName&actionType=delete", cookies);
                // After delete the machine stays in the store as Discovered, so the finally block
                // deletes it outright.
                site.Read(page + "delete", cookies);

                Assert.Contains("\"text\":\"renamed\"", saved);
                Assert.Equal(ServiceStartupType.DelayedAuto, delayed.StartupType);
                Assert.True(delayed.WaitForStartup);
                Assert.Equal(ServiceStartupType.Disabled, disabled.StartupType);
                Assert.False(disabled.WaitForStartup);
                Assert.Contains("\"SscAppName\":\"" + machine.Name + "\"", named);
                Assert.Equal(PowerStatus.Off, data.QueryMachine(machine.Identifier).PowerStatus);
                Assert.Equal(ManagedStatus.Discovered, data.QueryMachine(machine.Identifier).ManagedStatus);
            }
            finally
            {
                // All event history rows are enumerated and filtered in memory down to those
                // targeting this machine. They are deleted together with the service row before
                // the machine is removed.
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.OsServiceSetting>().Delete(service.Identifier);
                    transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.EventHistory>().Delete(transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.EventHistory>().Enumerate().Where(e => e.TargetId == machine.Identifier).ToList());
                    transaction.Commit();
                }
                data.DeleteMachine(new[] { machine.Identifier });
            }
        }
        [Fact]
        public void MachineConsole_OfAPhysicalMachine_IsItsControllersSerialConsoleThroughItsOutOfBandAccount_NoneWithoutOne()
        {
            Machine machine = CreateMachine("mc-" + Guid.NewGuid().ToString("N"), null);
            CookieContainer cookies = site.LogIn();
            // As the machine page's Console button sends it: the time it was clicked and the site's address.
            string page = "Common/ConsolePageAction/MachineConsoleAction.aspx?action=getconsoleinfo&nodePathFlag=true&t=1797342883654&r=" + Uri.EscapeDataString(site.BaseUrl) + "&id=" + machine.Identifier.ToString("N");
            try
            {
                // Asked before the machine has any account, the action answers 500.
                HttpStatusCode none = site.Get(page, cookies).StatusCode;
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    // The password is stored through Encoding.Encode, and the OOB host and user
                    // are what the action must answer with.
                    transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.MachineAccount>().Create(new MachineAccount { ParentId = machine.Identifier, Type = ConnectType.OOB, Hostname = "bmc1", UserName = "bmc-user", Password = ZenvoNor.Encoding.Encode("pw") });
                    transaction.Commit();
                }
                // The same request is sent again, now with the account present.
                string shown = site.Read(page, cookies);

                Assert.Equal(HttpStatusCode.InternalServerError, none);
                Assert.Contains("\"MachineName\":\"" + machine.Name + "\"", shown);
                Assert.Contains("\"Type\":\"SOL\"", shown);
                Assert.Contains("\"HostName\":\"bmc1\"", shown);
                Assert.Contains("\"Account\":\"bmc-user\"", shown);
                Assert.Contains("\"ApplicationPath\":\"SOLConsole/SOLConsole.application\"", shown);
            }
            finally
            {
                new ManagementServer.UniversalConnectorServer().DeleteMachine(new[] { machine.Identifier });
            }
        }
            [Fact]
        public void PortalMainPage_OfAGroupOpenedFromThePortalTree_ScalesItOutFromItsPool_AndIn()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            Machine machine = CreateMachine("pm-" + Guid.NewGuid().ToString("N"), null);
            // Scale-out and scale-in counts of 1 move one machine per action.
            ServerGroup group = new ServerGroup { Name = "portal-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId, ScaleOutCount = 1, ScaleInCount = 1 };
            data.CreateGroup(group);
            // The group gets one host with no machine, which scale-out then fills from the pool.
            data.CreateHost(group.Identifier, new ServerDefinition { HostName = "ph-" + Guid.NewGuid().ToString("N").Substring(0, 8) }, 1, null, null);
            made.Add(() => { AreaSiteTests.DeleteHosted(group); AreaSiteTests.DeleteJobs(machine.Identifier, null); data.DeleteMachine(new[] { machine.Identifier }); });
            // The machine made here is the only member of the pool, so scale-out must choose it.
            data.ResourceToGroupPool(group.Identifier, new[] { machine.Identifier });
            CookieContainer cookies = site.LogIn();
            // The Portal perspective is selected and then the tree refreshed, as the portal tree
            // opens a group.
            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Portal", cookies);
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);
            string id = group.Identifier.ToString("N");

            string shown = site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + id, cookies);
            site.Read("Portal/Action/PortalMainPageAction.aspx?action=scaleout&id=" + id, cookies);
            // This is read between the two actions, while the host still holds the machine taken
            // from the pool.
            Guid running = data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].MachineId;
            site.Read("Portal/Action/PortalMainPageAction.aspx?action=scalein&id=" + id, cookies);

            Assert.Contains("\"isservergroup\":true", shown);
            Assert.Contains("\"scaleOutCount\":1", shown);
            Assert.Equal(machine.Identifier, running);
            // After scale-in the host holds no machine again, which reads as Guid.Empty.
            Assert.Equal(Guid.Empty, data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].MachineId);
        }
        [Fact]
        public void PortalServiceProfile_OpenedForAHost_SavesItsFormAndShowsItAgain()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            ServerGroup group = new ServerGroup { Name = "sp-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            string hostName = "sph-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            data.CreateHost(group.Identifier, new ServerDefinition { HostName = hostName }, 1, null, null);
            // The group's only host, so index 0 is that host.
            string hostId = data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N");
            made.Add(() => AreaSiteTests.DeleteHosted(group));
            CookieContainer cookies = site.LogIn();
            // The portal's edit link opens the page and its action for the host as the action reads it (hostId).
            Match open = Regex.Match(site.Read("console.js", cookies), "function editServiceProfile\\(hostId\\) \\{ openSettingView\\(\"([^\"]+)\", \"([^\"]+)\", \\{ parameters: \\{ action: \"showServiceProfile\", hostId: hostId");
            Assert.True(open.Success);
            string form = site.Read(open.Groups[1].Value, cookies);
            string page = open.Groups[2].Value + "?hostId=" + hostId + "&action=";

            // The form must name each field the save reads.
            foreach (string field in new[] { "hostname", "tag", "startTime", "endTime", "owner", "actor" })
            {
                Assert.Contains("name=\"" + field + "\"", form);
            }
            // The form's first data-act is used as the save action, and endTime is sent empty.
            site.Read(page + Regex.Match(form, "data-act=\"([^\"]+)\"").Groups[1].Value + "&hostname=" + hostName + "&tag=web&startTime=1767225600000&endTime=&owner=alice&actor=bob", cookies);
            string shown = site.Read(page + "showServiceProfile", cookies);

            Assert.Contains("\"hostName\":\"" + hostName + "\"", shown);
            Assert.Contains("\"owner\":\"alice\"", shown);
            Assert.Contains("\"tag\":\"web\"", shown);
            // The startTime sent comes back unchanged as serviceStartDate.
            Assert.Contains("\"serviceStartDate\":1767225600000", shown);
        }
            [Fact]
        public void CategoryResourcePoolTab_ListsThePoolsAssignedToTheCategory()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            ServerGroup vmServers = new ServerGroup { Name = "vms-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.VMServer, ParentGroupId = site.CategoryId };
            data.CreateGroup(vmServers);
            string name = "pool-" + Guid.NewGuid().ToString("N");
            // The pool is made under the VM server group and given the category as the last
            // argument. Its identifiers are kept for cleanup.
            Guid[] pools = data.CreateResourcePool(vmServers.Identifier, new ResourcePoolCompound { Name = name, Description = "the test's pool", ResourcePoolType = ResourcePoolType.Shared }, site.CategoryId).Keys.Select(p => p.Identifier).ToArray();
            made.Add(() => { data.DeleteResourcePool(pools); data.DeleteGroup(vmServers.Identifier); });

            string answer = site.Read("Operating/Action/CategoryTabAction/CategoryResourcePoolAction.aspx?action=show&id=" + site.CategoryId.ToString("N"), site.LogIn());

            Assert.Contains("\"text\":\"" + name + "\"", answer);
            Assert.Contains("the test's pool", answer);
            // A pool row of this tab carries a logicNetwork key.
            Assert.Contains("logicNetwork", answer);
        }

        [Fact]
        public void VMTopology_OnItsDetailPage_NamesItsVMServer_AndTheCustomObjectRelatedToIt()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            Machine vm = VirtualSiteTests.CreateVM(Guid.NewGuid().ToString("N"));
            // A UPS custom object named after the VM.
            var ups = new CustomObject { Identifier = Guid.NewGuid(), Name = "ups-" + vm.Name, Type = "UPS" };
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.CustomObject>().Create(ups));
            // The UPS is connected to the VM backward. The topology must then show a link from the
            // VM to the UPS.
            data.ConnectTargetResource(ups.Identifier, vm.Identifier, ElementType.Machine, ObjectDirection.backward);
            try
            {
                string topology = site.Read("Resource/Machine/Action/MachineDetailAction.aspx?action=integratedtopology&id=" + vm.Identifier.ToString("N"), site.LogIn());

                Assert.Contains("\"machineType\":\"VM\"", topology);
                // The VM server's name is expected as esx- followed by the VM's name after its
                // first three characters, linked to the VM.
                Assert.Contains("\"SourceName\":\"esx-" + vm.Name.Substring(3) + "\",\"TargetId\":\"" + vm.Identifier + "\"", topology);
                Assert.Contains("\"SourceName\":\"" + vm.Name + "\",\"TargetId\":\"" + ups.Identifier + "\"", topology);
            }
            finally
            {
                // The custom object is deleted by name before the VM.
                data.DeleteCustomObject(new ZenvoNor.UniversalConnector.DeleteCustomObjectSpec { Name = ups.Name });
                VirtualSiteTests.DeleteVM(vm);
            }
        }
    }
}
