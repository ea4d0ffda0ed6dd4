/*
 * Models one Hyper-V virtual machine as seen through WMI on a host described by a HyperVScope, and
 * caches its identity, CPU, memory, NIC, disk, boot, snapshot and guest OS data in fields. The
 * constructor and the Update methods fetch the Msvm computer system object and pass it to
 * SetConfiguration. SetConfiguration reads the computer system, then the global and per-VM setting
 * data, then walks each resource setting and routes it through SetResource into the matching Add
 * or Set method. The RequiredVMInfo flags choose which of these parts run. The computer system
 * path (cspath) must be set before setting data is read, and the setting data path and id (sdpath,
 * sdid) must be set before any per-VM resource query, create-path or modify call works. Most
 * operations branch on the host version, calling HyperVWMIV2 on 2012 R2 or later and HyperVWMI
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Threading;
using ZenvoNor;
using ZenvoNor.Model;
using Microsoft.Win32;

namespace ZenvoNor.Provider.VM.HyperV {
  /// <summary>
  /// Caches one VM's state and wraps the per-VM WMI calls. Most fields are filled by
  /// SetConfiguration and its helpers, so many members return stale or null data until a
  /// constructor or Update call with the matching RequiredVMInfo flags has run.
  /// </summary>
  class HyperVVM : HyperVWMIBase, IHyperVMachine {
    private HyperVScope scope;
    /// <summary>
    /// GUID parsed from the computer system's Name property; Update, the V2 lookups and the
    /// snapshot queries all use it as the key to find this VM again.
    /// </summary>
    private Guid name;
    /// <summary>
    /// Stays Guid.Empty until SetSettingData reads the BIOS GUID once; the Empty check there stops
    /// later refreshes from re-reading it.
    /// </summary>
    private Guid uuid = Guid.Empty;
    /// <summary>
    /// Path of the computer system object, refreshed by SetComputerSystem; the setting-data,
    /// snapshot, power and modify calls are all addressed through it.
    /// </summary>
    private ManagementPath cspath;
    /// <summary>
    /// Path of the current setting data, set by SetSettingData; resource enumeration in
    /// SetConfiguration and the GetSpecifiedResourcesByClass queries are skipped or fail while it
    /// is null.
    /// </summary>
    private ManagementPath sdpath;
    /// <summary>
    /// InstanceID of the current setting data; the condition-based resource queries and
    /// GetSCSIController use it as the parent id.
    /// </summary>
    private string sdid;
    private bool clustered;
    private bool isVirualNumaEnable;
    /// <summary>
    /// Generation and boot-disk path are only read on 2012 R2 or later hosts; GetDiskType compares
    /// disk paths with virtualSystemDiskPath to tell a Generation 2 boot disk from a data disk.
    /// </summary>
    private bool isGeneration2;
    private string virtualSystemDiskPath;
    private BootSourceOrder bootSourceOrder;
    private bool secureBootChecked;
    private string elementname;
    private PowerStatus powerstatus;
    private OperatingSystemStatus osstatus;
    /// <summary>
    /// Only written when the HealthState flag is requested, so without that flag it keeps its
    /// earlier value.
    /// </summary>
    internal HealthState healthstate;

    private ulong processorvirtualquantity;
    private uint processorweight;
    private ulong processorlimit;
    private ulong processorreservation;
    private bool limitProcessorFeatures;
    private ulong maxProcessorsPerNumaNode;
    private ulong maxMemoryBlocksPerNumaNode;
    private ulong maxNumaNodesPerSocket;

    private ulong Memoryvirtualquantity;
    private ulong Memorylimit;
    private uint Memoryweight;
    private ulong Memoryreservation;
    private uint targetMemoryBuffer;

    /// <summary>
    /// Startup action, shutdown action and startup delay keep these defaults until
    /// SetGlobalSettingData reads the host's values.
    /// </summary>
    private ushort startupaction = 1;
    private ushort hyperVShutdownAction = 2;
    private string startupActionDelay = "00000000000000.000000:000";

    /// <summary>
    /// Set by AddEmulatedNIC and AddSyntheticNIC when a NIC reports MAC_ADDRESS_UNASSIGNED; such
    /// NICs are kept out of the NIC lists and only recorded through these flags.
    /// </summary>
    internal bool IsUnassignedEmulatedNIC;
    internal bool IsUnassignedSyntheticNIC;
    /// <summary>
    /// Set to true when any NIC has a dynamic MAC. Nothing in this class clears it, so once set it
    /// stays true for the life of this object and keeps UpdateMacaddressSetting from returning
    /// early.
    /// </summary>
    private bool IsDynamicNic;

    private List<EmulatedNIC> emulatedniclist;
    private List<SyntheticNIC> syntheticniclist;

    private List<VMDisk> vmdisklist;
    private List<SCSIController> scsicontrollerlist;
    /// <summary>
    /// Maps a SCSI slot index, which is the ControllerID exposed on disks and controllers, to the
    /// controller's GUID string. Each slot is filled the first time GetSCSIControllerID meets a new
    /// GUID, and the table has SCSI_CONTROLLER_SLOT_NUMBER entries.
    /// </summary>
    private string[] scsitable;
    private List<VMDisk> vmopticaldrivelist;

    private string externaldataroot;
    private string snapshotdataroot;
    private ushort[] bootorder;
    private IntergrationService intergrationServiceStatus;
    /// <summary>
    /// Counter for CreateVHDPath. It is never reset here, so each call starts numbering after the
    /// last number the previous call used.
    /// </summary>
    private uint DiskIndex;
    /// <summary>
    /// Filled by GetSnapshotsInstanceID and read by RemoveVMConfDir to name the Planned Snapshots
    /// subfolders; it must be filled before the VM's folders are removed.
    /// </summary>
    private List<string> SnapshotsInstanceID = new List<string>();
    private string osname;
    private string osversion;
    private string osMajorversion;
    /// <summary>
    /// Raw address strings from KVP data or from SetGuestIPAddressInV2, where several addresses are
    /// joined by semicolons; IPAddresses parses them again on every access.
    /// </summary>
    private string IPv4;
    private string IPv6;
    private List<MachineConfiguration> machineConfigurations;

    /// <summary>
    /// Credentials filled by GetVMAccountInfo and the address chosen by WaitForIPReady;
    /// DifineAndExcuteCommand reads all three to build its remote wmic command.
    /// </summary>
    private string username = null;
    private string password = null;
    private IPAddress priorityIP = null;
    private List<VMService> servicesList = new List<VMService>();

    internal HyperVScope Scope   { get { return scope; } }
    internal Guid Name        { get { return name; } }
    internal Guid Uuid        { get { return uuid; } }
    internal ManagementPath CSPath  { get { return cspath; } }
    internal bool IsClustered   { get { return clustered; } set { clustered = value; } }
    internal bool IsVirualNumaEnable { get { return isVirualNumaEnable; } set { isVirualNumaEnable = value; } }
    internal bool IsGeneration2 { get { return isGeneration2; } }
    internal string VirtualSystemDiskPath { get { return virtualSystemDiskPath; } }
    internal BootSourceOrder BootSourceOrder { get { return bootSourceOrder; } }
    internal bool SecureBootChecked { get { return secureBootChecked; } }
    internal string ElementName      { get { return elementname; } }
    internal PowerStatus  PowerStatus    { get { return powerstatus; } }
    internal OperatingSystemStatus OperatingSystemStatus  { get { return osstatus; } }
    internal HealthState HealthState   { get { return healthstate; } }

    internal ulong ProcessorVirtualQuantity   { get { return processorvirtualquantity; } }
    internal uint ProcessorWeight  { get { return processorweight; } }
    internal ulong ProcessorLimit  { get { return processorlimit; } }
    internal ulong ProcessorReservation { get { return processorreservation; } }
    internal bool LimitProcessorFeatures { get { return limitProcessorFeatures; } }
    internal ulong MaxProcessorsPerNumaNode { get { return maxProcessorsPerNumaNode; } }
    internal ulong MaxMemoryBlocksPerNumaNode { get { return maxMemoryBlocksPerNumaNode; } }
    internal ulong MaxNumaNodesPerSocket { get { return maxNumaNodesPerSocket; } }

    internal ulong MemoryVirtualQuantity { get { return Memoryvirtualquantity; } }
    public int MemorySize { get { return (int)Memoryvirtualquantity; } }
    public ulong MemoryLimit { get { return Memorylimit; } }
    public uint MemoryWeight { get { return Memoryweight; } }
    public ulong MemoryReservation { get { return Memoryreservation; } }
    internal uint TargetMemoryBuffer { get { return targetMemoryBuffer; } }

    internal List<EmulatedNIC> EmulatedNICList { get { return emulatedniclist; } }
    internal List<SyntheticNIC> SyntheticNICList { get { return syntheticniclist; } }
    /// <summary>
    /// Returns the emulated NIC settings first, then the synthetic ones, all read under sdpath. The
    /// order matters because GetEthernetByIndex and GetPortList index into this list. The
    /// collections are disposed, but the objects are handed to the caller, who owns them.
    /// </summary>
    internal List<ManagementObject> GetEthernetList() {
      List<ManagementObject> moList = new List<ManagementObject>();
      using (ManagementObjectCollection moc = GetSpecifiedResourcesByClass(CLASS_MSVM_EMULATED_ETHERNET_PORT_SETTING_DATA)) {
        foreach (ManagementObject mo in moc) {
          moList.Add(mo);
        }
      }

      using (ManagementObjectCollection moc = GetSpecifiedResourcesByClass(CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA)) {
        foreach (ManagementObject mo in moc) {
          moList.Add(mo);
        }
      }

      return moList;
    }

    /// <summary>
    /// Same emulated-then-synthetic order as GetEthernetList, but both sets come from the V2
    /// namespace through GetNICInV2 on the VM's current setting data.
    /// </summary>
    internal List<ManagementObject> GetEthernetListInV2() {
      List<ManagementObject> moList = new List<ManagementObject>();
      List<ManagementObject> emulatedMoList = GetEmulatedNICInV2();
      foreach (ManagementObject mo in emulatedMoList) {
        moList.Add(mo);
      }

      List<ManagementObject> SyntheticMoList = GetSyntheticNICInV2();
      foreach (ManagementObject mo in SyntheticMoList) {
        moList.Add(mo);
      }

      return moList;
    }

    /// <summary>
    /// Index is 1-based over the combined list. With two emulated NICs and one synthetic NIC, index
    /// 3 returns the synthetic NIC, while 0 or 4 logs and returns null.
    /// </summary>
    internal ManagementObject GetEthernetByIndex(int index) {
      List<ManagementObject> moList = new List<ManagementObject>();
      // Switches at IsLaterWS2012 rather than at the 2012 R2 check most other methods use, so a
      // 2012 host reads NICs through the V2 queries.
      if (scope.IsLaterWS2012) {
        moList = GetEthernetListInV2();
      } else {
        moList = GetEthernetList();
      }
      Debug.Log("NIC Total: {0}", moList.Count);
      if (index <= 0 || moList.Count < index) {
        Debug.Log("Unknown NIC index: {0}", index);
          return null;
      }
      return moList[index - 1];
    }

    /// <summary>
    /// Get the NICs of the Management Object list from VM setting data
    /// </summary>
    /// <returns></returns>
    internal List<ManagementObject> GetEthernets() {
      List<ManagementObject> moList = new List<ManagementObject>();
      if (scope.IsLaterWS2012) {
        moList = GetEthernetListInV2();
      } else {
        moList = GetEthernetList();
      }

      return moList;
    }

    internal List<VMDisk> VMDiskList { get { return vmdisklist; } }
    internal List<SCSIController> ScsiControllerList { get { return scsicontrollerlist; } }
    internal string[] SCSITable { get { return scsitable; } }
    internal List<VMDisk> VMOpticalDriveList { get { return vmopticaldrivelist; } }
    internal ushort StartupAction { get { return startupaction; } }
    internal ushort HyperVShutdownAction { get { return hyperVShutdownAction; } }
    internal string StartupActionDelay { get { return startupActionDelay; } }
    internal string ExternalDataRoot { get { return externaldataroot; } }
    internal string SnapshotDataRoot { get { return snapshotdataroot; } }
    internal ushort[] BootOrder  { get { return bootorder; } }
    internal IntergrationService IntergrationServiceStatus { get { return intergrationServiceStatus; } }

    public string OSName    { get { return osname; } }
    public string OSVersion       { get { return osversion; } }
    public string OsMajorVersion       { get { return osMajorversion; } }
    public IPAddress[] IPAddresses { get { return Converter.AnalyzeIP(IPv4, IPv6); } }
    internal List<MachineConfiguration> MachineConfigurations { get { return machineConfigurations; } }

    internal string Username { get { return username; } }
    internal string Password { get { return password; } }
    internal IPAddress PriorityIP { get { return priorityIP; } }
    internal List<VMService> ServicesList { get { return servicesList; } }

    /// <summary>
    /// Acquire the VM information.
    /// Information classes may be limited (when you have specified 0 as a parameter to be collected).
    /// </summary>
    /// <param name="mo">VM Information ManagementObject. (Msvm_ComputerSystem)</param>
    /// <param name="scope">scope</param>
    /// <param name="VMInfo">VM Information for collection.</param>
    internal HyperVVM(ManagementObject mo, HyperVScope scope, RequiredVMInfo VMInfo) {
      // Both arguments are checked before any WMI access. The Name property must hold GUID text,
      // or the Guid constructor throws a FormatException.
      if (scope == null) {
        throw new OperationException(string.Format(Resources.MSG_PARAMETER_NULL, "Scope"));
      }
      if (mo == null) {
        throw new OperationException(string.Format(Resources.MSG_PARAMETER_NULL, "ComputerSystemManagementObject"));
      }
      name = new Guid(GetString(mo, PROPERTY_NAME));
      this.scope = scope;

      // RequiredVMInfo.Skip reads only the computer system and leaves empty lists, so list
      // properties can be used without null checks even though no resources were read.
      if (VMInfo != RequiredVMInfo.Skip) {
        // CPU, memory, NIC and disk data are found by walking resources under sdpath, and sdpath
        // is only set by SetSettingData. Adding the Setting flag makes sure that path exists; on a
        // new object, asking for Disk alone would otherwise find no resources at all.
        if ((VMInfo & (RequiredVMInfo.CPU
              | RequiredVMInfo.Memory
              | RequiredVMInfo.NIC
              | RequiredVMInfo.Disk))
            != 0) {
          VMInfo |= RequiredVMInfo.Setting;
        }
        SetConfiguration(mo, VMInfo);
      } else {
        SetComputerSystem(mo, VMInfo);
        emulatedniclist = new List<EmulatedNIC>();
        syntheticniclist = new List<SyntheticNIC>();
        vmdisklist = new List<VMDisk>();
        scsicontrollerlist = new List<SCSIController>();
        scsitable = new string[SCSI_CONTROLLER_SLOT_NUMBER];
        vmopticaldrivelist = new List<VMDisk>();
      }
    }

    /// <summary>
    /// Builds an identity-only object: scope, paths and all cached lists stay null, so only code
    /// that needs just Uuid and Name works on it.
    /// </summary>
    internal HyperVVM(Guid uuid, Guid vmname) {
      this.uuid = uuid;
      this.name = vmname;
    }

    /// <summary>
    /// Each Update variant looks the computer system up again by GUID and display name and
    /// refreshes the fields selected by the flags; Update() and Update(scope) request
    /// RequiredVMInfo.Collect.
    /// </summary>
    internal void Update() {
      SetConfiguration(HyperVWMI.GetComputerSystem(scope, name, elementname), RequiredVMInfo.Collect);
    }
    internal void UpdateDisk() {
      SetConfiguration(HyperVWMI.GetComputerSystem(scope, name, elementname), RequiredVMInfo.Disk);
    }
    /// <summary>
    /// Replaces the scope before the lookup, so the VM is re-read from the host that scope points
    /// at and later calls use that host too.
    /// </summary>
    internal void Update(HyperVScope scope) {
      this.scope = scope;
      SetConfiguration(HyperVWMI.GetComputerSystem(scope, name, elementname), RequiredVMInfo.Collect);
    }
    internal void Update(RequiredVMInfo r) {
      SetConfiguration(HyperVWMI.GetComputerSystem(scope, name, elementname), r);
    }

    // Acquire the VM information.
    // Information classes may be limited (when you have specified 0 as a parameter to be collected).
    private void SetConfiguration(ManagementObject newmo, RequiredVMInfo r) {
      SetComputerSystem(newmo, r);

      // VirtualMachineSettingData
      if ((r & RequiredVMInfo.GlobalSetting) == RequiredVMInfo.GlobalSetting) {
        // On 2012 R2 or later the global values live on the same setting data class, so that
        // object is read in place of the older global setting data.
        using (ManagementObject gsd = scope.IsLaterWS2012R2 ? HyperVWMI.GetSettingData(scope, cspath)
                                                            : HyperVWMI.GetGlobalSettingData(scope, cspath)) {
          SetGlobalSettingData(gsd);
        }
      }

      if ((r & RequiredVMInfo.Setting) == RequiredVMInfo.Setting) {
        using (ManagementObject vs = HyperVWMI.GetSettingData(scope, cspath)) {
          SetSettingData(vs);
        }
      }

      // Resource
      if ((r & RequiredVMInfo.NIC) == RequiredVMInfo.NIC) {
        // Lists are rebuilt only for the kinds requested. SetResource appends, so without this
        // reset a repeated Update would duplicate entries, while lists of kinds not requested keep
        // their earlier contents.
        emulatedniclist = new List<EmulatedNIC>();
        syntheticniclist = new List<SyntheticNIC>();
        IsUnassignedEmulatedNIC = false;
        IsUnassignedSyntheticNIC = false;
      }
      if ((r & RequiredVMInfo.Disk) == RequiredVMInfo.Disk) {
        vmdisklist = new List<VMDisk>();
        scsicontrollerlist = new List<SCSIController>();
        // A new SCSI slot table is made together with the disk lists, so controller numbering
        // starts over in resource order on each disk refresh.
        scsitable = new string[SCSI_CONTROLLER_SLOT_NUMBER];
        vmopticaldrivelist = new List<VMDisk>();
      }
      // When setting data has never been read, sdpath is null and no resources are walked,
      // whatever the flags request.
      if (sdpath != null) {
        using (ManagementObjectCollection moc = HyperVWMI.GetResources(scope, sdpath)) {
          foreach (ManagementObject mo in moc) {
            // Each resource object is disposed right after dispatch, so the handlers must copy
            // what they need out of it and must not keep the object.
            using (mo) {
              SetResource(mo, r, null);
            }
          }
        }
      }

      // OS Information
      if ((r & RequiredVMInfo.OSInfo) == RequiredVMInfo.OSInfo) {
        UpdateOSInfo();
      }

      // Powerstatus
      if ((r & RequiredVMInfo.PowerStatus) == RequiredVMInfo.PowerStatus) {
        SetPowerState(GetValue<ushort>(newmo, PROPERTY_ENABLED_STATE));
      }

      // Operating System Status (Done after PowerStatus and OSInfo)
      if ((r & RequiredVMInfo.OSStatus) == RequiredVMInfo.OSStatus) {
        UpdateOperatingSystemStatus(powerstatus);
      }

      if ((r & RequiredVMInfo.IsClustered) == RequiredVMInfo.IsClustered) {
        SetClusterStatus();
      }
    }

    /// <summary>
    /// Routes one resource setting object by its WMI class name. Each branch checks its own
    /// RequiredVMInfo flag, so the same full resource walk can refresh only part of the VM. Since
    /// the switch is the last statement, break and return behave the same here. netinfo is passed
    /// on to the network name lookups, and SetConfiguration passes null.
    /// </summary>
    internal void SetResource(ManagementObject mo, RequiredVMInfo r, NetInfo netinfo) {
      if (mo == null) {
        return;
      }
      switch (mo.ClassPath.ClassName) {
      default:
        return;

        // Storage for HyperV V2, ResourceType is 31
      case CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA:
        // V2 storage allocation objects count only when their ResourceType is StorageExtent; other
        // storage types fall through and are ignored.
        if ((r & RequiredVMInfo.Disk) != RequiredVMInfo.Disk) {
          break;
        }
        ushort storageResourceType = (ushort)mo["ResourceType"];
        if (storageResourceType != (ushort)ResourceType.StorageExtent) {
          break;
        }
        AddDiskResource(mo);
        return;

        // Resources
      case CLASS_RESOURCE_ALLOCATION_SETTING_DATA:
        if ((r & RequiredVMInfo.Disk) != RequiredVMInfo.Disk) {
          break;
        }
        ushort resourceType = (ushort)mo["ResourceType"];
        // Hard disks, virtual disks, optical drives and other storage devices are accepted on
        // every host; optical disks are accepted only on 2012 R2 or later.
        if (resourceType != (ushort)ResourceType.StorageExtentHyperV
            && resourceType != (ushort)ResourceType.VirtualDiskHyperV
            && resourceType != (ushort)ResourceType.OpticalDriveHyperV
            && resourceType != (ushort)ResourceType.OtherStorageDevice
            && !(scope.IsLaterWS2012R2 && resourceType == (ushort)ResourceType.OpticalDiskHyperV)) {
          break;
        }
        AddDiskResource(mo);
        return;
      case CLASS_VM_PROCESSOR:
        if ((r & RequiredVMInfo.CPU) != RequiredVMInfo.CPU) {
          break;
        }
        // Values are read with direct casts, so a missing property throws an exception here rather
        // than leaving a default.
        processorvirtualquantity = (ulong)mo[PROPERTY_VIRTUALQUANTITY];
        processorweight = (uint)mo[PROPERTY_WEIGHT];
        processorlimit = (ulong)mo[PROPERTY_LIMIT];
        processorreservation = (ulong)mo[PROPERTY_RESERVATION];
        limitProcessorFeatures = (bool)mo[PROPERTY_LIMIT_PROCESSOR_FEATURES];
        if (scope.IsLaterWS2012R2) {
          maxProcessorsPerNumaNode = (ulong)mo[PROPERTY_MAX_PROCESSORS_PER_NUMANODE];
          maxNumaNodesPerSocket = (ulong)mo[PROPERTY_MAX_NUMANODES_PER_SOCKET];
        }
        // On a 2012 host exactly, the NUMA values are read from the V2 processor setting data,
        // located through the GUID extracted from this resource's InstanceID.
        if (scope.CurrentOSVersion.Equals(WindowsOSVersion.Windows2012)) {
          string instanceId = GetString(mo, PROPERTY_INSTANCEID);
          string guid = HyperVWMIBase.GetGuidFromWMIPath(instanceId);
          using (ManagementObject vmProcessorSettingData = this.GetProcessorSettingDataInV2(new Guid(guid))) {
            maxProcessorsPerNumaNode = (ulong)vmProcessorSettingData[PROPERTY_MAX_PROCESSORS_PER_NUMANODE];
            maxNumaNodesPerSocket = (ulong)vmProcessorSettingData[PROPERTY_MAX_NUMANODES_PER_SOCKET];
          }
        }
        break;
      case CLASS_VM_MEMORY:
        // This branch has no flag check, so memory fields refresh whenever memory data is passed
        // in.
        Memoryvirtualquantity = (ulong)mo[PROPERTY_VIRTUALQUANTITY];
        // Dynamic values are used only when the host supports dynamic memory and the VM has it
        // enabled. A static 2048 VM gets limit 2048, reservation 2048 and weight 0, and keeps its
        // earlier targetMemoryBuffer.
        if (scope.IsDynamicMemoryEnabled && GetValue<bool>(mo, PROPERTY_DYNAMICMEMORYENABLE)) {
          Memorylimit = (ulong)mo[PROPERTY_LIMIT];
          Memoryreservation = (ulong)mo[PROPERTY_RESERVATION];
          Memoryweight = (uint)mo[PROPERTY_WEIGHT];
          targetMemoryBuffer = (uint)mo[PROPERTY_TARGETMEMORYBUFF];
        } else {
          Memorylimit = Memoryvirtualquantity;
          Memoryreservation = Memoryvirtualquantity;
          Memoryweight = 0;
        }
        if (scope.IsLaterWS2012R2) {
          maxMemoryBlocksPerNumaNode = (ulong)mo[PROPERTY_MAX_MEMORYBLOCKS_PER_NUMANODE];
        }
        if (scope.CurrentOSVersion.Equals(WindowsOSVersion.Windows2012)) {
          string instanceId = GetString(mo, PROPERTY_INSTANCEID);
          string guid = HyperVWMIBase.GetGuidFromWMIPath(instanceId);
          using (ManagementObject vmMemorySettingData = this.GetMemorySettingDataInV2(new Guid(guid))) {
            maxMemoryBlocksPerNumaNode = (ulong)vmMemorySettingData[PROPERTY_MAX_MEMORYBLOCKS_PER_NUMANODE];
          }
        }
        break;
      case CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA:
        if ((r & RequiredVMInfo.NIC) != RequiredVMInfo.NIC) {
          break;
        }
        AddSyntheticNIC(mo, netinfo);
        return;
      case CLASS_MSVM_EMULATED_ETHERNET_PORT_SETTING_DATA:
        if ((r & RequiredVMInfo.NIC) != RequiredVMInfo.NIC) {
          break;
        }
        AddEmulatedNIC(mo, netinfo);
        return;
      case CLASS_SETTING_DATA:
        if ((r & RequiredVMInfo.Setting) != RequiredVMInfo.Setting) {
          break;
        }
        SetSettingData(mo);
        // On 2012 R2 or later this one class also carries the startup, shutdown and data-root
        // values, so the global setter runs on the same object.
        if (scope.IsLaterWS2012R2) {
          SetGlobalSettingData(mo);
        }
        return;
      case CLASS_GLOBAL_SETTING_DATA:
        if ((r & RequiredVMInfo.GlobalSetting) != RequiredVMInfo.GlobalSetting) {
          break;
        }
        SetGlobalSettingData(mo);
        return;
      case CLASS_MSVM_SHUTDOWN_COMPONENT_SETTING_DATA:
        // Each integration component stores its raw EnabledState value; these branches have no
        // flag check.
        intergrationServiceStatus.ShutdownEnabled = (ushort)mo[PROPERTY_ENABLED_STATE];
        return;
      case CLASS_MSVM_TIME_SYNC_COMPONENT_SETTING_DATA:
        intergrationServiceStatus.TimeSyncEnabled = (ushort)mo[PROPERTY_ENABLED_STATE];
        return;
      case CLASS_MSVM_KVP_EXCHANGE_COMPONENT_SETTING_DATA:
        intergrationServiceStatus.KvpExchangeEnabled = (ushort)mo[PROPERTY_ENABLED_STATE];
        return;
      case CLASS_MSVM_HEARTBEAT_COMPONENT_SETTING_DATA:
        intergrationServiceStatus.HeartbeatEnabled = (ushort)mo[PROPERTY_ENABLED_STATE];
        return;
      case CLASS_MSVM_VSS_COMPONENT_SETTING_DATA:
        intergrationServiceStatus.VssEnabled = (ushort)mo[PROPERTY_ENABLED_STATE];
        return;
      case CLASS_MSVM_GUEST_SERVICE_INTERFACE_COMPONENT_SETTING_DATA:
        intergrationServiceStatus.GuestServiceInterfaceEnabled =
            (ushort)mo[PROPERTY_ENABLED_STATE];
        return;
      }
    }

    // ComputerSystem
    private void SetComputerSystem(ManagementObject mo, RequiredVMInfo r) {
      // cspath and elementname are refreshed on every call because later lookups and log messages
      // depend on them.
      cspath = mo.Path;
      elementname = GetString(mo, PROPERTY_ELEMENT_NAME);
      SetPowerState(GetValue<ushort>(mo, PROPERTY_ENABLED_STATE));
      if ((r & RequiredVMInfo.HealthState) == RequiredVMInfo.HealthState) {
        healthstate = (HealthState)GetValue<ushort>(mo, PROPERTY_HEALTH_STATE);
      }
    }

    /// <summary>
    /// Sets generation, boot source mapping and boot disk path from the current setting data on
    /// 2012 R2 or later; GetDiskType calls it when virtualSystemDiskPath is still empty.
    /// </summary>
    internal void SetBootSourceOrderSettingData(ManagementPath csPath) {
      if (scope.IsLaterWS2012R2) {
        using (ManagementObject settingData = HyperVWMI.GetSettingData(scope, csPath)) {
          if (settingData != null) {
            string subType = GetString(settingData, PROPERTY_VIRTUAL_SYSTEM_SUB_TYPE);
            // The sub type is compared with the Generation 2 value ignoring case; only Generation
            // 2 VMs get a boot source mapping.
            isGeneration2 = subType.Equals(VIRTUAL_SYSTEM_SUBTYPE_GENERATION2, StringComparison.OrdinalIgnoreCase);
            if (isGeneration2) {
              bootSourceOrder = this.SetBootSourceMapping(settingData);
              if (bootSourceOrder != null) {
                virtualSystemDiskPath = bootSourceOrder.GetVirtualSystemDiskPath(scope);
              }
            }
          }
        }
      }
    }

    internal void SetSettingData(ManagementObject vs) {
      // Rebuilds machineConfigurations first; on older hosts that uses ExternalDataRoot, which
      // SetConfiguration fills before calling here when the GlobalSetting flag is requested.
      SetConfigurationSettingData();
      if (uuid == Guid.Empty) {
        try {
          //Keep UUID
          string buid = GetString(vs, PROPERTY_BIOSGUID);
          if (buid != null) {
            // The BIOS GUID text passes through Converter.GUIDOrderChange before it is parsed; a
            // null BIOS GUID is logged and raised as InvalidVMException.
            uuid = new Guid(Converter.GUIDOrderChange(buid));
          } else {
            Debug.Log("Failed to get VM({0})'s UUID: (null)", elementname);
            throw new InvalidVMException("Null UUID.");
          }
        } catch (ThreadAbortException) {
          throw;
        } catch (COMException) {
          throw;
        } catch (InvalidVMException) {
          throw;
        } catch (Exception e) {
          Debug.Log("Failed to convert VM's UUID. Error: {0}", e.Message);
          throw;
        }
      }
      // These three are refreshed on every call, and bootorder takes the raw array from the
      // setting data.
      sdpath = vs.Path;
      sdid = GetString(vs, PROPERTY_INSTANCEID);
      bootorder = (ushort[])vs[PROPERTY_BOOTORDER];
      if (scope.IsLaterWS2012R2) {
        String subType = GetString(vs, PROPERTY_VIRTUAL_SYSTEM_SUB_TYPE);
        isGeneration2 = subType.Equals(VIRTUAL_SYSTEM_SUBTYPE_GENERATION2, StringComparison.OrdinalIgnoreCase);
        if (isGeneration2) {
          bootSourceOrder = this.SetBootSourceMapping(vs);
          if (bootSourceOrder != null) {
            virtualSystemDiskPath = bootSourceOrder.GetVirtualSystemDiskPath(scope);
          }
          // Secure boot is read only for Generation 2 VMs, so on other VMs secureBootChecked keeps
          // its earlier value.
          secureBootChecked = GetValue<bool>(vs, PROPERTY_SECURE_BOOT);
          Trace.Log("Secure Boot's checked status is {0}.", secureBootChecked);
        }
      }
    }

    /// <summary>
    /// Turns the VM's ordered list of boot source ids into (source id, component path) pairs. It
    /// maps SameElement to SystemElement over all logical identity objects in the V2 scope, keeping
    /// the first entry for a repeated key, then keeps the listed sources in order. Sources [A, B,
    /// C] with A mapped to pA, C mapped to an empty string and B absent give [(A, pA)]. It returns
    /// null when the property is missing or empty.
    /// </summary>
    internal BootSourceOrder SetBootSourceMapping(ManagementObject vs) {
      List<KeyValuePair<UInt32, String>> orderLists = new List<KeyValuePair<UInt32, string>>();
      String[] includedBootSources = (String[])vs[PROPERTY_BOOT_SOURCE_ORDER];
      if (includedBootSources != null && includedBootSources.Length > 0) {
        Dictionary<String, String> sourceMapping = new Dictionary<String, String>();
        using (ManagementObjectCollection settings = HyperVWMI.GetSelectedInstances(scope.ScopeV2, CLASS_MSVM_LOGICAL_IDENTITY)) {
          foreach (ManagementObject temp in settings) {
            string sourceId = GetString(temp, PROPERTY_SAME_ELEMENT);
            if (!sourceMapping.ContainsKey(sourceId)) {
              sourceMapping.Add(sourceId, GetString(temp, PROPERTY_SYSTEM_ELEMENT));
            }
          }
        }

        BootSourceOrder bootSourceOrder = new BootSourceOrder();
        bootSourceOrder.BootSourceMapping = new List<KeyValuePair<String, String>>();
        foreach (String bootSource in includedBootSources) {
          String componentPath = null;
          if (sourceMapping.TryGetValue(bootSource, out componentPath)) {
            if (!string.IsNullOrEmpty(componentPath)) {
              bootSourceOrder.BootSourceMapping.Add(new KeyValuePair<String, String>(bootSource, componentPath));
            }
          }
        }
        return bootSourceOrder;
      }
      return null;
    }

    internal void SetConfigurationSettingData() {
      // Builds two path entries, the configuration file path and the snapshot root, and replaces
      // the list on every call.
      machineConfigurations = new List<MachineConfiguration>();
      string configurationPath;
      string snapshotDir;
      // Hosts from 2012 on report ConfigurationDataRoot and ConfigurationFile directly. Older
      // hosts get the path built from ExternalDataRoot, "Virtual Machines", the upper-case VM GUID
      // and a version suffix; a still-null root joins as empty text.
      if (Scope.IsLaterWS2012) {
        //Get the ConfigurationDataRoot and ConfigurationFile from Msvm_VirtualSystemSettingData
        using (ManagementObject vsd = HyperVWMIV2.GetVirtualSystemSettingData(Name, Scope.ScopeV2))
        {
          configurationPath = GetString(vsd, PROPERTY_CONFIGURATION_DATA_ROOT) + "\\" +
                              GetString(vsd, PROPERTY_CONFIGURATION_File);
          snapshotDir = GetString(vsd, PROPERTY_SNAPSHOT_DATA_ROOT);
        }

      } else {
        configurationPath = this.ExternalDataRoot + "\\Virtual Machines\\" + this.Name.ToString().ToUpper() +
                            (Scope.IsLaterWS2016 ? VMDEF_SUFFIX_2016 : VMDEF_SUFFIX);
        snapshotDir = this.ExternalDataRoot + "\\";
      }
      MachineConfiguration mc = new MachineConfiguration();
      mc.Name = ConfigurationFilePath;
      mc.Data = configurationPath;
      mc.Type = MachineConfigrationType.Path;
      machineConfigurations.Add(mc);

      MachineConfiguration mc1 = new MachineConfiguration();
      mc1.Name = SnapshotConfigurationFileRoot;
      mc1.Data = snapshotDir;
      mc1.Type = MachineConfigrationType.Path;
      machineConfigurations.Add(mc1);
    }

    internal void SetGlobalSettingData(ManagementObject gsd) {
      startupaction = GetValue<ushort>(gsd, PROPERTY_AUTOMATIC_STARTUP_ACTION);
      hyperVShutdownAction = GetValue<ushort>(gsd, PROPERTY_AUTOMATIC_SHUTDOWN_ACTION);
      startupActionDelay = GetString(gsd, PROPERTY_AUTOMATIC_STARTUP_ACTION_DELAY);
      // On 2012 R2 or later the VM's data root is read from ConfigurationDataRoot, and the older
      // ExternalDataRoot property is used otherwise; RemoveVMDir and GetTotleDiskSize build paths
      // from this value.
      externaldataroot = GetString(gsd, (scope.IsLaterWS2012R2) ? PROPERTY_CONFIGURATION_DATA_ROOT : PROPERTY_EXTERNAL_DATA_ROOT);
      snapshotdataroot = GetString(gsd, PROPERTY_SNAPSHOT_DATA_ROOT);
    }
    private void SetClusterStatus() {
      // Without a cluster on the scope, clustered keeps its current value.
      if (scope != null && scope.Cluster != null) {
        clustered = scope.Cluster.IsClusteredVM(this);
      }
    }

    internal void UpdateClusterConfig() {
      // Non-clustered VMs are skipped, so IsClustered must have been set through SetClusterStatus
      // or its setter first.
      if (!clustered) {
        return;
      }
      scope.Cluster.UpdateClusterConfig(this, true);
      Debug.Log("updated cluster VM configuration for {0}", elementname);
    }

    internal void UpdateNICInfo() {
      // Locks this object so the lists are not half-built if other code that locks the same
      // instance reads them meanwhile. Both flags and lists are reset and re-read through the
      // setting-data queries under sdpath, with each object disposed after use.
      lock (this) {
        IsUnassignedEmulatedNIC = false;
        emulatedniclist = new List<EmulatedNIC>();
        foreach (ManagementObject mo in GetEmulatedEthernet()) {
          using (mo) {
            AddEmulatedNIC(mo, null);
          }
        }

        IsUnassignedSyntheticNIC = false;
        syntheticniclist = new List<SyntheticNIC>();
        foreach (ManagementObject mo in GetSyntheticEthernet()) {
          using (mo) {
            AddSyntheticNIC(mo, null);
          }
        }
      }
    }


    private void AddEmulatedNIC(ManagementObject mo, NetInfo netinfo) {
      // A NIC with the unassigned MAC only sets the flag and is not listed, so list counts exclude
      // such NICs.
      string mac = GetString(mo, PROPERTY_ADDRESS);
      if (mac == MAC_ADDRESS_UNASSIGNED) {
        IsUnassignedEmulatedNIC = true;
        return;
      }
      EmulatedNIC temp = new EmulatedNIC();
      // The NIC's index is the last backslash-separated part of its InstanceID, and the MAC is
      // reformatted with colon separators.
      temp.index = GetString(mo, PROPERTY_INSTANCEID).Split('\\').Last();
      temp.address = Converter.ToMacAddress(mac, ":");
      if (!GetValue<bool>(mo, PROPERTY_STATIC_MAC_ADDRESS)) {
        IsDynamicNic = true;
      }
      // 2012 R2 or later hosts resolve the network from the NIC object through the V2 lookup;
      // older hosts resolve it from the Connection array.
      if (scope.IsLaterWS2012R2) {
        temp.network = scope.GetNetworkNameV2(mo, netinfo);
      } else {
        temp.network = scope.GetNetworkName((string[])mo[PROPERTY_CONNECTION], netinfo);
      }
      emulatedniclist.Add(temp);
    }

    private void AddSyntheticNIC(ManagementObject mo, NetInfo netinfo) {
      string mac = GetString(mo, PROPERTY_ADDRESS);
      if (mac == MAC_ADDRESS_UNASSIGNED) {
        IsUnassignedSyntheticNIC = true;
        return;
      }
      SyntheticNIC temp = new SyntheticNIC();
      // Synthetic NICs are keyed by the last InstanceID part, just as emulated NICs keep it as
      // their index.
      temp.guid = GetString(mo, PROPERTY_INSTANCEID).Split('\\').Last();
      temp.address = Converter.ToMacAddress(mac, ":");
      if (!GetValue<bool>(mo, PROPERTY_STATIC_MAC_ADDRESS)) {
        IsDynamicNic = true;
      }
      if (scope.IsLaterWS2012R2) {
        temp.network = scope.GetNetworkNameV2(mo, netinfo);
      } else {
        temp.network = scope.GetNetworkName((string[])mo[PROPERTY_CONNECTION], netinfo);
      }

      if (scope.IsLaterWS2012) {
        // Get Band Width Setting
        if (scope.CurrentOSVersion == WindowsOSVersion.Windows2012) {
          string condition = Condition(PROPERTY_INSTANCEID, GetString(mo, PROPERTY_INSTANCEID));
          mo = HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA, condition);
        }

        using (ManagementObject bandwidthSetting = HyperVWMIV2.GetBandwidthSettingByNIC(scope, mo))
        {
          // Without a bandwidth setting the limit and burst fields keep their defaults.
          if (bandwidthSetting != null) {
            temp.limit = GetValue<ulong>(bandwidthSetting, PROPERTY_LIMIT);
            temp.burstlimit = GetValue<ulong>(bandwidthSetting, PROPERTY_BANDWIDTH_BURST_LIMIT);
            temp.burstsize = GetValue<ulong>(bandwidthSetting, PROPERTY_BANDWIDTH_BURST_SIZE);
          }
        }
      }
      syntheticniclist.Add(temp);
    }

    /// <summary>
    /// If MAC address of a VM is unassigned, start up the VM to generate the MAC address.
    /// </summary>
    internal void CheckMacAddress() {
      // Only an unassigned emulated NIC triggers the power cycle; the NIC lists are re-read only
      // when FixMacAddressWorker reports success.
      if (IsUnassignedEmulatedNIC && FixMacAddressWorker()) {
        UpdateNICInfo();
      }
    }

    /// <summary>
    /// Create MAC address.
    /// </summary>
    /// <returns></returns>
    private bool FixMacAddressWorker() {
      // Counts as success once power-on succeeds, either at once or by a job whose
      // WaitForCompleted result equals 7. A failed power-off is only logged. Exceptions other than
      // ThreadAbort are logged and give false.
      bool result = false;
      try {
        HyperVJob job;
        uint ret;
        ret = this.PowerOn(out job);
        if (ret == JOB_SUCCESS || (job != null && job.WaitForCompleted(60000) == 7)) {
          result = true;
          ret = this.PowerOff(out job);
          if (ret == JOB_SUCCESS || (job != null && job.WaitForCompleted(60000) == 7)) {
            Debug.Log("MAC address was fixed. ({0})", elementname);
          }
          else {
            Debug.Log("Failed Power off. ({0})", elementname);
          }
        }
      }
      catch (ThreadAbortException) {
        throw;
      }
      catch (Exception exc) {
        Debug.Log("Exception occurred: {0}", exc.Message);
      }
      if (!result) {
        Debug.Log("Failed to fix MAC address. ({0})", elementname);
      }
      return result;
    }


    // Disk Resources
    private void AddDiskResource(ManagementObject mo) {
      // Routes by ResourceSubType text, accepting both the older and the V2 name of each device
      // kind; any other sub type is ignored.
      string resourceSubType = GetString(mo, PROPERTY_RESOURCE_SUB_TYPE);
      switch (resourceSubType) {
      default:
        return;

      case RESOURCE_SUBTYPE_VIRTUAL_HARDDISK:
      case RESOURCE_SUBTYPE_VIRTUAL_HARDDISK_V2:
        AddVHDResource(mo);
        return;
      case RESOURCE_SUBTYPE_PHYSICAL_DRIVE:
      case RESOURCE_SUBTYPE_PHYSICAL_DRIVE_V2:
        AddPhysicalDiskDriveResource(mo);
        return;

      case RESOURCE_SUBTYPE_SCSI_CONTROLLER:
      case RESOURCE_SUBTYPE_SCSI_CONTROLLER_V2:
        // ConvertSCSIController also registers the controller's GUID in scsitable, so controllers
        // and disks share slot numbers.
        SCSIController scsicontroller = ConvertSCSIController(mo);
        scsicontrollerlist.Add(scsicontroller);
        return;

      case RESOURCE_SUBTYPE_DVD_DISK:
      case RESOURCE_SUBTYPE_DVD_DRIVE:
      case RESOURCE_SUBTYPE_DVD_DISK_V2:
      case RESOURCE_SUBTYPE_DVD_DRIVE_V2:
        AddDVDResource(mo);
        return;
      }
    }

    // A virtual hard disk
    private void AddVHDResource(ManagementObject mo) {
      VMDisk disk = ConvertVMDisk(mo);
      string[] connection = null;
      // Storage allocation objects keep the file path in HostResource, and older resource settings
      // keep it in Connection; only the first entry is used.
      if (mo.ClassPath.ClassName.Equals(CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA, StringComparison.OrdinalIgnoreCase)) {
        connection = (string[])mo[PROPERTY_HOSTRESOURCE];
      } else { // CLASS_RESOURCE_ALLOCATION_SETTING_DATA
        connection = (string[])mo[PROPERTY_CONNECTION];
      }
      if (connection != null) {
        string disk_path = connection[0];

        bool bFirst = false;
        int IOPSLimit = 0;
        int IOPSReservation = 0;
        // Walks down from the attached file while it has an AVHD suffix, recording each
        // differencing disk and taking IOPS from the top one. With C.avhd whose parent is B.avhd
        // whose parent is A.vhd, AVHDInfo becomes [C, B], info becomes A, and A carries C's IOPS
        // values.
        while ((disk_path != null) && IsAvhdSuffix(disk_path)) {
          if (disk.AVHDInfo == null) {
            disk.AVHDInfo = new List<VHDInfo>();
          }
          VHDInfo tinfo = SetVHDInfo(disk_path);
          if (!bFirst)
          {
            IOPSLimit = tinfo.IOPSLimit;
            IOPSReservation = tinfo.IOPSReservation;
            bFirst = true;
          }
          disk_path = tinfo.ParentPath;
          disk.AVHDInfo.Add(tinfo);
          // If the chain ends before a non-AVHD file is reached, the disk is not added to
          // vmdisklist at all.
          if (disk_path == null)
            return;
        }
        disk.info = SetVHDInfo(disk_path);
        // The type is judged on the path attached to the VM, not on the base file, because that is
        // what the Generation 2 boot path is compared against.
        disk.info.Type = GetDiskType(disk, connection[0]);
        if (bFirst)
        {
          disk.info.IOPSLimit = IOPSLimit;
          disk.info.IOPSReservation = IOPSReservation;
        }

        string info_path = disk.info.ParentPath;
        // Parents of the base file are collected with the base disk's type. SetVHDInfo leaves
        // ParentPath null for a missing file, which ends the loop.
        if (!string.IsNullOrEmpty(info_path)) {
          disk.ParentVHDInfo = new List<VHDInfo>();
          while (!string.IsNullOrEmpty(info_path))
          {
            VHDInfo tinfo = SetVHDInfo(info_path);
            tinfo.Type = disk.info.Type;
            info_path = tinfo.ParentPath;
            disk.ParentVHDInfo.Add(tinfo);
          }
        }
        // A disk whose attachment list is null is never added.
        vmdisklist.Add(disk);
      }
    }

    internal DiskType GetDiskType(VMDisk disk, string diskPath) {
      // On 2012 R2 or later, the boot disk path is looked up again whenever it is still empty.
      if (scope.IsLaterWS2012R2 && string.IsNullOrEmpty(virtualSystemDiskPath)) {
        SetBootSourceOrderSettingData(cspath);
      }
      // Generation 2 disks are Boot when their path equals the boot disk path, ignoring case, and
      // Data otherwise; if either path is empty, the method returns None. Other VMs use slots: IDE
      // controller 0, device 0 is Boot, an Unknown controller gives None, and anything else is
      // Data.
      if (scope.IsLaterWS2012R2 && isGeneration2) {
        if (!string.IsNullOrEmpty(diskPath) && !string.IsNullOrEmpty(virtualSystemDiskPath)) {
          if (diskPath.Equals(virtualSystemDiskPath, StringComparison.OrdinalIgnoreCase)) {
            return DiskType.Boot;  // boot disk
          } else {
            return DiskType.Data;
          }
        }
      } else {
        if (disk.ControllerType == ControllerType.IDE
            && disk.ControllerID == 0
            && disk.DeviceID == 0) {
          return DiskType.Boot;
        } else if (disk.ControllerType == ControllerType.Unknown) {
          return DiskType.None;
        } else {
          return DiskType.Data;
        }
      }
      return DiskType.None;
    }

    // a Pass-through disk
    private void AddPhysicalDiskDriveResource(ManagementObject mo) {
      // Pass-through disks resolve HostResource to a host disk drive and then to a physical disk
      // by drive number, which gives size and signature.
      VMDisk disk = ConvertVMDisk(mo);
      disk.info.DataStoreHost = scope.Hostname;
      disk.info.SystemDrive = scope.SystemDrive;
      string[] hostresource = (string[])mo[PROPERTY_HOSTRESOURCE];
      if (hostresource != null) {
        ManagementPath lunpath = new ManagementPath(hostresource[0]);
        try {
          using (ManagementObject diskDrive = Scope.GetDiskDrive(lunpath)) {
            disk.info.Path = GetString(diskDrive, PROPERTY_ELEMENT_NAME);
            using (ManagementObject physicalDisk = scope.GetPhysicalDisk(GetValue<UInt32>(diskDrive, PROPERTY_DIRVE_NUMBER))) {
              disk.info.Size = GetValue<ulong>(physicalDisk, PROPERTY_SIZE);
              disk.Signature = GetValue<uint>(physicalDisk, PROPERTY_SIGNATURE);
            }
            disk.info.Type = GetDiskType(disk, hostresource[0]);
            disk.info.VHDType = VHDType.PassThrough;
            disk.info.VolumeInfo = scope.GetRawDeviceMappingVolume(GetString(diskDrive, PROPERTY_DEVICEID));
          }
        }
        catch (ManagementException e) {
          Warning.Log("Failed to get Pass-through Disk info on \"{0}\": {1}", elementname, e.Message);
          disk.info.Path = "Pass-through Disk (Missing)";
        }
        vmdisklist.Add(disk);
      }
    }


    // An optical disk
    private void AddDVDResource(ManagementObject mo) {
      VMDisk disk = ConvertVMDisk(mo);
      string[] connection = null;
        if (mo.ClassPath.ClassName.Equals(CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA, StringComparison.OrdinalIgnoreCase)) {
            connection = (string[])mo[PROPERTY_HOSTRESOURCE];
      } else { // CLASS_RESOURCE_ALLOCATION_SETTING_DATA
          connection = (string[])mo[PROPERTY_CONNECTION];
      }
      if (connection != null) {
        // The optical entry gets ISO details only when a media path is attached; an empty drive
        // keeps the default info from ConvertVMDisk.
        disk.info = SetISOInfo(connection[0]);
      }

      // Keeps one optical entry per controller and device slot. A new OtherStorageDevice entry for
      // a slot already listed is dropped, and any other type replaces the old entry. Removing
      // inside the foreach is safe only because break ends the loop straight away.
      foreach (VMDisk v in vmopticaldrivelist) {
        if (v.ControllerID == disk.ControllerID
            && v.DeviceID == disk.DeviceID) {
          if (disk.ResourceType == (ushort)ResourceType.OtherStorageDevice) {
            return;
          } else {
            vmopticaldrivelist.Remove(v);
            break;
          }
        }
      }
      vmopticaldrivelist.Add(disk);
    }

    //Get ISO File Information
    private VHDInfo SetISOInfo(string isoPath) {
      VHDInfo info = new VHDInfo();
      string dataStoreHost;

      info.Path = isoPath;
      info.DataStore = scope.GetDataStoreName(isoPath, out dataStoreHost);
      info.DataStoreHost = dataStoreHost;

      // UNC paths are checked through the local file system; other paths are queried as files on
      // the host through the Win32 scope. A missing file gets FILE_MISSING_SUFFIX, and for non-UNC
      // paths the host name is also set.
      if (isoPath.StartsWith(DOUBLE_BACK_SLASH)) {
        FileInfo file = new FileInfo(isoPath);
        if (file.Exists) {
          info.FileSize = (ulong)file.Length;
        } else {
          info.Path = isoPath + FILE_MISSING_SUFFIX;
        }
      } else {
        using (ManagementObjectCollection moc = HyperVWMI.GetFile(scope.Win32Scope, isoPath)) {
          if (moc.Count > 0) {
            foreach (ManagementObject mo in moc) {
              info.FileSize = GetValue<ulong>(mo, PROPERTY_FILE_SIZE);
              break;
            }
          } else {
            info.Path = isoPath + FILE_MISSING_SUFFIX;
            info.DataStoreHost = scope.Hostname;
          }
        }
      }
      return info;
    }

    internal void SetDatastore() {
      this.SetDatastore(false);
    }
    // Update datastore lists
    internal void SetDatastore(bool onlyFreeSize) {
      try {
        if (vmdisklist != null) {
          List<VolumeInfo> volumes = new List<VolumeInfo>();
          if (!onlyFreeSize) {
            scope.UpdateVolumeList();
            volumes = scope.VolumeList;
          } else {
            // get the latest Volume's free size instead of call updateVolumeList
            foreach (VolumeInfo volume in scope.VolumeList) {
              VolumeInfo volumeInfo = volume;
              if (HyperVUtility.IsSMB(volume.Name)) {
                HyperVWinAPI.UpdateVolumeInfo(ref volumeInfo);
              } else {
                using (ManagementObject volumeMo = scope.GetVolumeByName(volume.Name))
                { 
                  volumeInfo.TotalSizeByte = GetValue<ulong>(volumeMo, PROPERTY_CAPACITY);
                  volumeInfo.FreespaceByte = GetValue<ulong>(volumeMo, PROPERTY_FREESPACE);
                }
              }
              volumes.Add(volumeInfo);
            }
          }
          if (scope.Cluster != null && scope.Cluster.CSVPath != null) {
            volumes.AddRange(scope.Cluster.GetCSVInfoList());
          }
          // Obtain datastore information of VM's hard disk. 
          foreach (VMDisk disk in vmdisklist) {
            // Only hard-disk resource types get a volume; pass-through disks and optical drives
            // are left as they are.
            if ((disk.ResourceType == (ushort)ResourceType.StorageExtent)
                || (disk.ResourceType == (ushort)ResourceType.StorageExtentHyperV)) {
              disk.info.VolumeInfo = scope.GetVolume(disk.info, volumes);
              if (disk.ParentVHDInfo != null) {
                // Obtain full path name and capacity information of parent hard disk.
                foreach (VHDInfo info in disk.ParentVHDInfo) {
                  info.VolumeInfo = scope.GetVolume(info, volumes);
                }
              }
            }
          }
        }
      } catch (Exception e) {
        Debug.Log("Exception:" + e.Message);
      }
    }

    /// <summary>
    /// Always refreshes the scope's volume list. It returns an empty VolumeInfo when no disk list
    /// has been read or when a lookup fails.
    /// </summary>
    internal VolumeInfo GetDatastore(VHDInfo info) {
      VolumeInfo volumeInfo = new VolumeInfo();
      try {
        if (vmdisklist != null) {
          scope.UpdateVolumeList();
          // The list is copied so that appending CSV volumes does not change scope.VolumeList.
          List<VolumeInfo> volumes = new List<VolumeInfo>(scope.VolumeList);
          if (scope.Cluster != null && scope.Cluster.CSVPath != null) {
            volumes.AddRange(scope.Cluster.GetCSVInfoList());
          }
          volumeInfo = scope.GetVolume(info, volumes);
        }
      } catch (Exception e) {
        Debug.Log("Exception:" + e.Message);
      }
      return volumeInfo;
    }

    /// <summary>
    /// Expects an InstanceID of three backslash-separated parts, whose middle part is the
    /// controller GUID; the GUID is registered in scsitable before it is parsed. Any other part
    /// count is logged and the controller keeps default values; a parse error marks it Unknown on
    /// slot 0.
    /// </summary>
    private SCSIController ConvertSCSIController(ManagementObject mo) {
      SCSIController result = new SCSIController();
      result.ResourceType = GetValue<ushort>(mo, "ResourceType");
      result.Name = GetString(mo, PROPERTY_RESOURCE_SUB_TYPE);
      string id = GetString(mo, PROPERTY_INSTANCEID);
      string[] array = id.Split('\\');
      try {
        if (array.Length == 3) {
          result.ControllerType = ControllerType.SCSI;
          result.ControllerID = GetSCSIControllerID(array[1]);
          result.Uuid = new Guid(array[1]);
        } else {
          Debug.Log("Unknown Instance ID: {0}", id);
        }
      } catch (Exception e) {
        Debug.Log("Failed to Convert ID: {0}, Error: {1}", id, e);
        result.ControllerType = ControllerType.Unknown;
        result.ControllerID = 0;
      }
      return result;
    }

    internal List<UInt32> GetPassThroughDiskSignatureList() {
      List<UInt32> list = new List<uint>();
      // Only pass-through disks get a signature, so other disks keep zero and are skipped;
      // duplicates are kept once, in disk order.
      foreach (VMDisk disk in VMDiskList) {
        if (disk.Signature != 0 && !list.Contains(disk.Signature)) {
          Debug.Log("Signature: {0}", disk.Signature);
          list.Add(disk.Signature);
        }
      }
      return list;
    }

    /// <summary>
    /// Expects five backslash-separated InstanceID parts. If the second part equals IDE_GUID, the
    /// controller number is parsed from the third part; otherwise the GUID is mapped to a SCSI
    /// slot. The fourth part is the device number, so [p0, IDE_GUID, "1", "0", p4] gives IDE
    /// controller 1, device 0.
    /// </summary>
    private VMDisk ConvertVMDisk(ManagementObject mo) {
      VMDisk result = new VMDisk();
      result.ResourceType = GetValue<ushort>(mo, "ResourceType");
      result.Name = GetString(mo, PROPERTY_RESOURCE_SUB_TYPE);
      string id = GetString(mo, PROPERTY_INSTANCEID);
      string[] array = id.Split('\\');
      try {
        if (array.Length == 5) {
          if (array[1] == IDE_GUID) {
            result.ControllerType = ControllerType.IDE;
            result.ControllerID = Byte.Parse(array[2]);
          } else {
            result.ControllerType = ControllerType.SCSI;
            result.ControllerID = GetSCSIControllerID(array[1]);
          }
          result.Uuid = new Guid(array[1]);
          result.DeviceID = UInt16.Parse(array[3]);
        } else {
          Debug.Log("Unknown Instance ID: {0}", id);
        }
      } catch (Exception e) {
        // A parse failure marks the disk Unknown at slot 0, device 0, and GetDiskType then reports
        // None for it.
        Debug.Log("Failed to Convert ID: {0}, Error: {1}", id, e);
        result.ControllerType = ControllerType.Unknown;
        result.ControllerID = 0;
        result.DeviceID = 0;
      }
      return result;
    }

    /// <summary>
    /// Sets a slot only while it is empty. The same GUID again changes nothing, and a different
    /// GUID is logged and ignored, so an existing mapping is never overwritten; an index outside
    /// the table throws.
    /// </summary>
    internal void SetSCSIControllerID(int index, string ControllerID) {
      if (ControllerID == null) {
        Debug.Log("Null ID");
        return;
      }
      if (!string.IsNullOrEmpty(scsitable[index])) {
        if (scsitable[index].Equals(ControllerID)) {
          return;
        }
        Debug.Log("The mapping of SCSI controller index and controller id is incorrect.");
        return;
      }
      scsitable[index] = ControllerID;
      return;
    }

    /// <summary>
    /// Scans slots from 0 and returns the slot that already holds this GUID, or claims the first
    /// empty slot for it. With [A, B, empty] a new GUID C gets slot 2. When all slots hold other
    /// GUIDs, it logs a warning and returns 0.
    /// </summary>
    private Byte GetSCSIControllerID(string ControllerID) {
      if (ControllerID == null) {
        Debug.Log("Null ID");
        return 0;
      }
      for (Byte i = 0; i < SCSI_CONTROLLER_SLOT_NUMBER; i++) {
        // Confirmed if the SCSI controller is added.
        if (scsitable[i] == ControllerID) {
          return i;
        }
        // In case of this SCSI controller has never registered, register it.
        if (scsitable[i] == null) {
          scsitable[i] = ControllerID;
          return i;
        }
      }
      Warning.Log("Too many SCSI Controllers: {0}", elementname);
      return 0;
    }

    internal uint SetElementName(String NewName, out HyperVJob job) {
      // Changes only the display name on the current setting data and submits it through the
      // version-specific modify call; elementname is not updated until the next refresh.
      using (ManagementObject vs = HyperVWMI.GetSettingDataBase(scope, cspath)) {
        vs[PROPERTY_ELEMENT_NAME] = NewName;
        Debug.Log("New Name: " + NewName);
        if (scope.IsLaterWS2012R2) {
          return HyperVWMIV2.ModifySystemSettings(scope, vs, out job);
        } else {
          return HyperVWMI.ModifyVirtualSystem(scope, cspath, vs, out job);
        }
      }
    }

    internal uint SetBootOrder(ushort[] NewBootOrder, out HyperVJob job) {
      if (NewBootOrder == null) {
        throw new OperationException(string.Format(Resources.MSG_BOOT_ORDER_ERROR, "null"));
      }
      // Arrays shorter than BOOT_ORDER_ARRAY_NUM are rejected before any WMI call; the log line
      // below reads the first four entries.
      if (NewBootOrder.Length < BOOT_ORDER_ARRAY_NUM) {
        throw new OperationException(string.Format(Resources.MSG_BOOT_ORDER_ERROR, NewBootOrder.Length));
      }
      using (ManagementObject vs = HyperVWMI.GetSettingDataBase(scope, cspath)) {
        ushort[] OrgBootOrder = (ushort[])vs[PROPERTY_BOOTORDER];
        // If BootOrder changes, update.
        if (CheckNewBootOrder(OrgBootOrder, NewBootOrder)) {
          vs[PROPERTY_BOOTORDER] = NewBootOrder;
          Debug.Log("New Boot Order: {0},{1},{2},{3}",
            NewBootOrder[0], NewBootOrder[1], NewBootOrder[2], NewBootOrder[3]);
          if (scope.IsLaterWS2012R2) {
            return HyperVWMIV2.ModifySystemSettings(scope, vs, out job);
          } else {
            return HyperVWMI.ModifyVirtualSystem(scope, cspath, vs, out job);
          }
        }
      }
      Trace.Log("Boot order set was skipped.");
      job = null;
      return JOB_SUCCESS;
    }

    /// <summary>
    /// Reports a change when there is no stored order, when the lengths differ, or when any
    /// position differs; a null new order always means no change.
    /// </summary>
    private bool CheckNewBootOrder(ushort[] OrgOrder, ushort[] NewOrder) {
      if (NewOrder == null) {
        return false;  // Keep original order if a new value is vacant.
      }
      if (OrgOrder == null) {
        return true;  // It may not happen but create anyway.
      }
      int length = OrgOrder.Length;
      if (length != NewOrder.Length) {
        return true;  // It may not happen but modify anyway.
      }
      for (int i = 0; i < length; i++) {
        if (OrgOrder[i] != NewOrder[i]) {
          return true;
        }
      }
      return false;
    }
    internal ManagementObject GetProcessorSetting(ulong NewQuantity, uint NewWeight, ulong NewLimit, ulong NewReservation, HyperVVM svm) {
      // Returns the host's processor setting with the new values written in, for the caller to
      // submit, or null when nothing differs. A zero argument keeps the stored value but still
      // counts as a difference: with a stored quantity of 2, passing quantity 0 and weight 200
      // returns the object with quantity 2 and weight 200.
      ValidateProcessorParameters(NewQuantity, NewWeight, NewLimit, NewReservation);
      Debug.Log("New Quantity: {0}, New Weight: {1}, New Limit: {2}, New Reservation: {3}", NewQuantity, NewWeight, NewLimit, NewReservation);
      ManagementObject procsd = GetProcessorSettingData();
      if (((ulong)procsd[PROPERTY_VIRTUALQUANTITY] != NewQuantity)
          || ((uint)procsd[PROPERTY_WEIGHT] != NewWeight)
          || ((ulong)procsd[PROPERTY_LIMIT] != NewLimit)
          || ((ulong)procsd[PROPERTY_RESERVATION] != NewReservation)
          || (svm != null && (bool)procsd[PROPERTY_LIMIT_PROCESSOR_FEATURES] != svm.limitProcessorFeatures)) {

        if (NewQuantity != 0) {
          procsd[PROPERTY_VIRTUALQUANTITY] = NewQuantity;
        }
        if (NewWeight != 0) {
          procsd[PROPERTY_WEIGHT] = NewWeight;
        }
        if (NewLimit != 0) {
          procsd[PROPERTY_LIMIT] = NewLimit;
        }
        if (NewReservation != 0) {
          procsd[PROPERTY_RESERVATION] = NewReservation;
        }
        if (svm != null) {
          procsd[PROPERTY_LIMIT_PROCESSOR_FEATURES] = svm.limitProcessorFeatures;
        }
      } else {
        procsd = null;
      }
      return procsd;
    }

    /// <summary>
    /// Reads NUMA limits from the V2 processor setting data for this VM's GUID and writes both new
    /// values when either differs; it returns null when both match.
    /// </summary>
    internal ManagementObject GetProcessorSettingInV2(ulong newMaxProcessors, ulong newMaxNumaNodes) {
      using (ManagementObject vmProcessorSettingData = GetProcessorSettingDataInV2(name)) {
        ulong oldMaxProcessors = GetValue<ulong>(vmProcessorSettingData, PROPERTY_MAX_PROCESSORS_PER_NUMANODE);
        ulong oldMaxNumaNodes = GetValue<ulong>(vmProcessorSettingData, PROPERTY_MAX_NUMANODES_PER_SOCKET);
        if (oldMaxProcessors != newMaxProcessors
            || oldMaxNumaNodes != newMaxNumaNodes) {
          Trace.Log("oldMaxProcessors:{0}, oldMaxNumaNodes:{1}. NewMaxProcessors:{2}, NewMaxNumaNodes:{3}", oldMaxProcessors, oldMaxNumaNodes, newMaxProcessors, newMaxNumaNodes);
          vmProcessorSettingData[PROPERTY_MAX_PROCESSORS_PER_NUMANODE] = newMaxProcessors;
          vmProcessorSettingData[PROPERTY_MAX_NUMANODES_PER_SOCKET] = newMaxNumaNodes;
          return vmProcessorSettingData;
        }
      }
      return null;
    }

    /// <summary>
    /// Returns the first processor setting under sdpath and throws if none exists.
    /// </summary>
    internal ManagementObject GetProcessorSettingData() {
      using (ManagementObjectCollection moc = HyperVWMI.GetSpecifiedResourcesByClass(scope, sdpath, CLASS_VM_PROCESSOR)) {
        foreach (ManagementObject procsd in moc) {
          return procsd;
        }
      }
      throw new OperationException(Resources.MSG_NOT_FOUND_PROC);
    }

    internal ManagementObject GetProcessorSettingDataInV2(Guid instanceId) {
      using (ManagementObject vsSettingData = HyperVWMIV2.GetVirtualSystemSettingData(instanceId, scope.ScopeV2)){
        using (ManagementObjectCollection moc = HyperVWMIV2.GetSpecifiedResourcesByClass(scope, vsSettingData.Path, CLASS_VM_PROCESSOR)) {
          foreach (ManagementObject procsd in moc) {
            return procsd;
          }
        }
      }
      throw new OperationException(Resources.MSG_NOT_FOUND_PROC);
    }

    internal ManagementObject GetProcessorSettingDataV2() {
      // Finds the processor by the V2 instance id formed from the VM GUID, so it does not need
      // sdpath.
      using (ManagementObjectCollection moc = HyperVWMIV2.GetSpecifiedResourcesByClassNameAndCondition(scope, string.Format(MICROSOFT_INSTANCE_ID_FORMAT, name), null, CLASS_VM_PROCESSOR)) {
        foreach (ManagementObject procsd in moc) {
          return procsd;
        }
      }
      throw new OperationException(Resources.MSG_NOT_FOUND_PROC);
    }

    /// <summary>
    /// Checks upper bounds only, taken from the host's processor data and logical processor count;
    /// zero always passes, which GetProcessorSetting uses to mean keep the stored value.
    /// </summary>
    internal void ValidateProcessorParameters(ulong NewQuantity, uint NewWeight, ulong NewLimit, ulong NewReservation) {
      if (NewQuantity > scope.ProcessorData.QuantityMax) {
        throw new OperationException(string.Format(Resources.MSG_INVALID_PROC_NUM, scope.ProcessorData.QuantityMax));
      }
      if(NewQuantity > (ulong)scope.CPUNumberOfLogicalProcessors) {
        throw new OperationException(string.Format(Resources.MSG_INVALID_PROC_NUM, scope.CPUNumberOfLogicalProcessors));
       }
      if (NewWeight > scope.ProcessorData.WeightMax) {
        throw new OperationException(Resources.MSG_INVALID_PROC_WEIGHT);
      }
      if (NewLimit > scope.ProcessorData.LimitMax) {
        throw new OperationException(Resources.MSG_INVALID_PROC_LIMIT);
      }
      if (NewReservation > scope.ProcessorData.ReservationMax) {
        throw new OperationException(Resources.MSG_INVALID_PROC_RESERVATION);
      }
    }

    internal ManagementObject GetMemorySettingDataV2() {
      using (ManagementObjectCollection moc = HyperVWMIV2.GetSpecifiedResourcesByClassNameAndCondition(scope, string.Format(MICROSOFT_INSTANCE_ID_FORMAT, name), null, CLASS_VM_MEMORY)) {
        foreach (ManagementObject procsd in moc) {
          return procsd;
        }
      }
      throw new OperationException(Resources.MSG_NOT_FOUND_MEM);
    }

    internal ManagementObject GetMemorySetting(ulong NewSize, ulong NewLimit, uint NewWeight, ulong NewReservation, HyperVVM svm) {
      // Returns the memory setting with new values for the caller to submit, or null when nothing
      // differs. Size is always validated; limit, weight and reservation are checked only when the
      // host supports dynamic memory.
      ManagementObject memsd = GetMemorySettingData();
      ulong currentMemorySize = (ulong)memsd[PROPERTY_VIRTUALQUANTITY];
      ulong currentMemoryLimit = (ulong)memsd[PROPERTY_LIMIT];
      uint currentMemoryWeight = (uint)memsd[PROPERTY_WEIGHT];
      ulong currentMemoryReservation = (ulong)memsd[PROPERTY_RESERVATION];
      uint currentMemoryBuff = (uint)memsd[PROPERTY_TARGETMEMORYBUFF];
      bool isDynamicEnabled = scope.IsDynamicMemoryEnabled;

      // Memory size
      ValidateMemorySize(NewSize);
      if (isDynamicEnabled) {
        ValidateMemoryLimit(NewLimit, NewSize);
        ValidateMemoryWeight(NewWeight);
        ValidateMemoryReservation(NewReservation, NewSize, NewLimit);
      }

      // If mem size changes, change it.
      if ((currentMemorySize != NewSize)
          || (currentMemoryLimit != NewLimit)
          || (currentMemoryWeight != NewWeight)
          || (currentMemoryReservation != NewReservation)
          || (svm != null && currentMemoryBuff != svm.targetMemoryBuffer)) {
        //Enable Dynamic Memory.
        if (isDynamicEnabled && (NewLimit != NewSize)) {
          if (scope.IsLaterWS2012R2) {
            SetVirtualNumaEnable(false);
            isVirualNumaEnable = false;
          }
          memsd[PROPERTY_DYNAMICMEMORYENABLE] = true;
          memsd[PROPERTY_LIMIT] = NewLimit;
          memsd[PROPERTY_VIRTUALQUANTITY] = NewSize;
          memsd[PROPERTY_RESERVATION] = scope.IsLaterWS2012 ? NewReservation : NewSize;
          memsd[PROPERTY_WEIGHT] = NewWeight;
          if (svm != null && svm.targetMemoryBuffer != 0) {
            memsd[PROPERTY_TARGETMEMORYBUFF] = svm.targetMemoryBuffer;
          }
        } else {
          // Equal size and limit give static memory. Size, limit and reservation all become
          // NewSize, so 2048 and 2048 give 2048 for all three. Virtual NUMA is only marked as on
          // in the cached field; no host call is made here.
          if (scope.IsDynamicMemoryEnabled) {
            memsd[PROPERTY_DYNAMICMEMORYENABLE] = false;
            if (scope.IsLaterWS2012R2) {
              isVirualNumaEnable = true;
            }
          }
          memsd[PROPERTY_VIRTUALQUANTITY] = NewSize;
          memsd[PROPERTY_LIMIT] = NewSize;
          memsd[PROPERTY_RESERVATION] = NewSize;
          memsd[PROPERTY_WEIGHT] = scope.MemoryData.WeightMin; // weight will be ignored.
        }
        Debug.Log("Set Memory Size:{0} LimitSize:{1} TargetBuffSize: {2}.", NewSize.ToString(), NewLimit.ToString(),NewWeight.ToString());
      } else {
        memsd = null;
        Trace.Log("Memory size set was skipped.");
      }
      return memsd;
    }


    /// <summary>
    /// Returns the V2 memory setting with the new block limit when it differs, or null when it is
    /// unchanged.
    /// </summary>
    internal ManagementObject GetMemorySettingInV2(ulong newMaxMemoryBlocks) {
      using (ManagementObject vmMemorySettingData = GetMemorySettingDataInV2(name)) {
        ulong oldMaxMemoryBlocks = GetValue<ulong>(vmMemorySettingData, PROPERTY_MAX_MEMORYBLOCKS_PER_NUMANODE);
        if (oldMaxMemoryBlocks != newMaxMemoryBlocks) {
          Trace.Log("oldMaxMemoryBlocks:{0}, NewMaxMemoryBlocks:{1}:", oldMaxMemoryBlocks, newMaxMemoryBlocks);
          vmMemorySettingData[PROPERTY_MAX_MEMORYBLOCKS_PER_NUMANODE] = newMaxMemoryBlocks;
          return vmMemorySettingData;
        }
      }
      return null;
    }

    internal void SetVirtualNumaEnable(bool isEnable) {
      uint returnValue;
      // Looks the VM's setting data up by the instance id built from its GUID and submits a change
      // only when the stored value differs; the job is not waited on, and a failure is only
      // logged.
      string strTemp = Condition(PROPERTY_INSTANCEID, string.Format(MICROSOFT_INSTANCE_ID_FORMAT, name));
      using (ManagementObject vms = HyperVWMI.GetSelectedInstance(scope.Scope, CLASS_SETTING_DATA, strTemp)) {
        if (vms != null && GetValue<bool>(vms, PROPERTY_VIRTUAL_NUMA_ENABLED) != isEnable) {
          vms[PROPERTY_VIRTUAL_NUMA_ENABLED] = isEnable;
          HyperVJob job;
          returnValue = HyperVWMIV2.ModifySystemSettings(scope, vms, out job);
          if (returnValue == JOB_SUCCESS) {
            Debug.Log("Changed the virtual NUMA enabled state({0} -> {1})", !isEnable, isEnable);
          } else {
            Error.Log("Failed to change the virtual NUMA enabled state({0} -> {1})", !isEnable, isEnable);
          }
        }

      }
    }

    /// <summary>
    /// Zero skips the minimum check; any other value must be at least QuantityMin, at most
    /// QuantityMax and even, so 1025 fails with the odd-size error.
    /// </summary>
    internal void ValidateMemorySize(ulong NewSize) {
      if (NewSize != 0 && NewSize < scope.MemoryData.QuantityMin) {
        Debug.Log("Invalid memory size: {0}", NewSize);
        throw new OperationException(string.Format(Resources.MSG_INVALID_MEMORY_MIN, scope.MemoryData.QuantityMin));
      }
      if (NewSize > scope.MemoryData.QuantityMax) {
        Debug.Log("Invalid memory size: {0}", NewSize);
        throw new OperationException(string.Format(Resources.MSG_INVALID_MEMORY_MAX, scope.MemoryData.QuantityMax));
      }
      if (NewSize % 2 != 0) {
        Debug.Log("Invalid memory size: {0}", NewSize);
        throw new OperationException(Resources.MSG_INVALID_ODD_MEMORY_SIZE);
      }
    }

    /// <summary>
    /// A zero limit returns at once with no checks. Otherwise the limit must be within the host's
    /// limit range, at least the startup size and even, so size 2048 with limit 1024 fails.
    /// </summary>
    internal void ValidateMemoryLimit(ulong newLimit, ulong newSize) {
      if (newLimit == 0) {
        newLimit = scope.MemoryData.LimitMax;
        return;
      }
      if (newLimit < scope.MemoryData.LimitMin) {
        Debug.Log("startUpMemory:{0} LimitMemory: {1}", newLimit, newSize);
        throw new OperationException(string.Format(Resources.MSG_INVALID_MEMORY_LIMIT_MIN, newLimit, scope.MemoryData.LimitMin));
      }
      if (newLimit > scope.MemoryData.LimitMax) {
        Debug.Log("Invalid memory size: {0}", newLimit);
        throw new OperationException(string.Format(Resources.MSG_INVALID_MEMORY_LIMIT_MAX, newLimit, scope.MemoryData.LimitMax));
      }
      if (newLimit < newSize) {
        Debug.Log("startUpMemory:{0} LimitMemory: {1}", newLimit, newSize);
        throw new OperationException(string.Format(Resources.MSG_INVALID_MEMORY_LIMIT_MIN, newLimit, newSize));
      }
      if (newLimit % 2 != 0) {
        Debug.Log("Invalid memory size: {0}", newLimit);
        throw new OperationException(Resources.MSG_INVALID_ODD_MEMORY_SIZE);
      }
    }

    /// <summary>
    /// Both bounds are inclusive and come from the host's memory data.
    /// </summary>
    internal void ValidateMemoryWeight(uint newWeight) {
      if (newWeight < scope.MemoryData.WeightMin
          || newWeight > scope.MemoryData.WeightMax) {
        throw new OperationException(string.Format(Resources.MSG_INVALID_MEMORY_WEIGHT_ERROR, scope.MemoryData.WeightMin / 5, scope.MemoryData.WeightMax / 5));
      }
    }

    /// <summary>
    /// The reservation must be at least the host minimum, no larger than the startup size and even.
    /// </summary>
    internal void ValidateMemoryReservation(ulong newReservation, ulong newSize, ulong newLimit) {
      if (newReservation < scope.MemoryData.QuantityMin) {
        Debug.Log("Invalid reservation of memory: {0} (Minimum({1}))", newReservation, scope.MemoryData.QuantityMin);
        throw new OperationException(Resources.MSG_INVALID_MEMORY_RESERVATION_ERROR);
      }
      if (newReservation > newSize) {
        throw new OperationException(Resources.MSG_INVALID_MEMORY_RESERVATION_ERROR);
      }
      if (newReservation % 2 != 0) {
        Debug.Log("Invalid reservation of memory size: {0}", newReservation);
        throw new OperationException(Resources.MSG_INVALID_ODD_MEMORY_SIZE);
      }
    }

    /// <summary>
    /// Returns the first memory setting under sdpath and throws if none exists.
    /// </summary>
    internal ManagementObject GetMemorySettingData() {
      using (ManagementObjectCollection moc = HyperVWMI.GetSpecifiedResourcesByClass(scope, sdpath, CLASS_VM_MEMORY)) {
        foreach (ManagementObject procsd in moc) {
          return procsd;
        }
      }
      throw new OperationException(Resources.MSG_NOT_FOUND_MEM);
    }

    internal ManagementObject GetMemorySettingDataInV2(Guid instanceId) {
      using (ManagementObject vsSettingData = HyperVWMIV2.GetVirtualSystemSettingData(instanceId, scope.ScopeV2))
      {
        using (ManagementObjectCollection moc = HyperVWMIV2.GetSpecifiedResourcesByClass(scope, vsSettingData.Path, CLASS_VM_MEMORY)) {
          foreach (ManagementObject procsd in moc) {
            return procsd;
          }
        }
      }
      throw new OperationException(Resources.MSG_NOT_FOUND_MEM);
    }

    internal ManagementObject GetStorageAllocationSettingData(string diskpath) {
      // Returns the first storage allocation whose first host resource equals the path, ignoring
      // case, or null when none matches.
      foreach (ManagementObject storageAllocationSetting in this.GetSpecifiedResourcesByClass(CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA)) {
        string[] hostsource = storageAllocationSetting[PROPERTY_HOSTRESOURCE] as string[];
        if (hostsource != null && hostsource.Length > 0 && !string.IsNullOrEmpty(hostsource[0])) {
          string path = hostsource[0];
          if (path.Equals(diskpath, StringComparison.OrdinalIgnoreCase)) {
            return storageAllocationSetting;
          }
        }
      }
      return null;
    }

    internal string[] GetVirtualHardDiskSettingData(VirtualHardDiskSetting systemdisk) {
      List<VirtualHardDiskSetting> list = new List<VirtualHardDiskSetting>();
      list.Add(systemdisk);
      return GetVirtualHardDiskSettingData(list);
    }

    /// <summary>
    /// For each storage allocation under sdpath whose file matches a requested disk, ignoring case,
    /// it writes the three IOPS values and serializes the object as CIM DTD 2.0 text for a modify
    /// call. Matched entries are removed from the caller's VHDList, so afterwards it holds only
    /// disks not found, which are logged.
    /// </summary>
    internal string[] GetVirtualHardDiskSettingData(List<VirtualHardDiskSetting> VHDList) {
      List<String> workSettingData = new List<string>();
      using (ManagementObjectCollection vhds = GetSpecifiedResourcesByClass(CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA)) {
        foreach (ManagementObject vhds_storage in vhds) {
          try {
            string[] path = vhds_storage[PROPERTY_HOSTRESOURCE] as string[];
            if (path != null && path.Length > 0 && !string.IsNullOrEmpty(path[0])) {
              VirtualHardDiskSetting result = VHDList.Find(item => item.DiskFileName.Equals(path[0], StringComparison.OrdinalIgnoreCase));
              if (result != null) {
                vhds_storage[PROPERTY_IOPS_LIMIT] = result.IOPSLimit;
                vhds_storage[PROPERTY_IOPS_RESERVATION] = result.IOPSReservation;
                vhds_storage[PROPERTY_IOPS_ALLOCATION_UNITS] = result.IOPSAllocationUnits;
                workSettingData.Add(vhds_storage.GetText(TextFormat.CimDtd20));
                VHDList.Remove(result);
              }
            }
          } finally {
            // Each storage object is disposed after use, whether it matched or not.
            vhds_storage.Dispose();
          }
        }
        foreach (VirtualHardDiskSetting disk in VHDList) {
          Debug.Log("The virtual hard disk '{0}' is not found.", disk.DiskFileName);
        }
      }

      return workSettingData.ToArray();
    }

    /// <summary>
    /// Well, Get IDE Controller.
    /// </summary>
    internal ManagementObject GetIDEController(UInt32 Location) {
      // Only locations 0 and 1 are accepted. Controllers are taken in the order the query returns
      // them, earlier ones are disposed, and the caller owns the controller returned; too few
      // controllers throw.
      if (Location >= 2) {
        throw new OperationException(string.Format(
          Resources.MSG_PARAMETER_INVALID,
          "IDE"));
      }
      UInt32 index = 0;
      using (ManagementObjectCollection moc
      = GetSpecifiedResourcesByType(Scope.IsLaterWS2012R2 ? RESOURCE_SUBTYPE_IDE_CONTROLLER_V2 : RESOURCE_SUBTYPE_IDE_CONTROLLER)) {
        foreach (ManagementObject ctrl in moc) {
          // The post-increment compares before counting up, so location 0 returns the first
          // controller.
          if (index++ == Location) {
            return ctrl;
          } else {
            ctrl.Dispose();
          }
        }
      }
      throw new OperationException(string.Format(Resources.MSG_VM_RESOURCE_ERROR, "IDE"));
    }

    /// <summary>
    /// Well, Get SCSI Controller.
    /// </summary>
    internal ManagementObject GetSCSIController(int Busnumber) {
      // The bus number indexes scsitable, so it must be within the slot count; an empty slot
      // returns null before any query.
      string tmp = scsitable[Busnumber];
      if (string.IsNullOrEmpty(tmp)) {
        return null;
      }

      string instanceid = string.Format(@"{0}\\{1}", sdid, tmp);

      using (ManagementObjectCollection moc
      = GetSpecifiedResourcesByTypeAndInstance(Scope.IsLaterWS2012R2 ? RESOURCE_SUBTYPE_SCSI_CONTROLLER_V2 : RESOURCE_SUBTYPE_SCSI_CONTROLLER, instanceid)) {
        // Only exactly one match is returned; zero or several matches give null.
        if (moc != null && moc.Count == 1) {
          foreach (ManagementObject ctrl in moc) {
            return ctrl;
          }
        } else {
          return null;
        }
      }
      throw new OperationException(string.Format(Resources.MSG_VM_RESOURCE_ERROR, "SCSI"));
    }

    /// <summary>
    /// Builds a unique VHD file name: the folder prefix is chosen from rootpath, the VM folder
    /// option and the host default, then a four-digit DiskIndex and the format name are appended.
    /// File names always start with elementname and HYPHEN; VmName only picks the folder.
    /// </summary>
    internal string CreateVHDPath(string rootpath, string VmName, Boolean CreateVMDir, string excludePath, VirtualHardDiskFormat diskFormat) {
      string dir = null;
      // Generate the directory path to save the VHD.
      if (rootpath != null) {
        if (VmName == null) {
          VmName = elementname;
        }
        if (!rootpath.EndsWith(BACK_SLASH)) {
          rootpath = rootpath + BACK_SLASH;
        }
        if (CreateVMDir) {
          //specified the path of new hard disk
          if (scope.IsVersion1() && !scope.IsExistDirectory(rootpath + VmName)) {
            dir = rootpath + elementname + HYPHEN;
          } else {
            dir = rootpath + VmName + BACK_SLASH + elementname + HYPHEN;
          }
        } else {
          dir = rootpath + elementname + HYPHEN;
        }
      } else {
        dir = scope.DefaultVirtualHardDiskPath + elementname + HYPHEN;
      }
      // Generate paths in a loop until a unique file generates.
      string returnvalue;
      // With DiskIndex 3 the first try ends in 0003. If that equals excludePath, 0004 is taken; if
      // that file exists, the loop moves on to 0005. DiskIndex always ends one past the returned
      // number.
      do {
        returnvalue = string.Format("{0}{1}.{2}", dir, DiskIndex.ToString("D4"), diskFormat.ToString());
        DiskIndex++;

        // Eliminate the specified hard disk file path.
        if ((excludePath != null) && ((string.Equals(returnvalue, excludePath)))) {
          returnvalue = string.Format("{0}{1}.{2}", dir, DiskIndex.ToString("D4"), diskFormat.ToString());
          DiskIndex++;
        }
      } while (Scope.IsExistFile(returnvalue));
      return returnvalue;
    }


    private VHDInfo SetVHDInfo(string path) {
      VHDInfo info = new VHDInfo();
      XmlDocument doc = new XmlDocument();
      string dataStoreHost;

      // Datastore, host and system drive are filled even when the file is missing. A missing file
      // gets FILE_MISSING_SUFFIX and keeps a null ParentPath, which ends the parent-chain loops in
      // AddVHDResource.
      info.DataStore = scope.GetDataStoreName(path, out dataStoreHost);
      info.DataStoreHost = dataStoreHost;
      info.SystemDrive = scope.SystemDrive;

      VHDInfo newInfo = Scope.GetVirtualHardDiskInfo(path);
      if (newInfo != null) {
        info.Path = newInfo.Path;
        info.VHDType = newInfo.VHDType;
        info.FileSize = newInfo.FileSize;
        info.Size = newInfo.Size;
        info.ParentPath = newInfo.ParentPath;
      } else {
        info.Path = path + FILE_MISSING_SUFFIX;
      }

      // IOPS values are read only on 2012 R2 or later after setting data is known, and they are
      // narrowed from ulong to int.
      if (sdpath != null && scope.IsLaterWS2012R2) {
        ManagementObject storageAllocationSetting = GetStorageAllocationSettingData(path);
        if (storageAllocationSetting != null) {
          info.IOPSLimit = (int) GetValue<ulong>(storageAllocationSetting, PROPERTY_IOPS_LIMIT);
          info.IOPSReservation = (int) GetValue<ulong>(storageAllocationSetting, PROPERTY_IOPS_RESERVATION);  
        }
      }
      return info;
    }
    /// <summary>
    /// Acquire the differencing disk files of this VM's snapshots.
    /// </summary>

    internal List<string> GetAVHDList() {
      // First collects the instance ids of this VM's setting data objects that have a Parent. It
      // then queries the storage-extent resources whose InstanceID starts with each of those ids
      // and keeps the AVHD paths without duplicates. Any failure is logged and gives null, not an
      // empty list.
      try {
        List<string> Instances = new List<string>();
        string snapShotCondition = Condition(scope.IsLaterWS2012R2 ? PROPERTY_VIRTUAL_SYSTEM_IDENTIFIER : PROPERTY_SYSTEM_NAME, this.name);
        string[] selectproperties = new string[]{
          PROPERTY_INSTANCEID,
          PROPERTY_PARENT};
        SelectQuery query = new SelectQuery(CLASS_SETTING_DATA, snapShotCondition, selectproperties);
        using (ManagementObjectCollection moc = HyperVWMI.GetInstances(this.scope.Scope, query)) {
          foreach (ManagementObject vs in moc) {
            using (vs) {
              string parentPath = vs[PROPERTY_PARENT] as string;
              if (string.IsNullOrEmpty(parentPath)) {
                continue;
              }
              string instanceId = vs[PROPERTY_INSTANCEID] as string;
              Instances.Add(instanceId);
            }
          }
        }

        // Eliminate file list by Instances
        List<string> AvhdList = new List<string>();
        int resourceType = scope.IsLaterWS2012R2
            ? (int)ResourceType.StorageExtent
            : (int)ResourceType.StorageExtentHyperV;
        string connections = scope.IsLaterWS2012R2 ? PROPERTY_HOSTRESOURCE : PROPERTY_CONNECTION;
        string resourceSettingData = scope.IsLaterWS2012R2 ?
            CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA : CLASS_RESOURCE_ALLOCATION_SETTING_DATA;
        string resourceTypeCondition = Condition("ResourceType", resourceType);
        selectproperties = new string[]{connections};

        // query VHD again
        foreach (string instanceid in Instances) {
          Debug.Log("ID: {0}", instanceid);
          // The WMI LIKE pattern with a trailing % matches every resource whose InstanceID starts
          // with that id.
          string storageCondition = string.Format("InstanceID like '{0}%' and {1}", instanceid, resourceTypeCondition);
          query = new SelectQuery(resourceSettingData, storageCondition, selectproperties);
          using (ManagementObjectCollection moc = HyperVWMI.GetInstances(this.scope.Scope, query)) {
            foreach (ManagementObject mo in moc) {
              using (mo) {
                AvhdAdd(AvhdList, mo[connections] as string[]);
              }
            }
          }
        }

        return AvhdList;
      }
      catch (Exception e) {
        Debug.Log("Failed to get avhd list: {0}", e);
      }
      return null;
    }

    /// <summary>
    /// Only the first entry is looked at. It is kept when it has an AVHD suffix and is not yet in
    /// the list, compared with case-sensitive string equality.
    /// </summary>
    private void AvhdAdd(List<string> AvhdList, string[] connections) {
      if (connections == null || connections.Length == 0) {
        return;
      }
      string work = connections[0];
      if (work != null) {
        // Avhd files only
        if (IsAvhdSuffix(work)) {
          if (AvhdList.Contains(work)) {
            Debug.Log("Exists: {0}", work);
          } else {
            AvhdList.Add(work);
            TraceAll.Log("Added: {0}", work);
          }
        } else {
          Debug.Log("Skipped: {0}", work);
        }
      }
    } 

    /// <summary>
    /// Get parent disk pass of AVHD files.
    /// </summary>
    /// <param name="AVHDpath"></param>
    /// <returns></returns>
    internal string GetParentOfAVHD(string AVHDpath) {
      // The XML comes back from the host and is loaded with no XmlResolver, so no external
      // entities or DTDs are fetched; the result is its ParentPath property.
      string xmlstring = HyperVWMIV2.GetVirtualHardDiskSettingData(Scope, AVHDpath);
      XmlDocument xdoc = new XmlDocument();
      xdoc.XmlResolver = null;
      xdoc.LoadXml(xmlstring);
      return Converter.GetProperty(xdoc.DocumentElement, PROPERTY_PARENT_PATH);
    }
    
    /// <summary>
    /// Searches every storage allocation in the host's V2 scope, not only this VM's. A disk counts
    /// as shared when its path matches, ignoring case, and persistent reservations are supported;
    /// hosts before 2012 R2 always give false.
    /// </summary>
    internal static bool IsSharedVirtualDisk(HyperVScope scope, string diskpath) {
      if (!scope.IsLaterWS2012R2) {
        Debug.Log("VM Server is not Windows server 2012R2, so virtual disk can not be shared.Server name:{0}", scope.Hostname);
        return false;
      }

      using (ManagementObjectCollection storageAllocationSettingData = HyperVWMI.GetSelectedInstances(scope.ScopeV2, CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA)) {
        if (storageAllocationSettingData.Count == 0) {
          return false;
        }
        foreach (ManagementObject data in storageAllocationSettingData) {
          using (data) {
            string[] hostresource = data[PROPERTY_HOSTRESOURCE] as string[];
            if (hostresource != null && hostresource.Length > 0 && !string.IsNullOrEmpty(hostresource[0]) 
              && hostresource[0].Equals(diskpath, StringComparison.OrdinalIgnoreCase)
              && GetValue<bool>(data, PROPERTY_PERSISTENT_RESERVATIONS_SUPPORTED)) {
              Debug.Log("The virtual disk can be shared. disk:{0}", diskpath);
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// when use vhdx, get the current disk by finding the discs which have been copied.
    /// </summary>
    /// <param name="disk">discs which need copy</param>
    /// <param name="path">path of discs which need copy</param>
    /// <returns></returns>
    internal string GetCurrentDiskByVhdx(VMDisk disk, string path) {
      // When no disk is given, it is found by its base path. It then follows AVHD entries whose
      // ParentPath equals the current path down to the last child. For path A with AVHDInfo [C
      // with parent B, B with parent A] it returns C; with no match it returns the input path.
      VHDInfo tmp;
      if (disk == null) {
        disk = vmdisklist.Find(v => v.info.Path.Equals(path, StringComparison.OrdinalIgnoreCase));
      }
      if (disk != null) {
        if (disk.AVHDInfo != null) {
          tmp = disk.AVHDInfo.Find(v => v.ParentPath != null && v.ParentPath.Equals(path, StringComparison.OrdinalIgnoreCase));
          while (tmp != null) {
            path = tmp.Path;
            tmp = disk.AVHDInfo.Find(v => v.ParentPath != null && v.ParentPath.Equals(path, StringComparison.OrdinalIgnoreCase));
          }
        }
      }
      return path;
    }

    internal uint ConnectNicToVirtualSwitchV2(ManagementPath nicpath, ManagementObject vs, string portGroupName, out ManagementPath portPath, out HyperVJob job) {
      // An empty port group name is replaced by a new random GUID string, so every port gets a
      // name.
      if (string.IsNullOrEmpty(portGroupName)) {
        portGroupName = Guid.NewGuid().ToString();
      }
      using (ManagementObject ethernetPort = scope.GetEthernetPortAllocationSettingDataByNic(nicpath)) {
        // Without an existing port allocation for the NIC a new one is added. Otherwise the
        // existing one is renamed if needed, its EnabledState is set to 2, it is pointed at the
        // switch and it is submitted through ModifyResourceSettings.
        if (ethernetPort == null) {
          return this.AddEthernetPortAllocationSettingData(this.CSPath, portGroupName, nicpath, vs.Path, out portPath, out job);
        } else {
          if (!string.Equals(GetString(ethernetPort, PROPERTY_ELEMENT_NAME), portGroupName)) {
            ethernetPort[PROPERTY_ELEMENT_NAME] = portGroupName;
          }
          ethernetPort[PROPERTY_ENABLED_STATE] = 2;
          ethernetPort[PROPERTY_HOSTRESOURCE] = new String[]{vs.Path.Path};
          return HyperVWMIV2.ModifyResourceSettings(scope, new string[]{ethernetPort.GetText(TextFormat.CimDtd20)}, out portPath, out job);
        }
      }
    }

    // Get emulated LAN adapter
    internal List<ManagementObject> GetEmulatedEthernet() {
      List<ManagementObject> mos = new List<ManagementObject>();
      using (ManagementObjectCollection moc = HyperVWMI.GetSpecifiedResourcesByClass(scope, sdpath, CLASS_MSVM_EMULATED_ETHERNET_PORT_SETTING_DATA)) {
        foreach (ManagementObject mo in moc)
          mos.Add(mo);
      }
      return mos;
    }

    internal Dictionary<string, VirtualNICFeatureSetting> GetEmulatedNICSettings(Snapshot snapshot, out List<ManagementObject> sourceNICList) {
      return GetNICSettings(snapshot, CLASS_MSVM_EMULATED_ETHERNET_PORT_SETTING_DATA, out sourceNICList);
    }

    // Get SyntheticEthernet
    internal List<ManagementObject> GetSyntheticEthernet() {
      List<ManagementObject> mos = new List<ManagementObject>();
      using (ManagementObjectCollection moc = HyperVWMI.GetSpecifiedResourcesByClass(scope, sdpath, CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA)) {
        foreach (ManagementObject mo in moc)
          mos.Add(mo);
      }
      return mos;
    }

    internal Dictionary<string, VirtualNICFeatureSetting> GetSyntheticNICSettings(Snapshot snapshot, out List<ManagementObject> sourceNICList) {
      return GetNICSettings(snapshot, CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA, out sourceNICList);
    }

    /// <summary>
    /// Reads the security, bandwidth and offload features of each NIC of the given class, from the
    /// current VM or from a snapshot, keyed by NIC InstanceID. Feature objects are disposed after
    /// reading, while the NIC objects are returned in sourceNICList for the caller. Any failure,
    /// including a duplicate InstanceID, is logged and returns the entries read so far.
    /// </summary>
    internal Dictionary<string, VirtualNICFeatureSetting> GetNICSettings(Snapshot snapshot, string className, out List<ManagementObject> sourceNICList) {
      sourceNICList = new List<ManagementObject>();
      Dictionary<string, VirtualNICFeatureSetting> nicFeatureSettingList = new Dictionary<string, VirtualNICFeatureSetting>();
      try {
        using (ManagementObjectCollection moc = GetNICInV2(snapshot, className)) {
          foreach (ManagementObject mo in moc) {
            sourceNICList.Add(mo);
            string instanceId = GetString(mo, PROPERTY_INSTANCEID);
            VirtualNICFeatureSetting nicFeature = new VirtualNICFeatureSetting();
            ManagementPath port;
            Dictionary<PortFeatureType, ManagementObject> allSetting = this.GetFeatureSettingByNIC(mo, out port);
            foreach (PortFeatureType type in allSetting.Keys) {
              // A feature type with no setting on the port is skipped, so its part of
              // VirtualNICFeatureSetting stays unset.
              if (allSetting[type] == null) {
                continue;
              }
              using (ManagementObject setting = allSetting[type])
              {
                switch (type) {
                  case PortFeatureType.Security:
                    SecurityFeatureSetting securityfeature = new SecurityFeatureSetting();
                    securityfeature.AllowMacSpoofing = GetValue<bool>(setting, PROPERTY_ALLOW_MAC_SPOOFING);
                    securityfeature.EnableDhcpGuard = GetValue<bool>(setting, PROPERTY_ENABLE_DHCP_GUARD);
                    securityfeature.EnableRouterGuard = GetValue<bool>(setting, PROPERTY_ENABLE_ROUTER_GUARD);
                    securityfeature.MonitorMode = GetValue<byte>(setting, PROPERTY_MONITOR_MODE);
                    securityfeature.AllowTeaming = GetValue<bool>(setting, PROPERTY_ALLOW_TEAMING);
                    nicFeature.Security = securityfeature;
                    break;
                  case PortFeatureType.Bandwidth:
                    BandwidthFeatureSetting bandwidthfeature = new BandwidthFeatureSetting();
                    bandwidthfeature.Reservation = GetValue<ulong>(setting, PROPERTY_RESERVATION);
                    bandwidthfeature.Limit = GetValue<ulong>(setting, PROPERTY_LIMIT);
                    bandwidthfeature.BurstSize = GetValue<ulong>(setting, PROPERTY_BANDWIDTH_BURST_SIZE);
                    bandwidthfeature.BurstLimit = GetValue<ulong>(setting, PROPERTY_BANDWIDTH_BURST_LIMIT);
                    nicFeature.Bandwidth = bandwidthfeature;
                    break;
                  case PortFeatureType.Offload:
                    OffloadFeatureSetting offloadfeature = new OffloadFeatureSetting();
                    offloadfeature.VMQOffloadWeight = GetValue<uint>(setting, PROPERTY_VMQ_OFFLOAD_WEIGHT);
                    offloadfeature.IPSecOffloadLimit = GetValue<uint>(setting, PROPERTY_IPSEC_OFFLOAD_LIMIT);
                    offloadfeature.IOVOffloadWeight = GetValue<uint>(setting, PROPERTY_IOV_OFFLOAD_WEIGHT);
                    nicFeature.Offload = offloadfeature;
                    break;
                }
              }
            }
            nicFeatureSettingList.Add(instanceId, nicFeature);
          }
        }
      } catch (Exception e) {
        Debug.Log("Failed to get the network settings from source vm({0}). ErrorMessage:{1}", this.ElementName, e.Message);
      }
      return nicFeatureSettingList;
    }

    private ManagementObjectCollection GetNICInV2(String ClassName) {
      return GetNICInV2(null, ClassName);
    }

    /// <summary>
    /// Without a snapshot, resources come from the VM's current setting data; with one, from the
    /// snapshot found by name, and an unknown name throws. Each path is read before its object is
    /// disposed, so the returned collection stays usable.
    /// </summary>
    private ManagementObjectCollection GetNICInV2(Snapshot snapshot, String ClassName) {
        using (ManagementObject computerSystem = HyperVWMIV2.GetComputerSystem(this.Scope, this.Name, this.ElementName)){ 
            if (snapshot == null) {
                    using (ManagementObject settingData = HyperVWMIV2.GetSettingDataBase(this.Scope, computerSystem.Path)) {
                        return HyperVWMIV2.GetSpecifiedResourcesByClass(this.Scope, settingData.Path, ClassName);
                    }
            } else {
                Debug.Log("Because snapshot is existed, source vm is snapshot.");
                using (ManagementObject targetSnapshot = HyperVWMIV2.GetSnapshotByName(this.Scope, this, snapshot.Name)) {
                    if (targetSnapshot != null) {
                        return HyperVWMIV2.GetSpecifiedResourcesByClass(this.Scope, targetSnapshot.Path, ClassName);
                    }
                    throw new OperationException(string.Format(Resources.MSG_NOT_FOUND_SNAPSHOT, snapshot.Name));
                }
            }
        }
    }

    internal uint AddEthernetPortAllocationSettingData(ManagementPath csPath, string portGroupName, ManagementPath nicpath, ManagementPath vsPath, out ManagementPath resultPortPath, out HyperVJob job) {
      return HyperVWMIV2.AddEthernetPortAllocationSettingData(Scope, csPath, portGroupName, nicpath, vsPath, out resultPortPath, out job);
    }

    //Get SyntheticEthernet
    internal List<ManagementObject> GetSyntheticNICInV2() {
      List<ManagementObject> mos = new List<ManagementObject>();
      using (ManagementObjectCollection moc = GetNICInV2(CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA)) {
        foreach (ManagementObject mo in moc) {
          mos.Add(mo);
        }
      }
      return mos;
    }

    internal List<ManagementObject> GetEmulatedNICInV2() {
      List<ManagementObject> mos = new List<ManagementObject>();
      using (ManagementObjectCollection moc = GetNICInV2(CLASS_MSVM_EMULATED_ETHERNET_PORT_SETTING_DATA)) {
        foreach (ManagementObject mo in moc) {
          mos.Add(mo);
        }
      }
      return mos;
    }

    /// <summary>
    /// Get Hyper-V NIC configured setting from Nic
    /// </summary>
    /// <param name="nic">target Nic</param>
    /// <param name="ethernetConnectionSetting">registered information on port</param>
    /// <returns>Nic of configured setting</returns>
    internal Dictionary<PortFeatureType, ManagementObject> GetFeatureSettingByNIC(ManagementObject nic, out ManagementPath ethernetConnectionSetting) {
      return HyperVWMIV2.GetFeatureSettingByNIC(Scope, nic, out ethernetConnectionSetting);
    }

    /// <summary>
    /// Both overloads forward to the V2 call; the second lets the caller name a scope other than
    /// this VM's.
    /// </summary>
    internal uint ModifyResourceSettings(string[] data, out HyperVJob job) {
      return HyperVWMIV2.ModifyResourceSettings(Scope, data, out job);
    }

    internal uint ModifyResourceSettings(HyperVScope scope, string[] data, out HyperVJob job) {
      return HyperVWMIV2.ModifyResourceSettings(scope, data, out job);
    }

    internal ManagementObject GetDefaultFeatureSetting(string featureId) {
      return HyperVWMIV2.GetDefaultFeatureSetting(Scope, featureId);
    }

    internal uint AddFeatureSettings(ManagementPath portPath, string[] featureSettings, out HyperVJob job) {
      return HyperVWMIV2.AddFeatureSettings(Scope, portPath, featureSettings, out job);
    }

    internal uint ModifyFeatureSettings(string[] featureSettings, out HyperVJob job) {
      return HyperVWMIV2.ModifyFeatureSettings(Scope, featureSettings, out job);
    }

    /// <summary>
    /// VLAN ids must lie in the range 0 to 4094. If the NIC already has a port on the same switch,
    /// only the VLAN id and the port name are updated, and it returns success with no job and a
    /// null old port. Otherwise a new switch port with the VLAN is made, the NIC is pointed at it
    /// and the change is submitted, leaving oldportpath set when a previous port existed.
    /// </summary>
    internal uint ConnectNetwork(ManagementPath nicpath, ManagementObject vs, string portGroupName, int vlanid,
                                out ManagementPath oldportpath, out HyperVJob job) {
      if ((vlanid < 0) || (vlanid > 4094)) {
        throw new OperationException(string.Format(Resources.MSG_PARAMETER_INVALID, "VLANID:" + vlanid))
          ;
      }
      oldportpath = null;
      Debug.Log("add to Vlan {0}-{1}.", HyperVWMIBase.GetString(vs, PROPERTY_ELEMENT_NAME), vlanid.ToString());

      uint returnValue;
      // Find EthernetPortAllocationSettingData in NIC.
      ManagementObject nic = new ManagementObject(scope.Scope, nicpath, null);
      string[] Connection = (string[])nic[PROPERTY_CONNECTION];
      if (Connection != null && Connection.Length != 0 && Connection[0] != "") {
        oldportpath = new ManagementPath(Connection[0]);
        try {
          // GUID,386ED5FA-33CA-4287-806B-F28F7D4926BC","VmbusPort="Msvm_VmbusPort.HostResource=\"\\\\.\\root\\virtualization\\v2\\Msvm_VmBusPipeResource.CreationClassName=\"Msvm_VmbusPort\",InstanceID=\"Microsoft:0a13df65-2b53-4322-8ac1-2b4dc1666cbf\\500001\\4216089a-394b-4b87-b1bf-dc3dec713d17\"\"
          string[] ids = Connection[0].Split(',');
          string PortGroupGUId = ids[1].Substring(6, 36);
          char[] charTrim = { '"' };
          string VM_VmbusPortPath = ids[3].Substring(12).TrimEnd(charTrim);
          if (string.Equals(VM_VmbusPortPath, HyperVWMIBase.GetString(vs, PROPERTY_NAME))) {
            using (ManagementObject vlan
            = HyperVWMI.GetPortVLANEndPointSettingData(scope, PortGroupGUId, VM_VmbusPortPath)) {
              // The VLAN id is trunked on the switch before the port's access VLAN is changed, the
              // same order as in the create path.
              if (UInt32.Parse(vlan[PROPERTY_ACCESS_VLAN].ToString()) != vlanid) {
                Debug.Log("Add to VLAN :{0}-{1}, Modify Vlan Id.",
                HyperVWMIBase.GetString(vs, PROPERTY_ELEMENT_NAME), vlanid.ToString());
                scope.AddTrunkedVlanId(HyperVWMIBase.GetString(vs, PROPERTY_NAME), vlanid);
                vlan[PROPERTY_ACCESS_VLAN] = vlanid;
                vlan.Put();
              }
            }

            string pgName = string.IsNullOrEmpty(portGroupName) ? PortGroupGUId : portGroupName;
            string orgpgname = scope.GetPortGroupName(PortGroupGUId);
            if (!orgpgname.Equals(pgName)) {
              Debug.Log("Add to VLAN :{0}-{1}, Modify Port Group Name.",
                HyperVWMIBase.GetString(vs, PROPERTY_ELEMENT_NAME), vlanid.ToString());
              using (ManagementObject etherport = scope.GetSwitchPortByName(PortGroupGUId)) {
                etherport[PROPERTY_ELEMENT_NAME] = pgName;
                etherport.Put();
              }
            }

            job = null;
            oldportpath = null;
            return JOB_SUCCESS;
          }
        } catch (ManagementException mex) {
          Warning.Log("Unknown Port: {0}(Error: {1})", oldportpath.Path, mex.ErrorCode);
          job = null;
          oldportpath = null;
          return JOB_SUCCESS;
        }
      }
      Debug.Log("Add to VLAN :{0}-{1}, Create.",
              HyperVWMIBase.GetString(vs, PROPERTY_ELEMENT_NAME), vlanid.ToString());
      scope.AddTrunkedVlanId(HyperVWMIBase.GetString(vs, PROPERTY_NAME), vlanid);
      // The new port is created, given its VLAN and put on the NIC before the NIC change is
      // submitted.
      using (ManagementObject etherport = scope.CreateSwitchPort(vs, portGroupName)) {
        using (ManagementObject vlan
          = HyperVWMI.GetPortVLANEndPointSettingData(scope, HyperVWMIBase.GetString(etherport, PROPERTY_NAME), HyperVWMIBase.GetString(vs, PROPERTY_NAME))) {
          vlan[PROPERTY_ACCESS_VLAN] = vlanid;
          vlan.Put();
        }
        nic[PROPERTY_CONNECTION] = new String[]{etherport.Path.Path};
      }
      returnValue = scope.ModifyVirtualSystemResources(cspath, nic, out job);

      return returnValue;
    }

    /// <summary>
    /// Clears the connection to a single empty string and submits it; a NIC with no connection
    /// gives success with a null job and old port.
    /// </summary>
    internal uint DisconnectNetwork(ManagementObject nic, out ManagementPath oldportpath, out HyperVJob job) {
      uint returnValue;
      string[] Connection = (string[])nic[PROPERTY_CONNECTION];
      if (Connection != null && Connection.Length != 0 && !string.IsNullOrEmpty(Connection[0])) {
        oldportpath = new ManagementPath(Connection[0]);
        nic[PROPERTY_CONNECTION] = new String[] { string.Empty };
        returnValue = scope.ModifyVirtualSystemResources(cspath, nic, out job);
        return returnValue;
      } else {
        job = null;
        oldportpath = null;
        return JOB_SUCCESS;
      }
    }

    /// <summary>
    /// Clears the connection only on the in-memory NIC and returns its CIM text for the caller to
    /// submit with other changes; an unconnected NIC gives an empty string.
    /// </summary>
    internal string GetDisconnectNetWorkSetting(ManagementObject nic, out ManagementPath oldPortPath) {
      oldPortPath = null;
      string[] connection = (string[])nic[PROPERTY_CONNECTION];
      if (connection != null && connection.Length != 0 && !string.IsNullOrEmpty(connection[0])) {
        oldPortPath = new ManagementPath(connection[0]);
        nic[PROPERTY_CONNECTION] = new String[] { string.Empty };
        return nic.GetText(TextFormat.CimDtd20);
      } else {
        return string.Empty;
      }
    }

    /// <summary>
    /// Always reads through the sdpath-based GetEthernetList, whatever the host version. Ports are
    /// listed only for connected NICs, but MACs for every NIC, so the two lists can differ in
    /// length and do not line up by index.
    /// </summary>
    internal List<String> GetPortList(out List<UInt64> macAddressList) {
      macAddressList = new List<UInt64>();
      List<String> ret = new List<string>();
      List<ManagementObject> ptlist = GetEthernetList();
      foreach (ManagementObject ethernetList in ptlist) {
        using (ethernetList) {
          string[] connection = (string[])ethernetList[PROPERTY_CONNECTION];
          if (connection != null
              && connection.Length != 0
              && !string.IsNullOrEmpty(connection[0])) {
            ret.Add(connection[0]);
          }
          UInt64 mac = Converter.HexNumberToUInt64((string)ethernetList[PROPERTY_ADDRESS]);
          macAddressList.Add(mac);
        }
      }
      Trace.Log("Total Port: {0}", ret.Count);
      return ret;
    }

    internal List<string> UpdateMacaddressSetting(ManagedStatus datacenterManagedStatus) {
      List<String> updateMacList = new List<string>();
      // Nothing is done unless the last NIC read found an unassigned or dynamic MAC.
      if (!IsUnassignedEmulatedNIC && !IsUnassignedSyntheticNIC && !IsDynamicNic) {
        return updateMacList;
      }
      // A VM not yet in the database is processed only when the datacenter is PREMANAGED; a known
      // VM only when its own status is PREMANAGED.
      Machine machine = DaoUtility.GetVMByUuid(this.Scope.Manager, this.uuid);
      // In case of registering new VM
      if (machine == null) {
        if (!ManagedStatus.PREMANAGED.Equals(datacenterManagedStatus)) {
          return updateMacList;
        }
      }
      else {
        if (machine.ManagedStatus != ManagedStatus.PREMANAGED) {
          return updateMacList;
        }
      }

      // Only NICs matched by the dynamic-or-unassigned query are reset; the texts returned are for
      // the caller to submit.
      using (ManagementObjectCollection nicEmulateds = this.GetManagementObjectNIC(CLASS_MSVM_EMULATED_ETHERNET_PORT_SETTING_DATA)) {
        if (nicEmulateds != null) {
          foreach (ManagementObject res in nicEmulateds) {
            using (res) {
              this.ResetNicInfo(updateMacList, res);
            }
          }
        }
      }

      using (ManagementObjectCollection nics = this.GetManagementObjectNIC(CLASS_MSVM_SYNTHETIC_ETHERNET_PORT_SETTING_DATA)) {
        if (nics != null) {
          foreach (ManagementObject res in nics) {
            using (res) {
              this.ResetNicInfo(updateMacList, res);
            }
          }
        }
      }
      return updateMacList;
    }

    /// <summary>
    /// Forces a static MAC on every NIC passed in. The address is replaced only when another
    /// machine uses it or it is unassigned; the allocator's number is formatted as twelve
    /// upper-case hex digits, so 0x15D01 becomes 000000015D01. Every NIC is added to the list,
    /// changed address or not.
    /// </summary>
    private void ResetNicInfo(List<String> updateMacList, ManagementObject nic) {
      if (nic != null) {
        nic[PROPERTY_STATIC_MAC_ADDRESS] = true;

        string oldMac = (string)nic[PROPERTY_ADDRESS];
        if (this.isInUsed(oldMac) || oldMac.Equals(MAC_ADDRESS_UNASSIGNED)) {
          nic[PROPERTY_ADDRESS] = string.Format("{0:X012}", AssignMacAddress.GetInstance().Allocate());
        }
        updateMacList.Add(nic.GetText(TextFormat.CimDtd20));
      }
    }

    /// <summary>
    /// Selects NICs under sdid that have a dynamic MAC or the unassigned address.
    /// </summary>
    private ManagementObjectCollection GetManagementObjectNIC(string classname) {
      string condition1 = Condition(PROPERTY_STATIC_MAC_ADDRESS, FLAG_DYNAMIC_MAC_ADDRESS);
      string condition2 = Condition(PROPERTY_ADDRESS, MAC_ADDRESS_UNASSIGNED);
      string condition = string.Format("( {0} or {1} )", condition1, condition2);
      return HyperVWMI.GetSpecifiedResourcesByClassNameAndCondition(scope, sdid, condition, classname);
    }

    private bool isInUsed(string mac) {
      // A MAC counts as used only when some machine other than this VM, compared by Uuid, has it.
      List<Machine> Machines = DaoUtility.GetMachinesByMacAddress(Converter.ToMacAddress(mac, ":"));
      Machines.RemoveAll(delegate(Machine machine) {
        return machine.Uuid == Uuid;
      });
      if (Machines.Count > 0) {
        return true;
      }
      return false;
    }

    internal uint BandwidthControl(NetworkProfile net, out HyperVJob job) {
      job = null;
      uint result = 0;

      // Without an outbound policy it returns 0 with a null job. The NIC is chosen by its 1-based
      // position from GetEthernetByIndex. ENABLED turns shaping on and DISABLED turns it off; any
      // other value leaves the result at 0.
      TrafficShapingPolicy outshaping = HyperVUtility.GetOutTrafficShapingPolicy(net);
      if (outshaping == null) {
        Debug.Log("The out TrafficShapingPolicy is not set.");
        return result;
      }
      Debug.Log("NIC: {0}, Request:{1}, BandControl:{2}.", net.IndexId, net.Request, outshaping.BandControl);
      ManagementObject nic = GetEthernetByIndex(net.IndexId);

      if (nic != null) {
        if (BandControlType.ENABLED.Equals(outshaping.BandControl)) {
          TrafficShapingInfo shapinginfo = new TrafficShapingInfo();
          shapinginfo.AverageBandwidth = outshaping.AverageBandwidth;
          shapinginfo.BurstSize = outshaping.BurstSize;
          shapinginfo.PeakBandwidth = outshaping.PeakBandwidth;
          result = scope.EnableBandControl(nic, Scope, shapinginfo, out job);
          Debug.Log("Enable BandWidthControl, VM{0}, NIC:{1}, Ave:{2}, Peak:{3}, Burstsize:{4}.",
              elementname, net.IndexId, shapinginfo.AverageBandwidth, shapinginfo.PeakBandwidth, shapinginfo.BurstSize);
        }
        if (BandControlType.DISABLED.Equals(outshaping.BandControl)) {
          result = scope.DisableBandControl(nic, Scope, out job);
          Debug.Log("Disable BandWidthControl, VM:{0}, NIC:{1}.", elementname, net.IndexId);
        }
      } else {
        Warning.Log("NIC is not found.Maybe it is deleted or not added.NIC:{0}", net.IndexId);
      }
      return result;
    }

    /// <summary>
    /// Acquire a collection of a specific type of resource.
    /// </summary>
    /// <param name="restype">Resource type.</param>
    /// <returns></returns>

    internal ManagementObjectCollection GetSpecifiedResourcesByType(string restype) {
      string condition = Condition(PROPERTY_RESOURCE_SUB_TYPE, restype);
      return HyperVWMI.GetSpecifiedResourcesByCondition(scope, sdid, condition);
    }


    /// <summary>
    /// Acquire a resource collection of the specified type and instance.
    /// </summary>
    /// <param name="restype">Resource type.</param>
    /// <param name="instance">Instance ID.</param>
    /// <returns></returns>

    internal ManagementObjectCollection GetSpecifiedResourcesByTypeAndInstance(string restype, string instance) {
      // The caller's instance id replaces sdid as the parent, which GetSCSIController uses to
      // reach one controller.
      string condition = Condition(PROPERTY_RESOURCE_SUB_TYPE, restype);
      return HyperVWMI.GetSpecifiedResourcesByCondition(scope, instance, condition);
    }

    internal ManagementObjectCollection GetSpecifiedResourcesByParent(string parent) {
      string condition = Condition(PROPERTY_PARENT, parent);
      return HyperVWMI.GetSpecifiedResourcesByCondition(scope, sdid, condition);
    }

    internal ManagementObjectCollection GetSpecifiedResourcesByParentAddress(string parent, UInt32 address) {
      // The address property is named differently on 2012 R2 or later, so the condition picks the
      // name by host version.
      string condition = Condition(
        PROPERTY_PARENT, parent,
        (scope.IsLaterWS2012R2) ? PROPERTY_ADDRESS_ON_PARENT : PROPERTY_ADDRESS, address);
      return HyperVWMI.GetSpecifiedResourcesByCondition(scope, sdid, condition);
    }

    internal ManagementObjectCollection GetSpecifiedResourcesByClass(string ClassName) {
      return HyperVWMI.GetSpecifiedResourcesByClass(scope, sdpath, ClassName);
    }
    internal ManagementObjectCollection GetSpecifiedStorageResourcesByParent(string parent) {
      string condition = Condition(PROPERTY_PARENT, parent);
      return HyperVWMIV2.GetSpecifiedStorageResourcesByCondition(scope, sdid, condition);
    }


    /// <summary>
    /// Every Add, Modify and Remove wrapper sends the same data to the V2 call on 2012 R2 or later
    /// and to the older call addressed by cspath otherwise; this overload also hands back the
    /// created resource paths.
    /// </summary>
    internal uint AddResources(string[] data, out ManagementPath[] resources, out HyperVJob job) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.AddResourceSettings(scope, cspath, data, out resources, out job);
      } else {
        return HyperVWMI.AddVirtualSystemResources(scope, cspath, data, out resources, out job);
      }
    }

    internal uint ModifyResources(string[] data, out HyperVJob job) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.ModifyResourceSettings(scope, data, out job);
      } else {
        return HyperVWMI.ModifyVirtualSystemResources(scope, cspath, data, out job);
      }
    }

    /// <summary>
    /// The version check uses the scope passed in, while the older call is still addressed by this
    /// VM's cspath.
    /// </summary>
    internal uint ModifyResources(string[] data, HyperVScope scope, out HyperVJob job) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.ModifyResourceSettings(scope, data, out job);
      } else {
        return HyperVWMI.ModifyVirtualSystemResources(scope, cspath, data, out job);
      }
    }

    internal uint AddResources(string[] data, out HyperVJob job) {
      ManagementPath[] resources;
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.AddResourceSettings(scope, cspath, data, out resources, out job);
      } else {
        return HyperVWMI.AddVirtualSystemResources(scope, cspath, data, out resources, out job);
      }
    }

    internal uint AddResource(ManagementObject resource, out ManagementPath path, out HyperVJob job) {
      string[] data = new string[] { resource.GetText(TextFormat.CimDtd20) };
      ManagementPath[] resources;
      uint retVal = 0;
      if (scope.IsLaterWS2012R2) {
        retVal = HyperVWMIV2.AddResourceSettings(scope, cspath, data, out resources, out job);
      } else {
        retVal = HyperVWMI.AddVirtualSystemResources(scope, cspath, data, out resources, out job);
      }
      // Reports the first created resource path, or null when the call returned no paths.
      if(resources != null) {
        path = resources[0];
      } else {
        path = null;
      }
      return retVal;
    }

    internal uint AddResource(ManagementObject resource, out HyperVJob job) {
      string[] data = new string[] { resource.GetText(TextFormat.CimDtd20) };
      ManagementPath[] resources;
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.AddResourceSettings(scope, cspath, data, out resources, out job);
      } else {
        return HyperVWMI.AddVirtualSystemResources(scope, cspath, data, out resources, out job);
      }
    }

    internal uint RemoveResources(ManagementPath[] data, out HyperVJob job) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.RemoveResourceSettings(scope, data, out job);
      } else {
        return HyperVWMI.RemoveVirtualSystemResources(scope, cspath, data, out job);
      }
    }


    internal bool HasSnapshots() {
      // 2012 R2 or later hosts find snapshots through the computer system path, and older hosts by
      // VM GUID; Count reads the whole result before the collection is disposed.
      using (ManagementObjectCollection moc = (scope.IsLaterWS2012R2) ?
          HyperVWMIV2.GetSnapshots(scope, cspath) : HyperVWMI.GetSnapshots(scope, name)) {
        return moc.Count != 0;
      }
    }

    internal uint CreateSnapshot(out HyperVJob job) {
      ManagementPath snapshotPath = null;
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.CreateSnapshot(scope, name, out snapshotPath, out job);
      } else {
        return HyperVWMI.CreateSnapshot(scope, name, out snapshotPath, out job);
      }
    }

    internal uint CreateSnapshot(out ManagementPath snapshotPath, out HyperVJob job) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.CreateSnapshot(scope, name, out snapshotPath, out job);
      } else {
        return HyperVWMI.CreateSnapshot(scope, name, out snapshotPath, out job);
      }
    }

    /// <summary>
    /// Throws when no snapshot has the name; otherwise the version-specific call removes that one
    /// snapshot.
    /// </summary>
    internal uint RemoveSnapshotByName(String snapshotName, out HyperVJob job) {
      uint retVal;
      if (scope.IsLaterWS2012R2) {
        using (ManagementObject mo = HyperVWMIV2.GetSnapshotByName(scope, this, snapshotName)) {
          if (mo == null) {
            throw new OperationException(string.Format(Resources.MSG_SNAPSHOT_NOT_FOUND, snapshotName));
          }
          retVal = HyperVWMIV2.DestroySnapshot(scope, mo, out job);
        }
      } else {
        using (ManagementObject mo = HyperVWMI.GetSnapshotByName(scope, this, snapshotName)) {
          if (mo == null) {
            throw new OperationException(string.Format(Resources.MSG_SNAPSHOT_NOT_FOUND, snapshotName));
          }
          retVal = HyperVWMI.RemoveSnapshot(scope, mo, out job);
        }
      }
      return retVal;
    }
    internal uint RemoveSnapshotStree(ManagementObject rootSnapshot, out HyperVJob job) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.DestroySnapshotTree(scope, rootSnapshot, out job);
      } else {
        return HyperVWMI.RemoveSnapshotTree(scope, rootSnapshot, out job);
      }
    }
    internal ManagementObjectCollection GetSnapshots() {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.GetSnapshots(scope, cspath);
      } else {
        return HyperVWMI.GetSnapshots(scope, name);
      }
    }

    /// <summary>
    /// Adds the size of every disk chain, then three files per snapshot under the snapshot root and
    /// three files for the VM under ExternalDataRoot. Snapshot ids are InstanceIDs with
    /// MICROSOFT_INSTANCE_ID_HEAD removed. The logs show megabytes by integer division, so
    /// 5368709120 bytes reads as 5120.
    /// </summary>
    internal ulong GetTotleDiskSize() {
      ulong totlesize = 0;
      // Virtual disk
      string aConfigurationFilePath = "";
      string aSaveStateFilePath = "";
      string aVSVfilePath = "";
      foreach (VMDisk vmdisk in this.VMDiskList) {
        totlesize += vmdisk.GetAllDiffSize();
        Debug.Log("Virtual hard disk' size: {0} MB", totlesize / 1024 / 1024);
      }
      using (ManagementObjectCollection moCollection = this.GetSnapshots()) {
        foreach (ManagementObject mo in moCollection) {
          //collect the file size of snapshot
          using (mo) {
            string id = GetString(mo, PROPERTY_INSTANCEID).Replace(MICROSOFT_INSTANCE_ID_HEAD, "");
            aSaveStateFilePath = string.Format(
                      "{0}\\{1}\\{2}\\{3}{4}", this.SnapshotDataRoot, DIR_SNAPSHOTS, id, id,
                      SAVED_STATE_FILE_SUFFIX_BIN);
            aVSVfilePath = string.Format(
              "{0}\\{1}\\{2}\\{3}{4}", this.SnapshotDataRoot, DIR_SNAPSHOTS, id, id,
              SAVED_STATE_FILE_SUFFIX_VSV);
            aConfigurationFilePath = string.Format(
              "{0}\\{1}\\{2}{3}", this.SnapshotDataRoot, DIR_SNAPSHOTS, id, scope.IsLaterWS2016 ? VMDEF_SUFFIX_2016 : VMDEF_SUFFIX);
            // The saved-state file, the VSV file and the configuration file are each added for
            // this snapshot.
            totlesize = totlesize + scope.GetFileSize(aSaveStateFilePath) + scope.GetFileSize(aVSVfilePath) + scope.GetFileSize(aConfigurationFilePath);
          }
        }
        aSaveStateFilePath = string.Format(
          "{0}\\{1}\\{2}\\{3}{4}", this.ExternalDataRoot, "Virtual Machines", this.Name, this.Name,
          SAVED_STATE_FILE_SUFFIX_BIN);
        aVSVfilePath = string.Format(
          "{0}\\{1}\\{2}\\{3}{4}", this.ExternalDataRoot, "Virtual Machines", this.Name, this.Name,
          SAVED_STATE_FILE_SUFFIX_VSV);
        aConfigurationFilePath = string.Format(
          "{0}\\{1}\\{2}{3}", this.ExternalDataRoot, "Virtual Machines", this.Name, scope.IsLaterWS2016 ? VMDEF_SUFFIX_2016 : VMDEF_SUFFIX);
        totlesize = totlesize + scope.GetFileSize(aSaveStateFilePath) + scope.GetFileSize(aVSVfilePath) + scope.GetFileSize(aConfigurationFilePath);
        Debug.Log("VM' size: {0} MB", totlesize / 1024 / 1024);
        return totlesize;
      }
    }

    /// <summary>
    /// Appends without clearing, so a second call repeats entries, and RemoveVMConfDir then lists
    /// the same folders twice.
    /// </summary>
    internal void GetSnapshotsInstanceID() { 
      using (ManagementObjectCollection moCollection = this.GetSnapshots()) {
        foreach (ManagementObject mo in moCollection) {
          SnapshotsInstanceID.Add(GetString(mo, PROPERTY_INSTANCEID));
        }
      }
    }

    /// <summary>
    /// On 2012 R2 or later Notes is a string array whose first element is the description; older
    /// hosts keep it as one string. When name and description already match, nothing is submitted
    /// and success is returned with a null job.
    /// </summary>
    internal uint ModifySnapshot(ManagementPath snapshotPath, Snapshot newSnapshot, out HyperVJob job) {
      string[] instanceId = null;
      ManagementObject mo;
      if (scope.IsLaterWS2012R2) {
        using (mo = new ManagementObject(scope.Scope, snapshotPath, null)) {
          instanceId = (string[])mo[PROPERTY_NOTES];
          if (((string)mo[PROPERTY_ELEMENT_NAME] == newSnapshot.Name)
                && (instanceId != null) && (instanceId[0] == newSnapshot.Description)) {
            job = null;
            return JOB_SUCCESS;
          }
          mo[PROPERTY_ELEMENT_NAME] = newSnapshot.Name;
          mo[PROPERTY_NOTES] = new String[] { newSnapshot.Description };
          Debug.Log("New Name: " + name);
          return HyperVWMIV2.ModifySystemSettings(scope, mo, out job);
        }
      } else {
        using (mo = new ManagementObject(scope.Scope, snapshotPath, null)) {
          if (((string)mo[PROPERTY_ELEMENT_NAME] == newSnapshot.Name)
          && ((string)mo[PROPERTY_NOTES] == newSnapshot.Description)) {
            job = null;
            return JOB_SUCCESS;
          }
          mo[PROPERTY_ELEMENT_NAME] = newSnapshot.Name;
          mo[PROPERTY_NOTES] = newSnapshot.Description;
          Debug.Log("New Name: " + name);
          return HyperVWMI.ModifyVirtualSystem(scope, cspath, mo, out job);
        }
      }
    }

    /// <summary>
    /// 2012 R2 or later hosts apply the snapshot through V2; older hosts revert through the call
    /// addressed by cspath.
    /// </summary>
    internal uint RevertVM(ManagementObject snapshot, out HyperVJob job) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.ApplySnapshot(scope, snapshot, out job);
      } else {
        return HyperVWMI.RevertVM(scope, cspath, snapshot, out job);
      }
    }

    internal ManagementObjectCollection GetAllRootSnapshot() {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.GetAllRootSnapshot(scope, name);
      } else {
        return HyperVWMI.GetAllRootSnapshot(scope, name);
      }

    }

    internal ManagementObject GetCurrentSnapshot() {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.GetCurrentSnapshot(scope, cspath);
      } else {
        return HyperVWMI.GetCurrentSnapshot(scope, cspath);
      }
    }

    internal ManagementObject GetSnapshotByName(String snapshotName) {
      if (scope.IsLaterWS2012R2) {
        return HyperVWMIV2.GetSnapshotByName(scope, this, snapshotName);
      } else {
        return HyperVWMI.GetSnapshotByName(scope, this, snapshotName);
      }
    }

    /// <summary>
    /// Child snapshots always come from the older call, whatever the host version.
    /// </summary>
    internal ManagementObjectCollection GetChildSnapshots(ManagementPath snapshotPath) {
      return HyperVWMI.GetChildSnapshots(scope, snapshotPath);
    }
    internal string GetCurrentVirtualSystemFilePath() {
      using (ManagementObject vs = HyperVWMI.GetSettingDataBase(scope, cspath)) {
        return Scope.GetVirtualSystemFilePath(vs.Path);
      }
    }

    /// <summary>
    /// Does nothing when the synthetic mouse is missing, a button query fails or button 1 or 2 is
    /// down; otherwise it sets the absolute position to (1, 0).
    /// </summary>
    internal void MoveMouse() {
      uint returnvalue;

      ManagementObject mouse = HyperVWMI.GetSystemDevice(scope, cspath, CLASS_SYNTHETIC_MOUSE);
      if (mouse == null) {
        return;
      }
      for (uint i = 1; i <= 2; i++) {
        bool state;
        returnvalue = HyperVWMI.GetButtonState(mouse, i, out state);
        if (returnvalue != JOB_SUCCESS) {
          Debug.Log("Failed to get button {0} status: {1}", i, returnvalue);
          return;
        }
        if (state) {
          Debug.Log("Mouse button {0} is down", i);
          return;
        }
      }

      returnvalue = HyperVWMI.SetAbsolutePosition(mouse, 1, 0);
      if (returnvalue != JOB_SUCCESS) {
        Debug.Log("Failed to move pointer: {0}", returnvalue);
      }
    }

    /// <summary>
    /// Follows the association from the computer system to the version-specific setting class. A
    /// NotFound error on the Version property gives null, and other errors are logged and also give
    /// null.
    /// </summary>
    internal string GetVersion() {
      RelatedObjectQuery condition = new RelatedObjectQuery(cspath.Path, scope.IsLaterWS2012R2 ? CLASS_SETTING_DATA : CLASS_GLOBAL_SETTING_DATA);
      using (ManagementObject vs = HyperVWMI.GetInstance(scope.Scope, condition)) {
        if (vs != null) {
          try {
            string ret = vs[PROPERTY_VERSION] as string;
            Debug.Log("Ver: {0}", ret);
            return ret;
          } catch (Exception e) {
            if ((e is ManagementException) && ((ManagementException)e).ErrorCode == ManagementStatus.NotFound) {
              Debug.Log("Ver: None(1)");
              return null;
            }
            Debug.Log("ERROR: {0}", e);
          }
        }
      }
      return null;
    }

    private static bool HasCommandQuote(string value) {
      return value != null && value.IndexOf('"') >= 0;
    }

    /// <summary>
    /// Paths containing a double quote are refused, because the path is wrapped in quotes on the
    /// command line. RD without /S removes only empty folders, so callers must remove children
    /// first.
    /// </summary>
    private bool RemoveVMDirectoryByCMD(string directory) {
      if (HasCommandQuote(directory)) {
        Debug.Log("Failed to remove directory: {0}", directory);
        return false;
      }
      if (scope.ExecuteCommands(scope.Win32Scope, "cmd.exe /c RD \"" + directory + "\" /Q")) {
        Debug.Log("Directory is removed: {0}", directory);
        return true;
      } else {
        Debug.Log("Failed to remove directory: {0}", directory);
        return false;
      }
    }

    // Eliminate virtual hard disk of overseas.
    internal void RemoveVMDir(List<string> vhdDirectoryList) {
      if (vhdDirectoryList != null && vhdDirectoryList.Count > 0) {
        foreach (string vhdroot in vhdDirectoryList) {
          // Only folders ending in the VM name, or in the VM name followed by the virtual hard
          // disk folder, are removed, and never the default VM folder. UNC folders go through RD;
          // local ones lose the disk subfolder first and then its parent. Each failure is logged
          // and the loop goes on.
          if (vhdroot.EndsWith(elementname) || vhdroot.EndsWith(String.Format("{0}\\{1}",elementname, DIR_VIRTUAL_HARD_DISKS))) {
            if (!vhdroot.EndsWith(DIR_DEFAULT_VM, StringComparison.OrdinalIgnoreCase)) {
              try {
                if (vhdroot.StartsWith(DOUBLE_BACK_SLASH)) {
                  RemoveVMDirectoryByCMD(vhdroot);
                } else {
                  if (vhdroot.EndsWith(DIR_VIRTUAL_HARD_DISKS)) {
                    HyperVWMI.RemoveDirectoryByCondition(scope.Win32Scope, vhdroot, false);
                  }
                  HyperVWMI.RemoveDirectoryByCondition(scope.Win32Scope, vhdroot.Replace(DIR_VIRTUAL_HARD_DISKS, ""), false);
                }
              }
              catch (Exception e) {
                Debug.Log("Exception: {0}", e.Message);
              }
            }
          }
        }
      }
      // The configuration tree is removed only when the data root ends in the VM name. On a CSV
      // path a failure is retried once after a 10-second sleep.
      if (externaldataroot.EndsWith(elementname) && !externaldataroot.EndsWith(DIR_DEFAULT_VM, StringComparison.OrdinalIgnoreCase)) {
        bool succeeded = RemoveVMConfDir();
        // In case of CSV cluster
        if (!succeeded && scope.Cluster != null && externaldataroot.StartsWith(scope.Cluster.CSVPath)) {
          System.Threading.Thread.Sleep(10000);  // Resource monitor (msclus) error
          succeeded = RemoveVMConfDir();
          Debug.Log("Retry result: {0}", succeeded);
        }
      }
    }

    private bool RemoveVMConfDir() {
      try {
        bool ret = true;
        List<string> directoryList = new List<string>();
        // Lists each subfolder, then its Planned folder for this VM or each snapshot id, then the
        // Planned parent, and the root last, so children come before parents. A snapshot id is the
        // text after the last colon, so "prefix:XYZ" gives XYZ.
        string[] osDirList = {"Virtual Machines", DIR_VIRTUAL_HARD_DISKS, DIR_SNAPSHOTS};

        for (int eachOsDirIndex = 0; eachOsDirIndex < osDirList.Length; eachOsDirIndex++) {
          string directoryValue = externaldataroot + BACK_SLASH + osDirList[eachOsDirIndex];
          directoryList.Add(directoryValue);
          string planDirValue = "";
          if (DIR_SNAPSHOTS.Equals(osDirList[eachOsDirIndex])) {           
            foreach (string id in SnapshotsInstanceID)
            {
              string Id = id.Substring(id.LastIndexOf(":") + 1);
              planDirValue = externaldataroot + BACK_SLASH + "Planned " + osDirList[eachOsDirIndex] + BACK_SLASH + Id;
              directoryList.Add(planDirValue);
            }
          } else {
            planDirValue = externaldataroot + BACK_SLASH + "Planned " + osDirList[eachOsDirIndex] + BACK_SLASH + this.Name;
            directoryList.Add(planDirValue);
          }
          string parentPlanDirValue = externaldataroot + BACK_SLASH + "Planned " + osDirList[eachOsDirIndex];
          directoryList.Add(parentPlanDirValue);
        }

        directoryList.Add(externaldataroot);

        // Every folder is tried even after a failure; the result is false if any removal failed.
        foreach (string dir in directoryList) {
          if (!this.RemoveOptionDirectory(dir)) {
            ret = false;
          }
        }

        return ret;
      } catch (Exception e) {
        Debug.Log("Exception: {0}", e.Message);
        return false;
      }
    }

    private bool RemoveOptionDirectory(string dir) {
      // The removal method is chosen by whether the data root is a UNC path, not by each folder's
      // own path.
      if (externaldataroot.StartsWith(DOUBLE_BACK_SLASH)) {
        return RemoveVMDirectoryByCMD(dir);
      } else {
        return HyperVWMI.RemoveDirectoryByCondition(scope.Win32Scope, dir, false);
      }
    }

    /// <summary>
    /// Power changes go through RequestStateChange with version-specific state codes; Shutdown asks
    /// the guest to shut down and returns only the call's code.
    /// </summary>
    internal uint PowerOn(out HyperVJob job) {
      return RequestStateChange(scope, VM_REQUESTED_STATE_POWER_ON, out job);
    }

    internal uint PowerOff(out HyperVJob job) {
      return RequestStateChange(scope, VM_REQUESTED_STATE_POWER_OFF, out job);
    }

    internal uint Reset(out HyperVJob job) {
      return RequestStateChange(scope, scope.IsLaterWS2012R2 ? VM_REQUESTED_STATE_RESET_V2 : VM_REQUESTED_STATE_RESET, out job);
    }

    internal uint Suspend(out HyperVJob job) {
      return RequestStateChange(scope, scope.IsLaterWS2012R2 ? VM_REQUESTED_STATE_SUSPENDED_V2 : VM_REQUESTED_STATE_SUSPENDED, out job);
    }

    internal uint Shutdown() {
      return HyperVWMI.InitiateShutdown(scope, name);
    }

    private uint RequestStateChange(HyperVScope scope, ushort state, out HyperVJob job) {
      return HyperVWMI.RequestStateChange(scope, cspath, state, out job);
    }

    /// <summary>
    /// Update the PowerStatus property.
    /// </summary>

    internal PowerStatus GetPowerStatus() {
      // Waits through pending states, then updates powerstatus, and osstatus too for off or
      // suspended VMs.
      ushort currentstatus = this.GetPowerStatusValue();
      SetPowerState(currentstatus);
      return powerstatus;
    }

    internal UInt16 GetPowerStatusValue() {
      ushort currentstatus = HyperVWMI.GetEnabledState(scope, name);
      int count = 0;
      // Re-reads the state once a second while it is pending, at most 15 times, so the wait is
      // about 15 seconds. The last value is returned even if it is still pending.
      while (IsPending(currentstatus))
      {
        if (count >= 15)
          break;
        count++;
        Thread.Sleep(1000);
        currentstatus = HyperVWMI.GetEnabledState(scope, name);
      }

      if (count != 0)
        Debug.Log("Waiting: {0}({1})", count, currentstatus);

      return currentstatus;
    }

    private void SetPowerState(ushort state) {
      powerstatus = ConvertPowerStatus(state);
      // Off and Suspend force the OS status to Off; other states leave it for
      // UpdateOperatingSystemStatus.
      if (powerstatus == PowerStatus.Off || powerstatus == PowerStatus.Suspend) {
        osstatus = OperatingSystemStatus.Off;
      }
    }

    internal static bool IsPending(ushort pwstatus) {
      // Only 4, 10, 32770 to 32774, 32776 and 32777 count as pending; every other value, including
      // 32775, does not.
      switch (pwstatus) {
      case 2:
      case 3:
      case 6:
      case 9:
      case 32768:
      case 32769:
        return false;
      case 4:
      case 10:
      case 32770:
      case 32771:
      case 32772:
      case 32773:
      case 32774:
      case 32776:
      case 32777:
        return true;
      default:
        return false;
      }
    }

    //Convert power status.
    internal static PowerStatus ConvertPowerStatus(ushort pwstatus) {
      return Converter.ConvertPowerStatus(pwstatus);
    }

    internal PowerStatus TryGetPowerStatus() {
      try {
        return GetPowerStatus();
      } catch (COMException e) {
        // COM errors, such as a lost connection, are wrapped as InvalidStateException naming the
        // host.
        throw new InvalidStateException(String.Format(Resources.MSG_CONNECTION_ERROR_SERVER, scope.Hostname), e);
      }
    }

    internal OperatingSystemStatus GetOperatingSystemStatus() {
      UpdateOperatingSystemStatus(GetPowerStatus());
      return osstatus;
    }

    private void UpdateOperatingSystemStatus(PowerStatus ps) {
      // Running VMs take their OS status from the heartbeat; off or suspended VMs get Off, and any
      // other power state gets Unknown.
      switch (ps) {
      case PowerStatus.On:
        SetHeartbeatStatus(GetHeartbeatStatus());
        break;
      case PowerStatus.Off:
      case PowerStatus.Suspend:
        osstatus = OperatingSystemStatus.Off;
        break;
      default:
        osstatus = OperatingSystemStatus.Unknown;
        break;
      }
    }

    internal void SetHeartbeatStatus(ushort hbstatus) {
      osstatus = ConvertHeartbeatStatus(hbstatus);
    }
    internal static OperatingSystemStatus ConvertHeartbeatStatus(ushort hbstatus) {
      // Only the VM_HEARTBEAT_ACTIVE value maps to Active; every other heartbeat value gives
      // Unknown.
      if (VM_HEARTBEAT_ACTIVE == hbstatus) {
        return OperatingSystemStatus.Active;
      }
      return OperatingSystemStatus.Unknown;
    }

    internal void UpdateOSInfo() {
      // A null or empty KVP result leaves the earlier OS and address fields in place.
      string[] tmp = HyperVWMI.GetKvpExchangeComponent(scope, cspath);
      if (tmp != null && tmp.Length > 0) {
        SetKVP(tmp);
      }
    }

    //Analyze KVP data.
    internal void SetKVP(string[] kvp) {
      XmlDocument xmlDocument = new XmlDocument();
      xmlDocument.XmlResolver = null;
      // Each item is an XML instance whose Name picks the field and whose Data holds the value.
      // Unknown names are ignored, and a later item with the same name overwrites an earlier one.
      foreach (string xmlstring in kvp) {
        xmlDocument.LoadXml(xmlstring);
        XmlNode rootnode = xmlDocument.DocumentElement;
        string kvpName = Converter.GetProperty(rootnode, PROPERTY_NAME);
        if ("OSName".CompareTo(kvpName) == 0) {
          osname = Converter.GetProperty(rootnode, "Data");
        } else if ("OSVersion".CompareTo(kvpName) == 0) {
          osversion = Converter.GetProperty(rootnode, "Data");
        } else if ("NetworkAddressIPv4".CompareTo(kvpName) == 0) {
          IPv4 = Converter.GetProperty(rootnode, "Data");
        } else if ("NetworkAddressIPv6".CompareTo(kvpName) == 0) {
          IPv6 = Converter.GetProperty(rootnode, "Data");
        } else if ("OSMajorVersion".CompareTo(kvpName) == 0) {
          osMajorversion = Converter.GetProperty(rootnode, "Data");
        }
      }

      // Windows guests with major version 10 or more on 2012 or later hosts replace the KVP
      // addresses with guest network adapter data. A non-numeric version is logged; any other
      // exception here is swallowed without a log line.
      if (IsWindowsVM() && scope.IsLaterWS2012 && !string.IsNullOrEmpty(osMajorversion)) {
        // get ip from MSVM_GuestNetworkAdapterConfiguration when os is windows 10( InterNum >= 10 ) or Windows Server 2016(InterNum >= 10)
        try {
          if (Convert.ToInt16(osMajorversion) >= 10) {
            SetGuestIPAddressInV2();
          }
        } catch (Exception ex) {
          if (ex is FormatException || ex is OverflowException) {
            Debug.Log("Invalid osMajorversion:{0}", osMajorversion);
          }
        }
      }
    }

    internal bool IsWindowsVM() {
      // A guest counts as Windows when its OS name contains "windows" in any case; an empty name
      // counts as not Windows.
      return !(string.IsNullOrEmpty(osname) || osname.IndexOf("windows", StringComparison.OrdinalIgnoreCase) < 0);
    }

    internal ushort GetHeartbeatStatus() {
      return HyperVWMI.GetHeartbeatStatus(scope, cspath);
    }

    internal uint GetVirtualSystemThumbnailImage(ushort width, ushort height, out byte[] imageData) {
      return HyperVWMI.GetVirtualSystemThumbnailImage(scope, cspath, width, height, out imageData);
    }

    internal VMService GetVMService(OsServiceSetting service) {
      string outputPath = "";
      string errPath = "";
      int cols = 0;
      // DifineAndExcuteCommand always fills both paths, so the files are read even when the
      // command failed. They are read while impersonating the scope's user and are deleted in the
      // finally block, where delete errors are only logged.
      DifineAndExcuteCommand(service, ref outputPath, ref errPath, ref cols); 
      if (!string.IsNullOrEmpty(outputPath)) {
        using (WindowsImpersonationContext wic = HyperVWinAPI.ImpersonateUser(scope)) {
            try{
            // A file still held open by the writer raises an OperationException naming the output
            // file.
            if (!HyperVUtility.IsFileInUse(outputPath)) {
              string[] osServiceList = File.ReadAllLines(outputPath, System.Text.Encoding.Default);
              string[] outputError = File.ReadAllLines(errPath, System.Text.Encoding.Default);
              HyperVUtility.AnalyzeStdErr(outputError);
              return HyperVUtility.AnalyzeServiceStdOutput(osServiceList, cols, this, service);
            } else {
              throw new OperationException(string.Format(Resources.MSG_FILE_GET_INFO_ERROR, string.Format("{0}_Output.txt", name)));
            }
            } catch (OperationException e) {
              throw e;
            } finally {
              try {
                if (!string.IsNullOrEmpty(errPath) && File.Exists(errPath)) {
                  File.Delete(errPath);
                }
                if (!string.IsNullOrEmpty(outputPath) && File.Exists(outputPath)) {
                    File.Delete(outputPath);
                }
              } catch (IOException ex) {
                Debug.Log("Delete file failed. " + ex.Message);
              }
            }
        }
      }
      return null;
    }

    internal void WaitForIPReady(int timeout) {
      // On 2012 or later, guest network adapters are polled once a second until an address appears
      // or timeout seconds pass.
      if (scope.IsLaterWS2012) {
        bool flag = true;
        DateTime start = DateTime.Now;
        while ((DateTime.Now.Subtract(start).TotalSeconds <= timeout)) {
          priorityIP = GetPriorityIPAddress();
          if (priorityIP != null) {
            flag = false;
            break;
          } else {
            System.Threading.Thread.Sleep(1 * 1000);
          }
        }
        if (flag) {
            throw new OperationException(Resources.MSG_VM_IP_CONFIRM_TIMEOUT);
        } 
      } else {
        // Older hosts need at least one NIC and poll the KVP data for up to timeout seconds.
        if (SyntheticNICList.Count <= 0 && emulatedniclist.Count <= 0) {
          throw new OperationException(string.Format(Resources.MSG_VM_HAS_NO_NIC, elementname));
        }
        if (IPAddresses.Length <= 0) {
          bool flag = true;
          DateTime start = DateTime.Now;
          while ((DateTime.Now.Subtract(start).TotalSeconds <= timeout)) {
            UpdateOSInfo();
            if (IPAddresses.Length > 0) {
              flag = false;
              break;
            }
          }
          if (flag) {
            throw new OperationException(Resources.MSG_VM_IP_CONFIRM_TIMEOUT);
          }
        }

        IPAddress ipv4Addr = null;
        IPAddress ipv6Addr = null;

        foreach (IPAddress ip in IPAddresses) {
          if (ip.AddressFamily.Equals(AddressFamily.InterNetwork) && !(ip.ToString().StartsWith(IPV4_LINK_LOCAL))) {
            ipv4Addr = ip;
            break;
          } else if (ip.AddressFamily.Equals(AddressFamily.InterNetworkV6) && !ip.IsIPv6LinkLocal) {
            ipv6Addr = ip;
          }
        }
        if (ipv4Addr != null) {
          priorityIP = ipv4Addr;
        } else if (ipv6Addr != null) {
          priorityIP = ipv6Addr;
        }
      }

      // Reaching here without an address means none was usable, and that is raised as a separate
      // error from the timeout.
      if (priorityIP == null) {
        throw new OperationException(Resources.MSG_VM_IP_NOT_WORKING);
      }
    }

    /// <summary>
    /// Goes through NICs in GetEthernets order and returns the first non-link-local address of
    /// either family from each adapter's list; IPv4 is not preferred here. IPAddress.Parse throws
    /// on text it cannot read.
    /// </summary>
    private IPAddress GetPriorityIPAddress() {
      string[] ipaddress = null;
      List<ManagementObject> mos = GetEthernets();
      foreach (ManagementObject mo in mos) {
        using (mo) {
          string instanceId = HyperVWMIBase.GetString(mo, PROPERTY_INSTANCEID);
          using (ManagementObject gnac = HyperVWMIV2.GetSpecifiedGuestNetworkAdapter(scope, instanceId)) {
            ipaddress = (string[])gnac[PROPERTY_IP_ADDRESSES];
            if (ipaddress != null) {
              foreach (string ip in ipaddress) {
                IPAddress addr = IPAddress.Parse(ip);
                if ((addr.AddressFamily.Equals(AddressFamily.InterNetwork) && !(addr.ToString().StartsWith(IPV4_LINK_LOCAL))) ||
                  (addr.AddressFamily.Equals(AddressFamily.InterNetworkV6) && !addr.IsIPv6LinkLocal)) {
                  return addr;
                }
              }
            }
          }
        }
      }
      return null;
    }

    internal void SetGuestIPAddressInV2() {
      IPv4 = "";
      IPv6 = "";
      string reg = "^(((\\d{1,2})|(1\\d{2})|(2[0-4]\\d)|(25[0-5]))\\.){3}((\\d{1,2})|(1\\d{2})|(2[0-4]\\d)|(25[0-5]))$";

      using (ManagementObjectCollection moc = HyperVWMIV2.GetSpecifiedGuestNetworkAdapterByCondition(scope, name, null)) {
        foreach (ManagementObject gnac in moc) {
          string[] ipAddressList = gnac[PROPERTY_IP_ADDRESSES] as string[];
          if (ipAddressList != null) {
            foreach (string ipAddress in ipAddressList) {
              if (Regex.IsMatch(ipAddress, reg)) {
                if (!string.IsNullOrEmpty(IPv4)) {
                  IPv4 += ";";
                }
                IPv4 += ipAddress;
              } else {
                if (!string.IsNullOrEmpty(IPv6)) {
                  IPv6 += ";";
                }
                IPv6 += ipAddress;
              }
            }
          }
        }
      }
    }

    internal void DifineAndExcuteCommand(OsServiceSetting service, ref string outputPath, ref string errPath, ref int cols) {
      string command = "";
      bool isPost2012 = false;

      // Output and error files are named after the VM GUID on the host's C: drive. A major version
      // that is not numeric throws a FormatException from Convert.ToInt16 here.
      outputPath = string.Format("C:\\{0}_Output.txt", name);
      errPath = string.Format("C:\\{0}_Err.txt", name);
      if (!string.IsNullOrEmpty(osMajorversion) && Convert.ToInt16(osMajorversion) >= WINDOWS_VERSION_10)
      {
          isPost2012 = true;
      }
      // Values containing a double quote are refused, because each is placed inside quotes on the
      // command line.
      if (HasCommandQuote(username) || HasCommandQuote(password)
          || (service != null && HasCommandQuote(service.Name))) {
        throw new OperationException(string.Format(Resources.MSG_PARAMETER_INVALID, "Account"));
      }
      // With no service, all services are listed with five fields on newer guests or four on older
      // ones; with a service, only that one is listed with two fields. cols tells the parser how
      // many fields each record has.
      if (service == null) {
        if (isPost2012)
        {
            command = string.Format("cmd.exe /c wmic /node:\"{0}\" /user:\"{1}\" /password:\"{2}\" /output:\"{3}\" service get name, displayname, startmode, state, delayedautostart /format:list 2>\"{4}\"",
          priorityIP,
          username.Contains(BACK_SLASH) || username.Contains("@")
          ? username : priorityIP + BACK_SLASH + username,
                  password == null ? "" : password,
          outputPath,
          errPath);
            cols = 5;
        }
        else {
             command = string.Format("cmd.exe /c wmic /node:\"{0}\" /user:\"{1}\" /password:\"{2}\" /output:\"{3}\" service get name, displayname, startmode, state /format:list 2>\"{4}\"",
          priorityIP,
          username.Contains(BACK_SLASH) || username.Contains("@")
          ? username : priorityIP + BACK_SLASH + username,
                    password == null ? "" : password,
          outputPath,
          errPath);
            cols = 4;
        }
       
      } else {
        command = string.Format("cmd.exe /c wmic /node:\"{0}\" /user:\"{1}\" /password:\"{2}\" /output:\"{3}\" service where name=\"{4}\" get name, state /format:list 2>\"{5}\"",
          priorityIP,
          username.Contains(BACK_SLASH) || username.Contains("@")
            ? username : priorityIP + BACK_SLASH + username,
          password == null ? "" : password,
          outputPath, service.Name,
          errPath);
        cols = 2;
      }
 
      // After a successful run on a remote host, the paths become administrative share paths: C:
      // is replaced by C$ under the server name. Otherwise they stay as local C: paths.
      if (!string.IsNullOrEmpty(command) && scope.ExecuteCommands(scope.Win32Scope, command)) {
        if (!string.IsNullOrEmpty(scope.Win32Scope.Path.Server)) {
          outputPath = string.Format("\\\\{0}\\{1}", scope.Win32Scope.Path.Server, outputPath.Replace(':', '$'));
          errPath = string.Format("\\\\{0}\\{1}", scope.Win32Scope.Path.Server, errPath.Replace(':', '$'));
        }
      }
    }

    /// <summary>
    /// Uses the machine's own account when one exists. Otherwise it uses the built-in administrator
    /// from the host's custom profile, if it has a password, and throws when neither is found;
    /// passwords are decoded with Encoding.Decode.
    /// </summary>
    internal void GetVMAccountInfo(Machine machine) {
      if (machine == null) {
        return;
      }
      MachineAccount ma = DaoUtility.GetMachineAccount(machine);
      if (ma == null) {
        CustomProfile host = DaoUtility.GetHostAccount(machine);
        if (host != null) {
          AccountProfile account = host.AccountProfiles.FirstOrDefault(
              (AccountProfile a) => {return CustomizationIdentity.GuiUnattended.IsBuiltinAdministrator(a); });
          if (account != null && account.Password != null) {
            username = account.Name;
            password = Encoding.Decode(account.Password);
            return;
          }
        }
        throw new OperationException(Resources.MSG_VM_ACCOUNT_NOT_CONFIGURED);
      } else {
        username = ma.UserName;
        password = Encoding.Decode(ma.Password);
      }
    }
  }
}
