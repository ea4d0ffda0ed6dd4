/*
 * Checks that the operating views and the group and category tabs hold the field names their
 * actions read, then drives three actions on groups the tests create. For add to pool, the test
 * reads which item field the model menu sends, lists the machines for that model and submits a
 * machine into its pool. For the host profile tab, it checks that every OS type the menu offers is
 * accepted. It also checks that the profile saved for a group comes back when the tab opens. Each
 * test opens its action URL the way the view does and removes the rows it made.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The operating views' forms on the served site: the fields their actions read, and what they send.</summary>
    public class FormViewsOperatingTests : FormViewsTests
    {
        public FormViewsOperatingTests(ServedSiteFixture site) : base(site)
        {
        }

        [Fact]
        public void OperatingViews_HoldTheFieldsTheirActionsRead()
        {
            CookieContainer cookies = LogIn();
            HoldsInForms("Operating.aspx", cookies, "pagesizescombobox", "groupid", "deletegroup");
            HoldsInForms("Operating/AddPoolMachine.aspx", cookies, "modelid", "pagesize", "machineids", "submit");
            HoldsInForms("Operating/AllocateResource.aspx", cookies, "vmname", "vmmodellist", "resourcepoolId", "vmserverlist", "vmfslist", "installosmanually", "osNameValule", "vmimport", "importfile",
                "submit", "changemodel", "changeresourcepool", "changevms");
            HoldsInForms("Operating/ConstructChange.aspx", cookies, "machineid", "storage", "network", "pflow", "virtualnetwork", "loadbalancer", "shutdown", "constructsubmit");
            HoldsInForms("Operating/DistributeSoftware.aspx", cookies, "type", "softwarefilter", "saveselectedoption", "getcommandoption", "softwareId", "isreflectresult", "editcommandoption", "submit");
            HoldsInForms("Operating/GroupSetting.aspx", cookies, "ostype", "hostprofilelistcombox", "gethostprofile", "changeprofile", "savehostprofile");
        }

        /// <summary>
        /// Add to pool on a group with VM models: the model menu sends its item's id, its change lists the machines and the checked
        /// one goes into the chosen model's pool (the menu sent the item's action, the id followed by the name, answered 500).
        /// </summary>
        [Fact]
        public void AddPoolMachine_SendsTheChosenModelsId_AndPutsTheMachineInItsPool()
        {
            // The slice is shared by the group, model and machine names, so each run's rows are
            // unique.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            var group = new ServerGroup { Name = "pool-" + name, Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            var web = new ServerGroup { Name = "web-" + name, Type = ServerGroupType.VM, ParentGroupId = group.Identifier };
            data.CreateGroup(web);
            // A second VM model, so the menu offers more than the one chosen.
            data.CreateGroup(new ServerGroup { Name = "db-" + name, Type = ServerGroupType.VM, ParentGroupId = group.Identifier });
            // The machine is made managed and powered on, with its identifier set in advance so
            // the submit and the cleanup can name it.
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "pool-" + name, ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
            // Suppressing the ambient transaction lets this CMDB transaction commit on its own, so
            // the machine exists before the served site lists it.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            try
            {
                CookieContainer cookies = LogIn();
                // Only the opening tag of the model menu's span is kept; its data-value and
                // data-change attributes drive the next steps.
                string menu = Regex.Match(Read("Operating/AddPoolMachine.aspx", cookies), "<span data-key=\"modelcombobox\"[^>]*>").Value;
                // Opening gives the URL the view uses to open for the given group.
                string opening = Opening("Operating/AddPoolMachine.aspx", group.Identifier.ToString("N"), cookies);
                // Keeps everything up to and including the first '&'. For
                // "X.aspx?id=abc&action=show" that gives "X.aspx?id=abc&", so an action and
                // parameters can be appended.
                string action = opening.Substring(0, opening.IndexOf('&') + 1);
                // Group 1 is the web model item's id and group 2 its action, taken from the same
                // menu entry.
                Match item = Regex.Match(Read(opening, cookies), "\"id\":\"(\\w+)\",\"name\":\"" + web.Name + "\",[^}]*?\"action\":\"([^\"]*)\"");
                // When the menu declares data-value="id" the item's id is sent; otherwise its
                // action is sent.
                string sent = item.Groups[menu.Contains("data-value=\"id\"") ? 1 : 2].Value;
                // The menu's data-change template is HTML-decoded and its {modelid} placeholder
                // filled with the value the menu would send.
                string listed = Read(action + WebUtility.HtmlDecode(Regex.Match(menu, "data-change=\"([^\"]*)\"").Groups[1].Value).Replace("{modelid}", sent), cookies);
                Read(action + "action=submit&modelid=" + sent + "&machineids=" + machine.Identifier.ToString("N"), cookies);

                Assert.Contains(machine.Name, listed);
                // Guid.Empty is passed with the web model's id; the pool must then hold exactly
                // the submitted machine.
                Assert.Equal(new[] { machine.Identifier }, data.EnumeratePoolMachineDetailByServerGroupId(web.Identifier, Guid.Empty).Select(m => m.Machine.Identifier));
            }
            finally
            {
                // The model's jobs are removed first, then the machine, then the parent group.
                AreaSiteTests.DeleteJobs(web.Identifier, null);
                data.DeleteMachine(new[] { machine.Identifier });
                data.DeleteGroup(group.Identifier);
            }
        }

        [Fact]
        public void GroupAndCategoryTabs_HoldTheFieldsTheirActionsRead()
        {
            CookieContainer cookies = LogIn();
            HoldsInForms("Operating/GroupTab/GeneralInfo.aspx", cookies, "machinepagesize", "poolpagesize", "rowsid", "deletehostsubmit", "addhosttogroup", "hostname", "selectchechbox", "hostCount", "tag",
                "networkcheckbox", "IPModeSetting", "hoststartIP", "hostsubnetmask", "hostdefaultgateway", "manageIPcheckbox", "deletePoolMachine");
            HoldsInForms("Operating/CategoryTab/CategoryGeneralInfo.aspx", cookies, "pagesizescombobox", "deleteselected");
            // The machine history detail view must carry a revision field.
            Assert.Contains("data-name=\"revision\"", Read("Operating/GroupTab/MachineHistoryDetail.aspx", cookies));
        }

        /// <summary>
        /// The host profile tab opens with an OS type and answers its menus; each OS type its menu offers is one the action
        /// reads (it answered 500 without one, and a name such as Windows that is no OS type's).
        /// </summary>
        [Fact]
        public void HostProfileTab_SendsTheOSTypeFromTheMenuItsActionOffers()
        {
            var group = new ServerGroup { Name = "hpt-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            CookieContainer cookies = LogIn();
            try
            {
                // The first data-action and data-params pair in the group setting view names the
                // tab's action and its opening parameters.
                Match view = Regex.Match(Read("Operating/GroupSetting.aspx", cookies), "data-action=\"([^\"]+)\" data-params=\"([^\"]+)\"");
                // The group's id is added, and the trailing '&' lets any parameters follow.
                string action = view.Groups[1].Value + "?id=" + group.Identifier.ToString("N") + "&";
                string opened = Read(action + WebUtility.HtmlDecode(view.Groups[2].Value), cookies);
                // The lazy match stops at the first "]}", keeping only the OS type menu's object.
                string menu = Regex.Match(opened, "\"ostypelistcombox\":\\{.*?\\]\\}").Value;
                // Collects the action of each item in that menu; each action is the OS type the
                // tab would send.
                string[] offered = Regex.Matches(menu, "\"action\":\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

                Assert.Contains("Linux", offered);
                foreach (string osType in offered)
                {
                    // Each offered OS type must be accepted and come back as the answer's ostype.
                    Assert.Contains("\"ostype\":\"" + osType + "\"", Read(action + "action=gethostprofile&ostype=" + osType, cookies));
                }
            }
            finally
            {
                data.DeleteGroup(group.Identifier);
            }
        }

        /// <summary>
        /// Opening the host profile tab reads the group's saved profile (it posted a save); an OS type chosen offers its named
        /// profiles for the form's save (the menu kept those of the saved OS type).
        /// </summary>
        [Fact]
        public void HostProfileTab_OpensWithTheSavedProfile_AndOffersTheProfilesOfTheOSTypeChosen()
        {
            string name = "hpo-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A named Linux profile is created with an empty dictionary.
            CustomProfile named = data.CreateHostProfile(new CustomProfile { ProfileName = name, OsCustomSetting = new OsCustomSetting { OperatingSystemType = OperatingSystemType.Linux } },
                new System.Collections.Generic.Dictionary<string, bool>());
            var group = new ServerGroup { Name = "hpo-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            try
            {
                CookieContainer cookies = LogIn();
                string opening = Opening("Operating/GroupSetting.aspx", group.Identifier.ToString("N"), cookies);
                // Keeps the opening URL up to its first '&', so other actions can be sent for the
                // same group.
                string action = opening.Substring(0, opening.IndexOf('&') + 1);
                string offered = Read(action + "action=gethostprofile&ostype=Linux", cookies);
                // Saves the named profile for the group under Linux; the tab is then opened again
                // with the original URL.
                Read(action + "action=savehostprofile&ostype=Linux&hostprofilelistcombox=" + named.Identifier.ToString("N"), cookies);
                string opened = Read(opening, cookies);

                Assert.Contains("\"hostprofilelistcombox\":{", offered);
                Assert.Contains(named.Identifier.ToString("N"), offered);
                // The opening URL itself must carry no save, so the profile found on reopening
                // comes from the saved data.
                Assert.DoesNotContain("save", opening);
                Assert.Contains("\"profilename\":\"" + name + "\"", opened);
                // The group's host profile read from the data layer must carry the named profile's
                // name.
                Assert.Equal(name, data.GetHostProfile(ElementType.ServerGroup, group.Identifier).OsCustomSetting.ProfileName);
            }
            finally
            {
                // The group is deleted first, then the named profile.
                data.DeleteGroup(group.Identifier);
                data.DeleteHostProfile(new[] { named.Identifier });
            }
        }
    }
}
