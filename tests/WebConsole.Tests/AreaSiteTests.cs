/*
 * Drives the console's action pages over HTTP and checks the JSON they answer. Each test logs in
 * for a cookie container and seeds what it needs, either through DAOs in their own committed
 * transactions or through UniversalConnectorServer. It then reads one or more action URLs as text
 * and asserts on fragments of the answer. Cleanup is added to made, run in a finally, or run
 * inline before the asserts. CreateRunningGroup, DeleteHosted and DeleteJobs build and tear down
 * groups with their hosts, machines and the jobs run on them, and GeneralTab gives the general
 * tab's URL prefix.
 */
using System;
using System.Linq;
using System.Net;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using System.IO;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>One job of each area of the console, through the site in front of the management server's stand-in.</summary>
    public class AreaSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// One fixture instance is handed in by xunit through IClassFixture for the whole class.
        /// Every test here uses its site, category and user name.
        /// </summary>
        private readonly ServedSiteFixture site;

        public AreaSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void Dashboard_TellsTheMessagesOfTheJobsSinceItsLastLook()
        {
            CookieContainer cookies = site.LogIn();
            // The first read asserts an empty message list. After collectAll, the second read must
            // tell messages naming the manager called HyperVManagerName.
            Assert.Equal("{\"jobmessage\":[]}", site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies));
            site.Read("Control/Action/ControlInfoAction.aspx?action=collectAll", cookies);
            // The events of the collect are removed by matching TargetInformation on the manager's
            // name. ?? treats a row with no TargetInformation as an empty string, so Contains does
            // not throw on it.
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.EventHistory>().Delete(t.GetDao<ZenvoNor.ConfigurationManagement.Dao.EventHistory>().Enumerate().Where(e => (e.TargetInformation ?? "").Contains(site.HyperVManagerName)).ToList())));

            string answer = site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies);

            Assert.Contains(site.HyperVManagerName, answer);
        }

        [Fact]
        public void MachineHistory_ListsTheRevisionsOfTheMachine_NotYetCharged()
        {
            // The machine id has no Machine row; only the history row names it.
            Guid machineId = Guid.NewGuid();
            string name = "history-" + Guid.NewGuid().ToString("N");
            var history = new MachineAccessHistory { MachineId = machineId, MachineName = name, Revision = 7, Entry = DateTime.UtcNow, RevisionStart = DateTime.UtcNow };
            // Suppress keeps the seed out of any ambient transaction, so it is committed before
            // the site reads it. The same pattern seeds the other tests.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.MachineAccessHistory>().Create(history);
                transaction.Commit();
            }

            string answer = site.Read("Operating/Action/GroupTabAction/MachineHistoryListAction.aspx?action=show&id=" + machineId.ToString("N"), site.LogIn());
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // The row is deleted before the asserts, so a failing assert still leaves no row
                // behind.
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.MachineAccessHistory>().Delete(history);
                transaction.Commit();
            }

            Assert.Contains(name, answer);
            // Revision 7 of the seed is shown as a cell whose text is "7".
            Assert.Contains("\"text\":\"7\"", answer);
        }

        /// <summary>The history detail opens before a revision is chosen (no "revision"): its menu of revisions, no profile.</summary>
        [Fact]
        public void MachineHistoryDetail_WithNoRevisionChosen_ListsTheRevisions()
        {
            var history = new MachineAccessHistory { MachineId = Guid.NewGuid(), MachineName = "hd-" + Guid.NewGuid().ToString("N"), Revision = 3, Entry = DateTime.UtcNow, RevisionStart = DateTime.UtcNow };
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.MachineAccessHistory>().Create(history));
            // The delete is added to made only once the row exists.
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.MachineAccessHistory>().Delete(history)));

            string answer = site.Read("Operating/Action/GroupTabAction/MachineHistoryDetailAction.aspx?action=show&id=" + history.MachineId.ToString("N"), site.LogIn());

            // "MachineProfile":"false" next to a "history" entry is what the page answers when no
            // revision is chosen.
            Assert.Contains("\"MachineProfile\":\"false\"", answer);
            Assert.Contains("\"history\"", answer);
        }

        [Fact]
        public void PolicyAdded_IsListedAsAGroupsPolicy_AndDeletedFromTheList()
        {
            CookieContainer cookies = site.LogIn();
            string name = "policy-" + Guid.NewGuid().ToString("N");
            // The description goes in the URL with + for each space, and is read back below as
            // "made by the test".
            site.Read("Control/Action/PolicyAddAction.aspx?action=add&defaultpolicylist=New&policyDiscription=made+by+the+test&policyname=" + name, cookies);

            string list = site.Read("Control/Action/PolicyListAction.aspx?action=show", cookies);

            int at = list.IndexOf(name);
            // at must be above zero, since -1 means the name was not listed. The whole list goes
            // with the failure message.
            Assert.True(at > 0, list);
            // The row holding the name begins at the nearest "rowId" before it. At most 2000
            // characters are taken, fewer near the end of the answer.
            int start = list.LastIndexOf("\"rowId\"", at);
            string row = list.Substring(start, Math.Min(2000, list.Length - start));
            Assert.Contains("made by the test", row);
            Assert.Contains("\"Group\"", row);
            // The row starts with "rowId":" and then 32 hex digits, so the id begins two
            // characters after the first colon, past the colon and the quote. For "rowId":"0a1b…"
            // the colon is at index 7 and the id starts at index 9.
            string id = row.Substring(row.IndexOf(':') + 2, 32);
            // The delete answers the list again, which must no longer hold the name.
            Assert.DoesNotContain(name, site.Read("Control/Action/PolicyListAction.aspx?action=delete&policyId=" + id, cookies));
        }

        [Fact]
        public void FirewallProfileAdded_IsListedWithItsRules_UntilDeleted()
        {
            CookieContainer cookies = site.LogIn();
            string name = "fw-" + Guid.NewGuid().ToString("N");
            // A random 10.0.x.y source lets the rule be found in the list by its address alone.
            // Each part is 1 to 254, since the upper bound of Next is exclusive.
            string source = "10.0." + new Random().Next(1, 255) + "." + new Random().Next(1, 255);
            site.Read("Resource/Network/Action/FirewallProfileAddAction.aspx?action=submitProfile&description=d&rownumbers=1&protocolvalues=1"
                + "&sourIps=" + source + "&sourports=1024&destIps=10.0.0.2&destports=22&traffichandlevalues=1&fwprofilename=" + name, cookies);

            string list = site.Read("Resource/Network/Action/FirewallListAction.aspx?action=show", cookies);

            int at = list.IndexOf(name);
            Assert.True(at > 0, list);
            // The first rowId after the name is the profile's. 9 is the length of "rowId":" and 32
            // the length of an id in N format.
            string id = list.Substring(list.IndexOf("\"rowId\":\"", at) + 9, 32);
            int ruleAt = list.IndexOf(source);
            Assert.True(ruleAt > 0, list);
            // A window that starts up to 1000 characters before the address and runs 4000
            // characters in all, clamped to the answer's start and end, must show the rule sent
            // with protocolvalues=1 and traffichandlevalues=1 as TCP and Drop.
            string rule = list.Substring(Math.Max(0, ruleAt - 1000), Math.Min(4000, list.Length - Math.Max(0, ruleAt - 1000)));
            Assert.Contains("\"TCP\"", rule);
            Assert.Contains("\"Drop\"", rule);
            Assert.DoesNotContain(name, site.Read("Resource/Network/Action/FirewallListAction.aspx?action=deletefwProfile&fwprofileIds=" + id, cookies));
        }

        [Fact]
        public void Licences_ShowTheSummaryOfNone_AndAKeyAddedIsRefused()
        {
            CookieContainer cookies = site.LogIn();

            string summary = site.Read("Control/Action/LicenseAction.aspx?action=show", cookies);
            // Get is used rather than Read so the status of the refused key can be asserted.
            HttpWebResponse added = site.Get("Control/Action/LicenseAction.aspx?action=addlicense&licensekey=ABCD-1234", cookies);

            Assert.Contains("managenumbertable", summary);
            Assert.Contains("\"isVpcc\":false", summary);
            Assert.Equal(HttpStatusCode.InternalServerError, added.StatusCode);
        }

        [Fact]
        public void OperatingLog_OffersEachLevelOnce_TheNormalOneSelected()
        {
            string answer = site.Read("Monitor/Action/OperatingLogAction.aspx?action=show", site.LogIn());

            // The search starts at the combo box, so level names elsewhere in the answer are not
            // counted. The combo box must be present, or Substring fails on -1.
            string levels = answer.Substring(answer.IndexOf("loglevelcombobox"));
            foreach (string level in Enum.GetNames(typeof(ZenvoNor.EventHistoryLevel)))
            {
                // Splitting on a quoted "levelX" gives one more piece than there are occurrences:
                // one occurrence gives two pieces, and 2 - 1 = 1.
                Assert.Equal(1, levels.Split(new[] { "\"level" + level + "\"" }, StringSplitOptions.None).Length - 1);
            }
            Assert.DoesNotContain("\"levelNormal\"", levels);
        }

        [Fact]
        public void OperatingLogSearch_WithThePagesForm_FindsTheEntriesOfItsKeyword_InTheDaysBeforeTheDate()
        {
            string keyword = "kw" + Guid.NewGuid().ToString("N");
            // Both entries are dated an hour back, so they fall inside the days the search looks
            // back from now.
            ManagementLogHistory found = new ManagementLogHistory { Identifier = Guid.NewGuid(), EntryDate = DateTime.Now.AddHours(-1), LogLevel = "Information", Message = "backup of " + keyword + " done" };
            // The other message holds the keyword without its leading "kw". It shares the hex part
            // but not the whole keyword, and must not be found.
            ManagementLogHistory other = new ManagementLogHistory { Identifier = Guid.NewGuid(), EntryDate = DateTime.Now.AddHours(-1), LogLevel = "Information", Message = "restore of " + keyword.Substring(2) + " done" };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.ManagementLogHistory>().Create(found);
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.ManagementLogHistory>().Create(other);
                transaction.Commit();
            }
            CookieContainer cookies = site.LogIn();
            // The days and the direction the page's search form sends by default.
            string form = site.Read("Monitor/OperatingLog.aspx", cookies);
            // If the form has no such field, Groups[1].Value is empty and the search is sent with
            // an empty value.
            string days = System.Text.RegularExpressions.Regex.Match(form, "name=\"beforedate\" value=\"([0-9]+)\"").Groups[1].Value;
            // The first option of the period menu is the one sent. The pattern allows a minus
            // sign.
            string period = System.Text.RegularExpressions.Regex.Match(form, "<select name=\"period\"><option value=\"(-?[0-9]+)\"").Groups[1].Value;

            string answer = site.Read("Monitor/Action/OperatingLogAction.aspx?action=search&loglevelcombobox=Information&systemevent=true&userevent=true&policyevent=true&searchkey=" + keyword
                + "&beforedate=" + days + "&period=" + period + "&startdatetime=" + (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds, cookies);

            Assert.Contains(found.Message, answer);
            Assert.DoesNotContain(other.Message, answer);
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.ManagementLogHistory>().Delete(found.Identifier);
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.ManagementLogHistory>().Delete(other.Identifier);
                transaction.Commit();
            }
        }

        [Fact]
        public void VMServerMove_OffersTheOtherDatacentersOfItsVCenter()
        {
            // The tag keeps this run's datacenter and manager names apart from those of other
            // runs.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            PhysicalGroup from = new PhysicalGroup { Name = "dc-from-" + tag, Type = PhysicalGroupType.Datacenter };
            PhysicalGroup to = new PhysicalGroup { Name = "dc-to-" + tag, Type = PhysicalGroupType.Datacenter };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Manager vcenter = new Manager { Type = ManagerType.VirtualCenter, HostName = "vc-" + tag };
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>().Create(vcenter);
                foreach (PhysicalGroup datacenter in new[] { from, to })
                {
                    transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.PhysicalGroup>().Create(datacenter);
                    // The manager's link to each datacenter is written by SQL as a
                    // TBL_ManagerRelation row, in the same transaction as the rows it joins.
                    using (var command = new System.Data.SqlClient.SqlCommand("INSERT INTO TBL_ManagerRelation (Identifier, ManagerId, TargetId) VALUES (@Id, @Upper, @Target)", transaction.Connection, transaction.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                        command.Parameters.AddWithValue("@Upper", vcenter.Identifier);
                        command.Parameters.AddWithValue("@Target", datacenter.Identifier);
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
                // The cleanup is added after the commit, so it is not queued if the commit throws.
                made.Add(() => { var data = new ManagementServer.UniversalConnectorServer(); data.DeleteResource(from.Identifier); data.DeleteResource(to.Identifier); data.DeleteManager(vcenter.Identifier); });
            }

            string answer = site.Read("Virtual/Action/VMServerMoveAction.aspx?action=show&id=" + from.Identifier.ToString("N"), site.LogIn());

            // The answer names the source datacenter and the manager's host name, and offers the
            // other datacenter by its N-format id.
            Assert.Contains("\"originalDataCenter\":\"" + from.Name + "\"", answer);
            Assert.Contains("vc-" + tag, answer);
            Assert.Contains("\"id\":\"" + to.Identifier.ToString("N") + "\"", answer);
        }

        [Fact]
        public void LoadBalancer_ShowsItsGroups_AndReleasedLeavesTheListOfManagedOnes()
        {
            NetworkDevice balancer = new NetworkDevice { Name = "lb-" + Guid.NewGuid().ToString("N"), Type = NetworkDeviceType.LoadBalancer, ManagedStatus = ManagedStatus.Managed };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.NetworkDevice>().Create(balancer);
                transaction.Commit();
            }
            var lbGroup = new LoadBalancerGroup { Name = "web-" + balancer.Name, VirtualPort = 8080 };
            // The group is created through the connector against the committed device's
            // identifier, and is named after the device so the detail can be checked for it.
            new ManagementServer.UniversalConnectorServer().CreateLoadBalancerGroup(lbGroup, balancer.Identifier);
            // There are two cleanups: one for the jobs run on the device, and one for the group
            // together with the device.
            made.Add(() => DeleteJobs(balancer.Identifier, null));
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.LoadBalancerGroup>().Delete(lbGroup);
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.NetworkDevice>().Delete(balancer.Identifier);
            }));
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Network/Action/LoadBalancerListAction.aspx?action=";

            string listed = site.Read(page + "show", cookies);
            string detail = site.Read("Resource/Network/Action/LoadBalancerDetailAction.aspx?action=show&id=" + balancer.Identifier.ToString("N"), cookies);
            // Release is read last, since it takes the balancer off the managed list that the two
            // reads before it show.
            string released = site.Read(page + "releaseloadbalancer&selected=" + balancer.Identifier.ToString("N"), cookies);

            Assert.Contains("web-" + balancer.Name, detail);
            Assert.Contains("\"text\":\"8080\"", detail);
            Assert.Contains(balancer.Name, listed);
            Assert.Contains("Images/Img_LoadBalancer.png", listed);
            Assert.DoesNotContain(balancer.Name, released);
        }

        [Fact]
        public void UserGroup_OffersTheUsersNotYetInIt()
        {
            string answer = site.Read("Control/User/Action/UserGroupSettingAction.aspx?action=adduser", site.LogIn());

            Assert.Contains("addusertable", answer);
            // The fixture's user is offered as one not yet in the group.
            Assert.Contains("\"text\":\"" + ServedSiteFixture.UserName + "\"", answer);
        }

        [Fact]
        public void CreateImage_OffersTheDatastoresOfTheVMServer()
        {
            string name = "ds-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine server = new Machine { Name = "esx-" + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(server);
                // 1 << 20 is 1048576, the size given to the datastore.
                DiskPartition datastore = new DiskPartition { Name = name, Type = DiskType.DataStore, Size = 1 << 20 };
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskPartition>().Create(datastore);
                // The datastore is tied to the server by a TBL_DiskPartitionRelation row, with the
                // partition in DiskPartitionId and the machine in TargetId.
                using (var command = new System.Data.SqlClient.SqlCommand("INSERT INTO TBL_DiskPartitionRelation (Identifier, DiskPartitionId, TargetId) VALUES (@Id, @Partition, @Machine)", transaction.Connection, transaction.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                    command.Parameters.AddWithValue("@Partition", datastore.Identifier);
                    command.Parameters.AddWithValue("@Machine", server.Identifier);
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
                made.Add(() => VirtualSiteTests.Change(t =>
                {
                    // The relation row goes before the partition and the machine it joins.
                    using (var command = new System.Data.SqlClient.SqlCommand("DELETE FROM TBL_DiskPartitionRelation WHERE DiskPartitionId = @Id", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Id", datastore.Identifier);
                        command.ExecuteNonQuery();
                    }
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskPartition>().Delete(datastore.Identifier);
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Delete(server);
                }));
            }

            string answer = site.Read("Virtual/Action/CreateImageAction.aspx?action=updatevmfslist&vmserveridentifier=" + server.Identifier.ToString("N"), site.LogIn());

            Assert.Contains("\"name\":\"" + name + "\"", answer);
        }

        [Fact]
        public void AddPoolMachine_ToAGroupWithNoSubGroup_OffersItsOwnPool()
        {
            // The group is made directly under the fixture's category and gets no sub-group.
            ServerGroup group = new ServerGroup { Name = "nosub-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            new ManagementServer.UniversalConnectorServer().CreateGroup(group);
            made.Add(() => new ManagementServer.UniversalConnectorServer().DeleteGroup(group.Identifier));

            HttpWebResponse response = site.Get("Operating/Action/AddPoolMachineAction.aspx?action=show&id=" + group.Identifier.ToString("N"), site.LogIn());
            // The body is read from the raw response, since Get is used here to see the status
            // code too.
            string answer = new StreamReader(response.GetResponseStream()).ReadToEnd();

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The answer's "action" field carries the group's own id.
            Assert.Contains("\"action\":\"" + group.Identifier.ToString("N") + "\"", answer);
            Assert.Contains("machinelisttable", answer);
        }

        [Fact]
        public void GroupGeneralTab_ListsItsHostWithMachineAndAddress_AndItsTags_NarrowedBySearch()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // The Identifier is set here and is the one the host below names.
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "gm-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            ServerGroup group = new ServerGroup { Name = "general-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            string hostName = "gh-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            data.CreateHost(group.Identifier, new ServerDefinition { HostName = hostName, MachineId = machine.Identifier }, 1, new IpAddressDefinition { IpAddress = IPAddress.Parse("10.8.0.21"), NicNumber = 1 }, null);
            // The group's only host is tagged web and blue. The tag cloud counts web once, and the
            // tag search finds the host by web but not by red.
            data.SetTagByHostId(data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier, "web,blue");
            made.Add(() => DeleteHosted(group));
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/GroupTabAction/GeneralInfoAction.aspx?id=" + group.Identifier.ToString("N") + "&action=";

            string shown = site.Read(page + "show", cookies);
            string tagged = site.Read(page + "searchbytag&tagcloud.selectedtags=web", cookies);
            string untagged = site.Read(page + "searchbytag&tagcloud.selectedtags=red", cookies);

            Assert.Contains("\"text\":\"" + hostName + "\"", shown);
            Assert.Contains("\"text\":\"10.8.0.21\"", shown);
            Assert.Contains("\"text\":\"" + machine.Name + "\"", shown);
            Assert.Contains("\"web\":1", shown);
            Assert.Contains(hostName, tagged);
            Assert.DoesNotContain(hostName, untagged);
        }

        /// <summary>A host's name in the group's list opens its page, whose action answers the host with its group and the machine it runs.</summary>
        [Fact]
        public void HostPage_ShowsTheHostWithItsGroupAndMachine()
        {
            ServerGroup group;
            Machine[] machines;
            // With one running host, the group's first host is name-host0, running machines[0].
            made.Add(CreateRunningGroup("hostpage-" + Guid.NewGuid().ToString("N"), 1, out group, out machines));
            string host = new ManagementServer.UniversalConnectorServer().EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N");

            string answer = site.Read("Operating/Action/MachineDetailAction.aspx?action=showhost&id=" + host + "&groupid=" + group.Identifier.ToString("N"), site.LogIn());

            Assert.Contains("\"hostname\":\"" + group.Name + "-host0\"", answer);
            Assert.Contains("\"groupname\":\"" + group.Name + "\"", answer);
            Assert.Contains("\"machinename\":\"" + machines[0].Name + "\"", answer);
        }

        /// <summary>A host's Property icon opens its settings: save writes its name, tag, priority and, in a VM server group, its emergency state and evacuation policy, read back by show.</summary>
        [Fact]
        public void HostSetting_SavesTheHostsProperties_AndShowsThemBack()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            ServerGroup group = new ServerGroup { Name = "hostset-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            made.Add(() => DeleteHosted(group));
            // A VMServer sub-group under the group. With it in place, the save below also writes
            // emergency and keepreserved, which the last show reads back.
            ServerGroup model = new ServerGroup { Name = group.Name + "-model", Type = ServerGroupType.VMServer, ParentGroupId = group.Identifier };
            data.CreateGroup(model);
            made.Add(() => data.DeleteGroup(model.Identifier));
            // The host is made with no machine and no address, tagged web.
            data.CreateHost(group.Identifier, new ServerDefinition { HostName = group.Name + "-host" }, 1, null, "web");
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/HostSettingAction.aspx?id=" + data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N")
                + "&groupid=" + group.Identifier.ToString("N") + "&action=";

            string shown = site.Read(page + "show", cookies);
            // save sends a new name, tag db, priority 1, emergency opened and keepreserved. The
            // show after it must read each of them back.
            site.Read(page + "save&hostname=" + group.Name + "-renamed&tag=db&priority=1&emergency=opened&keepreserved=true", cookies);
            string saved = site.Read(page + "show", cookies);

            Assert.Contains("\"hostname\":\"" + group.Name + "-host\"", shown);
            // Before the save, the emergency state is off.
            Assert.Contains("\"emergency\":\"off\"", shown);
            Assert.Contains("\"hostname\":\"" + group.Name + "-renamed\"", saved);
            Assert.Contains("\"tag\":\"db\"", saved);
            Assert.Contains("\"selected\":true,\"id\":\"priority1\"", saved);
            Assert.Contains("\"emergency\":\"opened\"", saved);
            Assert.Contains("\"keepreserved\":true", saved);
        }

        /// <summary>The hosts' "Rows a page" menu sets the table's page size, kept for the next show (it stayed at the kept 20).</summary>
        [Fact]
        public void GroupGeneralTab_HostsPageSize_IsTheMenusChoice_KeptForTheNextShow()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            ServerGroup group = new ServerGroup { Name = "pagesize-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            try
            {
                CookieContainer cookies = site.LogIn();
                string page = "Operating/Action/GroupTabAction/GeneralInfoAction.aspx?id=" + group.Identifier.ToString("N") + "&action=show";
                site.Read(page, cookies);

                string chosen = site.Read(page + "&machinepagesize=50", cookies);
                // This third read sends no size, yet must still answer 50, the size kept from the
                // second read.
                string again = site.Read(page, cookies);

                Assert.Contains("\"maxRows\":50", chosen);
                Assert.Contains("\"maxRows\":50", again);
            }
            finally
            {
                // The group is deleted whatever the asserts do.
                data.DeleteGroup(group.Identifier);
            }
        }

        [Fact]
        public void GroupGeneralTab_BackupCheck_TellsTheGroupsBackupSoftware_AndRestoreCheckTheDefault()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "bm-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed };
            // A Backup scenario whose Path and ManagerName extended parameter are what the backup
            // check must answer as location and DPMServerName.
            Scenario backup = new Scenario { Name = "bk-" + machine.Name, Type = ScenarioType.Backup, Path = "backupshare" };
            backup.ExtendedParameters["ManagerName"] = "dpm-" + machine.Name;
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Scenario>().Create(backup);
                transaction.Commit();
            }
            ServerGroup group = new ServerGroup { Name = "backup-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            data.CreateHost(group.Identifier, new ServerDefinition { HostName = "bh", MachineId = machine.Identifier }, 1, null, null);
            // The scenario is set on the group at the OnBackupImage point, so the backup check
            // reports the group as the profile source.
            data.SetSoftwareAll(group.Identifier, new ScenarioRelationCollection { new ScenarioRelation { ScenarioId = backup.Identifier, ScenarioPoint = ScenarioPoint.OnBackupImage } });
            // The hosted group goes first, then the scenario.
            made.Add(() => { DeleteHosted(group); VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Scenario>().Delete(backup.Identifier)); });
            // The URL is built up to backuprestoretype=, to which backup or restore is appended.
            string page = "Operating/Action/GroupTabAction/GeneralInfoAction.aspx?id=" + group.Identifier.ToString("N") + "&action=backuprestore&selected="
                + data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N") + "&backuprestoretype=";
            CookieContainer cookies = site.LogIn();

            string backupCheck = site.Read(page + "backup", cookies);
            string restoreCheck = site.Read(page + "restore", cookies);

            Assert.Contains("\"profilesource\":\"Group\"", backupCheck);
            Assert.Contains("\"DPMServerName\":\"dpm-" + machine.Name + "\"", backupCheck);
            Assert.Contains("\"location\":\"backupshare\"", backupCheck);
            // Only a backup scenario is set, so the restore check reports the default profile
            // source.
            Assert.Contains("\"profilesource\":\"Profile Source Default\"", restoreCheck);
        }

        /// <summary>
        /// A general group of the fixture's category whose hosts run new machines (name-0, name-1, ...) and whose pool holds
        /// one more; the delete of the groups given with their hosts and of the machines, with the jobs run on them.
        /// </summary>
        private Action CreateRunningGroup(string name, int running, out ServerGroup group, out Machine[] machines, params ServerGroup[] others)
        {
            // The cleanup is returned rather than queued. Callers here either add it to made or
            // run it in a finally, and the group and machines come back through the out
            // parameters.
            var data = new ManagementServer.UniversalConnectorServer();
            // This local named made is the new group, and it hides the inherited made inside this
            // method.
            ServerGroup made = new ServerGroup { Name = name, Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(made);
            // There are running + 1 machines. For running = 3 they are name-0 to name-3: name-0 to
            // name-2 go to hosts name-host0 to name-host2, and name-3 goes to the group's pool.
            Machine[] all = Enumerable.Range(0, running + 1).Select(i => new Machine { Name = name + "-" + i, ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On }).ToArray();
            VirtualSiteTests.Change(t => Array.ForEach(all, m => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(m)));
            for (int i = 0; i < running; i++)
            {
                data.CreateHost(made.Identifier, new ServerDefinition { HostName = name + "-host" + i, MachineId = all[i].Identifier }, 1, null, null);
            }
            data.UpdateRunningMachineToPool(made.Identifier, all[running].Identifier, true);
            group = made;
            machines = all;
            return () =>
            {
                // others join the cleanup, so hosts a test made in them, such as a free host, are
                // deleted along with the group's own.
                ServerGroup[] groups = others.Concat(new[] { made }).ToArray();
                VirtualSiteTests.Change(t =>
                {
                    foreach (ServerGroup g in groups)
                    {
                        // ToList takes every host before any is deleted, so the deletes do not run
                        // while Enumerate is still being read.
                        t.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerDefinition>().Enumerate(g).ToList().ForEach(h => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerDefinition>().Delete(h));
                    }
                });
                // After the hosts come the machines' jobs, then the machines, and last the groups,
                // which by then have no hosts.
                Array.ForEach(all, m => DeleteJobs(m.Identifier, null));
                data.DeleteMachine(all.Select(m => m.Identifier).ToArray());
                Array.ForEach(groups, g => data.DeleteGroup(g.Identifier));
            };
        }

        /// <summary>Deletes the group's hosts (released from their machines) with their addresses and tags, the machines, then the group, each with its jobs.</summary>
        internal static void DeleteHosted(ServerGroup group)
        {
            var data = new ManagementServer.UniversalConnectorServer();
            foreach (ServerDefinition host in data.EnumerateServerDefinitionOfGroup(group.Identifier))
            {
                // The machine id is kept before the host is released from it.
                Guid machine = host.MachineId;
                host.MachineId = Guid.Empty;
                // The host is written with no machine before it is deleted.
                VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerDefinition>().Update(host));
                data.DeleteServerDefinition(host.Identifier);
                DeleteJobs(machine, null);
                // A host that ran no machine yields an empty array, so DeleteMachine is never
                // given Guid.Empty.
                data.DeleteMachine(new[] { machine }.Where(id => id != Guid.Empty).ToArray());
            }
            // The group's own jobs go before the group.
            DeleteJobs(group.Identifier, null);
            data.DeleteGroup(group.Identifier);
        }

        /// <summary>Deletes the jobs (their event and log history) run on the target, or on the targets named so.</summary>
        internal static void DeleteJobs(Guid targetId, string targetInformation)
        {
            VirtualSiteTests.Change(t =>
            {
                // TBL_EventAction comes first, because its rows are found through
                // TBL_EventHistory, which the second pass deletes.
                foreach (string table in new[] { "TBL_EventAction", "TBL_EventHistory", "TBL_ManagementLogHistory" })
                {
                    // A job's actions go with it (named by its job number).
                    string where = table == "TBL_EventAction" ? "JobNumber IN (SELECT JobNumber FROM TBL_EventHistory WHERE TargetId = @Id OR TargetInformation = @Name)" : "TargetId = @Id OR TargetInformation = @Name";
                    using (var command = new System.Data.SqlClient.SqlCommand("DELETE FROM " + table + " WHERE " + where, t.Connection, t.DbTransaction))
                    {
                        // No target (a host with no machine) names no job: the other tests' events without a target stay.
                        command.Parameters.AddWithValue("@Id", targetId == Guid.Empty ? (object)DBNull.Value : targetId);
                        // A null name binds as NULL, which equals nothing in SQL, so only the id
                        // then selects jobs.
                        command.Parameters.AddWithValue("@Name", (object)targetInformation ?? DBNull.Value);
                        command.ExecuteNonQuery();
                    }
                }
            });
        }

        private static string GeneralTab(ServerGroup group)
        {
            // The prefix ends in &action=, so callers append the action and its parameters.
            return "Operating/Action/GroupTabAction/GeneralInfoAction.aspx?id=" + group.Identifier.ToString("N") + "&action=";
        }

        /// <summary>
        /// Maintenance on and off of a host's machine, and of a pool machine by the machine part of its row id (machine+group),
        /// as the page sends it; each refused while the machine is so already.
        /// </summary>
        [Fact]
        public void GroupGeneralTab_MaintenanceOnAndOff_OfHostsAndPoolMachines_RefusedWhenSoAlready()
        {
            ServerGroup group;
            Machine[] machines;
            // One host runs machines[0], and machines[1] sits in the pool.
            Action delete = CreateRunningGroup("maint-" + Guid.NewGuid().ToString("N"), 1, out group, out machines);
            try
            {
                var data = new ManagementServer.UniversalConnectorServer();
                CookieContainer cookies = site.LogIn();
                string page = GeneralTab(group), host = data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N");
                // The pool table's row: "machine+group".
                string poolMachine = System.Text.RegularExpressions.Regex.Match(site.Read(page + "show", cookies), "\"rowId\":\"([^\"+]*)\\+").Groups[1].Value;

                // ignore turns maintenance off. Sent while the machine is not in maintenance, it
                // is refused, and the answer carries "maintenance":"true".
                string hostOffRefused = site.Read(page + "ignore&selected=" + host, cookies);
                site.Read(page + "maintenance&selected=" + host, cookies);
                // The status is read between on and off, so the asserts can check both states.
                MaintenanceStatus hostOn = data.QueryMachine(machines[0].Identifier).MaintenanceStatus;
                site.Read(page + "ignore&selected=" + host, cookies);
                site.Read(page + "maintenancepool&selected=" + poolMachine, cookies);
                // A second maintenancepool on the machine that is already in maintenance is
                // refused.
                string poolOnRefused = site.Read(page + "maintenancepool&selected=" + poolMachine, cookies);
                MaintenanceStatus poolOn = data.QueryMachine(machines[1].Identifier).MaintenanceStatus;
                site.Read(page + "ignorepool&selected=" + poolMachine, cookies);

                Assert.Contains("\"maintenance\":\"true\"", hostOffRefused);
                Assert.Equal(MaintenanceStatus.On, hostOn);
                // After the final ignore and ignorepool, both machines are back to Off.
                Assert.Equal(MaintenanceStatus.Off, data.QueryMachine(machines[0].Identifier).MaintenanceStatus);
                Assert.Contains("\"maintenance\":\"true\"", poolOnRefused);
                Assert.Equal(MaintenanceStatus.On, poolOn);
                Assert.Equal(MaintenanceStatus.Off, data.QueryMachine(machines[1].Identifier).MaintenanceStatus);
            }
            finally
            {
                delete();
            }
        }

        [Fact]
        public void GroupGeneralTab_ChangeGroup_OffersTheMachinesPoolGroups_AndMovesItToAFreeHostThere()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // The target group is made first so it can be passed to CreateRunningGroup, whose
            // cleanup then deletes it with its hosts.
            ServerGroup other = new ServerGroup { Name = "change-to-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(other);
            ServerGroup group;
            Machine[] machines;
            Action delete = CreateRunningGroup("change-" + Guid.NewGuid().ToString("N"), 1, out group, out machines, other);
            try
            {
                // other gets a free host, and machines[0] is also put in other's pool, which puts
                // other among the groups the change offers.
                data.CreateHost(other.Identifier, new ServerDefinition { HostName = "free" }, 1, null, null);
                data.UpdateRunningMachineToPool(other.Identifier, machines[0].Identifier, true);
                CookieContainer cookies = site.LogIn();
                string page = GeneralTab(group), host = data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N");

                string offered = site.Read(page + "change&selected=" + host, cookies);
                // submit_change moves the machine to the chosen group's free host.
                site.Read(page + "submit_change&selected=" + host + "&selectedgroupid=" + other.Identifier.ToString("N"), cookies);

                Assert.Contains("\"change\":\"" + machines[0].Name + "\"", offered);
                Assert.Contains(other.Name, offered);
                // The old host is left with no machine, and other's general tab lists the machine.
                Assert.Equal(Guid.Empty, data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].MachineId);
                Assert.Contains("\"text\":\"" + machines[0].Name + "\"", site.Read(GeneralTab(other) + "show", cookies));
            }
            finally
            {
                delete();
            }
        }

        /// <summary>
        /// A forced release takes the machine from its host into the pool; a release in the database only takes the others
        /// from their hosts too, into the pool with system, else out of it.
        /// </summary>
        [Fact]
        public void GroupGeneralTab_Release_ForcedIntoThePool_AndInTheDatabaseOnly()
        {
            ServerGroup group;
            Machine[] machines;
            // Three running hosts, plus a fourth machine in the pool.
            Action delete = CreateRunningGroup("release-" + Guid.NewGuid().ToString("N"), 3, out group, out machines);
            try
            {
                var data = new ManagementServer.UniversalConnectorServer();
                CookieContainer cookies = site.LogIn();
                string page = GeneralTab(group);
                // Ordering by HostName lines the hosts up with the machines: name-host0,
                // name-host1 and name-host2 run machines[0] to machines[2]. This holds while there
                // are fewer than ten hosts.
                ServerDefinition[] hosts = data.EnumerateServerDefinitionOfGroup(group.Identifier).OrderBy(h => h.HostName).ToArray();

                string check = site.Read(page + "releasecheck&selected=" + hosts[0].Identifier.ToString("N"), cookies);
                // The forced release puts machines[0] in the pool.
                site.Read(page + "submit_release&forcerelease=true&selected=" + hosts[0].Identifier.ToString("N"), cookies);
                // A release in the database only with system=true puts machines[1] in the pool,
                // while the one without system leaves machines[2] out of it.
                site.Read(page + "submit_releaseDB&system=true&selected=" + hosts[1].Identifier.ToString("N"), cookies);
                site.Read(page + "submit_releaseDB&selected=" + hosts[2].Identifier.ToString("N"), cookies);
                Guid[] pooled = data.EnumeratePoolMachineDetailByServerGroupId(group.Identifier, Guid.Empty).Select(m => m.Machine.Identifier).ToArray();

                Assert.Contains("\"result\":\"true\"", check);
                // Every host is left without a machine, whichever release was used.
                Assert.All(data.EnumerateServerDefinitionOfGroup(group.Identifier), h => Assert.Equal(Guid.Empty, h.MachineId));
                Assert.Contains(machines[0].Identifier, pooled);
                Assert.Contains(machines[1].Identifier, pooled);
                Assert.DoesNotContain(machines[2].Identifier, pooled);
            }
            finally
            {
                delete();
            }
        }

        /// <summary>Redistributing, backing up and restoring a host's machine (by the machine ids the backup check answers) are jobs in its log.</summary>
        [Fact]
        public void GroupGeneralTab_RedistributeBackupAndRestore_AreJobsInTheMachinesLog()
        {
            ServerGroup group;
            Machine[] machines;
            Action delete = CreateRunningGroup("jobs-" + Guid.NewGuid().ToString("N"), 1, out group, out machines);
            try
            {
                CookieContainer cookies = site.LogIn();
                string page = GeneralTab(group), host = new ManagementServer.UniversalConnectorServer().EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N");

                site.Read(page + "submit_redistribute&option=false&selected=" + host, cookies);
                string check = site.Read(page + "backuprestore&backuprestoretype=backup&selected=" + host, cookies);
                // The backup check's "result" is a list of machine ids. The first is taken here
                // and must be machines[0]'s, in a form that new Guid parses.
                string machine = System.Text.RegularExpressions.Regex.Match(check, "\"result\":\\[\"([^\"]*)\"").Groups[1].Value;
                // Backup and restore are submitted with the machine id, not the host id.
                site.Read(page + "backupSubmit&selected=" + machine, cookies);
                site.Read(page + "restoreSubmit&selected=" + machine, cookies);
                // The machine's log, opened as from the machine page, must show all three jobs.
                string log = site.Read("Monitor/Action/OperatingLogAction.aspx?action=show&frompage=machine&id=" + machines[0].Identifier.ToString("N"), cookies);

                Assert.Equal(machines[0].Identifier, new Guid(machine));
                Assert.Contains("Deploy", log);
                Assert.Contains("BackupMachine: Completed", log);
                Assert.Contains("RestoreMachine: Completed", log);
            }
            finally
            {
                delete();
            }
        }
    }
}
