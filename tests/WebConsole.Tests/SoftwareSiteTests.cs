/*
 * Logs into the served console, switches to the needed perspective, then drives software pages:
 * the resource tree's template group, a template's detail and settings, and software distribution.
 * Records are written directly through a committed CMDB transaction. Each test's finally block
 * removes them, so cleanup runs even when an assertion fails.
 */
using System;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Cmdb = ZenvoNor.ConfigurationManagement;

namespace WebConsole.Tests
{
    /// <summary>The resource tree's software groups and the software pages they open, on the served site.</summary>
    public class SoftwareSiteTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public SoftwareSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Logs in, then switches the session to the given perspective. TopAction must answer with
        /// a single space, and the assert message shows its body otherwise.
        /// </summary>
        private CookieContainer LogIn(string perspective)
        {
            CookieContainer cookies = site.LogIn();
            string top = site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=" + perspective, cookies);
            Assert.True(top == " ", top);
            return cookies;
        }

        /// <summary>
        /// Suppress keeps any ambient System.Transactions scope out, so the change commits on its
        /// own. If change throws, Commit is skipped and disposing the transaction ends it.
        /// </summary>
        private static void Change(Action<Cmdb.Transaction> change)
        {
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Cmdb.Transaction transaction = Cmdb.Cmdb.Default.GetTransaction())
            {
                change(transaction);
                transaction.Commit();
            }
        }

        [Fact]
        public void TemplateGroupOfTheResourceTree_OpensTheTemplateList_AndTheSoftwareSummaryLinksToIt()
        {
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.Template | ScenarioType.FullClone };
            Change(t => t.GetDao<Cmdb.Dao.Scenario>().Create(template));
            try
            {
                CookieContainer cookies = LogIn("Resource");
                string tree = site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);
                // The tree node's id is a Guid whose first field is NodeType.TemplateGroup, whose
                // second is NodeType.SoftwareGroupTop, and whose remaining fields are zero.
                string groupId = new Guid((int)NodeType.TemplateGroup, (short)NodeType.SoftwareGroupTop, 0, new byte[8]).ToString("N");
                Assert.Contains("\"id\":\"" + groupId + "\"", tree);

                string list = site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + groupId, cookies);
                // The software summary page must link to the template group's node through
                // openDetailView.
                string summary = site.Read("Resource/Software/Action/SoftwareListAction.aspx?action=show&id=" + new Guid(5, 0, 0, new byte[8]).ToString("N"), cookies);

                Assert.Contains("\"scenarioType\":\"Template\"", list);
                Assert.Contains(template.Name, list);
                Assert.Contains("openDetailView('" + groupId + "'", summary);
            }
            finally
            {
                Change(t => t.GetDao<Cmdb.Dao.Scenario>().Delete(template.Identifier));
            }
        }

        [Fact]
        public void TemplateDetail_ListsTheGroupsItIsSetOn_AndReleasesOne()
        {
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.Template };
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "dest-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
            var data = new ManagementServer.UniversalConnectorServer();
            Change(t => t.GetDao<Cmdb.Dao.Scenario>().Create(template));
            data.CreateGroup(group);
            try
            {
                // Sets the template on the group at PostOnlineHost with priority 1; the release
                // below names exactly this assignment.
                data.SetSoftwareAll(group.Identifier, new ScenarioRelationCollection { new ScenarioRelation { ScenarioId = template.Identifier, Priority = 1, ScenarioPoint = ScenarioPoint.PostOnlineHost } });
                CookieContainer cookies = LogIn("Resource");
                string page = "Resource/Software/Action/TemplateDetailAction.aspx?id=" + template.Identifier.ToString("N");

                string shown = site.Read(page + "&action=show", cookies);
                // valuesReleased joins the group's id, the point's integer value and the priority
                // with underscores, matching the assignment made above.
                string released = site.Read(page + "&action=releasesoftware&valuesReleased=" + group.Identifier.ToString("N") + "_" + (int)ScenarioPoint.PostOnlineHost + "_1", cookies);

                Assert.Contains(template.Name, shown);
                Assert.Contains(group.Name, shown);
                Assert.DoesNotContain(group.Name, released);
                // After the release, no assignment of the template remains anywhere.
                Assert.Empty(data.EnumerateScenarioAssignment(template.Identifier));
            }
            finally
            {
                data.DeleteGroup(group.Identifier);
                Change(t => t.GetDao<Cmdb.Dao.Scenario>().Delete(template.Identifier));
            }
        }

        [Fact]
        public void TemplateSetting_ShowsTheTemplatesNameAndCost_AndChangesThem()
        {
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.Template, Cost = 3 };
            Change(t => t.GetDao<Cmdb.Dao.Scenario>().Create(template));
            try
            {
                CookieContainer cookies = LogIn("Virtual");
                // As the template lists' property cell opens it.
                string page = "Virtual/Action/TemplateSettingAction.aspx?id=" + template.Identifier.ToString("N") + "&parentid=&from=vmsdetail";

                string shown = site.Read(page + "&action=showforedit", cookies);
                // "web+servers" decodes to "web servers", and the cost changes from 3 to 12.
                site.Read(page + "&action=edit&name=" + template.Name + "-2&cost=12&description=web+servers", cookies);

                Assert.Contains("\"cost\":3", shown);
                Scenario changed = new ManagementServer.UniversalConnectorServer().GetSoftwareDetailBySoftwareId(template.Identifier);
                Assert.Equal(template.Name + "-2", changed.Name);
                Assert.Equal(12, changed.Cost);
                Assert.Equal("web servers", changed.Description);
            }
            finally
            {
                Change(t => t.GetDao<Cmdb.Dao.Scenario>().Delete(template.Identifier));
            }
        }

        [Fact]
        public void DistributeSoftware_ListsTheSoftwareOfTheKind_AndDeploysThePickedOneToTheMachine()
        {
            var software = new Scenario { Identifier = Guid.NewGuid(), Name = "app-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.DeploymentManager };
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "m-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed };
            // The image belongs to the software through ScenarioId; its identifier later keys the
            // per-image option fields.
            var image = new ScenarioImage { Name = "img-" + software.Name, ScenarioId = software.Identifier, Location = "ds1" };
            Change(t =>
            {
                t.GetDao<Cmdb.Dao.Scenario>().Create(software);
                t.GetDao<Cmdb.Dao.ScenarioImage>().Create(image);
                t.GetDao<Cmdb.Dao.Machine>().Create(machine);
            });
            try
            {
                CookieContainer cookies = LogIn("Operating");
                string page = "Operating/Action/DistributeSoftwareAction.aspx?groupid=" + site.CategoryId.ToString("N") + "&action=";

                // The Script filter must leave this DeploymentManager software out, while the
                // AppUpdate page lists it.
                string scripts = site.Read(page + "softwarefilter&type=" + (int)WebConsole.Web.Util.SoftwareGroupType.Script, cookies);
                string applications = site.Read(page + "showpage&type=" + (int)WebConsole.Web.Util.SoftwareGroupType.AppUpdate, cookies);
                // Keeps the pick between requests of this session, so editcommandoption and submit
                // act on it.
                site.Read(page + "saveselectedoption&selected=" + software.Identifier.ToString("N"), cookies);
                string imageId = image.Identifier.ToString("N");
                // Per-image fields end in the image's id: the option text "-silent", its enabled
                // switch, and isreflectresult.
                site.Read(page + "editcommandoption&softwareId=" + software.Identifier.ToString("N") + "&commandoption_" + imageId + "=-silent&enabledcommandoption_" + imageId + "=true&isreflectresult=true", cookies);
                string options = site.Read(page + "getcommandoption&softwareId=" + software.Identifier.ToString("N"), cookies);
                site.Read(page + "submit&isMachine=true&selected=" + machine.Identifier.ToString("N"), cookies);

                Assert.DoesNotContain(software.Name, scripts);
                Assert.Contains(software.Name, applications);
                Assert.Contains(software.Identifier.ToString("N"), options);
                Assert.Contains("\"text\":\"-silent\"", options);
                Assert.Contains("\"name\":\"enabledcommandoption_" + imageId + "\"", options);
                Assert.Contains("\"isreflectresult\":true", options);
                // The job message carries the image name and option in parentheses, "Deploy
                // <software> (<image>: -silent)".
                Assert.Contains(new ManagementServer.UniversalConnectorServer().EnumerateEventHistoryOfTarget(machine.Identifier, ElementType.Machine), e => e.Message == "Deploy " + software.Name + " (" + image.Name + ": -silent)");
                Assert.Contains(new ManagementServer.UniversalConnectorServer().EnumerateDeployHistoryByMachineId(machine.Identifier, true), h => h.ScenarioId == software.Identifier);
            }
            finally
            {
                Change(t =>
                {
                    // Deletes the machine's deploy history, event actions, event history and
                    // management log. Event actions go before event history, because they are
                    // found by the JobNumber of those history rows.
                    using (var command = new System.Data.SqlClient.SqlCommand("DELETE FROM TBL_DeployHistory WHERE MachineId = @Machine; DELETE FROM TBL_EventAction WHERE JobNumber IN (SELECT JobNumber FROM TBL_EventHistory WHERE TargetId = @Machine); DELETE FROM TBL_EventHistory WHERE TargetId = @Machine; DELETE FROM TBL_ManagementLogHistory WHERE TargetId = @Machine", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Machine", machine.Identifier);
                        command.ExecuteNonQuery();
                    }
                    t.GetDao<Cmdb.Dao.Machine>().Delete(machine);
                    t.GetDao<Cmdb.Dao.ScenarioImage>().Delete(image.Identifier);
                    t.GetDao<Cmdb.Dao.Scenario>().Delete(software.Identifier);
                });
            }
        }
    }
}
