using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>Jobs whose pages another page now opens (a software's settings, a policy action's detail, a firewall's edit, the machine list's operations ...), through their actions on the served site.</summary>
    public class SettingPagesSiteTests : IClassFixture<ServedSiteFixture>, IDisposable
    {
        private readonly ServedSiteFixture site;
        /// <summary>The deletes of what the test made.</summary>
        private readonly List<Action> made = new List<Action>();

        public SettingPagesSiteTests(ServedSiteFixture site)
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
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies).Trim());
            return cookies;
        }

        /// <summary>A software's Settings save its name, description and deploy folder, which its page reads back (the folder was lost: the stand-in kept no software's own file permission).</summary>
        [Fact]
        public void ScenarioSetting_SavesTheSoftwaresNameAndDeployFolder()
        {
            Scenario software = new Scenario { Identifier = Guid.NewGuid(), Name = "file-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.DeployFile };
            VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Create(software));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Delete(software.Identifier)));
            CookieContainer cookies = LogIn();
            string page = "Resource/Software/Action/ScenarioSettingAction.aspx?id=" + software.Identifier.ToString("N") + "&action=";

            string saved = Read(page + "edit&name=" + software.Name + "-ed&description=edited&deployfolder=/opt/files&username=deployer&filepermission=7&directorypermission=5", cookies);
            string detail = Read("Resource/Action/ScenarioDetailAction.aspx?action=show&id=" + software.Identifier.ToString("N"), cookies);

            Assert.Contains("\"name\":\"" + software.Name + "-ed\"", saved);
            Assert.Contains("\"deployfolder\":\"/opt/files\"", saved);
            Assert.Contains("\"username\":\"deployer\"", saved);
            Assert.Contains("/opt/files", detail);
            Assert.Contains("edited", detail);
        }
    }
}
