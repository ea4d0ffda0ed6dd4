/*
 * Serves the virtual machine edit dialog as a JSON endpoint: each request names one action, the
 * matching handler fills the page's serializerData table, and Page_Load writes that table out as
 * JSON. The "show" action reads the machine's current profile, host, disks, optical drives,
 * network adapters and custom properties, and turns them into values and menu models for the form.
 * The "getaddingdiskinfo", "getallluninfo" and "getpositionInfo" actions supply pieces that the
 * form loads on demand. The "submit" action reads the posted fields, builds a MachineProfile whose
 * sections are marked with ProfileRequest values against the current profile, and passes it to the
 * VM manager. Several field formats written while showing, such as optical drive keys, datastore
 * actions and LUN actions, are parsed back on submit, so both sides must change together.
 */
using ZenvoNor;
using ZenvoNor.Model;
using Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

/// <summary>
/// This class is editaction  with asp.net aspx.cs page For VM's Edit event.
/// </summary>
public partial class Virtual_Action_VMEditAction : SSCPage, IRequiresSessionState
{
    #region constructor
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Virtual_Action_VMEditAction).Name);

    #endregion

    #region Field
    /// <summary>
    /// Identifier of the virtual machine being edited. Page_Load parses it from the "id" field
    /// before dispatching, and it stays Guid.Empty until then. Most handlers read this field
    /// instead of taking the id as a parameter.
    /// </summary>
    private Guid vmId = Guid.Empty;

    /// <summary>
    /// Serializer data storage class.
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    #endregion

    #region Methods

    #region Method-Private
    /// <summary>
    /// Page_Load.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The id is parsed before any handler runs, because every action except getallluninfo
        // reads vmId.
        vmId = SSCUtility.StringToGuid(Request["id"]);
        string action = Request["action"];

        // A missing action skips the switch, and an unknown one falls through the default branch.
        // In both cases the response is the still-empty table.
        if (action != null)
        {
            switch (action)
            {
                case "show":    //Initialize start
                    InitializePageInfo();
                    break;
                case "getaddingdiskinfo":    // Add disk
                    ShowNewExtDisk();
                    break;

                case "getpositionInfo":    //Change Disk
                    GetPositionInfo(vmId);
                    break;
                case "getallluninfo": 
                    GetAllLunInfo();
                    break;
                // Submit adds nothing to serializerData, so a successful submit answers with the
                // serialization of an empty table. There is no try/catch here, so an exception
                // inside EditVM propagates out of Page_Load.
                case "submit":
                    EditVM(vmId);
                    break;
                default:
                    break;
            }
        }

        // Runs for every request whatever the action, so the client always gets one JSON object
        // built from the keys the handlers added. serializerData belongs to the page instance, so
        // keys do not carry over between requests. Hashtable.Add throws on a duplicate key, so no
        // two steps in one request may add the same key.
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// InitializePageInfo.
    /// </summary>
    private void InitializePageInfo()
    {
        // The node path is built from the raw "id" field rather than from the parsed vmId.
        serializerData.Add("nodepath", InitNodepath());

        // The host server detail found for vmId supplies its name and capacity here. Below, it
        // supplies the host's machine type and identifier, which scope the disk, LUN and drive
        // menus.
        MachineDetail vms = GetVMSByVMId();
        InitVMSInfo(vms);

        MachineProfile machineProfile = GetMachineProfile();

        List<string> deviceNames = new List<string>();
        List<SSCMenu> dirverPathList = new List<SSCMenu>();
        int deviceNumber = 0;
        List<string> busNumberAndPositions = new List<string>();
        // Without a profile, the base, network and disk keys are not sent at all. The optical
        // drive keys below are still sent, as empty arrays.
        if (machineProfile != null)
        {
            InitVMBaseInfo(machineProfile,vms.Machine.Type);
            InitNetworkInfo(machineProfile.NetworkProfiles);
            InitVMDiskInfo(machineProfile.StorageProfiles,vms.Machine.Identifier);
            if (machineProfile.StorageProfiles!= null)
            {
                for (int index = 0; index < machineProfile.StorageProfiles.Length; index++)
                {
                    // Optical drives are gathered into three parallel arrays in profile order: a
                    // device path menu, the device name and a drive key.
                    if (machineProfile.StorageProfiles[index].Type.Equals(StorageType.OpticalDrive))
                    {
                        // deviceNumber counts only optical drives and starts at 1. The second
                        // drive gets number 2 even if disks sit between the two drives in the
                        // profile.
                        deviceNumber += 1;
                        dirverPathList.Add(MachineProfileUtility.CreateDevicePath(deviceNumber, machineProfile.StorageProfiles[index].DevicePath, Guid.Empty, Guid.Empty, Guid.Empty,vms.Machine.Identifier));
                        deviceNames.Add(machineProfile.StorageProfiles[index].DeviceName);
                        // The key joins bus number, position and controller type name with no
                        // separator; bus 1 and position 0 give "10" followed by the controller
                        // type name. EditVM builds the same string from the current drives to
                        // match posted driverIds entries, so both constructions must stay
                        // identical.
                        busNumberAndPositions.Add(machineProfile.StorageProfiles[index].BusNumber.ToString() + machineProfile.StorageProfiles[index].Position.ToString()+machineProfile.StorageProfiles[index].ControllerType.ToString());
                    }
                }
            }
        }
        serializerData.Add("drivercombobox", dirverPathList.ToArray());
        // One list of selectable device paths is built for the whole host. The per-drive menus
        // above carry each drive's current path.
        serializerData.Add("drivercomboboxmenuitemlist", MachineProfileUtility.GetDevicePathListItem(Guid.Empty, Guid.Empty, Guid.Empty, vms.Machine.Identifier, null, true));
        serializerData.Add("devicenames",deviceNames.ToArray());
        serializerData.Add("driverids",busNumberAndPositions.ToArray());
        // Custom properties are fetched separately from the profile and turned into the parameter
        // table the form edits. On submit, a posted parameterArray makes
        // MachineProfileUtility.SetParameterSetting rebuild them.
        IVMManager vmManger = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        CustomProperty[] customProperty = null;
        customProperty = vmManger.EnumerateCustomPropertyOfVirtualMachine(vmId);
        serializerData.Add("paratertablelist", MachineProfileUtility.InitParameterListTable(customProperty));
    }
    #region InitMethod

    /// <summary>
    /// InitVMSInfo.
    /// </summary>
    /// <param name="vms">VMS</param>
    private void InitVMSInfo(MachineDetail vms)
    {
        // When the host detail is null, neither key is added, so vmservername and VmsCapacity are
        // then absent from the response.
        if (vms != null)
        {
            serializerData.Add("vmservername", vms.Machine.Name);
            serializerData.Add("VmsCapacity", vms.Machine.Capacity);
        }
    }

    /// <summary>
    /// InitVMBaseInfo.
    /// </summary>
    /// <param name="vmProfile">VM</param>
    private void InitVMBaseInfo(MachineProfile vmProfile,MachineType vmsType)
    {
        // Each sub-profile is optional. When one is null, its keys are left out of the response
        // rather than sent empty.
        if (vmProfile.ComputerSystemProfile != null)
        {
            serializerData.Add("vmname", vmProfile.ComputerSystemProfile.Name);
            serializerData.Add("costvalue", vmProfile.ComputerSystemProfile.Cost);
        }

        if (vmProfile.CpuProfile != null)
        {
            serializerData.Add("cpunumber", vmProfile.CpuProfile.VirtualQuantity);
            serializerData.Add("cpusharevalue", vmProfile.CpuProfile.Weight);
            serializerData.Add("cpulimit", vmProfile.CpuProfile.Limit);
            serializerData.Add("cpureservation", vmProfile.CpuProfile.Reservation);
        }

        if (vmProfile.MemoryProfile != null)
        {
            serializerData.Add("memorysize", vmProfile.MemoryProfile.VirtualQuantity);

            // MachineType is tested as a bit flag, so any type value carrying the VMware or HyperV
            // bit qualifies. Only for those types is the memory share weight sent. This matches
            // SetMemoryProfile, which reads the share fields back only for those two types.
            if ((vmsType & MachineType.VMware) == MachineType.VMware || (vmsType & MachineType.HyperV) == MachineType.HyperV)
            {
                serializerData.Add("memorysharevalue", vmProfile.MemoryProfile.Weight);
            }

            serializerData.Add("memoryreservation", vmProfile.MemoryProfile.Reservation);
            serializerData.Add("memorylimit", vmProfile.MemoryProfile.Limit);
        }
    }

    /// <summary>
    /// InitNetworkInfo.
    /// </summary>
    /// <param name="networkProfiles">Network infors array</param>
    private void InitNetworkInfo(NetworkProfile[] networkProfiles)
    {
        // Builds the overall result table plus three tables keyed by zero-based adapter slot
        // (IndexId minus 1). The three hold the display name, the active state and the connected
        // device.
        Hashtable networkDetails = new Hashtable();
        Hashtable nicIndex_name = new Hashtable();
        Hashtable nicIndex_active = new Hashtable();
        Hashtable nicIndex_deviceVlan = new Hashtable();
        IVMManager vmManger = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Device VLANs are listed for the host of this VM, not for the VM itself, so each adapter
        // menu offers what the host provides.
        MachineDetail vmsMachine = vmManger.GetVMServerMachineByVMMachineId(vmId);
        DeviceVlanCollection deviceVlans = vmManger.EnumerateDeviceVlanByVMServerId(vmsMachine.Machine.Identifier);
        foreach (NetworkProfile networkProfile in networkProfiles)
        {
            // Only profiles with the NetworkAdapter bit are shown. Other network profile types are
            // skipped here, and SetNetworkProfile passes them through unchanged.
            if ((networkProfile.Type & NetworkType.NetworkAdapter) == NetworkType.NetworkAdapter)
            {
                // Hashtable.Add throws if two adapters share an IndexId. The display text is the
                // adapter name followed by its address in parentheses.
                nicIndex_name.Add((networkProfile.IndexId - 1), networkProfile.Name + "(" + networkProfile.Address + ")");
                nicIndex_active.Add(networkProfile.IndexId - 1, networkProfile.ActiveState);
                nicIndex_deviceVlan.Add(networkProfile.IndexId - 1, networkProfile.ConnectedDevice);
            }
        }

        string[] nicnames = new string[nicIndex_name.Count];
        bool[] nicstatus = new bool[nicIndex_active.Count];
        // The arrays are filled by looking up keys 0 to Count-1, so adapters are expected to be
        // numbered 1..n without gaps. IndexIds 1, 2 and 3 become keys 0, 1 and 2 and land at those
        // positions, whatever order the profiles arrived in.
        for (int i = 0; i < nicIndex_name.Count; i++)
        {
            nicnames[i] = (string)(nicIndex_name[i]);
            nicstatus[i] = (bool)(nicIndex_active[i]);
        }

        networkDetails.Add("nicnames", nicnames);
        networkDetails.Add("nicstatus", nicstatus);

        // One more menu than adapters is built. The last menu has no connected device and serves
        // an adapter the user may add. With two adapters, the menus are numbered 1, 2 and 3, and
        // menu 3 has no selected entry.
        SSCMenu[] nics = new SSCMenu[nicnames.Length + 1];
        for (int i = 0; i < nicIndex_name.Count; i++)
        {
            // Menu numbers are 1-based (i + 1), so they line up with the virtualnetworkliscombox
            // field names that GetVirtualNetworkName reads back.
            nics[i] = CreateNicCombox(deviceVlans, i + 1, (string)(nicIndex_deviceVlan[i]));
        }

        nics[nics.Length - 1] = CreateNicCombox(deviceVlans, nics.Length, null);
        networkDetails.Add("nics", nics);

        serializerData.Add("network", networkDetails);
    }

    /// <summary>
    /// Builds one adapter's device menu: a not-set entry first, then one entry per host device
    /// VLAN. The entry whose name equals ConnectedDevice is marked selected.
    /// </summary>
    private SSCMenu CreateNicCombox(DeviceVlanCollection deviceVlans, int nicIndex, string ConnectedDevice)
    {
        SSCMenu nicCombox = new SSCMenu();
        nicCombox.id = "virtualnetworkliscombox" + nicIndex;
        nicCombox.name = "virtualnetworkliscombox" + nicIndex;

        SSCMenuItem notSetItem = new SSCMenuItem();
        // The not-set entry posts an empty value. GetVirtualNetworkName treats an empty value as
        // absent and falls back to the virtualnetworkname field.
        notSetItem.action = string.Empty;
        notSetItem.name = Messages.Text_Not_Setting;
        nicCombox.Add(notSetItem);

        bool findCurrentDevice = false;
        if (deviceVlans != null && deviceVlans.Count > 0)
        {
            foreach (DeviceVlan deviceVlan in deviceVlans)
            {
                SSCMenuItem nicItem = new SSCMenuItem();
                nicItem.action = deviceVlan.Name;
                nicItem.name = deviceVlan.Name;
                if (ConnectedDevice == deviceVlan.Name)
                {
                    nicItem.selected = true;
                    findCurrentDevice = true;
                }

                nicCombox.Add(nicItem);
            }
        }

        // If the adapter's current device is not among the host's VLANs, it is appended and
        // selected anyway, so the current setting is still shown and posted back. A null or empty
        // device adds nothing.
        if (!findCurrentDevice && !string.IsNullOrEmpty(ConnectedDevice))
        {
            SSCMenuItem nicItem = new SSCMenuItem();
            nicItem.action = ConnectedDevice;
            nicItem.selected = true;
            nicItem.name = ConnectedDevice;
            nicCombox.Add(nicItem);
        }
        
        return nicCombox;
    }

    /// <summary>
    /// InitVMDiskInfo.
    /// </summary>
    /// <param name="storageProfiles">storageProfiles array</param>
    private void InitVMDiskInfo(StorageProfile[] storageProfiles,Guid vmsid)
    {
        // Only the first system disk feeds the system disk fields. SetStorageProfiles likewise
        // modifies only the first one on submit.
        StorageProfile[] sysDiskArry = GetDiskInfoByType(storageProfiles, StorageType.SystemDisk);
        Machine vm = GetVirtualMachineById(vmId);
        // Clone status and type string come from the machine record queried by vmId, not from the
        // profile.
        bool isDiffcloneVM = MachineUtility.IsDiffCloneVM(vm.MachineSubType);
        // The machinetype string is the form that SetMemoryProfile compares with
        // GetVirtualMachineType and that ShowNewExtDisk converts back to a MachineType.
        serializerData.Add("machinetype", MachineUtility.GetVirtualMachineType(vm.Type));
        serializerData.Add("isdiffclonevm", isDiffcloneVM);
        if (sysDiskArry != null && sysDiskArry.Length>0)
        {
            serializerData.Add("hassysdisk", true);
            // The system disk type menu depends on the disk's current type, the VM type and
            // whether the VM is a differencing clone.
            serializerData.Add("sysdisktype", MachineUtility.InitSystemDiskTypeListComboBox("sysdisktypecombobox", sysDiskArry[0].DiskType, vm.Type, isDiffcloneVM));
            serializerData.Add("issysdiskindependent", StorageUtility.IsIndependentDisk(sysDiskArry[0].DiskType));
            serializerData.Add("sysdiskindependenttype", StorageUtility.InitDiskIndependentTypeListComboBox("sysdiskindependenttypecombobox", sysDiskArry[0].DiskType));
            serializerData.Add("sysdisksize", sysDiskArry[0].Size);
            // An empty location or file name is replaced by the None symbol for display.
            serializerData.Add("sysdiskdatastore", (string.IsNullOrEmpty(sysDiskArry[0].Location) ? Messages.Symbol_None : sysDiskArry[0].Location));
            serializerData.Add("sysdiskfile", (string.IsNullOrEmpty(sysDiskArry[0].Name) ? Messages.Symbol_None : sysDiskArry[0].Name));
        }
        else
        {
            // Without a system disk, the keys carry the None symbol instead.
            // sysdiskindependenttype is the exception: it is only sent when a system disk exists.
            serializerData.Add("hassysdisk", false);
            serializerData.Add("sysdisktype", Messages.Symbol_None);
            serializerData.Add("issysdiskindependent", Messages.Symbol_None);
            serializerData.Add("sysdisksize", Messages.Symbol_None);
            serializerData.Add("sysdiskdatastore", Messages.Symbol_None);
            serializerData.Add("sysdiskfile", Messages.Symbol_None);
        }
        StorageProfile[] extDiskArry = GetDiskInfoByType(storageProfiles, StorageType.ExtendedDisk);
        // Extended disks are passed on in profile order. SetExtendDisk relies on that same order
        // when it indexes existing disks by position.
        InitExtDiskInfo(extDiskArry,vmsid,vm.Type);
    }

    
    /// <summary>
    /// GetDiskInfoByType.
    /// </summary>
    /// <param name="disks">The disk information.</param>
    /// <param name="type">The Storage type.</param>
    /// returns disk information
    private StorageProfile[] GetDiskInfoByType(StorageProfile[] disks, StorageType type)
    {
        // Returns a new array that is empty, not null, when disks is null, empty or has no match,
        // so a length check is enough for callers. Matches keep the input order.
        List<StorageProfile> diskArray = new List<StorageProfile>();
        if (disks != null && disks.Length > 0)
        {
            foreach (StorageProfile disk in disks)
            {
                // Equals compares the whole enum value, so a disk matches only when its Type is
                // exactly the requested one.
                if (disk.Type.Equals(type))
                {
                    diskArray.Add(disk);
                }
            }
        }
        return diskArray.ToArray();
    }
    
    /// <summary>
    /// Builds the datastore menu for one extended disk, listing only host partitions that carry the
    /// DataStore bit. The menu id ends with the disk number so SetExtendDisk can read
    /// extdatastore-select plus that tag.
    /// </summary>
    private SSCMenu GetDataStoreSelcet(Guid vmsId, string location,int diskNum)
    {
        DiskPartitionCollection vmsDataStores = GetVMSDataStore(vmsId);
        SSCMenu dataStoreMenu = new SSCMenu();
        dataStoreMenu.id = "extdatastore-select" + diskNum;
        dataStoreMenu.name = dataStoreMenu.id;
        if (vmsDataStores != null && vmsDataStores.Count > 0)
        {
            foreach (DiskPartition vmsDataStore in vmsDataStores)
            {
                if ((vmsDataStore.Type & DiskType.DataStore) == DiskType.DataStore)
                {
                    SSCMenuItem menuItem = new SSCMenuItem();
                    // The "N" format writes the Guid as exactly 32 hex digits with no hyphens.
                    menuItem.id = vmsDataStore.Identifier.ToString("N");
                    // The display name appends the default directory when one is set. Matching and
                    // the action use the bare name.
                    menuItem.name = vmsDataStore.Name + (string.IsNullOrEmpty(vmsDataStore.DefaultDirectory) ? "" : vmsDataStore.DefaultDirectory);
                    // The action is the 32-character Guid followed by the datastore name.
                    // SetExtendDisk drops the first 32 characters of the posted value to recover
                    // the name: for a datastore named DS1, the action is 32 digits then DS1, and
                    // the stored Location becomes DS1.
                    menuItem.action = vmsDataStore.Identifier.ToString("N") + vmsDataStore.Name;
                    // The entry whose name equals location is preselected. A null location matches
                    // no entry.
                    if (vmsDataStore.Name.Equals(location))
                    {
                        menuItem.selected = true;
                    }
                    dataStoreMenu.Add(menuItem);
                }
            }
        }
        return dataStoreMenu;
    }

    

    #endregion

    #region GetData
    /// <summary>
    /// GetNodepath
    /// </summary>
    /// <returns>group node path</returns>
    private SSCMenu InitNodepath()
    {
        // Uses the raw "id" field, not the parsed vmId.
        return SSCUtility.GetNodepath(Request["id"]);
    }

    /// <summary>
    /// GetVMSByVMId
    /// </summary>
    /// <returns>vmserer machine</returns>
    private MachineDetail GetVMSByVMId()
    {
        IVMManager vmManger = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Returns the detail of the host server that holds the VM identified by vmId.
        MachineDetail vms = vmManger.GetVMServerMachineByVMMachineId(vmId);
        return vms;
    }

    private Machine GetVirtualMachineById(Guid id)
    {
        IMachineManager iMachineManger = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        Machine machine = iMachineManger.QueryMachine(id);
        return machine;
    }

    /// <summary>
    /// GetMachineProfile
    /// </summary>
    /// <returns>vm provider profile</returns>
    private MachineProfile GetMachineProfile()
    {
        IVMManager vmManger = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Reads the current profile of the VM by vmId. During submit, EditVM, SetNetworkProfile
        // and SetStorageProfiles each call the manager separately and work from their own call's
        // result.
        return vmManger.GetMachineProfile(ElementType.Machine, vmId, Guid.Empty);
    }

    /// <summary>
    ///GetInformationOfVmServer
    /// </summary>
    /// <param name="id">wst id</param>
    /// <returns>wst information</returns>
    private DiskPartitionCollection GetVMSDataStore(Guid id)
    {
        IVMManager vmManger = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Lists the disk partitions of the given machine; GetDataStoreSelcet then filters them
        // down to datastores.
        return vmManger.EnumerateDataStoreByMachineId(id);
    }
    #endregion

    #region Submit

    /// <summary>
    /// Change VM.
    /// </summary>
    /// <param name="machineId">machine's identifier</param>
    private void EditVM(Guid machineId)
    {
        IVMManager vmManger = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        MachineProfile machineProfile = new MachineProfile();
        // The profile sent for the change is built fresh. The current profile read here is used
        // only for its optical drives.
        MachineProfile oldMachineProfile = vmManger.GetMachineProfile(ElementType.Machine, machineId, Guid.Empty);

        // The computer, CPU and memory sections are filled from the form with Modify requests. The
        // network and storage sections are merged against the current profile by their helpers.
        machineProfile.ComputerSystemProfile = new ComputerSystemProfile();
        SetVMProfile(machineProfile.ComputerSystemProfile);
        machineProfile.CpuProfile = new ResourceAllocationBase();
        SetCpuProfile(machineProfile.CpuProfile);
        machineProfile.MemoryProfile = new ResourceAllocationBase();
        SetMemoryProfile(machineProfile.MemoryProfile);
        SetNetworkProfile(machineProfile);
        SetStorageProfiles(machineProfile);

        // Disk entries are taken from the list SetStorageProfiles built, leaving out optical
        // drives. Drives are rebuilt below from the current profile, so SetStorageProfiles governs
        // disks and the posted driver fields govern drives.
        List<StorageProfile> machineDiskProfiles = new List<StorageProfile>();
        List<StorageProfile> machineDVDProfiles = new List<StorageProfile>();
        if (machineProfile.StorageProfiles!=null)
        {
            foreach (StorageProfile sp in machineProfile.StorageProfiles)
            {
                if (!sp.Type.Equals(StorageType.OpticalDrive))
                {
                    machineDiskProfiles.Add(sp);
                }
            }
        }
        if (oldMachineProfile.StorageProfiles != null)
        {
            foreach (StorageProfile sp in oldMachineProfile.StorageProfiles)
            {
                if (sp.Type.Equals(StorageType.OpticalDrive))
                {
                    machineDVDProfiles.Add(sp);
                }
            }
        }
        
        List<StorageProfile> newStorageProfiles = new List<StorageProfile>();

        Dictionary<string, string> dvdDrivers = new Dictionary<string, string>();
        
        string[] driverBusNumberAndPositions = null;
        if (!string.IsNullOrEmpty(Request["driverIds"]))
        {
            driverBusNumberAndPositions = SSCUtility.StringSplit(Request["driverIds"]);
        }
        if (driverBusNumberAndPositions != null)
        {
            for (int i = 0; i < driverBusNumberAndPositions.Length; i++)
            {
                // Each driverIds entry is key|path, with the key in the format InitializePageInfo
                // builds and the path URL-encoded. An entry without '|' makes Substring throw, and
                // a repeated key makes Dictionary.Add throw.
                int index = driverBusNumberAndPositions[i].IndexOf('|');
                dvdDrivers.Add(driverBusNumberAndPositions[i].Substring(0, index), HttpUtility.UrlDecode(driverBusNumberAndPositions[i].Substring(index + 1)));
            }
        }

        string[] devicePaths = null;
        if (!string.IsNullOrEmpty(Request["devicePath"]))
        {
            devicePaths = SSCUtility.StringSplit(Request["devicePath"]);
        }
        if (devicePaths != null)
        {
            for (int i = 0; i < devicePaths.Length; i++)
            {
                string[] devicePath = SSCUtility.StringSplit(devicePaths[i], '|');
                // devicePath entries are path|flag pairs; each needs at least two parts, or
                // indexing [1] throws. Only entries whose flag is "-" become new drives with an
                // Add request. The decoded path serves as both device path and name.
                if (devicePath[1] == "-")
                {
                    StorageProfile storageProfile = new StorageProfile();
                    storageProfile.Request = ProfileRequest.Add;
                    storageProfile.Type = StorageType.OpticalDrive; 
                    storageProfile.ResourceType = ResourceType.DvdDrive;
                    string device = HttpUtility.UrlDecode(devicePath[0]);
                    storageProfile.DevicePath = device;
                    storageProfile.Name = device;
                    newStorageProfiles.Add(storageProfile);
                }
            }
        }

        // Each current drive is matched on the same bus, position and controller key. A posted key
        // gives Modify, and an empty posted path sets the drive's device path and name to null. A
        // key that is not posted gives Remove. For example, a drive keyed "10" plus its controller
        // name, posted with an empty path, is sent as a Modify with no media.
        foreach (StorageProfile storageProfile in machineDVDProfiles)
        {
            int position = storageProfile.Position;
            string key = storageProfile.BusNumber + position.ToString()+ storageProfile.ControllerType;
            if (dvdDrivers.ContainsKey(key))
            {
                storageProfile.Request = ProfileRequest.Modify;
                storageProfile.Type = StorageType.OpticalDrive;
                storageProfile.ResourceType = ResourceType.DvdDrive;
                if (dvdDrivers[key] == "")
                {
                    storageProfile.DevicePath = null;
                    storageProfile.Name = null;
                }
                else
                {
                    storageProfile.DevicePath = dvdDrivers[key];
                    storageProfile.Name = dvdDrivers[key];
                }
            }
            else
            {
                storageProfile.Request = ProfileRequest.Remove;
                storageProfile.Type = StorageType.OpticalDrive;
                storageProfile.ResourceType = ResourceType.DvdDrive;
            }
            newStorageProfiles.Add(storageProfile);
        }

        // The final storage order is disks, then newly added drives, then the current drives with
        // their requests.
        machineDiskProfiles.AddRange(newStorageProfiles);
        machineProfile.StorageProfiles = machineDiskProfiles.ToArray();

        // Custom settings are sent only when parameterArray was posted. Otherwise
        // CustomSettingProfile is set to null, so the change carries no custom settings.
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["parameterArray"]))
        {
            if (machineProfile.CustomSettingProfile == null)
            {
                CustomSettingProfile customSettingProfile = new CustomSettingProfile();
                customSettingProfile.Properties = MachineProfileUtility.SetParameterSetting(vmId).ToArray();
                machineProfile.CustomSettingProfile = customSettingProfile;
            }
            else
            {
                machineProfile.CustomSettingProfile.Properties = MachineProfileUtility.SetParameterSetting(vmId).ToArray();
            }
        }
        else
        {
            machineProfile.CustomSettingProfile = null;
        }

        // Page_Load passes vmId as machineId, so reading and applying target the same machine,
        // sent here as a one-element array.
        Guid[] machines = { vmId };
        vmManger.ChangeMachineConfiguration(machines, machineProfile);
    }

    /// <summary>
    /// Set Network profile.
    /// </summary>
    /// <param name="machineProfile">MachineProfile</param>
    private void SetNetworkProfile(MachineProfile machineProfile)
    {
        MachineProfile oldMachineProfile = GetMachineProfile();

        string networkConnectStautsArray = Request["networkconnectstatus"];

        string networkDeletedInfoArray = Request["networkdeletedinfo"];
        string networkStatusChangedArray = Request["networkstatuschanged"];

        // The three posted lists are comma-separated and indexed by zero-based slot alongside the
        // names from GetVirtualNetworkName. Each needs at least as many entries as the host
        // maximum, or indexing throws. A missing field leaves a null string, and Split on it
        // throws.
        string[] connectedStatus = networkConnectStautsArray.Split(',');
        string[] networkDeleteds = networkDeletedInfoArray.Split(',');
        string[] networkStatusChangeds = networkStatusChangedArray.Split(',');

        List<NetworkProfile> networkList;
        if (oldMachineProfile.NetworkProfiles != null)
        {
            // The result starts from every current network profile, adapters and others alike, and
            // edits matching adapters in place.
            networkList = new List<NetworkProfile>(oldMachineProfile.NetworkProfiles);
        }
        else
        {
            networkList = new List<NetworkProfile>();
        }

        string[] networkVLANNames = GetVirtualNetworkName();

        List<NetworkProfile> addNetworkList = new List<NetworkProfile>();

        // Walks every possible slot from 0 up to the host maximum, so slot index + 1 is the
        // adapter IndexId.
        for (int index = 0; index < networkVLANNames.Length; index++)
        {
            bool isFind = false;
            // Existing adapters are searched only while the slot number is below the count of
            // current network profiles.
            if (networkList.Count > 0 && index < networkList.Count)
            {
                for (int j = 0; j < networkList.Count; j++)
                {
                    if ((networkList[j].Type & NetworkType.NetworkAdapter)
                        == NetworkType.NetworkAdapter &&
                        networkList[j].IndexId == index + 1)
                    {
                        // A deleted slot becomes a Remove, and the other posted values are ignored
                        // for it.
                        if (networkDeleteds[index] == "true")
                        {
                            networkList[j].Request = ProfileRequest.Remove;
                        }
                        else
                        {
                            // A changed connection status sets ActiveState and a Connect or
                            // Disconnect request. Any value other than "false" counts as
                            // connected.
                            if (networkStatusChangeds[index] == "true")
                            {
                                networkList[j].ActiveState = (connectedStatus[index] == "false" ? false : true);
                                networkList[j].Request = (connectedStatus[index] == "false" ? ProfileRequest.Disconnect : ProfileRequest.Connect);
                            }
                            // These VLAN checks run after the status step and set Modify, which
                            // replaces a Connect or Disconnect set just above. An empty name
                            // detaches the adapter and marks it inactive, and a different name
                            // moves it to that device. Status changed to false plus a new VLAN
                            // ends as Modify with ActiveState false.
                            if (string.IsNullOrEmpty(networkVLANNames[index]))
                            {
                                networkList[j].ConnectedDevice = string.Empty;
                                networkList[j].IndexId = index + 1;
                                networkList[j].ActiveState = false;
                                networkList[j].Request = ProfileRequest.Modify;
                            }
                            else if (networkVLANNames[index] != networkList[j].ConnectedDevice)
                            {
                                networkList[j].ConnectedDevice = networkVLANNames[index];
                                networkList[j].Request = ProfileRequest.Modify;
                            }
                        }
                        // Matching stops at the first adapter with this IndexId. An adapter that
                        // is not deleted, has no status change and has the same VLAN keeps the
                        // request it was read with.
                        isFind = true;
                        break;
                    }
                }
            }
            // A slot with no current adapter becomes a new adapter only if it has a posted status
            // and is not deleted; an empty status marks an unused slot. Without a VLAN name, the
            // new adapter is added detached and inactive.
            if (!isFind && !string.IsNullOrEmpty(connectedStatus[index]) && networkDeleteds[index] != "true")
            {
                NetworkProfile networkProfile = new NetworkProfile();
                if (!string.IsNullOrEmpty(networkVLANNames[index]))
                {
                    networkProfile.Type = NetworkType.NetworkAdapter;
                    networkProfile.ConnectedDevice = networkVLANNames[index];
                    networkProfile.IndexId = index + 1;
                    networkProfile.ActiveState = (connectedStatus[index] == "false" ? false : true);
                    networkProfile.Request = ProfileRequest.Add;
                }
                else
                {
                    networkProfile.Type = NetworkType.NetworkAdapter;
                    networkProfile.ConnectedDevice = string.Empty;
                    networkProfile.IndexId = index + 1;
                    networkProfile.ActiveState = false;
                    networkProfile.Request = ProfileRequest.Add;
                }
                addNetworkList.Add(networkProfile);
            }
        }

        if (addNetworkList != null && addNetworkList.Count > 0)
        {
            // New adapters go after all existing profiles.
            networkList.AddRange(addNetworkList);
        }
        
        machineProfile.NetworkProfiles = networkList.ToArray();
    }

    private string[] GetVirtualNetworkName()
    {
        // Returns one name per possible slot, sized by the host maximum from HostProfileUtility.
        // The menu field wins and the virtualnetworkname field is the fallback. A slot with
        // neither stays null, which SetNetworkProfile treats like an empty name.
        string[] networkNames = new string[HostProfileUtility.GetMaxNICNumber()];
        for (int index = 0; index < networkNames.Length; index++)
        {
            string networkName = Request["virtualnetworkliscombox" + (index + 1)];
            if (!string.IsNullOrEmpty(networkName))
            {
                networkNames[index] = networkName;
            }
            else
            {
                networkName = Request["virtualnetworkname" + (index + 1)];
                if (!string.IsNullOrEmpty(networkName))
                {
                    networkNames[index] = networkName;
                }
            }
        }

        return networkNames;
    }

    /// <summary>
    /// Set Storage profile.
    /// </summary>
    /// <param name="machineProfile">MachineProfile</param>
    private void SetStorageProfiles(MachineProfile machineProfile)
    {
        // The profile is fetched again here, and the disks modified below are the ones from this
        // fetch, in the order SetExtendDisk indexes them.
        MachineProfile oldMachineProfile = GetMachineProfile();
        StorageProfile[] sysDiskArry = GetDiskInfoByType(oldMachineProfile.StorageProfiles, StorageType.SystemDisk);
        StorageProfile[] extDiskArry = GetDiskInfoByType(oldMachineProfile.StorageProfiles, StorageType.ExtendedDisk);
        List<StorageProfile> storageProfileList = new List<StorageProfile>();
        // Only the first system disk is sent, always as Modify, ahead of whatever SetExtendDisk
        // builds. With no system disk, only the extended entries are sent.
        if (sysDiskArry != null && sysDiskArry.Length > 0)
        {
            storageProfileList.Add(SetSystemDisk(sysDiskArry[0]));
            storageProfileList.AddRange(SetExtendDisk(extDiskArry));
            machineProfile.StorageProfiles = storageProfileList.ToArray();
        }
        else
        {
            storageProfileList.AddRange(SetExtendDisk(extDiskArry));
            machineProfile.StorageProfiles = storageProfileList.ToArray();
        }
    }

    /// <summary>
    /// Set SystemDisk Type.
    /// </summary>
    /// <param name="systemDisk">The original SystemDisk</param>
    private StorageProfile SetSystemDisk(StorageProfile systemDisk)
    {
        if (!string.IsNullOrEmpty(Request["sysdisktypecombobox"]))
        {
            // The format bits are cleared before the posted type is OR-ed in, so the choice
            // replaces the previous format rather than combining with it. Without a posted type,
            // the current format bits stay.
            systemDisk.DiskType &= ~DiskType.EnableQuickFormat;
            systemDisk.DiskType &= ~DiskType.EnableFullFormat;
            systemDisk.DiskType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), Request["sysdisktypecombobox"]);
        }
        // The independent bits are always cleared and restored only when the checkbox was posted,
        // so an unposted checkbox leaves the system disk non-independent.
        systemDisk.DiskType &= ~DiskType.IndependentPersistent;
        systemDisk.DiskType &= ~DiskType.IndependentNonpersistent;
        if (!string.IsNullOrEmpty(Request["checkbox-issystemdiskindependent"]))
        {
            systemDisk.DiskType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), Request["sysdiskindependenttypecombobox"]);
        }
        if (!string.IsNullOrEmpty(Request["systemdisksize"]))
        {
            // int.Parse throws on a non-numeric size; an empty field keeps the current size.
            systemDisk.Size = int.Parse(Request["systemdisksize"]);
        }
        systemDisk.Request = ProfileRequest.Modify;
        return systemDisk;
    }

    /// <summary>
    /// Set Extend Disk Type.
    /// </summary>
    /// <param name="extendDisk">The original ExtendDisk hierarchy</param>
    private StorageProfile[] SetExtendDisk(StorageProfile[] extendDisk)
    {
        List<StorageProfile> extendDiskArray = new List<StorageProfile>();
        // Without tabIndexs, no extended disk entries are built, so no extended disks are part of
        // the storage list.
        if (!string.IsNullOrEmpty(Request["tabIndexs"]))
        {
            // tabIndexs and extdiskaction are parallel lists: position i gives the i-th disk tab
            // and its action.
            string[] extendDiskTagFlagArray = HttpContext.Current.Request["tabIndexs"].Split(',');
            string[] extendDiskActionTypeArray = SSCUtility.StringSplit(Request["extdiskaction"]);
            for (int i = 0; i < extendDiskTagFlagArray.Length; i++)
            {
                StorageProfile storageProfile = new StorageProfile();
                string[] extDiskTagFlag = extendDiskTagFlagArray[i].Split('_');
                // The first '_'-separated part must contain '-', and the text after the first '-'
                // is the spinner tag that suffixes this disk's form fields. A tab without '-'
                // still appends a fresh StorageProfile with no request set.
                if (extDiskTagFlag.Length > 0 && extDiskTagFlag[0].Contains("-"))
                {
                    string[] preSpinnerTag = extDiskTagFlag[0].Split('-');
                    int spinnerTag = SSCUtility.ParseStringToInt(preSpinnerTag[1]);
                    storageProfile.Type = StorageType.ExtendedDisk;

                    // disconnect, delete and modify take extendDisk[i], the i-th current extended
                    // disk in profile order, so those tabs must keep the order InitExtDiskInfo
                    // sent. Any other action value leaves only the ExtendedDisk type set.
                    switch (extendDiskActionTypeArray[i])
                    {
                        case "disconnect":
                            storageProfile = extendDisk[i];
                            storageProfile.Request = ProfileRequest.Disconnect;
                            break;
                        case "delete":
                            storageProfile = extendDisk[i];
                            storageProfile.Request = ProfileRequest.Remove;
                            break;
                        case "add":
                            // An added disk either references an existing file, when
                            // extend_diskselete equals extendreferenced plus the tag, and is sent
                            // as Connect, or is created new and sent as Add.
                            if (("extendreferenced" + spinnerTag).Equals(HttpContext.Current.Request["extend_diskselete" + spinnerTag]))
                            {
                                string diskNameSelectors = HttpContext.Current.Request["diskpath" + spinnerTag];
                                string[] diskNameLevels = null;
                                string extDiskName = string.Empty;
                                bool isRoolDisk = false;
                                // diskpath lists '|'-separated level keys. Each non-empty key is
                                // looked up in the filepathlevels table kept in session, and the
                                // values are joined into a folder prefix. With no diskpath, the
                                // selected file value is used alone.
                                if (!string.IsNullOrEmpty(diskNameSelectors))
                                {
                                    diskNameLevels = diskNameSelectors.Split('|');
                                }
                                else
                                {
                                    isRoolDisk = true;
                                }
                                if (diskNameLevels != null)
                                {
                                    for (int j = 0; j < diskNameLevels.Length; j++)
                                    {
                                        if (!string.IsNullOrEmpty(diskNameLevels[j]))
                                        {
                                            extDiskName += ((Hashtable)HttpContext.Current.Session["filepathlevels"])[diskNameLevels[j]];
                                        }
                                    }
                                }

                                string selectedDiskValue = Request["selecteddiskvalue" + spinnerTag];
                                if (isRoolDisk)
                                {
                                    storageProfile.Name = selectedDiskValue;
                                }
                                else
                                {
                                    storageProfile.Name = extDiskName + selectedDiskValue;
                                }
                                string dataStroeSelected = Request["extdatastore-select" + spinnerTag];
                                // Drops the 32-character Guid prefix written by
                                // GetDataStoreSelcet, leaving the datastore name as Location.
                                string dataStroeId = dataStroeSelected.Substring(32);
                                storageProfile.Location = dataStroeId;
                                if (!string.IsNullOrEmpty(Request["extenddiskbusnumbercombobox" + spinnerTag]))
                                {
                                    string busNumberAndType = Request["extenddiskbusnumbercombobox" + spinnerTag];
                                    // The bus field is read as a controller type name followed by
                                    // one bus digit. A value ending in 2 gives BusNumber 2, and
                                    // the text before it is parsed as a ControllerType name
                                    // ignoring case. Position is read only when a bus was chosen.
                                    storageProfile.BusNumber = int.Parse(busNumberAndType.Substring(busNumberAndType.Length - 1));
                                    storageProfile.ControllerType = (ControllerType)System.Enum.Parse(typeof(ControllerType), busNumberAndType.Substring(0, busNumberAndType.Length - 1), true);
                                    if (!string.IsNullOrEmpty(Request["extenddiskpositioncombobox" + spinnerTag]))
                                    {
                                        storageProfile.Position = int.Parse(Request["extenddiskpositioncombobox" + spinnerTag]);
                                    }
                                }
                                storageProfile.Request = ProfileRequest.Connect;
                            }
                            else
                            {
                                // Type bits start from None and take the posted type and, when its
                                // checkbox was posted, the independent type.
                                DiskType storageType = DiskType.None;
                                if (!string.IsNullOrEmpty(Request["extdisktypecombobox" + spinnerTag]))
                                {
                                    storageType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), Request["extdisktypecombobox" + spinnerTag]);
                                }

                                if (!string.IsNullOrEmpty(Request["checkbox-isextenddiskindependent" + spinnerTag]))
                                {
                                    storageType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), Request["extdiskindependenttypecombobox" + spinnerTag]);
                                }
                                storageProfile.DiskType = storageType;
                                // Each test needs every bit of Raw_Physical or of Raw_Virtual to
                                // be set. A raw mapping also gets the Raw bit and takes its
                                // identity from the LUN field instead of a size and datastore.
                                if (DiskType.Raw_Physical.Equals(storageProfile.DiskType & DiskType.Raw_Physical) || DiskType.Raw_Virtual.Equals(storageProfile.DiskType & DiskType.Raw_Virtual))
                                {
                                    storageProfile.DiskType |= DiskType.Raw;
                                    if (!string.IsNullOrEmpty(Request["extdisktargetluncombobox" + spinnerTag]))
                                    {
                                        // The LUN value has four '|'-separated parts in the order
                                        // GetAllLunInfo writes them: unique id, URL-encoded device
                                        // name, partition Guid and URL-encoded name. new Guid
                                        // throws on a malformed third part.
                                        string[] lunArray = Request["extdisktargetluncombobox" + spinnerTag].Split('|');
                                        storageProfile.UniqueId = lunArray[0];
                                        storageProfile.DeviceName = HttpUtility.UrlDecode(lunArray[1]);
                                        storageProfile.DiskPartitionId = new Guid(lunArray[2]);
                                        storageProfile.Name = HttpUtility.UrlDecode(lunArray[3]);
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(Request["extenddisksize" + spinnerTag]))
                                    {
                                        storageProfile.Size = int.Parse(Request["extenddisksize" + spinnerTag]);
                                    }
                                    string dataStroeSelected = Request["extdatastore-select" + spinnerTag];
                                    string dataStroeId = dataStroeSelected.Substring(32);
                                    storageProfile.Location = dataStroeId;
                                }
                                if (!string.IsNullOrEmpty(Request["extenddiskbusnumbercombobox" + spinnerTag]))
                                {
                                    string busNumberAndType = Request["extenddiskbusnumbercombobox" + spinnerTag];
                                    storageProfile.BusNumber = int.Parse(busNumberAndType.Substring(busNumberAndType.Length - 1));
                                    storageProfile.ControllerType = (ControllerType)System.Enum.Parse(typeof(ControllerType), busNumberAndType.Substring(0, busNumberAndType.Length - 1), true);
                                    if (!string.IsNullOrEmpty(Request["extenddiskpositioncombobox" + spinnerTag]))
                                    {
                                        storageProfile.Position = int.Parse(Request["extenddiskpositioncombobox" + spinnerTag]);
                                    }
                                }
                                storageProfile.Request = ProfileRequest.Add;
                            }
                            break;
                        case "modify":
                            // Modify edits the current disk. Format bits are replaced as in
                            // SetSystemDisk, but the type string goes through
                            // StringToExtendDiskType. Independent bits are cleared and restored
                            // only with the checkbox, and the size is replaced when posted.
                            storageProfile = extendDisk[i];
                            if (!string.IsNullOrEmpty(Request["extdisktypecombobox" + spinnerTag]))
                            {
                                storageProfile.DiskType &= ~DiskType.EnableQuickFormat;
                                storageProfile.DiskType &= ~DiskType.EnableFullFormat;
                                storageProfile.DiskType |= MachineProfileUtility.StringToExtendDiskType(Request["extdisktypecombobox" + spinnerTag]);
                            }
                            
                            storageProfile.DiskType &= ~DiskType.IndependentPersistent;
                            storageProfile.DiskType &= ~DiskType.IndependentNonpersistent;
                            if (!string.IsNullOrEmpty(Request["checkbox-isextenddiskindependent" + spinnerTag]))
                            {
                                storageProfile.DiskType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), Request["extdiskindependenttypecombobox" + spinnerTag]);
                            }
                            if (!string.IsNullOrEmpty(Request["extenddisksize" + spinnerTag]))
                            {
                                storageProfile.Size = int.Parse(Request["extenddisksize" + spinnerTag]);
                            }
                            storageProfile.Request = ProfileRequest.Modify;
                            break;
                        default:
                            break;
                    }
                }
                // Every tab adds exactly one entry, so the result has as many entries as
                // tabIndexs.
                extendDiskArray.Add(storageProfile);
            }
        }
        return extendDiskArray.ToArray();
    }

    /// <summary>
    /// Set VM profile.
    /// </summary>
    /// <param name="vmProfile">ConputeSystemProfile</param>
    private void SetVMProfile(ComputerSystemProfile vmProfile)
    {
        vmProfile.Name = Request["vmname"];
        // Both fields are required: int.Parse throws when costvalue is missing or not numeric.
        vmProfile.Cost = int.Parse(Request["costvalue"]);
        vmProfile.Request = ProfileRequest.Modify;
    }

    /// <summary>
    /// Set CPU profile.
    /// </summary>
    /// <param name="cpuProfile">ResourceAllocatioSetting</param>
    private void SetCpuProfile(ResourceAllocationBase cpuProfile)
    {
        // Count, limit and reservation must all be posted as integers, or int.Parse throws.
        cpuProfile.VirtualQuantity = int.Parse(Request["cpunumber"]);
        cpuProfile.Limit = int.Parse(Request["cpulimit"]);
        cpuProfile.Reservation = int.Parse(Request["cpureservation"]);

        // The manually entered share wins over the preset value. With neither posted, Weight keeps
        // whatever the new ResourceAllocationBase holds.
        if (!string.IsNullOrEmpty(Request["cpusharevaluemanually"]))
        {
            cpuProfile.Weight = int.Parse(Request["cpusharevaluemanually"]);
        }
        else if (!string.IsNullOrEmpty(Request["cpusharevaluecheck"]))
        {
            cpuProfile.Weight = int.Parse(Request["cpusharevaluecheck"]);
        }
        cpuProfile.Request = ProfileRequest.Modify;
    }

    /// <summary>
    /// Set Memory profile.
    /// </summary>
    /// <param name="memoryProfile">ResourceAllocationSetting</param>
    private void SetMemoryProfile(ResourceAllocationBase memoryProfile)
    {
        memoryProfile.VirtualQuantity = int.Parse(Request["memorysize"]);
        string machineType = Request["machinetype"];
        if (!string.IsNullOrEmpty(machineType))
        {
            // Share, reservation and limit are read only when machinetype matches the VMware or
            // HyperV string, the same types for which InitVMBaseInfo sent the memory share. For
            // other types, only the size is set.
            if (machineType.Equals(MachineUtility.GetVirtualMachineType(MachineType.VMware)) || machineType.Equals(MachineUtility.GetVirtualMachineType(MachineType.HyperV)))
            {
                string memoryShareValueCheck = Request["memorysharevaluecheck"];
                // Unlike the CPU case, the preset value wins here. The manual field is the
                // fallback and is then required.
                if (!string.IsNullOrEmpty(memoryShareValueCheck))
                {
                    memoryProfile.Weight = int.Parse(memoryShareValueCheck);
                }
                else
                {
                    memoryProfile.Weight = int.Parse(Request["memorysharevaluemanually"]);
                }
                memoryProfile.Reservation = int.Parse(Request["memoryreservation"]);
                memoryProfile.Limit = int.Parse(Request["memorylimit"]);
            }
        }
        memoryProfile.Request = ProfileRequest.Modify; 
    }

    #endregion

    #region ExtDisk
    private void InitExtDiskInfo(StorageProfile[] extDiskArry,Guid vmsid,MachineType machineType)
    {
        // Builds one display entry per current extended disk. The host's LUNs and the VM's device
        // slots are fetched once and shared across the loop.
        if (extDiskArry != null && extDiskArry.Length > 0)
        {
            List<ExtendDiskInfomation> diskArry = new List<ExtendDiskInfomation>();
            //used to check all extend disks is deleted or add all extension disks in defintion
            List<Guid> diskIds = new List<Guid> { };
            //get all vms luns
            IGroupManager groupManger = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            LunSetting[] allLuns = groupManger.EnumerateLunSetting(vmsid);
            IVMManager vmManger = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            DeviceSlotInformation[] deviceSlots = vmManger.EnumerateDeviceSlots(vmId);
            for (int i = 0; i < extDiskArry.Length; i++)
            { 
                ExtendDiskInfomation disk = new ExtendDiskInfomation();
                disk = MachineUtility.InitExtendDiskInfo(extDiskArry, i, deviceSlots, allLuns, machineType, true);
                diskArry.Add(disk);
                // tabid lists the disk identifiers in the same order as the entries, matching the
                // positions SetExtendDisk uses for extendDisk[i].
                diskIds.Add(extDiskArry[i].Identifier);
            }
            serializerData.Add("extenddisklistinfo", diskArry);
            serializerData.Add("hasextdisk", true);
            serializerData.Add("tabid", diskIds);
        }
        else
        {
            // Without extended disks, only hasextdisk is sent.
            serializerData.Add("hasextdisk", false);
        }
        
    }

    /// <summary>
    /// ShowNewExtDisk.
    /// </summary>
    private void ShowNewExtDisk()
    {
        // tabNum is a required integer that suffixes every field name of the new disk. This lets
        // several new disks coexist on the form and be read back by SetExtendDisk under the same
        // tag.
        int tagNum = int.Parse(Request["tabNum"]);
        Guid vmsId = SSCUtility.StringToGuid(Request["vmsId"]);
        // Each new disk gets a fresh Guid as its tag flag.
        Guid extendDiskTagFlagGuid = Guid.NewGuid();
        string extendDiskTagFlag = extendDiskTagFlagGuid.ToString();

        IVMManager vmManger = ((IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name));
        DeviceSlotInformation[] deviceSlotInformations = vmManger.EnumerateDeviceSlots(vmId);
        List<ExtendDiskInfomation> diskArry = new List<ExtendDiskInfomation>();

        ExtendDiskInfomation disk = new ExtendDiskInfomation();
        // machinetype arrives as the string InitVMDiskInfo sent and is converted to the enum to
        // choose which disk types are offered.
        MachineType machineType = (MachineType)SSCUtility.ConvertStringToEnum(typeof(MachineType), Request["machinetype"]);
        disk.ExtendDiskTagFlag = extendDiskTagFlag;
        disk.IsExtendDiskIndependent = MachineProfileUtility.IsDiskIndependent(DiskType.None);
        disk.ExtendDiskSize = string.Empty;
        disk.ExtendDiskType = MachineUtility.InitNewExtendDiskTypeListComboBox("extdisktypecombobox" + tagNum, machineType);
        disk.ExtendDiskModelType = StorageUtility.InitDiskIndependentTypeListComboBox("extdiskindependenttypecombobox" + tagNum, DiskType.None);
        // The datastore menu lists the host's datastores for vmsId; an entry is preselected only
        // when its name equals the value read under the sysdiskdatastore key.
        disk.ExtendDiskDatastore = GetDataStoreSelcet(vmsId, serializerData["sysdiskdatastore"] as string, tagNum);

        // The bus and position choices come from the VM's device slots with no disk excluded. Both
        // combos are built with empty current values.
        Dictionary<string, List<string>> busNumberAndPositions = MachineProfileUtility.GetEnableBusNumberAndPositionDictionary(deviceSlotInformations, null, null);
        disk.ExtendDiskBusNumber = MachineProfileUtility.GetExsitedBusNumberCombobox("extenddiskbusnumbercombobox" + tagNum, string.Empty, busNumberAndPositions);
        disk.ExtendDiskPosition = MachineProfileUtility.GetExsitedPositionCombobox("extenddiskpositioncombobox" + tagNum, string.Empty, string.Empty, busNumberAndPositions);
        diskArry.Add(disk);
        
        // machinetype is echoed back unchanged along with the tab number.
        serializerData.Add("machinetype", Request["machinetype"]);
        serializerData.Add("extenddisklistinfo", diskArry);
        serializerData.Add("tabNum", tagNum);
    }
    #endregion

    #region lun
    private void GetAllLunInfo()
    { 
        string index = Request["index"];
        Guid vmsId = SSCUtility.StringToGuid(Request["vmsId"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // LUNs are listed for the host given by vmsId, not for the VM.
        LunSetting[] lunSettings = groupManager.EnumerateLunSetting(vmsId);

        List<SSCMenuItem> items = new List<SSCMenuItem>();
        // The lun's status must be clean. 
        foreach (LunSetting lun in lunSettings)
        {
            if (LunStatus.Clean.Equals(lun.LunStatus))
            {
                SSCMenuItem item = new SSCMenuItem();
                // The label fills a resource format with the LUN name and its size converted from
                // MB to GB, followed by the unit text.
                item.name = string.Format((string)GetGlobalResourceObject("Messages", "ErrorMachineStatus_OneParameter"), lun.Name, SSCUtility.ChangeUnitMBToGB((long)lun.Size) + (string)GetGlobalResourceObject("Messages", "Text_Unit_GB"));
                // Device name and name are URL-encoded so that a '|' inside them cannot break the
                // four-part split in SetExtendDisk.
                item.action = lun.UniqueId + "|" + HttpUtility.UrlEncode(lun.DeviceName) + "|" + lun.DiskPartitionId.ToString() + "|" + HttpUtility.UrlEncode(lun.Name);
                items.Add(item);
            }
        }
        // The posted index is echoed back unchanged together with the list.
        serializerData.Add("index", index);
        serializerData.Add("lunsetting", items);
    }
    #endregion

    #region extendDisk
    private void GetPositionInfo(Guid vmId)
    {
        // Sends what MachineUtility.GetExtendDiskBusNumberAndPosition returns for the given VM
        // under the extendDisk key.
        serializerData.Add("extendDisk", MachineUtility.GetExtendDiskBusNumberAndPosition(vmId));
    }
    #endregion
    #endregion
    #endregion
}
