// Part of the SMI-S provider stand-in (see CimServer.cs): the CIM operations and storage methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CimServer
{
    internal class Operations
    {
        private const string NotFound = "6", InvalidNamespace = "3", NotSupported = "7", InvalidParameter = "4";
        private readonly Inventory inventory;
        private string ns;

        public Operations(Inventory inventory)
        {
            this.inventory = inventory;
        }

        private class CimError : Exception
        {
            public readonly string Code;
            public CimError(string code, string message) : base(message) { Code = code; }
        }

        public XElement Answer(XElement call)
        {
            bool intrinsic = call.Name == "IMETHODCALL";
            string name = (string)call.Attribute("NAME");
            try
            {
                XElement nsPath = intrinsic ? call.Element("LOCALNAMESPACEPATH") : call.Element("LOCALINSTANCEPATH").Element("LOCALNAMESPACEPATH");
                ns = string.Join("/", nsPath.Elements("NAMESPACE").Select(n => (string)n.Attribute("NAME")));
                if (!inventory.HasNamespace(ns))
                {
                    throw new CimError(InvalidNamespace, ns);
                }
                if (intrinsic)
                {
                    return new XElement("IMETHODRESPONSE", new XAttribute("NAME", name), new XElement("IRETURNVALUE", Intrinsic(name, call)));
                }
                XElement target = Instance(call.Element("LOCALINSTANCEPATH").Element("INSTANCENAME"));
                var parameters = call.Elements("PARAMVALUE").ToDictionary(p => (string)p.Attribute("NAME"), p => p.Elements().FirstOrDefault());
                var outs = new List<XElement>();
                string code = Method(name, target, parameters, outs);
                return new XElement("METHODRESPONSE", new XAttribute("NAME", name),
                    new XElement("RETURNVALUE", new XAttribute("PARAMTYPE", "uint32"), new XElement("VALUE", code)), outs);
            }
            catch (CimError e)
            {
                return new XElement(intrinsic ? "IMETHODRESPONSE" : "METHODRESPONSE", new XAttribute("NAME", name),
                    new XElement("ERROR", new XAttribute("CODE", e.Code), new XAttribute("DESCRIPTION", e.Message)));
            }
        }

        #region Intrinsic operations

        private object Intrinsic(string name, XElement call)
        {
            var p = call.Elements("IPARAMVALUE").ToDictionary(x => (string)x.Attribute("NAME"), x => x.Elements().FirstOrDefault());
            Func<string, string> className = key => p.ContainsKey(key) ? (string)p[key].Attribute("NAME") : null;
            switch (name)
            {
                // Only ClassName is read. LocalOnly, DeepInheritance, IncludeQualifiers and
                // PropertyList are ignored, so every key and property of each match is returned,
                // where a CIM-XML server honours these parameters.
                case "EnumerateInstances":
                    return inventory.Instances.Where(i => string.Equals((string)i.Attribute("namespace"), ns, StringComparison.OrdinalIgnoreCase) && Inventory.IsA(i, className("ClassName")))
                        .Select(i => new XElement("VALUE.NAMEDINSTANCE", NameXml(i), InstanceXml(i))).ToList();
                case "GetInstance":
                    return InstanceXml(Instance(p["InstanceName"]));
                case "Associators":
                    // Role, ResultRole and PropertyList are ignored for Associators and
                    // References, where a CIM server filters the results by them.
                    return inventory.AssociatorsOf(Instance(p["ObjectName"]), className("AssocClass"), className("ResultClass")).Select(WithPath).ToList();
                case "References":
                    return inventory.ReferencesOf(Instance(p["ObjectName"]), className("ResultClass")).Select(WithPath).ToList();
                case "SetProperty":
                    XElement instance = Instance(p.First(x => x.Key.Equals("InstanceName", StringComparison.OrdinalIgnoreCase)).Value);
                    Inventory.Set(instance, p["PropertyName"].Value, p["NewValue"].Value);
                    return null;
                default:
                    // Any other intrinsic operation, EnumerateInstanceNames among them, gives
                    // CIM_ERR_NOT_SUPPORTED in this stub, while a CIM server answers it.
                    throw new CimError(NotSupported, name);
            }
        }

        private XElement Instance(XElement instanceName)
        {
            XElement instance = inventory.Find(PathFromXml(instanceName));
            if (instance == null)
            {
                throw new CimError(NotFound, PathFromXml(instanceName));
            }
            return instance;
        }

        private static string PathFromXml(XElement name)
        {
            return (string)name.Attribute("CLASSNAME") + "." + string.Join(",", name.Elements("KEYBINDING").Select(k =>
                (string)k.Attribute("NAME") + "=\"" + ((string)k.Element("KEYVALUE")).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
        }

        private static XElement NameXml(XElement instance)
        {
            return new XElement("INSTANCENAME", new XAttribute("CLASSNAME", (string)instance.Attribute("class")),
                instance.Elements("Key").Select(k => new XElement("KEYBINDING", new XAttribute("NAME", (string)k.Attribute("name")), new XElement("KEYVALUE", k.Value))));
        }

        private static XElement InstanceXml(XElement instance)
        {
            return new XElement("INSTANCE", new XAttribute("CLASSNAME", (string)instance.Attribute("class")),
                instance.Elements("Key").Concat(instance.Elements("Property")).Select(p => p.Elements("Value").Any()
                    ? new XElement("PROPERTY.ARRAY", new XAttribute("NAME", (string)p.Attribute("name")), new XElement("VALUE.ARRAY", p.Elements("Value").Select(v => new XElement("VALUE", v.Value))))
                    : new XElement("PROPERTY", new XAttribute("NAME", (string)p.Attribute("name")), new XElement("VALUE", p.Value))));
        }

        private static XElement WithPath(XElement instance)
        {
            return new XElement("VALUE.OBJECTWITHPATH",
                new XElement("INSTANCEPATH",
                    new XElement("NAMESPACEPATH", new XElement("HOST", "127.0.0.1"),
                        new XElement("LOCALNAMESPACEPATH", ((string)instance.Attribute("namespace")).Split('/').Select(n => new XElement("NAMESPACE", new XAttribute("NAME", n))))),
                    NameXml(instance)),
                InstanceXml(instance));
        }

        #endregion

        #region Storage methods

        private static string Value(Dictionary<string, XElement> p, string name)
        {
            XElement v;
            return p.TryGetValue(name, out v) && v != null && v.Name == "VALUE" ? v.Value : null;
        }

        private static IEnumerable<string> Values(Dictionary<string, XElement> p, string name)
        {
            XElement v;
            return p.TryGetValue(name, out v) && v != null ? v.Elements("VALUE").Select(x => x.Value).ToList() : new List<string>();
        }

        private IEnumerable<XElement> References(Dictionary<string, XElement> p, string name)
        {
            XElement v;
            return p.TryGetValue(name, out v) && v != null ? v.Descendants("INSTANCENAME").Select(Instance).ToList() : new List<XElement>();
        }

        private static XElement OutReference(string name, XElement instance, bool array)
        {
            XElement reference = new XElement("VALUE.REFERENCE", NameXml(instance));
            return new XElement("PARAMVALUE", new XAttribute("NAME", name), new XAttribute("PARAMTYPE", "reference"), array ? new XElement("VALUE.REFARRAY", reference) : reference);
        }

        private XElement SystemOf(XElement service)
        {
            return inventory.AssociatorsOf(service, "CIM_HostedService", "CIM_ComputerSystem").First();
        }

        private int NextDeviceId(string cls)
        {
            return inventory.Instances.Where(i => Inventory.IsA(i, cls))
                .Select(i => { int n; return int.TryParse(Inventory.Get(i, "DeviceID") ?? i.Elements("Key").Where(k => (string)k.Attribute("name") == "DeviceID").Select(k => k.Value).FirstOrDefault(), out n) ? n : -1; })
                .DefaultIfEmpty(-1).Max() + 1;
        }

        private string Method(string name, XElement target, Dictionary<string, XElement> p, List<XElement> outs)
        {
            // Each storage method finishes within the call and returns 0 or an error code with no
            // Job reference, where an SMI-S provider may instead return 4096 and a job to track.
            switch (name)
            {
                case "CreateOrModifyElementFromStoragePool": return CreateOrModify(target, p, outs);
                case "ReturnToStoragePool": return ReturnToPool(p);
                case "ExposePaths":
                case "ExposePathsWithNameAndHostType": return Expose(target, p, outs);
                case "HidePaths": return Hide(p);
                case "CreateStorageHardwareID":
                    XElement hwid = HardwareId(SystemOf(target), Value(p, "StorageID"), Value(p, "IDType") ?? "2");
                    outs.Add(OutReference("HardwareID", hwid, false));
                    return "0";
                default:
                    throw new CimError(NotSupported, name);
            }
        }

        /// <summary>A volume of Size bytes (ElementName) in InPool, or TheElement renamed or resized; 4 when the pool has not the room.</summary>
        private string CreateOrModify(XElement service, Dictionary<string, XElement> p, List<XElement> outs)
        {
            XElement volume = References(p, "TheElement").FirstOrDefault();
            ulong size = ulong.Parse(Value(p, "Size") ?? "0");
            string elementName = Value(p, "ElementName");
            XElement pool = volume == null ? References(p, "InPool").FirstOrDefault() : inventory.AssociatorsOf(volume, "CIM_AllocatedFromStoragePool", "CIM_StoragePool").First();
            if (pool == null)
            {
                return InvalidParameter;
            }
            ulong remaining = ulong.Parse(Inventory.Get(pool, "RemainingManagedSpace"));
            XElement allocation;
            if (volume == null)
            {
                if (size == 0 || size > remaining) return "4";
                XElement system = SystemOf(service);
                int id = NextDeviceId("CIM_StorageVolume");
                volume = inventory.Add(ns, (string)pool.Attribute("volumeClass") ?? "CIM_StorageVolume", "CIM_StorageVolume CIM_StorageExtent CIM_LogicalDevice",
                    new KeyValuePair<string, string>("SystemName", Inventory.Get(system, "Name")), new KeyValuePair<string, string>("DeviceID", id.ToString()));
                Inventory.Set(volume, "Name", string.Format("60000970000{0}{1:X8}", Inventory.Get(system, "Name").GetHashCode() & 0xFFFF, id));
                Inventory.Set(volume, "OtherIdentifyingInfo", string.Format("LUN{0:D5}", id));
                // Block size is always 512 and new volumes are never thinly provisioned in this
                // stub, where an array reports its own values.
                Inventory.Set(volume, "BlockSize", 512);
                Inventory.Set(volume, "ConsumableBlocks", 0);
                Inventory.Set(volume, "ThinlyProvisioned", "false");
                inventory.Associate("CIM_SystemDevice", "CIM_SystemDevice", "GroupComponent", system, "PartComponent", volume);
                allocation = inventory.Associate("CIM_AllocatedFromStoragePool", "CIM_AllocatedFromStoragePool", "Antecedent", pool, "Dependent", volume);
                Inventory.Set(allocation, "SpaceConsumed", 0);
            }
            else
            {
                allocation = inventory.ReferencesOf(volume, "CIM_AllocatedFromStoragePool").First();
            }
            if (size != 0)
            {
                ulong used = ulong.Parse(Inventory.Get(allocation, "SpaceConsumed"));
                if (size > remaining + used) return "4";
                Inventory.Set(pool, "RemainingManagedSpace", remaining + used - size);
                Inventory.Set(allocation, "SpaceConsumed", size);
                Inventory.Set(volume, "ConsumableBlocks", size / 512);
            }
            if (elementName != null)
            {
                Inventory.Set(volume, "ElementName", elementName);
            }
            outs.Add(OutReference("TheElement", volume, false));
            return "0";
        }

        private string ReturnToPool(Dictionary<string, XElement> p)
        {
            XElement volume = References(p, "TheElement").First();
            XElement allocation = inventory.ReferencesOf(volume, "CIM_AllocatedFromStoragePool").First();
            XElement pool = inventory.AssociatorsOf(volume, "CIM_AllocatedFromStoragePool", "CIM_StoragePool").First();
            Inventory.Set(pool, "RemainingManagedSpace", ulong.Parse(Inventory.Get(pool, "RemainingManagedSpace")) + ulong.Parse(Inventory.Get(allocation, "SpaceConsumed")));
            inventory.Remove(volume);
            return "0";
        }

        /// <summary>A port's hardware ID on the array, made when it has none.</summary>
        private XElement HardwareId(XElement system, string storageId, string idType)
        {
            XElement hwid = inventory.Instances.FirstOrDefault(i => Inventory.IsA(i, "CIM_StorageHardwareID") && string.Equals(Inventory.Get(i, "StorageID"), storageId, StringComparison.OrdinalIgnoreCase));
            if (hwid == null)
            {
                hwid = inventory.Add(ns, "CIM_StorageHardwareID", "CIM_StorageHardwareID", new KeyValuePair<string, string>("InstanceID", Inventory.Get(system, "Name") + "+" + storageId));
                Inventory.Set(hwid, "StorageID", storageId);
                Inventory.Set(hwid, "IDType", idType);
            }
            return hwid;
        }

        /// <summary>Exposes LUs (by Name) to initiator ports through the given controller, else through a new one.</summary>
        private string Expose(XElement service, Dictionary<string, XElement> p, List<XElement> outs)
        {
            XElement system = SystemOf(service);
            List<XElement> volumes = Values(p, "LUNames").Select(lu => inventory.Instances.FirstOrDefault(i => Inventory.IsA(i, "CIM_StorageVolume") && Inventory.Get(i, "Name") == lu)).ToList();
            if (volumes.Count == 0 || volumes.Any(v => v == null))
            {
                return InvalidParameter;
            }
            XElement controller = References(p, "ProtocolControllers").FirstOrDefault();
            if (controller == null)
            {
                List<string> ports = Values(p, "InitiatorPortIDs").Select(x => x.Substring(x.LastIndexOf(':') + 1)).ToList();
                if (ports.Count == 0)
                {
                    return InvalidParameter;
                }
                int id = NextDeviceId("CIM_ProtocolController");
                controller = inventory.Add(ns, "CIM_SCSIProtocolController", "CIM_ProtocolController CIM_LogicalDevice",
                    new KeyValuePair<string, string>("SystemName", Inventory.Get(system, "Name")), new KeyValuePair<string, string>("DeviceID", id.ToString()));
                Inventory.Set(controller, "ElementName", Value(p, "ElementName") ?? "View" + id);
                inventory.Associate("CIM_SystemDevice", "CIM_SystemDevice", "GroupComponent", system, "PartComponent", controller);
                inventory.Associate("CIM_ConcreteDependency", "CIM_ConcreteDependency", "Antecedent", service, "Dependent", controller);
                foreach (string port in ports)
                {
                    XElement hwid = HardwareId(system, port, "2");
                    XElement privilege = inventory.Add(ns, "CIM_AuthorizedPrivilege", "CIM_AuthorizedPrivilege", new KeyValuePair<string, string>("InstanceID", "priv-" + id + "-" + port));
                    inventory.Associate("CIM_AuthorizedTarget", "CIM_AuthorizedTarget", "Privilege", privilege, "TargetElement", controller);
                    inventory.Associate("CIM_AuthorizedTarget", "CIM_AuthorizedTarget", "Subject", hwid, "Target", controller);
                }
            }
            foreach (XElement volume in volumes)
            {
                if (!inventory.AssociatorsOf(controller, "CIM_ProtocolControllerForUnit", null).Contains(volume))
                {
                    inventory.Associate("CIM_ProtocolControllerForUnit", "CIM_ProtocolControllerForUnit", "Antecedent", controller, "Dependent", volume);
                }
            }
            outs.Add(OutReference("ProtocolControllers", controller, true));
            return "0";
        }

        /// <summary>Hides LUs from a controller; a controller left with no LU goes.</summary>
        private string Hide(Dictionary<string, XElement> p)
        {
            XElement controller = References(p, "ProtocolControllers").FirstOrDefault();
            if (controller == null)
            {
                return InvalidParameter;
            }
            List<string> names = Values(p, "LUNames").ToList();
            foreach (XElement unit in inventory.ReferencesOf(controller, "CIM_ProtocolControllerForUnit"))
            {
                XElement volume = inventory.Find(unit.Elements("Key").First(k => (string)k.Attribute("name") == "Dependent").Value);
                if (volume != null && names.Contains(Inventory.Get(volume, "Name")))
                {
                    unit.Remove();
                }
            }
            if (!inventory.ReferencesOf(controller, "CIM_ProtocolControllerForUnit").Any())
            {
                inventory.Remove(controller);
            }
            return "0";
        }

        #endregion
    }
}
