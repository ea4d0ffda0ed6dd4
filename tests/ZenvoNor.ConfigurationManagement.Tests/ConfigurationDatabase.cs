using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ZenvoNor.ConfigurationManagement.Tests
{
    /// <summary>
    /// Points the configuration-DB setting (the registry key frmConfig writes) at the SQL Server
    /// stand-in on this machine and creates pvminf there from the shipped schema script.
    /// </summary>
    public class ConfigurationDatabase
    {
        static ConfigurationDatabase()
        {
            // Mono's registry in a folder of this test run, so the setting written here is this run's.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "cmdb-tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        public ConfigurationDatabase()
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
            // Other test projects may create pvminf at the same time; the script's guards let a
            // second run succeed once theirs has finished.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    {
                        connection.Open();
                        using (SqlCommand command = new SqlCommand(script, connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    return;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }
    }

    [CollectionDefinition("pvminf")]
    public class ConfigurationDatabaseCollection : ICollectionFixture<ConfigurationDatabase>
    {
    }
}
