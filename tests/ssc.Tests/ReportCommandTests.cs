/*
 * Drives report creation, and monitoring profiles built from a report definition, through Ssc.Run.
 * The constructor makes a unique temporary folder with a ReportDocument subfolder. It writes
 * ConfPath (the test's base directory) and InstallDir (that folder) under a LocalMachine registry
 * key, so written reports land in the temporary folder. Dispose disposes the server and deletes
 * the folder with its contents. The first test writes a group, its member model, a machine and a
 * host through the Dao layer in one transaction, creates a workbook and reads it with ClosedXML.
 * The second checks which settings of a base monitoring profile a report-based profile takes.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The report document through ssc and the management server's stand-in: the shipped
    /// definition (PMGroup) in the installed layout that the registry's ConfPath and InstallDir
    /// name (its reportdocument and ReportDocument folders, the module's defaults).
    /// </summary>
    [Collection("console")]
    public sealed class ReportCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        /// <summary>
        /// A new Guid per instance keeps concurrent or leftover runs from sharing a folder.
        /// </summary>
        private readonly string output = Path.Combine(Path.GetTempPath(), "ssc-report-" + Guid.NewGuid().ToString("N"));

        public ReportCommandTests()
        {
            // CreateDirectory also creates the parent folder; the report is looked for in
            // ReportDocument under InstallDir.
            Directory.CreateDirectory(Path.Combine(output, "ReportDocument"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM"))
            {
                // ConfPath points at the test binaries' folder and InstallDir at the temporary
                // one.
                key.SetValue("ConfPath", AppDomain.CurrentDomain.BaseDirectory);
                key.SetValue("InstallDir", output);
            }
        }

        public void Dispose()
        {
            this.server.Dispose();
            Directory.Delete(output, true);
        }

        [Fact]
        public void AGroupsReportIsWrittenWithItsMachines()
        {
            string name = "rep-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var group = new ServerGroup { Name = name, Type = ServerGroupType.Bottom };
            // Nothing is visible to the commands until Commit, so all four rows appear together.
            using (Transaction t = Cmdb.Default.GetTransaction())
            {
                t.GetDao<Dao.ServerGroup>().Create(group);
                // The group is created first because its Identifier becomes the model's parent
                // here.
                var model = new ServerGroup { Name = "model", Type = ServerGroupType.PMGroup, SubType = ServerGroupSubType.Member, ParentGroupId = group.Identifier };
                t.GetDao<Dao.ServerGroup>().Create(model);
                var machine = new Model.Machine { Name = name + "-m", Uuid = Guid.NewGuid(), Type = MachineType.Server };
                t.GetDao<Dao.Machine>().Create(machine);
                // The group owns the host and the model runs it; this is the group's only host, so
                // PMList below has the single row host1.
                t.GetDao<Dao.ServerDefinition>().Create(new ServerDefinition { HostName = "host1", OwnerGroupId = group.Identifier, RunningGroupId = model.Identifier, MachineId = machine.Identifier });
                t.Commit();
            }

            string stdout, error;
            // The period uses the TimeSpan days.hours:minutes:seconds form, 7 days here, which the
            // summary shows as "7d 0h 0m".
            Assert.True(Program.Success == Ssc.Run(ssc, out stdout, out error, "create", "report", name, "-output", "week.xlsx", "-period", "7.00:00:00"), error);

            string file = Path.Combine(output, "ReportDocument", "week.xlsx");
            // The command prints the full path of the file it wrote.
            Assert.Contains(file, stdout);
            using (var workbook = new ClosedXML.Excel.XLWorkbook(file))
            {
                Assert.Equal(new[] { "host1" }, workbook.Table("PMList").DataRange.Rows().Select(r => r.Field("HostName").GetString()));
                Assert.Equal("7d 0h 0m", workbook.Table("ReportSummary").DataRange.FirstRow().Field("Period").GetString());
            }
            // A definition that does not exist writes nothing.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out stdout, out error, "create", "report", name, "-definition", "none", "-output", "none.xlsx"));
            // The run fails before anything is written, so no file appears.
            Assert.False(File.Exists(Path.Combine(output, "ReportDocument", "none.xlsx")));
        }

        [Fact]
        public void AMonitoringProfileForAReportCollectsTheIndicatorsItsTablesRead()
        {
            string name = "mon-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            server.Client.CreateMonitoringProfile(new MonitoringProfile { Name = name + "-base", MonitoringSettings = new[]
            {
                new MonitoringSetting { Name = "CPU Usage (%)", MetricId = 1, Interval = 300, Enabled = true },
                new MonitoringSetting { Name = "Physical Memory Space Ratio (%)", MetricId = 7, Interval = 300, Enabled = true },
                new MonitoringSetting { Name = "Disk Transfer Rate (Bytes/sec)", MetricId = 9, Interval = 300, Enabled = true },
            } });

            string stdout, error;
            // interval=00:30 becomes 1800 seconds on each setting; the disk transfer rate setting
            // is not taken over, while CPU and memory are.
            Assert.True(Program.Success == Ssc.Run(ssc, out stdout, out error, "monitoringprofile", "create", name, "-report", "definition=PMGroup", "type=Physical", "interval=00:30"), error);

            MonitoringProfile created = server.Client.EnumerateReferenceMonitoringProfile().Single(p => p.Name == name);
            Assert.Equal(new[] { "CPU Usage (%)", "Physical Memory Space Ratio (%)" }, created.MonitoringSettings.Select(s => s.Name).OrderBy(s => s));
            Assert.All(created.MonitoringSettings, s => Assert.Equal(1800, s.Interval));
            // Removes both the new profile and its base; the result of this cleanup is not
            // checked.
            Ssc.Run(ssc, out stdout, out error, "monitoringprofile", "delete", name, name + "-base");
        }
    }
}
