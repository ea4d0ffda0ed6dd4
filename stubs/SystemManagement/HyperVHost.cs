// Stand-in for a Hyper-V host's WMI (the V1 provider, root\virtualization, of a Windows Server
// 2008 R2 host, and its root\cimv2): no Windows host here. A test or the host's example stands a
// host up with its VMs; the host keeps each VM's state among its objects and its methods change it
// for real: RequestStateChange starts, turns off, resets, saves or pauses a VM and answers a job
// (Msvm_ConcreteJob) that ends completed, or failed when the VM's state refuses the change; the
// shutdown component shuts the guest down; the management service's Modify* calls store the
// settings and resources they are handed; the host's Reboot and Shutdown take it down (it no
// longer answers) and, for a reboot, up again. A running VM's guest answers its heartbeat and tells
// its OS and address through its KVP items.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Management
{
    public class HyperVHost
    {
        private const ushort Running = 2, Off = 3, Saved = 32769, Paused = 32768;
        private const ushort InvalidState = 32775;
        private static readonly string[] RasdDerivation = { "Msvm_ResourceAllocationSettingData", "CIM_ResourceAllocationSettingData", "CIM_SettingData" };

        private readonly string name;
        private readonly WmiNamespace cimv2;
        private readonly WmiNamespace virtualization;
        private readonly ManagementObject vswitch;
        private Timer restart;
        private readonly Dictionary<string, Guest> guests = new Dictionary<string, Guest>(StringComparer.OrdinalIgnoreCase);

        private class Guest
        {
            public string OSName;
            public string Address;
        }

        private static readonly Dictionary<WmiNamespace, HyperVHost> hosts = new Dictionary<WmiNamespace, HyperVHost>();

        private HyperVHost(string name, string userName, string password)
        {
            this.name = name;
            cimv2 = ManagementInventory.Add(@"\\" + name + @"\root\cimv2", userName, password);
            virtualization = ManagementInventory.Add(@"\\" + name + @"\root\virtualization", userName, password);
            lock (hosts)
            {
                hosts[cimv2] = this;
                hosts[virtualization] = this;
            }
            // The operating system, processor count, memory and volume are fixed values here, not
            // read from a machine, and LastBootUpTime is local time written with a +000 offset,
            // where Windows writes the local offset.
            cimv2.Add("Win32_OperatingSystem", new Dictionary<string, object>
            {
                { "Name", "Microsoft Windows Server 2008 R2 Datacenter|C:\\Windows|\\Device\\Harddisk0\\Partition2" },
                { "Caption", "Microsoft Windows Server 2008 R2 Datacenter" }, { "Version", "6.1.7601" },
                { "SystemDrive", "C:" }, { "LastBootUpTime", DateTime.Now.ToString("yyyyMMddHHmmss") + ".000000+000" },
            });
            cimv2.Add("Win32_ComputerSystemProduct", new Dictionary<string, object> { { "Name", name }, { "UUID", Guid.NewGuid().ToString().ToUpper() } });
            cimv2.Add("Win32_ComputerSystem", new Dictionary<string, object>
                { { "Name", name }, { "NumberOfLogicalProcessors", 8u }, { "TotalPhysicalMemory", 32UL * 1024 * 1024 * 1024 } });
            cimv2.Add("Win32_Volume", new Dictionary<string, object>
                { { "DeviceID", @"\\?\Volume{1}\" }, { "Name", @"C:\" }, { "Capacity", 500UL << 30 }, { "FreeSpace", 300UL << 30 } });
            virtualization.Add("Msvm_VirtualSystemManagementService", new Dictionary<string, object> { { "Name", "vmms" } });
            virtualization.Add("Msvm_VirtualSystemManagementServiceSettingData", new Dictionary<string, object>
                { { "InstanceID", "Microsoft:" + name }, { "DefaultVirtualHardDiskPath", @"C:\Users\Public\Documents\Hyper-V\Virtual Hard Disks" } });
            virtualization.Add("Msvm_ComputerSystem", new Dictionary<string, object>
                { { "Name", name }, { "ElementName", name }, { "Caption", "Hosting Computer System" }, { "EnabledState", Running } });
            vswitch = virtualization.Add("Msvm_VirtualSwitch", new Dictionary<string, object>
                { { "Name", Guid.NewGuid().ToString().ToUpper() }, { "ElementName", "External Network" } });
        }

        /// <summary>Stands up a Hyper-V host that the account may connect to.</summary>
        public static HyperVHost Add(string name, string userName, string password)
        {
            return new HyperVHost(name, userName, password);
        }

        public string Name { get { return name; } }

        /// <summary>
        /// Adds a VM (its computer system, settings, processors, memory, one synthetic NIC on the
        /// external network and its integration components), running or off; its guest OS answers
        /// while it runs. uuid is the one its firmware reports (BIOSGUID keeps it in Windows' byte
        /// order). Returns the VM's name (its GUID).
        /// </summary>
        public string AddVirtualMachine(string elementName, Guid uuid, bool running, string osName, string address, uint processors, ulong memoryMB, string macAddress)
        {
            string id = Guid.NewGuid().ToString().ToUpper();
            string instance = "Microsoft:" + id;
            lock (guests) guests[id] = new Guest { OSName = osName, Address = address };
            virtualization.Add("Msvm_ComputerSystem", new Dictionary<string, object>
            {
                { "Name", id }, { "ElementName", elementName }, { "Caption", "Virtual Machine" },
                { "EnabledState", running ? Running : Off }, { "HealthState", (ushort)5 },
            });
            virtualization.Add("Msvm_VirtualSystemSettingData", new Dictionary<string, object>
            {
                { "InstanceID", instance }, { "SystemName", id }, { "ElementName", elementName },
                { "BIOSGUID", "{" + FirmwareOrder(uuid) + "}" }, { "BootOrder", new ushort[] { 1, 2, 3, 0 } }, { "Parent", null },
            });
            virtualization.Add("Msvm_VirtualSystemGlobalSettingData", new Dictionary<string, object>
            {
                { "InstanceID", instance + "\\Global" }, { "SystemName", id }, { "ElementName", elementName },
                { "AutomaticStartupAction", (ushort)1 }, { "AutomaticShutdownAction", (ushort)2 }, { "AutomaticStartupActionDelay", "00000000000000.000000:000" },
                { "ExternalDataRoot", @"C:\ProgramData\Microsoft\Windows\Hyper-V" }, { "SnapshotDataRoot", @"C:\ProgramData\Microsoft\Windows\Hyper-V" },
            });
            Resource("Msvm_ProcessorSettingData", instance + "\\B637F346-6A0E-4DEC-AF52-BD70CB80A21D\\0", 3, "Microsoft Processor", new Dictionary<string, object>
                { { "VirtualQuantity", (ulong)processors }, { "Weight", 100u }, { "Limit", 100000UL }, { "Reservation", 0UL }, { "LimitProcessorFeatures", false } });
            Resource("Msvm_MemorySettingData", instance + "\\4764334D-E001-4176-82EE-5594EC9B530E", 4, "Microsoft Virtual Machine Memory", new Dictionary<string, object>
                { { "VirtualQuantity", memoryMB }, { "Limit", memoryMB }, { "Reservation", memoryMB }, { "Weight", 5000u }, { "DynamicMemoryEnabled", false }, { "TargetMemoryBuffer", 20u } });
            if (!string.IsNullOrEmpty(macAddress))
            {
                ManagementObject port = virtualization.Add("Msvm_SwitchPort", new Dictionary<string, object>
                    { { "Name", Guid.NewGuid().ToString().ToUpper() }, { "SystemName", vswitch["Name"] }, { "ElementName", elementName } });
                Resource("Msvm_SyntheticEthernetPortSettingData", instance + "\\" + Guid.NewGuid().ToString().ToUpper(), 10, "Microsoft Synthetic Ethernet Port", new Dictionary<string, object>
                    { { "Address", macAddress.Replace(":", "").Replace("-", "").ToUpper() }, { "StaticMacAddress", true }, { "Connection", new[] { port.Path.Path } }, { "ElementName", "Network Adapter" } });
            }
            foreach (string component in new[] { "Msvm_HeartbeatComponent", "Msvm_KvpExchangeComponent", "Msvm_ShutdownComponent" })
            {
                virtualization.Add(component, new Dictionary<string, object>
                    { { "DeviceID", instance + "\\" + component }, { "SystemName", id }, { "EnabledState", Running } });
            }
            Guests(id);
            return id;
        }

        private void Resource(string className, string instance, ushort type, string subType, Dictionary<string, object> properties)
        {
            properties["InstanceID"] = instance;
            properties["ResourceType"] = type;
            properties["ResourceSubType"] = subType;
            properties["__DERIVATION"] = RasdDerivation;
            virtualization.Add(className, properties);
        }

        /// <summary>Windows keeps the first three fields of a GUID in the other byte order.</summary>
        private static string FirmwareOrder(Guid uuid)
        {
            byte[] bytes = uuid.ToByteArray();
            Array.Reverse(bytes, 0, 4);
            Array.Reverse(bytes, 4, 2);
            Array.Reverse(bytes, 6, 2);
            return new Guid(bytes).ToString().ToUpper();
        }

        private ManagementObject Find(string className, string property, object value)
        {
            lock (virtualization.Objects)
            {
                return virtualization.Objects.FirstOrDefault(o => o.ClassName == className && o.Has(property) && string.Equals(Convert.ToString(o[property]), Convert.ToString(value), StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>What the guest tells while the VM runs: its heartbeat and its KVP items.</summary>
        private void Guests(string id)
        {
            bool running = Convert.ToUInt16(Find("Msvm_ComputerSystem", "Name", id)["EnabledState"]) == Running;
            Guest guest;
            lock (guests) guest = guests[id];
            // The heartbeat (2 OK, 12 No Contact) and the KVP items follow the VM's state at once,
            // with no boot time for the guest, and OSVersion is always 6.1.7601 whatever OSName
            // says.
            bool answers = running && !string.IsNullOrEmpty(guest.OSName);
            Find("Msvm_HeartbeatComponent", "SystemName", id)["OperationalStatus"] = new[] { answers ? (ushort)2 : (ushort)12 };
            Find("Msvm_KvpExchangeComponent", "SystemName", id)["GuestIntrinsicExchangeItems"] = !answers ? new string[0] : new[]
            {
                Kvp("OSName", guest.OSName), Kvp("OSVersion", "6.1.7601"), Kvp("NetworkAddressIPv4", guest.Address ?? ""),
            };
        }

        private static string Kvp(string name, string data)
        {
            ManagementBaseObject item = new ManagementBaseObject("Msvm_KvpExchangeDataItem");
            item["Data"] = data;
            item["Name"] = name;
            item["Source"] = (ushort)2;
            return item.GetText(TextFormat.CimDtd20);
        }

        /// <summary>The host's methods, or null for a class it does not serve.</summary>
        internal static ManagementBaseObject Invoke(ManagementObject target, string method, ManagementBaseObject input)
        {
            HyperVHost host;
            lock (hosts)
            {
                if (!hosts.TryGetValue(target.Namespace, out host)) return null;
            }
            lock (host)
            {
                return host.Run(target, method, input);
            }
        }

        private ManagementBaseObject Run(ManagementObject target, string method, ManagementBaseObject input)
        {
            ManagementBaseObject output = new ManagementBaseObject("__PARAMETERS");
            switch (target.ClassName + "." + method)
            {
                case "Msvm_ComputerSystem.RequestStateChange":
                    // RequestStateChange always answers 4096 with a job that is already over
                    // (JobState 7 completed or 10 exception, PercentComplete 100) and the VM's
                    // state already changed, where Hyper-V's job usually runs on after the call
                    // returns.
                    output["ReturnValue"] = 4096u;
                    output["Job"] = ChangeState(target, Convert.ToUInt16(input["RequestedState"])).Path.Path;
                    return output;
                // The guest is off at once and the method's Force and Reason arguments are
                // ignored, where a Hyper-V guest shuts itself down in its own time after the call
                // returns.
                case "Msvm_ShutdownComponent.InitiateShutdown":
                    ManagementObject vm = Find("Msvm_ComputerSystem", "Name", target["SystemName"]);
                    bool answers = ((ushort[])Find("Msvm_HeartbeatComponent", "SystemName", target["SystemName"])["OperationalStatus"])[0] == 2;
                    output["ReturnValue"] = answers ? 0u : InvalidState;
                    if (answers)
                    {
                        vm["EnabledState"] = Off;
                        Guests(Convert.ToString(vm["Name"]));
                    }
                    return output;
                // Only SystemSettingData is read and the ComputerSystem argument is ignored; the
                // handed properties are copied onto the stored object without checks, and the call
                // always returns 0 and never a job.
                case "Msvm_VirtualSystemManagementService.ModifyVirtualSystem":
                    Store(new[] { (string)input["SystemSettingData"] });
                    output["ReturnValue"] = 0u;
                    return output;
                // As with ModifyVirtualSystem, ComputerSystem is ignored, nothing handed is
                // checked, and the result is always 0 with no job.
                case "Msvm_VirtualSystemManagementService.ModifyVirtualSystemResources":
                    Store((string[])input["ResourceSettingData"]);
                    output["ReturnValue"] = 0u;
                    return output;
                // Both take effect at once, ignore their arguments and need no shutdown privilege,
                // which Windows requires for these calls.
                case "Win32_OperatingSystem.Reboot":
                case "Win32_OperatingSystem.Shutdown":
                    TakeDown(method == "Reboot");
                    output["ReturnValue"] = 0u;
                    return output;
            }
            throw new ManagementException(ManagementStatus.InvalidMethod);
        }

        /// <summary>Changes the VM's state as asked; the job ends failed when its state refuses the change.</summary>
        private ManagementObject ChangeState(ManagementObject vm, ushort requested)
        {
            ushort current = Convert.ToUInt16(vm["EnabledState"]);
            ushort? next = null;
            switch (requested)
            {
                case 2: if (current != Running) next = Running; break;
                case 3: if (current != Off) next = Off; break;
                case 10: case 11: if (current == Running) next = Running; break;
                case 6: case 32769: if (current == Running || current == Paused) next = Saved; break;
                case 9: case 32768: if (current == Running) next = Paused; break;
            }
            string error = "The requested state change is not valid in the virtual machine's current state.";
            if (next == Running && current != Paused && !MemoryFor(vm))
            {
                next = null;
                error = "Not enough memory in the system to start the virtual machine.";
            }
            if (next.HasValue)
            {
                vm["EnabledState"] = next.Value;
                Guests(Convert.ToString(vm["Name"]));
            }
            return virtualization.Add("Msvm_ConcreteJob", new Dictionary<string, object>
            {
                { "InstanceID", Guid.NewGuid().ToString().ToUpper() },
                { "JobState", next.HasValue ? (ushort)7 : (ushort)10 },
                { "PercentComplete", (ushort)100 },
                { "ErrorCode", next.HasValue ? (ushort)0 : InvalidState },
                { "ErrorDescription", next.HasValue ? "" : error },
            });
        }

        /// <summary>Whether the host's memory holds the VM's beside those that run (or are paused).</summary>
        private bool MemoryFor(ManagementObject vm)
        {
            Func<object, ulong> memoryOf = id => Convert.ToUInt64(Find("Msvm_MemorySettingData", "InstanceID", "Microsoft:" + id + "\\4764334D-E001-4176-82EE-5594EC9B530E")["VirtualQuantity"]);
            ulong used;
            lock (virtualization.Objects)
            {
                used = virtualization.Objects.Where(o => o.ClassName == "Msvm_ComputerSystem" && Convert.ToString(o["Caption"]) == "Virtual Machine"
                    && (Convert.ToUInt16(o["EnabledState"]) == Running || Convert.ToUInt16(o["EnabledState"]) == Paused)).Aggregate(0UL, (total, o) => total + memoryOf(o["Name"]));
            }
            ulong hostMB = Convert.ToUInt64(cimv2.Objects.First(o => o.ClassName == "Win32_ComputerSystem")["TotalPhysicalMemory"]) / (1024 * 1024);
            return used + memoryOf(vm["Name"]) <= hostMB;
        }

        /// <summary>Stores the settings or resources handed as text on the objects of their InstanceID.</summary>
        private void Store(string[] texts)
        {
            foreach (string text in texts ?? new string[0])
            {
                ManagementBaseObject handed = ManagementBaseObject.Parse(text);
                ManagementObject stored = Find(handed.ClassName, "InstanceID", handed["InstanceID"]);
                if (stored == null) throw new ManagementException(ManagementStatus.NotFound);
                foreach (KeyValuePair<string, object> property in handed.Properties.Where(p => !p.Key.StartsWith("__")))
                {
                    stored[property.Key] = property.Value;
                }
            }
        }

        /// <summary>The host goes down: its VMs stop and it no longer answers; a reboot brings it up again after a moment.</summary>
        private void TakeDown(bool reboot)
        {
            lock (virtualization.Objects)
            {
                foreach (ManagementObject vm in virtualization.Objects.Where(o => o.ClassName == "Msvm_ComputerSystem" && Convert.ToString(o["Caption"]) == "Virtual Machine").ToList())
                {
                    vm["EnabledState"] = Off;
                }
            }
            foreach (string id in guests.Keys.ToList()) Guests(id);
            cimv2.Down = virtualization.Down = true;
            if (reboot)
            {
                // The host answers again about two seconds after a reboot, with a new
                // LastBootUpTime; its VMs stay off.
                restart = new Timer(state =>
                {
                    cimv2.Objects.First(o => o.ClassName == "Win32_OperatingSystem")["LastBootUpTime"] = DateTime.Now.ToString("yyyyMMddHHmmss") + ".000000+000";
                    cimv2.Down = virtualization.Down = false;
                }, null, 2000, Timeout.Infinite);
            }
        }
    }
}
