/*
 * Connects to a Hyper-V host over WMI and caches what it learns. Connect runs under a lock: it
 * opens root\cimv2 first and reads the OS version, product UUID, processors and memory there. It
 * then picks the virtualization namespaces from that version and reads the default disk path,
 * per-VM limits and cluster membership. Every scope property calls Connect, so the first use of
 * any of them triggers it. Clear drops the scopes so the next access reconnects, which update,
 * Reboot and Shutdown rely on; the rest queries VMs, volumes, files, disks and virtual networks
 * through the cached scopes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// A Hyper-V host's WMI: its connections (the virtualization namespace, V1 or V2 by the host's
    /// version, and root\cimv2), what the host is (version, processors, memory, limits of a VM,
    /// volumes, cluster), its VMs, and the host-wide calls (reboot, shutdown, files, networks).
    /// </summary>
    internal partial class HyperVScope
    {
        /// <summary>
        /// The three scopes are set together by Connect and nulled together by Clear; scope being
        /// null signals that a reconnect is due.
        /// </summary>
        private ManagementScope scope;
        private ManagementScope scopeV2;
        private ManagementScope win32Scope;
        /// <summary>
        /// Parsed from Win32_OperatingSystem.Version; it is kept across Clear until the next
        /// Connect overwrites it.
        /// </summary>
        private Version osVersion;
        private DateTime lastBootUpTime;
        /// <summary>
        /// Filled only by UpdateVolumeList; Clear leaves it, so it can outlive a reconnect.
        /// </summary>
        private List<VolumeInfo> volumeList = new List<VolumeInfo>();

        private static readonly Logger Debug = Logger.Debug;
        private static readonly Logger Warning = Logger.Warning;

        public string Hostname { get { return Manager.HostName; } }

        /// <summary>The virtualization namespace the host's VMs are reached through (V2 from WS2012 R2).</summary>
        public ManagementScope Scope { get { Connect(); return scope; } }

        /// <summary>root\virtualization\v2 (WS2012 and later), else null.</summary>
        public ManagementScope ScopeV2 { get { Connect(); return scopeV2; } }

        public ManagementScope Win32Scope { get { Connect(); return win32Scope; } }

        public WindowsOSVersion CurrentOSVersion { get; private set; }

        /// <summary>
        /// These checks connect first because CurrentOSVersion is set only by reading the host.
        /// </summary>
        public bool IsLaterWS2012 { get { Connect(); return CurrentOSVersion >= WindowsOSVersion.Windows2012; } }
        public bool IsLaterWS2012R2 { get { Connect(); return CurrentOSVersion >= WindowsOSVersion.Windows2012R2; } }
        public bool IsLaterWS2016 { get { Connect(); return CurrentOSVersion >= WindowsOSVersion.Windows2016; } }

        /// <summary>Hyper-V's first release (WS2008), whose VHD folders are not made per VM.</summary>
        public bool IsVersion1()
        {
            Connect();
            return CurrentOSVersion <= WindowsOSVersion.Windows2008;
        }

        /// <summary>Dynamic memory came with WS2008 R2 SP1 (build 7601).</summary>
        public bool IsDynamicMemoryEnabled
        {
            // Compares full versions, so 6.1.7600 gives false, while 6.1.7601 or any 6.2 host
            // gives true.
            get { Connect(); return osVersion >= new Version(6, 1, 7601); }
        }

        public int CPUNumberOfLogicalProcessors { get; private set; }
        public ulong TotalPhysicalMemory { get; private set; }
        public string SystemDrive { get; private set; }
        public string DefaultVirtualHardDiskPath { get; private set; }
        public string OSName { get; private set; }

        /// <summary>The host machine's UUID (Win32_ComputerSystemProduct.UUID).</summary>
        public Guid Uuid { get; private set; }

        /// <summary>The limits of a VM's processors (count, weight, limit and reservation in 1/1000).</summary>
        public ResourceLimits ProcessorData { get; private set; }

        /// <summary>The limits of a VM's memory (MB; weight as Hyper-V scales it).</summary>
        public ResourceLimits MemoryData { get; private set; }

        /// <summary>The failover cluster the host is a node of, or null.</summary>
        public HyperVCluster Cluster { get; private set; }

        public List<VolumeInfo> VolumeList { get { return volumeList; } }

        /// <summary>
        /// Credentials come from GetManagerInfo; every scope this class opens uses impersonation
        /// and packet privacy.
        /// </summary>
        private ConnectionOptions Options()
        {
            string userName, domain, password;
            GetManagerInfo(out userName, out domain, out password);
            return new ConnectionOptions
            {
                Username = GetUserID(Manager),
                Password = password,
                Impersonation = ImpersonationLevel.Impersonate,
                Authentication = AuthenticationLevel.PacketPrivacy,
            };
        }

        private ManagementScope Open(string ns)
        {
            // Builds \\host\namespace and connects at once, so a dead host or a refused account
            // fails here rather than on a later query.
            ManagementScope opened = new ManagementScope(@"\\" + Hostname + @"\" + ns, Options());
            opened.Connect();
            return opened;
        }

        /// <summary>
        /// Connects to the host once (again after Clear): refused as ConnectionException when the
        /// host does not answer, CertificationException when the account is refused, and
        /// VMServerInitializingException when the host answers without its virtualization service.
        /// </summary>
        public void Connect()
        {
            // Locks the instance so two threads cannot open the connections twice; Clear takes the
            // same lock.
            lock (this)
            {
                if (scope != null)
                {
                    return;
                }
                try
                {
                    // Root\cimv2 must be read first, because the virtualization namespaces chosen
                    // below depend on the OS version it yields.
                    ManagementScope cimv2 = Open(HyperVWMIBase.NAMESPACE_CIMV2);
                    ReadHost(cimv2);
                    // Version 6.2 opens V2 and also the V1 namespace as the main scope. Version
                    // 6.3 or later reuses the V2 scope as main. Version 6.1 or earlier opens only
                    // V1 and leaves scopeV2 null.
                    ManagementScope v2 = CurrentOSVersion >= WindowsOSVersion.Windows2012 ? Open(HyperVWMIBase.NAMESPACE_VIRTUALIZATION_V2) : null;
                    ManagementScope main = CurrentOSVersion >= WindowsOSVersion.Windows2012R2 ? v2 : Open(HyperVWMIBase.NAMESPACE_VIRTUALIZATION);
                    // Fields are assigned only after every namespace has opened, so a failure
                    // above leaves scope null and the next call tries again. ReadVirtualization
                    // comes after because it queries the scope field.
                    win32Scope = cimv2;
                    scopeV2 = v2;
                    scope = main;
                    ReadVirtualization();
                }
                catch (COMException e)
                {
                    throw new ConnectionException(string.Format(Resources.MSG_CONNECTION_ERROR_SERVER, Hostname), e);
                }
                catch (UnauthorizedAccessException e)
                {
                    throw new CertificationException(string.Format(Resources.MSG_CONNECTION_ERROR_SERVER, Hostname), e);
                }
                catch (ManagementException e)
                {
                    // Only a missing namespace means the host answers without its virtualization
                    // service; other WMI errors keep their original type.
                    if (e.ErrorCode == ManagementStatus.InvalidNamespace)
                    {
                        throw new VMServerInitializingException(string.Format(Resources.MSG_CONNECTION_ERROR_SERVER, Hostname), e);
                    }
                    throw;
                }
            }
        }

        /// <summary>Connects again, reading the host anew.</summary>
        public void update()
        {
            // Clear followed by Connect rereads every host fact and reopens all namespaces,
            // raising the same exceptions as Connect.
            Clear();
            Connect();
        }

        /// <summary>Drops what was read from the host, so the next call reconnects.</summary>
        public void Clear()
        {
            // Host facts such as OS version, UUID and limits are not reset; the next Connect
            // rereads them.
            lock (this)
            {
                scope = null;
                scopeV2 = null;
                win32Scope = null;
                Cluster = null;
            }
        }

        private void ReadHost(ManagementScope cimv2)
        {
            using (ManagementObject os = First(cimv2, HyperVWMIBase.CLASS_WIN32_OPERATING_SYSTEM, null))
            {
                // new Version throws if the property is missing or malformed, which aborts
                // Connect.
                osVersion = new Version(HyperVWMIBase.GetString(os, HyperVWMIBase.PROPERTY_VERSION));
                OSName = HyperVWMIBase.GetString(os, "Caption");
                SystemDrive = HyperVWMIBase.GetString(os, "SystemDrive");
                lastBootUpTime = ToDateTime(HyperVWMIBase.GetString(os, "LastBootUpTime"));
            }
            // 10.0.14393 maps to Windows2016 because Major exceeds 6; 6.3.9600 maps to
            // Windows2012R2, 6.1.7601 to Windows2008R2 and 6.0 to Windows2008. Any Major above 6
            // counts as Windows2016.
            CurrentOSVersion = osVersion.Major > 6 ? WindowsOSVersion.Windows2016
                : osVersion.Minor >= 3 ? WindowsOSVersion.Windows2012R2
                : osVersion.Minor == 2 ? WindowsOSVersion.Windows2012
                : osVersion.Minor == 1 ? WindowsOSVersion.Windows2008R2
                : WindowsOSVersion.Windows2008;
            using (ManagementObject product = First(cimv2, "Win32_ComputerSystemProduct", null))
            {
                string uuid = HyperVWMIBase.GetString(product, "UUID");
                // An empty UUID becomes Guid.Empty; a non-empty one that is not GUID-shaped makes
                // new Guid throw.
                Uuid = string.IsNullOrEmpty(uuid) ? Guid.Empty : new Guid(uuid);
            }
            using (ManagementObject cs = First(cimv2, HyperVWMIBase.CLASS_WIN32_COMPUTER_SYSTEM, null))
            {
                CPUNumberOfLogicalProcessors = (int)HyperVWMIBase.GetValue<uint>(cs, "NumberOfLogicalProcessors");
                TotalPhysicalMemory = HyperVWMIBase.GetValue<ulong>(cs, "TotalPhysicalMemory");
            }
        }

        private void ReadVirtualization()
        {
            using (ManagementObject settings = First(scope, "Msvm_VirtualSystemManagementServiceSettingData", null))
            {
                string path = HyperVWMIBase.GetString(settings, "DefaultVirtualHardDiskPath");
                // Ensures a trailing backslash so file names can be appended: D:\VHD becomes
                // D:\VHD\, while null stays null.
                DefaultVirtualHardDiskPath = path == null || path.EndsWith("\\") ? path : path + "\\";
            }
            // For example, 17179869184 bytes of RAM gives 16384 MB, which caps the memory quantity
            // and reservation below.
            ulong memoryMB = TotalPhysicalMemory / (1024 * 1024);
            ProcessorData = new ResourceLimits { QuantityMin = 1, QuantityMax = 64, WeightMin = 1, WeightMax = 10000, LimitMax = 100000, ReservationMax = 100000 };
            // A zero memory reading lifts the memory quantity and reservation caps to
            // ulong.MaxValue instead of allowing nothing; the other limits are fixed values.
            MemoryData = new ResourceLimits { QuantityMin = 32, QuantityMax = memoryMB == 0 ? ulong.MaxValue : memoryMB, WeightMin = 0, WeightMax = 10000, LimitMin = 32, LimitMax = 1048576, ReservationMax = memoryMB == 0 ? ulong.MaxValue : memoryMB };
            // The cluster object is made only for nodes; otherwise Cluster stays null.
            if (IsClusterNode())
            {
                Cluster = new HyperVCluster { Manager = Manager };
            }
        }

        private static ManagementObject First(ManagementScope on, string className, string condition)
        {
            // Returns the first object the query yields, or null when there is none. The searcher
            // is disposed; the returned object is the caller's to dispose.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(on, new SelectQuery(className, condition)))
            {
                foreach (ManagementObject found in searcher.Get())
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>A CIM datetime (yyyyMMddHHmmss.ffffff+UUU).</summary>
        private static DateTime ToDateTime(string cim)
        {
            // Short or empty text yields DateTime.MinValue, and GetElapsedTime then reports a very
            // large uptime.
            if (string.IsNullOrEmpty(cim) || cim.Length < 14)
            {
                return DateTime.MinValue;
            }
            // Only the first 14 digits are parsed, so microseconds and the UTC offset are dropped.
            // The result is the time as the host wrote it, with an unspecified kind.
            return DateTime.ParseExact(cim.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>Whether the host is a node of a failover cluster (it holds root\MSCluster).</summary>
        public bool IsClusterNode()
        {
            try
            {
                // Opening root\MSCluster is the whole test and the scope is discarded. Only a
                // ManagementException means the host is not a node; other errors propagate.
                Open(HyperVWMIBase.NAMESPACE_CLUSTER);
                return true;
            }
            catch (ManagementException)
            {
                return false;
            }
        }

        #region VMs

        /// <summary>The host's VMs by their UUID (BIOS GUID), each read as info asks.</summary>
        public Dictionary<Guid, HyperVVM> GetVMList(RequiredVMInfo info)
        {
            // Only computer systems whose Caption marks them as virtual machines are read, so the
            // host's own system entry is not included.
            Dictionary<Guid, HyperVVM> vms = new Dictionary<Guid, HyperVVM>();
            string condition = HyperVWMIBase.Condition("Caption", HyperVWMIBase.CAPTION_VIRTUAL_MACHINE);
            using (ManagementObjectCollection moc = HyperVWMI.GetSelectedInstances(Scope, HyperVWMIBase.CLASS_COMPUTER_SYSTEM, condition))
            {
                foreach (ManagementObject mo in moc)
                {
                    using (mo)
                    {
                        // The UUID is read with the settings, so they are always read.
                        HyperVVM vm = new HyperVVM(mo, this, info | RequiredVMInfo.Setting);
                        // Keyed by UUID, so of two VMs with the same UUID only the later one is
                        // kept.
                        vms[vm.Uuid] = vm;
                    }
                }
            }
            return vms;
        }

        #endregion

        #region host state

        /// <summary>On while the host answers, else off.</summary>
        public PowerStatus GetPowerStatus()
        {
            try
            {
                // Reconnects from scratch. Only ConnectionException counts as off; refused
                // credentials or a missing virtualization namespace propagate.
                update();
                return PowerStatus.On;
            }
            catch (ConnectionException)
            {
                return PowerStatus.Off;
            }
        }

        /// <summary>Up once the host answers with its virtualization service.</summary>
        public OperatingSystemStatus GetOperatingSystemStatus()
        {
            // Any connection failure propagates, so Up is the only value returned.
            update();
            return OperatingSystemStatus.Up;
        }

        public void UpdateOSInfo()
        {
            // Rereads the OS facts and the CPU and memory counts, but not the chosen namespaces or
            // limits.
            ReadHost(Win32Scope);
        }

        /// <summary>How long the host has been up.</summary>
        public TimeSpan GetElapsedTime()
        {
            // Uses the boot time read at the last connect or UpdateOSInfo.
            return DateTime.Now - lastBootUpTime;
        }

        public uint Reboot()
        {
            return InvokeOnOperatingSystem("Reboot");
        }

        public uint Shutdown()
        {
            return InvokeOnOperatingSystem("Shutdown");
        }

        private uint InvokeOnOperatingSystem(string method)
        {
            using (ManagementObject os = First(Win32Scope, HyperVWMIBase.CLASS_WIN32_OPERATING_SYSTEM, null))
            {
                ManagementBaseObject output = os.InvokeMethod(method, null, null);
                // Clear follows the call so the next use of a scope reconnects, since the host is
                // going down.
                Clear();
                // Returns the method's ReturnValue, where 0 means the request was accepted.
                return HyperVWMIBase.GetValue<uint>(output, HyperVWMIBase.PROPERTY_RETURN_VALUE);
            }
        }

        #endregion

        #region volumes and files

        /// <summary>Reads the host's volumes (local drives with their space).</summary>
        public void UpdateVolumeList()
        {
            // Volumes come from Win32_Volume in root\cimv2, with capacity and free space in bytes.
            List<VolumeInfo> volumes = new List<VolumeInfo>();
            using (ManagementObjectCollection moc = HyperVWMI.GetSelectedInstances(Win32Scope, HyperVWMIBase.CLASS_WIN32_VOLUME, null))
            {
                foreach (ManagementObject mo in moc)
                {
                    string name = HyperVWMIBase.GetString(mo, HyperVWMIBase.PROPERTY_NAME);
                    // Volumes without a name cannot be matched by path and are skipped.
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    volumes.Add(new VolumeInfo
                    {
                        Name = name,
                        RemoteHostName = @"\\" + Hostname,
                        MountPoint = name,
                        TotalSizeByte = HyperVWMIBase.GetValue<ulong>(mo, HyperVWMIBase.PROPERTY_CAPACITY),
                        FreespaceByte = HyperVWMIBase.GetValue<ulong>(mo, HyperVWMIBase.PROPERTY_FREESPACE),
                    });
                }
            }
            // The list is replaced whole, so readers holding the old list keep a stable copy.
            volumeList = volumes;
        }

        public ManagementObject GetVolumeByName(string name)
        {
            return HyperVWMI.GetSelectedInstance(Win32Scope, HyperVWMIBase.CLASS_WIN32_VOLUME, HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_NAME, name));
        }

        /// <summary>The volume that holds the file: the longest volume name the path starts with.</summary>
        public VolumeInfo GetVolume(VHDInfo info, List<VolumeInfo> volumes)
        {
            string path = info.Path ?? "";
            // For C:\VMs\a.vhdx with volumes C:\ and C:\VMs\, both match and the longer C:\VMs\
            // wins; when nothing matches, the result is null.
            return volumes.Where(v => v.Name != null && path.StartsWith(v.Name, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(v => v.Name.Length).FirstOrDefault();
        }

        /// <summary>The datastore (volume or share) a file is on, and the host that holds it.</summary>
        public string GetDataStoreName(string path, out string dataStoreHost)
        {
            // The host defaults to this one and changes only for UNC paths.
            dataStoreHost = Hostname;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // For \\srv\share\dir\a.vhdx the host is srv and the datastore is \\srv\share; \\srv
            // alone returns the path unchanged.
            if (path.StartsWith(HyperVWMIBase.DOUBLE_BACK_SLASH))
            {
                string[] parts = path.Substring(2).Split('\\');
                dataStoreHost = parts[0];
                return parts.Length > 1 ? @"\\" + parts[0] + @"\" + parts[1] : path;
            }
            // Local paths use the cached volume list, which is read from the host first when it is
            // empty.
            VolumeInfo volume = GetVolume(new VHDInfo { Path = path }, volumeList.Count > 0 ? volumeList : ReadVolumes());
            return volume.Name ?? Path.GetPathRoot(path);
        }

        private List<VolumeInfo> ReadVolumes()
        {
            UpdateVolumeList();
            return volumeList;
        }

        public ManagementObject GetDiskDrive(ManagementPath path)
        {
            // Binds to the object at that path in root\cimv2 without querying; its properties load
            // on first access.
            return new ManagementObject(Win32Scope, path, null);
        }

        public ManagementObject GetPhysicalDisk(uint number)
        {
            // Matches Win32_DiskDrive by its Index, the physical disk number.
            return HyperVWMI.GetSelectedInstance(Win32Scope, HyperVWMIBase.CLASS_WIN32_DISK_DRIVE, HyperVWMIBase.Condition("Index", number));
        }

        /// <summary>A pass-through disk's volume, named by the disk's device.</summary>
        public VolumeInfo GetRawDeviceMappingVolume(string deviceId)
        {
            // Nothing is read from the host, so the size fields stay unset.
            return new VolumeInfo { Name = deviceId, RemoteHostName = @"\\" + Hostname, MountPoint = deviceId };
        }

        private ManagementObject GetDataFile(string path)
        {
            return HyperVWMI.GetSelectedInstance(Win32Scope, HyperVWMIBase.CLASS_CIM_DATAFILE, HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_NAME, path));
        }

        public ulong GetFileSize(string path)
        {
            using (ManagementObject file = GetDataFile(path))
            {
                return HyperVWMIBase.GetValue<ulong>(file, HyperVWMIBase.PROPERTY_FILE_SIZE);
            }
        }

        public bool IsExistFile(string path)
        {
            using (ManagementObject file = GetDataFile(path))
            {
                return file != null;
            }
        }

        public bool IsExistDirectory(string path)
        {
            using (ManagementObject dir = HyperVWMI.GetSelectedInstance(Win32Scope, HyperVWMIBase.CLASS_WIN32_DIRECTORY, HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_NAME, path)))
            {
                return dir != null;
            }
        }

        /// <summary>A virtual hard disk's file, type, sizes and parent (Msvm_ImageManagementService), or null when it is missing.</summary>
        public VHDInfo GetVirtualHardDiskInfo(string path)
        {
            // The file is checked through CIM_DataFile first, so a missing file returns null
            // before the image service is called.
            if (!IsExistFile(path))
            {
                return null;
            }
            using (ManagementObject service = HyperVWMI.GetSelectedInstance(Scope, "Msvm_ImageManagementService", null))
            {
                ManagementBaseObject input = service.GetMethodParameters("GetVirtualHardDiskInfo");
                input["Path"] = path;
                ManagementBaseObject output = service.InvokeMethod("GetVirtualHardDiskInfo", input, null);
                string text = HyperVWMIBase.GetString(output, "Info");
                // FileSize is the file's size on disk from CIM_DataFile, while Size is the virtual
                // disk's maximum internal size.
                VHDInfo info = new VHDInfo { Path = path, FileSize = GetFileSize(path) };
                if (!string.IsNullOrEmpty(text))
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // No resolver is set, so the XML's external references are never fetched while
                    // it loads.
                    doc.XmlResolver = null;
                    doc.LoadXml(text);
                    // An absent Type or MaxInternalSize reads as 0.
                    info.VHDType = (VHDType)Convert.ToInt32(Converter.GetProperty(doc.DocumentElement, "Type") ?? "0");
                    info.Size = Convert.ToUInt64(Converter.GetProperty(doc.DocumentElement, "MaxInternalSize") ?? "0");
                    info.ParentPath = Converter.GetProperty(doc.DocumentElement, "ParentPath");
                }
                return info;
            }
        }

        /// <summary>The file of a VM's configuration (its setting data's configuration root and file).</summary>
        public string GetVirtualSystemFilePath(ManagementPath settingPath)
        {
            using (ManagementObject vs = new ManagementObject(Scope, settingPath, null))
            {
                return HyperVWMIBase.GetString(vs, HyperVWMIBase.PROPERTY_CONFIGURATION_DATA_ROOT) + "\\" + HyperVWMIBase.GetString(vs, HyperVWMIBase.PROPERTY_CONFIGURATION_File);
            }
        }

        /// <summary>Runs a command on the host (Win32_Process.Create) and waits for it to end.</summary>
        public bool ExecuteCommands(ManagementScope on, string command)
        {
            // Any Win32_Process instance serves only as the object Create is invoked on; if none
            // is found, the result is false.
            using (ManagementObject process = HyperVWMI.GetSelectedInstance(on, HyperVWMIBase.CLASS_WIN32_PROCESS, null))
            {
                if (process == null)
                {
                    return false;
                }
                ManagementBaseObject input = process.GetMethodParameters("Create");
                input["CommandLine"] = command;
                ManagementBaseObject output = process.InvokeMethod("Create", input, null);
                // True means Create returned 0, i.e. the process was started; the command's own
                // exit is not read here.
                return HyperVWMIBase.GetValue<uint>(output, HyperVWMIBase.PROPERTY_RETURN_VALUE) == 0;
            }
        }

        #endregion

        #region networks

        /// <summary>The virtual network (switch) a V1 NIC's port is on.</summary>
        public string GetNetworkName(string[] connection, NetInfo netinfo)
        {
            // Only the first connection entry, a port path, is used; an empty or missing one means
            // the NIC is not connected.
            if (connection == null || connection.Length == 0 || string.IsNullOrEmpty(connection[0]))
            {
                return null;
            }
            string network;
            // Port-to-switch names are cached in netinfo, so each port is looked up once per
            // NetInfo.
            if (netinfo != null && netinfo.PortToNetwork.TryGetValue(connection[0], out network))
            {
                return network;
            }
            try
            {
                using (ManagementObject port = new ManagementObject(Scope, new ManagementPath(connection[0]), null))
                {
                    network = GetSwitchName(HyperVWMIBase.GetString(port, HyperVWMIBase.PROPERTY_SYSTEM_NAME));
                }
            }
            catch (ManagementException e)
            {
                // An unreadable port is logged and yields null without being cached, so a later
                // call tries again.
                Warning.Log("Unknown port {0}: {1}", connection[0], e.ErrorCode);
                return null;
            }
            if (netinfo != null)
            {
                netinfo.PortToNetwork[connection[0]] = network;
            }
            return network;
        }

        /// <summary>The virtual switch a V2 NIC's port allocation connects it to.</summary>
        public string GetNetworkNameV2(ManagementObject nic, NetInfo netinfo)
        {
            using (ManagementObject port = GetEthernetPortAllocationSettingDataByNic(nic.Path))
            {
                // HostResource holds the switch path. With no allocation or no host resource the
                // NIC is unconnected and the result is null.
                string[] switches = port == null ? null : (string[])port[HyperVWMIBase.PROPERTY_HOSTRESOURCE];
                if (switches == null || switches.Length == 0)
                {
                    return null;
                }
                // Only the first host resource is followed; its ElementName is the switch's
                // display name.
                using (ManagementObject vswitch = new ManagementObject(Scope, new ManagementPath(switches[0]), null))
                {
                    return HyperVWMIBase.GetString(vswitch, HyperVWMIBase.PROPERTY_ELEMENT_NAME);
                }
            }
        }

        private string GetSwitchName(string switchName)
        {
            // Switches are matched on Name, the id a V1 port reports as its SystemName;
            // ElementName is the name shown.
            using (ManagementObject vswitch = HyperVWMI.GetSelectedInstance(Scope, HyperVWMIBase.CLASS_VIRTUAL_SWITCH, HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_NAME, switchName)))
            {
                return HyperVWMIBase.GetString(vswitch, HyperVWMIBase.PROPERTY_ELEMENT_NAME);
            }
        }

        /// <summary>The port allocation (Msvm_EthernetPortAllocationSettingData) whose parent is the NIC.</summary>
        public ManagementObject GetEthernetPortAllocationSettingDataByNic(ManagementPath nicPath)
        {
            using (ManagementObject nic = new ManagementObject(Scope, nicPath, null))
            {
                string instance = HyperVWMIBase.GetString(nic, HyperVWMIBase.PROPERTY_INSTANCEID);
                // Backslashes are doubled for the WQL string, and the trailing % makes it a prefix
                // match. Instance A\B becomes A\\B%, finding allocations whose InstanceID starts
                // with the NIC's.
                return HyperVWMI.GetSelectedInstance(Scope, HyperVWMIBase.CLASS_MSVM_ETHERNET_PORT_ALLOCATION_SETTING_DATA,
                    "InstanceID LIKE '" + instance.Replace("\\", "\\\\") + "%'");
            }
        }

        public string GetPortGroupName(string portName)
        {
            using (ManagementObject port = GetSwitchPortByName(portName))
            {
                // A null name becomes an empty string.
                return HyperVWMIBase.GetString(port, HyperVWMIBase.PROPERTY_ELEMENT_NAME) ?? "";
            }
        }

        public ManagementObject GetSwitchPortByName(string portName)
        {
            return HyperVWMI.GetSelectedInstance(Scope, HyperVWMIBase.CLASS_SWITCH_PORT, HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_NAME, portName));
        }

        /// <summary>Creates a port on the switch (Msvm_VirtualSwitchManagementService.CreateSwitchPort).</summary>
        public ManagementObject CreateSwitchPort(ManagementObject vswitch, string portName)
        {
            using (ManagementObject service = HyperVWMI.GetSelectedInstance(Scope, "Msvm_VirtualSwitchManagementService", null))
            {
                ManagementBaseObject input = service.GetMethodParameters("CreateSwitchPort");
                input["VirtualSwitch"] = vswitch.Path.Path;
                // The port's Name is always a fresh GUID; FriendlyName uses portName, or that GUID
                // when portName is empty.
                input["Name"] = Guid.NewGuid().ToString();
                input["FriendlyName"] = string.IsNullOrEmpty(portName) ? (string)input["Name"] : portName;
                input["ScopeOfResidence"] = "";
                ManagementBaseObject output = service.InvokeMethod("CreateSwitchPort", input, null);
                uint result = HyperVWMIBase.GetValue<uint>(output, HyperVWMIBase.PROPERTY_RETURN_VALUE);
                // Any result other than JOB_SUCCESS throws OperationException carrying the method
                // name and the code.
                if (result != HyperVWMIBase.JOB_SUCCESS)
                {
                    throw new OperationException(string.Format(Resources.MSG_VM_RESOURCE_ERROR, "CreateSwitchPort", result));
                }
                // The created port is returned bound by its path, and the caller disposes it.
                return new ManagementObject(Scope, new ManagementPath(HyperVWMIBase.GetString(output, "CreatedSwitchPort")), null);
            }
        }

        /// <summary>Adds the VLAN to the trunk of the switch's external port.</summary>
        public void AddTrunkedVlanId(string switchName, int vlanId)
        {
            using (ManagementObjectCollection moc = HyperVWMI.GetSelectedInstances(Scope, HyperVWMIBase.CLASS_VLAN_ENDPOINT_SETTING_DATA, HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_SYSTEM_NAME, switchName)))
            {
                foreach (ManagementObject setting in moc)
                {
                    // A missing trunk list starts empty. The VLAN id is cut to 16 bits by the
                    // cast, and an id already present leaves the setting untouched.
                    ushort[] trunk = HyperVWMIBase.GetValue<ushort[]>(setting, "TrunkedVLANList") ?? new ushort[0];
                    if (!trunk.Contains((ushort)vlanId))
                    {
                        // Each matching setting is appended to and written back with Put, so every
                        // VLAN setting of the switch gets the id.
                        setting["TrunkedVLANList"] = trunk.Concat(new[] { (ushort)vlanId }).ToArray();
                        setting.Put();
                    }
                }
            }
        }

        public uint ModifyVirtualSystemResources(ManagementPath computerSystem, ManagementObject resource, out HyperVJob job)
        {
            // The resource is sent as CIM DTD 2.0 text, the form ModifyVirtualSystemResources
            // receives.
            return HyperVWMI.ModifyVirtualSystemResources(this, computerSystem, new[] { resource.GetText(TextFormat.CimDtd20) }, out job);
        }

        /// <summary>Limits the NIC's outbound traffic (its port's bandwidth setting).</summary>
        public uint EnableBandControl(ManagementObject nic, HyperVScope on, TrafficShapingInfo shaping, out HyperVJob job)
        {
            // The bandwidth setting is looked up on the scope passed in, while the port below is
            // looked up through this scope.
            using (ManagementObject bandwidth = HyperVWMIV2.GetBandwidthSettingByNIC(on, nic))
            {
                // An existing bandwidth setting is modified in place; otherwise a default one is
                // filled in and added to the NIC's port allocation. Peak maps to Limit and average
                // to Reservation.
                if (bandwidth != null)
                {
                    bandwidth[HyperVWMIBase.PROPERTY_LIMIT] = (ulong)shaping.PeakBandwidth;
                    bandwidth[HyperVWMIBase.PROPERTY_RESERVATION] = (ulong)shaping.AverageBandwidth;
                    bandwidth[HyperVWMIBase.PROPERTY_BANDWIDTH_BURST_SIZE] = (ulong)shaping.BurstSize;
                    return HyperVWMIV2.ModifyFeatureSettings(on, new[] { bandwidth.GetText(TextFormat.CimDtd20) }, out job);
                }
            }
            ManagementPath portPath;
            using (ManagementObject port = GetEthernetPortAllocationSettingDataByNic(nic.Path))
            {
                // Only the port's path is kept; the object is disposed before the feature is
                // added.
                portPath = port.Path;
            }
            using (ManagementObject setting = HyperVWMIV2.GetDefaultFeatureSetting(on, HyperVWMIV2.FEATURE_ID_BANDWIDTH))
            {
                setting[HyperVWMIBase.PROPERTY_LIMIT] = (ulong)shaping.PeakBandwidth;
                setting[HyperVWMIBase.PROPERTY_RESERVATION] = (ulong)shaping.AverageBandwidth;
                setting[HyperVWMIBase.PROPERTY_BANDWIDTH_BURST_SIZE] = (ulong)shaping.BurstSize;
                return HyperVWMIV2.AddFeatureSettings(on, portPath, new[] { setting.GetText(TextFormat.CimDtd20) }, out job);
            }
        }

        /// <summary>Removes the NIC's bandwidth setting.</summary>
        public uint DisableBandControl(ManagementObject nic, HyperVScope on, out HyperVJob job)
        {
            job = null;
            using (ManagementObject bandwidth = HyperVWMIV2.GetBandwidthSettingByNIC(on, nic))
            {
                // Without a bandwidth setting there is nothing to remove, so the result is success
                // with job left null.
                return bandwidth == null ? HyperVWMIBase.JOB_SUCCESS : HyperVWMIV2.RemoveFeatureSettings(on, new[] { bandwidth.Path }, out job);
            }
        }

        #endregion
    }
}
