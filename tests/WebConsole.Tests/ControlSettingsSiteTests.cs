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
    /// <summary>The Control view's Link manager (its list and a manager's setting), through the site.</summary>
    public class ControlSettingsSiteTests : IClassFixture<ServedSiteFixture>, IDisposable
    {
        private readonly ServedSiteFixture site;
        private readonly List<Action> made = new List<Action>();

        public ControlSettingsSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        public void Dispose()
        {
            made.Reverse();
            made.ForEach(delete => delete());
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
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));
            return cookies;
        }

        /// <summary>A vCenter added in the manager's setting is listed, edited and deleted from the list; a Hyper-V manager, whose provider needs a licence, is refused.</summary>
        [Fact]
        public void LinkManager_AddsEditsAndDeletesAManager_RefusingATypeNoLicenceAllows()
        {
            CookieContainer cookies = LogIn();
            string name = "vc-link-" + Guid.NewGuid().ToString("N");
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                foreach (Manager manager in t.GetDao<Dao.Manager>().Enumerate().Where(m => m.HostName != null && m.HostName.StartsWith(name, StringComparison.Ordinal)).ToList())
                {
                    t.GetDao<Dao.Manager>().Delete(manager);
                }
            }));
            string setting = "Control/Action/ManagerSettingAction.aspx?action=save&type=";

            string added = Read(setting + "VirtualCenter&hostname=" + name + "&url=https://" + name + "/sdk&account=administrator&password=secret", cookies);
            string id = added.Split(new[] { "\"managerid\":\"" }, StringSplitOptions.None)[1].Substring(0, 32);
            string edited = Read(setting + "&managerid=" + id + "&hostname=" + name + "&account=root&port=443", cookies);
            string listed = Read("Control/Action/ManagerListAction.aspx?action=show", cookies);
            HttpWebResponse refused = site.Get(setting + "HyperVManager&hostname=" + name + "-hv", cookies);
            string refusal = new StreamReader(refused.GetResponseStream()).ReadToEnd();
            string deleted = Read("Control/Action/ManagerListAction.aspx?action=delete&selected=" + id, cookies);

            Assert.Contains("\"account\":\"administrator\"", added);
            Assert.Contains("\"account\":\"root\"", edited);
            Assert.Contains("\"port\":\"443\"", edited);
            Assert.Contains(name, listed);
            Assert.Contains("\"rowId\":\"" + id + "\"", listed);
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.Contains(Resources.Messages.Msg_Error_AddManagerWithNoneLicense, refusal);
            Assert.DoesNotContain(name, deleted);
        }
    }
}
