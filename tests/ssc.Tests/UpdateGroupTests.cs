/*
 * Runs the ssc update group command, in its long form and as upgroup, against a ManagementServer,
 * and reads the group back through the server's client after each run. One test sets the priority,
 * mail and host profile. It then checks that bad values fail with their exact messages and leave
 * the stored priority alone. Last, it sets and clears the DPM web address.
 */
using System;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>update group against the management server's stand-in: a general group whose default model is a VM model.</summary>
    [Collection("console")]
    public class UpdateGroupTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void AGroupTakesItsPriorityMailAndHostProfile()
        {
            using (var server = new ManagementServer())
            {
                // A fresh GUID in the name keeps this group apart from any other group in the
                // store.
                var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "web-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
                ZenvoNor.Tests.MadeRows.Note(group.Name);
                server.Client.CreateGroupAndModel(group, new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container });
                string output, error;
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "update", "group", group.Name, "-priority", "3", "-mailto", "ops@example.org", "-p", "secret"));

                ServerGroup stored = server.Client.QueryGroupByPath(DataAccess.ViewType.GroupView, group.Name);
                Assert.Equal(3, stored.Priority);
                Assert.Equal("ops@example.org", stored.MailTo);
                // The stand-in keeps the host profile itself, not its parts.
                Assert.NotNull(server.Client.GetHostProfile(ElementType.ServerGroup, stored.Identifier));

                // An out-of-range priority fails with IllegalValueError, naming the option and the
                // value as given.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "upgroup", group.Name, "-priority", "11"));
                Assert.Equal(string.Format(Resource.IllegalValueError, "-priority", "11"), error.Trim());
                // A -pool value that names nothing known fails with ValueUnKnown.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "upgroup", group.Name, "-pool", "everywhere"));
                Assert.Equal(string.Format(Resource.ValueUnKnown, "-pool", "everywhere"), error.Trim());
                // Priority is still 3 here, so neither failed run wrote to the group.
                Assert.Equal(3, server.Client.QueryGroupByPath(DataAccess.ViewType.GroupView, group.Name).Priority);

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "upgroup", group.Name, "-dpmweb", "192.0.2.10"));
                Assert.Equal(System.Net.IPAddress.Parse("192.0.2.10"), server.Client.QueryGroupByPath(DataAccess.ViewType.GroupView, group.Name).DpmWebIpAddress);
                // Given without a value, -dpmweb clears the stored address.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "upgroup", group.Name, "-dpmweb"));
                Assert.Null(server.Client.QueryGroupByPath(DataAccess.ViewType.GroupView, group.Name).DpmWebIpAddress);
            }
        }
    }
}
