/*
 * Answers requests from a virtual machine server detail view. Page_Load reads "id" and "action"
 * and sends each action to a handler. Handlers act through manager interfaces, which are looked up
 * by type name, and many of them reply with a Hashtable serialized to JSON. The nested table
 * models turn machine, datastore, switch, port group and LUN objects into cells. Several built
 * views are saved by key, so later requests such as the periodic refresh can reuse their page size
 * and visible rows. Row ids carry identifiers, for example port group rows as "<vlan guid>_<switch
 * guid>", which later edit and delete requests split apart again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Web.Util;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.UniversalConnector;
using log4net;
using Machine = ZenvoNor.Model.Machine;



/**
 * 虚拟机详细信息管理Action
 * 
 */
public partial class Virtual_Action_VMServerDetailAction : SSCPage
{
    /// <summary>
    /// Logger named after the page type's short name; GetSwitchByID uses it just before it throws
    /// SSCWebException.
    /// </summary>
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Virtual_Action_VMServerDetailAction).Name);

    /// <summary>
    /// Key for the manager host name in the Hashtable that BasicInfoTableModel.InitVMSManagerInfo
    /// builds; the nested model reads these outer constants directly.
    /// </summary>
    private const string VMSMANAGER_ADDRESS = "VmsMachineManagerAddress";

    /// <summary>
    /// Key for the manager product name in the same Hashtable; it is always present, with an empty
    /// string when no manager is found.
    /// </summary>
    private const string VMSMANAGER_PRODUCTNAME = "VmsMachineManagerProductName";

    /// <summary>
    /// Key for the manager version in the same Hashtable; it is filled the same way as the product
    /// name.
    /// </summary>
    private const string VMSMANAGER_VERSION = "VmsMachineManagerVersion";

    /// <summary>
    /// Assigned only inside the id-present branch of Page_Load, so every handler that uses it
    /// relies on that branch having run; UpdateResourceInfo and the nested models fetch their own
    /// instance instead.
    /// </summary>
    private IVMManager vmManager;
    /// <summary>
    /// Assigned on every request, before the id check, so all port group, switch and VLAN helpers
    /// can use it.
    /// </summary>
    private INetworkDeviceManager networkManager;

    /// <summary>
    /// 处理请求
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resolved before the id check; every port group helper below depends on this field.
        networkManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;

        // Without an id the request writes nothing, even for actions that mainly read other
        // parameters.
        if (Request["id"] != null)
        {
            vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            // Shared result map for the branches that reply with JSON. Helpers add keys with
            // Hashtable.Add, which throws on a duplicate key, so each key can be added only once
            // per request. The show and delete branches build their own map and do not use this
            // one.
            Hashtable serializerData = new Hashtable();
            string action = Request["action"];

            // An unknown or missing action matches no case and writes nothing. Operation-only
            // branches such as startup, shutdown, deletevms and reconnect also leave the response
            // empty. The VM-level operations call InitPage afterward, so the client gets the whole
            // refreshed view.
            switch (action)
            {
                //定时刷新
                case "regularlyupdate":
                    // RegularlyUpdate compares the running VM list saved in session with a fresh
                    // build and returns the update info that is serialized here.
                    serializerData = RegularlyUpdate();
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    break;

                case "show":
                    InitPage();
                    break;

                case "delete":
                    // vmid holds the selected VM ids. ActionDelete skips the manager call when
                    // there are none, but the unused list is still rendered.
                    Guid[] vmIdTodelete = SSCUtility.StringToGuidArray(Request["vmid"]);
                    ActionDelete(vmIdTodelete);
                    // After a delete only the unused VM list is sent back, not the whole page.
                    initUnusedVMListTable();
                    
                    break;

                case "deleteTemplate":
                    // templatesToBeDelete is a comma-separated id list. The template table is then
                    // rebuilt for the same server, so the JSON shows the list after the deletion.
                    ActionDeleteTemplate(Request["templatesToBeDelete"]);
                    Guid currentVMSId1 = SSCUtility.StringToGuid(Request["id"]);
                    SoftwareDetail[] templates1 = vmManager.EnumerateTemplateByVMServerId(currentVMSId1);
                    InitTemplateListInfoTable(currentVMSId1, templates1, serializerData);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    break;

                //启动虚拟机服务器
                case "startup":
                    StartupCurrentVMServer();
                    break;

                //重启虚拟机服务器
                case "restart":
                    RestartCurrentVMServer();
                    break;
                //关闭虚拟机服务器
                case "shutdown":
                    ShutdownCurrentVMServer();
                    break;
                case "startupSelectedVM":
                    StartupSelectedVM();
                    InitPage();
                    break;

                case "restartSelectedVM":
                    RestartSelectedVM();
                    InitPage();
                    break;

                case "suspendSelectedVM":
                    SuspendSelectedVM();
                    InitPage();
                    break;

                case "shutdownSelectedVM":
                    ShutdownSelectedVM();
                    InitPage();
                    break;
                //删除虚拟机服务器
                case "deletevms":
                    DeleteVMServer();
                    break;
                //刷新服务器
                case "updateResourceInfo":
                    UpdateResourceInfo();
                    break;
                //刷新机器
                case "refreshMachine":
                    // Queues a refresh of the machine's basic data with the default priority; no
                    // response body is written.
                    MachineUtility.RefreshMachine(Request["id"], CollectTargetMap.MachineBasicSets, CollectPriority.Default, true);
                    break;
                //重新接続机器
                case "reconnect":
                    ReconnectVirtualMachineServer();
                    break; ;
                // The power, reset, job, error and maintenance cases prefixed with "vm" act on the
                // VMs listed in vmId and then resend the page through InitPage. The unprefixed
                // jobreset, errorrelease and maintenance cases further down act on the server in
                // id and write nothing.
                case "poweron":
                    PowerOnVM();
                    InitPage();
                    break;
                case "poweroff":
                    PowerOffVM();
                    InitPage();
                    break;
                case "reset":
                    ResetVM();
                    InitPage();
                    break;
                case "vmjobreset":
                    ResetVMJobStatus();
                    InitPage();
                    break;
                case "vmerrorrelease":
                    ReleaseVMError();
                    InitPage();
                    break;
                case "vmmaintenanceon":
                    SetVMMaintenanceStatus(true);
                    InitPage();
                    break;
                case "vmmaintenanceoff":
                    SetVMMaintenanceStatus(false);
                    InitPage();
                    break;
                case "jobreset":
                    ResetVMServerJobStatus();
                    break;
                case "errorrelease":
                    ReleaseVMServerError();
                    break;
                case "maintenanceon":
                    SetVMServerMaintenanceStatus(true);
                    break;
                case "maintenanceoff":
                    SetVMServerMaintenanceStatus(false);
                    break;

                // The show cases fill the port group dialog data. Add, edit and delete change the
                // VLAN first and then resend the list through RefreshPortGroupListInfo, which also
                // writes the response.
                case "showaddportgroup":
                    ShowAddPortGroup(serializerData);
                    break;
                case "showeditportgroup":
                    ShowEditPortGroup(serializerData);
                    break;
                case "showprivatevlan":
                    ShowPrivateVlan(serializerData);
                    break;
                case "addportgroup":
                    AddPortGroup(serializerData);
                    RefreshPortGroupListInfo(serializerData);
                    break;
                case "editportgroup":
                    EditPortGroup(serializerData);
                    RefreshPortGroupListInfo(serializerData);
                    break;
                case "deleteportgroup":
                    DeletePortGroupList();
                    RefreshPortGroupListInfo(serializerData);
                    break;
                case "luntagedit":
                    // EditLunTag only puts the rebuilt LUN table into serializerData; writing the
                    // JSON is left to this branch.
                    EditLunTag(serializerData);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    break;
                //check the file type under the virtual machine server
                case "checkfiletype":
                    // Replies with canimportvm, a string flag that tells whether the server offers
                    // any importable virtual machine format.
                    Guid currentVMSId = SSCUtility.StringToGuid(Request["id"]);
                    CheckFileType(currentVMSId, serializerData);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    break;

                case "getSscAppMachineName":
                    // When selected is non-empty it is split into machine ids; otherwise the
                    // page's own id is looked up alone. The request's id, actionType and table are
                    // echoed back, so the client can tell which request the answer belongs to.
                    string[] sscAppNames = null;
                    if (!String.IsNullOrEmpty(Request["selected"]))
                    {
                        sscAppNames = SSCUtility.StringSplit(Request["selected"]);
                    }
                    else
                    {
                        sscAppNames = new string[]{Request["id"]};
                    }
                    serializerData.Add("SscAppName", MachineUtility.GetMachineNameByMachineIdTypeSscApp(sscAppNames));
                    serializerData.Add("Sscid", Request["id"]);
                    serializerData.Add("actionType", Request["actionType"]);
                    serializerData.Add("table", Request["table"]);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    break;
                case "eventinfo":
                    // Builds the event table for one machine. A statustype of exactly
                    // "HardwareStatus" selects hardware events; any other value, including a
                    // missing one, selects execute status events, the two kinds
                    // OperationInfoTableModel links to.
                    Guid machineId = SSCUtility.StringToGuid(Request["machineid"]);
                    StatusType statustype = StatusType.None;
                    if (Request["statustype"] == "HardwareStatus")
                    {
                        statustype = StatusType.HardwareStatus;
                    }
                    else
                    {
                        statustype = StatusType.ExecuteStatus;
                    }
                    serializerData.Add("eventinfotable", MachineUtility.InitEventInfoTable(machineId, statustype));
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    break;
            }
        }
    }

    /// <summary>
    /// Last step of adding, editing or deleting a port group: rebuilds the list for the server in
    /// id and writes the JSON. bool.Parse throws when isShowPortGroup is missing or is not
    /// "true"/"false", so the client must always send it.
    /// </summary>
    private void RefreshPortGroupListInfo(Hashtable serializerData)
    {
        Guid vmsId = SSCUtility.StringToGuid(Request["id"]);
        bool isShowPortGroup = bool.Parse(Request["isShowPortGroup"]); 
        serializerData.Add("isShowPortGroup", isShowPortGroup);
        serializerData.Add("portgrouplist", CreatePortGroupTableView(vmsId, isShowPortGroup));
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Fills the add dialog with a combobox of every virtual switch on the server and with the
    /// private VLAN pairs of the first distributed switch found. With no distributed switch the id
    /// stays Guid.Empty, GetPrivateVlanId returns nothing, and the VLAN combobox is empty.
    /// </summary>
    private void ShowAddPortGroup(Hashtable serializerData)
    {
        Guid dvSwitchId = Guid.Empty;
        //为portgroup 添加设备交换机
        NetworkDevice[] networkDeviceArray = networkManager.EnumerateVirtualSwitchByVMServerId(SSCUtility.StringToGuid(Request["id"]));

        for (int i = 0; i < networkDeviceArray.Length; i++)
        {
            if (networkDeviceArray[i].Type.Equals(NetworkDeviceType.DistributedVirtualSwitch))
            {
                dvSwitchId = networkDeviceArray[i].Identifier;
                // Only the first distributed switch supplies the initial pair list;
                // ShowPrivateVlan builds the list for any other switch id.
                break;
            }
        }
        serializerData.Add("switchcombobox", InitVirtualSwitchComBox(networkDeviceArray));
        serializerData.Add("vlanidcombobox", CreateVlanIdCombobox(dvSwitchId, null));

        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private void ShowPrivateVlan(Hashtable serializerData)
    {
        // switchIdentifier has the "<switch guid>_<type name>" form that InitVirtualSwitchComBox
        // puts in each item's action, so element 0 is the guid.
        string [] str = SSCUtility.StringSplit(Request["switchIdentifier"], '_');
        Guid dvSwitchid = SSCUtility.StringToGuid(str[0]);
        serializerData.Add("vlanidcombobox", CreateVlanIdCombobox(dvSwitchid, null));
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }


    /// <summary>
    /// Creates a new VLAN port group from the dialog fields on the chosen switch; the response is
    /// written afterward by RefreshPortGroupListInfo.
    /// </summary>
    private void AddPortGroup(Hashtable serializerData)
    {
        DeviceVlan deviceVlan = new DeviceVlan();
        deviceVlan.Name = Request["portgroupname"];
        string vlantype = Request["vlancombobox"];
        // New port groups always carry the VirtualMachine flag, so
        // GetPortGroupDisableCheckboxFlags leaves their checkbox enabled and
        // PortGroupInfoTableModel gives them an edit link.
        deviceVlan.PortGroupType = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine;
        // The switchcombobox value is "<switch guid>_<type>", so element 0 is the guid.
        string switchId = SSCUtility.StringSplit(Request["switchcombobox"], '_')[0];

        //设置vlan 信息
        if (vlantype == "vlan")
        {
            // vlancombobox is "vlan", "private" or anything else, the same strings
            // GetVlanTypeString produces. For a plain VLAN the id is parsed from the free-text
            // vlanid field.
            string vlantxt = Request["vlanid"];
            deviceVlan.Type = VlanType.Vlan;
            deviceVlan.VlanId = SSCUtility.ParseStringToInt(vlantxt);
        }
        else if (vlantype == "private")
        {
            deviceVlan.Type = VlanType.Private;
            // The chosen pair has the "(primary,secondary)" form built by GetPrivateVlanId.
            // Element 0 still starts with the opening parenthesis and element 1 still ends with
            // the closing one.
            string [] str = SSCUtility.StringSplit(Request["vlanidcombobox"]);
            // Worked example for "(10,20)": "(10" without its first character gives 10, and "20)"
            // without its last character gives 20.
            deviceVlan.VlanId = SSCUtility.ParseStringToInt(str[0].Substring(1, str[0].Length - 1));
            deviceVlan.SecondaryId = SSCUtility.ParseStringToInt(str[1].Substring(0, str[1].Length - 1));
        }
        else
        {
            // Any other choice stores VlanType.Unknown and sets no ids.
            deviceVlan.Type = VlanType.Unknown;
        }

        // The identifier is assigned here, before CreateVLAN is called, rather than by the
        // manager.
        deviceVlan.Identifier = Guid.NewGuid();
        networkManager.CreateVLAN(deviceVlan, null, SSCUtility.StringToGuid(switchId));
    }

    /// <summary>
    /// Loads the stored VLAN, overwrites only its type and ids from the form, and saves it against
    /// the switch taken from the row id; Name and PortGroupType keep their stored values.
    /// </summary>
    private void EditPortGroup(Hashtable serializerData)
    {
        string currentVlanId = Request["vlanIdentifier"];
        DeviceVlan deviceVlan = networkManager.QueryVLAN(SSCUtility.StringToGuid(currentVlanId));
        // "vlanAndSwitchId" is a port group row id, "<vlan guid>_<switch guid>". Element [1] is
        // the switch guid.
        string switchId = SSCUtility.StringSplit(Request["vlanAndSwitchId"],'_')[1];
        string vlantype = Request["vlancombobox"];
        //设置vlan 信息
        if (vlantype == "vlan")
        {
            string vlantxt = Request["vlanid"];
            deviceVlan.Type = VlanType.Vlan;
            deviceVlan.VlanId = SSCUtility.ParseStringToInt(vlantxt);
        }
        else if (vlantype == "private")
        {
            deviceVlan.Type = VlanType.Private;
            string[] str = SSCUtility.StringSplit(Request["vlanidcombobox"]);
            // Parses the same "(primary,secondary)" format as AddPortGroup, but by removing the
            // parentheses: "(10" becomes 10 and "20)" becomes 20.
            deviceVlan.VlanId = SSCUtility.ParseStringToInt(str[0].Replace("(",""));
            deviceVlan.SecondaryId = SSCUtility.ParseStringToInt(str[1].Replace(")", ""));
        }
        else
        {
            // Saving with the dialog type "none" resets the VLAN's type to Unknown.
            deviceVlan.Type = VlanType.Unknown;
        }

        networkManager.UpdateVLAN(deviceVlan,null,SSCUtility.StringToGuid(switchId));
    }

    private void DeletePortGroupList()
    {
        // Each selected row id is "<vlan guid>_<switch guid>" (see SetPortGroupInfoTableRowId).
        // Only the VLAN part is kept, so rows from several switches go in one DeleteVLAN call with
        // Guid.Empty as the switch argument.
        string[] vlanAndSwitchIdArrayToBeDeleted = SSCUtility.StringSplit(Request["portGroupsToBeDeleted"]);
        int size = vlanAndSwitchIdArrayToBeDeleted.Length;
        string[] vlanIdArrayToBeDeleted = new string[size];
        for (int i = 0; i < size; i++)
        {
            vlanIdArrayToBeDeleted[i] = SSCUtility.StringSplit(vlanAndSwitchIdArrayToBeDeleted[i], '_')[0];
        }
        Guid[] vlanIdToBeDeleted = SSCUtility.StringArrayToGuidArray(vlanIdArrayToBeDeleted);
        networkManager.DeleteVLAN(vlanIdToBeDeleted, System.Guid.Empty);
    }

    /// <summary>
    /// Builds the paged port group list and saves it in session state under "portgrouplisttable".
    /// GetCurrentPageSize works out the page size from portgrouppagesizes and the
    /// VMSDetail.PortGroupList.PageSizes setting.
    /// </summary>
    private SSCTableView CreatePortGroupTableView(Guid vmsId, bool isShowPortGroup)
    {
        VlanDetail[] dvPortList = networkManager.EnumerateVlanlDetailByVMServerId(vmsId);

        int maxRow = SSCUtility.GetCurrentPageSize(Request["portgrouppagesizes"],
                                                "Virtual", "VMSDetail.PortGroupList.PageSizes");
        int column = 0;
        if (isShowPortGroup)
        {
            // With 6 columns PortGroupInfoTableModel also renders column 5, the edit link. With 5
            // columns that column is left out, so editing is offered only when InitPage sets
            // isShowPortGroup.
            column = 6;
        }
        else
        {
            column = 5;
        }
        PortGroupInfoTableModel tableModel = new PortGroupInfoTableModel(column, this);
        // Row ids and checkbox flags are arrays parallel to dvPortList, index for index.
        tableModel.SetObjects(dvPortList, SetPortGroupInfoTableRowId(dvPortList), GetPortGroupDisableCheckboxFlags(dvPortList));
        // The list starts out ordered on column 0, the port group name.
        tableModel.Sort(0, true);
        SSCTableView tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);
        SSCUtility.SaveDetailTableView(tableView, "portgrouplisttable");
        return tableView;
    }

    /// <summary>
    /// Fills the edit dialog for one port group with its name, type string, VLAN id or private pair
    /// list, and a combobox holding only the owning switch. GetSwitchByID throws when switchId is
    /// empty or unknown, so the JSON is written only for an existing switch.
    /// </summary>
    private void ShowEditPortGroup(Hashtable serializerData)
    {

        //Get switch by ID
        Guid switchId = SSCUtility.StringToGuid(Request["switchId"]);
        string vlanId = Request["vlanIdentifier"];
        DeviceVlan deviceVlan = networkManager.QueryVLAN(SSCUtility.StringToGuid(vlanId));
        serializerData.Add("portgroupname", deviceVlan.Name);

        serializerData.Add("type", GetVlanTypeString(deviceVlan.Type));

        if (deviceVlan.Type == VlanType.Private)
        {//If the vlan type is private VLAN.
            // For a private VLAN the free-text id stays blank and the pair combobox holds the
            // value, with the current pair preselected.
            serializerData.Add("vlanid", "");
            serializerData.Add("vlanidcombobox", CreateVlanIdCombobox(switchId, deviceVlan));
        }
        else
        {
            // Other types show the numeric id; passing Guid.Empty gives an empty pair combobox.
            serializerData.Add("vlanid", deviceVlan.VlanId.ToString());
            serializerData.Add("vlanidcombobox", CreateVlanIdCombobox(Guid.Empty, null));
        }
        serializerData.Add("vlanIdentifier", SSCUtility.GuidToString(deviceVlan.Identifier));
        NetworkDevice[] switchArray = GetSwitchByID(switchId);
        if (switchArray != null && switchArray.Length > 0)
            serializerData.Add("switchcombobox", InitVirtualSwitchComBox(switchArray));
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

   private string GetVlanTypeString(VlanType type)
    {
        // Maps a VlanType to the dialog's combobox value. Port and Vlan both become "vlan", so
        // saving an edited Port-type group stores VlanType.Vlan. Trunk and any other type become
        // "none", which AddPortGroup and EditPortGroup turn into VlanType.Unknown.
        switch (type)
        {
            case VlanType.Port:
                return "vlan";
            case VlanType.Vlan:
                return "vlan";
            case VlanType.Private:
                return "private";
            case VlanType.Trunk:
            default:
                return "none";
        }//end swith;
    }

    private NetworkDevice[] GetSwitchByID(Guid id)
    {
        // Guid.Empty and an empty query result both log an error and throw SSCWebException with
        // the localized Msg_Error_NoExsit message; on success the found devices come back as an
        // array.
        if (id == Guid.Empty)
        {
            logger.Error("Can not get the specified switch.");
            throw new SSCWebException((string)GetGlobalResourceObject("Messages", "Msg_Error_NoExsit"));
        }
        NetworkDeviceCollection result = networkManager.QueryNetworkDevice(new Guid[] { id });
        if (result.Count <= 0)
        {
            logger.Error("Can not get the specified switch." + Request["id"]);
            throw new SSCWebException((string)GetGlobalResourceObject("Messages", "Msg_Error_NoExsit"));
        }
        return result.ToArray();
    }

    private SSCMenu InitVirtualSwitchComBox(NetworkDevice[] switchArray)
    {
        // Each item's id is the switch guid and its action is "<guid>_<type name>", for example
        // "<guid>_DistributedVirtualSwitch". AddPortGroup and ShowPrivateVlan split that value on
        // '_' and keep element 0.
        SSCMenu comboBox = new SSCMenu();
        comboBox.id = "switchcombobox";
        
        foreach (NetworkDevice dvSwitch in switchArray)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.name = dvSwitch.Name;
            item.id = SSCUtility.GuidToString(dvSwitch.Identifier);
            item.action = string.Format("{0}_{1}", SSCUtility.GuidToString(dvSwitch.Identifier),dvSwitch.Type.ToString());
            comboBox.Add(item);
        }
        return comboBox;
    }

    /// <summary>
    /// 初使化private vlanId Combo
    /// </summary>
    /// <param name="dvSwitchId">交换机ID</param>
    /// <param name="vlan">选中项初使化</param>
    /// <returns>私有vlanId Combo</returns>
    private SSCMenu CreateVlanIdCombobox(Guid dvSwitchId, DeviceVlan vlan)
    {
        // Each item uses the pair text as its name, id and action. The current pair is formatted
        // the same way, e.g. VlanId 10 and SecondaryId 20 give "(10,20)", so an exact string match
        // marks it selected; with vlan null nothing is selected.
        String[] vlanIds = GetPrivateVlanId(dvSwitchId);
        string selected = "";
        if (vlan != null) selected = string.Format("({0},{1})", vlan.VlanId.ToString(), vlan.SecondaryId.ToString());
        SSCMenu comboBox = new SSCMenu();
        comboBox.id = "vlanidcombobox";
        foreach (string p_vlan in vlanIds)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.name = p_vlan;
            if (selected.Equals(p_vlan)) { item.selected = true; }
            item.id = p_vlan;
            item.action = p_vlan;
            comboBox.Add(item);
        }
        return comboBox;
    }

    /// <summary>
    /// 根据交换机ID获取Private Vlan ID信息
    /// </summary>
    /// <param name="dvSwitchId">交换机ID</param>
    /// <returns>Private Vlan ID信息</returns>
	private string[] GetPrivateVlanId(Guid dvSwitchId)
    {
        List<string> result = new List<string>();
        // Guid.Empty means no switch: the manager is not called and an empty array comes back,
        // which callers use to get an empty combobox.
        if (!dvSwitchId.Equals(Guid.Empty))
        {
            PrivateVlan[] vlans = networkManager.EnumeratePrivateVlanBySwitchId(dvSwitchId);
            foreach (PrivateVlan aPrivateVlan in vlans)
            {
                result.Add(string.Format("({0},{1})", aPrivateVlan.PrimaryId.ToString(), aPrivateVlan.SecondaryId.ToString()));
            }//end for each;
        }
        return result.ToArray();
    }


    private bool[] GetPortGroupDisableCheckboxFlags(VlanDetail[] networks)
    {
        List<bool> result = new List<bool>();
        foreach (VlanDetail aDetail in networks)
        {
            // One flag per port group, parallel to the rows: true, meaning the checkbox is
            // disabled, when PortGroupType lacks the VirtualMachine flag.
            result.Add(!((aDetail.DeviceVlan.PortGroupType & NetworkType.VirtualMachine) == NetworkType.VirtualMachine));
        }
        return result.ToArray();
    }


    private void InitPortGroupInfo(Hashtable serializerData, Guid vmsId, bool isShowPortGroup){
        // Adds the port group list and its page size selector for InitPage; the selector keeps the
        // portgrouppagesizes value from the request.
        serializerData.Add("portgrouplist", CreatePortGroupTableView(vmsId, isShowPortGroup));
        serializerData.Add("portgrouppagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("portgrouppagesizes", Request["portgrouppagesizes"],
                                                        "Virtual", "VMSDetail.PortGroupList.PageSizes"));
    }


    private void PowerOnVM()
    {
        // vmId may name several VMs; SSCUtility.StringToGuidArray converts it, and the manager
        // gets them all in one call.
        Guid[] vmIds = SSCUtility.StringToGuidArray(Request["vmId"]);
        vmManager.PowerOnMachine(vmIds);
    }

    private void PowerOffVM()
    {
        // Same vmId handling as PowerOnVM, with the whole array passed to PowerOffMachine.
        Guid[] vmIds = SSCUtility.StringToGuidArray(Request["vmId"]);
        vmManager.PowerOffMachine(vmIds);

    }

    private void ResetVM()
    {
        // Same vmId handling; ResetMachine receives the whole array at once.
        Guid[] vmIds = SSCUtility.StringToGuidArray(Request["vmId"]);
        vmManager.ResetMachine(vmIds);
    }

    private void ResetVMJobStatus()
    {
        // Clears the execute status of the selected VMs through the group manager, which is looked
        // up on every call rather than kept in a field.
        Guid[] vmIds = SSCUtility.StringToGuidArray(Request["vmId"]);
        IGroupManager groupManager
        = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        groupManager.ResetExecuteStatus(vmIds);
    }

    private void ReleaseVMError()
    {
        // Clears the hardware status of the selected VMs, the status that OperationInfoTableModel
        // links to cause events when Degraded or Faulted.
        Guid[] vmIds = SSCUtility.StringToGuidArray(Request["vmId"]);
        IGroupManager groupManager
        = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        groupManager.ResetHardwareStatus(vmIds);
    }

    private void SetVMMaintenanceStatus(bool maintenanceOn)
    {
        Guid[] vmIds = SSCUtility.StringToGuidArray(Request["vmId"]);
        IGroupManager groupManager
        = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Maps the flag to MaintenanceStatus.On or Off for every selected VM.
        if (maintenanceOn)
        {
            groupManager.SetMaintenanceMode(vmIds, MaintenanceStatus.On);
        }
        else
        {
            groupManager.SetMaintenanceMode(vmIds, MaintenanceStatus.Off);
        }
    }

    private void ResetVMServerJobStatus()
    {
        // Same reset as ResetVMJobStatus, applied to the server in id, wrapped in a one-element
        // array.
        Guid vmsId = SSCUtility.StringToGuid(Request["id"]);
        IGroupManager groupManager
        = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        groupManager.ResetExecuteStatus(new Guid[] { vmsId });
    }

    private void ReleaseVMServerError()
    {
        // Same as ReleaseVMError, but only for the server named by id.
        Guid vmsId = SSCUtility.StringToGuid(Request["id"]);
        IGroupManager groupManager
        = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        groupManager.ResetHardwareStatus(new Guid[] { vmsId });
    }

    private void SetVMServerMaintenanceStatus(bool maintenanceOn)
    {
        // Maintenance switch for the server itself; the VM-level variant reads vmId instead of id.
        Guid vmsId = SSCUtility.StringToGuid(Request["id"]);
        IGroupManager groupManager
        = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        if (maintenanceOn)
        {
            groupManager.SetMaintenanceMode(new Guid[] { vmsId }, MaintenanceStatus.On);
        }
        else
        {
            groupManager.SetMaintenanceMode(new Guid[] { vmsId }, MaintenanceStatus.Off);
        }
    }

    /// <summary>
    /// 重新接続虚拟机服务器
    /// </summary>
    private void ReconnectVirtualMachineServer()
    {
        // id goes through StringToGuidArray, and the resulting array goes to
        // ConnectVirtualMachineServer in one call.
        Guid[] vmsmids = SSCUtility.StringToGuidArray(Request["id"]);
        vmManager.ConnectVirtualMachineServer(vmsmids);
    }

    /// <summary>
    /// 刷新服务器
    /// </summary>
    private void UpdateResourceInfo()
    {
        // Refreshes the server's data through its managing manager: IVMManager maps the server id
        // to that manager, and the manager's Identifier is what the link manager collects.
        Guid currentId = SSCUtility.StringToGuid(Request["id"]);
        // This local IVMManager hides the field of the same name inside this method.
        IVMManager vmManager
        = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        ZenvoNor.Model.Manager manager = vmManager.GetVMServerManagerByVmsMachineId(currentId);
        ILinkManagerManager linkManagerMgr =
                SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name)
                    as ILinkManagerManager;

        linkManagerMgr.CollectManager(new System.Guid[] { manager.Identifier });
    }

    /// <summary>
    /// 初始化未使用的虚拟机
    /// </summary>
    private void initUnusedVMListTable(){
        // A fresh map is built here, so after a delete only StoppedVMList and
        // StoppedVMListPageSize are sent.
        Hashtable serializerData = new Hashtable();
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        Guid vmsMachineId = SSCUtility.StringToGuid(Request["id"]);
        MachineDetailCollection detailCol = machineManager.EnumerateMachineDetailByVMServerMachineId(vmsMachineId);
        // DispatchVirtualMachine splits the server's VMs into collections; index 1 is the one
        // InitPage also renders as the unused list.
        VirtualMachineDetailCollection[] machines = MachineUtility.DispatchVirtualMachine(detailCol);
        InitUnusedVMInfo(serializerData, machines[1]);


        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }
    /// <summary>
    /// 初始化虚拟服务器详细信息 
    /// </summary>
    private void InitPage()
    {
        // Builds the whole detail view in a fresh map: flags, basic and operation tables, running,
        // unused and master VM lists, templates, port groups, switches, datastores and LUNs. Each
        // helper adds its own keys, so two helpers writing the same key would make Hashtable.Add
        // throw.
        Hashtable serializerData = new Hashtable();
        Guid vmsId = SSCUtility.StringToGuid(Request["id"]);
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        Machine currentMachine = machineManager.QueryMachine(vmsId);
        // Port group editing is shown when the machine type carries any of the HyperV, VMware or
        // Kvm flags; the same flag decides whether CreatePortGroupTableView renders 6 or 5
        // columns.
        bool isShowPortGroup = ((currentMachine.Type & MachineType.HyperV) == MachineType.HyperV)
                                        || ((currentMachine.Type & MachineType.VMware) == MachineType.VMware)
            || ((currentMachine.Type & MachineType.Kvm) == MachineType.Kvm);
        serializerData.Add("isShowPortGroup", isShowPortGroup);
        // View paths keyed by ViewType; the table models read the ResourceView and GroupView
        // entries for their link texts and use an empty text when an entry is missing.
        Dictionary<ViewType, string> fullPath = machineManager.GetMachineViewPath(vmsId);

        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
        serializerData.Add("isMaintenanceOn", MaintenanceStatus.On == currentMachine.MaintenanceStatus);
        MachineDetail vmsDetail = machineManager.GetMachineDetailByMachineId(vmsId);
        serializerData.Add("BasicInfoTable", InitBasicInfoTable(vmsDetail, fullPath));
        serializerData.Add("OperationInfoTable", InitOperationInfoTable(vmsDetail, fullPath));

        MachineDetailCollection detailCol = machineManager.EnumerateMachineDetailByVMServerMachineId(vmsId);
        // Index 0 feeds the running list and index 1 the unused list; the master list comes from
        // the Master sub-type filter of the same detail collection.
        VirtualMachineDetailCollection[] machines = MachineUtility.DispatchVirtualMachine(detailCol);
        VirtualMachineDetailCollection templates = MachineUtility.DispatchVirtualMachineBySubType(detailCol, MachineSubType.Master);
        InitRunningVMInfo(serializerData, machines[0]);
        InitUnusedVMInfo(serializerData, machines[1]);
        InitMasterVMInfo(serializerData, templates);

        // The template table comes from the VM manager's template list rather than from the
        // machine detail collection.
        SoftwareDetail[] templates1 = vmManager.EnumerateTemplateByVMServerId(vmsId);
        InitTemplateListInfoTable(vmsId, templates1, serializerData);
        //init the port group table.
        InitPortGroupInfo(serializerData, vmsId, isShowPortGroup);

        serializerData.Add("VirtualSwitchinfoTable", InitVirtualSwitchInfoTable(vmsId));

        serializerData.Add("VMFSInfoTable", InitVMFSInfoTable(vmsId, currentMachine.Type));

        // isXenManager and isVirtualCenter come from the type of the manager that manages this
        // server.
        ZenvoNor.Model.Manager manager = machineManager.GetVirtualManagerByVMServerMachineId(vmsId);
        serializerData.Add("isXenManager", ManagerType.XenManager == manager.Type);
        serializerData.Add("isVirtualCenter", ManagerType.VirtualCenter == manager.Type);
        // Both this selector and InitLunListTable read the LUN page size from maxRow, so they stay
        // in step.
        serializerData.Add("lunlistpagesizecombobox",SSCUtility.CreatePageSizeSelectComboBox("lunlistpagesizecombobox", Request["maxRow"],
                                                      "Virtual", "VMSDetail.LunListInfo.PageSizes"));
        serializerData.Add("lunlisttable", InitLunListTable(vmsId));
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// 初始化虚拟机服务器基本信息
    /// </summary>
    /// <param name="vms">虚拟机服务器详细</param>
    private SSCObjectTableView InitBasicInfoTable(MachineDetail vms, Dictionary<ViewType, string> fullPath)
    {
        // The model gets the page and the view paths; the table view wraps this single
        // MachineDetail.
        BasicInfoTableModel tableModel = new BasicInfoTableModel(this, fullPath);
        tableModel.SetObject(vms);
        return new SSCObjectTableView() { tableModel = tableModel };
    }

    /// <summary>
    /// 运行信息
    /// </summary>
    private SSCObjectTableView InitOperationInfoTable(MachineDetail vms, Dictionary<ViewType, string> fullPath)
    {
        // Builds the status table the same way, from the same MachineDetail and view paths.
        OperationInfoTableModel tableModel = new OperationInfoTableModel(fullPath);
        tableModel.SetObject(vms);
        return new SSCObjectTableView() { tableModel = tableModel };
    }

    /// <summary>
    /// 初始化虚拟格式化信息表格
    /// </summary>
    private SSCTableView InitVMFSInfoTable(Guid vmsId, MachineType machineType)
    {
        DatastoreDetail[] vmfsList = vmManager.EnumerateDatastoreDetailByVMServerMachineId(vmsId);
        SSCTableView tableView = new SSCTableView();
        // A null datastore list gives an empty SSCTableView; the 7 columns match cases 0 to 6 of
        // VMFSInfoTableModel.ConvertToCell.
        if (vmfsList != null)
        {
            VMFSInfoTableModel tableModel = new VMFSInfoTableModel(7, vmsId, machineType);
            tableModel.SetObjects(vmfsList, GetRowIds(vmfsList));
            tableModel.Sort(0, true);
            tableView = SSCUtility.CreateSSCTableView(tableModel);
        }
        return tableView;
    }

    private string[] GetRowIds(DatastoreDetail[] vmfsList)
    {
        List<string> list = new List<string>();
        foreach (DatastoreDetail aVmfs in vmfsList)
        {
            // Row ids are datastore guids in "N" form (32 hex digits, no hyphens); entries without
            // a Datastore get no id.
            if (aVmfs.Datastore != null)
            {
                list.Add(aVmfs.Datastore.Identifier.ToString("N"));
            }
        }
        return list.ToArray();
    }

    private SSCTableView InitVirtualSwitchInfoTable(Guid vmsId)
    {
        NetworkDevice[] virtualSwitchArray = networkManager.EnumerateVirtualSwitchByVMServerId(vmsId);
        // A null switch array gives an empty view; the 3 columns are name, connected address and
        // switch type.
        if (virtualSwitchArray != null)
        {
            VirtualSwitchInfoTableModel tableModel = new VirtualSwitchInfoTableModel(3);
            tableModel.SetObjects(virtualSwitchArray, SetVirtualSwitchInfoTableRowId(virtualSwitchArray));
            tableModel.Sort(0, true);
            return SSCUtility.CreateSSCTableView(tableModel);
        }
        return new SSCTableView();
    }

    private string[] SetVirtualSwitchInfoTableRowId(NetworkDevice[] virtualSwitchArray)
    {
        // Row ids are switch guids in "N" form, index for index with the array.
        string[] rowIds = new string[virtualSwitchArray.Length];
        for (int i = 0; i < virtualSwitchArray.Length; i++)
        {
            rowIds[i] = virtualSwitchArray[i].Identifier.ToString("N");
        }
        return rowIds;
    }

    private string[] SetPortGroupInfoTableRowId(VlanDetail[] vlanArray)
    {
        string[] rowIds = new string[vlanArray.Length];
        for (int i = 0; i < vlanArray.Length; i++)
        {
            // The row id format "<vlan guid>_<switch guid>" is parsed by DeletePortGroupList
            // (element 0) and EditPortGroup (element 1), so changing it breaks both.
            rowIds[i] = 
                string.Format("{0}_{1}", 
                          SSCUtility.GuidToString(vlanArray[i].DeviceVlan.Identifier),
                          SSCUtility.GuidToString(vlanArray[i].SwitchId));
        }
        return rowIds;
    }

    private void ActionDelete(Guid[] vmId)
    {
        // A null or empty selection skips the call, and only then is deletedisk not parsed;
        // otherwise bool.Parse throws when deletedisk is missing or not "true"/"false".
        if (vmId != null && vmId.Length > 0)
        {
            bool deleteDisk = bool.Parse(Request["deletedisk"]);
            vmManager.DeleteVirtualMachine(vmId, deleteDisk);
        }
    }

    /// <summary>
    /// 运行虚拟机
    /// </summary>
    private SSCTableView InitRunningVMInfo(Hashtable serializerData, VirtualMachineDetailCollection machines)
    {
        // Unlike the other lists, the running list takes its page size from the position saved in
        // session for "runningvmlist-content", not from the request.
        string maxRow = SSCUtility.GetTablePositionFromSession("runningvmlist-content", "maxrows");
        int maxRows = SSCUtility.GetCurrentPageSize(maxRow,
                                          "Virtual", "VMSDetail.RunningVMList.PageSizes");
        SSCTableView runningVMList = MachineUtility.CreateRunningVMListTable4VMSDetail(machines, maxRows);
        serializerData.Add("RunningVMList", runningVMList);
        serializerData.Add("RunningVMListPageSize", SSCUtility.CreatePageSizeSelectComboBox(
                                           "RunningVMpagesizes", maxRow, 
                                                      "Virtual", "VMSDetail.RunningVMList.PageSizes"));
        // Saved under "runningvmlist-content", the same key RegularlyUpdate reads back its visible
        // rows and page size from.
        SSCUtility.SaveDetailTableView(runningVMList, "runningvmlist-content", true);
        return runningVMList;
    }

    /// <summary>
    /// 未使用虚拟机
    /// </summary>
    private SSCTableView InitUnusedVMInfo(Hashtable serializerData, VirtualMachineDetailCollection machines)
    {
        // Page size and selector both come from the StoppedVMpagesizes request value; the view is
        // saved as "stoppedvmlist-content".
        int maxRows = SSCUtility.GetCurrentPageSize(Request["StoppedVMpagesizes"],
                                           "Virtual", "VMSDetail.UnusedVMList.PageSizes");
        SSCTableView stoppedVMList = MachineUtility.CreateUnusedVMListTable4VMSDetail(machines, maxRows);
        serializerData.Add("StoppedVMList", stoppedVMList);
        serializerData.Add("StoppedVMListPageSize", SSCUtility.CreatePageSizeSelectComboBox(
                                           "StoppedVMpagesizes", Request["StoppedVMpagesizes"],
                                                      "Virtual", "VMSDetail.UnusedVMList.PageSizes"));
        SSCUtility.SaveDetailTableView(stoppedVMList, "stoppedvmlist-content");
        return stoppedVMList;
    }

    /// <summary>
    /// 主虚拟机
    /// </summary>
    private SSCTableView InitMasterVMInfo(Hashtable serializerData, VirtualMachineDetailCollection machines)
    {
        // No request value is read: null is passed for both the page size and the selector,
        // leaving only the MasterVMList setting.
        int maxRows = SSCUtility.GetCurrentPageSize(null, "Virtual", "VMSDetail.MasterVMList.PageSizes");
        SSCTableView masterList = MachineUtility.CreateMasterVMListTable4VMSDetail(machines, maxRows);
        serializerData.Add("MasterVMList", masterList);
        serializerData.Add("MasterVMListPageSize", SSCUtility.CreatePageSizeSelectComboBox(
                                           "MasterVMpagesizes", null, "Virtual", "VMSDetail.MasterVMList.PageSizes"));
        SSCUtility.SaveDetailTableView(masterList, "mastervmlist-content");
        return masterList;
    }

    private void InitTemplateListInfoTable(Guid vmsId, SoftwareDetail[] templates, Hashtable serializerData)
    {
        int maxRows = SSCUtility.GetCurrentPageSize(Request["templatepagesizes"],
                                                    "Virtual", "VMSDetail.TemplateList.PageSizes");
        // Built for the "vmsdetail" context with the server id, and saved as "templatelisttable"
        // after its page size selector is added.
        SSCTableView tableView = MachineUtility.CreateTemplateListTableView(templates, false, maxRows,"vmsdetail", vmsId);
        serializerData.Add("templatelist", tableView);
        serializerData.Add("templatepagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("templatepagesizes", Request["templatepagesizes"],
                                                      "Virtual", "VMSDetail.TemplateList.PageSizes"));
        SSCUtility.SaveDetailTableView(tableView, "templatelisttable");
    }

    /// <summary>
    /// 启动虚拟机服务器
    /// </summary>
    private void StartupCurrentVMServer()
    {
        // Uses the Guid constructor directly, so a missing id throws ArgumentNullException and a
        // malformed one throws FormatException.
        Guid vmsmId = new Guid(Request["id"]);
        vmManager.StartupMachine(new Guid[] { vmsmId });
    }


    /// <summary>
    /// 重启虚拟机服务器
    /// </summary>
    private void RestartCurrentVMServer()
    {
        // Same direct Guid parsing as StartupCurrentVMServer; RebootMachine gets a one-element
        // array.
        Guid vmsmId = new Guid(Request["id"]);
        vmManager.RebootMachine(new Guid[] { vmsmId });
    }


    /// <summary>
    /// 关闭虚拟机服务器
    /// </summary>
    private void ShutdownCurrentVMServer()
    {
        // Same direct Guid parsing; ShutdownMachine gets a one-element array.
        Guid vmsmId = new Guid(Request["id"]);
        vmManager.ShutdownMachine(new Guid[] { vmsmId });
    }

    private void StartupSelectedVM()
    {
        // vmId is split into strings and converted only when at least one id is present; with none
        // the manager is not called, and the caller still runs InitPage.
        string[] vmIds = SSCUtility.StringSplit(Request["vmId"]);
        if (vmIds != null && vmIds.Length > 0)
        {
            vmManager.StartupMachine(SSCUtility.StringArrayToGuidArray(vmIds));
        }
    }

    private void RestartSelectedVM()
    {
        // Same split and empty check as StartupSelectedVM, followed by RebootMachine.
        string[] vmIds = SSCUtility.StringSplit(Request["vmId"]);
        if (vmIds != null && vmIds.Length > 0)
        {
            vmManager.RebootMachine(SSCUtility.StringArrayToGuidArray(vmIds));
        }
    }

    private void SuspendSelectedVM()
    {
        // Same split and empty check, followed by SuspendMachine.
        string[] vmIds = SSCUtility.StringSplit(Request["vmId"]);
        if (vmIds != null && vmIds.Length > 0)
        {
            vmManager.SuspendMachine(SSCUtility.StringArrayToGuidArray(vmIds));
        }
    }

    private void ShutdownSelectedVM()
    {
        // Same split and empty check, followed by ShutdownMachine.
        string[] vmIds = SSCUtility.StringSplit(Request["vmId"]);
        if (vmIds != null && vmIds.Length > 0)
        {
            vmManager.ShutdownMachine(SSCUtility.StringArrayToGuidArray(vmIds));
        }
    }

    private void ActionDeleteTemplate(String IdString)
    {
        // Ids are split on ',' and passed on as strings, not guids; a missing templatesToBeDelete
        // throws NullReferenceException.
        String[] IdArray = IdString.Split(',');

        vmManager.DeleteTemplate(IdArray);
    }

    /// <summary>
    /// 删除虚拟机服务器
    /// </summary>
    private void DeleteVMServer()
    {
        // Deletes the server named by id through the VM manager; the deletevms branch writes no
        // response afterward.
        Guid vmsId = SSCUtility.StringToGuid(Request["id"]);
        vmManager.DeleteVMServers(new Guid[] { vmsId });
    }

    private SSCTableView InitRunningVMInfo(int maxRows)
    {
        // Rebuilds only the running VM list for RegularlyUpdate by re-querying the server's
        // machines and keeping index 0 of the dispatch.
        Guid vmsMachineId = SSCUtility.StringToGuid(Request["id"]);
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
		MachineDetailCollection detailCol = machineManager.EnumerateMachineDetailByVMServerMachineId(vmsMachineId);
        VirtualMachineDetailCollection[] machines = MachineUtility.DispatchVirtualMachine(detailCol);
        return MachineUtility.CreateRunningVMListTable4VMSDetail(machines[0], maxRows);
    }

    /// <summary>
    /// 定时刷新
    /// </summary>
    private Hashtable RegularlyUpdate()
    {
        // The session key shared with InitRunningVMInfo; the rows currently shown and the last
        // saved view are both read from it.
        string dvName = "runningvmlist-content";
        SSCTableRow[] visableRows = SSCUtility.GetCurrentPageRows(dvName);
        SSCTableView lastTableView = SSCUtility.GetDetailTableView(dvName);

        SSCTableView currentView = null;
        
        // The list is rebuilt, with the saved page size, only when visible rows exist; otherwise
        // GetAutoUpdateInfo receives a null currentView.
        if (visableRows != null && visableRows.Length > 0)
        {
            currentView = InitRunningVMInfo(lastTableView.maxRows);
        }

       
       
        return SSCUtility.GetAutoUpdateInfo(dvName, currentView, visableRows);
    }

    /// <summary>
    /// 检查虚拟机服务器类型
    /// </summary>
    private void CheckFileType(Guid currentVMSId, Hashtable serializerData)
    {
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        VirtualMachineFormat[] importVMList= profileManager.GetVirtualMachineForamt(currentVMSId);
        // canimportvm is "true" when at least one VirtualMachineFormat exists for the server: 2
        // formats give "true" and 0 give "false".
        if (importVMList.Length == 0)
        {
            serializerData.Add("canimportvm", "false");
        }
        else
        {
            serializerData.Add("canimportvm", "true");
        }
    }
    
    /// <summary>
    /// init the lun list table.
    /// </summary>
    private SSCTableView InitLunListTable(Guid VMSId)
    {
        // The 6 columns match LunListTable cases 0 to 5. The page size comes from maxRow, row ids
        // are disk partition guids, and the view is saved as "lunlisttable".
        LunListTable tableModel = new LunListTable(6);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        LunSetting[] lunInfo = groupManager.EnumerateLunSetting(VMSId);
        int maxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Virtual", "VMSDetail.LunListInfo.PageSizes");
        tableModel.SetObjects(lunInfo, GetLUNtablelistRowID(lunInfo));
        tableModel.Sort(0, true);
        SSCTableView tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);
        SSCUtility.SaveDetailTableView(tableView, "lunlisttable");
        return tableView;
    }

    
    /// <summary>
    /// get the lun list row id
    /// </summary>
    private string[] GetLUNtablelistRowID(LunSetting[] lunInfo)
    {
        List<string> rowId = new List<string>();
        // A null settings array gives no row ids instead of an exception.
        if(lunInfo != null)
        {
            foreach (LunSetting lun in lunInfo)
            {
                rowId.Add(SSCUtility.GuidToString(lun.DiskPartitionId));
            }
        } 
        return rowId.ToArray();
    }


    /// <summary>
    /// 修改lun的标记.
    /// </summary>
    private void EditLunTag(Hashtable serializerData)
    {
        string editLunId = Request["editLunId"];
        string newTagName = Request["tagName"];
        string vmsId = Request["id"];
        if (string.IsNullOrEmpty(newTagName))
        {
            // A null or empty tagName is stored as string.Empty.
            newTagName = string.Empty;
        }
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Only DiskPartitionId and TagName are set on the LunSetting passed to UpdateLunSetting;
        // editLunId must hold the disk partition guid.
        LunSetting lun = new LunSetting();
        lun.DiskPartitionId = SSCUtility.StringToGuid(editLunId);
        lun.TagName = newTagName;
        groupManager.UpdateLunSetting(lun);
        // The rebuilt table goes into the shared map; the luntagedit branch of Page_Load writes
        // the JSON.
        serializerData.Add("lunlisttable", InitLunListTable(SSCUtility.StringToGuid(vmsId)));


    }
    #region tables

    /// <summary>
    /// Builds the server's basic information as label and value rows: name, resource path link,
    /// UUID, capacity, used amount, manager product and version, CPU, processor, memory and
    /// description.
    /// </summary>
    private class BasicInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        private IVMManager vmManager;

        private Dictionary<ViewType, string> fullPath = new Dictionary<ViewType, string>();

        public BasicInfoTableModel(SSCPage page, Dictionary<ViewType, string> fullPath)
        {
            this.page = page;
            // Resolves its own IVMManager, so it does not depend on the page's field having been
            // set.
            this.vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            this.fullPath = fullPath;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            MachineDetail vmsDetail = obj as MachineDetail;
            // An object that is not a MachineDetail, or one without a Machine, gives null instead
            // of rows.
            if (vmsDetail != null && vmsDetail.Machine != null)
            {
                // One cells list receives a label cell and a value cell for each pair and is
                // handed to CreateSSCTableRow after every pair.
                List<SSCTableCell> cells = new List<SSCTableCell>();
                Hashtable vmsInfo = InitVMSManagerInfo(vmsDetail);

                SSCTableCell nameLabelCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_MachineName);
                // The 31% and 69% widths are set on the first row's cells only.
                nameLabelCell.width = "31%";
                cells.Add(nameLabelCell);
                SSCTableCell cell = SSCTableCell.CreateTextCell(vmsDetail.Machine.Name);
                cell.width = "69%";
                cells.Add(cell);
                SSCTableRow row1 = SSCUtility.CreateSSCTableRow(cells);
         
                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Resource_Path));
                cells.Add(SSCTableCell.CreateLinkCell(GetResourcePath(fullPath),
                                                    GetResourcePathURL(vmsDetail.Machine)));
                SSCTableRow row2 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Uuid));
                // An empty Uuid shows as blank; any other value shows as its default Guid text in
                // upper case.
                cells.Add(SSCTableCell.CreateTextCell((System.Guid.Empty == vmsDetail.Machine.Uuid) ? ""
                                                        : vmsDetail.Machine.Uuid.ToString().ToUpper()));
                SSCTableRow row3 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_VMSCapacity));
                cells.Add(SSCTableCell.CreateTextCell(((vmsDetail.Machine.Capacity)).ToString()));
                SSCTableRow row4 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Used));
                cells.Add(SSCTableCell.CreateTextCell(MachineUtility.GetVMSMachineUsedAmount(vmsDetail)));
                SSCTableRow row5 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_ProductName));
                cells.Add(SSCTableCell.CreateTextCell((string)vmsInfo[VMSMANAGER_PRODUCTNAME]));
                SSCTableRow row7 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Version));
                cells.Add(SSCTableCell.CreateTextCell((string)vmsInfo[VMSMANAGER_VERSION]));
                SSCTableRow row8 = SSCUtility.CreateSSCTableRow(cells);

                // Hardware values are read from the Hashtable by key; a missing key casts to a
                // null text.
                Hashtable hardWareInfo = MachineUtility.GetHardwareOfMachine(vmsDetail.Machine.Identifier);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_CPUType));
                cells.Add(SSCTableCell.CreateTextCell((string)hardWareInfo["CPUProductName"]));
                SSCTableRow row9 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Processor));
                cells.Add(SSCTableCell.CreateTextCell((string)hardWareInfo["Processor"]));
                SSCTableRow row10 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_MemorySize));
                cells.Add(SSCTableCell.CreateTextCell((string)hardWareInfo["MemorySize"]));
                SSCTableRow row12 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Description));
                cells.Add(SSCTableCell.CreateTextCell(vmsDetail.Machine.Description));
                SSCTableRow row13 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(string.Empty));
                cells.Add(SSCTableCell.CreateTextCell(string.Empty));
                SSCTableRow row15 = SSCUtility.CreateSSCTableRow(cells);
                SSCTableRow[] result;
                // Both branches return 12 rows. VMware-flagged servers get the manager address row
                // at index 5, between the used amount and the product name; other servers leave it
                // out and end with the blank row15 instead.
                if ((vmsDetail.Machine.Type & MachineType.VMware) == MachineType.VMware)
                {
                    result = new SSCTableRow[12];
                    result[0] = row1;
                    result[1] = row2;
                    result[2] = row3;
                    result[3] = row4;
                    result[4] = row5;

                    // This row is built after row15, so it exists only in the VMware branch; the
                    // link opens the manager host name over HTTP in a new window.
                    cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_ManagerURL));
                    cells.Add(SSCTableCell.CreateLinkCell((string)vmsInfo[VMSMANAGER_ADDRESS],
                                                        "javascript:var leaveSSCGUI = window.open('http://" + vmsInfo[VMSMANAGER_ADDRESS] + "/')"));
                    result[5] = SSCUtility.CreateSSCTableRow(cells);
                    result[6] = row7;
                    result[7] = row8;
                    result[8] = row9;
                    result[9] = row10;
                    result[10] = row12;
                    result[11] = row13;
                }
                else
                {
                    result = new SSCTableRow[12];
                    result[0] = row1;
                    result[1] = row2;
                    result[2] = row3;
                    result[3] = row4;
                    result[4] = row5;
                    result[5] = row7;
                    result[6] = row8;
                    result[7] = row9;
                    result[8] = row10;
                    result[9] = row12;
                    result[10] = row13;
                    result[11] = row15;
                }
                return result;
            }
            else return null;
        }

        private Hashtable InitVMSManagerInfo(MachineDetail vmsMachineDetail)
        {
            Hashtable resultHT = new Hashtable();
            //Get manager information
            Manager vmsManager = vmManager
                    .GetVMServerManagerByVmsMachineId(vmsMachineDetail.Machine.Identifier);
            // Always returns all three keys: the manager's host name (empty when null or empty),
            // product name and version, or three empty strings when no manager is found.
            if (vmsManager != null)
            {
                string hostname = "";
                if (!string.IsNullOrEmpty(vmsManager.HostName))
                {
                    hostname = vmsManager.HostName;
                }
                string productName = vmsManager.ProductName;
                string version = vmsManager.Version;

                resultHT.Add(VMSMANAGER_ADDRESS, hostname);
                resultHT.Add(VMSMANAGER_PRODUCTNAME, productName);
                resultHT.Add(VMSMANAGER_VERSION, version);
            }
            else
            {
                resultHT.Add(VMSMANAGER_ADDRESS, "");
                resultHT.Add(VMSMANAGER_PRODUCTNAME, "");
                resultHT.Add(VMSMANAGER_VERSION, "");
            }
            return resultHT;
        }

        private string GetResourcePath(Dictionary<ViewType, string> fullPath)
        {
            string result = "";
            // Gives an empty text when the view paths have no ResourceView entry.
            if (fullPath.ContainsKey(ViewType.ResourceView))
            {
                result = fullPath[ViewType.ResourceView];
            }
            return result;
        }

        private string GetResourcePathURL(Machine vmsMachine)
        {
            // The link switches to the Resource perspective on this machine, passing its
            // identifier as both arguments.
            return SSCUtility.GetChangePerspectiveActionUrlByGuid("Resource",
                vmsMachine.Identifier, vmsMachine.Identifier);
        }
    }

