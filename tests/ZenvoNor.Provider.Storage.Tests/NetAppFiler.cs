/*
 * Keeps one filer's inventory as an XML file in the temp folder, which code that reads
 * NETAPP_FILERS in this process finds. Set writes the whole file anew with one filer, one
 * aggregate, two volumes and one export. Filer and ExportHosts load the file again on each call.
 * Change loads it, lets the caller edit the Filer element and saves it back, so those edits last
 * until the next Set. Set has to run first, because the other methods load a file that only it
 * creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>The filer that the NetApp.Manage stand-in (stubs/NetAppManage) answers for: its inventory file, written per test.</summary>
    internal static class NetAppFiler
    {
        /// <summary>
        /// The process id in the name keeps separate test processes off one file, while all tests
        /// in one process share it.
        /// </summary>
        public static readonly string InventoryPath = Path.Combine(Path.GetTempPath(), "netapp-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".xml");

        public const string Address = "127.0.0.1";
        public const string User = "root";
        public const string Password = "netapp1";
        public const string AggregateUuid = "6a3b5c1e-0000-11e0-9a1b-00a0981234ab";

        static NetAppFiler()
        {
            // The static constructor runs before any member is first used, so the variable is set
            // before Set writes the file it names.
            Environment.SetEnvironmentVariable("NETAPP_FILERS", InventoryPath);
        }

        /// <summary>
        /// A filer at 127.0.0.1 (root/netapp1) with a new serial number each time (returned): aggregate
        /// aggr1 (100 GB) holding vol0 (10 GB) and vol1 (20 GB, 5 GB used), vol1 exported to host1.
        /// </summary>
        public static string Set()
        {
            // Next excludes its upper bound, so the serial always has nine digits, from 100000000
            // to 999999998.
            string serial = new Random().Next(100000000, 999999999).ToString();
            // Save replaces the whole file, so anything an earlier Change wrote is gone
            // afterwards.
            new XElement("Filers", new XElement("Filer", new XAttribute("address", Address), new XAttribute("user", User), new XAttribute("password", Password),
                new XAttribute("name", "filer1"), new XAttribute("serial", serial), new XAttribute("id", "0151234567"), new XAttribute("model", "FAS2240"),
                new XElement("Interface", new XAttribute("name", "e0a"), new XAttribute("mac", "00:a0:98:12:34:56"), new XAttribute("address", Address)),
                new XElement("Aggregate", new XAttribute("name", "aggr1"), new XAttribute("uuid", AggregateUuid), new XAttribute("mb", 102400)),
                Volume("vol0", 10240, 0),
                Volume("vol1", 20480, 5120),
                new XElement("Export", new XAttribute("pathname", "/vol/vol1"), new XAttribute("hosts", "host1")))).Save(InventoryPath);
            return serial;
        }

        /// <summary>
        /// Sizes are in MB, so 20480 is 20 GB. Each call draws a new uuid, and the volume always
        /// names aggr1, the one aggregate Set writes.
        /// </summary>
        public static XElement Volume(string name, int mb, int usedMb)
        {
            return new XElement("Volume", new XAttribute("name", name), new XAttribute("uuid", Guid.NewGuid()), new XAttribute("aggregate", "aggr1"), new XAttribute("mb", mb), new XAttribute("usedMb", usedMb), new XAttribute("state", "online"));
        }

        public static XElement Filer()
        {
            // Returns the first Filer element of a fresh load, so it shows the latest Set or
            // Change.
            return XDocument.Load(InventoryPath).Root.Element("Filer");
        }

        public static void Change(Action<XElement> change)
        {
            XDocument document = XDocument.Load(InventoryPath);
            // The callback edits the element of this loaded document, so its changes are what Save
            // writes back.
            change(document.Root.Element("Filer"));
            document.Save(InventoryPath);
        }

        /// <summary>The hosts the volume is exported to ("" when it is not exported).</summary>
        public static string ExportHosts(string volume)
        {
            // The pathname must equal "/vol/" plus the name exactly: after Set, "vol1" gives
            // "host1" and "vol0" gives "".
            XElement export = Filer().Elements("Export").FirstOrDefault(e => (string)e.Attribute("pathname") == "/vol/" + volume);
            return export == null ? "" : (string)export.Attribute("hosts");
        }
    }
}
