using System;
using System.IO;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The CLARiX that the Navisphere CLI stand-in (stubs/NaviCLI, put first on this run's PATH)
    /// answers for: its inventory file, written per test.
    /// </summary>
    internal static class ClarixArray
    {
        public static readonly string InventoryPath = Path.Combine(Path.GetTempPath(), "navicli-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".json");

        public const string IpAddress = "127.0.0.1";

        static ClarixArray()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "NaviCLI")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "NaviCLI") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("NAVICLI_INVENTORY", InventoryPath);
        }

        /// <summary>
        /// A CLARiX with a new UID each time (returned): RAID group 0 (RAID 5, 10 GB) holding LUN 0
        /// (2 GB, "boot").
        /// </summary>
        public static string Set()
        {
            string uid = "50:06:01:60:BB:20:" + new Random().Next(0x10, 0xff).ToString("X2") + ":34:50:06:01:60:BB:20";
            File.WriteAllText(InventoryPath, "{\"ip\": \"" + IpAddress + "\", \"name\": \"CX4\", \"uid\": \"" + uid + "\", "
                + "\"raidgroups\": [{\"id\": \"0\", \"type\": \"r5\", \"blocks\": 20971520}], "
                + "\"luns\": [{\"number\": 0, \"name\": \"boot\", \"rg\": \"0\", \"mb\": 2048, \"uid\": \"" + uid + ":00:00\"}]}");
            return uid;
        }

        public static string Inventory()
        {
            return File.ReadAllText(InventoryPath);
        }
    }
}
