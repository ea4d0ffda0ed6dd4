/*
 * Starts the ManagementServerStandIn process that the host talks to, once per HostFixture. Before
 * that, the database is prepared once per test process. Prepare points a Mono registry location,
 * private to this process, at SQL Server and runs pvminf.sql to build the database. Child
 * processes inherit the environment variable, so the management server reads the same settings.
 * Each instance then copies the server's build output to a temporary folder and moves both of its
 * endpoints onto free loopback ports. It waits for two start-up lines before returning.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The configuration database pvminf on the SQL Server stand-in (127.0.0.1:1433), named in a Mono
    /// registry of this run that the processes started here inherit, and the management server's
    /// stand-in (ManagementServer.exe from a copy of its output) on free ports of 127.0.0.1.
    /// </summary>
    internal sealed class ManagementServerStandIn : IDisposable
    {
        /// <summary>
        /// Guards the one-time Prepare; being static, it holds across every instance in this test
        /// process.
        /// </summary>
        private static readonly object PrepareLock = new object();
        private static bool prepared;

        private readonly Process process;
        private readonly string folder;

        /// <summary>The stand-in's folder (where it reads the resource monitor's database setting, rm_database.xml).</summary>
        public string Folder { get { return folder; } }

        /// <summary>The stand-in's basicHttpBinding address.</summary>
        public string Address { get; private set; }

        public ManagementServerStandIn(string root)
        {
            lock (PrepareLock)
            {
                // prepared is set only after Prepare returns, so a failed Prepare is tried again
                // by the next instance.
                if (!prepared)
                {
                    Prepare();
                    prepared = true;
                }
            }
            folder = Path.Combine(Path.GetTempPath(), "managementserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(Path.Combine(root, "stubs", "ManagementServer", "bin", "Debug")))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            // Fixed here so HostFixture can write the same address into the host's config.
            Address = "http://127.0.0.1:" + FreePort() + "/UniversalConnectorServer";
            string config = Path.Combine(folder, "ManagementServer.exe.config");
            // Both endpoints, net.tcp and HTTP, are moved off their fixed ports onto free ones.
            File.WriteAllText(config, File.ReadAllText(config)
                .Replace("net.tcp://127.0.0.1:26102/", "net.tcp://127.0.0.1:" + FreePort() + "/")
                .Replace("http://127.0.0.1:8732/UniversalConnectorServer", Address));

            process = Process.Start(new ProcessStartInfo("mono", "ManagementServer.exe")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Two lines are awaited, one per endpoint, each within 30 seconds.
            for (int opened = 0; opened < 2; opened++)
            {
                var read = System.Threading.Tasks.Task.Run(() => process.StandardOutput.ReadLine());
                string line = read.Wait(30000) ? read.Result : null;
                if (line == null || !line.StartsWith("Management server stand-in listening on"))
                {
                    // Kills the process and removes the folder before throwing, since the caller
                    // never gets this instance to dispose.
                    Dispose();
                    throw new InvalidOperationException("management-server stand-in did not start: " + line);
                }
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a port, which is released at once so the child process can
            // bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Prepare()
        {
            // Keyed by process id under the temp folder so concurrent runs keep separate settings;
            // it is set before any Registry call and before any process starts.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "wc-tests-registry-" + Process.GetCurrentProcess().Id));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer"))
            {
                key.SetValue("HostName", "127.0.0.1");
                key.SetValue("InstanceName", "SQLEXPRESS");
                key.SetValue("Account", "sa");
                key.SetValue("Password", ZenvoNor.Encoding.Encode("sa"));
                key.SetValue("WindowsAuthentication", 0);
            }
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pvminf.sql"));
            // Up to five attempts, one second apart; the filter catches attempts 1 to 4, so the
            // fifth SqlException propagates.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    using (var command = new SqlCommand(script, connection))
                    {
                        connection.Open();
                        command.ExecuteNonQuery();
                    }
                    return;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        public void Dispose()
        {
            // Kill throws for a process that has already exited; that is ignored so the folder is
            // still removed.
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit(5000);
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
