using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>The error list a failed action answers on the served site, which the page's error area shows.</summary>
    public class ErrorListSiteTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public ErrorListSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void AFaultOfTheManagementServer_IsListedOnce()
        {
            // A wrong current password: the management server refuses the change with its fault.
            string answer = site.Read("Control/User/Action/ChangePasswordAction.aspx?action=setting&newpassword=new-1&oldpassword=wrong-1", site.LogIn());

            object[] errors = (object[])new JavaScriptSerializer().DeserializeObject(answer);
            string[] shown = errors.Select(e => (string)((IDictionary<string, object>)e)["Message"]).Where(m => m != "").ToArray();
            Assert.True(shown.Length == 1, answer);
        }
    }
}
