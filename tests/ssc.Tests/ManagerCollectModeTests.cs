/*
 * Runs the manager-collect-mode command against a manager made through the server client. It
 * checks both the listing and the lookup by type and host name. One call with no arguments lists
 * every manager with its collect mode in fixed-width columns. Calls that name a type look the
 * manager up as "type/host", and three failing forms pin down the parameter-count and not-found
 * messages.
 */
using System;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>manager-collect-mode against the management server's stand-in.</summary>
    [Collection("console")]
    public class ManagerCollectModeTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void ManagersAreListedWithTheirModeAndFoundByTypeAndName()
        {
            using (var server = new ManagementServer())
            {
                // Eight hex characters of a GUID give a host name that is unique to the run.
                string host = "vc-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                ZenvoNor.Tests.MadeRows.Note(host);
                // RefreshAllTarget = true is what the listing is expected to show as "on".
                server.Client.CreateManager(new Manager { Type = ManagerType.VirtualCenter, HostName = host, ProductName = "vCenter", RefreshAllTarget = true }, Guid.NewGuid());
                string output, error;
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "manager-collect-mode"));
                // Columns are left-aligned, 35 wide for the product name and 24 for the host, then
                // the mode.
                Assert.Contains(string.Format("{0, -35} {1, -24} {2}", "vCenter", host, "on"), output);

                // A manager type known by a host name needs it; one of the management server's own takes "localhost".
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "manager", "collect", "mode", "VirtualCenter", "off"));
                Assert.Equal(Resource.ParameterNumberError, error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "manager-collect-mode", "VirtualCenter", "other-" + host, "off"));
                // The not-found text joins type and host with a slash.
                Assert.Equal(string.Format(Resource.NotFound3, "VirtualCenter/other-" + host), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "manager-collect-mode", "Symmetrix", "off"));
                // With no host given, Symmetrix is looked up as "Symmetrix/localhost".
                Assert.Equal(string.Format(Resource.NotFound3, "Symmetrix/localhost"), error.Trim());
            }
        }
    }
}
