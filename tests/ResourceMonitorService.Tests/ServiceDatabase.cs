/*
 * Gives the service tests one shared database and one running service. The fixture creates a
 * database named after the process ID and runs the schema script in it. It then saves the
 * connection setting and a free remoting port before starting the service host. Open, Run and Rows
 * reach the tables directly, and Remote reaches the service as a console does. Dispose ends the
 * service before dropping the database.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorService.Tests
{
    /// <summary>
    /// Binds the fixture to the "service" collection, so its test classes share one instance and do
    /// not run in parallel.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceDatabase>
    {
    }

    /// <summary>
    /// A fresh resource monitor database on the SQL Server stand-in (127.0.0.1, instance RM through
    /// the SQL Browser) built by the shipped schema, rm_database.xml and rm_service_init.xml beside
    /// the tests (a free remoting port), and the service itself started on them, as its host does.
    /// </summary>
    public class ServiceDatabase : IDisposable
    {
        /// <summary>
        /// The process ID in the name keeps concurrent runs on one server from sharing a database.
        /// </summary>
        public readonly DataBaseSetting Setting = new DataBaseSetting
        {
            ServerName = "127.0.0.1",
            InstanceName = "RM",
            DataBaseName = "rmsvc" + Process.GetCurrentProcess().Id,
            ConnectOptionString = "User ID=sa;Password=sa;Connect Timeout=10;",
        };

        public readonly int Port;
        public readonly ResourceMonitorServiceHost Host;

        public ServiceDatabase()
        {
            using (SqlConnection master = Open("master"))
            {
                Run(master, "CREATE DATABASE " + Setting.DataBaseName);
            }
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rm_database.sql"));
            using (SqlConnection db = Open(Setting.DataBaseName))
            {
                // SqlCommand does not accept GO, which only separates batches for SQL tools, so
                // the script is split on lines holding just GO and each nonblank batch runs alone.
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
                {
                    Run(db, batch);
                }
            }
            new DataBaseSettingFactory().Save(Setting, null);

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The remoting port and the SSH port are saved before the host is created and started.
            new InitializedDataFactory().Save(new InitializedData { PortNo = Port, SSHPortNum = 2222 });

            Host = new ResourceMonitorServiceHost();
            Host.Start();
        }

        public void Dispose()
        {
            Host.End();
            // Pooled connections keep the database in use; clearing the pools lets DROP DATABASE
            // go through.
            SqlConnection.ClearAllPools();
            using (SqlConnection master = Open("master"))
            {
                Run(master, "DROP DATABASE " + Setting.DataBaseName);
            }
        }

        public SqlConnection Open(string database)
        {
            SqlConnection conn = new SqlConnection(string.Format("server={0}\\{1};database={2};{3}",
                Setting.ServerName, Setting.InstanceName, database, Setting.ConnectOptionString));
            conn.Open();
            return conn;
        }

        public static int Run(SqlConnection conn, string sql, params object[] values)
        {
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Opens its own connection to the test database on every call and copies each row into an
        /// object array, so the results outlive the reader.
        /// </summary>
        public List<object[]> Rows(string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (SqlConnection conn = Open(Setting.DataBaseName))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        object[] row = new object[rd.FieldCount];
                        rd.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// The service as a console reaches it: tcp://127.0.0.1:port/SystemMonitorPerformance/Service.
        /// </summary>
        public RemoteServerServiceInterface Remote()
        {
            // Activator.GetObject only builds a remoting proxy; nothing is sent until a member is
            // called.
            return (RemoteServerServiceInterface)Activator.GetObject(typeof(RemoteServerServiceInterface),
                string.Format("tcp://127.0.0.1:{0}/SystemMonitorPerformance/Service", Port));
        }
    }
}
