using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The disk array that the iSM API stand-in (stubs/iSMAPI) answers for: its inventory file,
    /// written per test; the iSM storage manager counted as installed in this run's registry.
    /// </summary>
    internal static class IsmApiArray
    {
        public static readonly string InventoryPath = Path.Combine(Path.GetTempPath(), "ismsmapi-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".xml");

        public const int SubsystemId = 7;

        public const string Hba = "1000-0000-C912-3457";

        static IsmApiArray()
        {
            Environment.SetEnvironmentVariable("ISMSMAPI_INVENTORY", InventoryPath);
        }

        /// <summary>Whether the iSM storage manager is installed on this machine (its registry key).</summary>
        public static void Installed(bool installed)
        {
            if (installed)
            {
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\iSM/SubManager").Close();
            }
            else
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\CALTETIX\iSM/SubManager", false);
            }
        }

        /// <summary>
        /// Array 7 (ism-7) with a new serial number each time (returned): pool 0 (RAID5, 100 GB) holding
        /// LD 0 (LD0, 10 GB) and LD 1 (LD1, 20 GB); LD set 0 (LX:host1) of the HBA Hba presents LD 0 as
        /// LUN 0; port 00-01.
        /// </summary>
        public static string Set()
        {
            string serial = "00000000" + new Random().Next(10000000, 99999999);
            new XElement("Arrays", new XElement("Array", new XAttribute("id", SubsystemId), new XAttribute("name", "ism-7"), new XAttribute("product", serial), new XAttribute("controlPass", "127.0.0.1"), new XAttribute("state", 0),
                new XElement("Pool", new XAttribute("id", 0), new XAttribute("name", "pool0"), new XAttribute("raid", 5), new XAttribute("pdType", 2), new XAttribute("raidMode", 0), new XAttribute("capacity", 102400)),
                new XElement("LD", new XAttribute("number", 0), new XAttribute("name", "LD0"), new XAttribute("pool", 0), new XAttribute("size", 10240)),
                new XElement("LD", new XAttribute("number", 1), new XAttribute("name", "LD1"), new XAttribute("pool", 0), new XAttribute("size", 20480)),
                new XElement("LDSet", new XAttribute("id", 0), new XAttribute("name", "LX:host1"), new XAttribute("wwns", Hba), new XElement("Path", new XAttribute("ld", 0), new XAttribute("lun", 0))),
                new XElement("Port", new XAttribute("director", 0), new XAttribute("number", 1), new XAttribute("wwpn", "500000e0d0123456")))).Save(InventoryPath);
            return serial;
        }

        public static XElement Array()
        {
            return XDocument.Load(InventoryPath).Root.Element("Array");
        }

        public static void Change(Action<XElement> change)
        {
            XDocument document = XDocument.Load(InventoryPath);
            change(document.Root.Element("Array"));
            document.Save(InventoryPath);
        }

        /// <summary>The LUN under which LD set 0 presents the logical disk, null when it does not.</summary>
        public static int? Lun(int ld)
        {
            XElement path = Array().Element("LDSet").Elements("Path").FirstOrDefault(p => (int)p.Attribute("ld") == ld);
            return path == null ? (int?)null : (int)path.Attribute("lun");
        }
    }
}
