/*
 * Holds the names and values the Hyper-V WMI layer is built from: namespaces, Msvm and Win32 class
 * names, property names, job and state codes, resource subtypes, and file and path pieces. It also
 * holds the few helpers every WMI class reuses. GetValue and GetString read a property through
 * GetObject, which returns null instead of throwing when the object or the property is absent.
 * Condition builds the WQL equality tests that queries are assembled from, quoting and escaping
 * strings. GetGuidFromWMIPath pulls the VM identifier out of an InstanceID. The type keeps no
 * state beyond constants and the shared logger aliases.
 */
using System;
using System.Management;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// The names of the Hyper-V WMI provider (root\virtualization and root\virtualization\v2): its
    /// Msvm classes, their properties and values, and the reads of a property that every class of
    /// the WMI layer shares.
    /// </summary>
    internal class HyperVWMIBase
    {
        /// <summary>
        /// Shorthands for the Logger levels, so derived WMI classes can log by writing Error, Info
        /// and so on without qualifying Logger.
        /// </summary>
        internal static readonly Logger Error = Logger.Error;
        internal static readonly Logger Warning = Logger.Warning;
        internal static readonly Logger Info = Logger.Info;
        internal static readonly Logger Trace = Logger.Trace;
        internal static readonly Logger Debug = Logger.Debug;
        internal static readonly Logger TraceAll = Logger.TraceAll;

        #region namespaces
        /// <summary>
        /// Older provider namespace; the V2 namespace below is the one whose paths and class shapes
        /// HyperVWMIV2 works with.
        /// </summary>
        internal const string NAMESPACE_VIRTUALIZATION = @"root\virtualization";
        internal const string NAMESPACE_VIRTUALIZATION_V2 = @"root\virtualization\v2";
        /// <summary>
        /// Win32_* and CIM_DataFile, listed below, are standard classes of root\cimv2;
        /// root\MSCluster is the failover clustering namespace.
        /// </summary>
        internal const string NAMESPACE_CIMV2 = @"root\cimv2";
        internal const string NAMESPACE_CLUSTER = @"root\MSCluster";
        #endregion

        #region classes
        /// <summary>
        /// Class names are passed straight into WQL SELECTs, so their spelling must match the
        /// provider exactly.
        /// </summary>
        internal const string CLASS_COMPUTER_SYSTEM = "Msvm_ComputerSystem";
        internal const string CLASS_MANAGEMENT_SERVICE = "Msvm_VirtualSystemManagementService";
        internal const string CLASS_SNAPSHOT_SERVICE = "Msvm_VirtualSystemSnapshotService";
        internal const string CLASS_CONCRETE_JOB = "Msvm_ConcreteJob";
        internal const string CLASS_SETTING_DATA = "Msvm_VirtualSystemSettingData";
        internal const string CLASS_GLOBAL_SETTING_DATA = "Msvm_VirtualSystemGlobalSettingData";
        internal const string CLASS_RESOURCE_ALLOCATION_SETTING_DATA = "Msvm_ResourceAllocationSettingData";
        internal const string CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA = "Msvm_StorageAllocationSettingData";
        internal const string CLASS_VM_PROCESSOR = "Msvm_ProcessorSettingData";
        internal const string CLASS_VM_MEMORY = "Msvm_MemorySettingData";
        internal const string CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA = "Msvm_SyntheticEthernetPortSettingData";
        internal const string CLASS_MSVM_EMULATED_ETHERNET_PORT_SETTING_DATA = "Msvm_EmulatedEthernetPortSettingData";
        internal const string CLASS_MSVM_ETHERNET_PORT_ALLOCATION_SETTING_DATA = "Msvm_EthernetPortAllocationSettingData";
        internal const string CLASS_MSVM_BANDWIDTH_SETTING_DATA = "Msvm_EthernetSwitchPortBandwidthSettingData";
        internal const string CLASS_MSVM_GUEST_NETWORK_ADAPTER_CONFIGURATION = "Msvm_GuestNetworkAdapterConfiguration";
        internal const string CLASS_MSVM_SHUTDOWN_COMPONENT_SETTING_DATA = "Msvm_ShutdownComponentSettingData";
        internal const string CLASS_MSVM_TIME_SYNC_COMPONENT_SETTING_DATA = "Msvm_TimeSyncComponentSettingData";
        internal const string CLASS_MSVM_KVP_EXCHANGE_COMPONENT_SETTING_DATA = "Msvm_KvpExchangeComponentSettingData";
        internal const string CLASS_MSVM_HEARTBEAT_COMPONENT_SETTING_DATA = "Msvm_HeartbeatComponentSettingData";
        internal const string CLASS_MSVM_VSS_COMPONENT_SETTING_DATA = "Msvm_VssComponentSettingData";
        internal const string CLASS_MSVM_GUEST_SERVICE_INTERFACE_COMPONENT_SETTING_DATA = "Msvm_GuestServiceInterfaceComponentSettingData";
        internal const string CLASS_MSVM_LOGICAL_IDENTITY = "Msvm_LogicalIdentity";
        internal const string CLASS_SHUTDOWN_COMPONENT = "Msvm_ShutdownComponent";
        internal const string CLASS_HEARTBEAT_COMPONENT = "Msvm_HeartbeatComponent";
        internal const string CLASS_KVP_EXCHANGE_COMPONENT = "Msvm_KvpExchangeComponent";
        internal const string CLASS_SYNTHETIC_MOUSE = "Msvm_SyntheticMouse";
        internal const string CLASS_SWITCH_PORT = "Msvm_SwitchPort";
        internal const string CLASS_VIRTUAL_SWITCH = "Msvm_VirtualSwitch";
        internal const string CLASS_VLAN_ENDPOINT_SETTING_DATA = "Msvm_VLANEndpointSettingData";
        internal const string CLASS_WIN32_COMPUTER_SYSTEM = "Win32_ComputerSystem";
        internal const string CLASS_WIN32_OPERATING_SYSTEM = "Win32_OperatingSystem";
        internal const string CLASS_WIN32_PROCESSOR = "Win32_Processor";
        internal const string CLASS_WIN32_VOLUME = "Win32_Volume";
        internal const string CLASS_WIN32_DISK_DRIVE = "Win32_DiskDrive";
        internal const string CLASS_WIN32_DIRECTORY = "Win32_Directory";
        internal const string CLASS_CIM_DATAFILE = "CIM_DataFile";
        internal const string CLASS_WIN32_PROCESS = "Win32_Process";
        internal const string CLASS_PHYSICAL_DISK = "MSFT_Disk";
        #endregion

        #region properties
        /// <summary>
        /// Property names are used both as WQL condition keys and as indexers on
        /// ManagementBaseObject, where a wrong name makes GetObject return null rather than fail.
        /// </summary>
        internal const string PROPERTY_NAME = "Name";
        internal const string PROPERTY_ELEMENT_NAME = "ElementName";
        internal const string PROPERTY_ENABLED_STATE = "EnabledState";
        internal const string PROPERTY_HEALTH_STATE = "HealthState";
        internal const string PROPERTY_OPERATIONAL_STATUS = "OperationalStatus";
        internal const string PROPERTY_INSTANCEID = "InstanceID";
        internal const string PROPERTY_SYSTEM_NAME = "SystemName";
        internal const string PROPERTY_VIRTUAL_SYSTEM_IDENTIFIER = "VirtualSystemIdentifier";
        internal const string PROPERTY_VIRTUAL_SYSTEM_TYPE = "VirtualSystemType";
        internal const string PROPERTY_VIRTUAL_SYSTEM_SUB_TYPE = "VirtualSystemSubType";
        internal const string PROPERTY_BIOSGUID = "BIOSGUID";
        internal const string PROPERTY_BOOTORDER = "BootOrder";
        internal const string PROPERTY_BOOT_SOURCE_ORDER = "BootSourceOrder";
        internal const string PROPERTY_SECURE_BOOT = "SecureBootEnabled";
        internal const string PROPERTY_VIRTUAL_NUMA_ENABLED = "VirtualNumaEnabled";
        internal const string PROPERTY_NOTES = "Notes";
        internal const string PROPERTY_VERSION = "Version";
        internal const string PROPERTY_PARENT = "Parent";
        internal const string PROPERTY_PARENT_PATH = "ParentPath";
        internal const string PROPERTY_SAME_ELEMENT = "SameElement";
        internal const string PROPERTY_SYSTEM_ELEMENT = "SystemElement";
        internal const string PROPERTY_CONFIGURATION_DATA_ROOT = "ConfigurationDataRoot";
        internal const string PROPERTY_CONFIGURATION_File = "ConfigurationFile";
        internal const string PROPERTY_EXTERNAL_DATA_ROOT = "ExternalDataRoot";
        internal const string PROPERTY_SNAPSHOT_DATA_ROOT = "SnapshotDataRoot";
        internal const string PROPERTY_AUTOMATIC_STARTUP_ACTION = "AutomaticStartupAction";
        internal const string PROPERTY_AUTOMATIC_SHUTDOWN_ACTION = "AutomaticShutdownAction";
        internal const string PROPERTY_AUTOMATIC_STARTUP_ACTION_DELAY = "AutomaticStartupActionDelay";
        internal const string PROPERTY_RESOURCE_TYPE = "ResourceType";
        internal const string PROPERTY_RESOURCE_SUB_TYPE = "ResourceSubType";
        internal const string PROPERTY_VIRTUALQUANTITY = "VirtualQuantity";
        internal const string PROPERTY_WEIGHT = "Weight";
        internal const string PROPERTY_LIMIT = "Limit";
        internal const string PROPERTY_RESERVATION = "Reservation";
        internal const string PROPERTY_LIMIT_PROCESSOR_FEATURES = "LimitProcessorFeatures";
        internal const string PROPERTY_MAX_PROCESSORS_PER_NUMANODE = "MaxProcessorsPerNumaNode";
        internal const string PROPERTY_MAX_NUMANODES_PER_SOCKET = "MaxNumaNodesPerSocket";
        internal const string PROPERTY_MAX_MEMORYBLOCKS_PER_NUMANODE = "MaxMemoryBlocksPerNumaNode";
        internal const string PROPERTY_DYNAMICMEMORYENABLE = "DynamicMemoryEnabled";
        internal const string PROPERTY_TARGETMEMORYBUFF = "TargetMemoryBuffer";
        internal const string PROPERTY_ADDRESS = "Address";
        internal const string PROPERTY_ADDRESS_ON_PARENT = "AddressOnParent";
        internal const string PROPERTY_STATIC_MAC_ADDRESS = "StaticMacAddress";
        internal const string PROPERTY_CONNECTION = "Connection";
        internal const string PROPERTY_HOSTRESOURCE = "HostResource";
        internal const string PROPERTY_ACCESS_VLAN = "AccessVLAN";
        internal const string PROPERTY_IP_ADDRESSES = "IPAddresses";
        internal const string PROPERTY_BANDWIDTH_BURST_LIMIT = "BurstLimit";
        internal const string PROPERTY_BANDWIDTH_BURST_SIZE = "BurstSize";
        internal const string PROPERTY_ALLOW_MAC_SPOOFING = "AllowMacSpoofing";
        internal const string PROPERTY_ENABLE_DHCP_GUARD = "EnableDhcpGuard";
        internal const string PROPERTY_ENABLE_ROUTER_GUARD = "EnableRouterGuard";
        internal const string PROPERTY_MONITOR_MODE = "MonitorMode";
        internal const string PROPERTY_ALLOW_TEAMING = "AllowTeaming";
        internal const string PROPERTY_VMQ_OFFLOAD_WEIGHT = "VMQOffloadWeight";
        internal const string PROPERTY_IPSEC_OFFLOAD_LIMIT = "IPSecOffloadLimit";
        internal const string PROPERTY_IOV_OFFLOAD_WEIGHT = "IOVOffloadWeight";
        internal const string PROPERTY_IOPS_LIMIT = "IOPSLimit";
        internal const string PROPERTY_IOPS_RESERVATION = "IOPSReservation";
        internal const string PROPERTY_IOPS_ALLOCATION_UNITS = "IOPSAllocationUnits";
        internal const string PROPERTY_PERSISTENT_RESERVATIONS_SUPPORTED = "PersistentReservationsSupported";
        internal const string PROPERTY_CAPACITY = "Capacity";
        internal const string PROPERTY_FREESPACE = "FreeSpace";
        internal const string PROPERTY_FILE_SIZE = "FileSize";
        internal const string PROPERTY_SIZE = "Size";
        internal const string PROPERTY_SIGNATURE = "Signature";
        internal const string PROPERTY_DEVICEID = "DeviceID";
        internal const string PROPERTY_DIRVE_NUMBER = "Number";
        internal const string PROPERTY_GUEST_INTRINSIC_EXCHANGE_ITEMS = "GuestIntrinsicExchangeItems";
        internal const string PROPERTY_RETURN_VALUE = "ReturnValue";
        internal const string PROPERTY_JOB = "Job";
        internal const string PROPERTY_JOB_STATE = "JobState";
        internal const string PROPERTY_ERROR_CODE = "ErrorCode";
        internal const string PROPERTY_ERROR_DESCRIPTION = "ErrorDescription";
        #endregion

        #region values
        /// <summary>A method's ReturnValue: completed, or a job started (Msvm_ConcreteJob in its Job).</summary>
        internal const uint JOB_SUCCESS = 0;
        /// <summary>
        /// Any other ReturnValue means the call failed outright, with no job to wait for.
        /// </summary>
        internal const uint JOB_STARTED = 0x1000;
        /// <summary>Msvm_ConcreteJob.JobState.</summary>
        internal const ushort JOB_STATE_NEW = 2;
        /// <summary>
        /// States 2 to 4 mean the job is still pending; 7 is success; 8, 9 and 10 end it without
        /// success.
        /// </summary>
        internal const ushort JOB_STATE_STARTING = 3;
        internal const ushort JOB_STATE_RUNNING = 4;
        internal const ushort JOB_STATE_COMPLETED = 7;
        internal const ushort JOB_STATE_TERMINATED = 8;
        internal const ushort JOB_STATE_KILLED = 9;
        internal const ushort JOB_STATE_EXCEPTION = 10;

        /// <summary>Msvm_ComputerSystem.RequestStateChange's RequestedState (V2 where it differs).</summary>
        internal const ushort VM_REQUESTED_STATE_POWER_ON = 2;
        internal const ushort VM_REQUESTED_STATE_POWER_OFF = 3;
        internal const ushort VM_REQUESTED_STATE_RESET = 10;
        /// <summary>
        /// Reset and suspend use different codes in the two provider versions, so the caller must
        /// pick the constant that matches the namespace it is talking to.
        /// </summary>
        internal const ushort VM_REQUESTED_STATE_RESET_V2 = 11;
        internal const ushort VM_REQUESTED_STATE_SUSPENDED = 32769;
        internal const ushort VM_REQUESTED_STATE_SUSPENDED_V2 = 6;

        /// <summary>Msvm_HeartbeatComponent's OperationalStatus: OK.</summary>
        internal const ushort VM_HEARTBEAT_ACTIVE = 2;

        /// <summary>
        /// VirtualSystemType separates a VM's own realized settings from a snapshot's settings;
        /// HyperVWMIV2.SnapshotCondition filters on the snapshot value.
        /// </summary>
        internal const string VIRTUAL_SYSTEM_TYPE_REALIZED = "Microsoft:Hyper-V:System:Realized";
        internal const string VIRTUAL_SYSTEM_TYPE_SNAPSHOT = "Microsoft:Hyper-V:Snapshot:Realized";
        internal const string VIRTUAL_SYSTEM_SUBTYPE_GENERATION2 = "Microsoft:Hyper-V:SubType:2";
        internal const string CAPTION_VIRTUAL_MACHINE = "Virtual Machine";

        /// <summary>
        /// Each subtype comes in two spellings: the plain V1 name and the V2 name, which carries
        /// the "Microsoft:Hyper-V:" prefix. Matching code has to use the spelling of the namespace
        /// it queried.
        /// </summary>
        internal const string RESOURCE_SUBTYPE_VIRTUAL_HARDDISK = "Microsoft Virtual Hard Disk";
        internal const string RESOURCE_SUBTYPE_VIRTUAL_HARDDISK_V2 = "Microsoft:Hyper-V:Virtual Hard Disk";
        internal const string RESOURCE_SUBTYPE_PHYSICAL_DRIVE = "Microsoft Physical Disk Drive";
        internal const string RESOURCE_SUBTYPE_PHYSICAL_DRIVE_V2 = "Microsoft:Hyper-V:Physical Disk Drive";
        internal const string RESOURCE_SUBTYPE_SCSI_CONTROLLER = "Microsoft Synthetic SCSI Controller";
        internal const string RESOURCE_SUBTYPE_SCSI_CONTROLLER_V2 = "Microsoft:Hyper-V:Synthetic SCSI Controller";
        internal const string RESOURCE_SUBTYPE_IDE_CONTROLLER = "Microsoft Emulated IDE Controller";
        internal const string RESOURCE_SUBTYPE_IDE_CONTROLLER_V2 = "Microsoft:Hyper-V:Emulated IDE Controller";
        internal const string RESOURCE_SUBTYPE_DVD_DISK = "Microsoft Virtual CD/DVD Disk";
        internal const string RESOURCE_SUBTYPE_DVD_DISK_V2 = "Microsoft:Hyper-V:Virtual CD/DVD Disk";
        internal const string RESOURCE_SUBTYPE_DVD_DRIVE = "Microsoft Synthetic DVD Drive";
        internal const string RESOURCE_SUBTYPE_DVD_DRIVE_V2 = "Microsoft:Hyper-V:Synthetic DVD Drive";

        /// <summary>The IDE controllers' GUID in a disk's InstanceID (Microsoft:GUID\GUID\ctrl\dev\D).</summary>
        internal const string IDE_GUID = "83F8638B-8DCA-4152-9EDA-2CA8B33039B4";
        /// <summary>
        /// GetGuidFromWMIPath strips this head, and HyperVWMIV2 re-adds it when building guest
        /// adapter IDs. The format string yields "Microsoft:&lt;ID&gt;", the exact InstanceID of a
        /// VM's realized setting data.
        /// </summary>
        internal const string MICROSOFT_INSTANCE_ID_HEAD = "Microsoft:";
        internal const string MICROSOFT_INSTANCE_ID_FORMAT = "Microsoft:{0}";
        internal const string MAC_ADDRESS_UNASSIGNED = "000000000000";
        internal const string FLAG_DYNAMIC_MAC_ADDRESS = "FALSE";
        internal const int SCSI_CONTROLLER_SLOT_NUMBER = 4;
        internal const int BOOT_ORDER_ARRAY_NUM = 4;
        internal const int WINDOWS_VERSION_10 = 10;

        /// <summary>The names a VM's configuration is recorded under (MachineConfiguration.Name).</summary>
        internal const string ConfigurationFilePath = "ConfigurationFilePath";
        internal const string SnapshotConfigurationFileRoot = "SnapshotConfigurationFileRoot";

        /// <summary>
        /// A VM definition file ends in .xml or, in the newer format, .vmcx; a saved state ends in
        /// .bin or .vsv.
        /// </summary>
        internal const string VMDEF_SUFFIX = ".xml";
        internal const string VMDEF_SUFFIX_2016 = ".vmcx";
        internal const string SAVED_STATE_FILE_SUFFIX_BIN = ".bin";
        internal const string SAVED_STATE_FILE_SUFFIX_VSV = ".vsv";
        internal const string DIR_DEFAULT_VM = "Virtual Machines";
        internal const string DIR_SNAPSHOTS = "Snapshots";
        internal const string DIR_VIRTUAL_HARD_DISKS = "Virtual Hard Disks";
        /// <summary>
        /// Appended to a file name; note the leading space.
        /// </summary>
        internal const string FILE_MISSING_SUFFIX = " (Missing)";
        /// <summary>
        /// As C# literals, BACK_SLASH is one backslash character and DOUBLE_BACK_SLASH is two.
        /// </summary>
        internal const string BACK_SLASH = "\\";
        internal const string DOUBLE_BACK_SLASH = "\\\\";
        internal const string HYPHEN = "-";
        /// <summary>
        /// The prefix of the IPv4 link-local range, matched as a plain string prefix.
        /// </summary>
        internal const string IPV4_LINK_LOCAL = "169.254.";
        #endregion

        /// <summary>A property's value, or the type's default when the object lacks it or holds null.</summary>
        internal static T GetValue<T>(ManagementBaseObject mo, string property)
        {
            // GetObject has already turned a missing object or property into null, so only a real
            // null value reaches the default(T) branch.
            object value = GetObject(mo, property);
            // The cast unboxes, so T must be exactly the boxed type. A WMI uint32 comes back as
            // uint and a string array as string[]; asking for int throws InvalidCastException.
            return value == null ? default(T) : (T)value;
        }

        /// <summary>A property's value as a string, or null.</summary>
        internal static string GetString(ManagementBaseObject mo, string property)
        {
            // Arrays are not joined: a string[] value yields its type name, "System.String[]".
            object value = GetObject(mo, property);
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// Shared by GetValue and GetString. A null object gives null, as does a property the
        /// object lacks (ManagementStatus.NotFound). Every other ManagementException is rethrown
        /// unchanged.
        /// </summary>
        private static object GetObject(ManagementBaseObject mo, string property)
        {
            if (mo == null)
            {
                return null;
            }
            try
            {
                return mo[property];
            }
            catch (ManagementException e)
            {
                if (e.ErrorCode == ManagementStatus.NotFound)
                {
                    return null;
                }
                throw;
            }
        }

        /// <summary>A WQL condition "Property = value" (strings quoted).</summary>
        internal static string Condition(string property, object value)
        {
            // WQL booleans are bare keywords, so true becomes "Flag = TRUE" and false "Flag =
            // FALSE".
            if (value is bool)
            {
                return string.Format("{0} = {1}", property, (bool)value ? "TRUE" : "FALSE");
            }
            // Strings and GUIDs are quoted. Backslashes are doubled first, then single quotes get
            // a backslash, so a'b\c becomes Name = 'a\'b\\c'. Reversing the order would double the
            // backslash added before the quote.
            if (value is string || value is Guid)
            {
                return string.Format("{0} = '{1}'", property, value.ToString().Replace("\\", "\\\\").Replace("'", "\\'"));
            }
            // Any other value is formatted as is, so an EnabledState of 2 gives "EnabledState =
            // 2".
            return string.Format("{0} = {1}", property, value);
        }

        /// <summary>Two conditions joined by AND.</summary>
        internal static string Condition(string property1, object value1, string property2, object value2)
        {
            // Each side is escaped on its own; the result is "A = 'x' AND B = 2".
            return Condition(property1, value1) + " AND " + Condition(property2, value2);
        }

        /// <summary>Whether the file is a differencing disk of a snapshot (.avhd, .avhdx).</summary>
        internal static bool IsAvhdSuffix(string path)
        {
            // The path must not be null; the suffix test ignores case, so "DISK.AVHDX" matches.
            return path.EndsWith(".avhd", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".avhdx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The GUID in an InstanceID such as "Microsoft:GUID\..." or "Microsoft:GUID".</summary>
        internal static string GetGuidFromWMIPath(string instanceId)
        {
            // A null InstanceID is treated as empty, so the result is "" rather than an exception.
            string id = instanceId ?? "";
            if (id.StartsWith(MICROSOFT_INSTANCE_ID_HEAD, StringComparison.OrdinalIgnoreCase))
            {
                // The "Microsoft:" head is removed only when it leads the string, and case is
                // ignored.
                id = id.Substring(MICROSOFT_INSTANCE_ID_HEAD.Length);
            }
            int slash = id.IndexOf('\\');
            // Everything before the first backslash is kept. "Microsoft:ABC\DEF\0" gives "ABC",
            // and "Microsoft:ABC" with no backslash gives "ABC".
            return slash < 0 ? id : id.Substring(0, slash);
        }
    }
}
