using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>What the form view tests of each view family share: the served site, the stand-in's data, a read of a page, a login, and the check that a view holds the values its action reads.</summary>
    public abstract class FormViewsTests : IClassFixture<ServedSiteFixture>
    {
        protected readonly ServedSiteFixture site;
        protected readonly ManagementServer.UniversalConnectorServer data = new ManagementServer.UniversalConnectorServer();

        protected FormViewsTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>The page's text; the page answers 200.</summary>
        protected string Read(string path, CookieContainer cookies)
        {
            HttpWebResponse response = site.Get(path, cookies);
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string text = reader.ReadToEnd();
                Assert.True(response.StatusCode == HttpStatusCode.OK, path + ": " + text);
                return text;
            }
        }

        protected CookieContainer LogIn()
        {
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));
            return cookies;
        }

        /// <summary>The served view names each value as a field, menu, checked rows' name, action value (of a button or a menu's change) or key of its action's answer.</summary>
        protected string Holds(string view, CookieContainer cookies, params string[] values)
        {
            string markup = Read(view, cookies);
            Named(view, markup, values);
            return markup;
        }

        /// <summary>The view's action as the view opens it for the node of the id (its data-params, {id} standing for the id).</summary>
        protected string Opening(string view, string id, CookieContainer cookies)
        {
            Match opening = Regex.Match(Read(view, cookies), "data-action=\"([^\"]+)\" data-params=\"([^\"]+)\"");
            return opening.Groups[1].Value + "?id=" + id + "&" + WebUtility.HtmlDecode(opening.Groups[2].Value).Replace("{id}", id);
        }

        /// <summary>As <see cref="Holds"/>, inside the view's forms.</summary>
        protected void HoldsInForms(string view, CookieContainer cookies, params string[] values)
        {
            Named(view, string.Join(" ", Regex.Matches(Read(view, cookies), "<form[\\s\\S]*?</form>").Cast<Match>().Select(m => m.Value)), values);
        }

        private static void Named(string view, string markup, string[] values)
        {
            foreach (string value in values)
            {
                Assert.True(Regex.IsMatch(markup, "(name|data-name|data-ids|data-act|data-key)=\"" + value + "\"|action=" + value + "\\b|'" + value + "'|" + value + ": "), view + " does not hold " + value);
            }
        }
    }
}
