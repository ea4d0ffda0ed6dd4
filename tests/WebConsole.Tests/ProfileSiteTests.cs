using System;
using System.Collections.Generic;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The profile pages of the site (a group's host profile, the machine profiles) in front of the management server's stand-in.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void HostProfileSetting_GivesTheGroupANamedProfile_ReadBackWithItsSettings()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "hp-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CustomProfile named = data.CreateHostProfile(new CustomProfile
            {
                ProfileName = name,
                OsCustomSetting = new OsCustomSetting { OperatingSystemType = OperatingSystemType.Linux, HostName = "web-host", DefaultAccount = "root" },
            }, new Dictionary<string, bool>());
            var group = new ServerGroup { Name = "hpg-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));
            string page = "Operating/Action/GroupPropertyTabForm/HostProfileSettingAction.aspx?id=" + group.Identifier.ToString("N") + "&ostype=Linux";
            try
            {
                Assert.DoesNotContain("web-host", Read(page + "&action=gethostprofile", cookies));

                string saved = Read(page + "&action=savehostprofile&hostprofilelistcombox=" + named.Identifier.ToString("N"), cookies);
                Assert.Contains("\"ostypeinhostprofile\":\"OS Type Linux\"", saved);
                Assert.Contains("\"isHideLicense\":true", saved);

                string shown = Read(page + "&action=gethostprofile", cookies);
                Assert.Contains("\"profilename\":\"" + name + "\"", shown);
                Assert.Contains("web-host", shown);
                Assert.Equal(name, data.GetHostProfile(ElementType.ServerGroup, group.Identifier).OsCustomSetting.ProfileName);
            }
            finally
            {
                data.DeleteGroup(group.Identifier);
                data.DeleteHostProfile(new[] { named.Identifier });
            }
        }
    }
}
