/*
 * Drives the dependency commands through Ssc.Run against a ManagementServer that each test
 * instance creates and disposes. A general Linux group with hosts web and db is made through
 * server.Client. A dependency setting is then created, updated and shown. A web-to-db dependency
 * is added, refused when added again, deleted, and added back the other way round. Finally the
 * setting itself is deleted, after which show can no longer find it by name.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The dependency commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class DependencyCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        /// <summary>
        /// Asserts the exit code, with the command line and the error text as the failure message.
        /// It returns stdout on success and the trimmed stderr otherwise, so error checks can
        /// compare whole messages.
        /// </summary>
        private string Run(int expected, params string[] args)
        {
            string output, error;
            Assert.True(expected == Ssc.Run(ssc, out output, out error, args), string.Join(" ", args) + ": " + error);
            return expected == Program.Success ? output : error.Trim();
        }

        [Fact]
        public void AHostDependsOnAnotherUnderASettingUntilTheDependencyOrTheSettingIsDeleted()
        {
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "dep-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
            ZenvoNor.Tests.MadeRows.Note(group.Name);
            server.Client.CreateGroup(group);
            server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = "web" }, 1, null, null);
            server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = "db" }, 1, null, null);
            // The eight-hex-digit random suffix keeps the setting name distinct from one run to
            // the next.
            string setting = "order-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            Run(Program.Success, "dependency", "create-setting", setting);
            Run(Program.Success, "dependency", "update-setting", setting, "-auto", "1000");
            Assert.Contains(setting + ",udre,u---,----", Run(Program.Success, "dependency", "show-setting"));

            Run(Program.Success, "dependency", "add", setting, group.Name + "/web", group.Name + "/db");
            Assert.Contains(group.Name + "/web," + group.Name + "/db", Run(Program.Success, "dependency", "show", setting));
            // Adding the same web/db pair a second time must end in Program.Error, so a duplicate
            // is refused rather than ignored.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out _, out _, "dependency", "add", setting, group.Name + "/web", group.Name + "/db"));

            Run(Program.Success, "dependency", "delete", setting, group.Name + "/web", group.Name + "/db");
            Assert.DoesNotContain(group.Name + "/web", Run(Program.Success, "dependency", "show", setting));

            // The pair is added back reversed, db before web, so the setting still holds a
            // dependency when delete-setting runs; the delete succeeds with rows present.
            Run(Program.Success, "dependency", "add", setting, group.Name + "/db", group.Name + "/web");
            Run(Program.Success, "dependency", "delete-setting", setting);
            Assert.DoesNotContain(server.Client.EnumerateDependencySetting(), s => s.Name == setting);
            // Once the setting is gone, show fails with NotFound formatted with "DependencyName"
            // and the setting's name.
            Assert.Equal(string.Format(Resource.NotFound, "DependencyName", setting), Run(Program.Error, "dependency", "show", setting));
        }
    }
}
