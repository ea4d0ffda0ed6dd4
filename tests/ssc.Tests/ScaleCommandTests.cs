using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>scaleout, machine backup, dpm-location notify and scalein against the management server's stand-in: a machine of the group's pool put to work on its free host, backed up, and taken back.</summary>
    [Collection("console")]
    public class ScaleCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void ScaleOutRunsAPoolMachineOnAFreeHostAndScaleInTakesItBack()
        {
            using (var server = new ManagementServer())
            {
                var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "web-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
                ZenvoNor.Tests.MadeRows.Note(group.Name);
                server.Client.CreateGroup(group);
                server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = "h" }, 1, null, null);
                var machine = new Model.Machine { Identifier = Guid.NewGuid(), Name = "pm-" + Guid.NewGuid().ToString("N"), Type = MachineType.Server, ManagedStatus = ManagedStatus.Managed };
                ZenvoNor.Tests.MadeRows.Note(machine.Name);
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<Dao.Machine>().Create(machine);
                    transaction.Commit();
                }
                server.Client.ResourceToGroupPool(group.Identifier, new[] { machine.Identifier });
                string output, error;

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "scaleout", group.Name), error);
                Assert.Equal(machine.Identifier, server.Client.EnumerateServerDefinitionOfGroup(group.Identifier).Single().MachineId);
                Assert.Equal(RunningStatus.On, server.Client.QueryMachine(machine.Identifier).RunningStatus);
                // The group has no free host any more.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "scaleout", group.Name));
                // The running machine is backed up by its host's name: a finished job.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "machine", "backup", group.Name, "-host", "h"), error);
                Assert.Contains(server.Client.EnumerateJobHistoryByModel(machine.Identifier, machine.Name, ElementType.Machine, Guid.Empty, false, 10), j => j.JobNumber == output.Trim() && j.Situation == "Completed");
                // The deployment manager is told where the group's machine runs: a job over it too.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "dpm-location", "notify", group.Name), error);
                Assert.Contains(server.Client.EnumerateJobHistoryByModel(machine.Identifier, machine.Name, ElementType.Machine, Guid.Empty, false, 10), j => j.JobNumber == output.Trim());

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "scalein", group.Name), error);
                Assert.Equal(Guid.Empty, server.Client.EnumerateServerDefinitionOfGroup(group.Identifier).Single().MachineId);
                Assert.Contains(server.Client.EnumeratePoolMachineDetailByServerGroupId(group.Identifier, Guid.Empty), d => d.Identifier == machine.Identifier);
            }
        }
    }
}
