// Stand-in for the DPM (deployment manager) library that the DPM provider (004) drives through its
// wrapper ZenvoNor.Provider.DpmProvider.DpmLibWrapper: the library keeps the DPM web servers it
// talks to. This stand-in holds that list in memory for the process; only the call the provider
// makes (SetWebServer) is here.
using System.Collections.Generic;

namespace ZenvoNor.Provider.DpmProvider.DpmLibWrapper
{
    public class WinlinuxDpmApi
    {
        private static readonly Dictionary<string, DpmWebSvCon> servers = new Dictionary<string, DpmWebSvCon>();

        /// <summary>The web servers the library holds now, by address.</summary>
        public static ICollection<DpmWebSvCon> WebServers
        {
            get { lock (servers) return new List<DpmWebSvCon>(servers.Values); }
        }

        /// <summary>
        /// Registers (add) or removes the web server. Adding one that is held fails unless
        /// overwrite is set; removing one that is not held fails.
        /// </summary>
        public bool SetWebServer(DpmWebSvCon connection, bool add, bool overwrite, ref uint errorCode, ref string errorMessage)
        {
            lock (servers)
            {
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
