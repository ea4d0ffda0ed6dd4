/*
 * Drives the console's pages over HTTP as a browser would. The tests share one served site, and
 * the test keeps one cookie container, so the login it makes carries into every later request.
 * Read fetches a path and fails the test unless the answer is 200. NamesExistingPages checks every
 * .aspx path found in a text against the site's own page list. The test logs in, then follows the
 * main page's parts, the tree's category page and its first tab, and the images that an action's
 * answer names.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>The console's views as a browser takes them, on the served site with its account.</summary>
    public class ViewsTests : IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public ViewsTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Fails with the path and the numeric status in the message on any answer but 200, so
        /// later asserts only ever see the body of a page that was served.
        /// </summary>
        private string Read(string path, CookieContainer cookies)
        {
            HttpWebResponse response = site.Get(path, cookies);
            Assert.True(response.StatusCode == HttpStatusCode.OK, path + ": " + (int)response.StatusCode);
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Each page (.aspx) that the text names is one of the site's.</summary>
        private void NamesExistingPages(string text, string where)
        {
            List<string> pages = new List<string>(site.Pages());
            // Matches paths only, made of letters, digits and slashes before .aspx. A query string
            // after the name is not part of the match, so BodyAction.aspx?action=RefreshTree is
            // checked as its path alone.
            foreach (Match page in Regex.Matches(text, "[A-Za-z0-9/]+\\.aspx"))
            {
                Assert.True(pages.Contains(page.Value), where + " names " + page.Value + ", which the site does not hold");
            }
        }

        [Fact]
        public void LoginForm_AndTheMainPagesParts_NameTheActionsScriptsAndImagesTheSiteServes()
        {
            CookieContainer cookies = new CookieContainer();
            string login = Read("Login.aspx", cookies);
            Assert.Contains("name=\"userName\"", login);
            Assert.Contains("name=\"password\"", login);
            string script = Read("console.js", cookies);
            Assert.Contains("src=\"console.js\"", login);
            // The main page's own actions and pages that the script calls.
            NamesExistingPages(string.Join(" ", Regex.Matches(script, "\"(Common/[^\"]+|Login\\.aspx)\"").Cast<Match>().Select(m => m.Value)), "console.js");
            // The login answer is read through the same cookies as everything after it, and the
            // main page's parts are read only after it.
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));

            string body = Read("Common/MainPage/Body.aspx", cookies);
            Assert.Contains("src=\"console.js\"", body);
            Assert.Contains("href=\"console.css\"", body);
            Read("console.css", cookies);
            Assert.Contains("changePerspective('Virtual')", Read("Common/MainPage/Top.aspx", cookies));
            Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);
            // The category's page as the tree opens it names its tabs' pages; the tab it opens with names its action.
            string category = Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestUrl=true&id=" + site.CategoryId.ToString("N"), cookies);
            NamesExistingPages(category, "the category's page");
            // The first data-view attribute in the category page names the tab it opens with. That
            // path is read twice: once for the data-action check and once for the pages it names.
            string tab = Regex.Match(category, "data-view=\"([^\"]+)\"").Groups[1].Value;
            Assert.Contains("data-action=", Read(tab, cookies));
            NamesExistingPages(Read(tab, cookies), tab);
            // The images an action's answer names are served.
            string answer = Read("Virtual/Action/VirtualSummaryAction.aspx?action=show", cookies);
            // A set, so an image named more than once is requested only once.
            HashSet<string> images = new HashSet<string>();
            foreach (Match image in Regex.Matches(answer, "Images/[A-Za-z0-9_]+\\.png"))
            {
                images.Add(image.Value);
            }
            Assert.NotEmpty(images);
            foreach (string image in images)
            {
                using (HttpWebResponse response = site.Get(image, cookies))
                {
                    Assert.Equal("image/png", response.ContentType);
                }
            }
        }
    }
}
