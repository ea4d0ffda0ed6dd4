/*
 * Serves the create-virtual-machine screen. Every request names a VM server by vmsid and picks an
 * action, and most actions write one JSON object built from a Hashtable. The show action builds
 * the whole form, and the smaller actions return pieces that the page reloads later: bus and
 * position data, a blank extended-disk tab, clean LUNs, or values copied from a named machine
 * profile. On clone, a chosen template goes to CloneVirtualMachine; with no template, the form
 * fields are read back into a MachineProfile and an empty machine is created. Control names built
 * here with a numeric suffix are the same names the create path reads back, and LUN choices travel
 * as a pipe-joined value that the extended-disk code splits again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Web;
using System.Web.UI.DataVisualization.Charting;
using log4net;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Virtual_Action_CreateVMbyTemplateAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// VM manager looked up at the start of each Page_Load; GetVMServerName, InitVmfsList and
    /// InitTemplateList use this field, so they only work after that assignment.
    /// </summary>
    private IVMManager vmManager;

    #region 生成extHtml

    /// <summary>
    /// Class-wide log4net logger, named after the class's simple type name rather than its full
    /// name.
    /// </summary>
    static ILog logger = LogManager.GetLogger(typeof(Virtual_Action_CreateVMbyTemplateAction).Name);

    /// <summary>
    /// Dispatches on the action parameter; an unknown or missing action writes nothing. Every
    /// action, including ones that never use it, first parses vmsid, so a missing or malformed
    /// vmsid throws before the switch is reached.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set first so the helpers called below that read the vmManager field see this request's
        // manager.
        vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        string vmsid = Request["vmsid"];
        // new Guid throws ArgumentNullException for a missing vmsid and FormatException for a
        // malformed one.
        Guid vmSId = new Guid(vmsid);

        // Starts empty and is filled through the ref parameter of GetVMServerName; it stays empty
        // unless the server is HyperV or Kvm.
        string vmsType = string.Empty;
        string action = Request["action"];
        switch (action)
        {
            //創建虚拟机画面
            case "show":
                Hashtable htable = new Hashtable();

                // The local resource text becomes the last segment of the breadcrumb path; its
                // link is a no-op javascript URL.
                string text_CreateEmptyVM = (string)this.GetLocalResourceObject("Text_CreateVMbyTemplate");
                htable.Add("nodepath", SSCUtility.GetNodepath(vmsid, text_CreateEmptyVM, "javascript:return void(0);"));
                // Must run before the vmstype entry is added, because this call is what fills
                // vmsType through ref.
                htable.Add("vmservername", GetVMServerName(vmSId, ref vmsType));
                htable.Add("vmstype", vmsType);
                htable.Add("vmfslist", InitVmfsList(vmSId));
                htable.Add("templatelist", InitTemplateList(vmSId));
                htable.Add("machineProfileInfo", InitMachineProfile(vmSId));
                htable.Add("profilelist", InitNamedProfileList());
                htable.Add("osname", HostProfileUtility.initOSNameByType(OperatingSystemType.None, 0));
                // Optical drive choices start with no existing machine or profile, since every id
                // except the server id is Guid.Empty.
                htable.Add("drivercombobox", MachineProfileUtility.GetDevicePathListItem(Guid.Empty, Guid.Empty, Guid.Empty, vmSId, null, false));
                htable.Add("paratertablelist", MachineProfileUtility.InitParameterListTable(null));

                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(htable));
                break;
            // The template and datastore choices arrive as Guid strings from the templatelist and
            // vmfslist controls built by InitTemplateList and InitVmfsList.
            case "clone":
                string vmname = Request["vmname"];
                Guid templateId = Guid.Empty;
                // The "not set" template item has an empty action, so leaving it selected keeps
                // templateId at Guid.Empty and sends the request down the empty-machine branch.
                if (!string.IsNullOrEmpty(Request["templatelist"])) {
                    templateId = new Guid(Request["templatelist"]);
                }

                Guid vmfsId = Guid.Empty;
                // Choosing the datastore "none" item yields Guid.Empty, which is passed unchanged
                // as the datastore id to CloneVirtualMachine.
                if (!string.IsNullOrEmpty(Request["vmfslist"])) {
                    vmfsId = new Guid(Request["vmfslist"]);
                }

                // The only thing that decides between the two ways of creating is whether a
                // template was chosen; the datastore choice is used only for cloning.
                if (Guid.Empty.Equals(templateId))
                {
                    //テンプレートを選択されない場合、SaveMachineProfile処理を実行
                    SaveMachineProfile(vmname, vmSId);
                }
                else
                {
                    //テンプレートを選択された場合、CloneVirtualMachine処理を実行
                    vmManager.CloneVirtualMachine(vmname, templateId, vmSId, vmfsId);
                }
                break;
            case "getbusnumberandpostioninfo":
                Hashtable serializer = new Hashtable();
                // Returns, under extendDisk, the bus numbers and positions that MachineUtility
                // reports for extended disks on this server.
                serializer.Add("extendDisk", MachineUtility.GetExtendDiskBusNumberAndPosition(vmSId));
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializer));
                break;
            case "getextenddiskInfo":
                Hashtable serializerData = new Hashtable();
                // ShowNewExtDisk reads extendDiskNum and vmsId from the request itself and fills
                // serializerData in place.
                ShowNewExtDisk(serializerData);
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                break;
            case "getallluninfo":
                Hashtable serializer3 = new Hashtable();
                // The index is echoed back unchanged so the page can tell which extended-disk tab
                // the returned LUN list belongs to.
                string index = Request["index"];
                serializer3.Add("index", index);
                serializer3.Add("lunsetting", InitExtendDiskTargetLun(vmSId));
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializer3));
                break;
            // Copies a named machine profile into the form: base resource values, NICs and disks,
            // plus the server's clean LUNs.
            case "refreshNamedMachineProfile":
                Hashtable hash = new Hashtable();
                DiskPartitionCollection diskPartitionList = vmManager.EnumerateDataStoreByMachineId(vmSId);
                DeviceSlotInformation[] slotInfos = vmManager.EnumerateDeviceSlots(vmSId);
                IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
                // StringToGuid converts the profileId parameter; when no profile comes back, only
                // lunsetting is written.
                MachineProfile namedMachineProfile = profileManager.GetNamedMachineProfileById(SSCUtility.StringToGuid(Request["profileId"]));
                IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
                // Only the machine's Type is used, to decide whether InitVMBaseInfo emits a memory
                // share value.
                Machine machine = machineManager.QueryMachine(vmSId);
                if (namedMachineProfile != null)
                {
                    InitVMBaseInfo(namedMachineProfile, machine.Type, hash);
                    InitNetworkInfobyMachineProfile(namedMachineProfile.NetworkProfiles, vmSId, hash);
                    // Storage profiles are matched against this server's datastores and device
                    // slots so that bus and position choices reflect what is free.
                    hash.Add("diskInfo", InitDiskInfoForCopyMachineProfile(namedMachineProfile.StorageProfiles, diskPartitionList, slotInfos));
                }
                // Added whether or not a profile was found, so the response always carries the LUN
                // list.
                hash.Add("lunsetting", InitExtendDiskTargetLun(vmSId));
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(hash));
                break;
            default: break;
        }
    }
    #endregion


    /// <summary>
    /// 選択したnamedprofileによって、InitDiskInfoジェソン編集を行う
    /// </summary>
    /// <param name="storageProfiles">namedprofileのストレージプロファイル</param>
    /// <returns>ジェソン文字列</returns>
    private Hashtable InitDiskInfoForCopyMachineProfile(StorageProfile[] storageProfiles, DiskPartitionCollection diskPartitionList, DeviceSlotInformation[] slotInfos)
    {
        // Holds the last SystemDisk profile seen in the loop below; it stays null when the profile
        // has no system disk.
        StorageProfile systemDisk = null;

        Hashtable serializerData = new Hashtable();

        //extendDiskinfoの値を格納するCollection
        List<ExtendDiskInfo> extendDiskInfoList = new List<ExtendDiskInfo>();

        //namedDiskInfoのextendDiskIndexの値を格納するタグ変数、初期値は”０”
        int extendDisknum = 0;

        // Free bus and position pairs are worked out from the server's slots with the profile's
        // own storage taken into account, and every extended-disk entry below draws on this one
        // dictionary.
        Dictionary<string, List<string>> enableBusPositionInfo = MachineProfileUtility.GetEnableBusNumberAndPositionDictionary(slotInfos, storageProfiles, null);

        // A null or empty storage array skips the loop and falls through to the single blank
        // extended disk and the blank system disk.
        if (storageProfiles != null && storageProfiles.Length > 0)
        {
            foreach (StorageProfile p in storageProfiles)
            {
                if (p.Type == StorageType.SystemDisk)
                {
                    systemDisk = p;
                }
                else if (p.Type == StorageType.ExtendedDisk)
                {
                    // Extended disks are numbered from 1 in array order; for example, profiles
                    // [System, Extended, Extended] give tabs 1 and 2, and the system disk takes no
                    // number.
                    extendDisknum = extendDisknum + 1;
                    //テーブルリストに、ディスク情報を加える
                    extendDiskInfoList.Add(MachineProfileUtility.InitExtendDiskInfoForCreateVM(extendDisknum, p, diskPartitionList, enableBusPositionInfo, true));
                }
            }
        }

        // Maximum number of extended-disk tabs, read from the Common section under ExtendDisk.Max,
        // with 6 when it is not configured.
        serializerData.Add("extendDiskMaxTabNum", CustomConfigManager.Instance.GetIntValue("Common", "ExtendDisk.Max", 6));

        // With no extended disks in the profile, one blank tab numbered 1 is added so the form
        // always shows at least one extended-disk tab.
        if (extendDiskInfoList.Count == 0)
        {
            extendDisknum++;
            extendDiskInfoList.Add(MachineProfileUtility.InitExtendDiskInfoForCreateVM(extendDisknum, null, diskPartitionList, enableBusPositionInfo, true));
        }

        serializerData.Add("extendDiskInfo", extendDiskInfoList);

        if (systemDisk != null)
        {
            //システムディスクのタイプ
            serializerData.Add("systemDiskType", MachineProfileUtility.InitDiskTypeListComboBox("systemdisktypeliscombobox", systemDisk.DiskType, DiskType.SystemDisk));
            //システムディスクの独立色
            serializerData.Add("isSystemDiskIndependent", MachineProfileUtility.IsDiskIndependent(systemDisk.DiskType));
            // A size of zero or less is sent as an empty string, so the size box stays blank
            // rather than showing 0.
            if (systemDisk.Size > 0)
            {
                //システムディスクのサイズ
                serializerData.Add("systemDiskSize", systemDisk.Size);
            }
            else
            {
                // Same key as the branch above with an empty string value, so the client always
                // receives systemDiskSize.
                serializerData.Add("systemDiskSize", "");
            }
            //システムディスクのデータストア
            serializerData.Add("systemDiskDatastore", MachineProfileUtility.InitDatastoreListComboBoxForCreateVM("systemdiskdatastoreliscombobox", diskPartitionList));
        }
        else
        {
            //システムディスクのソース
            serializerData.Add("systemDiskSource", "");
            //システムディスクのタイプ
            serializerData.Add("systemDiskType", MachineProfileUtility.InitDiskTypeListComboBox("systemdisktypeliscombobox", DiskType.None, DiskType.SystemDisk));
            //システムディスクの独立？
            serializerData.Add("isSystemDiskIndependent", MachineProfileUtility.IsDiskIndependent(DiskType.None));
            //システムディスクのサイズ
            serializerData.Add("systemDiskSize", "");
            //システムディスクのデータストア
            serializerData.Add("systemDiskDatastore", MachineProfileUtility.InitDatastoreListComboBoxForCreateVM("systemdiskdatastoreliscombobox", diskPartitionList));
            // Flag sent only when the profile had no system disk; in that case systemDiskSource is
            // also sent as an empty string.
            serializerData.Add("systemIsEmpty", "true");
        }

        return serializerData;
    }

    /// <summary>
    /// CPU数、source、count、リミット、reservation、　メモリ容量等設定する
    /// </summary>
    /// <param name="vmProfile"></param>
    /// <param name="serializerData"></param>
    private void InitVMBaseInfo(MachineProfile vmProfile, MachineType vmsType, Hashtable serializerData)
    {

        // Each sub-profile is optional; a null sub-profile leaves its keys out of serializerData,
        // so the client sees no value for those fields.
        if (vmProfile.ComputerSystemProfile != null)
        {
            serializerData.Add("costvalue", vmProfile.ComputerSystemProfile.Cost);
        }

        if (vmProfile.CpuProfile != null)
        {
            //cpu数
            serializerData.Add("cpunumber", vmProfile.CpuProfile.VirtualQuantity);
            // Weight, Limit and Reservation are copied unchanged into the cpushare, cpulimit and
            // cpureservation form keys.
            serializerData.Add("cpusharevalue", vmProfile.CpuProfile.Weight);
            serializerData.Add("cpulimit", vmProfile.CpuProfile.Limit);
            serializerData.Add("cpureservation", vmProfile.CpuProfile.Reservation);
        }

        if (vmProfile.MemoryProfile != null)
        {
            //メモリ容量
            serializerData.Add("memorysize", vmProfile.MemoryProfile.VirtualQuantity);
            //共有帯域幅 Weight
            if ((vmsType & MachineType.VMware) == MachineType.VMware
                || (vmsType & MachineType.HyperV) == MachineType.HyperV)
            {
                // The memory share value is sent only when the server type has the VMware or
                // HyperV flag set; for other types the key is absent.
                serializerData.Add("memorysharevalue", vmProfile.MemoryProfile.Weight);
            }
            //予約帯域幅 Reservation
            serializerData.Add("memoryreservation", vmProfile.MemoryProfile.Reservation);
            //　memorylimit リミット
            serializerData.Add("memorylimit", vmProfile.MemoryProfile.Limit);
        }
    }

    /// <summary>
    /// Builds one network combobox for each NIC index used by the profile's adapters, plus one
    /// extra blank combobox for adding a NIC.
    /// </summary>
    private void InitNetworkInfobyMachineProfile(NetworkProfile[] networkProfiles, Guid vmsId, Hashtable serializerData)
    {
        // Keyed by zero-based NIC index (IndexId - 1), with the connected device name as the
        // value.
        Hashtable nicInfo = new Hashtable();
        Hashtable ConnectedDeviceList = new Hashtable();
        int nicCount = 0;
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        DeviceVlanCollection deviceVlans = vmManager.EnumerateDeviceVlanByVMServerId(vmsId);
        foreach (NetworkProfile p in networkProfiles)
        {
            //NIC数を統計する
            if ((p.Type & NetworkType.NetworkAdapter) == NetworkType.NetworkAdapter)
            {
                // Hashtable.Add throws ArgumentException if two adapters share an IndexId.
                ConnectedDeviceList.Add(p.IndexId - 1, p.ConnectedDevice);
                // nicCount becomes the highest IndexId, not the number of adapters; IndexIds 1 and
                // 3 give nicCount 3.
                nicCount = Math.Max(nicCount, p.IndexId);
            }
        }
        // One extra slot for the trailing blank NIC. With IndexIds 1 and 3 the array has 4
        // entries, and index 1 gets a combobox with nothing selected because the Hashtable indexer
        // returns null for the missing key 1.
        SSCMenu[] nicCombobox = new SSCMenu[nicCount + 1];
        for (int i = 0; i < nicCount; i++)
        {
            //ネットワークのコンボボックスを作成する
            nicCombobox[i] = CreateNicCombox(deviceVlans, i + 1, (string)ConnectedDeviceList[i]);
        }
        // The extra combobox is numbered Length, which is one past the highest IndexId, so its
        // control name continues the virtualnetworkliscombox numbering.
        nicCombobox[nicCombobox.Length - 1] = CreateNicCombox(deviceVlans, nicCombobox.Length, null);
        nicInfo.Add("nics", nicCombobox);
        serializerData.Add("network", nicInfo);
    }

    /// <summary>
    /// 入力されたプロファイルで空の仮想マシンを作成する
    /// </summary>
    private void SaveMachineProfile(string vmName, Guid vmsId)
    {
        //マシンプロファイルを設置する
        Machine machine = new Machine();
        machine.Name = vmName;
        // ParseStringToInt handles the OS selection, while the cost, CPU and memory fields below
        // use int.Parse directly.
        int osType = SSCUtility.ParseStringToInt(Request["osname"]);

        //プロファイルモデルの情報を設定する
        MachineProfile machProfile = new MachineProfile();
        // The named profile chosen in the form becomes the new profile's Identifier.
        machProfile.Identifier = SSCUtility.StringToGuid(Request["profileListCombobox"]);
        //コンピュターシステムプロファイルを設置する
        machProfile.ComputerSystemProfile = new ComputerSystemProfile();
        machProfile.ComputerSystemProfile.Cost = int.Parse(Request["costvalue"]);
        machProfile.ComputerSystemProfile.CostSource = ProfileSource.Unknown;

        //cpuプロファイルを設置する
        machProfile.CpuProfile = new ResourceAllocationBase();
        machProfile.CpuProfile.VirtualQuantity = int.Parse(Request["cpucount"]);
        // A negative share selection means the user chose a manual value, so the manual text box
        // is parsed instead.
        int cpushare = int.Parse(Request["cpusharevaluecheck"]);
        if (cpushare < 0)
        {
            cpushare = int.Parse(Request["cpusharevaluemanually"]);
        }
        int cpulimitnum = 0;
        // The limit is read only when the checkbox-cpulimit field is absent or empty; when the box
        // is sent, the limit stays 0.
        if (string.IsNullOrEmpty(Request["checkbox-cpulimit"]))
        {
            cpulimitnum = int.Parse(Request["cpulimit"]);
        }
        machProfile.CpuProfile.Weight = cpushare;
        machProfile.CpuProfile.Limit = cpulimitnum;
        machProfile.CpuProfile.Reservation = int.Parse(Request["cpureservation"]);

        //メモリプロファイルを設置する
        machProfile.MemoryProfile = new ResourceAllocationBase();
        machProfile.MemoryProfile.VirtualQuantity = int.Parse(Request["memorysize"]);
        // Memory share follows the same rule as CPU share: a negative preset selects the manual
        // value.
        int memoryshare = int.Parse(HttpContext.Current.Request["memorysharevaluecheck"]);
        if (memoryshare < 0)
        {
            memoryshare = int.Parse(HttpContext.Current.Request["memorysharevaluemanually"]);
        }
        machProfile.MemoryProfile.Weight = memoryshare;
        machProfile.MemoryProfile.Reservation = int.Parse(Request["memoryreservation"]);
        machProfile.MemoryProfile.Limit = int.Parse(Request["memorylimit"]);

        List<NetworkProfile> networkprofileList = new List<NetworkProfile>();

        // Index i of this array is combobox i+1, so the IndexId values below keep gaps. Choosing
        // boxes 1 and 3 creates adapters with IndexId 1 and 3.
        string[] netWorkNames = GetVirtualNetworkName();
        for (int i = 0; i < netWorkNames.Length; i++)
        {
            if (!string.IsNullOrEmpty(netWorkNames[i]))
            {
                NetworkProfile netprofile = new NetworkProfile();
                netprofile.Type = NetworkType.NetworkAdapter;
                netprofile.ConnectedDevice = netWorkNames[i];
                netprofile.IndexId = i + 1;
                // Each selected network becomes a new adapter (ProfileRequest.Add).
                netprofile.Request = ProfileRequest.Add;
                networkprofileList.Add(netprofile);
            }
        }

        machProfile.NetworkProfiles = networkprofileList.ToArray();


        List<StorageProfile> storageProfileList = new List<StorageProfile>();

        // Storage profiles are appended in a fixed order: the system disk first, then extended
        // disks in tab order, then optical drives.
        UpdateSystemDiskSetting(storageProfileList);
        UpdateExtendDiskSetting(storageProfileList);

        if (Request["driverListCombobx"] != null)
        {
            // Each entry is URL-decoded and used as both the device path and the name of a DVD
            // drive profile whose Request is None.
            string[] Driverlist = SSCUtility.StringSplit(Request["driverListCombobx"]);
            foreach (string entry in Driverlist)
            {
                StorageProfile storageProfile = new StorageProfile();
                storageProfile.Type = StorageType.OpticalDrive;
                storageProfile.DevicePath = HttpUtility.UrlDecode(entry);
                storageProfile.Name = HttpUtility.UrlDecode(entry);
                storageProfile.Request = ProfileRequest.None;
                storageProfile.ResourceType = ResourceType.DvdDrive;
                storageProfileList.Add(storageProfile);
            }
        }

        machProfile.StorageProfiles = storageProfileList.ToArray();

        //パラメータ
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["parameterArray"]))
        {
            // On this freshly built profile CustomSettingProfile has not been assigned yet, so the
            // first branch builds a new one.
            if (machProfile.CustomSettingProfile == null)
            {
                CustomSettingProfile customSettingProfile = new CustomSettingProfile();
                customSettingProfile.Properties = MachineProfileUtility.SetParameterSetting(Guid.Empty).ToArray();
                machProfile.CustomSettingProfile = customSettingProfile;
            }
            else
            {
                machProfile.CustomSettingProfile.Properties = MachineProfileUtility.SetParameterSetting(Guid.Empty).ToArray();
            }
        }
        else
        {
            machProfile.CustomSettingProfile = null;
        }

        // A manager is fetched again rather than using the vmManager field; both come from the
        // same GetManagerByType lookup.
        IVMManager vmMgr = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        vmMgr.CreateEmptyVirtualMachine(machine, vmsId, machProfile, osType);
    }

    /// <summary>
    /// Returns an array sized to the maximum NIC count, where slot i holds the value of
    /// virtualnetworkliscombox(i+1), the names CreateNicCombox gives its controls. Unselected slots
    /// stay null.
    /// </summary>
    private string[] GetVirtualNetworkName()
    {
        string[] netWorkNames = new string[HostProfileUtility.GetMaxNICNumber()];
        for (int i = 0; i < netWorkNames.Length; i++)
        {
            string netWorkName = Request["virtualnetworkliscombox" + (i + 1)];
            if (!string.IsNullOrEmpty(netWorkName))
            {
                netWorkNames[i] = netWorkName;
            }
        }
        return netWorkNames;
    }

    /// <summary>
    /// create空VM時extDiskの情報を更新（INSERT）
    /// </summary>
    private void UpdateExtendDiskSetting(List<StorageProfile> storageProfileList)
    {
        // Extended disks are read only when the extend-disk checkbox is sent and tabIndexs lists
        // at least one tab.
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["checkbox-extenddisk"])
            && !string.IsNullOrEmpty(Request["tabIndexs"]))
        {
            //タブ数を取得する
            string[] tabIndexs = HttpContext.Current.Request["tabIndexs"].Split(',');

            for (int a = 0; a < tabIndexs.Length; a++)
            {
                StorageProfile extendedDIskProfile = new StorageProfile();

                // Each tab entry is split on '_' and its first part on '-'; the text after the
                // first '-' is the disk number that suffixes that tab's controls. For example,
                // "tab-2_x" gives disk number 2.
                string[] kws = tabIndexs[a].Split('_');
                if (kws.Length > 0 && kws[0].Contains("-"))
                {
                    string[] extendTabIndex = kws[0].Split('-');
                    int extendDisknum = SSCUtility.ParseStringToInt(extendTabIndex[1]);

                    // Entries whose first part has no '-' skip this block, but an unfilled
                    // StorageProfile is still added for them at the end of the loop.
                    extendedDIskProfile.Type = StorageType.ExtendedDisk;
                    //拡張ディスクのタイプ
                    DiskType extendDiskType = DiskType.None;
                    //独立状態:「永続」か「非永続」か
                    if (!string.IsNullOrEmpty(Request["extenddisktypeliscombobox" + extendDisknum]))
                    {
                        // The type selected in the combobox is converted to a DiskType and OR-ed
                        // in, so the independent flag below can be added on top.
                        extendDiskType |= (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), Request["extenddisktypeliscombobox" + extendDisknum]);
                    }
                    //independant状態:「独立」かどうか
                    if (!string.IsNullOrEmpty(Request["checkbox-isextenddiskindependent" + extendDisknum]))
                    {
                        extendDiskType |= DiskType.Independent_RW;
                    }
                    extendedDIskProfile.DiskType = extendDiskType;

                    // A disk with either the Raw_Physical or the Raw_Virtual bit set is also
                    // marked Raw and takes its identity from a LUN instead of a file or datastore.
                    if (DiskType.Raw_Physical.Equals(extendedDIskProfile.DiskType & DiskType.Raw_Physical)
                        || DiskType.Raw_Virtual.Equals(extendedDIskProfile.DiskType & DiskType.Raw_Virtual))
                    {//Raw Physical or Raw Virtual
                        extendedDIskProfile.DiskType |= DiskType.Raw;
                        if (!string.IsNullOrEmpty(Request["extdisktargetluncombobox" + extendDisknum]))
                        {
                            //ターゲットLUN選択
                            string[] lunInfo = Request["extdisktargetluncombobox" + extendDisknum].Split('|');
                            extendedDIskProfile.UniqueId = lunInfo[0];
                            extendedDIskProfile.DeviceName = HttpUtility.UrlDecode(lunInfo[1]);
                            extendedDIskProfile.DiskPartitionId = new Guid(lunInfo[2]);
                            extendedDIskProfile.Name = HttpUtility.UrlDecode(lunInfo[3]);
                        }
                    }
                    else
                    {
                        //データファイルが「参照する」かどう
                        if (("extendreferenced" + extendDisknum) == HttpContext.Current.Request["extend_diskselete" + extendDisknum])
                        {
                            // The referenced-file path is rebuilt from the pipe-separated level
                            // keys, each looked up in the session Hashtable filepathlevels and
                            // concatenated in order.
                            string diskPath = HttpContext.Current.Request["diskpath" + extendDisknum];
                            string[] levels = null;
                            string name = string.Empty;
                            if (!string.IsNullOrEmpty(diskPath))
                            {
                                levels = diskPath.Split('|');
                            }
                            if (levels != null)
                            {
                                for (int i = 0; i < levels.Length; i++)
                                {
                                    if (!string.IsNullOrEmpty(levels[i]))
                                    {
                                        // A key missing from the session table yields null, which
                                        // string concatenation treats as empty.
                                        name = name + ((Hashtable)HttpContext.Current.Session["filepathlevels"])[levels[i]];
                                    }
                                }
                            }
                            string pathtext = Request["selecteddiskvalue" + extendDisknum];
                            // The full name is the joined folder levels followed by the selected
                            // file text.
                            extendedDIskProfile.Name = name + pathtext;
                            extendedDIskProfile.ResourceType = ResourceType.DiskDrive;
                            extendedDIskProfile.Type = StorageType.ExtendedDisk;
                        }
                        //ディスクサイズ
                        if (!string.IsNullOrEmpty(Request["extenddisksize" + extendDisknum]))
                        {
                            // Size is set only when the size field is non-empty; otherwise it
                            // keeps the StorageProfile default.
                            extendedDIskProfile.Size = int.Parse(Request["extenddisksize" + extendDisknum]);
                        }
                        //データストア選択
                        string di = Request["extenddiskdatastoreliscombobox" + extendDisknum];
                        // The datastore location is everything after the first 32 characters of
                        // the combobox value.
                        string selectLocation = di.Substring(32);

                        extendedDIskProfile.Location = selectLocation;
                    }

                    if (!string.IsNullOrEmpty(Request["extenddiskbusnumbercombobox" + extendDisknum]))
                    {
                        //BUS番号選択
                        string param = Request["extenddiskbusnumbercombobox" + extendDisknum];
                        // The bus value carries its bus number as the single last character, and
                        // the rest is parsed case-insensitively as a ControllerType; a value like
                        // "<controller>1" gives BusNumber 1.
                        extendedDIskProfile.BusNumber = int.Parse(param.Substring(param.Length - 1));
                        extendedDIskProfile.ControllerType = (ControllerType)Enum.Parse(typeof(ControllerType), param.Substring(0, param.Length - 1), true);
                        // Position is read only when a bus was chosen.
                        if (!string.IsNullOrEmpty(Request["extenddiskpositioncombobox" + extendDisknum]))
                        {
                            //Position選択
                            extendedDIskProfile.Position = int.Parse(Request["extenddiskpositioncombobox" + extendDisknum]);
                        }
                    }

                    //編集方式
                    if (("extendreferenced" + extendDisknum) == HttpContext.Current.Request["extend_diskselete" + extendDisknum])
                    {
                        //接続する
                        extendedDIskProfile.Request = ProfileRequest.Connect;
                    }
                    else
                    {
                        //新規する
                        extendedDIskProfile.Request = ProfileRequest.Add;
                    }
                }

                // Added for every tabIndexs entry, including ones that were not parsed as a disk.
                storageProfileList.Add(extendedDIskProfile);
            }
        }
    }

    /// <summary>
    /// create空VMの時SystemDiskの情報を更新（INSERT）
    /// </summary>
    private void UpdateSystemDiskSetting(List<StorageProfile> storageProfileList)
    {
        // Builds exactly one SystemDisk profile from the form and appends it to the list passed
        // in.
        DiskType systemDiskType = DiskType.None;
        //システムディスクのタイプ
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["systemdisktypeliscombobox"]))
        {
            systemDiskType = (DiskType)SSCUtility.ConvertStringToEnum(typeof(DiskType), HttpContext.Current.Request["systemdisktypeliscombobox"]);
        }
        //システムディスクの「独立」色 using define
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["checkbox-issystemdiskindependent"]))
        {
            // The independent checkbox adds Independent_RW to the selected type, before
            // SetDiskType below is applied.
            systemDiskType |= DiskType.Independent_RW;
        }

        //システムディスクのデータストア
        String systemDiskDataStoreValue = null;
        //システムディスクのサイズ
        int systemDiskSize = 0;
        //システムディスクの状態
        string systemDiskTag = null;
        //システムディスクごとのデータストアTag
        string flag = HttpContext.Current.Request["systemDiskTagFlag"];
        string di = HttpContext.Current.Request["systemdiskdatastoreliscombobox"];
        if (!string.IsNullOrEmpty(HttpContext.Current.Request["systemdisksize"]))
        {
            // Convert.ToInt32 throws on non-numeric text; an empty field keeps size 0.
            systemDiskSize = Convert.ToInt32(HttpContext.Current.Request["systemdisksize"]);
        }

        // When the datastore value equals systemDiskTagFlag, the systemdisktag value becomes the
        // disk's Condition and Location stays null; otherwise the datastore value supplies
        // Location.
        if (flag == di)
        {
            systemDiskTag = HttpContext.Current.Request["systemdisktag"];
        }
        else
        {
            if (!string.IsNullOrEmpty(di) && (di.Length > 32))
            {
                // Location is the text after the first 32 characters, taken only when the value is
                // longer than 32 characters, otherwise it stays null.
                systemDiskDataStoreValue = di.Substring(32);
            }
        }

        StorageProfile StorageProfileSystem = new StorageProfile();
        //システムディスク参照する

        if ("referenced" == HttpContext.Current.Request["diskselected"])
        {
            // Same path rebuild as for referenced extended disks: pipe-separated level keys
            // resolved through the filepathlevels session table, followed by selecteddiskvalue.
            string diskPath = HttpContext.Current.Request["diskpath"];
            string[] levels = null;
            string name = string.Empty;
            if (!string.IsNullOrEmpty(diskPath))
            {
                levels = diskPath.Split('|');
            }
            if (levels != null)
            {
                for (int i = 0; i < levels.Length; i++)
                {
                    if (!string.IsNullOrEmpty(levels[i]))
                    {
                        name = name + ((Hashtable)HttpContext.Current.Session["filepathlevels"])[levels[i]];
                    }
                }
            }
            string pathtext = HttpContext.Current.Request["selecteddiskvalue"];
            StorageProfileSystem.Name = name + pathtext;
            StorageProfileSystem.ResourceType = ResourceType.DiskDrive;
        }
        StorageProfileSystem.Type = StorageType.SystemDisk;
        // The final disk type comes from MachineProfileUtility.SetDiskType, which is given the
        // selected type together with the Thin, Thick and independent RW/RO values.
        StorageProfileSystem.DiskType = MachineProfileUtility.SetDiskType(DiskType.None, systemDiskType, DiskType.Thin, DiskType.Thick, DiskType.Independent_RW, DiskType.Independent_RO);
        StorageProfileSystem.Location = systemDiskDataStoreValue;
        StorageProfileSystem.Size = systemDiskSize;
        StorageProfileSystem.Condition = systemDiskTag;

        storageProfileList.Add(StorageProfileSystem);
    }

    /// <summary>
    /// 拡張ディスク作成
    /// </summary>
    private void ShowNewExtDisk(Hashtable serializerData)
    {
        //拡張ディスク個数
        int extendDiskNum = int.Parse(Request["extendDiskNum"]);
        // Reads the server id from the vmsId parameter, not from the vmsid value that Page_Load
        // parsed.
        Guid vmsId = SSCUtility.StringToGuid(Request["vmsId"]);
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        DeviceSlotInformation[] slotInfos = vmManager.EnumerateDeviceSlots(vmsId);

        // Builds one blank extended-disk tab whose control names end in extendDiskNum, the suffix
        // UpdateExtendDiskSetting later uses to read them back.
        ExtendDiskInfomation extDisk = new ExtendDiskInfomation();

        //拡張ディスク独立かどうか決める
        extDisk.IsExtendDiskIndependent = MachineProfileUtility.IsDiskIndependent(DiskType.None);

        extDisk.ExtendDiskSize = string.Empty;

        //拡張ディスクのタイプ作成
        extDisk.ExtendDiskType = MachineProfileUtility.InitDiskTypeListComboBox("extenddisktypeliscombobox" + extendDiskNum, DiskType.None, DiskType.ExtendedDisk);

        //拡張ディスクのデータストアを作成
        extDisk.ExtendDiskDatastore = GetDataStoreSelcet(vmsId, extendDiskNum);
        //拡張ディスクのbusnumberを作成
        Dictionary<string, List<string>> enableBusPosInfo = MachineProfileUtility.GetEnableBusNumberAndPositionDictionary(slotInfos, null, null);
        extDisk.ExtendDiskBusNumber = MachineProfileUtility.GetExsitedBusNumberCombobox("extenddiskbusnumbercombobox" + extendDiskNum, string.Empty, enableBusPosInfo);

        //拡張ディスクのpositiona作成
        extDisk.ExtendDiskPosition = MachineProfileUtility.GetExsitedPositionCombobox("extenddiskpositioncombobox" + extendDiskNum, string.Empty, string.Empty, enableBusPosInfo);

        //拡張ディスクのタイプ作成
        serializerData.Add("extendDiskInfo", extDisk);

        //拡張ディスクの番号を作成
        serializerData.Add("extendDiskNum", extendDiskNum);
    }

    /// <summary>
    /// データストアSelect文を取得する
    /// </summary>
    /// <param name="vmsId"></param>
    /// <param name="diskNum"></param>
    /// <returns></returns>
    private SSCMenu GetDataStoreSelcet(Guid vmsId, int diskNum)
    {
        // Offers the server's datastores in a combobox named extenddiskdatastoreliscombobox plus
        // the disk number.
        IVMManager iVmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        DiskPartitionCollection col = iVmManager.EnumerateDataStoreByMachineId(vmsId);
        return MachineProfileUtility.InitDatastoreListComboBoxForCreateVM("extenddiskdatastoreliscombobox" + diskNum, col);
    }

    /// <summary>
    /// Returns the server name, or an empty string when the machine is not found.
    /// </summary>
    private string GetVMServerName(Guid vmsId, ref string machineType)
    {
        Machine vms = vmManager.QueryMachine(vmsId);
        if (vms != null)
        {
            // HyperV is checked before Kvm, so a type carrying both flags reports HyperV; any
            // other type leaves machineType as the caller passed it.
            if ((vms.Type & MachineType.HyperV) == MachineType.HyperV)
            {
                machineType = "HyperV";
            }
            else if ((vms.Type & MachineType.Kvm) == MachineType.Kvm)
            {
                machineType = "Kvm";
            }
            return vms.Name;
        }
        return "";
    }

    /// <summary>
    /// Vmfsリストを初期化する
    /// </summary>
    /// <param name="vmsId"></param>
    /// <returns></returns>
    private SSCMenu InitVmfsList(Guid vmsId)
    {
        // The first item is a "none" entry whose action is Guid.Empty in N format, followed by
        // datastores sorted by Name.
        SSCMenu vmfsList = new SSCMenu();
        vmfsList.id = "vmfslist";
        vmfsList.name = "vmfslist";

        SSCMenuItem none = new SSCMenuItem();
        none.action = Guid.Empty.ToString("N");
        none.name = Resources.Messages.Text_None;
        none.id = vmfsList.id + Guid.Empty.ToString();
        vmfsList.Add(none);

        DiskPartitionCollection col = vmManager.EnumerateDataStoreByMachineId(vmsId);
        if (col != null)
        {
            DiskPartition[] rows = col.ToArray();

            // Sorts the array copy returned by ToArray by Name, ascending if the false flag means
            // not descending.
            SSCUtility.Sort(rows, "Name", false);

            foreach (DiskPartition vmfs in rows)
            {
                if (vmfs != null)
                {
                    SSCMenuItem vmfsItem = new SSCMenuItem();
                    vmfsItem.name = vmfs.Name;
                    // N format writes the Guid without hyphens, which the clone action turns back
                    // into a Guid.
                    vmfsItem.action = vmfs.Identifier.ToString("N");
                    vmfsItem.id = vmfsList.id + vmfs.Identifier.ToString();
                    vmfsList.Add(vmfsItem);
                }
            }
        }

        return vmfsList;
    }
    /// <summary>
    /// テンプレートListを初期化する
    /// </summary>
    /// <param name="vmsId"></param>
    /// <returns></returns>
    private SSCMenu InitTemplateList(Guid vmsId)
    {
        SSCMenu tmplateList = new SSCMenu();
        tmplateList.id = "templatelist";
        tmplateList.name = "templatelist";

        SSCMenuItem content = new SSCMenuItem();
        // The leading "not set" item has an empty action, which the clone action reads as "no
        // template".
        content.name = Resources.Messages.Text_Not_Setting;
        content.action = "";
        tmplateList.Add(content);

        SoftwareDetail[] vmTemplateArray = vmManager.EnumerateAvailableTemplateByVMServerId(vmsId);
        SSCUtility.Sort(vmTemplateArray, "Name", false);
        if (vmTemplateArray != null)
        {
            foreach (SoftwareDetail tmp in vmTemplateArray)
            {
                SSCMenuItem template = new SSCMenuItem();
                template.name = tmp.Name;
                // Template Identifier in N format, parsed back in the clone action.
                template.action = tmp.Identifier.ToString("N");
                template.id = tmplateList.id + tmp.Identifier.ToString();
                tmplateList.Add(template);
            }
        }
        return tmplateList;
    }

    /// <summary>
    /// NameMachineProfileリストを初期化する
    /// </summary>
    /// <returns></returns>
    private SSCMenu InitNamedProfileList()
    {
        SSCMenu profileList = new SSCMenu();
        profileList.id = "namedProfileList";
        profileList.name = "namedProfileList";

        SSCMenuItem content = new SSCMenuItem();
        content.action = "";
        content.name = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_Not_Setting");
        profileList.Add(content);
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        MachineProfile[] profileLists = profileManager.EnumerateNamedMachineProfile();
        for (int i = 0; i < profileLists.Length; i++)
        {
            // Only named profiles whose resource pool type is VM are listed.
            if (ResourcePoolType.VM == profileLists[i].ComputerSystemProfile.ResourcePoolType)
            {
                SSCMenuItem profileItem = new SSCMenuItem();
                profileItem.name = profileLists[i].ProfileName;
                // The item's action is the profile Identifier as returned by GuidToString.
                profileItem.action = SSCUtility.GuidToString(profileLists[i].Identifier);
                profileList.Add(profileItem);
            }
        }

        return profileList;
    }

    private Hashtable InitMachineProfile(Guid vmsId)
    {
        Hashtable machineProfile = new Hashtable();
        // For the show action the machine profile is blank: one empty NIC combobox numbered 1 and
        // default disk controls.
        InitNetworkInfo(vmsId, machineProfile);
        machineProfile.Add("diskInfo", InitDiskInfo(vmsId));
        return machineProfile;
    }

    private Hashtable InitNetworkInfo(Guid VMSId, Hashtable machineProfileInfo)
    {
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        DeviceVlanCollection deviceVlans = vmManager.EnumerateDeviceVlanByVMServerId(VMSId);
        SSCMenu nicCombobox=new SSCMenu();
        //Create new nic combox
        nicCombobox = CreateNicCombox(deviceVlans, 1, null);
        machineProfileInfo.Add("nics", nicCombobox);
        return machineProfileInfo;
    }

    /// <summary>
    /// Builds the combobox named virtualnetworkliscombox plus nicIndex: a "not set" item, then one
    /// item for each of the server's VLANs, with the item matching ConnectedDevice marked selected.
    /// </summary>
    private SSCMenu CreateNicCombox(DeviceVlanCollection deviceVlans, int nicIndex, string ConnectedDevice)
    {
        SSCMenu vlanNames = new SSCMenu();
        vlanNames.id = "virtualnetworkliscombox" + nicIndex;
        vlanNames.name = "virtualnetworkliscombox" + nicIndex;
        SSCMenuItem emptyContent = new SSCMenuItem();
        emptyContent.action = "";
        emptyContent.name = Resources.Messages.Text_Not_Setting;
        vlanNames.Add(emptyContent);
        bool flag = false;
        if (deviceVlans != null && deviceVlans.Count > 0)
        {
            foreach (DeviceVlan deviceVlan in deviceVlans)
            {
                SSCMenuItem nic = new SSCMenuItem();
                nic.action = deviceVlan.Name;
                nic.name = deviceVlan.Name;
                if (ConnectedDevice == deviceVlan.Name)
                {
                    nic.selected = true;
                    flag = true;
                }
                vlanNames.Add(nic);
            }
        }
        // If the connected device is not among the server's VLANs, it is appended as an extra
        // selected item so the profile's value is still shown.
        if (!flag && !string.IsNullOrEmpty(ConnectedDevice))
        {
            SSCMenuItem nic = new SSCMenuItem();
            nic.action = ConnectedDevice;
            nic.selected = true;
            nic.name = ConnectedDevice;
            vlanNames.Add(nic);
        }
        return vlanNames;
    }

    /// <summary>
    /// InitDiskInfo
    /// </summary>
    /// <param name="vmsId"></param>
    /// <returns></returns>
    private Hashtable InitDiskInfo(Guid vmsId)
    {
        Hashtable serializerData = new Hashtable();

        //extendDiskinfoの値を格納するCollection
        List<ExtendDiskInfo> extendDiskInfoList = new List<ExtendDiskInfo>();

        IVMManager iVmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        //データストア情報を取得する
        DiskPartitionCollection col = iVmManager.EnumerateDataStoreByMachineId(vmsId);
        //スロット情報を取得する
        DeviceSlotInformation[] slotInfos = iVmManager.EnumerateDeviceSlots(vmsId);

        //namedDiskInfoのextendDiskIndexの値を格納するタグ変数、初期値は”０”
        int extendDisknum = 0;

        //BUSナンバーとポジション情報を作成する
        Dictionary<string, List<string>> enableBusPositionInfo = MachineProfileUtility.GetEnableBusNumberAndPositionDictionary(slotInfos, null, null);

        serializerData.Add("extendDiskMaxTabNum", CustomConfigManager.Instance.GetIntValue("Common", "ExtendDisk.Max", 6));
        // The list was just created, so this always adds one blank extended-disk tab numbered 1.
        if (extendDiskInfoList.Count == 0)
        {
            extendDisknum++;
            //新規ディスク情報を作成
            extendDiskInfoList.Add(MachineProfileUtility.InitExtendDiskInfoForCreateVM(extendDisknum, null, col, enableBusPositionInfo, true));
        }
        serializerData.Add("extendDiskInfo", extendDiskInfoList);
        //システムディスクのタイプ
        serializerData.Add("systemDiskType", MachineProfileUtility.InitDiskTypeListComboBox("systemdisktypeliscombobox", DiskType.None, DiskType.SystemDisk));
        //システムディスクの独立色
        serializerData.Add("isSystemDiskIndependent", MachineProfileUtility.IsDiskIndependent(DiskType.None));
        //システムディスクのデータストア
        serializerData.Add("systemDiskDatastore", MachineProfileUtility.InitDatastoreListComboBoxForCreateVM("systemdiskdatastoreliscombobox", col));

        return serializerData;
    }

    /// <summary>
    /// ユニットタージットLUN
    /// </summary>
    /// <param name="vmsId"></param>
    /// <returns></returns>
    private SSCMenuItem[] InitExtendDiskTargetLun(Guid vmsId)
    {
        IGroupManager iGroupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        LunSetting[] settings = iGroupManager.EnumerateLunSetting(vmsId);
        List<SSCMenuItem> results = new List<SSCMenuItem>();
        // Only LUNs whose status is Clean are offered.
        foreach (LunSetting setting in settings)
        {
            if (LunStatus.Clean.Equals(setting.LunStatus))
            {
                SSCMenuItem item = new SSCMenuItem();
                // Label is built from the ErrorMachineStatus_OneParameter resource format with the
                // LUN name and its Size passed through ChangeUnitMBToGB, followed by the GB unit
                // text.
                item.name = string.Format((string)GetGlobalResourceObject("Messages", "ErrorMachineStatus_OneParameter"), setting.Name, SSCUtility.ChangeUnitMBToGB((long)setting.Size) + (string)GetGlobalResourceObject("Messages", "Text_Unit_GB"));
                // DeviceName and Name are URL-encoded, which encodes any '|' they contain, so
                // UpdateExtendDiskSetting's split on '|' still yields the four fields in order.
                item.action = setting.UniqueId + "|" + HttpUtility.UrlEncode(setting.DeviceName) + "|" + setting.DiskPartitionId.ToString() + "|" + HttpUtility.UrlEncode(setting.Name);
                results.Add(item);
            }

        }

        return results.ToArray();
    }
}
