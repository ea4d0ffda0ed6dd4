/*
 * Tests of the host profile tab and the machine profile pages. Each test makes its profiles,
 * groups or hosts through the connector server or the store and removes them in a finally block,
 * or just before its last checks. A host profile is first created with a name and then assigned by
 * identifier through savehostprofile, either to a group or to a host, with the same tab action and
 * the owner's id. Machine profiles are added through the add action's query string and found again
 * in the store by their unique name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The profile pages of the site (a group's and a host's host profile, the machine profiles added, listed and deleted) in front of the management server's stand-in.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void HostProfileSetting_GivesTheGroupANamedProfile_ReadBackWithItsSettings()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "hp-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // CreateHostProfile returns the stored profile, whose identifier the tab's combo box
            // takes; the dictionary passed is empty.
            CustomProfile named = data.CreateHostProfile(new CustomProfile
            {
                ProfileName = name,
                OsCustomSetting = new OsCustomSetting { OperatingSystemType = OperatingSystemType.Linux, HostName = "web-host", DefaultAccount = "root" },
            }, new Dictionary<string, bool>());
            var group = new ServerGroup { Name = "hpg-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            CookieContainer cookies = site.LogIn();
            // ostype=Linux matches the operating system type of the named profile.
            string page = "Operating/Action/GroupPropertyTabForm/HostProfileSettingAction.aspx?id=" + group.Identifier.ToString("N") + "&ostype=Linux";
            try
            {
                // Before the save the group has no profile, so the named profile's host name is
                // absent.
                Assert.DoesNotContain("web-host", site.Read(page + "&action=gethostprofile", cookies));

                string saved = site.Read(page + "&action=savehostprofile&hostprofilelistcombox=" + named.Identifier.ToString("N"), cookies);
                // The save answer reports the Linux OS type and hides the license field.
                Assert.Contains("\"ostypeinhostprofile\":\"OS Type Linux\"", saved);
                Assert.Contains("\"isHideLicense\":true", saved);

                string shown = site.Read(page + "&action=gethostprofile", cookies);
                Assert.Contains("\"profilename\":\"" + name + "\"", shown);
                Assert.Contains("web-host", shown);
                // The store's profile for the group carries the name of the profile assigned.
                Assert.Equal(name, data.GetHostProfile(ElementType.ServerGroup, group.Identifier).OsCustomSetting.ProfileName);
            }
            finally
            {
                data.DeleteGroup(group.Identifier);
                data.DeleteHostProfile(new[] { named.Identifier });
            }
        }
        [Fact]
        public void HostProfileTabOfAHost_GivesTheHostANamedProfile_ReadBackByIt()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "hph-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CustomProfile named = data.CreateHostProfile(new CustomProfile
            {
                ProfileName = name,
                OsCustomSetting = new OsCustomSetting { OperatingSystemType = OperatingSystemType.Linux, HostName = "web-host" },
            }, new Dictionary<string, bool>());
            // The host is written straight into the store under the fixture's category and belongs
            // to no group made here.
            var host = new ServerDefinition { HostName = "hp-host", OwnerGroupId = site.CategoryId };
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerDefinition>().Create(host));
            CookieContainer cookies = site.LogIn();
            // The tab as the host's page opens it: the host's node for the id.
            string page = "Operating/Action/GroupPropertyTabForm/HostProfileSettingAction.aspx?id=" + host.Identifier.ToString("N") + "&ostype=Linux";
            try
            {
                site.Read(page + "&action=savehostprofile&hostprofilelistcombox=" + named.Identifier.ToString("N"), cookies);

                // The host's tab now reads back the profile assigned to it.
                Assert.Contains("\"profilename\":\"" + name + "\"", site.Read(page + "&action=gethostprofile", cookies));
                // Read back for the host by ElementType.ServerDefinition, the profile bears the
                // name of the named profile.
                Assert.Equal(name, data.GetHostProfile(ElementType.ServerDefinition, host.Identifier).OsCustomSetting.ProfileName);
            }
            finally
            {
                data.DeleteServerDefinition(host.Identifier);
                data.DeleteHostProfile(new[] { named.Identifier });
            }
        }

        [Fact]
        public void MachineProfileDeletedFromTheList_IsNoLongerListed()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "mpd-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CookieContainer cookies = site.LogIn();
            // The profile is added with cpu, memory, disk size and one network, under a unique
            // name.
            site.Read("Resource/Profile/Action/AddMachineProfileAction.aspx?action=addcommit&cpu=1&memory=512&disksize=1024&networks=front&profilename=" + name, cookies);
            string page = "Resource/Profile/Action/MachineProfileListAction.aspx?action=";
            string listed = site.Read(page + "show", cookies);
            // Finds the row of the profile: from the first occurrence of the name it searches
            // backwards for the nearest rowId key and steps past that key, so row indexes the
            // first character of the row's identifier; in …"rowId":"<32 hex>",…name it points at
            // those 32 characters.
            int row = listed.LastIndexOf("\"rowId\":\"", listed.IndexOf(name)) + "\"rowId\":\"".Length;

            // The 32 characters taken are the N-format identifier of the row.
            site.Read(page + "deleteMachineProfile&profileIds=" + listed.Substring(row, 32), cookies);

            // Any profile still of that name is deleted before the assertion, so a failing check
            // leaves none behind; left must be empty.
            Guid[] left = data.EnumerateNamedMachineProfile().Where(p => p.ProfileName == name).Select(p => p.Identifier).ToArray();
            data.DeleteNamedMachineProfile(left);
            Assert.Empty(left);
            Assert.DoesNotContain(name, site.Read(page + "show", cookies));
        }

        /// <summary>A private profile is given the tenant of the group chosen among the tenants' and listed with that group's name (beside a group of no tenant the list answered 500: null reference).</summary>
        [Fact]
        public void PrivateMachineProfile_BelongsToTheTenantOfItsGroup_ListedByTheGroupsName()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "mpt-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // tenant is a Category group with a TenantId; general is a General group without one,
            // made beside it.
            var tenant = new ServerGroup { Name = "tenant-" + name, Type = ServerGroupType.Category, ParentGroupId = site.CategoryId, TenantId = "tid-" + name };
            var general = new ServerGroup { Name = "general-" + name, Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(tenant);
            data.CreateGroup(general);
            CookieContainer cookies = site.LogIn();
            try
            {
                // publicType=Dedicated with the tenant group chosen makes the profile private to
                // that group.
                site.Read("Resource/Profile/Action/AddMachineProfileAction.aspx?action=addcommit&cpu=1&publicType=Dedicated&profilename=" + name + "&selectedgroupCombox=" + tenant.Identifier.ToString("N"), cookies);

                // The stored profile takes the TenantId of the chosen group.
                Assert.Equal("tid-" + name, data.EnumerateNamedMachineProfile().Single(p => p.ProfileName == name).ComputerSystemProfile.TenantId);
                // The list names the profile's group, in quotes.
                Assert.Contains("\"tenant-" + name + "\"", site.Read("Resource/Profile/Action/MachineProfileListAction.aspx?action=show", cookies));
            }
            finally
            {
                data.DeleteNamedMachineProfile(data.EnumerateNamedMachineProfile().Where(p => p.ProfileName == name).Select(p => p.Identifier).ToArray());
                data.DeleteGroup(tenant.Identifier);
                data.DeleteGroup(general.Identifier);
            }
        }

        [Fact]
        public void AddMachineProfile_AddsANamedProfile_ListedWithItsParts_AndEditedByItsPage()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "mp-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Profile/Action/AddMachineProfileAction.aspx?profilename=" + name;
            // The add form offers a profile combo box.
            Assert.Contains("selectedProfileCombox", site.Read(page + "&action=showforadd", cookies));

            // networks is comma-separated, and each name becomes one network profile, in the given
            // order.
            site.Read(page + "&action=addcommit&description=web&cpu=2&memory=4096&disksize=40960&networks=front,back", cookies);
            // Single fails here, before the try, if the add stored nothing or more than one
            // profile of the name.
            MachineProfile added = data.EnumerateNamedMachineProfile().Single(p => p.ProfileName == name);
            try
            {
                Assert.Equal(2, added.CpuProfile.VirtualQuantity);
                // The network profiles keep the order given: front, then back.
                Assert.Equal(new[] { "front", "back" }, added.NetworkProfiles.Select(n => n.ConnectedDevice));
                string listed = site.Read("Resource/Profile/Action/MachineProfileListAction.aspx?action=show", cookies);
                Assert.Contains(name, listed);
                Assert.Contains("4096", listed);
                // A second addcommit with the same name and no settings is answered with status
                // 400.
                Assert.Equal(400, (int)site.Get(page + "&action=addcommit", cookies).StatusCode);

                // editcommit, by profile identifier, sets cpu to 4 and resends memory; showforedit
                // then gives both as JSON strings.
                site.Read(page + "&action=editcommit&cpu=4&memory=4096&profileId=" + added.Identifier.ToString("N"), cookies);
                string edited = site.Read(page + "&action=showforedit&profileId=" + added.Identifier.ToString("N"), cookies);
                Assert.Contains("\"cpu\":\"4\"", edited);
                Assert.Contains("\"memory\":\"4096\"", edited);
            }
            finally
            {
                // The profile is deleted by the identifier read just after the add.
                data.DeleteNamedMachineProfile(new[] { added.Identifier });
            }
        }
    }
}
