// Stand-in for Microsoft SQL Server (the configuration and resource monitor databases): listens on
// 127.0.0.1, speaks enough TDS for System.Data.SqlClient, answers the SQL Browser's instance query on
// UDP 1434, and hands the SQL to SQLite (one file per database in the data folder).
// Usage: SqlServerStub [port=1433] [data folder=./sqlstub-data] [browser port=1434, 0 = none]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStub
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            string data = Path.GetFullPath(args.Length > 1 ? args[1] : "sqlstub-data");
            int browserPort = args.Length > 2 ? int.Parse(args[2]) : 1434;
            Directory.CreateDirectory(data);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            if (browserPort > 0)
                new Thread(() => Browser(browserPort, port)) { IsBackground = true }.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + port + ", data in " + data);
            int spid = 50;
            while (true)
            {
                TcpClient client;
                // A failed accept (e.g. out of file handles) costs that client, not the server.
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException e) { Console.WriteLine("accept: " + e.Message); Thread.Sleep(100); continue; }
                var session = new TdsSession(client, data, Interlocked.Increment(ref spid));
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        // SQL Server Browser (SSRP): any instance name is answered with this server's TCP port.
        static void Browser(int browserPort, int port)
        {
            UdpClient udp;
            try { udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, browserPort)); }
            catch (SocketException e) { Console.WriteLine("browser port " + browserPort + ": " + e.Message); return; }
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] req = udp.Receive(ref from);
                if (req.Length == 0 || req[0] < 2 || req[0] > 4) continue;
                string inst = req[0] == 4 ? Encoding.ASCII.GetString(req, 1, req.Length - 1).TrimEnd('\0') : "MSSQLSERVER";
                byte[] text = Encoding.ASCII.GetBytes("ServerName;" + Environment.MachineName + ";InstanceName;" + inst
                    + ";IsClustered;No;Version;14.0.1000.169;tcp;" + port + ";;");
                var resp = new byte[text.Length + 3];
                resp[0] = 5;
                resp[1] = (byte)text.Length;
                resp[2] = (byte)(text.Length >> 8);
                Buffer.BlockCopy(text, 0, resp, 3, text.Length);
                udp.Send(resp, resp.Length, from);
            }
        }
    }
}
