/*
 * Tests the smart group commands through Ssc.Run against a ManagementServer, using two machines
 * written directly through the Dao layer. A smart group is created with one condition, then
 * narrowed by a second condition joined with And. Its detailed view is checked, and it is then
 * exported, deleted and imported again. Each step checks which machine identifiers the group
 * selects through the server's Client. The Run helper turns any failing command into a test
 * failure that shows the command line and its error.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The smart group commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class SmartGroupCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        /// <summary>
        /// Returns stdout so callers can inspect shown text; any result other than Success fails
        /// the test.
        /// </summary>
        private string Run(params string[] args)
        {
            string output, error;
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, args), string.Join(" ", args) + ": " + error);
            return output;
        }

        private static Guid NewMachine(string name)
        {
            var machine = new Model.Machine { Identifier = Guid.NewGuid(), Name = name, ManagedStatus = ManagedStatus.Managed };
            // Suppressing the ambient System.Transactions scope makes the Cmdb transaction commit
            // on its own, so the machine exists for the server before the commands run.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            return machine.Identifier;
        }

        [Fact]
        public void ASmartGroupSelectsTheMachinesOfItsConditionsAndIsExportedDeletedAndImported()
        {
            string prefix = Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(prefix);
            Guid web = NewMachine("web-" + prefix);
            Guid db = NewMachine("db-" + prefix);
            // The group is made directly under resource:\, which is the folder the import below
            // targets.
            string path = @"resource:\sg-" + prefix;

            // Both machine names end with the prefix, so both are selected.
            Run("create", "smartgroup", path, "-target", "MachineName", "-formula", "EndsWith", "-value", prefix);
            // Both sides are sorted because the order of the enumeration is not part of what is
            // tested.
            Assert.Equal(new[] { db, web }.OrderBy(g => g), server.Client.EnumerateMachineIdBySmartGroupPath("", path).OrderBy(g => g));
            // A second create on the same path adds a condition joined with And; "db-..." does not
            // begin with "web", so only web remains.
            Run("create", "smartgroup", path, "-target", "MachineName", "-formula", "BeginsWith", "-value", "web", "-join", "And");
            Assert.Equal(new[] { web }, server.Client.EnumerateMachineIdBySmartGroupPath("", path));

            string shown = Run("show", "smartgroup", path, "-detail");
            Assert.Contains("sg-" + prefix, shown);
            Assert.Contains("[[And]]", shown);
            Assert.Contains("BeginsWith", shown);

            string file = Path.GetTempFileName();
            try
            {
                Run("export", "smartgroup", file, path);
                Run("delete", "smartgroup", path);
                // After the delete, a plain show of the path no longer lists the group.
                Assert.DoesNotContain("sg-" + prefix, Run("show", "smartgroup", path));
                // Importing into resource:\ recreates sg-prefix at the same path, and the check
                // below shows its And condition came back too.
                Run("import", "smartgroup", file, @"resource:\");
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Equal(new[] { web }, server.Client.EnumerateMachineIdBySmartGroupPath("", path));
            Run("delete", "smartgroup", path, "-lump");
            // After the delete with -lump, no smart group is left under the path.
            Assert.Empty(server.Client.EnumerateSmartGroup(path));
        }
    }
}
