using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Xunit;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>
    /// Pages that nothing opened before (issue 53): one's own password (the top bar), an array's discovered volumes
    /// to register, the disk array page's operations, a machine's accounts; on the served site, through their actions.
    /// </summary>
    public class OpenedPagesSiteTests : IClassFixture<ServedSiteFixture>, IDisposable
    {
        private readonly ServedSiteFixture site;
        private readonly ManagementServer.UniversalConnectorServer data = new ManagementServer.UniversalConnectorServer();
        private readonly string name = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>The deletes of what the test made.</summary>
        private readonly List<Action> made = new List<Action>();

        public OpenedPagesSiteTests(ServedSiteFixture site)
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

        private string LogIn(string user, string password, CookieContainer cookies)
        {
            return Read("Login.aspx?action=login&userName=" + user + "&password=" + password, cookies);
        }

        [Fact]
        public void ChangePassword_FromTheTopBar_TakesTheNewPasswordAtTheNextSignIn_AndRefusesAWrongCurrentOne()
        {
            string user = "pw-" + name;
            data.CreateUserAccount(new UserAccount { Name = user, Password = "old-1" }, new Guid("00000000000000000000000000000005"));
            made.Add(() => data.DeleteUserAccount(data.QueryUserAccountByName(user).Identifier));
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", LogIn(user, "old-1", cookies));
            Assert.Contains("Control/User/ChangePassword.aspx", Read("Common/MainPage/Top.aspx", cookies));
            string page = "Control/User/Action/ChangePasswordAction.aspx?action=setting&newpassword=new-2&oldpassword=";

            Assert.StartsWith("[{\"Message\"", Read(page + "wrong", cookies));
            Assert.NotEqual("{\"access\":true}", LogIn(user, "new-2", new CookieContainer()));
            Assert.Equal(" ", Read(page + "old-1", cookies));

            Assert.Equal("{\"access\":true}", LogIn(user, "new-2", new CookieContainer()));
            Assert.NotEqual("{\"access\":true}", LogIn(user, "old-1", new CookieContainer()));
        }
    }
}
