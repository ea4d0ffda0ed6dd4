using System;
using System.IO;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The Symmetrix that the SYMCLI stand-in (stubs/SYMCLI, put first on this run's PATH)
    /// answers for: its inventory file, written per test.
    /// </summary>
    internal static class SymmetrixArray
    {
        public static readonly string InventoryPath = Path.Combine(Path.GetTempPath(), "symcli-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".json");

        static SymmetrixArray()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "SYMCLI")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "SYMCLI") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("SYMCLI_INVENTORY", InventoryPath);
        }

        /// <summary>The HBA logged in to the Symmetrix of the last Set (16 hex digits).</summary>
        public static string Hba { get; private set; }

        /// <summary>
        /// One Symmetrix with a new id each time (returned): director 07E (FA-7E) port 0 shows devices
        /// 0A1 (10 GB) and 0A2 (20 GB), and a new HBA (Hba) is logged in to it.
        /// </summary>
        public static string Set()
        {
            var random = new Random();
            string symid = "000" + random.Next(100000000, 999999999);
            Hba = "10000000" + random.Next(0x10000000, int.MaxValue).ToString("x8");
            File.WriteAllText(InventoryPath, "{\"symid\": \"" + symid + "\", \"devices\": {\"0A1\": 10240, \"0A2\": 20480}, \"directors\": [{\"symbolic\": \"07E\", \"id\": \"FA-7E\", "
                + "\"ports\": [{\"port\": \"0\", \"wwn\": \"5000097208123456\", \"devices\": [\"0A1\", \"0A2\"], \"logins\": [{\"wwn\": \"" + Hba + "\", \"on_fabric\": \"Yes\"}]}]}]}");
            return symid;
        }

        /// <summary>A new device, shown on director 07E port 0 too.</summary>
        public static void AddDevice(string name, int megabytes)
        {
            File.WriteAllText(InventoryPath, Inventory().Replace("\"0A2\": 20480}", "\"0A2\": 20480, \"" + name + "\": " + megabytes + "}")
                .Replace("[\"0A1\", \"0A2\"]", "[\"0A1\", \"0A2\", \"" + name + "\"]"));
        }

        /// <summary>The next calls (count) find the Symmetrix busy.</summary>
        public static void Busy(int count)
        {
            File.WriteAllText(InventoryPath, Inventory().Replace("{\"symid\"", "{\"busy\": " + count + ", \"symid\""));
        }

        /// <summary>No Symmetrix is attached any more.</summary>
        public static void Detach()
        {
            File.Delete(InventoryPath);
        }

        public static string Inventory()
        {
            return File.ReadAllText(InventoryPath);
        }
    }
}
