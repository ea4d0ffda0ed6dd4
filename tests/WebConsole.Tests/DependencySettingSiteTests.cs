/*
 * Checks the Operating root's dependency entry and a dependency setting's action page over HTTP.
 * The second test uses UniversalConnectorServer to build a group with two hosts and a setting. It
 * then shows, saves, adds and deletes through DependencyAction, and reads the stored setting and
 * dependencies back from the server to confirm what the pages wrote. The setting and the group are
 * removed in finally even when a step fails.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The dependency list, opened from the Operating root, and a dependency setting's page.</summary>
    public partial class StandInPagesTests
    {
        /// <summary>
        /// Only forwards to site.LogIn.
        /// </summary>
        private CookieContainer SignIn()
        {
            return site.LogIn();
        }

        /// <summary>The Operating root offers the dependency list where its action answers isshowrelation true (nothing opened the list).</summary>
        [Fact]
        public void OperatingRoot_OffersTheDependencyList_WhereItsActionAnswersIsshowrelation()
        {
            CookieContainer cookies = SignIn();
            string answer = site.Read("Operating/Action/OperationAction.aspx?action=show", cookies);
            // Takes the element carrying data-key="isshowrelation" up to the first closing p tag;
            // without the Singleline option the dot stops at line breaks, so the markup must sit
            // on one line or the match is empty.
            string link = Regex.Match(site.Read("Operating.aspx", cookies), "<[^>]*data-key=\"isshowrelation\"[^>]*>.*?</p>").Value;

            Assert.Contains("\"isshowrelation\":true", answer);
            Assert.Contains("data-flag", link);
            Assert.Contains("openSettingView('Operating/DependencyList.aspx')", link);
        }

        /// <summary>A dependency setting's page offers the hosts (their groups shown, not chosen), saves its name and operations, adds a dependency between two hosts (refusing the same one again) and deletes it.</summary>
        [Fact]
        public void Dependency_SavesTheSetting_AddsAndDeletesAHostsDependency()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            var group = new ServerGroup { Name = "dep-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            // The setting takes the group's name and starts with all operations enabled, so the
            // save below must narrow them.
            var setting = new DependencySetting { Name = group.Name, Enabled = DependencyOperationType.All };
            data.CreateDependencySetting(setting);
            try
            {
                data.CreateHost(group.Identifier, new ServerDefinition { HostName = "web" }, 1, null, null);
                data.CreateHost(group.Identifier, new ServerDefinition { HostName = "db" }, 1, null, null);
                // Ordering by host name puts db first and web second, so hosts[1] is web and
                // hosts[0] is db.
                ServerDefinition[] hosts = data.EnumerateServerDefinitionOfGroup(group.Identifier).OrderBy(h => h.HostName).ToArray();
                CookieContainer cookies = SignIn();
                string page = "Operating/Action/DependencyAction.aspx?id=" + setting.Identifier.ToString("N") + "&action=";
                // The dependency runs from web as the source to db as the destination, and this
                // same URL is sent twice.
                string add = page + "adddependency&sourcehost=" + hosts[1].Identifier.ToString("N") + "&destinationhost=" + hosts[0].Identifier.ToString("N");

                string shown = site.Read(page + "show", cookies);
                // enabled lists startup and shutdown, auto lists reboot and weak is empty; these
                // are read back below as Startup|Shutdown, Reboot and None.
                string saved = site.Read(page + "save&dependname=" + group.Name + "-renamed&enabled=startup,shutdown&auto=reboot&weak=", cookies);
                string added = site.Read(add, cookies);
                HttpWebResponse again = site.Get(add, cookies);
                // The id to delete is read from the server, where exactly one dependency must
                // exist after the refused repeat.
                string deleted = site.Read(page + "deletedependency&deleteids=" + data.EnumerateServerDependency(setting.Identifier).Single().Identifier.ToString("N"), cookies);

                Assert.Contains("\"enabled\":{", shown);
                Assert.Contains("\"startup\":true", shown);
                // In the tree shown, the db host's entry must be selectable and the group's must
                // not; [^}]* keeps each match inside one object.
                Assert.Matches("\"id\":\"" + hosts[0].Identifier.ToString("N") + "\"[^}]*\"enable\":true", shown);
                Assert.Matches("\"id\":\"" + group.Identifier.ToString("N") + "\"[^}]*\"enable\":false", shown);
                Assert.Contains("\"dependname\":\"" + group.Name + "-renamed\"", saved);
                DependencySetting read = data.GetDependencySetting(setting.Identifier);
                Assert.Equal(DependencyOperationType.Startup | DependencyOperationType.Shutdown, read.Enabled);
                Assert.Equal(DependencyOperationType.Reboot, read.AutoDependency);
                Assert.Equal(DependencyOperationType.None, read.WeakDependency);
                // Matches a cell whose text ends in /<group name>/web, the source host's path.
                string cell = "\"text\":\"[^\"]*/" + group.Name + "/web\"";
                Assert.Matches(cell, added);
                Assert.Equal(HttpStatusCode.InternalServerError, again.StatusCode);
                Assert.DoesNotMatch(cell, deleted);
                Assert.Empty(data.EnumerateServerDependency(setting.Identifier));
            }
            finally
            {
                data.DeleteDependencySetting(new[] { setting.Identifier });
                AreaSiteTests.DeleteHosted(group);
            }
        }
    }
}
