/*
 * Checks how SysmonConnector turns resource-monitor samples into per-machine series. Each test
 * gets a fresh monitor database, built from rm_database.sql and seeded with one group, one server
 * and five samples, which Dispose drops again. Machines are matched to monitor servers through
 * RunningHostPath, and connection failures are expected as OnMessageNotified messages rather than
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MireZa.Performance;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.ReportDocument.Tests
{
    /// <summary>
    /// The report's link to the resource monitor: samples the monitor collected (its database on
    /// the SQL Server stand-in, made by the shipped schema) become one series per indicator for
    /// each machine, averaged per interval.
    /// </summary>
    public class SysmonConnectorTests : IDisposable
    {
        /// <summary>
        /// The database name carries the process id, so it differs from one test process to the
        /// next on the same RM instance.
        /// </summary>
        private readonly DataBaseSetting setting = new DataBaseSetting
        {
            ServerName = "127.0.0.1",
            InstanceName = "RM",
            DataBaseName = "rd011_" + Process.GetCurrentProcess().Id,
            ConnectOptionString = "User ID=sa;Password=sa;Connect Timeout=10;",
        };

        private SqlConnection Open(string database)
        {
            // Builds "server=host\instance;database=name;" plus the option string, so one setting
            // reaches both master and the test database.
            var conn = new SqlConnection(string.Format("server={0}\\{1};database={2};{3}", setting.ServerName, setting.InstanceName, database, setting.ConnectOptionString));
            conn.Open();
            return conn;
        }

        private static void Run(SqlConnection conn, string sql)
        {
            using (var command = new SqlCommand(sql, conn))
            {
                command.ExecuteNonQuery();
            }
        }

        public SysmonConnectorTests()
        {
            using (SqlConnection master = Open("master"))
            {
                // The database is created from master, since the test database does not exist yet.
                Run(master, "CREATE DATABASE " + setting.DataBaseName);
            }
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rm_database.sql"));
            using (SqlConnection db = Open(setting.DataBaseName))
            {
                // GO is a batch separator of SQL tools, not T-SQL, so the script is split on lines
                // holding only GO and each non-empty batch runs on its own.
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
                {
                    Run(db, batch);
                }
                // The C# literal yields the SQL value \\Tenant\Web, the group path that
                // RunningHostPath "Tenant\Web\host1" is expected to match.
                Run(db, "INSERT INTO RM_ServerGroup (GroupName, SysPvGroupName, ConnectionID) VALUES ('web', '\\\\Tenant\\Web', 1)");
                Run(db, "INSERT INTO RM_Server (GroupID, ServerID, ServerName, ConnectionID) SELECT GroupID, 1, 'host1', 1 FROM RM_ServerGroup WHERE GroupName = 'web'");
                Run(db, "INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag) VALUES ('CPU Usage (%)', 0)");
                Run(db, "INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag) VALUES ('Disk Space (MB)', 0)");
                // Each row gives a title, a timestamp and a value; none has a comma inside quotes,
                // so Split(',') yields three parts, which are spliced into an INSERT that looks up
                // host1's ids and the indicator's CounterID.
                foreach (string row in new[] { "'CPU Usage (%)', '2026-01-01 00:01:00', 10", "'CPU Usage (%)', '2026-01-01 00:10:00', 20",
                                               "'CPU Usage (%)', '2026-01-01 00:20:00', 30", "'Disk Space (MB)', '2026-01-01 00:01:00', 500",
                                               "'CPU Usage (%)', '2026-01-01 02:00:00', 99" })
                {
                    string[] v = row.Split(',');
                    Run(db, "INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) SELECT s.GroupID, s.ServerID, p.CounterID, " + v[1] + ", " + v[2] +
                            " FROM RM_Server s, RM_PerformanceInformation p WHERE s.ServerName = 'host1' AND p.Title = " + v[0]);
                }
            }
        }

        public void Dispose()
        {
            // Pooled connections keep the database in use, and DROP DATABASE fails while any of
            // them is open, so the pools are cleared first.
            SqlConnection.ClearAllPools();
            using (SqlConnection master = Open("master"))
            {
                Run(master, "DROP DATABASE " + setting.DataBaseName);
            }
        }

        [Fact]
        public void SamplesOfTheAskedIndicatorsBecomeIntervalAveragesOfEachMachine()
        {
            MachineData host = MachineData.New(new Machine { Name = "host1" }, null);
            host.RunningHostPath = "Tenant\\Web\\host1";
            MachineData other = MachineData.New(new Machine { Name = "host2" }, null);
            other.RunningHostPath = "Tenant\\Web\\host2";
            var messages = new List<string>();
            var connector = new SysmonConnector { DataBaseSetting = setting };
            connector.OnMessageNotified += (s, e) => messages.Add(e.Message);

            // Asks for one hour from midnight in 15-minute steps, for the CPU indicator only,
            // across host1, which the monitor knows, and host2, which it does not.
            connector.RetrievePerformanceData(new List<MachineData> { host, other }, new HashSet<string> { "CPU Usage (%)" },
                new DateTime(2026, 1, 1), TimeSpan.FromHours(1), TimeSpan.FromMinutes(15));

            Assert.Empty(messages);
            // Only the CPU indicator was asked for, so the Disk Space sample gives no series.
            PerformanceDataSeries series = Assert.Single(host.Performance);
            Assert.Equal("CPU Usage (%)", series.Indicator);
            // 00:01 and 00:10 fall in the first quarter hour, 00:20 in the second; 02:00 is after the period.
            Assert.Equal(new[] { new DateTime(2026, 1, 1, 0, 0, 0), new DateTime(2026, 1, 1, 0, 15, 0) }, series.DataList.Select(d => d.Time));
            // The averages are (10 + 20) / 2 = 15 for the first quarter hour and 30 alone for the
            // second; the last two quarter hours have no samples and yield no point.
            Assert.Equal(new[] { 15f, 30f }, series.DataList.Select(d => d.Value));
            // host2 has no server in the monitor database, so its Performance stays null rather
            // than becoming an empty list.
            Assert.Null(other.Performance);
        }

        [Fact]
        public void AnUnreachableMonitorIsReportedAsAMessage()
        {
            MachineData host = MachineData.New(new Machine { Name = "host1" }, null);
            host.RunningHostPath = "Tenant\\Web\\host1";
            var messages = new List<string>();
            // rd011_none is never created, so opening it fails; the test expects exactly one
            // message and no performance data.
            var connector = new SysmonConnector
            {
                DataBaseSetting = new DataBaseSetting { ServerName = "127.0.0.1", InstanceName = "RM", DataBaseName = "rd011_none", ConnectOptionString = setting.ConnectOptionString }
            };
            connector.OnMessageNotified += (s, e) => messages.Add(e.Message);

            connector.RetrievePerformanceData(new List<MachineData> { host }, new HashSet<string> { "CPU Usage (%)" },
                new DateTime(2026, 1, 1), TimeSpan.FromHours(1), TimeSpan.FromMinutes(15));

            Assert.Single(messages);
            Assert.Null(host.Performance);
        }
    }
}
