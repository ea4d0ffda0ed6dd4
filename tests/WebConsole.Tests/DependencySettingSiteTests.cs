using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The dependency list, opened from the Operating root, .</summary>
    public partial class StandInPagesTests
    {
        private CookieContainer SignIn()
        {
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));
            return cookies;
        }

        /// <summary>The Operating root offers the dependency list where its action answers isshowrelation true (nothing opened the list).</summary>
        [Fact]
        public void OperatingRoot_OffersTheDependencyList_WhereItsActionAnswersIsshowrelation()
        {
            CookieContainer cookies = SignIn();
            string answer = Read("Operating/Action/OperationAction.aspx?action=show", cookies);
            string link = Regex.Match(Read("Operating.aspx", cookies), "<[^>]*data-key=\"isshowrelation\"[^>]*>.*?</p>").Value;

            Assert.Contains("\"isshowrelation\":true", answer);
            Assert.Contains("data-flag", link);
            Assert.Contains("openSettingView('Operating/DependencyList.aspx')", link);
        }
    }
}
