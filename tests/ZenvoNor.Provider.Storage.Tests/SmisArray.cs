/*
 * Builds, once per test process, the provider's configuration folder and an in-process CIM server
 * whose state is an XML inventory file on disk. The static constructor copies the conf files that
 * sit beside the test binaries into a per-process temp folder and points the registry's ConfPath
 * at that folder. It then picks a free loopback port, writes the starting inventory with Set, and
 * starts the server on that port and file. Tests call Set again to reset the file, and read it
 * back through Instances to see what the provider changed. The file at InventoryPath is the only
 * state the tests and the server share. Because the class is static, the first use of any member
 * runs the whole setup.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Microsoft.Win32;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The SMI-S provider's conf files in the tests' ConfPath, and a CIM server stand-in
    /// (stubs/CimServer) on 127.0.0.1 holding one CLARiiON: a pool of 100 GB with volume vol1,
    /// a storage, controller and hardware ID configuration service, one FC port.
    /// </summary>
    internal static class SmisArray
    {
        /// <summary>
        /// User and Password go on the inventory's root element. Serial is both the package's
        /// SerialNumber and the suffix of the system's Name key, and the tests find the collected
        /// array by it.
        /// </summary>
        public const string User = "admin", Password = "secret", Serial = "APM00111";
        /// <summary>
        /// The process id keeps test processes that run side by side from sharing one inventory
        /// file. Set writes this same path, and the server is given it.
        /// </summary>
        public static readonly string InventoryPath = Path.Combine(Path.GetTempPath(), "cimserver-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".xml");
        /// <summary>
        /// Assigned only in the static constructor, after a free port has been found.
        /// </summary>
        public static readonly Uri Url;

        static SmisArray()
        {
            // This folder is per process as well; its path is what the registry's ConfPath ends up
            // holding.
            string conf = Path.Combine(Path.GetTempPath(), "storage-provider-tests-conf-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smis");
            // The provider names the client's folder smis\client: without MONO_IOMAP Mono lists a
            // folder of that name but hands back its files under smis/client, so both are written.
            foreach (string client in new[] { Path.Combine(conf, "smis", "client"), Path.Combine(conf, @"smis\client") })
            {
                // CreateDirectory also creates the smis parent folder, which the copy of smis.xml
                // below needs. Where both spellings name the same folder, the second pass simply
                // overwrites, because the copy is called with overwrite set to true.
                Directory.CreateDirectory(client);
                File.Copy(Path.Combine(source, "client", "classes.xml"), Path.Combine(client, "classes.xml"), true);
            }
            File.Copy(Path.Combine(source, "smis.xml"), Path.Combine(conf, "smis", "smis.xml"), true);
            // CreateSubKey opens the key if it already exists, so each run overwrites ConfPath
            // with its own folder. Writing under LocalMachine needs the right to do so.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM"))
            {
                key.SetValue("ConfPath", conf);
            }
            // Port 0 makes the OS choose a free port. The listener is stopped at once, so the port
            // is released for the server to bind.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The URL keeps the trailing slash, and the duplicate-manager test looks for this
            // exact string in the error message.
            Url = new Uri("http://127.0.0.1:" + port + "/");
            // The inventory is written before the server starts, so the file already exists when
            // the server is handed its path.
            Set();
            new CimServer.CimServer(port, InventoryPath).Start();
        }

        /// <summary>
        /// Builds one Instance element. isa is the space-separated list of classes the instance
        /// also counts as. keys and properties are ready-made XML fragments that are joined with no
        /// separator and not escaped here.
        /// </summary>
        private static string Instance(string ns, string cls, string isa, string keys, string properties)
        {
            return string.Format("<Instance namespace=\"{0}\" class=\"{1}\" isa=\"{2}\">{3}{4}</Instance>", ns, cls, isa, keys, properties);
        }

        /// <summary>
        /// The key value is escaped because object paths contain quotes. For example, a path ending
        /// in InstanceID="pool0" is written as InstanceID=&amp;quot;pool0&amp;quot;.
        /// </summary>
        private static string Key(string name, string value) { return string.Format("<Key name=\"{0}\">{1}</Key>", name, System.Security.SecurityElement.Escape(value)); }
        /// <summary>
        /// The value is formatted with ToString and is not escaped. So 100L &lt;&lt; 30 is written
        /// as 107374182400.
        /// </summary>
        private static string Prop(string name, object value) { return string.Format("<Property name=\"{0}\">{1}</Property>", name, value); }
        /// <summary>
        /// An association is an instance of its own class. Its two keys hold the object paths it
        /// links, and it has no properties.
        /// </summary>
        private static string Assoc(string cls, string ns, string role1, string path1, string role2, string path2) { return Instance(ns, cls, cls, Key(role1, path1) + Key(role2, path2), ""); }

        /// <summary>Writes the array's starting inventory.</summary>
        public static void Set()
        {
            // These namespace names are written as given into each instance's namespace attribute.
            const string emc = "root/emc", interop = "interop";
            // The object paths below are used as association key values. Each one must match the
            // keys of the instance it names, or the association points at nothing.
            string system = "Clar_StorageSystem.Name=\"CLARiiON+" + Serial + "\"";
            string profile = "CIM_RegisteredProfile.InstanceID=\"Array\"";
            string pool = "CIM_StoragePool.InstanceID=\"pool0\"";
            string volume = "Clar_StorageVolume.SystemName=\"CLARiiON+" + Serial + "\",DeviceID=\"1\"";
            string port = "CIM_NetworkPort.DeviceID=\"SPA0\"";
            // The worked sizes are as follows. The pool holds 100L << 30 bytes (100 GiB) and has
            // 90 GiB remaining. vol1 is 10 GiB, which is (10L << 30) / 512 = 20971520 blocks of
            // 512 bytes. The Replace call gives only the pool element a volumeClass attribute, and
            // that attribute names Clar_StorageVolume.
            string[] instances =
            {
                Instance(interop, "CIM_RegisteredProfile", "CIM_RegisteredProfile", Key("InstanceID", "Array"), Prop("RegisteredName", "Array")),
                Instance(interop, "CIM_RegisteredProfile", "CIM_RegisteredProfile", Key("InstanceID", "Masking"), Prop("RegisteredName", "Masking and Mapping")),
                Instance(interop, "CIM_SoftwareIdentity", "CIM_SoftwareIdentity", Key("InstanceID", "sw"), Prop("Name", "SMI-S Provider") + Prop("VersionString", "4.6.2")),
                Assoc("CIM_ElementSoftwareIdentity", interop, "Antecedent", "CIM_SoftwareIdentity.InstanceID=\"sw\"", "Dependent", profile),
                Assoc("CIM_ElementConformsToProfile", interop, "ConformantStandard", profile, "ManagedElement", system),
                Instance(emc, "Clar_StorageSystem", "CIM_ComputerSystem CIM_System", Key("Name", "CLARiiON+" + Serial),
                    Prop("Name", "CLARiiON+" + Serial) + Prop("ElementName", "CX4") + "<Property name=\"OperationalStatus\"><Value>2</Value></Property>"),
                Instance(emc, "CIM_PhysicalPackage", "CIM_PhysicalPackage", Key("Tag", "pkg"), Prop("SerialNumber", Serial) + Prop("Manufacturer", "EMC Corporation")),
                Assoc("CIM_ComputerSystemPackage", emc, "Antecedent", "CIM_PhysicalPackage.Tag=\"pkg\"", "Dependent", system),
                Instance(emc, "CIM_StoragePool", "CIM_StoragePool", Key("InstanceID", "pool0"),
                    Prop("PoolID", "0") + Prop("ElementName", "Pool 0") + Prop("TotalManagedSpace", 100L << 30) + Prop("RemainingManagedSpace", 90L << 30)).Replace("isa=", "volumeClass=\"Clar_StorageVolume\" isa="),
                Assoc("CIM_HostedStoragePool", emc, "GroupComponent", system, "PartComponent", pool),
                Instance(emc, "Clar_StorageVolume", "CIM_StorageVolume CIM_StorageExtent", Key("SystemName", "CLARiiON+" + Serial) + Key("DeviceID", "1"),
                    Prop("Name", "60060160A0B01") + Prop("ElementName", "vol1") + Prop("BlockSize", 512) + Prop("ConsumableBlocks", (10L << 30) / 512) + Prop("OtherIdentifyingInfo", "LUN00001") + Prop("ThinlyProvisioned", "false")),
                Assoc("CIM_SystemDevice", emc, "GroupComponent", system, "PartComponent", volume),
                Instance(emc, "CIM_AllocatedFromStoragePool", "CIM_AllocatedFromStoragePool", Key("Antecedent", pool) + Key("Dependent", volume), Prop("SpaceConsumed", 10L << 30)),
                Instance(emc, "Clar_StorageConfigurationService", "CIM_StorageConfigurationService CIM_Service", Key("Name", "SCS"), Prop("Name", "SCS")),
                Instance(emc, "Clar_ControllerConfigurationService", "CIM_ControllerConfigurationService CIM_Service", Key("Name", "CCS"), Prop("Name", "CCS")),
                Assoc("CIM_HostedService", emc, "Antecedent", system, "Dependent", "Clar_StorageConfigurationService.Name=\"SCS\""),
                Assoc("CIM_HostedService", emc, "Antecedent", system, "Dependent", "Clar_ControllerConfigurationService.Name=\"CCS\""),
                Instance(emc, "CIM_NetworkPort", "CIM_NetworkPort", Key("DeviceID", "SPA0"), Prop("DeviceID", "SPA0") + Prop("PermanentAddress", "5006016000000001")),
                Assoc("CIM_SystemDevice", emc, "GroupComponent", system, "PartComponent", port),
                Instance(emc, "CIM_SCSIProtocolEndpoint", "CIM_SCSIProtocolEndpoint", Key("Name", "5006016000000001"), Prop("Name", "5006016000000001") + Prop("ConnectionType", 2)),
                Assoc("CIM_DeviceSAPImplementation", emc, "Antecedent", port, "Dependent", "CIM_SCSIProtocolEndpoint.Name=\"5006016000000001\""),
            };
            // The whole file is overwritten, so calling Set drops every instance an earlier test
            // added.
            File.WriteAllText(InventoryPath, string.Format("<Inventory user=\"{0}\" password=\"{1}\">{2}</Inventory>", User, Password, string.Concat(instances)));
        }

        /// <summary>The inventory's instances of a class, as the stand-in holds them now.</summary>
        public static XElement[] Instances(string cls)
        {
            // Reloads the file on every call, so it sees the server's latest writes. It matches
            // the class attribute only, not isa, and returns an empty array when nothing matches.
            return XDocument.Load(InventoryPath).Root.Elements("Instance").Where(i => (string)i.Attribute("class") == cls).ToArray();
        }
    }
}
