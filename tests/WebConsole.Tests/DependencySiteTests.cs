/*
 * Adds a dependency setting through the list action and checks that it is listed. It then deletes
 * the setting by the id read from UniversalConnectorServer and checks that the answered list no
 * longer contains it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>The dependency settings page of the site in front of the management server's stand-in.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void DependencyList_AddsASettingListsItAndDeletesIt()
        {
            CookieContainer cookies = site.LogIn();
            string name = "order-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            Assert.Contains(name, site.Read("Operating/Action/DependencyListAction.aspx?action=add&dependname=" + name, cookies));
            Assert.Contains(name, site.Read("Operating/Action/DependencyListAction.aspx?action=show", cookies));

            // The id comes from the server because the test knows only the name; Single fails if
            // that name is duplicated.
            Guid id = new ManagementServer.UniversalConnectorServer().EnumerateDependencySetting().Single(s => s.Name == name).Identifier;
            Assert.DoesNotContain(name, site.Read("Operating/Action/DependencyListAction.aspx?action=delete&deleteids=" + id.ToString("N"), cookies));
        }
    }
}
