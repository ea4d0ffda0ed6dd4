using System;
using System.Net;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>Monitor › SSC Manager on the served site: the management server that collecting records, its edit and its delete.</summary>
    public class ManagementServerSiteTests : IClassFixture<ServedSiteFixture>, IDisposable
    {
        private const string List = "Monitor/Action/ManagementServerGroupAction.aspx?action=";
        private readonly ServedSiteFixture site;

        public ManagementServerSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Deletes the management server's record and the collect jobs (their target the server's name), where a test left them.</summary>
        public void Dispose()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            if (Array.Exists(data.EnumerateManagementServer(), s => s.DisplayName == Environment.MachineName))
            {
                data.DeleteManagementServer(new[] { Environment.MachineName });
            }
            AreaSiteTests.DeleteJobs(Guid.Empty, Environment.MachineName);
        }

        /// <summary>Collect records the management server (its name, the address the console reaches it at) in the list (which listed none), until Delete.</summary>
        [Fact]
        public void Collect_ListsTheManagementServer_UntilDeleted()
        {
            CookieContainer cookies = site.LogIn();

            string collected = site.Read(List + "collectmanagementserver", cookies);
            string deleted = site.Read(List + "deletemanagementserver&selected=" + Environment.MachineName, cookies);

            Assert.Contains("\"alt\":\"" + Environment.MachineName + "\"", collected);
            Assert.Contains("window.open('http://127.0.0.1:", collected);
            Assert.Contains("/UniversalConnectorServer')", collected);
            Assert.DoesNotContain("window.open(", deleted);
        }

        /// <summary>A management server's edit (it answered 500: no action) shows its address, saves another, which the list links, and refuses a malformed one.</summary>
        [Fact]
        public void ServerManagement_SavesTheAddress_ThatTheListLinks_AndRefusesAMalformedOne()
        {
            CookieContainer cookies = site.LogIn();
            site.Read(List + "collectmanagementserver", cookies);
            string page = "Monitor/Action/ServerManagementAction.aspx?DisplayName=" + Environment.MachineName + "&treenodeid=4f5c8a9ed0b14cfd99d741e07cd52261&action=";

            string shown = site.Read(page + "edit", cookies);
            string saved = site.Read(page + "save&url=" + Uri.EscapeDataString("https://ssc-2.example.test:8443/console"), cookies);
            string refused = site.Read(page + "save&url=not+an+address", cookies);

            Assert.Contains("\"displayname\":\"" + Environment.MachineName + "\"", shown);
            Assert.Contains("/UniversalConnectorServer\"", shown);
            Assert.Contains("\"url\":\"https://ssc-2.example.test:8443/console\"", saved);
            Assert.Contains("Invalid URI", refused);
            Assert.Contains("window.open('https://ssc-2.example.test:8443/console')", site.Read(List + "show", cookies));
        }
    }
}
