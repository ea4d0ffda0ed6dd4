/*
 * Checks the monitoring profile commands through the server client: creating a profile from a
 * source profile, deleting several profiles in one call, and setting a profile on a server group.
 * Each test instance gets its own server, and xUnit disposes it after the test. The shared Run
 * helper fails the test with the command line and its error text whenever a command does not
 * succeed.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The monitoring profile commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class MonitoringProfileCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        /// <summary>
        /// Made when xUnit constructs the class for each test and released in Dispose, so no test
        /// sees another's server.
        /// </summary>
        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        private void Run(params string[] args)
        {
            string output, error;
            // The assert message holds the joined arguments, so a failure shows which command
            // broke.
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, args), string.Join(" ", args) + ": " + error);
        }

        [Fact]
        public void AProfileIsCreatedCopiedWithItsSettingsAndDeleted()
        {
            string name = "mon-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A profile with a setting, as the web console's profile page makes one.
            server.Client.CreateMonitoringProfile(new MonitoringProfile { Name = name + "-base", MonitoringSettings = new[] { new MonitoringSetting { Name = "CPU Usage (%)", MetricId = 1, Interval = 5, Enabled = true } } });

            // "-source" copies the base profile's settings into the new one, and "-perfinfo" then
            // sets interval 00:30 on metric id 1.
            Run("monitoringprofile", "create", name, "-description", "web servers", "-source", name + "-base", "-perfinfo", "id=1,interval=00:30");
            MonitoringProfile created = server.Client.EnumerateReferenceMonitoringProfile().Single(p => p.Name == name);
            Assert.Equal("web servers", created.Description);
            MonitoringSetting setting = created.MonitoringSettings.Single();
            Assert.Equal("CPU Usage (%)", setting.Name);
            // The 00:30 interval is stored as 1800, which is 30 minutes in seconds, replacing the
            // base profile's 5.
            Assert.Equal(1800, setting.Interval);

            // One delete call takes both names, so the copy and its base go together.
            Run("monitoringprofile", "delete", name, name + "-base");
            Assert.DoesNotContain(server.Client.EnumerateReferenceMonitoringProfile(), p => p.Name.StartsWith(name));
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "monitoringprofile", "delete", name));
            // Deleting a name that no longer exists fails with NoDeleteAllMonitoringProfile, not a
            // not-found message.
            Assert.Equal(Resource.NoDeleteAllMonitoringProfile, error.Trim());
        }

        [Fact]
        public void AProfileSetOnAGroupIsDeletedByItsNameAndTheGroupKeepsItsCopy()
        {
            string name = "mon-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // An empty settings array rather than null, for a profile with no metrics.
            server.Client.CreateMonitoringProfile(new MonitoringProfile { Name = name, Enabled = true, MonitoringSettings = new MonitoringSetting[0] });
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = name + "-group", Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
            server.Client.CreateGroup(group);
            // The finally block removes the group even when an assert fails.
            try
            {
                Run("monitoringprofile", "set", group.Name, name);
                Assert.Equal(name, server.Client.GetMonitoringProfile(ElementType.ServerGroup, group.Identifier).Name);

                Run("monitoringprofile", "delete", name);
                Assert.DoesNotContain(server.Client.EnumerateReferenceMonitoringProfile(), p => p.Name == name);
                // The group still reports the profile by name after the reference profile is
                // deleted, so set gave it its own copy.
                Assert.Equal(name, server.Client.GetMonitoringProfile(ElementType.ServerGroup, group.Identifier).Name);
            }
            finally
            {
                server.Client.DeleteGroup(group.Identifier);
            }
        }
    }
}
