using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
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
        static StartUpCollectModeTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "ssc-tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        private readonly CommandTable ssc = new CommandTable();

        public StartUpCollectModeTests()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer"))
            {
                key.SetValue("HostName", "127.0.0.1");
                key.SetValue("InstanceName", "SQLEXPRESS");
                key.SetValue("Account", "sa");
                key.SetValue("Password", ZenvoNor.Encoding.Encode("sa"));
                key.SetValue("WindowsAuthentication", 0);
            }
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pvminf.sql"));
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    {
                        connection.Open();
                        new SqlCommand(script, connection).ExecuteNonQuery();
                    }
                    return;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        private static string StoredMode()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var parameter = transaction.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Read("Startup_Collect_Mode");
                return parameter == null ? null : parameter.Value;
            }
        }

        [Fact]
        public void OnAndOffAreStoredInTheConfigurationDatabase()
        {
            string output, error;
            Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "startup-collect-mode", "ON"));
            Assert.Equal("CollectAll", StoredMode());
            Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "startup", "collect", "mode", "off"));
            Assert.Equal("false", StoredMode());
        }

        [Fact]
        public void AnUnknownModeOrASecondValueIsRefused()
        {
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "startup-collect-mode", "maybe"));
            Assert.Equal(string.Format(Resource.ValueUnKnown, "Parameter", "maybe"), error.Trim());
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "startup-collect-mode", "on", "off"));
            Assert.Equal(Resource.ParameterNumberError, error.Trim());
        }
    }
}
