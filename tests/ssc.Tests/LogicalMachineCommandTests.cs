/*
 * Builds a Linux general group with one host, blade, through a ManagementServer that each instance
 * creates and disposes. It then drives the logical machine profile commands under both the full
 * name and the alias lm. The first create-profile stores the profile name, the -m name and the
 * -uuid value on the host. A second create-profile fails without -force and replaces the profile
 * with it. delete-profile leaves GetLogicalMachineProfile returning null.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The logical machine profile commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class LogicalMachineCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        [Fact]
        public void AHostTakesALogicalMachineProfileReplacedOnlyByForceAndLosesIt()
        {
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "lm-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
            ZenvoNor.Tests.MadeRows.Note(group.Name);
            server.Client.CreateGroup(group);
            server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = "blade" }, 1, null, null);
            // The group holds only blade, so Single returns its definition, whose Identifier keys
            // the profile lookups.
            Guid host = server.Client.EnumerateServerDefinitionOfGroup(group.Identifier).Single().Identifier;
            Guid uuid = Guid.NewGuid();
            string output, error;

            // The UUID is passed in Guid's default string form and must come back equal in
            // ComputerSystemProfile.Uuid.
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "logicalmachine", "create-profile", group.Name, "blade", "lm-profile", "-m", "manager-1", "-uuid", uuid.ToString()), error);
            MachineProfile profile = server.Client.GetLogicalMachineProfile(host);
            Assert.Equal("lm-profile", profile.ProfileName);
            Assert.Equal("manager-1", profile.ComputerSystemProfile.Name);
            Assert.Equal(uuid, profile.ComputerSystemProfile.Uuid);

            // The host already has a profile, so create-profile under the alias lm is refused
            // without -force.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "lm", "create-profile", group.Name, "blade", "other", "-m", "manager-2", "-uuid", Guid.NewGuid().ToString()));
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "lm", "create-profile", group.Name, "blade", "other", "-m", "manager-2", "-uuid", Guid.NewGuid().ToString(), "-force"), error);
            // The name manager-2 confirms that -force replaced the earlier profile.
            Assert.Equal("manager-2", server.Client.GetLogicalMachineProfile(host).ComputerSystemProfile.Name);

            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "logicalmachine", "delete-profile", group.Name, "blade"), error);
            Assert.Null(server.Client.GetLogicalMachineProfile(host));
        }
    }
}
