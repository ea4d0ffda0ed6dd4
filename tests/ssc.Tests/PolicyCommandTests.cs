/*
 * Runs the console's policy commands through Ssc.Run against a ManagementServer, and checks the
 * results through that server's Client. The first test builds a policy with one event and one
 * ordered action that has one parameter. It exports the policy to a temporary file, deletes it,
 * imports the file again and checks that the copy carries every part under a new identifier. The
 * second test gives a group a policy and a priority through "update group", then clears the policy
 * by passing -policy with no value. The CommandTable and the server are the only state the tests
 * share, and each test instance gets its own.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The policy commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class PolicyCommandTests : IDisposable
    {
        /// <summary>
        /// Passed to every Ssc.Run call; xUnit builds a new class instance per test, so each test
        /// gets a fresh table.
        /// </summary>
        private readonly CommandTable ssc = new CommandTable();

        /// <summary>
        /// Created with the test instance and released in Dispose, so each test talks to its own
        /// server.
        /// </summary>
        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        [Fact]
        public void APolicyIsExportedWithItsEventsAndActionsAndImportedAgain()
        {
            // An eight-character slice of a new Guid keeps the name unique across runs, which the
            // Single lookups by name below depend on.
            string name = "policy-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A policy and one event of it, as the web console's policy pages make them.
            server.Client.CreatePolicy(new Model.Policy { Name = name, Description = "restart on failure" }, null);
            Model.Policy policy = server.Client.EnumeratePolicy().Single(p => p.Name == name);
            var order = new PolicyActionOrder { PolicyAction = new PolicyAction { ActionIndex = 0, Action = "Reboot", Description = "reboot the machine" } };
            order.Parameters.Add(new PolicyParameters { Parameter = "wait", ParameterIndex = 0, Description = "seconds" });
            // The order list holds one action with one parameter, which is exactly what the import
            // checks below expect to find again.
            server.Client.AddPolicyOrder(policy.Identifier, new PolicySetting { ProviderId = "SystemMonitorEvent", EventId = "Down", Description = "machine down" }, new[] { order });

            // GetTempFileName creates an empty file, which the export then fills.
            string file = Path.GetTempFileName();
            string output, error;
            try
            {
                // The export has to run before the delete, since the file is the only copy left
                // once the policy is gone; the error text becomes the assertion message.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "export", "policy", file, name), error);
                server.Client.DeletePolicy(policy);
                Assert.DoesNotContain(server.Client.EnumeratePolicy(), p => p.Name == name);

                // The original was deleted just above, so this import rebuilds the policy from the
                // file alone.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "import", "policy", file), error);
                // A second import finds the name in use.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "import", "policy", file));
            }
            finally
            {
                // The file is deleted even when an assertion fails; the checks after this block
                // read only the server.
                File.Delete(file);
            }

            Model.Policy imported = server.Client.EnumeratePolicy().Single(p => p.Name == name);
            // A different identifier shows that the import created a new policy rather than
            // bringing back the deleted row.
            Assert.NotEqual(policy.Identifier, imported.Identifier);
            Assert.Equal("restart on failure", imported.Description);
            // The keys are the policy's events and each value is that event's ordered actions;
            // Single on both asserts that exactly one of each came back.
            var events = server.Client.GetPolicyActionOrder(imported.Identifier);
            Assert.Equal("machine down", events.Keys.Single().Description);
            PolicyActionOrder action = events.Values.Single().Single();
            Assert.Equal("Reboot", action.PolicyAction.Action);
            Assert.Equal("wait", action.Parameters.Single().Parameter);
            server.Client.DeletePolicy(imported);
        }

        [Fact]
        public void AGroupIsGivenAPolicyAndLosesIt()
        {
            string name = "policy-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            server.Client.CreatePolicy(new Model.Policy { Name = name }, null);
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "pol-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
            ZenvoNor.Tests.MadeRows.Note(group.Name);
            server.Client.CreateGroupAndModel(group, new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container });
            string output, error;

            // A single update both attaches the named policy and sets the group's priority, and
            // both are read back through the Client.
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "update", "group", group.Name, "-policy", name, "-priority", "4"), error);
            Assert.Equal(name, server.Client.EnumeratePolicyOfGroup(group.Identifier).Single().Name);
            Assert.Equal(4, server.Client.QueryGroup(group.Identifier).Priority);

            // The same -policy option with no value after it detaches the policy, leaving the
            // group with none.
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "update", "group", group.Name, "-policy"), error);
            Assert.Empty(server.Client.EnumeratePolicyOfGroup(group.Identifier));
        }
    }
}
