/*
 * Drives the served site's resource pages over HTTP with a logged-in cookie container: each check
 * reads a page or its action and tests the text of the answer. Tests that need data make it first
 * and remove it in a finally block. Rows written straight into the configuration store go through
 * Change, each on its own committed transaction, so the site sees them on its next request. Pages
 * opened from the resource tree first select the Resource perspective and then refresh the tree,
 * in that order, before the detail is asked for.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Cmdb = ZenvoNor.ConfigurationManagement;

namespace WebConsole.Tests
{
    /// <summary>The resource view's machine, software, custom object and profile views on the served site: the fields their actions read.</summary>
    public class FormViewsResourceTests : FormViewsTests
    {
        public FormViewsResourceTests(ServedSiteFixture site) : base(site)
        {
        }

        /// <summary>
        /// Runs change on a fresh store transaction inside a scope that suppresses any ambient
        /// System.Transactions transaction, so the work commits by itself and does not join one
        /// around the test. Commit is reached only when change returns; if change throws, the
        /// transaction is disposed uncommitted and the exception reaches the test.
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

        /// <summary>
        /// Action names that both machine pages answer to; each page's check adds its own names to
        /// these.
        /// </summary>
        private static readonly string[] MachineActs = { "poweron", "poweroff", "restart", "suspend", "maintenance", "ignore", "jobreset", "errorreset", "refreshMachine", "unmanaged" };

        /// <summary>The smart group form also holds each value its action's answer offers for it (its name, join type, conditions, targets and formulas).</summary>
        [Fact]
        public void MachineViews_HoldTheFieldsTheirActionsRead()
        {
            CookieContainer cookies = LogIn();
            // The add action is called with a fixed identifier built from 1 and zero bytes, and
            // its answer is kept as JSON text, not parsed.
            string form = Read("Physical/Action/AddSmartGroupAction.aspx?action=add&id=" + new Guid(1, 0, 0, new byte[8]).ToString("N"), cookies);
            // The non-greedy match stops at the first closing brace after "smartgroup":{, and each
            // comma-separated piece then gives its leading key. For {"id":"a","groupname":"b"} the
            // pieces give id and groupname, and id is dropped. A piece that starts inside a nested
            // value has no leading "key": and gives an empty name, which is dropped too.
            string[] offered = Regex.Match(form, "\"smartgroup\":\\{(.*?)\\}").Groups[1].Value.Split(',').Select(p => Regex.Match(p, "^\"(\\w+)\":").Groups[1].Value)
                .Where(k => k != "" && k != "id").ToArray();
            // A changed answer could otherwise leave offered empty, and the form check below would
            // then test only the fixed names.
            Assert.Contains("targets", offered);
            // offered is joined with the shared action names and the form's own submit names into
            // the one list the add form is checked against.
            Holds("Resource/Machine/AddSmartGroup.aspx", cookies, offered.Concat(MachineActs).Concat(new[] { "smartgroup", "groupname", "jointype", "conditions", "maxRow", "search", "addcomplete", "editcomplete" }).ToArray());
            Holds("Resource/Machine/PhysicalGroupDetail.aspx", cookies, MachineActs.Concat(new[] { "maxRow", "delete", "deleteSmartGroup", "copySmartGroup",
                "collectGroup", "collectGroupForMachineBasic", "collectGroupForSoftware", "collectGroupForSensor" }).ToArray());
            Holds("Resource/Machine/ResourceMove.aspx", cookies, "move", "parentid");
            Holds("Resource/Machine/MachineDelete.aspx", cookies, "maxRow", "delete");
            Holds("Resource/Machine/RegisterMachine.aspx", cookies, "register", "unmanagedmachinelisttable-checkbox");
        }

        /// <summary>The move form's destinations are the user groups (UserSetting, which the enum also names ParentKeyValuePath: none was offered), and a group moved there stands under it.</summary>
        [Fact]
        public void MoveForm_OffersTheUserGroups_AndMovesAGroupUnderTheChosenOne()
        {
            // Both groups are UserSetting groups at the top, with no parent (Guid.Empty). The
            // fresh Guid in each name keeps separate runs apart.
            PhysicalGroup target = new PhysicalGroup { Identifier = Guid.NewGuid(), Name = "to-" + Guid.NewGuid().ToString("N"), Type = PhysicalGroupType.UserSetting, ManagedStatus = ManagedStatus.Managed };
            PhysicalGroup moved = new PhysicalGroup { Identifier = Guid.NewGuid(), Name = "mv-" + Guid.NewGuid().ToString("N"), Type = PhysicalGroupType.UserSetting, ManagedStatus = ManagedStatus.Managed };
            data.CreateResource(target, Guid.Empty, Guid.Empty);
            data.CreateResource(moved, Guid.Empty, Guid.Empty);
            try
            {
                CookieContainer cookies = LogIn();
                // id and moveid both name the group being moved.
                string page = "Resource/Machine/Action/ResourceMoveAction.aspx?type=group&id=" + moved.Identifier.ToString("N") + "&moveid=" + moved.Identifier.ToString("N");

                // The destinations are read before the move, so the answer reflects the tree as it
                // was first built.
                string shown = Read(page + "&action=show", cookies);
                Read(page + "&action=move&parentid=" + target.Identifier.ToString("N"), cookies);

                Assert.Contains("\"id\":\"" + target.Identifier.ToString("N") + "\"", shown);
                // The group being moved is not offered as its own destination.
                Assert.DoesNotContain("\"id\":\"" + moved.Identifier.ToString("N") + "\"", shown);
                Assert.Contains(data.EnumerateChildTreeNodeItem(ZenvoNor.DataAccess.ViewType.ResourceView, target.Identifier), i => i.Guid == moved.Identifier);
            }
            finally
            {
                // The moved group is now a child of target, so it is deleted first and target
                // after it.
                data.DeleteResource(moved.Identifier);
                data.DeleteResource(target.Identifier);
            }
        }

        [Fact]
        public void SoftwareViews_HoldTheFieldsTheirActionsRead()
        {
            CookieContainer cookies = LogIn();
            Holds("Resource/Software/SoftwareList.aspx", cookies, "collect", "type");
            Holds("Resource/Software/PartOfSoftList.aspx", cookies, "collect", "maxRow");
            Holds("Resource/Software/TemplateDetail.aspx", cookies, "imagelistmaxrows", "setdefault", "delete", "imageId", "destinationListmaxRows", "releasesoftware", "valuesReleased");
            Holds("Resource/Software/ScriptDetail.aspx", cookies, "destinationListmaxRows", "releasesoftware", "valuesReleased");
            Holds("Resource/ScenarioDetail.aspx", cookies, "destinationListmaxRows", "releasesoftware", "valuesReleased");
            // The templates' list at the size its menu sends, opened from the resource tree (its template group shows while pvminf holds a template).
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.Template };
            // The template is made on its own committed transaction, so the site sees it when the
            // tree is rebuilt.
            Change(t => t.GetDao<Cmdb.Dao.Scenario>().Create(template));
            try
            {
                // The perspective is selected before the refresh, so the rebuilt tree is the
                // resource tree with the template group in it.
                Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Resource", cookies);
                Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);
                // The list must echo the page size the request sent: maxRow=50 comes back as
                // "maxRows":50.
                Assert.Contains("\"maxRows\":50", Read("Resource/Software/Action/PartOfSoftListAction.aspx?action=show&maxRow=50&id=00000012000200000000000000000000", cookies));
            }
            finally
            {
                // This runs even when the reads or the assertion fail, so the template is removed
                // in every case.
                Change(t => t.GetDao<Cmdb.Dao.Scenario>().Delete(template.Identifier));
            }
        }

        [Fact]
        public void CustomObjectViews_HoldTheFieldsTheirActionsRead()
        {
            CookieContainer cookies = LogIn();
            Holds("Resource/CustomObject/CustomObjectDetail.aspx", cookies, "maxRow", "errorreset");
            Holds("Resource/CustomObject/CustomObjectList.aspx", cookies, "displayCountCombBox");
        }

        [Fact]
        public void ProfileViews_HoldTheFieldsTheirActionsRead()
        {
            CookieContainer cookies = LogIn();
            Holds("Resource/Profile/HostProfileList.aspx", cookies, "maxRows", "delete");
            Holds("Resource/Profile/MachineProfileList.aspx", cookies, "pagesize", "deleteMachineProfile", "profileIds", "showforadd");
            HoldsInForms("Resource/Profile/AddMachineProfile.aspx", cookies, "addcommit", "editcommit", "profilename", "description", "publicType", "selectedgroupCombox",
                "cpu", "memory", "disksize", "networks", "refreshmachineprofile", "refreshNetwork");
            // Save only where a profile was opened (Edit): opened by Add, its editcommit had no profile and answered 500.
            Assert.Contains("data-act=\"editcommit\" data-given=\"profileId\"", Read("Resource/Profile/AddMachineProfile.aspx", cookies));
        }
    }
}
