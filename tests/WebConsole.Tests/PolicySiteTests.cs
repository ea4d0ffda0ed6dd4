/*
 * Two tests of the policy list and policy setting actions. Each works on a policy it makes through
 * the connector server under a unique name and finds again by that name. The first test copies the
 * policy and deletes the copy from the list. The second renames the policy, invalidates one event
 * and deletes another, then checks both the store and the answers, and deletes the policy in
 * finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The policy list page of the site in front of the management server's stand-in.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void PolicyList_CopiesAPolicyUnderANameOfItsOwn_AndDeletesTheCopy()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "policy-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            data.CreatePolicy(new Policy { Name = name, Description = "restart on failure" }, null);
            Guid id = data.EnumeratePolicy().Single(p => p.Name == name).Identifier;
            CookieContainer cookies = site.LogIn();

            // A copy of policy-x is named policy-x(1), and the copy answer lists it.
            Assert.Contains(name + "(1)", site.Read("Control/Action/PolicyListAction.aspx?action=copy&policyId=" + id.ToString("N"), cookies));
            // The copy keeps the original's description.
            Policy copy = data.EnumeratePolicy().Single(p => p.Name == name + "(1)");
            Assert.Equal("restart on failure", copy.Description);

            // Deleting by the copy's identifier leaves the original in the list answer.
            string left = site.Read("Control/Action/PolicyListAction.aspx?action=delete&policyId=" + copy.Identifier.ToString("N"), cookies);
            Assert.DoesNotContain(name + "(1)", left);
            Assert.Contains(name, left);
        }

        [Fact]
        public void PolicySetting_RenamesThePolicy_TurnsAnEventInvalid_AndDeletesAnother()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "set-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            data.CreatePolicy(new Policy { Name = name }, null);
            Guid id = data.EnumeratePolicy().Single(p => p.Name == name).Identifier;
            // Two settings of the same provider, e1 and e2, give the policy two events with
            // different action order descriptions.
            data.AddPolicyOrder(id, new PolicySetting { ProviderId = "p", EventId = "e1", Description = "first", ActionOrderDescription = "kept" }, null);
            data.AddPolicyOrder(id, new PolicySetting { ProviderId = "p", EventId = "e2", Description = "second", ActionOrderDescription = "dropped" }, null);
            // Maps each event id, e1 or e2, to the N-format identifier of its setting, which the
            // setting actions take as eventIds.
            var events = data.GetPolicyActionOrder(id).Keys.ToDictionary(e => e.EventId, e => e.Identifier.ToString("N"));
            CookieContainer cookies = site.LogIn();
            try
            {
                // As the policy list's link opens it.
                string list = site.Read("Control/Action/PolicyListAction.aspx?action=show", cookies);
                // The list's link must open the setting page's showdetail action for this policy's
                // id.
                Assert.Contains("Control/Action/PolicySettingAction.aspx',{parameters:{'action':'showdetail','id':'" + id.ToString("N"), list);
                string page = "Control/Action/PolicySettingAction.aspx?id=" + id.ToString("N");
                Assert.Contains("kept", site.Read(page + "&action=showdetail", cookies));

                // edit renames the policy to name-renamed and sets the description; the + in
                // on+failure is read as a space, so the store holds "on failure".
                site.Read(page + "&action=edit&policyname=" + name + "-renamed&description=on+failure", cookies);
                // changestatus marks e1's setting invalid; once e2 is deleted it is the only key
                // left, and its InvalidFlag must be true.
                site.Read(page + "&action=changestatus&eventIds=" + events["e1"], cookies);
                string left = site.Read(page + "&action=delete&eventIds=" + events["e2"], cookies);

                Assert.Equal("on failure", data.QueryPolicy(id).Description);
                Assert.True(data.GetPolicyActionOrder(id).Keys.Single().InvalidFlag);
                Assert.Contains(name + "-renamed", left);
                // The delete answer shows the new name and no longer shows e2's action order.
                Assert.DoesNotContain("dropped", left);
            }
            finally
            {
                data.DeletePolicy(data.QueryPolicy(id));
            }
        }
    }
}
