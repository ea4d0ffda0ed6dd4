// Stand-in for the DPM (deployment manager) library that the DPM provider (004) drives through its
// wrapper ZenvoNor.Provider.DpmProvider.DpmLibWrapper: the library keeps the DPM web servers it
// talks to. This stand-in keeps that list in a file (DPM_LIBRARY_INVENTORY, default
// winlinuxdpm-webservers.txt in the temporary folder; one "address port user password" a line);
// only the call the provider makes (SetWebServer) is here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenvoNor.Provider.DpmProvider.DpmLibWrapper
{
    public class WinlinuxDpmApi
    {
        private static readonly object fileLock = new object();

        private static string InventoryPath
        {
            get { return Environment.GetEnvironmentVariable("DPM_LIBRARY_INVENTORY") ?? Path.Combine(Path.GetTempPath(), "winlinuxdpm-webservers.txt"); }
        }

        /// <summary>The web servers the library holds now.</summary>
        public static ICollection<DpmWebSvCon> WebServers
        {
            get { lock (fileLock) return Load().Values.ToList(); }
        }

        private static Dictionary<string, DpmWebSvCon> Load()
        {
            var servers = new Dictionary<string, DpmWebSvCon>();
            if (File.Exists(InventoryPath))
            {
                foreach (string[] f in File.ReadAllLines(InventoryPath).Select(l => l.Split(' ')).Where(f => f.Length == 4))
                {
                    servers[f[0]] = new DpmWebSvCon { Address = f[0], Port = int.Parse(f[1]), UserName = f[2], Password = f[3] };
                }
            }
            return servers;
        }

        /// <summary>
        /// Registers (add) or removes the web server. Adding one that is held fails unless
        /// overwrite is set; removing one that is not held fails.
        /// </summary>
        public bool SetWebServer(DpmWebSvCon connection, bool add, bool overwrite, ref uint errorCode, ref string errorMessage)
        {
            lock (fileLock)
            {
                Dictionary<string, DpmWebSvCon> servers = Load();
                bool held = servers.ContainsKey(connection.Address);
                if (add && held && !overwrite)
                {
                    errorCode = 1;
                    errorMessage = "The web server " + connection.Address + " is already registered.";
                    return false;
                }
                if (!add && !held)
                {
                    errorCode = 2;
                    errorMessage = "The web server " + connection.Address + " is not registered.";
                    return false;
                }
                if (add)
                {
                    servers[connection.Address] = connection;
                }
                else
                {
                    servers.Remove(connection.Address);
                }
                File.WriteAllLines(InventoryPath, servers.Values.Select(c => string.Join(" ", c.Address, c.Port, c.UserName, c.Password)).ToArray());
                errorCode = 0;
                errorMessage = "";
                return true;
            }
        }
    }

    /// <summary>Stand-in for the DPM library's web server connection settings.</summary>
    public class DpmWebSvCon
    {
        public string Address { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
