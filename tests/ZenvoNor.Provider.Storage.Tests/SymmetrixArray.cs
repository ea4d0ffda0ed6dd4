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

        /// <summary>
        /// One Symmetrix, 000190100123: director 07E (FA-7E) port 0 shows devices 0A1 (10 GB) and
        /// 0A2 (20 GB), and the HBA 10000000c9aabbcc is logged in to it.
        /// </summary>
        public static void Set()
        {
            File.WriteAllText(InventoryPath, "{\"symid\": \"000190100123\", \"devices\": {\"0A1\": 10240, \"0A2\": 20480}, \"directors\": [{\"symbolic\": \"07E\", \"id\": \"FA-7E\", "
                + "\"ports\": [{\"port\": \"0\", \"wwn\": \"5000097208123456\", \"devices\": [\"0A1\", \"0A2\"], \"logins\": [{\"wwn\": \"10000000c9aabbcc\", \"on_fabric\": \"Yes\"}]}]}]}");
        }

        public static string Inventory()
        {
            return File.ReadAllText(InventoryPath);
        }
    }
}
