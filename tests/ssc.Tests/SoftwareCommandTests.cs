/*
 * Tests software listing and deployment through Ssc.Run against a ManagementServer. A software
 * entry and a managed machine are written through the Dao layer, and a group and a host "web1" on
 * that machine are made through the Client. The software is listed, then deployed to the host, and
 * the job whose number is the last output line is looked up among the jobs updated since the test
 * began. A second command removes the machine from the deployment manager and is checked the same
 * way, as its own job.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The software commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class SoftwareCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        [Fact]
        public void SoftwareIsShownAndDeployedToAHostAsAFinishedJob_AndTheMachineLeavesTheDeploymentManager()
        {
            string prefix = Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(prefix);
            var software = new Scenario { Identifier = Guid.NewGuid(), Name = "app-" + prefix, Type = ScenarioType.DeploymentManager };
            var machine = new Model.Machine { Identifier = Guid.NewGuid(), Name = "m-" + prefix, ManagedStatus = ManagedStatus.Managed };
            // Suppressing the ambient scope lets both rows commit on their own before the server
            // reads them.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.Scenario>().Create(software);
                transaction.GetDao<ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "deploy-" + prefix, Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
            server.Client.CreateGroup(group);
            server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = "web1", MachineId = machine.Identifier, UsedFlag = true }, 1, null, null);
            // Set a second back, so a job stamped in the same second the test starts still counts
            // as updated after it.
            DateTime before = DateTime.Now.AddSeconds(-1);
            string output, error;

            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "show", "software"), error);
            // The listing shows the name in double quotes.
            Assert.Contains("\"app-" + prefix + "\"", output);

            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "deploy", "software", group.Name, "web1", "-s", software.Name), error);
            // The job number is the last output line; the outer Trim drops the trailing newline
            // and the inner one a "\r" left by Windows line ends.
            string job = output.Trim().Split('\n').Last().Trim();
            // Single asserts that exactly one job with that number was updated since the start.
            var finished = server.Client.EnumerateJobDetailLastUpdate(before).Single(j => j.JobNumber == job);
            Assert.Contains(software.Name, finished.Message);
            Assert.Contains(machine.Name, finished.TargetInformation);

            // The machine leaves the deployment manager, as a job of its own.
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "dpminformation", "delete", "-machine", machine.Name), error);
            job = output.Trim().Split('\n').Last().Trim();
            // The deletion job names the machine in its target information, just as the deploy job
            // did.
            Assert.Contains(machine.Name, server.Client.EnumerateJobDetailLastUpdate(before).Single(j => j.JobNumber == job).TargetInformation);
        }
    }
}
