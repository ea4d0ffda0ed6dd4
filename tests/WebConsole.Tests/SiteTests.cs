using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web.Script.Serialization;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>
    /// Starts a copy of the site (028_WebConsole/site) on 127.0.0.1 as the README serves it: fastcgi-mono-server4
    /// behind nginx with the part's nginx.conf, on free ports, its management-server address moved to the given one.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        private readonly Process fastCgi;
        private readonly Process nginx;
        private readonly string root;
        private readonly string site;
        public readonly string BaseUrl;

        // Port 1: no server listens there (a free port found now may be taken by another test's server later).
        public SiteFixture() : this("127.0.0.1:1")
        {
        }

        /// <summary>The site with its management-server address moved to the given host:port.</summary>
        protected SiteFixture(string managementServer)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "028_WebConsole", "site")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            root = Path.Combine(Path.GetTempPath(), "webconsole-" + Guid.NewGuid().ToString("N"));
            site = Path.Combine(root, "site");
            Copy(Path.Combine(dir, "028_WebConsole", "site"), site);
            Directory.CreateDirectory(Path.Combine(root, "run"));
            string config = Path.Combine(site, "web.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:8732", managementServer));
            int port = FreePort();
            int fastCgiPort = FreePort();
            File.WriteAllText(Path.Combine(root, "nginx.conf"), File.ReadAllText(Path.Combine(dir, "028_WebConsole", "nginx.conf"))
                .Replace("127.0.0.1:8080", "127.0.0.1:" + port).Replace("127.0.0.1:9000", "127.0.0.1:" + fastCgiPort));
            fastCgi = Start("fastcgi-mono-server4", "/applications=/:\"" + site + "\" /socket=tcp:127.0.0.1:" + fastCgiPort);
            nginx = Start("nginx", "-p \"" + root + "\" -c nginx.conf -e run/error.log");
            // Both servers: nginx answers 502 until fastcgi-mono-server4 takes connections (slow to start under load).
            for (int i = 0; i < 300 && !(Listens(port) && Listens(fastCgiPort)); i++)
            {
                Thread.Sleep(100);
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
        }

        private static Process Start(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            // No file watchers: Mono's take an inotify instance each (40 to 65 a site), and the sites of classes run side by
            // side used up the user's 128, so a page failed with "object_op".
            start.EnvironmentVariables["MONO_MANAGED_WATCHER"] = "disabled";
            return Process.Start(start);
        }

        private static bool Listens(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>The ports handed out in this run: one freed by its probe may be handed out again (within a few dozen probes) before its server binds it.</summary>
        private static readonly HashSet<int> Given = new HashSet<int>();

        /// <summary>
        /// A free port not handed out before in this run: fixtures of classes run side by side drew the same port (a site's nginx
        /// then handed the login to a port that another site's nginx had taken: 502 Bad Gateway).
        /// </summary>
        protected static int FreePort()
        {
            lock (Given)
            {
                int port;
                do
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                while (!Given.Add(port));
                return port;
            }
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string sub in Directory.GetDirectories(from))
            {
                if (Path.GetFileName(sub) != "App_Data")
                {
                    Copy(sub, Path.Combine(to, Path.GetFileName(sub)));
                }
            }
        }

        /// <summary>The site's pages, as paths relative to its root.</summary>
        public string[] Pages()
        {
            string[] pages = Directory.GetFiles(site, "*.aspx", SearchOption.AllDirectories);
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = pages[i].Substring(site.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
            }
            return pages;
        }

        public HttpWebResponse Get(string path, CookieContainer cookies)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            request.CookieContainer = cookies;
            // As a browser sends it: the user pages read the first of Request.UserLanguages.
            request.Headers[HttpRequestHeader.AcceptLanguage] = "en-US";
            request.Timeout = 120000;
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                return (HttpWebResponse)e.Response;
            }
        }

        /// <summary>The text the site answers to the path.</summary>
        public string Read(string path, CookieContainer cookies)
        {
            using (StreamReader reader = new StreamReader(Get(path, cookies).GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        public virtual void Dispose()
        {
            foreach (Process process in new[] { nginx, fastCgi })
            {
                try { process.Kill(); process.WaitForExit(); } catch (InvalidOperationException) { }
            }
            try { Directory.Delete(root, true); } catch (IOException) { }
        }
    }

    public class SiteTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public SiteTests(SiteFixture site)
        {
            this.site = site;
        }

        private static string Body(HttpWebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void Login_WithTheManagementServerDown_AnswersTheErrorAndItsCauseAsJson()
        {
            // No management server listens at the address the site's web.config names, so the log-on call fails.
            HttpWebResponse response = site.Get("Login.aspx?action=login&userName=admin&password=secret", new CookieContainer());
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            string body = Body(response);
            object[] errors = (object[])new JavaScriptSerializer().DeserializeObject(body);
            Assert.True(errors.Length == 2, body);
            Assert.False(string.IsNullOrEmpty((string)((IDictionary<string, object>)errors[0])["Message"]));
        }

        [Fact]
        public void PagesBehindTheLogin_RefuseASessionWithoutCredential_ButTheLoginPageAnswers()
        {
            CookieContainer cookies = new CookieContainer();
            HttpWebResponse login = site.Get("Login.aspx", cookies);
            Assert.Equal(HttpStatusCode.OK, login.StatusCode);
            Assert.Contains("name=\"password\"", Body(login));

            HttpWebResponse top = site.Get("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Virtual", cookies);
            Assert.Equal(HttpStatusCode.InternalServerError, top.StatusCode);
            object[] errors = (object[])new JavaScriptSerializer().DeserializeObject(Body(top));
            Assert.Contains("unauthorized", (string)((IDictionary<string, object>)errors[0])["Message"]);
        }
    
        [Fact]
        public void EveryPageOfTheSite_ReachesItsCodeBehind()
        {
            // Each .aspx names its class in WebConsole.dll; behind the login a page answers the
            // login check's JSON error, the others (login page, plain pages) answer 200.
            foreach (string page in site.Pages())
            {
                HttpWebResponse response = site.Get(page, new CookieContainer());
                string body = Body(response);
                Assert.True(response.StatusCode == HttpStatusCode.OK || body.StartsWith("[{\"Message\":"), page + ": " + (int)response.StatusCode + " " + body.Substring(0, Math.Min(200, body.Length)));
            }
        }
    }
}
