/*
 * Runs the report job end to end against a SQL Server configuration database and a registry
 * private to this process. Each test builds a group with two hosts, asks ReportManager for a
 * workbook and reads its tables back with ClosedXML. The constructor writes the settings and loads
 * pvminf.sql before every test, and Dispose removes the output folder and every row noted for
 * cleanup.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Microsoft.Win32;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.ReportDocument.Tests
{
    /// <summary>
    /// The report job as the management server calls it: a group's report from the shipped
    /// definition and template, filled from the configuration database (pvminf on the SQL Server
    /// stand-in, the setting in a registry of this run's own).
    /// </summary>
    public class ReportJobTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own output folder under the temp path, registered below as
        /// OutputDir, so the single-file checks see only this test's reports.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rd011-job-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A static constructor runs before the first instance is made, so the registry writes in
        /// the constructor go to a per-process file store; Mono reads MONO_REGISTRY_PATH to decide
        /// where that store is kept.
        /// </summary>
        static ReportJobTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "rd011-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        public ReportJobTests()
        {
            Directory.CreateDirectory(dir);
            // The connection settings store the password in ZenvoNor.Encoding.Encode form and
            // select SQL authentication by setting WindowsAuthentication to 0.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer"))
            {
                key.SetValue("HostName", "127.0.0.1");
                key.SetValue("InstanceName", "SQLEXPRESS");
                key.SetValue("Account", "sa");
                key.SetValue("Password", ZenvoNor.Encoding.Encode("sa"));
                key.SetValue("WindowsAuthentication", 0);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\ReportDocument"))
            {
                // Definitions are read from the reportdocument folder shipped beside the test
                // binaries.
                key.SetValue("DefinitionDir", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reportdocument"));
                key.SetValue("OutputDir", dir);
            }
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pvminf.sql"));
            // The server may still be starting, so the script is tried up to five times, one
            // second apart; the fifth SqlException is not caught by the filter and fails the test.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    {
                        connection.Open();
                        // The whole script runs as one command, so it cannot contain GO
                        // separators.
                        new SqlCommand(script, connection).ExecuteNonQuery();
                    }
                    break;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
            // Deletes the rows of every tag that NewGroup noted.
            ZenvoNor.Tests.MadeRows.DeleteNoted();
        }

        /// <summary>
        /// Builds a Bottom group "pm-&lt;tag&gt;" with a PMGroup member child "model" and two
        /// machines, host1-&lt;tag&gt; and host2-&lt;tag&gt;, each with a server definition owned
        /// by the group and running in "model", all committed in one transaction.
        /// </summary>
        private static ServerGroup NewGroup(string tag)
        {
            // The tag is noted before the transaction starts, so the cleanup is given it even if
            // creation fails.
            ZenvoNor.Tests.MadeRows.Note(tag);
            var group = new ServerGroup { Name = "pm-" + tag, Type = ServerGroupType.Bottom };
            var model = new ServerGroup { Name = "model", Type = ServerGroupType.PMGroup, SubType = ServerGroupSubType.Member };
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                tr.GetDao<Dao.ServerGroup>().Create(group);
                // The parent's Identifier is read only after Create has run for it.
                model.ParentGroupId = group.Identifier;
                tr.GetDao<Dao.ServerGroup>().Create(model);
                foreach (string host in new[] { "host1", "host2" })
                {
                    var machine = new Machine { Name = host + "-" + tag, Uuid = Guid.NewGuid(), Location = "rack-" + host, Type = MachineType.Server };
                    tr.GetDao<Dao.Machine>().Create(machine);
                    // Server definitions carry the bare names host1 and host2, which the PMList
                    // HostName column is expected to show.
                    tr.GetDao<Dao.ServerDefinition>().Create(new ServerDefinition { HostName = host, OwnerGroupId = group.Identifier, RunningGroupId = model.Identifier, MachineId = machine.Identifier });
                }
                tr.Commit();
            }
            return group;
        }

        [Fact]
        public void GroupReportListsItsMachines()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            ServerGroup group = NewGroup(tag);

            // With no file name, the report is written under a generated name in OutputDir; that
            // file must be the only one there and must be named in a returned message. A one-day
            // period is shown as "1d 0h 0m".
            var messages = new ReportManager().CreateReportFile(group, null, null, new DateTime(2026, 1, 1), TimeSpan.FromDays(1), TimeSpan.FromHours(1));

            string file = Directory.GetFiles(dir).Single();
            Assert.Contains(messages, m => m.Contains(file));
            using (var wb = new XLWorkbook(file))
            {
                IXLTable summary = wb.Table("ReportSummary");
                Assert.Equal("pm-" + tag, summary.DataRange.FirstRow().Field("TargetGroup").GetString());
                Assert.Equal("1d 0h 0m", summary.DataRange.FirstRow().Field("Period").GetString());
                IXLTable machines = wb.Table("PMList");
                // Row order is not fixed, so host names are sorted before they are compared.
                Assert.Equal(new[] { "host1", "host2" }, machines.DataRange.Rows().Select(r => r.Field("HostName").GetString()).OrderBy(h => h));
                Assert.Equal(new[] { "pm-" + tag, "pm-" + tag }, machines.DataRange.Rows().Select(r => r.Field("GroupName").GetString()));
            }
        }

        [Fact]
        public void TheIndicatorsToCollectAreThoseTheTemplatesTablesRead()
        {
            var indicators = new ReportManager().GetRequiredPerformanceIndicators("PMGroup", ServerGroupType.PMGroup);

            // PMCpuUsagePercent (table), Avg/MaxCpuUsagePercent and AvgMemoryUsagePercent (PMList columns).
            Assert.Equal(new[] { "CPU Usage (%)", "Physical Memory Space Ratio (%)" }, indicators.OrderBy(i => i));
            // The template holds no tables of virtual machines.
            Assert.Empty(new ReportManager().GetRequiredPerformanceIndicators("PMGroup", ServerGroupType.VMGroup));
        }

        [Fact]
        public void APeriodAloneEndsAtTheReportsTimeWithQuarterHours()
        {
            ServerGroup group = NewGroup(Guid.NewGuid().ToString("N").Substring(0, 8));

            // With a default end time and interval, the test expects the end to equal the report's
            // CreateTime, the start to be two days earlier and the interval to be 15 minutes.
            new ReportManager().CreateReportFile(group, null, "two-days.xlsx", default(DateTime), TimeSpan.FromDays(2), default(TimeSpan));

            using (var wb = new XLWorkbook(Path.Combine(dir, "two-days.xlsx")))
            {
                IXLTableRow row = wb.Table("ReportSummary").DataRange.FirstRow();
                Assert.Equal(row.Field("CreateTime").GetDateTime(), row.Field("EndTime").GetDateTime());
                Assert.Equal(row.Field("CreateTime").GetDateTime().AddDays(-2), row.Field("StartTime").GetDateTime());
                Assert.Equal(new[] { "2d 0h 0m", "15m" }, new[] { row.Field("Period").GetString(), row.Field("Interval").GetString() });
            }
        }

        [Fact]
        public void AGroupOfNoReportTypeFailsAndLeavesNoFile()
        {
            var group = new ServerGroup { Name = "pm", Type = ServerGroupType.PMGroup };

            // This PMGroup, built in memory only, must make CreateReportFile throw
            // ReportDocumentException before any file is written.
            Assert.Throws<ReportDocumentException>(() => new ReportManager().CreateReportFile(group, null, null, default(DateTime), default(TimeSpan), default(TimeSpan)));
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
