/*
 * Drives the web console's chart pages over HTTP and checks the charts they return against sample
 * rows the test writes itself. The chart test uses UniversalConnectorServer to build a group, a
 * managed machine, a host and a resource pool, and gives the group and the pool monitoring
 * profiles. It then creates a fresh SQL Server database, loads it from rm_database.sql plus its
 * own rows, and saves a DataBaseSettingFactory file naming that database before it logs in. Post
 * and Charts are the helpers: Post sends a url-encoded form and returns the body even on an error
 * status, and Charts pulls the PNG images out of a page. The finally block removes everything the
 * test created, dropping the database last.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using MireZa.Performance;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>
    /// The chart pages as the console posts their graph forms, on samples of a resource monitor
    /// database of this test's own (named in rm_database.xml beside the management server's
    /// stand-in, which runs in this process).
    /// </summary>
    public partial class StandInPagesTests
    {
        /// <summary>
        /// Sends the form as a url-encoded POST body with the session's cookies and returns the
        /// response text, allowing 120 seconds per request; only the values are encoded, so every
        /// key must already be safe in a URL.
        /// </summary>
        private string Post(string path, CookieContainer cookies, IDictionary<string, string> form)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(site.BaseUrl + path);
            request.CookieContainer = cookies;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = 120000;
            // For example { period = 1, perfInfo = CPU Usage (%) } becomes
            // period=1&perfInfo=CPU+Usage+(%25).
            byte[] body = System.Text.Encoding.UTF8.GetBytes(string.Join("&", form.Select(f => f.Key + "=" + WebUtility.UrlEncode(f.Value))));
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            // An error status raises WebException, and taking its Response lets a failing page
            // hand back its error text instead of throwing; a failure with no response at all,
            // such as a timeout, still throws.
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>The charts' images of a page, each checked to be a PNG of the width asked for.</summary>
        private static List<Bitmap> Charts(string page)
        {
            // Counts only img tags that have an id attribute directly before a base64 PNG data
            // src, capturing the base64 text; an image written in any other form is not counted.
            MatchCollection images = Regex.Matches(page, "<img id=\"[^\"]*\" src=\"data:image/png;base64,([^\"]+)\"");
            // At least one chart must be found; on failure the message shows the first 600
            // characters of the page so that an error page can be read.
            Assert.True(images.Count > 0, page.Substring(0, Math.Min(page.Length, 600)));
            // Each capture is decoded into a Bitmap; text that is not valid base64 throws
            // FormatException and fails the test. The width is checked by the callers.
            return images.Cast<Match>().Select(m => new Bitmap(new MemoryStream(Convert.FromBase64String(m.Groups[1].Value)))).ToList();
        }

        /// <summary>
        /// A group whose monitoring profile names the resource monitor (its host takes it over): the host's
        /// charts opened from the group's host list, its node chart, the group's summary and a resource pool's.
        /// </summary>
        [Fact]
        public void ChartPages_DrawTheMonitorsSamplesOfAHostAndOfAGroup()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // The random eight-hex suffix keeps the group name unique across runs; the same name
            // goes into the SysPvGroupName of the first RM_ServerGroup row, under the category
            // name.
            var group = new ServerGroup { Name = "chart-" + Guid.NewGuid().ToString("N").Substring(0, 8), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "m-" + group.Name, ManagedStatus = ManagedStatus.Managed };
            // Any ambient transaction is suppressed, so this commit stands on its own and the
            // machine exists before the host below is bound to it.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            // The host is named h1 to match the ServerName of the RM_Server row inserted later.
            data.CreateHost(group.Identifier, new ServerDefinition { HostName = "h1", MachineId = machine.Identifier }, 1, new IpAddressDefinition { IpAddress = IPAddress.Parse("10.9.1.1"), NicNumber = 1 }, null);
            // Single requires the group to hold exactly this one host.
            ServerDefinition host = data.EnumerateServerDefinitionOfGroup(group.Identifier).Single();
            // The group's profile enables the metric titled CPU Usage (%), the same title inserted
            // into RM_PerformanceInformation below, and sets SysmonPerfManagerName to the local
            // address.
            data.SetMonitoringProfile(ElementType.ServerGroup, group.Identifier, new MonitoringProfile
            {
                Enabled = true,
                MonitoringSettings = new[] { new MonitoringSetting { Name = "CPU Usage (%)", MetricId = 1, Enabled = true, Interval = 5 } },
                ExtendedParameters = new Dictionary<string, string> { { "SysmonPerfManagerName", "127.0.0.1" } },
            });
            // CreateResourcePool returns a dictionary, and Single takes its only key, the created
            // pool.
            ResourcePoolCompound pool = data.CreateResourcePool(group.Identifier, new ResourcePoolCompound { Name = "pool-" + group.Name }, Guid.Empty).Keys.Single();
            // The pool's profile is set with ElementType.Unknown; only its pool CPU metric gets a
            // sample row below, and the power metric has none.
            data.SetMonitoringProfile(ElementType.Unknown, pool.Identifier, new MonitoringProfile
            {
                Enabled = true,
                MonitoringSettings = new[]
                {
                    new MonitoringSetting { Name = "Resource Pool CPU Usage (%)", MetricId = 200, Enabled = true, Interval = 5 },
                    new MonitoringSetting { Name = "Current Power (W)", MetricId = 101, Enabled = true, Interval = 5 },
                },
                ExtendedParameters = new Dictionary<string, string> { { "SysmonPerfManagerName", "127.0.0.1" } },
            });
            // The database name takes a random eight-hex suffix so that runs do not collide; this
            // same setting object is saved to the settings file after the rows are loaded.
            var setting = new DataBaseSetting { ServerName = "127.0.0.1", InstanceName = "RM", DataBaseName = "wcc_" + Guid.NewGuid().ToString("N").Substring(0, 8), ConnectOptionString = "User ID=sa;Password=sa;Connect Timeout=10;" };
            // Builds a connection string such as server=<ServerName>\RM;database=master;<options>
            // and opens it, so that master and the new database share one server and one set of
            // credentials.
            Func<string, SqlConnection> open = database =>
            {
                var connection = new SqlConnection(string.Format("server={0}\\{1};database={2};{3}", setting.ServerName, setting.InstanceName, database, setting.ConnectOptionString));
                connection.Open();
                return connection;
            };
            using (SqlConnection master = open("master"))
            {
                // The CREATE runs before the try block, so the finally block, and with it the
                // DROP, is reached only once the database exists.
                new SqlCommand("CREATE DATABASE " + setting.DataBaseName, master).ExecuteNonQuery();
            }
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DataBaseSettingFactory.FileName);
            try
            {
                using (SqlConnection db = open(setting.DataBaseName))
                {
                    string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rm_database.sql"));
                    // GO is a client-side batch separator that SqlCommand cannot run, so the
                    // script is split on lines holding only GO and empty pieces are dropped; the
                    // test's own inserts then follow as further batches.
                    foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0).Concat(new[]
                    {
                        "INSERT INTO RM_ServerGroup (GroupName, SysPvGroupName, ConnectionID) VALUES ('grp', '\\" + site.CategoryName + "\\" + group.Name + "', 1)",
                        "INSERT INTO RM_Server (GroupID, ServerID, ServerName, ConnectionID) SELECT GroupID, 1, 'h1', 1 FROM RM_ServerGroup",
                        "INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag) VALUES ('CPU Usage (%)', 0)",
                        "INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) SELECT 1, 1, 1, '2026-01-01 00:05:00', 20 UNION ALL SELECT 1, 1, 1, '2026-01-01 00:20:00', 80 UNION ALL SELECT 1, 1, 1, '2026-01-01 00:35:00', 40",
                        "INSERT INTO RM_ServerGroup (GroupName, SysPvGroupName, ConnectionID) VALUES ('pools', '', 1)",
                        "INSERT INTO RM_Server (GroupID, ServerID, ServerName, ConnectionID) VALUES (2, 1, '" + pool.Name + "', 1)",
                        "INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) SELECT 2, 1, CounterID, '2026-01-01 00:10:00', 33 FROM RM_PerformanceInformation WHERE Title = 'Resource Pool CPU Usage (%)'",
                    }))
                    {
                        // Batches run in order. The sample rows hard-code GroupID 1 and 2,
                        // ServerID 1 and CounterID 1, so they hold only if the earlier inserts
                        // produced those values. The pool sample selects its CounterID by title,
                        // so it inserts nothing unless the script defines Resource Pool CPU Usage
                        // (%).
                        new SqlCommand(batch, db).ExecuteNonQuery();
                    }
                }
                // The setting file is written only after every row is loaded and before any page
                // is requested.
                new DataBaseSettingFactory().Save(setting, file);
                CookieContainer cookies = site.LogIn();
                // The last hour of 2026-01-01 00:00 UTC, maxima of quarter hours.
                var form = new Dictionary<string, string>
                {
                    { "graphMode", "1" }, { "autoPlotInterval", "false" }, { "plotInterval", "15" }, { "isSpecifiedEndTime", "0" },
                    { "period", "1" }, { "periodUnit", "2" }, { "startDateTime", "1767225600000" }, { "statInfo", "1" },
                    { "graphWidth", "800" }, { "timezoneOffset", "0" },
                };

                // The host's performance link of its group's host list, its page's action and the charts its form draws.
                string hosts = site.Read("Operating/Action/GroupTabAction/GeneralInfoAction.aspx?action=show&id=" + group.Identifier.ToString("N"), cookies);
                // The host list must carry the performance link's call, with mode hostSum and this
                // host's id, which are the parameters of the next request.
                Assert.Contains("Operating/Action/PerformanceGraphAction.aspx',{parameters:{'mode':'hostSum','hostid':'" + host.Identifier.ToString("N"), hosts);
                // The graph action returns JSON, and its monitorType, hostid and encodeperfnames
                // values are copied into a copy of the form, which leaves the shared form
                // unchanged for the later charts.
                var graphPage = (Dictionary<string, object>)new System.Web.Script.Serialization.JavaScriptSerializer().DeserializeObject(
                    site.Read("Operating/Action/PerformanceGraphAction.aspx?mode=hostSum&hostid=" + host.Identifier.ToString("N") + "&groupid=" + group.Identifier.ToString("N"), cookies));
                var hostForm = new Dictionary<string, string>(form);
                foreach (string key in new[] { "monitorType", "hostid", "encodeperfnames" })
                {
                    hostForm[key] = (string)graphPage[key];
                }
                hostForm["action"] = "show";
                string hostCharts = Post("Operating/GraphSummaryView.aspx", cookies, hostForm);
                // The summary's area titles must end in the samples 20, 80 and 40 in time order;
                // the lazy prefix lets the group capture the last run of digits and dots before
                // each closing quote, so a title ending in ... 80 gives 80.
                Assert.Equal(new[] { "20", "80", "40" }, Regex.Matches(hostCharts, "<area [^>]*title=\"[^\"]*?([0-9.]+)\"").Cast<Match>().Select(m => m.Groups[1].Value));

                // From here on the shared form is changed step by step, so each later post keeps
                // the keys set for earlier ones. The node chart names the metric by its title in
                // perfInfo.
                form["monitorType"] = "node";
                form["perfInfo"] = "CPU Usage (%)";
                form["hostid"] = host.Identifier.ToString("N");
                string graph = Post("Operating/GraphView.aspx?action=show", cookies, form);
                // The node page must hold exactly one chart, as wide as the graphWidth of 800
                // posted.
                Bitmap chart = Charts(graph).Single();
                Assert.Equal(800, chart.Width);
                // The points' tooltips carry the values drawn: 20, 80 and 40 at their quarter hours.
                Assert.Equal(new[] { "20", "80", "40" }, Regex.Matches(graph, "<area [^>]*title=\"[^\"]*?([0-9.]+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
                // The line is drawn in the first series' colour.
                Assert.Contains(Enumerable.Range(0, chart.Width).SelectMany(x => Enumerable.Range(0, 450).Select(y => chart.GetPixel(x, y))), p => p.R == 65 && p.G == 140 && p.B == 240);

                form["monitorType"] = "perfsum";
                form["modelid"] = group.Identifier.ToString("N");
                form["encodeperfnames"] = WebUtility.UrlEncode("CPU Usage (%)");
                // The form's encodeperfnames is already encoded once, as CPU+Usage+(%25), and both
                // Post and the query encode it again; after the server's single decoding the page
                // still receives CPU+Usage+(%25).
                Bitmap summary = Charts(Post("Operating/GraphSummaryView.aspx?action=show&monitorType=perfsum&modelid=" + form["modelid"] + "&graphWidth=640&encodeperfnames=" + WebUtility.UrlEncode(form["encodeperfnames"]), cookies, form)).Single();
                // The query's graphWidth of 640 is expected to win over the 800 sent in the body.
                Assert.Equal(640, summary.Width);

                // The pool is named by its name, which matches the ServerName of the RM_Server row
                // in the second group.
                form["resourcepoolName"] = pool.Name;
                form["encodeperfnames"] = WebUtility.UrlEncode("Resource Pool CPU Usage (%)");
                string poolCharts = Post("Operating/ResourcePerfmanceGraph/ResourcePoolSummaryView.aspx?action=show&graphWidth=640&encodeperfnames=" + WebUtility.UrlEncode(form["encodeperfnames"]), cookies, form);
                Assert.Single(Charts(poolCharts));
                // Only the first area's title is checked, and it must contain the pool's single
                // sample, 33.
                Assert.Contains("33", Regex.Match(poolCharts, "<area [^>]*title=\"[^\"]*\"").Value);
            }
            finally
            {
                // Cleanup runs in reverse order of creation: the pool, then the group through
                // AreaSiteTests.DeleteHosted, then the settings file, then the database.
                data.DeleteResourcePool(new[] { pool.Identifier });
                AreaSiteTests.DeleteHosted(group);
                File.Delete(file);
                // Pooled connections would keep the new database open and make DROP DATABASE fail
                // because the database is in use, so every pool is cleared first.
                SqlConnection.ClearAllPools();
                using (SqlConnection master = open("master"))
                {
                    new SqlCommand("DROP DATABASE " + setting.DataBaseName, master).ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The export names a random hostid that matches no host, so GraphView must answer with
        /// status 500 and put its error text in the body.
        /// </summary>
        [Fact]
        public void ChartExport_ThatFails_AnswersItsErrorWithAnErrorStatus()
        {
            CookieContainer cookies = site.LogIn();
            // The whole export query becomes the single exportParameters value, encoded once more
            // by the line below.
            string export = "monitorType=node&perfInfo=CPU&autoPlotInterval=true&isSpecifiedEndTime=0&graphMode=0&period=1&periodUnit=2&statInfo=0&filetype=csv&hostid=" + Guid.NewGuid().ToString("N");

            HttpWebResponse response = site.Get("Operating/GraphView.aspx?exportParameters=" + WebUtility.UrlEncode(export), cookies);

            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Assert.Contains("Monitoring Profile Specify Not Found", reader.ReadToEnd());
            }
        }
    }
}
