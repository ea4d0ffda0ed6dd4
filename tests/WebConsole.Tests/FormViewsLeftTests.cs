/*
 * Checks three operating views: the VM server group form, the machine history tab of the host
 * page, and the resource pool graph view. Each test confirms the view carries the names its action
 * reads and that the opening page passes the expected parameters. Two tests then drive the action
 * pages. One checks the restriction group made from a checked host; the other checks the revision
 * listed for a host's machine. DeleteWithHosts is the shared cleanup. The machine and its history
 * are written through a CMDB transaction outside any ambient transaction and removed with a direct
 * SQL batch.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The VM server group, machine history and resource pool graph views on the served site: the fields their actions read, and who opens them with what.</summary>
    public class FormViewsLeftTests : FormViewsTests
    {
        public FormViewsLeftTests(ServedSiteFixture site) : base(site)
        {
        }

        /// <summary>
        /// Deletes every host of the group before the group itself, so DeleteGroup is only ever
        /// called on an empty group.
        /// </summary>
        private void DeleteWithHosts(ServerGroup group)
        {
            foreach (ServerDefinition host in data.EnumerateServerDefinitionOfGroup(group.Identifier))
            {
                data.DeleteServerDefinition(host.Identifier);
            }
            data.DeleteGroup(group.Identifier);
        }

        /// <summary>
        /// The group page opens the VM server group form for its model; the form's name and checked hosts, sent as it sends
        /// them with the model, make the group with those hosts.
        /// </summary>
        [Fact]
        public void AddVMSGroup_OpenedFromTheGroupPage_AddsTheGroupOfTheHostsChecked()
        {
            CookieContainer cookies = LogIn();
            // The names the action reads from the posted form go to HoldsInForms; the tree and
            // selection names, which may sit outside a form, go to Holds.
            HoldsInForms("Operating/AddVMSGroup.aspx", cookies, "groupname", "treeItemid", "addVMSGroup");
            Holds("Operating/AddVMSGroup.aspx", cookies, "updatetree", "checkedItemid", "checkedItemtext", "selectinit", "checkeditemidtemporally", "vmsgrouptree");
            // The group page must open the form with modelid and id parameters, the same two that
            // the action URL below sends.
            Assert.Contains("openSettingView('Operating/AddVMSGroup.aspx', null, { parameters: { modelid: m, id: g", Read("Operating/Group.aspx", cookies));
            var group = new ServerGroup { Name = "vmsg-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.VMServer, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            try
            {
                data.CreateHost(group.Identifier, new ServerDefinition { HostName = "vh1" }, 1, null, null);
                data.CreateHost(group.Identifier, new ServerDefinition { HostName = "vh2" }, 1, null, null);
                // For type=group the group's own identifier is sent as both id and modelid.
                string action = "Operating/Action/AddVMSGroupAction.aspx?id=" + group.Identifier.ToString("N") + "&modelid=" + group.Identifier.ToString("N") + "&type=group&action=";
                string shown = Read(action + "show", cookies);
                // Collects the 36-character hyphenated ids that precede a "vh" text in the tree
                // data. Distinct drops repeats of the same id, and the count check makes sure both
                // hosts were listed.
                string[] hosts = Regex.Matches(shown, "\"id\":\"([-0-9a-f]{36})\",\"text\":\"vh").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToArray();
                Assert.Equal(2, hosts.Length);

                // Only the second host is checked, and the group's id follows it in the
                // comma-separated list. The assertions below show that only vh2 becomes a member.
                Read(action + "addVMSGroup&groupname=rg1&treeItemid=" + new Guid(hosts[1]) + "," + group.Identifier, cookies);

                // Single requires that the post made exactly one restriction group of type None
                // under the group.
                RestrictionGroup added = data.EnumerateRestrictionGroup(group.Identifier, RestrictionGroupType.None).Single();
                Assert.Equal("rg1", added.Name);
                Assert.Equal(new[] { "vh2" }, data.EnumerateServerDefinitionByRestrictionGroup(added.Identifier).Select(h => h.HostName));
                // The restriction group is deleted here, before the hosts it holds are removed in
                // the finally block.
                data.DeleteRestrictionGroup(added.Identifier);
            }
            finally
            {
                DeleteWithHosts(group);
            }
        }

        /// <summary>
        /// The host page gives its machine history tab the host (frompage=hostdetail, as the action reads a host's id), so
        /// the tab lists the revisions of the host's machine; without it the host's id was read as a machine's and none shown.
        /// </summary>
        [Fact]
        public void MachineHistoryTab_OfTheHostPage_ListsTheRevisionsOfItsMachine()
        {
            CookieContainer cookies = LogIn();
            string hostPage = Read("Operating/MachineDetail.aspx", cookies);
            Assert.Contains("data-view=\"Operating/GroupTab/MachineHistoryList.aspx\"", hostPage);
            // Takes the data-params of the first view div on the host page and HTML-decodes it, so
            // &amp; becomes &. The result is later appended to the tab action's query string.
            string given = WebUtility.HtmlDecode(Regex.Match(hostPage, "<div class=\"view\"[^>]* data-params=\"([^\"]*)\"").Groups[1].Value);
            // The group page must not embed the machine history tab; only the host page gives it
            // parameters.
            Assert.DoesNotContain("MachineHistoryList.aspx", Read("Operating/Group.aspx", cookies));
            var machine = new Machine { Name = "hm-" + Guid.NewGuid().ToString("N") };
            var history = new MachineAccessHistory { Identifier = Guid.NewGuid(), MachineName = machine.Name, Revision = 4, Entry = DateTime.UtcNow, RevisionStart = DateTime.UtcNow };
            var group = new ServerGroup { Name = "hist-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            // Suppressing the ambient transaction lets this CMDB transaction commit on its own, so
            // the rows are in place before the served site is asked for them.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                history.MachineId = machine.Identifier;   // the identifier its creation gave
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.MachineAccessHistory>().Create(history);
                transaction.Commit();
            }
            data.CreateGroup(group);
            try
            {
                // The host is linked to the machine through MachineId, which is what lets the tab
                // find the machine's revisions.
                data.CreateHost(group.Identifier, new ServerDefinition { HostName = "hh", MachineId = machine.Identifier }, 1, null, null);
                // The group was just made with this one host, so index 0 is that host.
                string host = data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier.ToString("N");

                // The host's id is sent as id, followed by the parameters the host page gives the
                // tab.
                string tab = Read("Operating/Action/GroupTabAction/MachineHistoryListAction.aspx?action=show&id=" + host + "&" + given, cookies);

                Assert.Contains(machine.Name, tab);
                // The revision number 4 set above must appear as a row cell's text.
                Assert.Contains("\"text\":\"4\"", tab);
            }
            finally
            {
                // One SQL batch first clears the host rows' MachineId, then deletes the history
                // row and finally the machine row. The machine is removed only after nothing left
                // in this batch points at it, and the group and its hosts are removed afterwards.
                using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;Initial Catalog=pvminf;User ID=sa;Password=sa"))
                {
                    connection.Open();
                    var command = new SqlCommand("UPDATE TBL_ServerDefinition SET MachineId = NULL WHERE MachineId = @m; DELETE FROM TBL_MachineAccessHistory WHERE Identifier = @h; DELETE FROM TBL_Machine WHERE Identifier = @m", connection);
                    command.Parameters.AddWithValue("@m", machine.Identifier);
                    command.Parameters.AddWithValue("@h", history.Identifier);
                    command.ExecuteNonQuery();
                }
                DeleteWithHosts(group);
            }
        }

        /// <summary>The category's pool tab opens the pool's graph view, whose form sends the settings and checked indicators its action reads.</summary>
        [Fact]
        public void ResourcePoolPerfGraph_HoldsTheSettingsItsActionReads_OpenedFromTheCategorysPools()
        {
            CookieContainer cookies = LogIn();
            HoldsInForms("Operating/ResourcePerfmanceGraph/ResourcePoolPerfGraph.aspx", cookies, "resourcepoolId", "resourcepoolName", "graphMode", "startDateTime", "isSpecifiedEndTime", "endDateTime",
                "period", "periodUnit", "updateInterval", "statInfo", "autoPlotInterval", "plotInterval", "pageSize", "machinePerfIndicatorList", "commonSetting", "graphpagesize", "encodeperfnames",
                "check", "saveGraphSetting", "resetGraphSetting");
            // The graph view's markup must carry a data-decode attribute.
            Assert.Contains("data-decode", Read("Operating/ResourcePerfmanceGraph/ResourcePoolPerfGraph.aspx", cookies));
            // The category's pool tab must open the graph view with the pool's id, its name from
            // the row's first cell and isSubPool set to false.
            Assert.Contains("openSettingView('Operating/ResourcePerfmanceGraph/ResourcePoolPerfGraph.aspx', null, { parameters: { resourcepoolId: id, resourcepoolName: row.cells[0].text, isSubPool: 'false'",
                Read("Operating/CategoryTab/CategoryResourcePool.aspx", cookies));
        }
    }
}
