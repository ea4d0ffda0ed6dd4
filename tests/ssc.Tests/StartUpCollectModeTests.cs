/*
 * Runs startup-collect-mode straight against the configuration database, with no ManagementServer.
 * The constructor calls Database.Prepare before every test. StoredMode reads the GeneralParameter
 * row "Startup_Collect_Mode" back through a Cmdb transaction. One test checks what ON and off
 * store; the other checks the errors for an unknown word and for a second value.
 */
using System;
using Xunit;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// startup-collect-mode writes the configuration database itself (no management server):
    /// the setting frmConfig writes points at the SQL Server stand-in, where pvminf is created
    /// from the shipped schema script.
    /// </summary>
    [Collection("console")]
    public class StartUpCollectModeTests
    {
        private readonly CommandTable ssc = new CommandTable();

        public StartUpCollectModeTests()
        {
            // Runs once per test, because xUnit builds a new instance for each.
            Database.Prepare();
        }

        private static string StoredMode()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var parameter = transaction.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Read("Startup_Collect_Mode");
                // Gives null when the row is absent rather than failing.
                return parameter == null ? null : parameter.Value;
            }
        }

        [Fact]
        public void OnAndOffAreStoredInTheConfigurationDatabase()
        {
            string output, error;
            // ON is stored as "CollectAll".
            Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "startup-collect-mode", "ON"));
            Assert.Equal("CollectAll", StoredMode());
            // The command also accepts three separate words and a lower-case value; off is stored
            // as "false".
            Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "startup", "collect", "mode", "off"));
            Assert.Equal("false", StoredMode());
        }

        [Fact]
        public void AnUnknownModeOrASecondValueIsRefused()
        {
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "startup-collect-mode", "maybe"));
            Assert.Equal(string.Format(Resource.ValueUnKnown, "Parameter", "maybe"), error.Trim());
            // Two values are refused as a wrong parameter count, before either value is looked at.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "startup-collect-mode", "on", "off"));
            Assert.Equal(Resource.ParameterNumberError, error.Trim());
        }
    }
}
