using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ZenvoNor.Tests
{
    /// <summary>
    /// The configuration DB the server hands the parts under test: the SQL Server stand-in on this
    /// machine, named in this run's own Mono registry (the key frmConfig writes), with pvminf made
    /// from the shipped script. Other test projects may create pvminf at the same time; the
    /// script's guards let a second run succeed once theirs has finished.
    /// </summary>
    public class ConfigurationDatabase
    {
        internal const string ConnectionString = @"Data Source=127.0.0.1\SQLEXPRESS;Initial Catalog=pvminf;User ID=sa;Password=sa";

        static ConfigurationDatabase()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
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
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    {
                        connection.Open();
                        using (var command = new SqlCommand(script, connection))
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
