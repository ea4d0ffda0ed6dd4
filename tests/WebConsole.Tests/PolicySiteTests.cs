using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The policy list page of the site in front of the management server's stand-in.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void PolicyList_CopiesAPolicyUnderANameOfItsOwn_AndDeletesTheCopy()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "policy-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            data.CreatePolicy(new Policy { Name = name, Description = "restart on failure" }, null);
            Guid id = data.EnumeratePolicy().Single(p => p.Name == name).Identifier;
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));

            Assert.Contains(name + "(1)", Read("Control/Action/PolicyListAction.aspx?action=copy&policyId=" + id.ToString("N"), cookies));
            Policy copy = data.EnumeratePolicy().Single(p => p.Name == name + "(1)");
            Assert.Equal("restart on failure", copy.Description);

            string left = Read("Control/Action/PolicyListAction.aspx?action=delete&policyId=" + copy.Identifier.ToString("N"), cookies);
            Assert.DoesNotContain(name + "(1)", left);
            Assert.Contains(name, left);
        }
    }
}
