using System;
using System.IO;
using Microsoft.Win32;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The disk array that the iSM CLI stand-in (stubs/iSMCLI) answers for over SSH on this machine
    /// (127.0.0.1:2222, account ismadmin; stubs/iSMCLI/setup.sh), named in iSMCLISettings.xml of
    /// this run's configuration folder (127.0.0.2 too, where no SSH server listens).
    /// </summary>
    internal static class IsmArray
    {
        private const string InventoryPath = "/home/ismadmin/ismarray.json";

        static IsmArray()
        {
            string conf = Path.Combine(Path.GetTempPath(), "storage-provider-tests-conf-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(conf);
            File.WriteAllText(Path.Combine(conf, "iSMCLISettings.xml"), string.Format(
                "<iSMCLISettings><iSMCLISetting><Hostname>127.0.0.1</Hostname><Username>{0}</Username><Password>{0}</Password><ConnectionPort>2222</ConnectionPort></iSMCLISetting>"
                + "<iSMCLISetting><Hostname>127.0.0.2</Hostname><Username>{0}</Username><Password>{0}</Password><ConnectionPort>2222</ConnectionPort></iSMCLISetting></iSMCLISettings>",
                ZenvoNor.Encoding.Encode("ismadmin")));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM"))
            {
                key.SetValue("ConfPath", conf);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\CALTETIX\PVM\Provider\Storage\CaltetixStorage"))
            {
                key.SetValue("Ssh_Net_SessionRetry", 1);
                key.SetValue("Ssh_Net_CommandRetry", 1);
                key.SetValue("Ssh_Net_CommandTimeout", 20);
            }
        }

        /// <summary>An array whose I/O load manager is available, with one pool holding the logical disks (decimal numbers), none of them limited.</summary>
        public static void SetPool(string serial, string pool, params int[] lds)
        {
            File.WriteAllText(InventoryPath, "{\"name\": \"ism-1\", \"serial\": \"" + serial + "\", \"ioload\": \"available\", \"pools\": {\"" + pool + "\": {\"lds\": {"
                + string.Join(", ", Array.ConvertAll(lds, ld => "\"" + ld + "\": {}")) + "}}}}");
        }

        public static string Inventory()
        {
            return File.ReadAllText(InventoryPath);
        }

        /// <summary>Sets what the array reports; a null serial removes the array.</summary>
        public static void Set(string serial, string ioLoad)
        {
            if (serial == null)
            {
                File.Delete(InventoryPath);
                return;
            }
            File.WriteAllText(InventoryPath, "{\"name\": \"ism-1\", \"serial\": \"" + serial + "\""
                + (ioLoad == null ? "" : ", \"ioload\": \"" + ioLoad + "\"") + "}");
        }
    }
}
