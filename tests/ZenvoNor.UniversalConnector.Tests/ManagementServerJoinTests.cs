using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Transactions;
using Caltetix.UniversalConnectorService;
using Microsoft.Win32;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.UniversalConnector.Tests
{
    /// <summary>
    /// The client reaches the configuration database through the management server (its stand-in,
    /// hosted here on a free port of this machine, pvminf on the SQL Server stand-in).
    /// </summary>
    public class ManagementServerJoinTests
    {
        static ManagementServerJoinTests()
        {
            // Mono's registry in a folder of this test run, so the setting written here is this run's.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "uc-tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        public ManagementServerJoinTests()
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
            // Other test projects may create pvminf at the same time; the script's guards let a second run succeed.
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

        [Fact]
        public void GroupCreatedInTheDatabaseIsListedByTheClient()
        {
            string name = "join-" + Guid.NewGuid().ToString("N");
            // Mono's net.tcp channels leave an ambient System.Transactions transaction on the thread that
            // opens them (an earlier test's thread too), which the unit of work would enlist in.
            using (new TransactionScope(TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.ServerGroup>().Create(new Model.ServerGroup { Name = name, Type = ServerGroupType.Category, Description = "made by the Dao" });
                transaction.Commit();
            }
            using (ServiceHost host = OpenServer())
            {
                var client = new UniversalConnectorServerClient(new NetTcpBinding(SecurityMode.None), host.Description.Endpoints[0].Address);

                Model.ServerGroup listed = client.EnumerateGroupTop().Single(g => g.Name == name);
                Model.ServerGroup byPath = client.QueryGroupByPath(DataAccess.ViewType.GroupView, name);

                Assert.Equal("made by the Dao", listed.Description);
                Assert.Equal(listed.Identifier, byPath.Identifier);
                client.DeleteGroup(listed.Identifier);
                client.Close();
            }
        }

        [Fact]
        public void UnknownGroupPathArrivesAsTheArgumentFaultItsCallersCatch()
        {
            using (ServiceHost host = OpenServer())
            {
                var client = new UniversalConnectorServerClient(new NetTcpBinding(SecurityMode.None), host.Description.Endpoints[0].Address);

                Assert.Throws<FaultException<ArgumentException>>(() => client.QueryGroupByPath(DataAccess.ViewType.GroupView, "no-such-" + Guid.NewGuid().ToString("N")));
                client.Close();
            }
        }

        /// <summary>The stand-in on a free port of this machine.</summary>
        private static ServiceHost OpenServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var host = new ServiceHost(ManagementServer.ServiceType.Build());
            host.AddServiceEndpoint(typeof(IUniversalConnectorServer), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + port + "/UniversalConnectorServer");
            host.Open();
            return host;
        }
    }
}
