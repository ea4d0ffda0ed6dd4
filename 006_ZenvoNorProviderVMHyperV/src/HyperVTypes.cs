using System;
using System.Collections.Generic;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>A machine the Hyper-V provider models from its host's WMI (HyperVVM).</summary>
    internal interface IHyperVMachine
    {
    }

    /// <summary>What a HyperVVM reads from its host: each flag one group of its fields.</summary>
    [Flags]
    internal enum RequiredVMInfo
    {
        None = 0,
        Setting = 0x1,
        GlobalSetting = 0x2,
        CPU = 0x4,
        Memory = 0x8,
        NIC = 0x10,
        Disk = 0x20,
        OSInfo = 0x40,
        PowerStatus = 0x80,
        OSStatus = 0x100,
        HealthState = 0x200,
        IsClustered = 0x400,
        /// <summary>Only the computer system; every list empty.</summary>
        Skip = 0x10000,
        /// <summary>A power operation's target: its state and whether the cluster holds it.</summary>
        Migration = PowerStatus | IsClustered,
        /// <summary>What a host's shutdown or reboot checks: the VM's state and its automatic actions.</summary>
        ShutdownCheck = GlobalSetting | PowerStatus,
        StatusCheck = PowerStatus | OSStatus,
        /// <summary>Everything the CMDB records of a VM.</summary>
        Collect = Setting | GlobalSetting | CPU | Memory | NIC | Disk | OSInfo | PowerStatus | OSStatus | HealthState | IsClustered,
    }

    /// <summary>CIM_ManagedSystemElement.HealthState.</summary>
    internal enum HealthState : ushort
    {
        Unknown = 0,
        OK = 5,
        MajorFailure = 20,
        CriticalFailure = 25,
        NonRecoverableError = 30,
    }

    /// <summary>The Windows Server versions that change the host's WMI (from Win32_OperatingSystem.Version).</summary>
    internal enum WindowsOSVersion
    {
        Unknown,
        Windows2008,
        Windows2008R2,
        Windows2012,
        Windows2012R2,
        Windows2016,
    }

    /// <summary>Msvm_VirtualSystemGlobalSettingData.AutomaticShutdownAction.</summary>
    internal enum ShutdownAction : ushort
    {
        StayOff = 0,
        SaveState = 1,
        ShutDown = 2,
    }

    /// <summary>How a clustered VM's resource is taken offline (MSCluster_Resource "OfflineAction").</summary>
    internal enum OfflineAction : uint
    {
        Save = 0,
        TurnOff = 1,
        Shutdown = 2,
        ForceShutdown = 3,
    }

    /// <summary>The power state a watcher waits for.</summary>
    internal enum DeployPowerState
    {
        PoweredOn,
        PoweredOff,
        Suspended,
    }

    internal enum VHDType
    {
        Unknown = 0,
        Fixed = 2,
        Dynamic = 3,
        Differencing = 4,
        PassThrough = 100,
    }

    internal enum VirtualHardDiskFormat : ushort
    {
        VHD = 2,
        VHDX = 3,
    }

    internal enum PortFeatureType
    {
        Security,
        Bandwidth,
        Offload,
    }

    /// <summary>The state of a VM's integration services (EnabledState of each component's setting).</summary>
    internal struct IntergrationService
    {
        public ushort ShutdownEnabled;
        public ushort TimeSyncEnabled;
        public ushort KvpExchangeEnabled;
        public ushort HeartbeatEnabled;
        public ushort VssEnabled;
        public ushort GuestServiceInterfaceEnabled;
    }

    /// <summary>A file of a VM's disk: a VHD, a differencing file, an ISO or a pass-through disk.</summary>
    internal class VHDInfo
    {
        public string Path;
        public string ParentPath;
        public string DataStore;
        public string DataStoreHost;
        public string SystemDrive;
        public ulong FileSize;
        public ulong Size;
        public ZenvoNor.DiskType Type;
        public VHDType VHDType;
        public VolumeInfo VolumeInfo;
        public int IOPSLimit;
        public int IOPSReservation;
    }

    /// <summary>A disk or optical drive of a VM and where it is attached.</summary>
    internal class VMDisk
    {
        public ushort ResourceType;
        public string Name;
        public ZenvoNor.ControllerType ControllerType;
        public byte ControllerID;
        public ushort DeviceID;
        public Guid Uuid;
        public uint Signature;
        public VHDInfo info = new VHDInfo();
        public List<VHDInfo> AVHDInfo;
        public List<VHDInfo> ParentVHDInfo;

        /// <summary>The bytes of the disk's files: its differencing files and the file under them.</summary>
        public ulong GetAllDiffSize()
        {
            ulong size = info == null ? 0 : info.FileSize;
            foreach (VHDInfo avhd in AVHDInfo ?? new List<VHDInfo>())
            {
                size += avhd.FileSize;
            }
            return size;
        }
    }

    internal class SCSIController
    {
        public ushort ResourceType;
        public string Name;
        public ZenvoNor.ControllerType ControllerType;
        public byte ControllerID;
        public Guid Uuid;
    }

    /// <summary>A legacy network adapter: its index, MAC address and the virtual network it is on.</summary>
    internal class EmulatedNIC
    {
        public string index;
        public string address;
        public string network;
    }

    /// <summary>A synthetic network adapter: its GUID, MAC address, virtual network and bandwidth.</summary>
    internal class SyntheticNIC
    {
        public string guid;
        public string address;
        public string network;
        public ulong limit;
        public ulong burstlimit;
        public ulong burstsize;
    }

    /// <summary>A guest's service as the guest lists it.</summary>
    internal class VMService
    {
        public string Name;
        public string DisplayName;
        public string StartMode;
        public string State;
    }

    /// <summary>The host's virtual networks, read once for all NICs of a collect.</summary>
    internal class NetInfo
    {
        public Dictionary<string, string> PortToNetwork = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>A generation 2 VM's boot sources mapped to their devices.</summary>
    internal class BootSourceOrder
    {
        public List<KeyValuePair<string, string>> BootSourceMapping;

        /// <summary>The disk the VM boots from first: the file of its first boot source's drive.</summary>
        public string GetVirtualSystemDiskPath(HyperVScope scope)
        {
            foreach (KeyValuePair<string, string> source in BootSourceMapping)
            {
                using (System.Management.ManagementObject drive = HyperVWMI.GetSelectedInstance(scope.ScopeV2, HyperVWMIBase.CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA,
                    HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_PARENT, source.Value)))
                {
                    string[] files = HyperVWMIBase.GetValue<string[]>(drive, HyperVWMIBase.PROPERTY_HOSTRESOURCE);
                    if (files != null && files.Length > 0)
                    {
                        return files[0];
                    }
                }
            }
            return null;
        }
    }

    /// <summary>The host's limits of a VM's processors or memory.</summary>
    internal class ResourceLimits
    {
        public ulong QuantityMin;
        public ulong QuantityMax = ulong.MaxValue;
        public uint WeightMin;
        public uint WeightMax = uint.MaxValue;
        public ulong LimitMin;
        public ulong LimitMax = ulong.MaxValue;
        public ulong ReservationMax = ulong.MaxValue;
    }

    /// <summary>A virtual hard disk a VM is given: its file and the IOPS it may use.</summary>
    internal class VirtualHardDiskSetting
    {
        public string DiskFileName;
        public int IOPSLimit;
        public int IOPSReservation;
        public uint IOPSAllocationUnits;
    }

    internal class SecurityFeatureSetting
    {
        public bool AllowMacSpoofing;
        public bool EnableDhcpGuard;
        public bool EnableRouterGuard;
        public byte MonitorMode;
        public bool AllowTeaming;
    }

    internal class BandwidthFeatureSetting
    {
        public ulong Reservation;
        public ulong Limit;
        public ulong BurstSize;
        public ulong BurstLimit;
    }

    internal class OffloadFeatureSetting
    {
        public uint VMQOffloadWeight;
        public uint IPSecOffloadLimit;
        public uint IOVOffloadWeight;
    }

    /// <summary>A NIC's port features (security, bandwidth, offload) as a source VM has them.</summary>
    internal class VirtualNICFeatureSetting
    {
        public SecurityFeatureSetting Security;
        public BandwidthFeatureSetting Bandwidth;
        public OffloadFeatureSetting Offload;
    }

    /// <summary>The outbound traffic shaping a NIC is given.</summary>
    internal class TrafficShapingInfo
    {
        public long AverageBandwidth;
        public long PeakBandwidth;
        public long BurstSize;
    }
}
