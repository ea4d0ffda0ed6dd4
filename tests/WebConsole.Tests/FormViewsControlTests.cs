/*
 * Logs in to the served site, checks that the user, group, policy, monitor and portal views carry
 * the field and button names listed, and then runs two actions end to end. The user test posts a
 * new account with one role row's id and reads back the role that was stored. The policy test
 * creates two template action orders, an event history row and a policy. It then posts a handler
 * with two action rows and checks the order, condition and labels saved and the category the edit
 * view selects. Every row a test writes is removed in a finally block, so a failed assertion still
 * cleans up.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>The control, monitor and portal views' forms on the served site: the fields their actions read, and what they send.</summary>
    public class FormViewsControlTests : FormViewsTests
    {
        public FormViewsControlTests(ServedSiteFixture site) : base(site)
        {
        }

        [Fact]
        public void ControlViews_HoldTheFieldsTheirActionsRead()
        {
            // One login's cookies serve every view in this test, so all the requests run in the
            // same session.
            CookieContainer cookies = LogIn();
            Holds("Control/User/UserList.aspx", cookies, "adduser", "addusertable", "userid", "actiontype", "addaction", "editaction");
            Holds("Control/User/AddUser.aspx", cookies, "save", "username", "userpassword", "certificationtypecombox", "mailtoaddress", "userdescription", "groupIds", "roleidsforadd",
                "enableeditpasswordcheck", "addgroup", "roleids", "locationIds", "istakeovers", "showaddprivilege", "showeditprivilege", "privilegeidstring", "roleType",
                "editprivilegeAction", "rolelistcombox", "selectedroleinfo", "locationid", "childrencheckbox");
            Holds("Control/User/UserGroupSetting.aspx", cookies, "save", "actiontype", "usergroupname", "description", "userids", "roleids", "adduser", "addrole");
            Holds("Control/PolicyHandle.aspx", cookies, "handlerName", "RadioFlag", "eventDivisionCombBox", "providerCombBox", "eventIdCombBox", "eventName", "allAEventId", "allBEventId",
                "conditioncombobox", "waitTime", "happenedCount", "policyactionorder", "conditions", "inputlabels", "catagoryChangedAction", "providerChangedAction", "eventChangedAction", "addactionrow", "addPolicyAction", "editPolicyAction");
            Holds("Control/PolicyList.aspx", cookies, "policyId", "copy", "delete");
        }

        [Fact]
        public void MonitorView_HoldsTheButtonOfItsCheckedRows()
        {
            // Each call passes a view path, the session cookies and the names its action reads;
            // here the only name is the button that acts on the checked rows.
            Holds("Monitor/ManagementServerGroup.aspx", LogIn(), "deletemanagementserver");
        }

        [Fact]
        public void PortalViews_HoldTheButtonsOfTheCheckedHostsAndThePageSize()
        {
            CookieContainer cookies = LogIn();
            Holds("Portal/PortalMainPage.aspx", cookies, "boot", "shutdown", "reboot", "suspend", "reset", "delete", "deletedisk", "scaleout", "scalein");
            Holds("Portal/PortalMainPageTab/PortalGeneralInfo.aspx", cookies, "machinepagesize", "maintenance", "ignore");
        }

        [Fact]
        public void LoginPage_HeadsItsFormWithText_NotTheResourceKey()
        {
            // A new, empty cookie container is used, so the login page is read without a session.
            string login = Read("Login.aspx", new CookieContainer());

            Assert.Contains("<h2>Log in to the console</h2>", login);
            // The resource key's text must not appear anywhere in the page, only the resolved
            // heading.
            Assert.DoesNotContain("Login Label", login);
        }

        [Fact]
        public void UserAddedThroughTheForm_TakesTheRoleOfTheRowChecked()
        {
            CookieContainer cookies = LogIn();
            // An eight-character slice of a fresh Guid keeps the account name unique across runs,
            // so the lookup by name below finds only this account.
            string name = "formuser-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The role rows' ids are what the form posts for the checked rows (roleidsforadd).
            string observer = Regex.Match(Read("Control/User/Action/AddUserAction.aspx?action=add", cookies), "\"rowId\":\"([^\"]+)\",[^{]*\\{[^}]*\"text\":\"Observer\"").Groups[1].Value;
            // Sends only the name, password, certification type, an empty groupIds and the one
            // role row's id, with actiontype=addaction, one of the two action types the user list
            // view holds.
            Read("Control/User/Action/AddUserAction.aspx?action=save&actiontype=addaction&username=" + name + "&userpassword=pw&certificationtypecombox=LocalUser&groupIds=&roleidsforadd=" + observer, cookies);
            var user = data.QueryUserAccountByName(name);
            try
            {
                // Single makes the test fail unless the account has exactly one role setting, so
                // the checked row's role is the only one granted.
                Assert.Equal("Observer", data.EnumerateRoleSettingByUserId(user.Identifier, "en-US").Single().Role.Name);
            }
            finally
            {
                data.DeleteUserAccount(user.Identifier);
            }
        }

        [Fact]
        public void PolicyHandling_SavesOneLabelPerActionRow_EvenEmpty_AndOpensAgainUnderItsEventsCategory()
        {
            // Every name and identifier below carries this tag, so the rows this run makes can be
            // found by name and told apart from others.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var first = new PolicyActionOrder { PolicyAction = new PolicyAction { Action = "Notify", Description = "first-" + tag }, Parameters = new PolicyParametersCollection() };
            var second = new PolicyActionOrder { PolicyAction = new PolicyAction { Action = "Notify", Description = "second-" + tag }, Parameters = new PolicyParametersCollection() };
            // The template orders are created directly through the data layer, so their
            // PolicyAction identifiers exist before the post names them in policyactionorder.
            ZenvoNor.DataAccess.Policy.CreateTemplateOrder(first);
            ZenvoNor.DataAccess.Policy.CreateTemplateOrder(second);
            // Gives the TargetDown category a provider, a detail id and a source name, so the
            // category change below can list "provider-" plus the tag.
            var seen = new EventHistory { Identifier = Guid.NewGuid(), ProviderId = "provider-" + tag, ProviderName = "source-" + tag, DetailId = "down-" + tag, EventCategory = (int)ZenvoNor.EventCategory.TargetDown, OccurredDate = DateTime.Now };
            VirtualSiteTests.Change(t => t.GetDao<Dao.EventHistory>().Create(seen));
            var policy = new ZenvoNor.Model.Policy { Name = "labelled-" + tag };
            data.CreatePolicy(policy, null);
            // The policy is looked up by its tagged name to get the identifier that every action
            // page below is given.
            Guid policyId = data.EnumeratePolicy().Single(p => p.Name == policy.Name).Identifier;
            CookieContainer cookies = LogIn();
            string page = "Control/Action/PolicyHandleAction.aspx?policyid=" + policyId.ToString("N");
            try
            {
                // Changing the category to TargetDown must answer with the provider of the event
                // history row made above.
                Assert.Contains("provider-" + tag, Read(page + "&action=catagoryChangedAction&category=TargetDown", cookies));

                // As the view sends its two action rows: their conditions and labels, the first row's condition and both labels empty.
                Read(page + "&action=addPolicyAction&RadioFlag=oneCate&eventDivisionCombBox=TargetDown&providerCombBox=provider-" + tag + "&eventIdCombBox=down-" + tag
                    + "&eventName=source-" + tag + "&handlerName=tell-" + tag + "&policyactionorder=" + first.PolicyAction.Identifier.ToString("N") + "," + second.PolicyAction.Identifier.ToString("N")
                    + "&conditions=," + Uri.EscapeDataString(Resources.Messages.Text_Condition_Failed) + "&inputlabels=,", cookies);
                // Single requires exactly one handler on the policy; its Value holds that
                // handler's action orders.
                var handled = data.GetPolicyActionOrder(policyId).Single();
                // Ordered by ActionIndex, the descriptions come back in the order
                // policyactionorder sent them: first, then second.
                Assert.Equal(new[] { "first-" + tag, "second-" + tag }, handled.Value.OrderBy(o => o.PolicyAction.ActionIndex).Select(o => o.PolicyAction.Description));
                // The conditions list sends an empty first entry and the failed-condition message
                // text second. Because index 1 holds that text, indices count from zero, and the
                // text is stored as the key asserted here.
                Assert.Equal("SERIAL_PRE_REGISTRATION_ENDS_ABNORMALLY", handled.Value.Single(o => o.PolicyAction.ActionIndex == 1).PolicyAction.Condition);
                // inputlabels=, sends two empty labels, one per row, and both rows keep an empty
                // or null label.
                Assert.All(handled.Value, o => Assert.True(string.IsNullOrEmpty(o.PolicyAction.ConditionLabel)));
                // The edit action takes the handler's identifier, not the policy's.
                string shown = Read(page + "&action=edit&id=" + handled.Key.Identifier.ToString("N"), cookies);
                // The edit view's event division menu must mark the TargetDown entry as selected.
                Assert.Matches("\"selected\":true,\"id\":\"eventDivisionCombBox\\d+\",\"name\":\"TargetDown\"", shown);
            }
            finally
            {
                // The policy is removed first, then the template orders its actions were made
                // from, and last the event history row.
                data.DeletePolicy(data.QueryPolicy(policyId));
                ZenvoNor.DataAccess.Policy.DeleteTemplateOrder(first);
                ZenvoNor.DataAccess.Policy.DeleteTemplateOrder(second);
                VirtualSiteTests.Change(t => t.GetDao<Dao.EventHistory>().Delete(seen.Identifier));
            }
        }
    }
}