/// <summary>
    /// 运行信息
    /// </summary>
    private class OperationInfoTableModel : SSCObjectTableModel
    {

        /// <summary>
        /// Used only to fetch the server definition for the host name link.
        /// </summary>
        private IVMManager vmManager;

        private Dictionary<ViewType, string> fullPath = new Dictionary<ViewType, string>();

        public OperationInfoTableModel(Dictionary<ViewType, string> fullPath)
        {

            this.vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            this.fullPath = fullPath;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            MachineDetail vmsDetail = obj as MachineDetail;
            if (vmsDetail != null && vmsDetail.Machine != null)
            {
                // Rows are built in one order and returned in another: host, group, summary,
                // power, connection, running, OS, hardware, execute, policy, maintenance,
                // management. Change the order in the final array, not in the build order.
                List<SSCTableCell> cells = new List<SSCTableCell>();

                SSCTableCell hostNameLabelCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_HostName);
                // The 45% and 55% widths are set on the first row only, as in BasicInfoTableModel.
                hostNameLabelCell.width = "45%";
                cells.Add(hostNameLabelCell);
                SSCTableCell hostNameCell = SSCTableCell.CreateLinkCell(GetHostName(vmsDetail),
                                                    MachineUtility.GetHosNametLinkHref(vmsDetail,
                                                   vmManager.GetServerDefinitionByMachineId(vmsDetail.Machine.Identifier)));
                hostNameCell.width = "55%";
                cells.Add(hostNameCell);
                SSCTableRow row1 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_RunningGroup));
                cells.Add(SSCTableCell.CreateLinkCell(GetGroupFullPath(fullPath),
                                                    GetGroupFullPathURL(vmsDetail)));
                SSCTableRow row2 = SSCUtility.CreateSSCTableRow(cells);

                #region OS状态
                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_OSStatus));
                cells.Add(SSCTableCell.CreateImageTextCell(
                    MachineUtility.GetOperatingSystemStatusOfMachine(vmsDetail.Machine.OperatingSystemStatus),
                    MachineUtility.GetOperatingSystemStatusOfMachineImgForDetail(vmsDetail.Machine.OperatingSystemStatus),
                    MachineUtility.GetOperatingSystemStatusOfMachine(vmsDetail.Machine.OperatingSystemStatus)));
                SSCTableRow row3 = SSCUtility.CreateSSCTableRow(cells);
                #endregion

                #region 汇总状态

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_SummaryStatus));
                cells.Add(SSCTableCell.CreateImageTextCell(
                    MachineUtility.GetStringMachineSummaryStatus(vmsDetail.Machine),
                    MachineUtility.GetStringMachineSummaryStatusImg(vmsDetail.Machine),
                    MachineUtility.GetStringMachineSummaryStatus(vmsDetail.Machine)));
                SSCTableRow row12 = SSCUtility.CreateSSCTableRow(cells);
                #endregion

                #region 连接状态
                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_ConnectionStatus));
                string status = null;
                // Connection status comes from the VmsConnectionStatus extended parameter; when it
                // is missing, null goes to GetManagerConnectionStatusText.
                if (vmsDetail.ExtendedParameters != null && vmsDetail.ExtendedParameters.ContainsKey("VmsConnectionStatus"))
                {
                    status = vmsDetail.ExtendedParameters["VmsConnectionStatus"];
                }
                cells.Add(SSCTableCell.CreateTextCell(ManagerUtility.GetManagerConnectionStatusText(status)));
                SSCTableRow row13 = SSCUtility.CreateSSCTableRow(cells);
                #endregion
                #region 执行状态
                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_ExecuteStatus));
                SSCTableCell executeStatusCell = null;
                // Only an Abort execute status becomes a link, to openCauseEvent with
                // 'ExecuteStatus'; every other status is plain image and text.
                if (vmsDetail.Machine.ExecuteStatus == ExecuteStatus.Abort)
                {
                    string url = "javascript:openCauseEvent('" + vmsDetail.Machine.Identifier.ToString("N")
                                    + "','ExecuteStatus')";

                    executeStatusCell = SSCTableCell.CreateImageLinkCell(
                       MachineUtility.GetExecuteStatusOfMachine(vmsDetail.Machine.ExecuteStatus),
                       url,
                       MachineUtility.GetExecuteStatusOfMachineImg(vmsDetail.Machine),
                       MachineUtility.GetExecuteStatusOfMachine(vmsDetail.Machine.ExecuteStatus));
                }
                else
                {
                    executeStatusCell = SSCTableCell.CreateImageTextCell(
                      MachineUtility.GetExecuteStatusOfMachine(vmsDetail.Machine.ExecuteStatus),
                      MachineUtility.GetExecuteStatusOfMachineImg(vmsDetail.Machine),
                      MachineUtility.GetExecuteStatusOfMachine(vmsDetail.Machine.ExecuteStatus));
                }
                cells.Add(executeStatusCell);
                #endregion

                SSCTableRow row9 = SSCUtility.CreateSSCTableRow(cells);
                #region 运行状态
                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_RunningStatus));
                cells.Add(SSCTableCell.CreateImageTextCell(
                    MachineUtility.GetRunningStatusOfMachine(vmsDetail.Machine.RunningStatus),
                    MachineUtility.GetRunningStatusOfMachineImg(vmsDetail.Machine),
                    MachineUtility.GetRunningStatusOfMachine(vmsDetail.Machine.RunningStatus)));
                SSCTableRow row10 = SSCUtility.CreateSSCTableRow(cells);
                #endregion
                #region 电源状态
                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_PowerStatus));
                cells.Add(SSCTableCell.CreateImageTextCell(
                    MachineUtility.GetPowerStatusOfMachineDetail(vmsDetail.Machine),
                    MachineUtility.GetPowerStatusOfMachineDetailImg(vmsDetail.Machine),
                    MachineUtility.GetPowerStatusOfMachineDetail(vmsDetail.Machine)));
                SSCTableRow row11 = SSCUtility.CreateSSCTableRow(cells);
                #endregion
                #region 硬件状态

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_HardwareStatus));
                // Configured switch, default "true", compared case-insensitively; when it is off,
                // the hardware status is always shown as plain image and text.
                string updateHarewareStatus = CustomConfigManager.Instance.GetStringValue(
                    "Virtual", "MachineDetail.UpdateHarewareStatustrue", "true");
                SSCTableCell hardwareStatusCell1 = null;
                if (updateHarewareStatus.ToLower() == "true")
                {
                    // With the switch on: Reserved5 set while Ready shows "-"; Degraded or Faulted
                    // becomes a link to its 'HardwareStatus' cause events; any other status is
                    // plain image and text.
                    if ((vmsDetail.Machine.ManagedSubStatus & ManagedSubStatus.Reserved5) == ManagedSubStatus.Reserved5 &&
                            vmsDetail.Machine.HardwareStatus == HardwareStatus.Ready)
                    {
                        hardwareStatusCell1 = SSCTableCell.CreateTextCell("-");
                    }
                    else if (vmsDetail.Machine.HardwareStatus == HardwareStatus.Degraded || vmsDetail.Machine.HardwareStatus == HardwareStatus.Faulted)
                    {

                        string url = "javascript:openCauseEvent('" + vmsDetail.Machine.Identifier.ToString("N")
                                        + "','HardwareStatus')";
                        hardwareStatusCell1 = SSCTableCell.CreateImageLinkCell(
                            MachineUtility.GetHardwareStatusOfMachine(vmsDetail.Machine.HardwareStatus),
                            url,
                            MachineUtility.GetHardwareStatusOfMachineImg(vmsDetail.Machine),
                            MachineUtility.GetHardwareStatusOfMachine(vmsDetail.Machine.HardwareStatus));

                    }
                    else
                    {
                        hardwareStatusCell1 = SSCTableCell.CreateImageTextCell(
                            MachineUtility.GetHardwareStatusOfMachine(vmsDetail.Machine.HardwareStatus),
                            MachineUtility.GetHardwareStatusOfMachineImg(vmsDetail.Machine),
                            MachineUtility.GetHardwareStatusOfMachine(vmsDetail.Machine.HardwareStatus));

                    }
                }
                else
                {
                    hardwareStatusCell1 = SSCTableCell.CreateImageTextCell(
                            MachineUtility.GetHardwareStatusOfMachine(vmsDetail.Machine.HardwareStatus),
                            MachineUtility.GetHardwareStatusOfMachineImg(vmsDetail.Machine),
                            MachineUtility.GetHardwareStatusOfMachine(vmsDetail.Machine.HardwareStatus));
                }
                // The status detail link is always added. It sits in one container cell together
                // with the status cell and a spaced text cell between them.
                string url1 = "javascript:openStatusDetailPage('" + vmsDetail.Machine.Identifier.ToString("N")
                                        + "')";
                 
                SSCTableCell statusDetailCell = SSCTableCell.CreateLinkCell(Resources.Messages.Symbol_LeftParentheses +
                    Resources.Messages.Link_StatusDetail + Resources.Messages.Symbol_RightParentheses,url1);
                // The Reserved4 flag only changes the link's css class.
                if ((vmsDetail.Machine.ManagedSubStatus & ManagedSubStatus.Reserved4) == ManagedSubStatus.Reserved4)
                {
                    statusDetailCell.css = "hardWareStatusColor";
                }

                SSCTableCell hardwareStatusCell = new SSCTableCell();
                hardwareStatusCell.type = "container";


                SSCTableCell space = SSCTableCell.CreateTextCell("     ");
                hardwareStatusCell.cells = new SSCTableCell[] { hardwareStatusCell1, space, statusDetailCell };
                cells.Add(hardwareStatusCell);

                SSCTableRow row14 = SSCUtility.CreateSSCTableRow(cells);

                #endregion
                #region 事件策略状态
                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_PolicyStatus));
                cells.Add(SSCTableCell.CreateImageTextCell(
                    MachineUtility.GetEventPolicyStatusOfMachine(vmsDetail.Machine.EventPolicyStatus),
                    MachineUtility.GetEventPolicyStatusOfMachineImg(vmsDetail.Machine),
                    MachineUtility.GetEventPolicyStatusOfMachine(vmsDetail.Machine.EventPolicyStatus)));
                SSCTableRow row15 = SSCUtility.CreateSSCTableRow(cells);
                #endregion

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_MaintenanceStatus));
                cells.Add(SSCTableCell.CreateImageTextCell(
                    MachineUtility.GetMaintenanceStatusOfMachine(vmsDetail.Machine.MaintenanceStatus),
                    MachineUtility.GetMaintenanceStatusOfMachineImg(vmsDetail.Machine),
                    MachineUtility.GetMaintenanceStatusOfMachine(vmsDetail.Machine.MaintenanceStatus)));

                SSCTableRow row16 = SSCUtility.CreateSSCTableRow(cells);

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_ManagementStatus));
                cells.Add(SSCTableCell.CreateImageTextCell(
                    MachineUtility.GetManagedStatusOfMachine(vmsDetail.Machine.ManagedStatus),
                    MachineUtility.GetManagedStatusOfMachineImg(vmsDetail.Machine),
                    MachineUtility.GetManagedStatusOfMachine(vmsDetail.Machine.ManagedStatus)));

                SSCTableRow row17 = SSCUtility.CreateSSCTableRow(cells);
                return new SSCTableRow[] {
                    row1,row2,row12,row11,row13,row10,row3,row14,row9,row15,row16,row17};
            }
            return null;
        }

        

        private string GetHostName(MachineDetail vmsDetail)
        {
            string result = "";
            // Gives an empty string for a null detail; otherwise returns the detail's HostName
            // unchanged.
            if (vmsDetail != null)
            {
                result = vmsDetail.HostName;
            }
            return result;
        }

        private string GetGroupFullPath(Dictionary<ViewType, string> fullPath)
        {
            string result = "";
            // Gives an empty text when the view paths have no GroupView entry.
            if (fullPath.ContainsKey(ViewType.GroupView))
            {
                result = fullPath[ViewType.GroupView];
            }
            return result;
        }

        private string GetGroupFullPathURL(MachineDetail vmsDetail)
        {
            string result = "";
            if (vmsDetail != null)
            {
                Guid groupId = vmsDetail.OwnerGroupId;
                // The link switches to the Operating perspective on the owner group, passing its
                // id as both arguments.
                result = SSCUtility.GetChangePerspectiveActionUrlByGuid("Operating", vmsDetail.OwnerGroupId, vmsDetail.OwnerGroupId);
            }
            return result;
        }
    }


    /// <summary>
    /// Datastore table for one server; the server id and machine type are kept for the detail and
    /// property links.
    /// </summary>
    private class VMFSInfoTableModel : SSCTableModel
    {
        private Guid vmsId;
        private MachineType machineType;
        public VMFSInfoTableModel(int columnCount, Guid vmsId, MachineType machineType)
            : base(columnCount)
        {
            this.vmsId = vmsId;
            this.machineType = machineType;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell result = null;
            DatastoreDetail vmfsDetail = obj as DatastoreDetail;
            // A DatastoreDetail without a Datastore gives null cells in every column.
            DiskPartition vmfs = vmfsDetail.Datastore;
            if (vmfs != null)
            {
                switch (column)
                {
                    case 0:
                        {
                            // The same object literal is passed as both page and action
                            // parameters, so the detail view opens on this datastore of this
                            // server.
                            string param = "{id:'" + vmsId.ToString("N") + "',action:'show',"
                                     + "datastoreId:'" + vmfs.Identifier.ToString("N") + "'}";
                            string url =
                                "javascript:openSettingView('" +
                                "Virtual/DatastoreDetail.aspx','" +
                                "Virtual/Action/DatastoreDetailAction.aspx'," +
                                    "{parameters:" + param + ", actionParameters:" + param + "})";
                            result = SSCTableCell.CreateLinkCell(vmfs.Name, url);
                            result.title = vmfs.Name;
                            result.SetSortValue(vmfs.Name);
                            break;
                        }
                    case 1:
                        {
                            // A negative Size means no value: the none symbol is shown and the
                            // sort value is -1, below any real size.
                            if (vmfs.Size < 0)
                            {
                                result = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None);
                                result.SetSortValue(System.Convert.ToDouble(-1));
                            }
                            else
                            {
                                // Shown divided by 1024 with two decimals, e.g. Size 5120 shows
                                // "5.00"; the same divided value is the sort value.
                                double size = vmfs.Size / 1024.0;
                                result = SSCTableCell.CreateNumberCell(size.ToString("F2"));
                                result.SetSortValue(size);
                            }
                            break;
                        }
                    case 2:
                        {
                            if (vmfs.Usage < 0)
                            {
                                result = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None);
                                result.SetSortValue(System.Convert.ToDouble(-1));
                            }
                            else
                            {
                                // Same handling as Size, e.g. Usage 3072 shows "3.00".
                                double usage = vmfs.Usage / 1024.0;
                                result = SSCTableCell.CreateNumberCell(usage.ToString("F2"));
                                result.SetSortValue(usage);
                            }
                            break;
                        }
                    case 3:
                        {
                            // DesiredMax is the right side of the "usage/limit" text; a negative
                            // value shows the none symbol.
                            string high = (vmfs.DesiredMax < 0) ? Resources.Messages.Symbol_None
                                                                : vmfs.DesiredMax.ToString();
                            // A Size of 0 or less, or a negative Usage, skips the division and
                            // shows the none symbol, so a zero Size never divides.
                            if (vmfs.Size <= 0 || vmfs.Usage < 0)
                            {
                                result = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None
                                    + Resources.Messages.Symbol_Slash + high);
                                result.SetSortValue(System.Convert.ToDouble(-1));
                            }
                            else
                            {
                                // Whole-number percentage: Usage 300 and Size 1200 give 25, shown
                                // as 25, Symbol_Slash and DesiredMax; sorting uses the unrounded
                                // value.
                                double p = (vmfs.Usage * 100.0) / vmfs.Size;
                                result = SSCTableCell.CreateNumberCell(
                                    p.ToString("F0") + Resources.Messages.Symbol_Slash + high);
                                result.SetSortValue(p);
                            }
                            break;
                        }
                    case 4:
                        {
                            // Shows the VM count against Capacity. A negative value of either
                            // shows the none symbol, and a negative count sorts as -1.
                            string capacity = (vmfs.Capacity < 0) ? Resources.Messages.Symbol_None
                                                : vmfs.Capacity.ToString();
                            if (vmfsDetail.VMCount < 0)
                            {
                                result = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None
                                        + Resources.Messages.Symbol_Slash + capacity);
                                result.SetSortValue(-1);
                            }
                            else
                            {
                                result = SSCTableCell.CreateNumberCell(
                                    vmfsDetail.VMCount.ToString() + Resources.Messages.Symbol_Slash + capacity);
                                result.SetSortValue(vmfsDetail.VMCount);
                            }
                            break;
                        }
                    case 5:
                        {
                            // The title is set only for a non-empty tag; sorting uses the cell
                            // text, which is empty when there is no tag.
                            string lunTags = vmfsDetail.Tag;
                            if (!string.IsNullOrEmpty(lunTags))
                            {
                                result = SSCTableCell.CreateTextCell(
                                    lunTags);
                                result.title = lunTags;
                            }
                            else
                            {
                                result = SSCTableCell.CreateTextCell(
                                 "");
                            }
                            result.SetSortValue(result.text);
                            break;
                        }
                    case 6:
                        {
                           // The property column holds an edit image link built by
                           // CreatePropertyCell.
                           result = CreatePropertyCell(vmfsDetail.Datastore.Identifier,
                                            vmsId, machineType);
                           break;
                    }

                }//end switch
            }//end if
            return result;
        }//end method

        /// <summary>
        /// Creates the cell that used to change the datastore's property.
        /// </summary>
        /// <param name="datastoreId">The datastore's ID to be changed.</param>
        /// <param name="vmsId">The machine's ID which the datastore belongs to.</param>
        /// <param name="machineType">The machine's type.</param>
        /// <returns>The cell that opens the datastore setting view.</returns>
        private SSCTableCell CreatePropertyCell(Guid datastoreId, Guid vmsId, MachineType machineType)
        {
            string actionURL = "Virtual/DatastoreSetting.aspx";
            string ajaxURL = "Virtual/Action/DatastoreSettingAction.aspx";
            // isHyperv is 'hyperv' when the machine type carries the HyperV flag, and empty
            // otherwise.
            string param = string.Format("action:'show',id:'{0}', datastoreId:'{1}', isHyperv:'{2}'",
                vmsId.ToString("N"), datastoreId.ToString("N"),
                (machineType & MachineType.HyperV) == MachineType.HyperV ? "hyperv" : "");             
            // Doubled braces are literal braces, so the options become
            // {parameters:{<param>},actionParameters:{<param>}}.
            string options = string.Format("{{parameters:{{{0}}},actionParameters:{{{1}}}}}", 
                param, param);     
            string javaScript = string.Format("javascript:openSettingView('{0}','{1}',{2});", 
                actionURL, ajaxURL, options);

            SSCTableCell cell =
                SSCTableCell.CreateImageLinkCell("", javaScript, Resources.Images.Img_Property,
                    Resources.Messages.Button_Edit);
            cell.css = "center";
            return cell;
        }
    }

    private class VirtualSwitchInfoTableModel : SSCTableModel
    {
        public VirtualSwitchInfoTableModel(int columnCount)
            : base(columnCount)
        {

        }
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell result = null;
            NetworkDevice vSwitch = obj as NetworkDevice;
            // An object that is not a NetworkDevice gives null cells.
            if (vSwitch != null)
            {
                switch (column)
                {
                    case 0:
                        result = SSCTableCell.CreateTextCell(vSwitch.Name);
                        result.SetSortValue(result.text);
                        break;
                    case 1:
                        // The connected address cell gets no sort value.
                        result = SSCTableCell.CreateTextCell(vSwitch.ConnectedAddress);
                        break;
                    case 2:
                        result = CreateSwitchTypeCell(vSwitch.Type);
                        break;
                }//end switch
            }//end if
            return result;
        }
        private SSCTableCell CreateSwitchTypeCell(NetworkDeviceType switchType)
        {
            // Standard and distributed switches get localized texts that also serve as sort
            // values; other types show the none symbol with an empty sort value.
            SSCTableCell result = null;
            switch (switchType)
            {
                case NetworkDeviceType.VirtualSwitch:
                    result = SSCTableCell.CreateTextCell(Resources.Messages.Text_Standard);
                    result.SetSortValue(result.text);
                    break;

                case NetworkDeviceType.DistributedVirtualSwitch:
                    result = SSCTableCell.CreateTextCell(Resources.Messages.Text_Distribute);
                    result.SetSortValue(result.text);
                    break;
                default:
                    result = SSCTableCell.CreateNumberCell(Resources.Messages.Symbol_None);
                    result.SetSortValue("");
                    break;
            }//end switch;
            return result;
        }
    }

    private class PortGroupInfoTableModel : SSCTableModel
    {
        private SSCPage page;
        public PortGroupInfoTableModel(int columnCount, SSCPage page)
            : base(columnCount)
        {
            // Keeps the page so the edit column can look up global image and message resources.
            this.page = page;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell result = null;
            VlanDetail vlanDetail = obj as VlanDetail;
            // A VlanDetail without a DeviceVlan gives null cells.
            if (vlanDetail != null && vlanDetail.DeviceVlan != null)
            {
                switch (column)
                {
                    case 0:
                        {
                            result = SSCTableCell.CreateTextCell(vlanDetail.DeviceVlan.Name);
                            result.SetSortValue(result.text);
                            break;
                        }
                    case 1:
                        {
                            result = SSCTableCell.CreateTextCell(
                                NetworkUtility.NetworkTypeToString(vlanDetail.DeviceVlan.PortGroupType));
                            result.SetSortValue(result.text);
                            break;
                        }
                    case 2:
                        {
                            result = SSCTableCell.CreateTextCell(
                                vlanDetail.SwitchName);
                            result.SetSortValue(result.text);
                            break;
                        }
                    case 3:
                        {
                            result = SSCTableCell.CreateTextCell(
                                NetworkUtility.VlanTypeToString(vlanDetail.DeviceVlan.Type));
                            result.SetSortValue(result.text);
                            break;
                        }
                    case 4:
                        {
                            // Formatting of the VLAN id cell is left to
                            // NetworkUtility.CreateVlanIdCell.
                            result = NetworkUtility.CreateVlanIdCell(vlanDetail.DeviceVlan);
                            break;
                        }
                    case 5:
                        {
                            // Editing is blocked for port groups without the VirtualMachine flag,
                            // the same ones whose checkbox is disabled, and for Trunk VLANs, which
                            // GetVlanTypeString maps to "none". All others link to
                            // showAddOrEditPortGroupDiv with the VLAN and switch guids, the pair
                            // of ids ShowEditPortGroup needs.
                            if ((vlanDetail.DeviceVlan.PortGroupType & NetworkType.VirtualMachine) != NetworkType.VirtualMachine
                                 || vlanDetail.DeviceVlan.Type.Equals(VlanType.Trunk))
                            {
                                result = SSCTableCell.CreateImageCell((string)page.GetGlobalResourceObject("Images", "Img_Edit_Error"),
                                (string)page.GetGlobalResourceObject("Messages", "Text_Button_CannotEdit"));
                            }
                            else
                            {
                                result = SSCTableCell.CreateImageLinkCell("", "javascript:showAddOrEditPortGroupDiv('"
                                    + SSCUtility.GuidToString(vlanDetail.DeviceVlan.Identifier) + "', '" +
                                     SSCUtility.GuidToString(vlanDetail.SwitchId) + "' )", (string)page.GetGlobalResourceObject("Images", "Img_Property"),
                                                            (string)page.GetGlobalResourceObject("Messages", "Button_Edit"));
                            }
                            // The edit column is centered whichever cell it holds.
                            result.css = "center";
                            break;
                        }
                }//end switch
            }//end if vlanDetail
            return result;
        }

       
    
    }

    /// <summary>
    /// LUN settings table with 6 columns; the last one holds the tag edit image.
    /// </summary>
    private class LunListTable : SSCTableModel
    {
        public LunListTable(int columnCount)
            : base(columnCount)
        {

        }
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell result = null;
            LunSetting serializeResult = obj as LunSetting;
            switch (column)
            {
                case 0:
                    {
                        // The name doubles as the tooltip and as the sort text.
                        result = SSCTableCell.CreateTextCell(serializeResult.Name);
                        result.SetSortValue(result.text);
                        result.title = serializeResult.Name;
                        break;
                    }
                case 1:
                    {
                        result = SSCTableCell.CreateTextCell(serializeResult.DiskArrayName);
                        result.SetSortValue(result.text);
                        break;
                    }
                case 2:
                    {
                        // The size is shown converted by SSCUtility.ChangeUnitMBToGB after a cast
                        // to long, while sorting uses the unconverted Size.
                        result = SSCTableCell.CreateNumberCell(SSCUtility.ChangeUnitMBToGB((long)serializeResult.Size));
                        result.SetSortValue(serializeResult.Size);
                        break;
                    }
                case 3:
                    {
                        result = SSCTableCell.CreateTextCell(
                            SSCUtility.GetLunStatusString(serializeResult.LunStatus));
                        result.SetSortValue(result.text);
                        break;
                    }
                case 4:
                    {
                        // TagName is passed as both arguments of CreateTextCell and also becomes
                        // the sort text.
                        result = SSCTableCell.CreateTextCell(serializeResult.TagName, serializeResult.TagName);
                        result.SetSortValue(result.text);
                        break;
                    }
                case 5:
                    {
                        result = SSCTableCell.CreateImageCell(Resources.Images.Img_Property, 
                            Resources.Messages.Text_Property);
                        // onclick passes the disk partition guid, the same id GetLUNtablelistRowID
                        // uses for the row, which EditLunTag expects in editLunId.
                        result.onclick = string.Format("javascript:editLunTag('{0}');",
                            SSCUtility.GuidToString(serializeResult.DiskPartitionId));
                        break;
                    }
            }
            return result;
        }

    
    }
    #endregion
}
