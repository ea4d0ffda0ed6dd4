using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Caltetix.UniversalConnectorService;
using Microsoft.Win32;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The configuration database pvminf on the SQL Server stand-in (127.0.0.1:1433), named in a Mono
    /// registry of this run that the host process inherits, and the management server's stand-in on a
    /// free port over basicHttpBinding, as the host's config reaches it.
    /// </summary>
    internal static class ManagementServerStandIn
    {
        public static ServiceHost Open()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "wc-tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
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
                    using (var command = new SqlCommand(script, connection))
                    {
                        connection.Open();
                        command.ExecuteNonQuery();
                    }
                    break;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var address = new Uri("http://127.0.0.1:" + port + "/UniversalConnectorServer");
            var host = new ServiceHost(ManagementServer.ServiceType.Build(), address);
            var behavior = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
            behavior.InstanceContextMode = InstanceContextMode.PerCall;
            behavior.ConcurrencyMode = ConcurrencyMode.Multiple;
            behavior.IncludeExceptionDetailInFaults = true;
            host.AddServiceEndpoint(typeof(IUniversalConnectorServer), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "");
            host.Open();
            return host;
        }
    }
}
