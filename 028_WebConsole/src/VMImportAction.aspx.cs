/*
 * Serves the asynchronous requests of a virtual machine import wizard. Page_Load branches on the
 * "action" request value, and each branch adds entries to one per-request Hashtable that is
 * written back as JSON at the end. The "show" step resets the stored profile. "nextstep" resolves
 * the chosen format and its file contents, parses a MachineProfile when the format allows it, and
 * fills the form data. "vmimport" copies the posted form values into that same profile and submits
 * the import. The profile, format and file contents live in session state between requests, so
 * within one session the steps must arrive in the order show, nextstep, vmimport; the remaining
 * actions are stand-alone lookups used by the disk tabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using WebConsole.Business;
using WebConsole.Business.Model;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using WebConsole.Service.Message;
using ZenvoNor;
using ZenvoNor.Model;

using Spring.Context;

using log4net;

using Resources;

using System.Web.Profile;

using WebConsole.Business.Common.Util;
using Spring.Context.Support;

public partial class Virtual_Action_VMImportAction : SSCPage
{
    /// <summary>
    /// Collects every value for the response of this request, and Page_Load serializes it once at
    /// the end. Hashtable.Add throws on a duplicate key, so each key may be added only once per
    /// request.
    /// </summary>
    Hashtable serializerData = new Hashtable();
    private static ILog logger = LogManager.GetLogger(typeof(Virtual_Action_VMImportAction).Name);
    /// <summary>
    /// Although the property is static, it reads and writes the current user's session, so each
    /// session keeps its own profile between the nextstep and vmimport requests. The "as" cast
    /// yields null when nothing has been stored yet.
    /// </summary>
    private static MachineProfile vmInfo
    {
        get { return GetWizardState("vmInfo") as MachineProfile; }
        set { SetWizardState("vmInfo", value); }
    }
    //The current uploaded VM type
    private static VirtualMachineFormat currentFormat
    {
        // Set in nextstep and read again in vmimport, where its Type is passed to the import call.
        get { return GetWizardState("currentFormat") as VirtualMachineFormat; }
        set { SetWizardState("currentFormat", value); }
    }
    /// <summary>
    /// Stored in nextstep before any parsing is attempted, so the contents remain in session even
    /// when conversion of the profile fails.
    /// </summary>
    private static FileContents[] fileContents
    {
        get { return GetWizardState("fileContents") as FileContents[]; }
        set { SetWizardState("fileContents", value); }
    }

    /// <summary>
    /// Builds the session key from the class's full type name, a dot and the state name, so the
    /// wizard's three values cannot collide with other session entries. It needs
    /// HttpContext.Current and an enabled session.
    /// </summary>
    private static object GetWizardState(string name)
    {
        return HttpContext.Current.Session[typeof(Virtual_Action_VMImportAction).FullName + "." + name];
    }

    /// <summary>
    /// Uses the same key scheme as GetWizardState, so a value written here is read back under the
    /// same name.
    /// </summary>
    private static void SetWizardState(string name, object value)
    {
        HttpContext.Current.Session[typeof(Virtual_Action_VMImportAction).FullName + "." + name] = value;
    }
    /// <summary>
    /// Page loading method
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The jump-type page gets the VMS ID parameter
        Guid id = SSCUtility.StringToGuid(Request["id"]);
        // A missing or unrecognised action matches no case. Nothing is added, and the empty table
        // is still serialized and written.
        string action = Request["action"];
        switch (action)
        {
            case "show":
                // Replaces any profile left over from an earlier import in this session with an
                // empty one. For non-configurable formats, nextstep builds on this profile.
                vmInfo = new MachineProfile();
                String name_1 = (String)GetLocalResourceObject("Text_VMImport");
                // Receives the raw id string from the request, not the parsed Guid.
                this.serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], name_1, "javascript:return void(0);"));
                this.serializerData.Add("importfiletype", MachineUtility.GetVMTypeListCombox(id, "importfile"));
                break;
            case "nextstep":
                IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
                currentFormat = MachineUtility.GetVMFormatByType(Request["importfile"]);
                bool isOtherType = false;
                fileContents = MachineUtility.GetFileContentsByType(currentFormat);
                // Only configurable formats are parsed into a profile. For other formats, vmInfo
                // keeps whatever "show" stored, and isOtherType tells the client that no profile
                // was read from the file.
                if (currentFormat.IsConfigurable)
                {
                    try
                    {
                        vmInfo = profileManager.ConvertToMachineProfileFromFile(fileContents, currentFormat.Type);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex.Message, ex);
                        // On a conversion failure the client receives only the "wizzardback" flag.
                        // The break leaves the switch, so the form data below is never added.
                        this.serializerData.Add("wizzardback", true);
                        break;
                    }
                }
                else
                {
                    isOtherType = true;
                }
                // Adds the server, base, network, disk and DVD entries for the form. It must run
                // before the custom parameter table so that both sets of keys appear in the same
                // response.
                InitMachineProfileInfo(vmInfo);
                this.serializerData.Add("isothertype", isOtherType);
                // When the profile has no custom settings, the parameter table is still built,
                // from null, so the key is always present for the client.
                if(vmInfo.CustomSettingProfile != null)
                {
                    this.serializerData.Add("paratertablelist", MachineProfileUtility.InitParameterListTable(vmInfo.CustomSettingProfile.Properties));
                }
                else
                {
                    this.serializerData.Add("paratertablelist", MachineProfileUtility.InitParameterListTable(null));
                }
                break;
            case "vmimport":
                // The three update steps mutate the same session profile in place, in this order,
                // before ImportVM sends it. A missing earlier nextstep leaves vmInfo null, and the
                // first step then fails on the dereference.
                UpdateCostSettingForVMImport(vmInfo);
                MachineProfileUtility.UpdateMachineProfileSettingForVMImport(vmInfo);
                UpdateDiskSettingForVMImport(vmInfo);
                ImportVM();
                break;
            case "getaddingdiskinfo":
                ShowNewExtDisk();
                break;
            case "getallluninfo":
                GetAllLunInfo();
                break;
            case "getpositionInfo":
                // Answers a bus-number and position lookup for the server whose id was posted.
                this.serializerData.Add("extendDisk", MachineUtility.GetExtendDiskBusNumberAndPosition(id));
                break;
        }
        // Writes the single JSON response for every action, including those that added nothing.
        Response.Write(JsonSerializer.GetInstance().ToJson(this.serializerData));
    }

    #region Initial method

    /// <summary>
    /// Virtual machine assembly information
    /// </summary>
    /// <param name="vmProfile">VM assembly information</param>
    private void InitMachineProfileInfo(MachineProfile vmProfile) 
    {
        // Looks up the detail of the target server from the same "id" request value that Page_Load
        // parsed.
        Guid vmsId = SSCUtility.StringToGuid(Request["id"]);
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        MachineDetail vmsMachineDetail = machineManager.GetMachineDetailByMachineId(vmsId);
        InitVMSInfo(vmsMachineDetail);
        List<string> dvdDeviceList = new List<string>();
        List<SSCMenu> dvdPathList = new List<SSCMenu>();
        int index = 0;
        List<string> driverIds = new List<string>();
        // With a null profile the DVD arrays below are still added, but they are empty.
        if (vmProfile != null)
        {
            #region init vm profile
            InitVMBaseInfo(vmProfile, vmsMachineDetail.Machine.Type);
            InitNetworkInfo(vmProfile.NetworkProfiles, vmsMachineDetail);
            InitDiskInfo(vmProfile.StorageProfiles, vmsMachineDetail);
            #region init dvd drivers
            if (vmProfile.StorageProfiles != null)
            {
                for (int i = 0; i < vmProfile.StorageProfiles.Length; i++)
                {
                    // Only optical drives are counted. The index is 1-based among them: for
                    // profiles [SystemDisk, OpticalDrive, OpticalDrive], the drives get 1 and 2.
                    if (vmProfile.StorageProfiles[i].Type == ZenvoNor.StorageType.OpticalDrive)
                    {
                        index++;
                        dvdPathList.Add(MachineProfileUtility.CreateDevicePath(index, vmProfile.StorageProfiles[i].DevicePath, Guid.Empty, Guid.Empty, Guid.Empty, vmsMachineDetail.Machine.Identifier));
                        dvdDeviceList.Add(vmProfile.StorageProfiles[i].DeviceName);
                        // Joins bus number, position and the controller type's enum name with no
                        // separator. For example, bus 1 and position 0 give "10" followed by the
                        // controller name.
                        driverIds.Add(vmProfile.StorageProfiles[i].BusNumber.ToString() + vmProfile.StorageProfiles[i].Position.ToString() + vmProfile.StorageProfiles[i].ControllerType.ToString());
                    }
                }
            }
            #endregion
            #endregion
        }
        // The device path, device name and driver id arrays are parallel: entry k in each
        // describes the same optical drive.
        this.serializerData.Add("drivercombobox", dvdPathList.ToArray());
        this.serializerData.Add("drivercomboboxmenuitemlist", MachineProfileUtility.GetDevicePathListItem(Guid.Empty, Guid.Empty, Guid.Empty, vmsMachineDetail.Machine.Identifier, null, true));
        this.serializerData.Add("devicenames", dvdDeviceList.ToArray());
        this.serializerData.Add("driverids", driverIds.ToArray());
    }

    /// <summary>
    /// Initial the VMS basic information
    /// </summary>
    /// <param name="vms">VMS object</param>
    private void InitVMSInfo(MachineDetail vms)
    {
        // Adds no entries when the server detail is null, so the client must allow the name and
        // capacity keys to be absent.
        if (vms != null)
        {
            this.serializerData.Add("vmservername", vms.Machine.Name);
            this.serializerData.Add("VmsCapacity", vms.Machine.Capacity);
        }
    }

    /// <summary>
    /// Initial the VM basic information
    /// </summary>
    /// <param name="vmProfile">VM profile</param>
    /// <param name="vmsType">VM server type</param>
    private void InitVMBaseInfo(MachineProfile vmProfile, MachineType vmsType) 
    {
        // Each group of keys is added only when its sub-profile exists, so a profile without a CPU
        // or memory section omits those keys entirely.
        if (vmProfile.ComputerSystemProfile != null)
        {
            this.serializerData.Add("vmname", vmProfile.ComputerSystemProfile.Name);
            this.serializerData.Add("costvalue", vmProfile.ComputerSystemProfile.Cost);
        }
        if (vmProfile.CpuProfile != null)
        {
            this.serializerData.Add("cpunumber", vmProfile.CpuProfile.VirtualQuantity);
            this.serializerData.Add("cpusharevalue", vmProfile.CpuProfile.Weight);
            this.serializerData.Add("cpulimit", vmProfile.CpuProfile.Limit);
            this.serializerData.Add("cpureservation", vmProfile.CpuProfile.Reservation);
        }
        if (vmProfile.MemoryProfile != null)
        {
            this.serializerData.Add("memorysize", vmProfile.MemoryProfile.VirtualQuantity);
            // The flag tests pass when the server type includes the VMware or HyperV bit, even
            // when the type has other bits set as well. Only then is the memory share value sent.
            if ((vmsType & MachineType.VMware) == MachineType.VMware || (vmsType & MachineType.HyperV) == MachineType.HyperV)
            {
                this.serializerData.Add("memorysharevalue", vmProfile.MemoryProfile.Weight);
            }
            this.serializerData.Add("memoryreservation", vmProfile.MemoryProfile.Reservation);
            this.serializerData.Add("memorylimit", vmProfile.MemoryProfile.Limit);
        }
    }

    private void InitNetworkInfo(NetworkProfile[] networkProfiles, MachineDetail vmsMachine)
    {
        Hashtable networkHashtable = new Hashtable();
        Hashtable nicNameHashtable = new Hashtable();
        Hashtable nicStatusHashtable = new Hashtable();
        Hashtable nicConnectHashtable = new Hashtable();
        IVMManager vmService = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Loads the server's VLAN list once and reuses it for every NIC combo box.
        DeviceVlanCollection deviceVlans = vmService.EnumerateDeviceVlanByVMServerId(vmsMachine.Machine.Identifier);
        if (networkProfiles != null && networkProfiles.Length > 0)
        {
            foreach (var networkProfile in networkProfiles)
            {
                // Only profiles that carry the NetworkAdapter flag are listed. IndexId is 1-based
                // and is stored under IndexId - 1, and a repeated IndexId makes Hashtable.Add
                // throw.
                if ((networkProfile.Type & NetworkType.NetworkAdapter) == NetworkType.NetworkAdapter)
                {
                    nicNameHashtable.Add(networkProfile.IndexId - 1, networkProfile.Name + "(" + networkProfile.Address + ")");
                    nicStatusHashtable.Add(networkProfile.IndexId - 1, networkProfile.ActiveState);
                    nicConnectHashtable.Add(networkProfile.IndexId - 1, networkProfile.ConnectedDevice);
                }
            }
        }
        #region nic select
        string[] nicNames = new string[nicNameHashtable.Count];
        bool[] nicStatus = new bool[nicStatusHashtable.Count];
        // Reads the keys 0 to Count-1, which relies on adapter IndexIds running contiguously from
        // 1.
        for (int i = 0; i < nicNameHashtable.Count; i++)
        {
            nicNames[i] = (string)nicNameHashtable[i];
            nicStatus[i] = (bool)nicStatusHashtable[i];
        }
        networkHashtable.Add("nicnames", nicNames);
        networkHashtable.Add("nicstatus", nicStatus);

        // Allocates one extra menu beyond the adapters for adding a new NIC. Two adapters give
        // three menus, with ids ending 1, 2 and 3.
        SSCMenu[] nics = new SSCMenu[nicNameHashtable.Count + 1];
        
        for (int i = 0; i < nicNameHashtable.Count; i++)
        {
            nics[i] = CreateNicCombox(deviceVlans, i + 1, (string)nicConnectHashtable[i]);
        }
        // The extra menu gets a null connected device, so only its "not set" default is offered as
        // unselected.
        nics[nics.Length - 1] = CreateNicCombox(deviceVlans, nics.Length, null);
        networkHashtable.Add("nics", nics);
        this.serializerData.Add("network", networkHashtable);
        #endregion
    }

    /// <summary>
    /// Get the network combox
    /// </summary>
    /// <param name="deviceVlans">the network vlans</param>
    /// <param name="nicIndex">the index of nic</param>
    /// <returns></returns>
    private SSCMenu CreateNicCombox(DeviceVlanCollection deviceVlans, int nicIndex, string ConnectedDevice)
    {
        // The id and name both end in the 1-based NIC index, which ties each posted value to its
        // adapter.
        SSCMenu sscMenu = new SSCMenu();
        sscMenu.id = "virtualnetworkliscombox" + nicIndex;
        sscMenu.name = "virtualnetworkliscombox" + nicIndex;
        SSCMenuItem item = new SSCMenuItem();
        // The leading "not set" entry has an empty action, so choosing it posts an empty value.
        item.action = "";
        item.name = Messages.Text_Not_Setting;
        sscMenu.Add(item);
        bool isFind = false;
        if (deviceVlans != null && deviceVlans.Count > 0)
        {
            foreach (DeviceVlan vlan in deviceVlans)
            {
                SSCMenuItem subItem = new SSCMenuItem();
                subItem.action = vlan.Name;
                subItem.name = vlan.Name;
                // Matching uses exact, case-sensitive string equality with the VLAN name.
                if (ConnectedDevice == vlan.Name)
                {
                    subItem.selected = true;
                    isFind = true;
                }
                sscMenu.Add(subItem);
            }
        }
        // A connected device that the server's VLAN list lacks is appended as its own selected
        // entry, so the profile's current value still shows.
        if (!isFind && !string.IsNullOrEmpty(ConnectedDevice))
        {
            SSCMenuItem subItem = new SSCMenuItem();
            subItem.action = ConnectedDevice;
            subItem.selected = true;
            subItem.name = ConnectedDevice;
            sscMenu.Add(subItem);
        }

        return sscMenu;
    }

    /// <summary>
    /// Initial the information of disk
    /// </summary>
    /// <param name="storageProfiles">storage profiles of the VM</param>
    /// <param name="vmServerDetail">VM server detail</param>
    private void InitDiskInfo(StorageProfile[] storageProfiles, MachineDetail vmServerDetail) 
    {
        ZenvoNor.Model.StorageProfile[] sysDisks = GetDiskInfoByType(storageProfiles, ZenvoNor.StorageType.SystemDisk);
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        DiskPartitionCollection diskPartitions = vmManager.EnumerateDataStoreByMachineId(SSCUtility.StringToGuid(Request["id"]));
        // Requests slot information at the server-group level with empty identifiers. The result
        // is shared by the system disk helper and the extended disk setup below.
        DeviceSlotInformation[] slotInfo = vmManager.GetDeviceSlotInformation(ElementType.ServerGroup, System.Guid.Empty, System.Guid.Empty);
        Hashtable sysDiskHashTable = MachineProfileUtility.InitDiskInfo(storageProfiles, diskPartitions, slotInfo);
        SSCMenu systemDiskDatastore = sysDiskHashTable["systemDiskDatastore"] as SSCMenu;
        // Rebuilds the datastore menu without any item whose text equals the tag-set message, so
        // the system disk list does not offer that option.
        if (systemDiskDatastore.menuitems.Length > 0)
        {
            SSCMenu newSSCMenu = new SSCMenu();
        for (int i = 0; i < systemDiskDatastore.menuitems.Length; i++)
        {
            if (systemDiskDatastore.menuitems[i].name != Messages.Text_TagSet)
            {
                newSSCMenu.Add(systemDiskDatastore.menuitems[i]);
            }
        }
            systemDiskDatastore.menuitems = newSSCMenu.menuitems;
        }
        sysDiskHashTable["systemDiskDatastore"] = systemDiskDatastore;
        // Only the first system disk found feeds these entries.
        if (sysDisks != null && sysDisks.Length > 0)
        {
            sysDiskHashTable.Add("issysdiskindependent", StorageUtility.IsIndependentDisk(sysDisks[0].DiskType));
            sysDiskHashTable.Add("sysdiskindependenttype", StorageUtility.InitDiskIndependentTypeListComboBox("sysdiskindependenttypecombobox", sysDisks[0].DiskType));
            sysDiskHashTable.Add("sysdiskfile", string.IsNullOrEmpty(sysDisks[0].Name) ? Messages.Symbol_None : sysDisks[0].Name);
        }
        else
        {
            // Unlike the branch above, this branch adds no "sysdiskindependenttype" key.
            sysDiskHashTable.Add("issysdiskindependent", Messages.Symbol_None);
            sysDiskHashTable.Add("sysdiskfile", Messages.Symbol_None);
        }
        this.serializerData.Add("machinetype", MachineUtility.GetVirtualMachineType(vmServerDetail.Machine.Type));
        this.serializerData.Add("diskinfo", sysDiskHashTable);

        // Passes extended disks to the next step in the same order as the profile array, which the
        // tab indexes later rely on.
        ZenvoNor.Model.StorageProfile[] extDisks = GetDiskInfoByType(storageProfiles, ZenvoNor.StorageType.ExtendedDisk);
        InitExtDiskInfo(extDisks, SSCUtility.StringToGuid(Request["id"]), vmServerDetail.Machine.Type, slotInfo);
    }

    /// <summary>
    /// Gets the VM information specified type
    /// </summary>
    /// <param name="disks">the VM Disk info</param>
    /// <param name="type">storage type</param>
    /// <returns>stored the disk information</returns>
    private ZenvoNor.Model.StorageProfile[] GetDiskInfoByType(ZenvoNor.Model.StorageProfile[] disks, ZenvoNor.StorageType type)
    {
        // Keeps input order and returns an empty array, not null, when nothing matches.
        List<ZenvoNor.Model.StorageProfile> list = new List<ZenvoNor.Model.StorageProfile>();
        if (disks != null && disks.Length > 0)
        {
            foreach (ZenvoNor.Model.StorageProfile disk in disks)
            {
                // Compares for exact equality, not as a flag test, so a profile whose type has
                // extra bits set is not selected.
                if (disk.Type.Equals(type))
                {
                    list.Add(disk);
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Initial the addition information of disk
    /// </summary>
    /// <param name="extDiskArry">the addition of disk information</param>
    /// <param name="vmsid">virtual machine id</param>
    /// <param name="machineType">virtual machine type</param>
    /// <param name="slotInfos">total slot information</param>
    private void InitExtDiskInfo(ZenvoNor.Model.StorageProfile[] extDiskArry, Guid vmsid, MachineType machineType, DeviceSlotInformation[] slotInfos) 
    {
        if(extDiskArry != null && extDiskArry.Length > 0)
        {
            List<ExtendDiskInfomation> extDiskInfos = new List<ExtendDiskInfomation>();
            List<Guid> extTabIds = new List<Guid>();
            IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            // Loads the server's LUN settings once so that every extended disk entry can be built
            // from the same list.
            LunSetting[] luns = groupManager.EnumerateLunSetting(vmsid);
            SSCUtility.GetManagerByType(typeof(IVMManager).Name);
            for (int i = 0; i < extDiskArry.Length; i++)
            {
                ExtendDiskInfomation extDiskInfo = new ExtendDiskInfomation();
                // The helper receives the whole array and the position i, not just the single
                // disk.
                extDiskInfo = MachineUtility.InitExtendDiskInfo(extDiskArry, i, slotInfos, luns, machineType);
                extDiskInfos.Add(extDiskInfo);
                extTabIds.Add(extDiskArry[i].Identifier);
            }
            // "extenddisklistinfo" and "tabid" are parallel lists: entry i in each belongs to
            // extended disk i.
            this.serializerData.Add("extenddisklistinfo", extDiskInfos);
            this.serializerData.Add("hasextdisk", true);
            this.serializerData.Add("tabid", extTabIds);
        }
        else
        {
            // "hasextdisk" is always present, so the client can tell an empty disk list from a
            // missing one.
            this.serializerData.Add("hasextdisk", false);
        }
    }

    /// <summary>
    /// Show the new extend disk
    /// </summary>
    private void ShowNewExtDisk() 
    {
        // int.Parse throws when tabNum is missing or not numeric.
        int tabNum = int.Parse(Request["tabNum"]);
        Guid vmsId = SSCUtility.StringToGuid(Request["vmsid"]);
        Guid identifier = Guid.NewGuid();
        // A fresh Guid string serves as the tag flag of the new tab. On import, a datastore value
        // equal to this flag is read as a tag choice, not as a location.
        string tagFlag = identifier.ToString();
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        DeviceSlotInformation[] slotInfos = vmManager.EnumerateDeviceSlots(vmsId);
        List<ExtendDiskInfomation> extDiskInfos = new List<ExtendDiskInfomation>();
        ExtendDiskInfomation extDiskInfo = new ExtendDiskInfomation();
        MachineType machineType = (MachineType)SSCUtility.ConvertStringToEnum(typeof(MachineType), Request["machinetype"]);
        extDiskInfo.ExtendDiskTagFlag = tagFlag;
        extDiskInfo.IsExtendDiskIndependent = MachineProfileUtility.IsDiskIndependent(ZenvoNor.DiskType.None);
        extDiskInfo.ExtendDiskSize = string.Empty;
        // Every control name ends in tabNum, matching the index-suffixed field names that
        // UpdateExtendDiskTabSettingForVMImport reads when the form is posted.
        extDiskInfo.ExtendDiskType = MachineUtility.InitNewExtendDiskTypeListComboBox("extdisktypecombobox" + tabNum, machineType);
        extDiskInfo.ExtendDiskModelType = StorageUtility.InitDiskIndependentTypeListComboBox("extdiskindependenttypecombobox" + tabNum, ZenvoNor.DiskType.None);

        extDiskInfo.ExtendDiskDatastore = GetDataStoreSelcet(vmsId, this.serializerData["sysdiskdatastore"] as string, tabNum);
        Dictionary<string, List<string>> slotDictionary = MachineProfileUtility.GetEnableBusNumberAndPositionDictionary(slotInfos, null, null);
        // The bus and position combo boxes start with empty selections and draw their choices from
        // the server's slot dictionary.
        extDiskInfo.ExtendDiskBusNumber = MachineProfileUtility.GetExsitedBusNumberCombobox("extenddiskbusnumbercombobox" + tabNum, string.Empty, slotDictionary);
        extDiskInfo.ExtendDiskPosition = MachineProfileUtility.GetExsitedPositionCombobox("extenddiskpositioncombobox" + tabNum, string.Empty, string.Empty, slotDictionary);
        extDiskInfos.Add(extDiskInfo);
        // Echoes the posted machine type string unchanged back to the client.
        this.serializerData.Add("machinetype", Request["machinetype"]);
        this.serializerData.Add("extenddisklistinfo", extDiskInfos);
        this.serializerData.Add("tabNum", tabNum);
    }

    /// <summary>
    /// Get the select of data store
    /// </summary>
    /// <param name="vmsId">the id of vms</param>
    /// <param name="location">the current location</param>
    /// <param name="diskNum">the number of disk</param>
    /// <returns>the select of data store</returns>
    private SSCMenu GetDataStoreSelcet(Guid vmsId, string location, int diskNum)
    {
        // Get all data store of vms
        DiskPartitionCollection diskCollection = GetVMSDataStore(vmsId);
        // Create the data store selection
        SSCMenu selcet = new SSCMenu();
        // The id ends in the tab number, so it posts as "extdatastore-select" plus the index read
        // during import.
        selcet.id = "extdatastore-select" + diskNum;
        selcet.name = selcet.id;
        if (diskCollection != null && diskCollection.Count > 0)
        {
            foreach (DiskPartition disk in diskCollection)
            {
                // Lists only partitions that carry the DataStore flag.
                if ((disk.Type & ZenvoNor.DiskType.DataStore) == ZenvoNor.DiskType.DataStore)
                {
                    SSCMenuItem item = new SSCMenuItem();
                    item.id = disk.Identifier.ToString("N");
                    // Joins the name and the default directory with no separator, and uses that
                    // text as the posted action too.
                    item.name = disk.Name + (string.IsNullOrEmpty(disk.DefaultDirectory) ? "" : disk.DefaultDirectory);
                    item.action = item.name;
                    // Preselection compares only the partition name with the location, not the
                    // joined text.
                    if (disk.Name.Equals(location))
                    {
                        item.selected = true;
                    }
                    selcet.Add(item);
                }
            }
        }
        return selcet;
    }

    /// <summary>
    /// Get the data store by VMS id
    /// </summary>
    /// <param name="id">the id of VMS object</param>
    /// <returns>DataStoreDisk object</returns>
    private DiskPartitionCollection GetVMSDataStore(Guid id) 
    {
        IVMManager machineManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        return machineManager.EnumerateDataStoreByMachineId(id);
    }

    #endregion

    #region Import VM method
    /// <summary>
    /// VM Import
    /// </summary>
    private void ImportVM()
    {
        ZenvoNor.Model.Machine vm = new ZenvoNor.Model.Machine();
        // The new machine record carries only the posted name; everything else travels in vmInfo.
        vm.Name = Request["vmname"];
        Guid vmServerId = SSCUtility.StringToGuid(Request["id"]);
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Obtained before the import is submitted and returned in the response, so the client
        // holds the same ticket value passed to ImportVirtualMachine.
        string ticket = machineManager.GetTicketForFileTransfer();
        
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        // When parameters were posted, the custom properties are rebuilt from the form, replacing
        // any read from the file. When none were posted, the custom settings are dropped entirely.
        if(!string.IsNullOrEmpty(HttpContext.Current.Request["parameterArray"]))
        {
            if (vmInfo.CustomSettingProfile == null)
            {
                CustomSettingProfile customSettingProfile = new CustomSettingProfile();
                customSettingProfile.Properties = MachineProfileUtility.SetParameterSetting(Guid.Empty).ToArray();
                vmInfo.CustomSettingProfile = customSettingProfile;
            }
            else
            {
                vmInfo.CustomSettingProfile.Properties = MachineProfileUtility.SetParameterSetting(Guid.Empty).ToArray();
            }
        }
        else
        {
            vmInfo.CustomSettingProfile = null;
        }
        // Relies on the session values stored by nextstep. A missing currentFormat fails on its
        // Type.
        vmManager.ImportVirtualMachine(vm, vmServerId, null, fileContents, currentFormat.Type, vmInfo, ticket);
        this.serializerData.Add("ticket", ticket);
    }
    #endregion

    /// <summary>
    /// Get all lun information
    /// </summary>
    private void GetAllLunInfo()
    {
        // VM server object ID
        string index = Request["index"];
        Guid vmsId = SSCUtility.StringToGuid(Request["vmsId"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        LunSetting[] luns = groupManager.EnumerateLunSetting(vmsId);
        List<SSCMenuItem> lunSettingList = new List<SSCMenuItem>();
        foreach (LunSetting lunSetting in luns)
        {
            // Only LUNs with Clean status are offered.
            if (LunStatus.Clean.Equals(lunSetting.LunStatus))
            {
                SSCMenuItem item = new SSCMenuItem();
                // The label passes the LUN name and its size, converted from MB to GB with the GB
                // unit text appended, to a formatted resource string.
                item.name = String.Format((String)GetGlobalResourceObject("Messages", "ErrorMachineStatus_OneParameter"),lunSetting.Name ,SSCUtility.ChangeUnitMBToGB((long)lunSetting.Size) 
                    + (String)GetGlobalResourceObject("Messages", "Text_Unit_GB"));
                // Packs four '|'-separated fields: unique id, device name, partition id and name.
                // The device name and name are URL-encoded so that a '|' inside them cannot shift
                // the split made in UpdateExtendDiskTabSettingForVMImport.
                item.action = lunSetting.UniqueId + "|" + HttpUtility.UrlEncode(lunSetting.DeviceName) 
                    + "|" + lunSetting.DiskPartitionId.ToString() + "|" + HttpUtility.UrlEncode(lunSetting.Name);
                lunSettingList.Add(item);
            }
        }

        // The posted index is echoed back so the client can attach the list to the tab that asked
        // for it.
        this.serializerData.Add("index", index);
        this.serializerData.Add("lunsetting", lunSettingList);
    }

    #region update base infomation for vm import
    private void UpdateCostSettingForVMImport(MachineProfile machineProfile)
    {
        // Creates the system section when the profile lacks one, so the cost always has somewhere
        // to go.
        if (machineProfile.ComputerSystemProfile == null)
        {
            machineProfile.ComputerSystemProfile = new ComputerSystemProfile();
        }
        // Throws when costvalue is missing or not an integer, which stops the import before it is
        // submitted.
        machineProfile.ComputerSystemProfile.Cost = int.Parse(Request["costvalue"]);
    }
    #endregion

    #region update disk infomation

    /// <summary>
    /// Update disk infomation for vm import
    /// </summary>
    /// <param name="machineProfile">the xml object</param>
    private static void UpdateDiskSettingForVMImport(MachineProfile machineProfile)
    {
        List<StorageProfile> storageProfileList;
        if (machineProfile.StorageProfiles != null && machineProfile.StorageProfiles.Length > 0)
        {
            // Copies the array into a list so that disks can be appended. The result replaces
            // StorageProfiles afterwards.
            storageProfileList = new List<StorageProfile>(machineProfile.StorageProfiles);
        }
        else
        {
            storageProfileList = new List<StorageProfile>();
        }
        // The system disk is updated first, then the extended disks. A newly appended system disk
        // goes to the end and does not change how extended disks are counted.
        UpdateSystemDiskSettingForVMImport(storageProfileList);
        UpdateExtendDiskSettingForVMImport(storageProfileList);
        machineProfile.StorageProfiles = storageProfileList.ToArray();
    }

    /// <summary>
    /// Update system disk infomation for vm import
    /// </summary>
    /// <param name="storageProfileList">the list of storage profile</param>
    private static void UpdateSystemDiskSettingForVMImport(List<StorageProfile> storageProfileList)
    {
        DiskType diskType = (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), HttpContext.Current.Request["systemdisktypeliscombobox"]);
        // The posted checkbox is treated as checked when its value is non-empty. It then adds the
        // independent flag, defaulting to Independent_RW when no type was chosen.
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["checkbox-issystemdiskindependent"]))
        {
            if (!string.IsNullOrEmpty(HttpContext.Current.Request["sysdiskindependenttypecombobox"]))
            {
                diskType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), HttpContext.Current.Request["sysdiskindependenttypecombobox"]);
            }
            else
            {
                diskType |= DiskType.Independent_RW;
            }
        }

        string location = null;
        string condition = null;
        // Convert.ToInt32 gives 0 for a missing value but throws for non-numeric text.
        int size = Convert.ToInt32(HttpContext.Current.Request["systemdisksize"]);
        string tagFlag = HttpContext.Current.Request["systemDiskTagFlag"];
        string datastoreInfo = string.Empty;
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["systemdiskdatastoreliscombobox"]))
        {
            // Keeps everything after the first 32 characters. Substring throws when the posted
            // value is shorter than that.
            datastoreInfo = HttpContext.Current.Request["systemdiskdatastoreliscombobox"].Substring(32);
        }
        // When the remainder equals the tag flag, the disk takes the posted tag as its condition
        // and gets no location. Otherwise a non-empty remainder becomes the location. If both
        // values are empty strings, they compare equal and the tag branch is taken.
        if (tagFlag == datastoreInfo)
        {
            condition = HttpContext.Current.Request["systemdisktag"];
        }
        else if (!string.IsNullOrEmpty(datastoreInfo))
        {
            location = datastoreInfo;
        }
        // Set to true once an existing system disk has been updated. While it is false, a new
        // system disk profile is appended.
        bool isCreateNew = false;
        if (storageProfileList.Count > 0)
        {
            for (int i = 0; i < storageProfileList.Count; i++)
            {
                if (storageProfileList[i].Type == StorageType.SystemDisk)
                {
                    // The allowed flag list here is Thin, Thick and the two independent types. The
                    // extended disk version also includes the raw types.
                    storageProfileList[i].DiskType = MachineProfileUtility.SetDiskType(storageProfileList[i].DiskType, diskType, new DiskType[] { DiskType.Thin, DiskType.Thick, DiskType.Independent_RW, DiskType.Independent_RO });
                    storageProfileList[i].Location = location;
                    storageProfileList[i].Size = size;
                    storageProfileList[i].Condition = condition;
                    isCreateNew = true;
                    // Only the first system disk in the list is updated.
                    break;
                }
            }
        }
        if (!isCreateNew)
        {
            StorageProfile storageProfile = new ZenvoNor.Model.StorageProfile();
            storageProfile.Type = StorageType.SystemDisk;
            storageProfile.DiskType = MachineProfileUtility.SetDiskType(ZenvoNor.DiskType.None, diskType, new DiskType[] { DiskType.Thin, DiskType.Thick, DiskType.Independent_RW, DiskType.Independent_RO });
            storageProfile.Location = location;
            storageProfile.Size = size;
            storageProfile.Condition = condition;
            storageProfileList.Add(storageProfile);
        }
    }

    /// <summary>
    /// Update the extend disk storage infomation for vm import
    /// </summary>
    /// <param name="storageProfileList">the list of storage profile</param>
    private static void UpdateExtendDiskSettingForVMImport(List<StorageProfile> storageProfileList)
    {
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["checkbox-extenddisk"]))
        {
            // tabIndexs must be posted whenever the extended disk checkbox is set. Each
            // comma-separated entry yields one tab index and identifier.
            string[] tabIdentifiers = HttpContext.Current.Request["tabIndexs"].Split(',');
            int index = 1;
            Guid tabIdentifier = Guid.Empty;
            for (int i = 0; tabIdentifiers != null && i < tabIdentifiers.Length; i++)
            {
                // index and tabIdentifier are passed by ref and keep their values across
                // iterations. They start at 1 and Guid.Empty.
                MachineProfileUtility.GetTabIndexAndIdentifierFromInput(tabIdentifiers[i], ref index, ref tabIdentifier);
                UpdateExtendDiskTabSettingForVMImport(index, tabIdentifier, storageProfileList);
            }
        }
    }

    /// <summary>
    /// Update the extend disk tab storage infomation for vm import
    /// </summary>
    /// <param name="index">extend disk tab index</param>
    /// <param name="tabIdentifier">tab identifier</param>
    /// <param name="storageProfileList">the list of storage profile</param>
    private static void UpdateExtendDiskTabSettingForVMImport(int index, Guid tabIdentifier, List<StorageProfile> storageProfileList)
    {
        DiskType diskType = DiskType.None;
        // When no type was posted for this tab, the method reuses the DiskType of the index-th
        // extended disk, counted from 1 among extended disks only. With [System, Ext A, Optical,
        // Ext B] and index 2, the count reaches 0 at Ext B.
        if (string.IsNullOrEmpty(HttpContext.Current.Request["extdisktypecombobox" + index]))
        {
            int extIndex = index;
            foreach (StorageProfile profile in storageProfileList)
            {
                // Because of the && short-circuit, extIndex is decremented only for ExtendedDisk
                // entries.
                if (profile.Type == StorageType.ExtendedDisk && --extIndex == 0)
                {
                    diskType = profile.DiskType;
                    break;
                }
            }
        }
        else
        {
            diskType = MachineProfileUtility.StringToExtendDiskType(HttpContext.Current.Request["extdisktypecombobox" + index]);
        }
        // Uses the same independent-flag rule as the system disk, but reads fields suffixed with
        // the tab index.
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["checkbox-isextenddiskindependent" + index]))
        {
            if (!string.IsNullOrEmpty(HttpContext.Current.Request["extdiskindependenttypecombobox" + index]))
            {
                diskType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), HttpContext.Current.Request["extdiskindependenttypecombobox" + index]);
            }
            else
            {
                diskType |= DiskType.Independent_RW;
            }
        }
        int size = 0;
        // A missing size leaves 0, while a non-numeric one makes int.Parse throw.
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["extenddisksize" + index]))
        {
            size = int.Parse(HttpContext.Current.Request["extenddisksize" + index]);
        }
        string location = null;
        string condition = null;
        string tagFlag = HttpContext.Current.Request["extendDiskTagFlag" + index];
        string datastoreInfo = HttpContext.Current.Request["extdatastore-select" + index];
        // Unlike the system disk, the posted datastore value is compared and stored as-is, with no
        // 32-character prefix removed.
        if (tagFlag == datastoreInfo)
        {
            condition = HttpContext.Current.Request["extenddisktag" + index];
        }
        else if (!string.IsNullOrEmpty(datastoreInfo))
        {
            location = datastoreInfo;
        }
        // Holds the '|'-packed LUN value produced by GetAllLunInfo. It is only split when the disk
        // type is raw.
        string rawDiskDevice = HttpContext.Current.Request["extdisktargetluncombobox" + index];
        int busNumber = 0;
        ControllerType controllerType = ControllerType.Unknown;
        MachineProfileUtility.GetBusNumberAndControlTypeFromInput(HttpContext.Current.Request["extenddiskbusnumbercombobox" + index], ref busNumber, ref controllerType);
        int position = 0;
        // A missing or non-numeric position leaves 0.
        int.TryParse(HttpContext.Current.Request["extenddiskpositioncombobox" + index], out position);
        int _index = index;
        bool isCreateNew = false;
        // Finds the index-th extended disk with the same 1-based counting used above.
        if (storageProfileList.Count > 0)
        {
            for (int i = 0; i < storageProfileList.Count; i++)
            {
                if (storageProfileList[i].Type == StorageType.ExtendedDisk)
                {
                    _index--;
                    if (_index == 0)
                    {
                        storageProfileList[i].DiskType = MachineProfileUtility.SetDiskType(storageProfileList[i].DiskType, diskType, new DiskType[] { DiskType.Thin, DiskType.Thick, DiskType.Raw_Physical, DiskType.Raw_Virtual, DiskType.Raw, DiskType.Independent_RW, DiskType.Independent_RO });
                        storageProfileList[i].Size = size;
                        storageProfileList[i].Location = location;
                        // A disk with neither Raw_Virtual nor Raw_Physical set keeps the tag
                        // condition. For example, Thin takes the condition path, while
                        // Raw_Physical combined with Independent_RW takes the LUN path.
                        if (!DiskType.Raw_Virtual.Equals(diskType & DiskType.Raw_Virtual) && !DiskType.Raw_Physical.Equals(diskType & DiskType.Raw_Physical))
                        {
                            storageProfileList[i].Condition = condition;
                        }
                        else
                        {
                            // Expects the four fields in the order GetAllLunInfo writes them, with
                            // the device name and name URL-decoded back.
                            string[] device = rawDiskDevice.Split('|');
                            storageProfileList[i].UniqueId = device[0];
                            storageProfileList[i].DeviceName = HttpUtility.UrlDecode(device[1]);
                            storageProfileList[i].DiskPartitionId = new Guid(device[2]);
                            storageProfileList[i].Name = HttpUtility.UrlDecode(device[3]);
                            // A raw disk drops the datastore location and gains the Raw flag on
                            // top of the merged type.
                            storageProfileList[i].Location = null;
                            storageProfileList[i].DiskType = storageProfileList[i].DiskType | DiskType.Raw;
                        }
                        // Only an appended profile receives the controller type, position and bus
                        // number below. A matched existing profile keeps its own values.
                        isCreateNew = true;
                        break;
                    }
                }
            }
        }
        if (!isCreateNew)
        {
            // Reached when there are fewer extended disks than the tab index. The new disk is
            // built with the same rules and appended at the end of the list.
            ZenvoNor.Model.StorageProfile storageProfile = new ZenvoNor.Model.StorageProfile();
            storageProfile.Type = StorageType.ExtendedDisk;
            storageProfile.DiskType = MachineProfileUtility.SetDiskType(ZenvoNor.DiskType.None, diskType, new DiskType[] { DiskType.Thin, DiskType.Thick, DiskType.Raw_Physical, DiskType.Raw_Virtual, DiskType.Raw, DiskType.Independent_RW, DiskType.Independent_RO });
            storageProfile.Size = size;
            storageProfile.Location = location;
            if (!DiskType.Raw_Virtual.Equals(diskType & DiskType.Raw_Virtual) && !DiskType.Raw_Physical.Equals(diskType & DiskType.Raw_Physical))
            {
                storageProfile.Condition = condition;
            }
            else
            {
                string[] device = rawDiskDevice.Split('|');
                storageProfile.UniqueId = device[0];
                storageProfile.DeviceName = HttpUtility.UrlDecode(device[1]);
                storageProfile.DiskPartitionId = new Guid(device[2]);
                storageProfile.Name = HttpUtility.UrlDecode(device[3]);
                storageProfile.Location = null;
                storageProfile.DiskType = storageProfile.DiskType | DiskType.Raw;
            }
            storageProfile.ControllerType = controllerType;
            storageProfile.Position = position;
            storageProfile.BusNumber = busNumber;
            storageProfileList.Add(storageProfile);
        }
    }
    #endregion
}
