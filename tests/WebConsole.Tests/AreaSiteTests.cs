using System;
using System.Net;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using System.IO;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>One job of each area of the console, through the site in front of the management server's stand-in.</summary>
    public class AreaSiteTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public AreaSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        private string Read(string path, CookieContainer cookies)
        {
            using (StreamReader reader = new StreamReader(site.Get(path, cookies).GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private CookieContainer LogIn()
        {
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies).Trim());
            return cookies;
        }

        [Fact]
        public void Dashboard_TellsTheMessagesOfTheJobsSinceItsLastLook()
        {
            CookieContainer cookies = LogIn();
            Assert.Equal("{\"jobmessage\":[]}", Read("Operating/Action/DashboardAction.aspx?action=message", cookies));
            Read("Control/Action/ControlInfoAction.aspx?action=collectAll", cookies);

            string answer = Read("Operating/Action/DashboardAction.aspx?action=message", cookies);

            Assert.Contains(site.HyperVManagerName, answer);
        }

        [Fact]
        public void MachineHistory_ListsTheRevisionsOfTheMachine_NotYetCharged()
        {
            Guid machineId = Guid.NewGuid();
            string name = "history-" + Guid.NewGuid().ToString("N");
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.MachineAccessHistory>().Create(new MachineAccessHistory
                {
                    MachineId = machineId, MachineName = name, Revision = 7, Entry = DateTime.UtcNow, RevisionStart = DateTime.UtcNow,
                });
                transaction.Commit();
            }

            string answer = Read("Operating/Action/GroupTabAction/MachineHistoryListAction.aspx?action=show&id=" + machineId.ToString("N"), LogIn());

            Assert.Contains(name, answer);
            Assert.Contains("\"text\":\"7\"", answer);
        }

        [Fact]
        public void PolicyAdded_IsListedAsAGroupsPolicy_AndDeletedFromTheList()
        {
            CookieContainer cookies = LogIn();
            string name = "policy-" + Guid.NewGuid().ToString("N");
            Read("Control/Action/PolicyAddAction.aspx?action=add&defaultpolicylist=New&policyDiscription=made+by+the+test&policyname=" + name, cookies);

            string list = Read("Control/Action/PolicyListAction.aspx?action=show", cookies);

            int at = list.IndexOf(name);
            Assert.True(at > 0, list);
            string row = list.Substring(list.LastIndexOf("\"rowId\"", at), 2000);
            Assert.Contains("made by the test", row);
            Assert.Contains("\"Group\"", row);
            string id = row.Substring(row.IndexOf(':') + 2, 32);
            Assert.DoesNotContain(name, Read("Control/Action/PolicyListAction.aspx?action=delete&policyId=" + id, cookies));
        }
    }
}
