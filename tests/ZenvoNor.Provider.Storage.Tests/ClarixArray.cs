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

        /// <summary>The WWPN of the HBA logged in to the CLARiX of the last Set (0000-0000-0000-0000 form).</summary>
        public static string Hba { get; private set; }

        /// <summary>
        /// A CLARiX with a new UID each time (returned): RAID group 0 (RAID 5, 10 GB) holding LUN 0
        /// (2 GB, "boot"); port 0 of SP A, where a new HBA (Hba) of host1 is logged in; the storage
        /// group sg1 of that HBA shows LUN 0 as HLU 0.
        /// </summary>
        public static string Set()
        {
            var random = new Random();
            string uid = "50:06:01:60:BB:20:" + random.Next(0x10, 0xff).ToString("X2") + ":34:50:06:01:60:BB:20";
            string hba = random.Next(0x10000000, int.MaxValue).ToString("X8");
            Hba = "1000-0000-" + hba.Substring(0, 4) + "-" + hba.Substring(4);
            string hbaUid = "20:00:00:00:" + string.Join(":", hba.Substring(0, 2), hba.Substring(2, 2), hba.Substring(4, 2), hba.Substring(6, 2)) + ":10:00:00:00:"
                + string.Join(":", hba.Substring(0, 2), hba.Substring(2, 2), hba.Substring(4, 2), hba.Substring(6, 2));
            File.WriteAllText(InventoryPath, "{\"ip\": \"" + IpAddress + "\", \"name\": \"CX4\", \"uid\": \"" + uid + "\", "
                + "\"raidgroups\": [{\"id\": \"0\", \"type\": \"r5\", \"blocks\": 20971520}], "
                + "\"luns\": [{\"number\": 0, \"name\": \"boot\", \"rg\": \"0\", \"mb\": 2048, \"uid\": \"" + uid + ":00:00\"}], "
                + "\"spports\": [{\"sp\": \"SP A\", \"port\": \"0\", \"uid\": \"50:06:01:60:BB:20:12:34:50:06:01:60:3B:20:12:34\"}], "
                + "\"hbas\": [{\"uid\": \"" + hbaUid + "\", \"host\": \"host1\", \"sg\": \"sg1\", \"sp\": \"SP A\", \"port\": \"0\"}], "
                + "\"storagegroups\": [{\"name\": \"sg1\", \"luns\": [[0, 0]]}]}");
            return uid;
        }

        public static string Inventory()
        {
            return File.ReadAllText(InventoryPath);
        }
    }
}
