/*
 * Maps CIM classes to typed objects whose public fields hold the instance's properties, and wraps
 * their associations and extrinsic methods. Traversal starts at RegisteredProfileObj.Get and
 * EnumerateStorageSystem and reaches the array's ComputerSystemObj. From there, Associators calls
 * that name the association class and the result class lead to its services, pools, volumes,
 * masking controllers and ports. The service objects build PARAMVALUE lists, convert sizes from MB
 * to bytes and call Invoke with the CIM method name, returning the raw CIM response. When an array
 * answers with a started job, ExposePathsEx hands the response to a callback, and JobObj's static
 * helpers find the volumes and controllers the job touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.WBEM.Storage;

// The SMI-S objects (Array, Masking and Mapping profiles) the provider reads and changes, each
// standing for one CIM class and reaching the others through its associations.
namespace ZenvoNor.WBEM
{
    /// <summary>CreateOrModifyElementFromStoragePool's ElementType.</summary>
    public enum StorageElementType { Reserved = 0, StorageVolume = 2, StorageVolumeWithCopyTarget = 32768 }

    /// <summary>CIM_RegisteredProfile</summary>
    public class RegisteredProfileObj : SMISObjectBase
    {
        public string RegisteredName;
        public string RegisteredVersion;

        /// <summary>The profile of this name in the client's namespace, or null.</summary>
        public static RegisteredProfileObj Get(WbemStorageClient client, string registeredName)
        {
            // Enumerates every CIM_RegisteredProfile instance on each call and keeps the first
            // whose RegisteredName matches exactly, letter case included.
            return Enumerate<RegisteredProfileObj>(client, "CIM_RegisteredProfile").FirstOrDefault(p => p.RegisteredName == registeredName);
        }

        /// <summary>
        /// Returns the arrays that conform to this profile and the software identities tied to it,
        /// reached through the named association classes.
        /// </summary>
        public IEnumerable<ComputerSystemObj> EnumerateStorageSystem() { return Associators<ComputerSystemObj>("CIM_ElementConformsToProfile", "CIM_ComputerSystem"); }
        public IEnumerable<SoftwareIdentityObj> EnumerateSoftwareIdentity() { return Associators<SoftwareIdentityObj>("CIM_ElementSoftwareIdentity", "CIM_SoftwareIdentity"); }
    }

    /// <summary>CIM_SoftwareIdentity</summary>
    public class SoftwareIdentityObj : SMISObjectBase
    {
        public string Name;
        public string VersionString;
    }

    /// <summary>CIM_ComputerSystem: the array.</summary>
    public class ComputerSystemObj : SMISObjectBase
    {
        public string Name;
        public string ElementName;
        public string[] OtherIdentifyingInfo;
        public ushort[] OperationalStatus;

        public static ComputerSystemObj GetInstance(WbemStorageClient client, object instanceName) { return GetInstance<ComputerSystemObj>(client, instanceName); }

        /// <summary>The array's serial number: the first identifying info, else its name.</summary>
        public string GetOtherIdentifyingInfo()
        {
            // Only the first entry counts: {"A1", "B2"} gives "A1", while a null or empty array
            // falls back to Name.
            return OtherIdentifyingInfo != null && OtherIdentifyingInfo.Length > 0 ? OtherIdentifyingInfo[0] : Name;
        }

        /// <summary>The first OperationalStatus as a hardware status.</summary>
        public HardwareStatus GetOperationalStatus()
        {
            // Only the first status is read, and a null or empty array counts as 0. For example,
            // {3, 2} gives Degraded, while 0 or any value not listed gives Unknown.
            switch (OperationalStatus == null || OperationalStatus.Length == 0 ? 0 : OperationalStatus[0])
            {
                case 2: return HardwareStatus.Ready;
                case 3:
                case 5: return HardwareStatus.Degraded;
                case 6:
                case 7:
                case 8:
                case 10: return HardwareStatus.Faulted;
                default: return HardwareStatus.Unknown;
            }
        }

        /// <summary>
        /// The services hosted by the array are all found through CIM_HostedService and told apart
        /// only by result class.
        /// </summary>
        public IEnumerable<StorageConfigurationServiceObj> EnumerateStorageConfigurationService() { return Associators<StorageConfigurationServiceObj>("CIM_HostedService", "CIM_StorageConfigurationService"); }
        public IEnumerable<ControllerConfigurationServiceObj> EnumerateControllerConfigurationService() { return Associators<ControllerConfigurationServiceObj>("CIM_HostedService", "CIM_ControllerConfigurationService"); }
        public IEnumerable<StorageHardwareIDManagementServiceObj> EnumerateStorageHardwareIDManagementService() { return Associators<StorageHardwareIDManagementServiceObj>("CIM_HostedService", "CIM_StorageHardwareIDManagementService"); }
        /// <summary>
        /// Pools belong to the array through CIM_HostedStoragePool; volumes, controllers and ports
        /// belong to it through CIM_SystemDevice.
        /// </summary>
        public IEnumerable<StoragePoolObj> EnumerateStoragePool() { return Associators<StoragePoolObj>("CIM_HostedStoragePool", "CIM_StoragePool"); }
        public IEnumerable<StorageVolumeObj> EnumerateStorageVolume() { return Associators<StorageVolumeObj>("CIM_SystemDevice", "CIM_StorageVolume"); }
        public IEnumerable<ProtocolControllerObj> EnumerateProtocolController() { return Associators<ProtocolControllerObj>("CIM_SystemDevice", "CIM_ProtocolController"); }
        public IEnumerable<NetworkPortObj> EnumerateNetworkPort() { return Associators<NetworkPortObj>("CIM_SystemDevice", "CIM_NetworkPort"); }
        public IEnumerable<PhysicalPackageObj> EnumeratePhysicalPackage() { return Associators<PhysicalPackageObj>("CIM_ComputerSystemPackage", "CIM_PhysicalPackage"); }
        public IEnumerable<StorageClientSettingDataObj> EnumerateStorageClientSettingData() { return Associators<StorageClientSettingDataObj>("CIM_ElementSettingData", "CIM_StorageClientSettingData"); }

        /// <summary>The client setting that names this client type, or null.</summary>
        public virtual StorageClientSettingDataObj GetStorageClientSettingData(ClientType type)
        {
            // Enumerates the array's client settings on each call and returns the first whose type
            // list contains the type, or null. The method is virtual, so a subclass can replace
            // the lookup.
            return EnumerateStorageClientSettingData().FirstOrDefault(s => s.ClientTypeList.Contains(type));
        }
    }

    /// <summary>CIM_StorageClientSettingData</summary>
    public class StorageClientSettingDataObj : SMISObjectBase
    {
        public string ElementName;
        public ushort[] ClientTypes;
        /// <summary>
        /// Built anew on each read from ClientTypes. A null array gives an empty list, and each
        /// number is cast to ClientType even when no member has that value.
        /// </summary>
        public List<ClientType> ClientTypeList { get { return (ClientTypes ?? new ushort[0]).Select(t => (ClientType)t).ToList(); } }
    }

    /// <summary>CIM_PhysicalPackage</summary>
    public class PhysicalPackageObj : SMISObjectBase
    {
        public string SerialNumber;
        public string Manufacturer;

        /// <summary>The maker as the suite's manufacturer code.</summary>
        public string GetManufacturerId()
        {
            // Enum.GetValues yields the members sorted by their binary value, so when several
            // names occur in Manufacturer the lowest value wins. The match ignores letter case and
            // may be anywhere in the text.
            foreach (ManufacturerId id in Enum.GetValues(typeof(ManufacturerId)))
            {
                if (!string.IsNullOrEmpty(Manufacturer) && Manufacturer.IndexOf(id.ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Returns the member's number as decimal text, not its name.
                    return ((int)id).ToString();
                }
            }
            // Returns "0" when Manufacturer is null or empty or when no member name occurs in it.
            return 0.ToString();
        }
    }

    /// <summary>CIM_StoragePool</summary>
    public class StoragePoolObj : SMISObjectBase
    {
        public string InstanceID;
        public string ElementName;
        public string PoolID;
        public ulong TotalManagedSpace;
        public ulong RemainingManagedSpace;
        public bool Primordial;
        /// <summary>Nonzero for a thin pool (the Thin Provisioning profile's pool type).</summary>
        public ushort ThinProvisionedPoolType;

        public static StoragePoolObj GetInstance(WbemStorageClient client, object instanceName) { return GetInstance<StoragePoolObj>(client, instanceName); }

        public IEnumerable<StorageVolumeObj> EnumerateStorageVolume() { return Associators<StorageVolumeObj>("CIM_AllocatedFromStoragePool", "CIM_StorageVolume"); }

        /// <summary>The RAID level of the pool's setting (its ElementName), or an empty string.</summary>
        public string GetRaidType()
        {
            // Takes the first setting tied to the pool; with none, an empty string is returned
            // rather than null.
            var setting = Associators<StorageSettingObj>("CIM_ElementSettingData", "CIM_StorageSetting").FirstOrDefault();
            return setting == null ? "" : setting.ElementName;
        }
    }

    /// <summary>CIM_StorageSetting</summary>
    public class StorageSettingObj : SMISObjectBase
    {
        public string ElementName;
    }

    /// <summary>CIM_StorageVolume</summary>
    public class StorageVolumeObj : SMISObjectBase
    {
        public string Name;
        public string ElementName;
        public string DeviceID;
        public ulong BlockSize;
        public ulong ConsumableBlocks;
        public string OtherIdentifyingInfo;
        public bool ThinlyProvisioned;

        public static StorageVolumeObj GetInstance(WbemStorageClient client, object instanceName) { return GetInstance<StorageVolumeObj>(client, instanceName); }

        /// <summary>
        /// References returns the association instances themselves, so the SpaceConsumed of each
        /// pool allocation can be read.
        /// </summary>
        public IEnumerable<AllocatedFromStoragePoolObj> EnumerateAllocatedFromStoragePool() { return References<AllocatedFromStoragePoolObj>("CIM_AllocatedFromStoragePool"); }

        /// <summary>
        /// Renames the volume on the array through its ElementName property.
        /// </summary>
        public void UpdateName(string name) { SetProperty("ElementName", name); }
    }

    /// <summary>CIM_AllocatedFromStoragePool</summary>
    public class AllocatedFromStoragePoolObj : SMISObjectBase
    {
        public ulong SpaceConsumed;
    }

    /// <summary>CIM_StorageConfigurationService</summary>
    public class StorageConfigurationServiceObj : SMISObjectBase
    {
        public string Name;

        /// <summary>Creates a volume of size MB in a pool.</summary>
        public CIM CreateOrModifyElementFromStoragePool(string name, long size, INSTANCENAME pool, StorageElementType type)
        {
            // Size is sent in bytes: a size of 100 becomes 100 * 1024 * 1024 = 104857600.
            var param = new List<PARAMVALUE>
            {
                new PARAMVALUE("ElementType", PARAMVALUEPARAMTYPE.uint16, ((int)type).ToString()),
                new PARAMVALUE("InPool", PARAMVALUEPARAMTYPE.reference, new VALUEREFERENCE(pool)),
                new PARAMVALUE("Size", PARAMVALUEPARAMTYPE.uint64, ((ulong)size * 1024 * 1024).ToString())
            };
            // With a null or empty name, no ElementName parameter is sent at all.
            if (!string.IsNullOrEmpty(name))
            {
                param.Add(new PARAMVALUE("ElementName", PARAMVALUEPARAMTYPE.@string, name));
            }
            return Invoke("CreateOrModifyElementFromStoragePool", param);
        }

        public CIM ReturnToStoragePool(INSTANCENAME volume)
        {
            // The volume is passed as the TheElement reference, and the response is returned as
            // is.
            return Invoke("ReturnToStoragePool", new List<PARAMVALUE> { new PARAMVALUE("TheElement", PARAMVALUEPARAMTYPE.reference, new VALUEREFERENCE(volume)) });
        }

        /// <summary>Renames or resizes (MB, 0 for unchanged) a volume.</summary>
        public virtual CIM ModifyDiskVolume(StorageVolumeObj volume, string newName, int newSize)
        {
            // Uses the same CIM method as creation, but identifies an existing volume through
            // TheElement and sends no InPool or ElementType. With newSize 0 and no name, only
            // TheElement is sent.
            var param = new List<PARAMVALUE> { new PARAMVALUE("TheElement", PARAMVALUEPARAMTYPE.reference, new VALUEREFERENCE(volume.InstanceName)) };
            // For example, a newSize of 2048 becomes 2147483648 bytes.
            if (newSize != 0)
                param.Add(new PARAMVALUE("Size", PARAMVALUEPARAMTYPE.uint64, ((ulong)newSize * 1024 * 1024).ToString()));
            if (!string.IsNullOrEmpty(newName))
                param.Add(new PARAMVALUE("ElementName", PARAMVALUEPARAMTYPE.@string, newName));
            return Invoke("CreateOrModifyElementFromStoragePool", param);
        }
    }

    /// <summary>CIM_ProtocolControllerMaskingCapabilities</summary>
    public class ProtocolControllerMaskingCapabilitiesObj : SMISObjectBase
    {
        public bool ExposePathsWithNameAndHostTypeSupported;
    }

    /// <summary>CIM_ControllerConfigurationService: exposes volumes to initiators.</summary>
    public class ControllerConfigurationServiceObj : SMISObjectBase
    {
        public string Name;

        public ProtocolControllerMaskingCapabilitiesObj MaskingCapabilities
        {
            // Read from the array on every access; null when no capabilities are associated.
            get { return Associators<ProtocolControllerMaskingCapabilitiesObj>("CIM_ElementCapabilities", "CIM_ProtocolControllerMaskingCapabilities").FirstOrDefault(); }
        }

        /// <summary>The array that hosts this service.</summary>
        public ComputerSystemObj Array
        {
            // Read on every access; returns the first hosting system, or null.
            get { return Associators<ComputerSystemObj>("CIM_HostedService", "CIM_ComputerSystem").FirstOrDefault(); }
        }

        public IEnumerable<ProtocolControllerObj> EnumerateProtocolController() { return Associators<ProtocolControllerObj>("CIM_ConcreteDependency", "CIM_ProtocolController"); }

        /// <summary>Exposes LUs to initiators (port ID by host ID), through a controller when one is given.</summary>
        public virtual CIM ExposePaths(List<string> LUNames, Dictionary<string, string> InitiatorPortIDs, object controller)
        {
            // Only the dictionary's keys are sent as initiator port IDs; its values are not sent
            // here. DeviceAccesses gets one "2" per LU name, so three LUs give {"2", "2", "2"}.
            var param = new List<PARAMVALUE>
            {
                new PARAMVALUE("LUNames", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY(LUNames.ToArray())),
                new PARAMVALUE("InitiatorPortIDs", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY(InitiatorPortIDs.Keys.ToArray())),
                new PARAMVALUE("DeviceAccesses", PARAMVALUEPARAMTYPE.uint16, new VALUEARRAY(LUNames.Select(l => "2").ToArray()))
            };
            // The controller may be any object that ToInstanceName accepts; with null, no
            // ProtocolControllers parameter is sent.
            if (controller != null)
                param.Add(new PARAMVALUE("ProtocolControllers", PARAMVALUEPARAMTYPE.reference, new VALUEREFARRAY(new[] { new VALUEREFERENCE(ToInstanceName(controller)) })));
            return Invoke("ExposePaths", param);
        }

        public virtual CIM ExposePathsWithNameAndHostType(string name, List<string> LUNames, Dictionary<string, string> InitiatorPortIDs, object controller, StorageClientSettingDataObj clientSetting)
        {
            // In this class, name and clientSetting are not used, and the call is a plain
            // ExposePaths.
            return ExposePaths(LUNames, InitiatorPortIDs, controller);
        }

        /// <summary>Exposes and, when the array started a job, waits for it through the callback.</summary>
        public virtual CIM ExposePathsEx(string name, List<string> LUNames, Dictionary<string, string> InitiatorPortIDs, ProtocolControllerObj controller, StorageClientSettingDataObj clientSetting, WatcherCallback callback)
        {
            CIM result = ExposePaths(LUNames, InitiatorPortIDs, controller == null ? null : controller.InstanceName);
            // The method's return value is compared as a string with CIM_RETURN_JOBSTART. The
            // callback runs only for a started job and receives the client and the response; the
            // response is returned either way.
            if (result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == CIM_RETURN_JOBSTART)
            {
                callback(Client, result);
            }
            return result;
        }

        /// <summary>Hides LUs from initiators of a controller.</summary>
        public virtual CIM HidePaths(List<string> LUNames, List<string> InitiatorPortIDs, ProtocolControllerObj controller)
        {
            // controller is dereferenced here, so a null controller throws. Unlike ExposePaths,
            // the initiator IDs are a plain list and no DeviceAccesses are sent.
            var param = new List<PARAMVALUE>
            {
                new PARAMVALUE("LUNames", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY(LUNames.ToArray())),
                new PARAMVALUE("InitiatorPortIDs", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY(InitiatorPortIDs.ToArray())),
                new PARAMVALUE("ProtocolControllers", PARAMVALUEPARAMTYPE.reference, new VALUEREFARRAY(new[] { new VALUEREFERENCE(controller.InstanceName) }))
            };
            return Invoke("HidePaths", param);
        }
    }

    /// <summary>CIM_StorageHardwareIDManagementService</summary>
    public class StorageHardwareIDManagementServiceObj : SMISObjectBase
    {
        public virtual CIM CreateStorageHardwareID(KeyValuePair<string, string> storageID, IDType type, StorageClientSettingDataObj clientSetting)
        {
            // Only the key of storageID is sent and its value plays no part here. Setting is added
            // only when clientSetting is given.
            var param = new List<PARAMVALUE>
            {
                new PARAMVALUE("StorageID", PARAMVALUEPARAMTYPE.@string, storageID.Key),
                new PARAMVALUE("IDType", PARAMVALUEPARAMTYPE.uint16, ((int)type).ToString())
            };
            if (clientSetting != null)
                param.Add(new PARAMVALUE("Setting", PARAMVALUEPARAMTYPE.reference, new VALUEREFERENCE(clientSetting.InstanceName)));
            return Invoke("CreateStorageHardwareID", param);
        }
    }

    /// <summary>CIM_ProtocolController (SCSIProtocolController): a masking view.</summary>
    public class ProtocolControllerObj : SMISObjectBase
    {
        public string ElementName;
        public string DeviceID;

        public static ProtocolControllerObj GetInstance(WbemStorageClient client, object instanceName) { return GetInstance<ProtocolControllerObj>(client, instanceName); }

        public IEnumerable<StorageVolumeObj> EnumerateStorageVolume() { return Associators<StorageVolumeObj>("CIM_ProtocolControllerForUnit", "CIM_StorageVolume"); }
        /// <summary>
        /// The initiators allowed on this controller and their privileges both come through
        /// CIM_AuthorizedTarget, told apart by result class.
        /// </summary>
        public IEnumerable<StorageHardwareIDObj> EnumerateStorageHardwareID() { return Associators<StorageHardwareIDObj>("CIM_AuthorizedTarget", "CIM_StorageHardwareID"); }
        public IEnumerable<AuthorizedPrivilegeObj> EnumerateAuthorizedPrivilege() { return Associators<AuthorizedPrivilegeObj>("CIM_AuthorizedTarget", "CIM_AuthorizedPrivilege"); }
    }

    /// <summary>CIM_AuthorizedPrivilege</summary>
    public class AuthorizedPrivilegeObj : SMISObjectBase
    {
        public string InstanceID;
    }

    /// <summary>CIM_StorageHardwareID: an initiator's port.</summary>
    public class StorageHardwareIDObj : SMISObjectBase
    {
        public string StorageID;
        public ushort IDType;

        public IEnumerable<StorageClientSettingDataObj> EnumerateStorageClientSettingData(ComputerSystemObj array)
        {
            return Associators<StorageClientSettingDataObj>("CIM_ElementSettingData", "CIM_StorageClientSettingData");
        }
    }

    /// <summary>CIM_NetworkPort</summary>
    public class NetworkPortObj : SMISObjectBase
    {
        public string DeviceID;
        public string PermanentAddress;

        public IEnumerable<SCSIProtocolEndpointObj> EnumerateSCSIProtocolEndpoint() { return Associators<SCSIProtocolEndpointObj>("CIM_DeviceSAPImplementation", "CIM_SCSIProtocolEndpoint"); }
    }

    /// <summary>CIM_SCSIProtocolEndpoint</summary>
    public class SCSIProtocolEndpointObj : SMISObjectBase
    {
        public string Name;
        public ushort ConnectionType;
    }

    /// <summary>CIM_ConcreteJob: an array's asynchronous method call.</summary>
    public class JobObj : SMISObjectBase
    {
        public const ushort JOB_STATE_COMPLETED = 7;
        public ushort JobState;
        public ushort PercentComplete;
        public string ErrorDescription;

        public static JobObj GetInstance(WbemStorageClient client, object instanceName) { return GetInstance<JobObj>(client, instanceName); }

        /// <summary>
        /// Static so that a caller holding only the job reference returned by a method call can
        /// find what it touched. ToInstanceName converts that reference before the
        /// CIM_AffectedJobElement lookup.
        /// </summary>
        public static IEnumerable<StorageVolumeObj> EnumerateStorageVolume(WbemStorageClient client, object job)
        {
            return Associators<StorageVolumeObj>(client, ToInstanceName(job), "CIM_AffectedJobElement", "CIM_StorageVolume");
        }

        public static IEnumerable<ProtocolControllerObj> EnumerateProtocolController(WbemStorageClient client, object job)
        {
            // The same lookup, for the protocol controllers touched by the job.
            return Associators<ProtocolControllerObj>(client, ToInstanceName(job), "CIM_AffectedJobElement", "CIM_ProtocolController");
        }
    }
}
