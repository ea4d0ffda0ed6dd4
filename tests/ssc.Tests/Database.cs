using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The configuration database of the tests: the setting frmConfig writes (in Mono's registry
    /// of this test run) points at the SQL Server stand-in, where pvminf is created from the
    /// shipped schema script.
    /// </summary>
    internal static class Database
    {
        static Database()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "ssc-tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        public static void Prepare()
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
    }
}
