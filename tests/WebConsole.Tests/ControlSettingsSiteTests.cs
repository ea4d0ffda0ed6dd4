/*
 * Tests the Control view's pages by calling their action URLs with a logged-in session and
 * checking the JSON text they return. Before driving any page, each test adds to made a step that
 * edits the configuration database through VirtualSiteTests.Change to undo its work. That step
 * finds its rows by name or by key, not by ids learned later. Every request is sent before the
 * first assertion, so a failed check never leaves a later page call unsent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using ZenvoNor;
using ZenvoNor.Model;
using Xunit;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>The Control view's Link manager (its list and a manager's setting) and Options, through the site.</summary>
    public class ControlSettingsSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// The served site is shared by this class's tests through the xUnit class fixture.
        /// </summary>
        private readonly ServedSiteFixture site;

        public ControlSettingsSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>A vCenter added in the manager's setting is listed, edited and deleted from the list; a Hyper-V manager, whose provider needs a licence, is refused.</summary>
        [Fact]
        public void LinkManager_AddsEditsAndDeletesAManager_RefusingATypeNoLicenceAllows()
        {
            CookieContainer cookies = site.LogIn();
            string name = "vc-link-" + Guid.NewGuid().ToString("N");
            // The undo step deletes every manager whose host name starts with the random name,
            // which also covers the name-hv host if its save were ever stored.
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                foreach (Manager manager in t.GetDao<Dao.Manager>().Enumerate().Where(m => m.HostName != null && m.HostName.StartsWith(name, StringComparison.Ordinal)).ToList())
                {
                    t.GetDao<Dao.Manager>().Delete(manager);
                }
            }));
            // The same save action adds a manager when no managerid is sent and edits one when an
            // id is sent; the type is appended per call, so the edit's URL carries an empty type.
            string setting = "Control/Action/ManagerSettingAction.aspx?action=save&type=";

            string added = site.Read(setting + "VirtualCenter&hostname=" + name + "&url=https://" + name + "/sdk&account=administrator&password=secret", cookies);
            // The new manager's id is taken as the 32 characters after the first "managerid":" in
            // the answer; an answer without that key makes the index throw
            // IndexOutOfRangeException.
            string id = added.Split(new[] { "\"managerid\":\"" }, StringSplitOptions.None)[1].Substring(0, 32);
            string edited = site.Read(setting + "&managerid=" + id + "&hostname=" + name + "&account=root&port=443", cookies);
            string listed = site.Read("Control/Action/ManagerListAction.aspx?action=show", cookies);
            // The refused save is read through site.Get so that both its error status and its body
            // can be checked.
            HttpWebResponse refused = site.Get(setting + "HyperVManager&hostname=" + name + "-hv", cookies);
            string refusal = new StreamReader(refused.GetResponseStream()).ReadToEnd();
            // The delete answers with the list again, which must no longer contain the name.
            string deleted = site.Read("Control/Action/ManagerListAction.aspx?action=delete&selected=" + id, cookies);

            Assert.Contains("\"account\":\"administrator\"", added);
            Assert.Contains("\"account\":\"root\"", edited);
            Assert.Contains("\"port\":\"443\"", edited);
            Assert.Contains(name, listed);
            Assert.Contains("\"rowId\":\"" + id + "\"", listed);
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.Contains(Resources.Messages.Msg_Error_AddManagerWithNoneLicense, refusal);
            Assert.DoesNotContain(name, deleted);
        }

        /// <summary>An environment setting and the BMC alive monitoring saved in Options read back; a test mail to no valid address is refused as a mail server refuses it.</summary>
        [Fact]
        public void Options_SavesTheSettingsReadBack_AndATestMailToABadAddressIsRefused()
        {
            CookieContainer cookies = site.LogIn();
            string key = "webconsole-test-" + Guid.NewGuid().ToString("N");
            // Every property name of BmcAliveMonitoringConfiguration is watched as a
            // GeneralParameter key, together with the new random key.
            string[] keys = typeof(BmcAliveMonitoringConfiguration).GetProperties().Select(p => p.Name).Concat(new[] { key }).ToArray();
            Dictionary<string, string> before = new Dictionary<string, string>();
            // Values that exist before the test are recorded so that the undo step can put them
            // back.
            VirtualSiteTests.Change(t => t.GetDao<Dao.GeneralParameter>().Enumerate().Where(p => keys.Contains(p.ParameterKey)).ToList().ForEach(p => before[p.ParameterKey] = p.Value));
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                foreach (GeneralParameter parameter in t.GetDao<Dao.GeneralParameter>().Enumerate().Where(p => keys.Contains(p.ParameterKey)).ToList())
                {
                    // A key that did not exist before, such as the random key, is deleted rather
                    // than restored.
                    if (!before.ContainsKey(parameter.ParameterKey))
                    {
                        t.GetDao<Dao.GeneralParameter>().Delete(parameter);
                        continue;
                    }
                    parameter.Value = before[parameter.ParameterKey];
                    t.GetDao<Dao.GeneralParameter>().Update(parameter);
                }
            }));
            string page = "Control/Action/EnvironmentSettingAction.aspx?action=";

            site.Read(page + "save&key=" + key + "&value=made", cookies);
            // BmcMonitoringPolicy is sent empty, and the read-back checks only the interval, the
            // retry count and the default flag.
            site.Read(page + "savebmc&BmcEnableAliveMonitor=true&BmcMonitoringInterval=45&BmcMonitoringSkipInterval=15&BmcMonitoringRetry=2"
                + "&BmcMonitoringRetryInterval=50&BmcMonitoringThreads=3&BmcCommandTimeout=5&BmcMonitoringPolicy=", cookies);
            string shown = site.Read(page + "show", cookies);
            // A MailTo with nothing after the @ must be refused with status 500, while the
            // well-formed address must be echoed in the answer.
            HttpWebResponse refused = site.Get(page + "testmail&SMTPServer=mail.example.test&SMTP_port=25&MailFrom=admin@example.test&MailTo=ops@", cookies);
            string accepted = site.Read(page + "testmail&SMTPServer=mail.example.test&SMTP_port=25&MailFrom=admin@example.test&MailTo=ops@example.test", cookies);

            Assert.Contains("\"text\":\"" + key + "\"", shown);
            Assert.Contains("\"BmcMonitoringInterval\":45", shown);
            Assert.Contains("\"BmcMonitoringRetry\":2", shown);
            // BmcDefaultEnableMonitor is not sent in the save, yet the settings shown must report
            // it as false.
            Assert.Contains("\"BmcDefaultEnableMonitor\":false", shown);
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.Contains("ops@example.test", accepted);
        }
    }
}
