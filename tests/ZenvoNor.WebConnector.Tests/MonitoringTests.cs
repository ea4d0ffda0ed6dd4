/*
 * Checks the monitoring endpoint end to end. Each test instance creates a uniquely named SQL
 * Server database, loads rm_database.sql into it batch by batch, and saves a DataBaseSetting file
 * naming that database into the management server's folder, so the host reads samples from it. The
 * test registers a host under a fresh category, sets a monitoring profile for its group through
 * the WCF client, inserts resource-monitor rows that map the group path to the host, and posts a
 * statistics query. Dispose removes the setting file first, then clears the connection pools and
 * drops the database.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text.RegularExpressions;
using MireZa.Performance;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// A host's performance data through the host over HTTP: the management server's stand-in logs
    /// on to the resource monitor, checks the indicators against those it defines and reads the
    /// samples from its database (one of this test's own on the SQL Server stand-in, named in the
    /// stand-in's rm_database.xml).
    /// </summary>
    [Collection(HostCollection.Name)]
    public sealed class MonitoringTests : IDisposable
    {
        private readonly HostFixture host;

        /// <summary>
        /// Eight hex characters from a fresh GUID keep each instance's database name distinct, so
        /// tests sharing the server do not clash. The name is concatenated straight into CREATE and
        /// DROP statements, so it must stay a plain identifier.
        /// </summary>
        private readonly DataBaseSetting setting = new DataBaseSetting
        {
            ServerName = "127.0.0.1",
            InstanceName = "RM",
            DataBaseName = "wc_pfm_" + Guid.NewGuid().ToString("N").Substring(0, 8),
            ConnectOptionString = "User ID=sa;Password=sa;Connect Timeout=10;",
        };

        public MonitoringTests(HostFixture host)
        {
            this.host = host;
            // The statement runs on master because the new database does not exist yet and cannot
            // be connected to.
            Run("master", "CREATE DATABASE " + setting.DataBaseName);
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rm_database.sql"));
            // SqlCommand cannot run GO separators, so the script is split on lines holding only GO
            // and blank pieces are dropped. Multiline makes ^ and $ match at each line. The
            // remaining batches run in order on one connection.
            Run(setting.DataBaseName, Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0).ToArray());
            // The setting is saved last, so the host only sees it once its database and tables
            // exist.
            new DataBaseSettingFactory().Save(setting, Path.Combine(host.ManagementServer.Folder, DataBaseSettingFactory.FileName));
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(host.ManagementServer.Folder, DataBaseSettingFactory.FileName));
            // Pooled connections left open by Run would keep the database in use, and DROP
            // DATABASE would then fail.
            SqlConnection.ClearAllPools();
            Run("master", "DROP DATABASE " + setting.DataBaseName);
        }

        /// <summary>
        /// Opens one connection to the named database on the setting's server and instance, then
        /// runs each batch as a non-query in the given order. The first batch that throws stops the
        /// loop, and later batches are not run.
        /// </summary>
        private void Run(string database, params string[] batches)
        {
            using (var connection = new SqlConnection(string.Format("server={0}\\{1};database={2};{3}", setting.ServerName, setting.InstanceName, database, setting.ConnectOptionString)))
            {
                connection.Open();
                foreach (string batch in batches)
                {
                    using (var command = new SqlCommand(batch, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        [Fact]
        public void AHostsSamplesComeBackAsIntervalStatisticsOfTheMonitoredIndicators()
        {
            // The random category keeps this host's path, category/grp/h1, distinct from other
            // tests in the same collection.
            string category = "mon-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);
            var machine = new Model.Machine { Name = "m-" + category, ManagedStatus = ManagedStatus.Managed };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(machine);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, RunningGroupId = group.Identifier, MachineId = machine.Identifier });
                transaction.Commit();
            }
            var client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            // The indicator title matches the RM_PerformanceInformation row inserted below, so the
            // query's indicator is one the monitor defines.
            client.SetMonitoringProfile(ElementType.ServerGroup, group.Identifier, new Model.MonitoringProfile
            {
                Enabled = true,
                MonitoringSettings = new[] { new Model.MonitoringSetting { Name = "CPU Usage (%)", MetricId = 1, Interval = 300, Enabled = true } },
                ExtendedParameters = new Dictionary<string, string> { { "SysmonPerfManagerName", "127.0.0.1" }, { "SysmonPerfPortNo", "26200" } },
            });
            client.Close();
            // The monitor's server h1 in its group of the management server's path, with samples of one indicator.
            Run(setting.DataBaseName,
                "INSERT INTO RM_ServerGroup (GroupName, SysPvGroupName, ConnectionID) VALUES ('grp', '\\" + category + "\\grp', 1)",
                "INSERT INTO RM_Server (GroupID, ServerID, ServerName, ConnectionID) SELECT GroupID, 1, 'h1', 1 FROM RM_ServerGroup",
                "INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag) VALUES ('CPU Usage (%)', 0)",
                "INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) SELECT 1, 1, 1, '2026-01-01 00:01:00', 10 UNION ALL SELECT 1, 1, 1, '2026-01-01 00:10:00', 30 UNION ALL SELECT 1, 1, 1, '2026-01-01 00:20:00', 50");
            // The {0} slot is filled with string.Replace, because the JSON braces would make
            // string.Format throw.
            string request = "{\"Host\":\"" + category + "/grp/h1\",\"Indicators\":[\"{0}\"],\"Statistics\":[\"Maximum\"],\"StartTime\":\"2026-01-01T00:00:00Z\",\"EndTime\":\"2026-01-01T01:00:00Z\",\"Interval\":\"00:15:00\"}";

            var answer = host.Send("POST", "monitoring", json: request.Replace("{0}", "CPU Usage (%)"));

            // The response body is the failure message, so a non-OK status shows the server's
            // error.
            Assert.True(answer.Item1 == HttpStatusCode.OK, answer.Item3);
            // With 15-minute buckets from 00:00, the first bucket holds 10 at 00:01 and 30 at
            // 00:10, giving a Maximum of 30. The second holds 50 at 00:20, giving 50. Buckets
            // after 00:30 hold no samples and do not appear, so exactly two values and two
            // timestamps come back.
            Assert.Contains("\"Datum\":[30,50]", answer.Item3);
            Assert.Contains("\"Timestamps\":[\"2026-01-01T00:00:00Z\",\"2026-01-01T00:15:00Z\"]", answer.Item3);
            // An indicator the monitor does not define is refused before any data are read.
            Assert.Equal(HttpStatusCode.BadRequest, host.Send("POST", "monitoring", json: request.Replace("{0}", "Fan Speed")).Item1);
        }
    }
}
