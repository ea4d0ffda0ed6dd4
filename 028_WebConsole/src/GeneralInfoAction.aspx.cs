/*
 * Serves the JSON behind a group's tab in the operations console. Each request reads the group id,
 * loads the group and its subgroups, and sets a default-model flag when there is exactly one
 * subgroup. It then runs the handler named by the "action" parameter, or builds the tables when no
 * action is given. Results collect in the shared serializerData hashtable and are written once as
 * JSON. Handlers that return write only their own keys. Handlers that break fall through to the
 * page-load block, so their answer also carries the rebuilt machine and pool tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Services;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using Resources;
using WebConsole.Serialize.TagCloud;
using WebConsole.Web.Util;

/// <summary>
/// 文 件 名：GeneralInfoAction.aspx.cs
/// 概    要：組織タブのグループ情報を表示するアクションページ
/// 更 新 日：2012/07/25
/// 作 成 日：2012/03/03
/// </summary>
public partial class Operating_Action_GroupTabAction_GeneralInfoAction : SSCPage
{
    #region Const
    #endregion
    #region Fields

    /// <summary>
    /// ロガー
    /// </summary>
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Operating_Action_GroupTabAction_GeneralInfoAction).Name);
    /// <summary>
    /// 選択したグループのGUID
    /// </summary>
    private Guid groupId;
    /// <summary>
    /// 機種
    /// </summary>
    private ServerGroupType modelType;
    /// <summary>
    /// 返还数据フィールド
    /// </summary>
    private Hashtable serializerData = new Hashtable();
    #endregion
    #region Methods
    /// <summary>
    /// 画面表示
    /// </summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The id is kept in the groupId field so that helpers such as GetAllHostInformation,
        // InitMachineInfoTable, InitPoolInfoTable, AddHostToCurrentGroup and ReleaseMachineSumit
        // use the same group. GetVMSubGroup, DeleteSelectedMachineToSystem and ChangeMachineSumit
        // parse Request["id"] again on their own.
        this.groupId = SSCUtility.StringToGuid(Request["id"]);
        // The group is loaded before the action is known. "show", "submit_releaseDB",
        // "searchbytag" and the page-load block all dereference it, so if the lookup finds no
        // group those paths throw.
        ServerGroup selectedGroup = this.GetSelectedGroup(this.groupId);
        string[] hostIdList = null;
        List<Guid> machineId = null;
        bool isDefaultModelGroup = false; //default_model_group下只有一个default_model_subgroup  
        // The subgroups are enumerated once per request. The collection is reused for the flag
        // below and for the model list in "show".
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerGroupCollection sunGroups = groupManager.EnumerateSubGroup(this.groupId);
        // Only a count of exactly one sets the flag; zero, two or a null collection leave it
        // false. When true, column 6 (the group column) is hidden in both the machine and pool
        // tables, and the value is echoed to the client as "defaultModelGroup".
        if (sunGroups != null && sunGroups.Count == 1)
        {
            isDefaultModelGroup = true;
        }

        // An action value that matches no case drops out of the switch into the page-load block,
        // the same as a request with no action.
        if (Request["action"] != null)//ajax
        {
            switch (Request["action"])
            {
                // プール内のすべてのリソースを更新する。
                case "regularlyupdate":
                    // The answer here is the hashtable built by RegularlyUpdate, not
                    // serializerData, so no other key from this request reaches the client.
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(RegularlyUpdate(isDefaultModelGroup)));
                    return;

                // グループ情報を取得
                case "show":
                    //機種を取得する
                    serializerData.Add("modeltype", GetModelType(this.groupId));

                    //获取OS类型的变更情况
                    IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
                    // The OS type shown in the base info table comes from the group's host
                    // profile. It stays None when there is no profile or the profile has no OS
                    // setting.
                    CustomProfile groupCustomProfile = profileManager.GetHostProfile(ElementType.ServerGroup, this.groupId);
                    OperatingSystemType osTypeInHostProfile = OperatingSystemType.None;
                    if (groupCustomProfile != null && groupCustomProfile.OsCustomSetting != null)
                    {
                        osTypeInHostProfile = groupCustomProfile.OsCustomSetting.OperatingSystemType;
                    }

                    serializerData.Add("baseinformationtable", InitBaseInfoTable(selectedGroup, osTypeInHostProfile, modelType));
                    // The group's models (name, type, priority), each opening its settings.
                    ModelListTableModel models = new ModelListTableModel(this, this.groupId, 4);
                    // A null subgroup collection is replaced by an empty one, so the model list
                    // gets a zero-length array rather than null.
                    models.SetObjects(new List<ServerGroup>(sunGroups ?? new ServerGroupCollection()).ToArray());
                    serializerData.Add("modellisttable", SSCUtility.CreateSSCTableView(models));
                    //獲取機器一覧テーブルの表示件数初期化 
                    serializerData.Add("machineDisplayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("machineDisplayCountCombBox", Request["machinepagesize"] ?? SSCUtility.GetTablePositionFromSession("machineinformationtable", "maxrows"), "Operting", "Group.Host.PageSizes"));
                    //獲取リソースプール一覧テーブルの表示件数初期化
                    serializerData.Add("poolDisplayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("poolDisplayCountCombBox", Request["poolpagesize"], "Operting", "Group.Machine.PageSizes"));
                    // Breaking here lets the page-load block append the machine table, the pool
                    // table, the short group name and the default-model flag to the "show" keys.
                    break;

                // ホストの追加
                case "addhosttogroup":
                    // After the host is created, the break sends freshly built tables, so the new
                    // host rows come back in the same response.
                    AddHostToCurrentGroup();
                    break;

                // ホストの削除
                case "deletehostsubmit":
                    // HOSTのID
                    Guid[] ids = GetSelectedHostsGuids();
                    // The ids come from "rowsid". DeleteHostFromCurrentGroup skips any id that
                    // parsed to Guid.Empty.
                    DeleteHostFromCurrentGroup(ids);
                    break;

                //VMの削除
                case "deleteVM":
                    // When "vmids" yields no ids, nothing is deleted and an empty JSON object is
                    // returned. Otherwise "result" is set and only the machine table is rebuilt
                    // through initHostListTable; the pool table is not sent.
                    machineId = GroupUitlity.GetSelectedMachinelist(Request["vmids"]);
                    if (machineId.Count > 0)
                    {
                        this.DeleteVM(machineId);
                        serializerData.Add("result", "true");
                        initHostListTable(serializerData, isDefaultModelGroup);
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));

                    return;

                case "master":

                    // "master" answers "hostselectflag" false when nothing is selected. It answers
                    // "havenomachine" true when the selected server definition has no machine, and
                    // returns an empty object when a machine exists.
                    if (String.IsNullOrEmpty(Request["selected"]))
                    {
                        serializerData.Add("hostselectflag", "false");
                    }
                    else
                    {
                        var masterMachine = GetSelectedMachine();
                        if (masterMachine == null)
                        {
                            serializerData.Add("havenomachine", "true");
                        }

                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));

                    return;

                // "assign" uses the same check as "master" minus the empty-selection test. An
                // empty object tells the client that a machine is assigned.
                case "assign":
                    var assignBaseInformation = GetSelectedMachine();
                    if (assignBaseInformation == null)
                    {
                        serializerData.Add("havenomachine", "true");
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                // "replace" answers exactly like "assign": only the missing-machine flag is ever
                // added.
                case "replace":
                    var replaceBaseInformation = GetSelectedMachine();
                    if (replaceBaseInformation == null)
                    {
                        serializerData.Add("havenomachine", "true");
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                case "constructchange":
                    // "norunningmachine" is true only when none of the selected server definitions
                    // resolves to a machine. HasNoMachine stops at the first machine it finds.
                    string ids1 = Request["selected"];
                    serializerData.Add("norunningmachine", HasNoMachine(ids1));
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                // 機器の組み換え
                case "change":
                    // For the selected host's machine, "change" sends its name and a table of the
                    // pool groups the machine belongs to. When there is no machine the response is
                    // an empty object.
                    var changemachine = GetSelectedMachine();
                    if (changemachine != null)
                    {
                        var changegroupList = GetPoolGroupList(changemachine.Identifier);
                        serializerData.Add("change", changemachine.Name);
                        serializerData.Add("groupInfoTable", GroupUitlity.InitGroupListTable(changegroupList));
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                case "distribute":
                    // "distribute" only echoes the parsed ids back as "hostIds" for the client's
                    // next step; nothing is changed here.
                    machineId = GroupUitlity.GetSelectedMachinelist(Request["selected"]);
                    serializerData.Add("hostIds", machineId);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                case "deletemachine":
                    // "deletemachine" only confirms that at least one id was parsed; no manager
                    // call is made in this case.
                    machineId = GroupUitlity.GetSelectedMachinelist(Request["selected"]);
                    if (machineId.Count > 0)
                    {
                        this.serializerData.Add("result", "true");
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                    return;

                //ジョブのリセット
                case "jobreset":
                    // Host-table power and reset actions share one pattern. The raw split count is
                    // compared with the ids GetSelectedMachineId returns for the same string. If
                    // fewer ids come back, for example 3 rows selected but 2 ids returned, nothing
                    // is done and no "result" key is sent.
                    hostIdList = SSCUtility.StringSplit(Request["selected"]);
                    machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);
                    if (ValidateSelectedServerDefinition(hostIdList, machineId))
                    {
                        this.JobReset(machineId.ToArray());
                        this.serializerData.Add("result", "true");
                    }

                    break;

                //エラー状態解除
                case "errorreset":
                    // Same all-or-nothing count check as "jobreset", here guarding
                    // ResetHardwareStatus.
                    hostIdList = SSCUtility.StringSplit(Request["selected"]);
                    machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);
                    if (ValidateSelectedServerDefinition(hostIdList, machineId))
                    {
                        this.ErrorReset(machineId.ToArray());
                        this.serializerData.Add("result", "true");
                    }

                    break;

                //機器の再起動
                case "rebootmachine":
                    // Reboot runs only when every selected row produced an id; the tables are
                    // refreshed through the break either way.
                    hostIdList = SSCUtility.StringSplit(Request["selected"]);
                    machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);

                    if (ValidateSelectedServerDefinition(hostIdList, machineId))
                    {
                        this.RebootSelectedMachine(machineId.ToArray());
                        this.serializerData.Add("result", "true");
                    }

                    break;

                //機器の停止
                case "suspendmachine":
                    // Suspend uses the same count check, then falls through to the table refresh.
                    hostIdList = SSCUtility.StringSplit(Request["selected"]);
                    machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);

                    if (ValidateSelectedServerDefinition(hostIdList, machineId))
                    {
                        this.SuspendSelectedMachine(machineId.ToArray());
                        this.serializerData.Add("result", "true");
                    }

                    break;

                //機器の起動
                case "poweron":
                    {
                        // Startup uses the same count check; the braces only scope the case body.
                        hostIdList = SSCUtility.StringSplit(Request["selected"]);
                        machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);

                        if (ValidateSelectedServerDefinition(hostIdList, machineId))
                        {
                            this.StartupSelectedMachine(machineId.ToArray());
                            this.serializerData.Add("result", "true");
                        }
                    }
                    break;

                //機器の電源断
                case "poweroff":
                    {
                        // Shutdown uses the same count check as the other power actions.
                        hostIdList = SSCUtility.StringSplit(Request["selected"]);
                        machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);

                        if (this.ValidateSelectedServerDefinition(hostIdList, machineId))
                        {
                            this.ShutdownSelectedMachine(machineId.ToArray());
                            this.serializerData.Add("result", "true");
                        }
                    }
                    break;

                //VM移動
                case "movevm":
                    // "movevm" adds "vmid" only when at least one id was parsed; a null or empty
                    // list gives an empty object.
                    List<Guid> selectedMachineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);

                    if (selectedMachineId != null && selectedMachineId.Count > 0)
                    {
                        serializerData.Add("vmid", selectedMachineId);
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                // 最新の情報に更新
                case "refreshMachine":
                    // The refresh request goes out for the selected machines, then the break
                    // returns the rebuilt tables.
                    this.RefreshMachine();
                    break;

                //メンテナンス状態解除
                case "ignore":
                    {
                        // "result" is added before the maintenance-state check, so both outcomes
                        // carry it. If any selected machine is not currently in maintenance, no
                        // machine is changed: "maintenance" true is written and the handler
                        // returns without tables.
                        hostIdList = SSCUtility.StringSplit(Request["selected"]);
                        machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);

                        if (ValidateSelectedServerDefinition(hostIdList, machineId))
                        {
                            serializerData.Add("result", "true");
                            if (ValidateSelectedMachineStatus(machineId.ToArray(), MaintenanceStatus.Off))
                            {
                                this.MaintenanceSelectedMachine(machineId.ToArray(), MaintenanceStatus.Off);
                            }
                            else
                            {
                                this.serializerData.Add("maintenance", "true");
                                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                                return;
                            }
                        }
                    }
                    break;

                //メンテナンス状態設定
                case "maintenance":
                    {
                        // This is the mirror of "ignore". If any selected machine is already in
                        // maintenance, the whole request is refused with "maintenance" true and no
                        // tables.
                        hostIdList = SSCUtility.StringSplit(Request["selected"]);
                        machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);

                        if (ValidateSelectedServerDefinition(hostIdList, machineId))
                        {
                            serializerData.Add("result", "true");
                            if (ValidateSelectedMachineStatus(machineId.ToArray(), MaintenanceStatus.On))
                            {
                                this.MaintenanceSelectedMachine(machineId.ToArray(), MaintenanceStatus.On);
                            }
                            else
                            {
                                this.serializerData.Add("maintenance", "true");
                                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                                return;
                            }
                        }
                    }
                    break;

                //ポップアップメニュー　光学ドライブ管理　メニューを開く
                case "openOpticalDriverManage":
                    // "selected" is one server definition id here. The lists built below run in
                    // parallel by index: menu entry, device name and drive key for each optical
                    // drive, in profile order.
                    List<SSCMenu> driveMenuList = new List<SSCMenu>();
                    List<string> deviceNameList = new List<string>();
                    IGroupManager groupManagerOfServerDefinition = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                    Guid serverDefinitionId = SSCUtility.StringToGuid(Request["selected"]);
                    // This parses the same "selected" value as serverDefinitionId above.
                    Machine machine = groupManagerOfServerDefinition.GetMachineOfServerDefinition(SSCUtility.StringToGuid(Request["selected"]));

                    IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
                    Guid vmServerMachineId = Guid.Empty;
                    MachineDetail vmServerMachineDetail;

                    // The VM server machine id stays Guid.Empty when the machine is missing or no
                    // hosting server is found. It is passed along to every device-path helper
                    // call.
                    if (machine != null)
                    {
                        vmServerMachineDetail = vmManager.GetVMServerMachineByVMMachineId(machine.Identifier);
                        if (vmServerMachineDetail != null && vmServerMachineDetail.Machine != null)
                        {
                            vmServerMachineId = vmServerMachineDetail.Machine.Identifier;
                        }
                    }

                    // Drives are numbered from 1 in the order they appear among the storage
                    // profiles. Non-optical entries do not advance the count.
                    int driverCount = 0;
                    List<string> driverIdListSave = new List<string>();

                    // Without a machine the response holds no "result" and no drive data at all.
                    if (machine != null)
                    {
                        serializerData.Add("result", true);
                        // The profile returned here is dereferenced directly. When its
                        // StorageProfiles is null, the arrays sent are empty, but the menu item
                        // list is still built.
                        MachineProfile machineProfile = vmManager.GetMachineProfile(ElementType.Machine, machine.Identifier, System.Guid.Empty);
                        if (machineProfile.StorageProfiles != null)
                        {
                            for (int i = 0; i < machineProfile.StorageProfiles.Length; i++)
                            {
                                if (machineProfile.StorageProfiles[i].Type == StorageType.OpticalDrive)
                                {
                                    driverCount++;
                                    driveMenuList.Add(MachineProfileUtility.CreateDevicePath(driverCount, machineProfile.StorageProfiles[i].DevicePath, serverDefinitionId, System.Guid.Empty, System.Guid.Empty, vmServerMachineId));
                                    deviceNameList.Add(machineProfile.StorageProfiles[i].DeviceName);
                                    // The drive key is BusNumber, Position and ControllerType
                                    // joined with no separator. For example, bus 0, position 1 and
                                    // controller "IDE" give "01IDE". "submitopticaldriver"
                                    // rebuilds keys the same way, so both places must stay
                                    // identical.
                                    driverIdListSave.Add(machineProfile.StorageProfiles[i].BusNumber.ToString() +
                                                         machineProfile.StorageProfiles[i].Position.ToString() +
                                                         machineProfile.StorageProfiles[i].ControllerType);
                                }
                            }
                        }

                        serializerData.Add("drivercombobox", driveMenuList.ToArray());
                        serializerData.Add("drivercomboboxmenuitemlist", MachineProfileUtility.GetDevicePathListItem(serverDefinitionId, System.Guid.Empty, System.Guid.Empty, vmServerMachineId, null, true));
                        serializerData.Add("devicenames", deviceNameList.ToArray());
                        serializerData.Add("driverids", driverIdListSave.ToArray());
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                //ポップアップメニュー　光学ドライブ管理　設定
                case "submitopticaldriver":

                    // The machine is resolved from the server definition exactly as in
                    // "openOpticalDriverManage".
                    IGroupManager groupManagerOfServerDefinitionSubmit = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                    Machine machineSubmit = groupManagerOfServerDefinitionSubmit.GetMachineOfServerDefinition(SSCUtility.StringToGuid(Request["selected"]));

                    IVMManager vmOpticalDriveManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

                    MachineProfile machineProfileOfServerDefinition = new MachineProfile();
                    List<Guid> machineIds = new List<Guid>();
                    // Without a machine, machineIds stays empty and a fresh MachineProfile is
                    // used, yet ChangeMachineConfiguration below still runs with the empty id
                    // array.
                    if (machineSubmit != null)
                    {
                        machineIds.Add(machineSubmit.Identifier);
                        machineProfileOfServerDefinition = vmOpticalDriveManager.GetMachineProfile(ElementType.Machine, machineSubmit.Identifier, System.Guid.Empty);
                    }

                    List<StorageProfile> storageOtherList = new List<StorageProfile>();
                    List<StorageProfile> storageOpticalList = new List<StorageProfile>();

                    string[] driverPath = null;

                    // The storage profiles are split in two. Non-optical profiles pass through
                    // untouched; optical ones are matched below against the drive keys the client
                    // sends back.
                    if (machineProfileOfServerDefinition.StorageProfiles != null)
                    {
                        foreach (var storageProfile in machineProfileOfServerDefinition.StorageProfiles)
                        {
                            if (storageProfile.Type != StorageType.OpticalDrive)
                            {
                                storageOtherList.Add(storageProfile);
                            }
                            else
                            {
                                storageOpticalList.Add(storageProfile);
                            }
                        }
                    }

                    List<StorageProfile> storageOpticalListSave = new List<StorageProfile>();
                    Dictionary<string, string> driveIdPathPair = new Dictionary<string, string>();

                    string[] driverIds = null;

                    // Each "driverIds" entry is "key|urlEncodedPath", split at the first '|'. For
                    // example, "01IDE|D%3A%5Cx.iso" gives key "01IDE" and path "D:\x.iso". An
                    // entry with no '|' makes Substring throw, and a repeated key makes
                    // Dictionary.Add throw.
                    if (!string.IsNullOrEmpty(Request["driverIds"]))
                    {
                        driverIds = SSCUtility.StringSplit(Request["driverIds"]);
                    }

                    if (driverIds != null)
                    {
                        for (int i = 0; i < driverIds.Length; i++)
                        {
                            //根据driverID存放driverid和PATH的（键-值）对。
                            int separatorIndex = driverIds[i].IndexOf('|');
                            driveIdPathPair.Add(driverIds[i].Substring(0, separatorIndex), HttpUtility.UrlDecode(driverIds[i].Substring(separatorIndex + 1)));
                        }
                    }

                    if (!string.IsNullOrEmpty(Request["driverPathArray"]))
                    {
                        // ドライブのパスを繰りカエシを出します。
                        driverPath = SSCUtility.StringSplit(Request["driverPathArray"]);
                    }

                    // Each "driverPathArray" entry is "urlEncodedPath|marker". Only the marker "-"
                    // creates a new optical drive, whose decoded path becomes both DevicePath and
                    // Name. Other markers are ignored here, and an entry without a second part
                    // throws on splitpath[1].
                    if (driverPath != null)
                    {
                        for (int i = 0; i < driverPath.Length; i++)
                        {
                            string[] splitpath = SSCUtility.StringSplit(driverPath[i], '|');
                            if (splitpath[1] == "-")
                            {
                                StorageProfile storageTemp = new StorageProfile();
                                storageTemp.Request = ProfileRequest.Add;
                                storageTemp.Type = StorageType.OpticalDrive;
                                storageTemp.ResourceType = ResourceType.DvdDrive;
                                string decodePath = HttpUtility.UrlDecode(splitpath[0]);
                                storageTemp.DevicePath = decodePath;
                                storageTemp.Name = decodePath;
                                storageOpticalListSave.Add(storageTemp);
                            }
                        }
                    }

                    // Each existing optical drive's key is rebuilt in the same format used when
                    // the menu was opened. A key the client sent back means Modify; a key it
                    // omitted means Remove, so the client must return a key for every drive it
                    // wants to keep.
                    foreach (var storageProfile in storageOpticalList)
                    {
                        string driveKey = storageProfile.BusNumber.ToString() +
                                          storageProfile.Position.ToString() +
                                          storageProfile.ControllerType;

                        if (driveIdPathPair.ContainsKey(driveKey))
                        {
                            storageProfile.Request = ProfileRequest.Modify;
                            storageProfile.Type = StorageType.OpticalDrive;
                            storageProfile.ResourceType = ResourceType.DvdDrive;
                            // An empty path for a kept drive clears DevicePath and Name to null
                            // instead of storing an empty string.
                            if (driveIdPathPair[driveKey] == "")
                            {
                                storageProfile.DevicePath = null;
                                storageProfile.Name = null;
                            }
                            else
                            {
                                storageProfile.DevicePath = driveIdPathPair[driveKey];
                                storageProfile.Name = driveIdPathPair[driveKey];
                            }

                        }
                        else
                        {
                            storageProfile.Request = ProfileRequest.Remove;
                            storageProfile.Type = StorageType.OpticalDrive;
                            storageProfile.ResourceType = ResourceType.DvdDrive;
                        }

                        storageOpticalListSave.Add(storageProfile);
                    }

                    // The final list holds the non-optical profiles first, then the new drives,
                    // then the modified or removed existing drives. The whole set replaces the
                    // profile's storage before it is sent.
                    storageOtherList.AddRange(storageOpticalListSave);

                    machineProfileOfServerDefinition.StorageProfiles = storageOtherList.ToArray();

                    vmOpticalDriveManager.ChangeMachineConfiguration(machineIds.ToArray(), machineProfileOfServerDefinition);

                    break;

                //『導入』メニューを開く
                case "newallocate":
                    // "newallocate" is set only when the group from Request["id"] has at least one
                    // VM-type subgroup.
                    ServerGroupCollection groupsOfInstall = this.GetVMSubGroup();
                    if (groupsOfInstall != null && groupsOfInstall.Count != 0)
                    {
                        serializerData.Add("newallocate", "true");
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;

                //機器の組み換え
                case "submit_change":
                    // Moving the machine to another group is followed by a table refresh through
                    // the break.
                    this.ChangeMachineSumit();
                    break;

                //機器の再配備
                case "submit_redistribute":
                    this.RedistributeMachineSumit();
                    break;

                //機器の解放
                case "submit_release":
                    // Release options are read from request flags inside ReleaseMachineSumit.
                    this.ReleaseMachineSumit();
                    break;

                //機器解放チェック
                case "releasecheck":
                    // Like "deletemachine", "releasecheck" only reports that at least one id
                    // parsed.
                    machineId = GroupUitlity.GetSelectedMachinelist(Request["selected"]);
                    if (machineId.Count > 0)
                    {
                        this.serializerData.Add("result", "true");
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                    return;

                //画面のみ解放機器を解放
                case "submit_releaseDB":
                    // The loaded group's identifier is used here; it matches this.groupId whenever
                    // the group was found.
                    this.ReleaseMachineFromDB(selectedGroup.Identifier);
                    break;

                //物理マシンの削除
                case "deletePoolMachine":
                    // Each selected entry has the "machineId+serverGroupId" form that RowId writes
                    // for pool rows.
                    this.DeleteSelectedMachineToSystem();
                    break;

                //選択した物理マシンを起動する
                case "poweronpool":
                    // Pool-table actions pass the parsed ids straight to the managers. Unlike the
                    // host-table actions, there is no count check.
                    this.StartupSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]));
                    break;

                //選択した物理マシンを再起動する
                case "rebootmachinepool":
                    this.RebootSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]));
                    break;

                //選択した物理マシンを一時停止する
                case "suspendmachinepool":
                    this.SuspendSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]));
                    break;

                //選択した物理マシンを停止する
                case "poweroffpool":
                    this.ShutdownSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]));
                    break;

                //選択した物理マシンをジョブリセットする
                case "jobresetpool":
                    // Job reset for pool rows uses the same direct parse as the other pool
                    // actions.
                    this.JobReset(SSCUtility.StringToGuidArray(Request["selected"]));
                    break;

                //選択した物理マシンをエラー状態解除する
                case "errorresetpool":
                    this.ErrorReset(SSCUtility.StringToGuidArray(Request["selected"]));
                    break;

                //選択した物理マシンのメンテナンス状態解除にする
                case "ignorepool":
                    // Pool "ignore" is also all-or-nothing, but unlike the host version no
                    // "result" key is added on success.
                    if (ValidateSelectedMachineStatus(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.Off))
                    {
                        this.MaintenanceSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.Off);
                    }
                    else
                    {
                        this.serializerData.Add("maintenance", "true");
                        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                        return;
                    }

                    break;

                //選択した物理マシンのメンテナンス状態設定にする
                case "maintenancepool":
                    // If any selected pool machine is already in maintenance, the request is
                    // refused with "maintenance" true.
                    if (ValidateSelectedMachineStatus(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.On))
                    {
                        this.MaintenanceSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.On);
                    }
                    else
                    {
                        this.serializerData.Add("maintenance", "true");
                        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                        return;
                    }

                    break;

                //ダイレクトアプリケーションで物理マシンの名前を取得。
                case "getSscAppMachineName":
                    // The mere presence of "ismachineid", even with an empty value, switches the
                    // lookup from server definition ids to machine ids.
                    string[] ids2 = SSCUtility.StringSplit(Request["selected"]);

                    if (null != Request["ismachineid"])
                    {
                        serializerData.Add("SscAppName", MachineUtility.GetMachineNameByMachineIdTypeSscApp(ids2));
                    }
                    else
                    {
                        serializerData.Add("SscAppName", MachineUtility.GetMachineNameByTypeSscApp(ids2));
                    }

                    // The id and actionType are echoed back. The break then adds the tables as
                    // well.
                    serializerData.Add("Sscid", Request["id"]);
                    serializerData.Add("actionType", Request["actionType"]);

                    break;

                case "recoverCheck":
                    // Only "machineIds" is written, and only when the list is non-empty.
                    this.RecoverCheck(this.serializerData);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));

                    return;

                // バックアップ・リストアチェック
                case "backuprestore":
                    // With exactly one id, the scenario details are checked and sent. With
                    // several, only the ids and the action are echoed and no scenario check runs.
                    // With none, "result" is false. For example, two selected machines with
                    // "backup" give result [id1, id2] and action "backup", with no profile source.
                    machineId = GroupUitlity.GetSelectedMachineId(Request["selected"]);
                    if (machineId.Count == 1)
                    {
                        // Any value other than "backup", including none at all, is treated as a
                        // restore.
                        if (Request["backuprestoretype"] == "backup")
                        {
                            this.BackupRestoreSelectedMachine(serializerData, machineId.ToArray(), ScenarioPoint.OnBackupImage, ScenarioType.Backup);
                        }
                        else
                        {
                            this.BackupRestoreSelectedMachine(serializerData, machineId.ToArray(), ScenarioPoint.OnRestoreImage, ScenarioType.Restore);
                        }

                        serializerData.Add("result", machineId.ToArray());
                        serializerData.Add("action", Request["backuprestoretype"]);
                    }
                    else if (machineId.Count > 1)
                    {
                        serializerData.Add("result", machineId.ToArray());
                        serializerData.Add("action", Request["backuprestoretype"]);
                    }
                    else
                    {
                        serializerData.Add("result", false);
                    }

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                    return;

                case "backupSubmit":
                    // The backup is started for every selected id, then only the machine table is
                    // rebuilt and sent.
                    this.BackupSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]));
                    serializerData.Add("result", true);

                    initHostListTable(serializerData, isDefaultModelGroup);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                    return;

                // リストアを実行
                case "restoreSubmit":
                    // The restore is started, then, as with backup, only the machine table is
                    // refreshed in the response.
                    this.RestoreSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]));
                    serializerData.Add("result", true);

                    initHostListTable(serializerData, isDefaultModelGroup);
                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
                    return;
                case "searchbytag":
                    // The page size here comes only from the size stored in the session, never
                    // from the request.
                    int machineDev = SSCUtility.GetCurrentPageSize(SSCUtility.GetTablePositionFromSession("machineinformationtable", "maxrows"), "Operting", "Group.Host.PageSizes");

                    List<HostInformation> hostsName = TagCloudUtility.SearchMachine<HostInformation>(serializerData,
                        SSCUtility.StringToGuid(Request["id"]),
                        Request[TagCloudUtility.TAGCLOUD_ID + ".selectedtags"],
                        machineDev, TagCloudUtility.NodeType.operationsGroupNode);

                    // The filtered host list replaces the full list, and the view is stored in the
                    // session. Later paging and RegularlyUpdate therefore work from the filtered
                    // table.
                    SSCTableView modelView = this.InitMachineInfoTable(machineDev, isDefaultModelGroup, hostsName.ToArray());
                    serializerData.Add("machineinformationtable", modelView);
                    serializerData.Add("defaultModelGroup", isDefaultModelGroup);

                    //事先将短名称算好否则表格创建后再计算超长提示会显示不全（每次计算返回宽度不一样 源代码中的02/24没有通过）
                    serializerData.Add("shortGroupName", GetShortGroupName(selectedGroup));

                    SSCUtility.SaveDetailTableView(modelView, "machineinformationtable", true);

                    Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                    return;
            }
        }

        //ページのロード
        {
            //テーブルの表示件数を取得する
            int machinePageSize = SSCUtility.GetCurrentPageSize(Request["machinepagesize"] ?? SSCUtility.GetTablePositionFromSession("machineinformationtable", "maxrows"), "Operting", "Group.Host.PageSizes");
            // The pool page size comes from the request only; the machine table's, when the request
            // names none, is the kept table's.
            int poolPageSize = SSCUtility.GetCurrentPageSize(Request["poolpagesize"], "Operting", "Group.Machine.PageSizes");

            // The host list is loaded through the tag-cloud helper, which also receives
            // serializerData.
            WebConsole.Web.Util.HostInformation[] hostInfo = GetAllHostInformation(this.groupId);

            // The machine view is saved in the session under its table id. RegularlyUpdate later
            // reads its maxRows back from there.
            WebConsole.Serialize.SSCTableView machineInformationTable = InitMachineInfoTable(machinePageSize, isDefaultModelGroup, hostInfo);
            serializerData.Add("machineinformationtable", machineInformationTable);
            SSCUtility.SaveDetailTableView(machineInformationTable, "machineinformationtable", true);
            //事先将短名称算好否则表格创建后再计算超长提示会显示不全（每次计算返回宽度不一样 源代码中的02/24没有通过）
            serializerData.Add("shortGroupName", GetShortGroupName(selectedGroup));
            // The pool view is saved in the session the same way, so periodic updates can rebuild
            // it at the same page size.
            WebConsole.Serialize.SSCTableView poolInformationTable = InitPoolInfoTable(poolPageSize, isDefaultModelGroup);
            serializerData.Add("poolinformationtable", poolInformationTable);
            SSCUtility.SaveDetailTableView(poolInformationTable, "poolinformationtable", true);
            serializerData.Add("defaultModelGroup", isDefaultModelGroup);
            Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
        }
    }

    /// <summary>
    /// 获取超过最大宽度的字符
    /// </summary>
    /// <param name="selectGroup">機種名称</param>
    private object GetShortGroupName(ServerGroup selectGroup)
    {
        // A new droplet is created only to call SetEllipsis on the group name. The group must not
        // be null.
        var droplet = new SSCTagCloudDroplet();
        //为了计算缩短名称的宽度。由于是循环的所以需要改变表达式，但是传三个参数还是有点问题，所以写在这里。
        return droplet.SetEllipsis(selectGroup.Name);
    }

    /// <summary>
    /// Rebuilds the machine table into the given hashtable, as the page-load block does. The size
    /// is read from Request["machinepagesize"] alone, with no session fallback before
    /// InitMachineInfoTable. No pool table, short name or flag is added.
    /// </summary>
    private void initHostListTable(Hashtable serializerData, bool isDefaultModelGroup)
    {
        //テーブルの表示件数を取得する
        int machinePageSize = SSCUtility.GetCurrentPageSize(Request["machinepagesize"], "Operting", "Group.Host.PageSizes");

        WebConsole.Web.Util.HostInformation[] hostInfo = GetAllHostInformation(this.groupId);

        WebConsole.Serialize.SSCTableView machineInformationTable = InitMachineInfoTable(machinePageSize, isDefaultModelGroup, hostInfo);
        serializerData.Add("machineinformationtable", machineInformationTable);
        SSCUtility.SaveDetailTableView(machineInformationTable, "machineinformationtable", true);
    }

    /// <summary>
    /// VMを削除する
    /// </summary>
    private void DeleteVM(List<Guid> machineIds)
    {
        bool diskDeleted = false;
        // Nothing is deleted unless "deletedisk" parses as a boolean; a missing or malformed value
        // silently skips the call. TryParse ignores case, so "True" also gives true and the disks
        // are deleted.
        if (bool.TryParse(Request["deletedisk"], out diskDeleted))
        {
            IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            vmManager.DeleteRunningVirtualMachines(System.Guid.Empty, machineIds.ToArray(), diskDeleted);
        }
    }

    /// <summary>
    /// 機器のリカバリーチェック
    /// </summary>
    /// <param name="serializerData">連想配列</param>
    private void RecoverCheck(Hashtable serializerData)
    {
        // The key is added only for a non-empty selection, so its absence tells the client that
        // nothing was selected.
        List<Guid> machineIds = GroupUitlity.GetSelectedMachineId(Request["selected"]);
        if (machineIds.Count > 0)
        {
            serializerData.Add("machineIds", machineIds);
        }
    }

    /// <summary>
    /// リソースプール内の機器の情報を最新の情報に更新
    /// </summary>
    private void RefreshMachine()
    {
        List<Guid> machineIds = GroupUitlity.GetSelectedMachineId(Request["selected"]);

        // The machines are refreshed with the basic collect set at default priority. The request
        // is skipped for a null or empty selection.
        if (machineIds != null && machineIds.Count > 0)
        {
            IMachineManager groupManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            groupManager.RefreshMachine(machineIds.ToArray(), CollectTargetMap.MachineBasicSets, CollectPriority.Default, true);
        }
    }

    /// <summary>
    /// 現在のグループを取得する
    /// </summary>
    /// <param name="groupId">グループのID</param>
    /// <returns></returns>
    private ServerGroup GetSelectedGroup(Guid groupId)
    {
        ServerGroup currentGroup = null;
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // This can return null for an unknown id; callers dereference the result without checking.
        currentGroup = groupManager.QueryGroupById(groupId);
        return currentGroup;
    }

    /// <summary>
    /// 機種を取得する
    /// </summary>
    /// <param name="groupId">グループのID</param>
    /// <returns></returns>
    private string GetModelType(Guid groupId)
    {
        // The type of the first subgroup stands for the whole group. For example, a first subgroup
        // of type VM yields the name "VM" and stores VM in this.modelType. With no subgroups the
        // field is left unchanged and the Unknown name is returned.
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerGroupCollection sunGroups = groupManager.EnumerateSubGroup(groupId);
        if (sunGroups != null && sunGroups.Count > 0)
        {
            this.modelType = sunGroups[0].Type;
            return Enum.GetName(typeof(ServerGroupType), sunGroups[0].Type);
        }
        else
        {
            return Enum.GetName(typeof(ServerGroupType), ServerGroupType.Unknown);
        }

    }

    /// <summary>
    /// サーバー定義一覧を取得する
    /// </summary>
    /// <param name="groupId">グループのID</param>
    /// <returns></returns>
    private ServerDefinitionCollection GetAllServerDefinition(Guid groupId)
    {
        ServerDefinitionCollection serverDefinitionCollection = null;
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Returns the manager's collection for the group as is, including null.
        serverDefinitionCollection = groupManager.EnumerateServerDefinitionOfGroup(groupId);
        return serverDefinitionCollection;
    }

    /// <summary>
    /// GetAllPoolMachine
    /// </summary>
    /// <param name="groupId">グループのID</param>
    /// <returns></returns>
    private List<MachineDetail> GetAllPoolMachine(Guid groupId)
    {
        List<MachineDetail> machines = null;
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // The manager is called with Guid.Empty as the second argument. The result may be null,
        // which InitPoolInfoTable checks before use.
        machines = groupManager.EnumeratePoolMachineDetailByServerGroupId(groupId, Guid.Empty);
        return machines;
    }

    /// <summary>
    /// GetPoolGroupList
    /// </summary>
    /// <param name="machineId">機器のID</param>
    /// <returns></returns>
    private ServerGroupCollection GetPoolGroupList(Guid machineId)
    {
        ServerGroupCollection serverGroupCollection = new ServerGroupCollection();
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // The empty collection created first is replaced by the manager's result, so null can
        // still come back.
        serverGroupCollection = groupManager.EnumeratePoolGroupOfMachine(machineId);
        return serverGroupCollection;
    }

    /// <summary>
    /// 機種を取得する
    /// </summary>
    /// <returns></returns>
    private ServerGroupCollection GetVMSubGroup()
    {
        ServerGroupCollection sunGroups = null;
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        Guid groupid = SSCUtility.StringToGuid(Request["id"]);

        // Only subgroups of type VM count, under the group parsed from Request["id"].
        sunGroups = groupManager.EnumerateSubGroupByType(groupid, ServerGroupType.VM);
        return sunGroups;
    }


    /// <summary>
    /// グループ情報テーブルを初期化する
    /// </summary>
    /// <param name="selectGroup">選択したグループ</param>
    /// <param name="osTypeInHostProfile">HostProfileにおけるOS（BareメタルかVMwareかHyper-V。）</param>
    /// <param name="modelType">機種</param>
    /// <returns></returns>
    private SSCObjectTableView InitBaseInfoTable(ServerGroup selectGroup, OperatingSystemType osTypeInHostProfile, ServerGroupType modelType)
    {
        // The model holds one group object and renders it as a label/value list through
        // ConvertToRows.
        BaseInfoTableModel model = new BaseInfoTableModel(this, osTypeInHostProfile, modelType);
        model.SetObject(selectGroup);
        return new SSCObjectTableView() { tableModel = model };
    }

    /// <summary>
    /// 機器一覧テーブルを初期化する
    /// </summary>
    /// <param name="maxRow">表示件数</param>
    /// <returns></returns>
    private SSCTableView InitMachineInfoTable(int maxRow, bool isDefaultModelGroup, WebConsole.Web.Util.HostInformation[] hostInfo)
    {
        SSCTableView machineInformationTable = new SSCTableView();

        List<int> hideCol = new List<int>();
        // Column 6 is the group-name column in MachinTableModel, hidden when the group has a
        // single default subgroup.
        if (isDefaultModelGroup)
        {
            hideCol.Add(6);
        }

        // ID、配信前／展開済み／配信失敗、電源状態、障害参照、グループ、パフォーマンス情報、プロパティ
        MachinTableModel model = new MachinTableModel(this, groupId, 9, hideCol);

        // Row ids come from GroupUitlity.GetHostRowIds for the same host array, so ids and rows
        // stay aligned by index.
        model.SetObjects(hostInfo, GroupUitlity.GetHostRowIds(hostInfo));
        // The row count is resolved through GetTableMaxrows: maxRow, else the size kept for this table.
        machineInformationTable = SSCUtility.CreateSSCTableView(model, SSCUtility.GetTableMaxrows("machineinformationtable", maxRow));

        // Column 3 holds the IP address cells. It gets its own comparator so that sorting that
        // column uses IPAddressComparator instead of the default ordering.
        SSCTableRowSorter ipSorter = new SSCTableRowSorter();
        ipSorter.SetModel(machineInformationTable.tableModel);
        ipSorter.SetComparator(new IPAddressComparator(), 3);
        machineInformationTable.tableModel.SetSorter(ipSorter);

        // クライアントに保存されるフィルタ条件、表示ページ、チェック状態、ソート情報
        SSCUtility.SetTablePostion(machineInformationTable, "machineinformationtable", 0, true);
        // Table position, filter, page and check state are restored just before return, so they
        // apply to the fully built view.
        return machineInformationTable;
    }

    private HostInformation[] GetAllHostInformation(Guid groupId)
    {
        // The shared serializerData is passed in, so whatever the tag-cloud helper writes ends up
        // in the same JSON response.
        return TagCloudUtility.GetHostList(groupId, serializerData).ToArray();
    }

    /// <summary>
    /// リソースプールテーブルを初期化する
    /// </summary>
    /// <param name="maxRow">表示件数</param>
    /// <returns></returns>
    private SSCTableView InitPoolInfoTable(int maxRow, bool isDefaultModelGroup)
    {
        // Pool machines are fetched on every build, including each RegularlyUpdate pass.
        List<MachineDetail> machines = GetAllPoolMachine(this.groupId);

        SSCTableView poolInformationTable = new SSCTableView();

        // The group manager is handed to the model, which calls it per cell for MAC addresses and
        // pool memberships.
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        List<int> hideCol = new List<int>();
        if (isDefaultModelGroup)
        {
            hideCol.Add(6);
        }

        // 名前、電源状態、障害参照、グループ、使用方法
        PoolTableModel model = new PoolTableModel(this, groupManager, 7, hideCol);

        // A null machine list leaves the model without objects; the table is still created and
        // sent empty.
        if (machines != null)
        {
            model.SetObjects(machines.ToArray(), RowId(machines));
        }

        // Unlike the machine table, the pool table takes maxRow directly without going through
        // GetTableMaxrows.
        poolInformationTable = SSCUtility.CreateSSCTableView(model, maxRow);

        // 機種一覧、配信イメージ一覧、状態一覧:機種名、配信イメージー名でソート
        poolInformationTable.tableModel.Sort(0, true);

        // The view is returned already sorted ascending on column 0, the machine name.
        return poolInformationTable;
    }

    /// <summary>
    /// 選択した物理マシンのIDを取得する
    /// </summary>
    /// <param name="machines">選択した物理マシン</param>
    /// <returns>物理マシンのID</returns>
    private string[] RowId(List<MachineDetail> machines)
    {
        List<string> temp = new List<string>();
        foreach (MachineDetail machineDetail in machines)
        {
            // Each pool row id is "machineGuid+serverGroupGuid" in the default Guid format. Since
            // that format contains only hex digits and hyphens, GetSelectedMachineModelId can
            // split back on '+'.
            temp.Add(machineDetail.Machine.Identifier.ToString() + "+" + machineDetail.ServerGroupId.ToString());
        }

        return temp.ToArray();
    }

    /// <summary>
    /// 選択したホストを取得する
    /// </summary>
    /// <returns></returns>
    private Machine GetSelectedMachine()
    {
        Machine machine = null;
        // The whole "selected" value is parsed as one server definition id, so these callers work
        // on a single host.
        Guid serverDefinitionId = SSCUtility.StringToGuid(Request["selected"]);

        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        // A null result means the server definition has no machine; callers turn that into
        // "havenomachine" or skip their work.
        machine = machineManager.GetMachineByServerDefinitionId(serverDefinitionId);
        return machine;
    }

    /// <summary>
    /// 物理ホストをシステムから削除する
    /// </summary>
    private void DeleteSelectedMachineToSystem()
    {
        Guid groupId = SSCUtility.StringToGuid(Request["id"]);

        // The pairs of machine and server group ids come from the "+"-joined pool row ids.
        List<KeyValuePair<System.Guid, System.Guid>> machineModel = GetSelectedMachineModelId(Request["selected"]);

        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // The group id is parsed again from the request, not taken from the groupId field.
        groupManager.DeleteResourceFromPool(groupId, machineModel.ToArray());
    }

    /// <summary>
    /// ジョブ停止
    /// </summary>
    private void JobReset(Guid[] machineId)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // ResetExecuteStatus clears the job state for the given machines.
        groupManager.ResetExecuteStatus(machineId);
    }

    /// <summary>
    /// エラー状態解除
    /// </summary>
    private void ErrorReset(Guid[] machineId)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // ResetHardwareStatus clears the error state for the given machines.
        groupManager.ResetHardwareStatus(machineId);
    }

    /// <summary>
    /// 選択した物理マシンを再起動する
    /// </summary>
    private void RebootSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Each power wrapper fetches its manager per call and passes the ids unchanged.
        machineManager.RebootMachine(machineId);
    }

    /// <summary>
    /// 選択した物理マシンを一時停止
    /// </summary>
    private void SuspendSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machineManager.SuspendMachine(machineId);
    }

    /// <summary>
    /// 選択した物理マシンを起動する
    /// </summary>
    private void StartupSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machineManager.StartupMachine(machineId);
    }

    /// <summary>
    /// 選択した物理マシンを停止する
    /// </summary>
    private void ShutdownSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machineManager.ShutdownMachine(machineId);
    }

    /// <summary>
    /// 選択した物理マシンのメンテナンス状態を設定する
    /// </summary>
    private void MaintenanceSelectedMachine(Guid[] machineId, MaintenanceStatus status)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Callers first run ValidateSelectedMachineStatus, so this runs only when every machine
        // changes state.
        groupManager.SetMaintenanceMode(machineId, status);
    }

    /// <summary>
    /// 選択した物理マシンにバックアップ又はリストアシナリオが設定されているかどうかとプロファイルの取得元をチェックする
    /// </summary>
    /// <param name="serializerData">Jsonとして返す連想配列</param>
    /// <param name="machineIds">物理マシンの複数ID</param>
    /// <param name="scenarioPoint">シナリオポイント</param>
    private void BackupRestoreSelectedMachine(Hashtable serializerData, System.Guid[] machineIds, ScenarioPoint scenarioPoint, ScenarioType scenarioType)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Only the first machine's entry is examined below. The only caller passes exactly one id.
        Dictionary<System.Guid, ScenarioSetting> backupRestoreScenario = machineManager.EnumerateBackupRestoreSettingByMachineIds(machineIds, scenarioPoint);

        // A null dictionary is reported as an information error and no other key is added.
        if (backupRestoreScenario == null)
        {
            serializerData.Add("getInfoError", Messages.Text_GetInfoError);
        }
        else
        {
            // A null entry means the default profile applies, and the method returns before
            // "DPMServerName" and "location" are added. A missing key would throw from the
            // dictionary indexer.
            if (backupRestoreScenario[machineIds[0]] == null)
            {
                // Default
                serializerData.Add("profilesource", Messages.Text_ProfileSourceDefault);
                return;
            }

            String strProfileSource = GroupUitlity.GetProfileSourceToString(backupRestoreScenario[machineIds[0]].Source);
            serializerData.Add("profilesource", strProfileSource);

            Scenario firstScenario = null;

            // リストアにScenarioがない場合は、データベースに保存されているプロファイルからリストアを実行します。
            // リストアを実行する場合は、リストア機能が必要なサービスは起動しているか確認してください。
            // バックアップにScenarioがない場合は、データベースに保存されているプロファイルからリストアを実行します。
            // バックアップを実行する場合は、バックアップ機能が必要なサービスは起動しているか確認してください。
            bool showMessage = false;
            // Each scenario whose Type lacks any bit of scenarioType sets the warning flag, while
            // the first scenario that has all the bits is kept. For example, with Backup requested
            // and scenarios [Restore, Backup, Backup], showMessage becomes true and the second
            // scenario is kept.
            foreach (Scenario scenario in backupRestoreScenario[machineIds[0]].Scenarios)
            {
                if ((scenario.Type & scenarioType) != scenarioType)
                {
                    // リストア情報が無い場合は警告メッセージ
                    showMessage = true;
                }
                else if (firstScenario == null)
                {
                    firstScenario = scenario;
                }
            }

            string DPMServerName = string.Empty;
            // The manager name comes from the kept scenario's extended parameters. It is empty
            // when no scenario matched or the key is absent.
            if (firstScenario != null && firstScenario.ExtendedParameters.ContainsKey("ManagerName"))
            {
                DPMServerName = firstScenario.ExtendedParameters["ManagerName"];
            }

            serializerData.Add("DPMServerName", DPMServerName);

            // The location is the kept scenario's path, or empty when none matched.
            String strDestinationPath = firstScenario == null ? "" : firstScenario.Path;
            serializerData.Add("location", strDestinationPath);

            if (showMessage)
            {
                string messageString = string.Empty;
                // The shared message text is filled with the word for the requested operation. Any
                // other scenario type leaves it empty.
                if (scenarioType.Equals(ScenarioType.Restore))
                {
                    messageString = string.Format(Resources.Messages.Text_BackupRestoreMessage, Resources.Messages.Text_Restore);
                }
                else if (scenarioType.Equals(ScenarioType.Backup))
                {
                    messageString = string.Format(Resources.Messages.Text_BackupRestoreMessage, Resources.Messages.Text_Backup);
                }

                serializerData.Add("backuprestoremessage", messageString);
            }
        }
    }

    /// <summary>
    /// 選択した物理マシンのリストアを実行する
    /// </summary>
    private void RestoreSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // No extra argument is given; the manager receives null for it.
        machineManager.RestoreMachine(machineId, null);
    }

    /// <summary>
    /// 選択した物理マシンのバックアップを実行する
    /// </summary>
    private void BackupSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // As with restore, the second argument is null.
        machineManager.BackupMachine(machineId, null);
    }

    /// <summary>
    /// 選択した物理マシンのIDを取得する
    /// </summary>
    /// <param name="selected">選択した物理マシン</param>
    /// <returns>物理マシンのID</returns>
    private List<Guid> GetSelectedId(string selected)
    {
        string[] hostIds = null;

        List<Guid> hostIdList = new List<Guid>();
        hostIds = SSCUtility.StringSplit(selected);
        // Each split piece is turned into a Guid by SSCUtility.StringToGuid, one per piece, in
        // order.
        foreach (string hostId in hostIds)
        {
            Guid hostIdGuid = SSCUtility.StringToGuid(hostId.ToString());
            hostIdList.Add(hostIdGuid);
        }

        return hostIdList;
    }

    /// <summary>
    /// 選択した物理マシンのIDとSeverGroupIdを取得する
    /// </summary>
    /// <param name="selected">選択した物理マシン</param>
    private List<KeyValuePair<Guid, Guid>> GetSelectedMachineModelId(string selected)
    {
        string[] hostIds = null;

        List<KeyValuePair<Guid, Guid>> hostIdList = new List<KeyValuePair<Guid, Guid>>();
        hostIds = SSCUtility.StringSplit(selected);
        foreach (string hostId in hostIds)
        {
            // temp[0] is the machine id and temp[1] the server group id. An entry without '+'
            // throws at temp[1].
            string[] temp = hostId.Split('+');
            KeyValuePair<Guid, Guid> hostIdGuid = new KeyValuePair<Guid, Guid>(SSCUtility.StringToGuid(temp[0].ToString()), SSCUtility.StringToGuid(temp[1].ToString()));
            hostIdList.Add(hostIdGuid);
        }

        return hostIdList;
    }

    /// <summary>
    /// 選択したサーバー定義と選択した物理マシンが１：１になってるかどうかを確認する
    /// </summary>
    /// <param name="hostIdList">選択したサーバー定義のIDリスト</param>
    /// <param name="machineIds">選択した物理マシンのIDリスト</param>
    /// <returns></returns>
    private bool ValidateSelectedServerDefinition(string[] hostIdList, List<Guid> machineIds)
    {
        // Only the counts are compared, not which ids match. Equal lengths, for example 2 and 2,
        // pass.
        return hostIdList.Length == machineIds.Count;
    }

    /// <summary>
    /// 選択した物理マシンのメンテナンス状態を確認する
    /// </summary>
    /// <param name="machineIdList">物理マシンのid</param>
    /// <param name="status">メンテナンス状態</param>
    /// <returns></returns>
    private bool ValidateSelectedMachineStatus(Guid[] machineIdList, MaintenanceStatus status)
    {
        List<Machine> machineList = new List<Machine>();

        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        // Every machine is queried before any check is made. A null result would throw when its
        // status is read below.
        foreach (Guid machineId in machineIdList)
        {
            Machine temp = machineManager.QueryMachine(machineId);
            machineList.Add(temp);
        }

        for (int i = 0; i < machineList.Count; i++)
        {
            // Returns false at the first machine already in the target state. For target Off, that
            // means any machine not currently On: with machines [On, Off], the second fails. An
            // empty list returns true.
            if ((status == MaintenanceStatus.On && machineList[i].MaintenanceStatus == MaintenanceStatus.On) ||
                (status == MaintenanceStatus.Off && machineList[i].MaintenanceStatus != MaintenanceStatus.On))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 物理マシンの組み換えﾁｪｯｸ
    /// </summary>
    /// <returns></returns>
    private void ChangeMachineSumit()
    {
        Guid groupIds = SSCUtility.StringToGuid(Request["selectedgroupid"]);
        Guid serverGroupIds = SSCUtility.StringToGuid(Request["id"]);

        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // The selected server definition is looked up to find its machine. A null definition
        // throws here.
        ServerDefinition serverDefinition = groupManager.QueryServerDefinitionById(SSCUtility.StringToGuid(Request["selected"]));

        // The machine moves from the current group (Request["id"]) to the group chosen in
        // "selectedgroupid".
        groupManager.ChangeResourceGroup(serverGroupIds, groupIds, serverDefinition.MachineId);
    }

    /// <summary>
    /// 再配備
    /// </summary>
    private void RedistributeMachineSumit()
    {
        if (!string.IsNullOrEmpty(Request["selected"]))
        {
            List<Guid> machines = GroupUitlity.GetSelectedMachineId(Request["selected"]);
            IScenarioManager scenarioManager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
            // A missing "option" parameter throws on Equals. Only the exact string "true" makes
            // isHost true.
            bool isHost = Request["option"].Equals("true");
            // One machine uses the single-machine call. Several use the batch call with an empty
            // scenario collection and null as the last argument. An empty list does nothing.
            if (machines.Count == 1)
            {
                scenarioManager.DistributeSoftwareToMachine(machines[0], isHost);
            }
            else if (machines.Count > 1)
            {
                scenarioManager.DistributeSoftwareToMachines(machines.ToArray(), new ScenarioCollection(), isHost, null);
            }
        }
    }

    /// <summary>
    /// 機器解放
    /// </summary>
    private void ReleaseMachineSumit()
    {
        List<Guid> serverGroupIds = GroupUitlity.GetSelectedMachineId(Request["selected"]);

        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Only the presence of each flag matters, not its value. With "forcerelease" and "system",
        // the boolean arguments are (false, true, logical). With "forcerelease" alone, they are
        // (true, true, logical). Without "forcerelease", they are all false.
        if (!string.IsNullOrEmpty(Request["forcerelease"]))
        {
            bool releaselogicalmachine = !string.IsNullOrEmpty(Request["releaselogicalmachine"]);

            if (!(string.IsNullOrEmpty(Request["system"])))
            {
                groupManager.DeleteMachineToPoolGroup(this.groupId, serverGroupIds.ToArray(), false, true, releaselogicalmachine);
            }
            else
            {
                groupManager.DeleteMachineToPoolGroup(this.groupId, serverGroupIds.ToArray(), true, true, releaselogicalmachine);
            }
        }
        else
        {
            groupManager.DeleteMachineToPoolGroup(this.groupId, serverGroupIds.ToArray(), false, false, false);
        }
    }

    /// <summary>
    /// DBのみ解放機器の解放
    /// </summary>
    private void ReleaseMachineFromDB(Guid serverGroupIdentifier)
    {
        List<Guid> serverGroupIds = GroupUitlity.GetSelectedMachineId(Request["selected"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        bool isUpdate = false;

        // The presence of "system" alone sets isUpdate, which is applied to every selected
        // machine.
        if (!string.IsNullOrEmpty(Request["system"]))
        {
            isUpdate = true;
        }

        // Each machine is updated with its own manager call, in selection order.
        foreach (Guid id in serverGroupIds)
        {
            groupManager.UpdateRunningMachineToPool(serverGroupIdentifier, id, isUpdate);
        }
    }

    /// <summary>
    /// 定時更新
    /// </summary>
    private Hashtable RegularlyUpdate(bool isDefaultModelGroup)
    {
        string tableId = "machineinformationtable";
        // The current page rows and the stored view come from the session entries saved when each
        // table was last built.
        SSCTableRow[] rows = WebConsole.Web.Util.SSCUtility.GetCurrentPageRows(tableId);
        SSCTableView orginTableView = WebConsole.Web.Util.SSCUtility.GetDetailTableView(tableId);
        SSCTableView newTableView = null;

        // The host list is fetched even when no rows are stored and the rebuilt view is not
        // needed.
        WebConsole.Web.Util.HostInformation[] hostInfo = GetAllHostInformation(this.groupId);
        // The table is rebuilt only when a current page exists, at the stored view's maxRows.
        // Otherwise null is passed on.
        if (rows != null && rows.Length > 0)
        {
            newTableView = this.InitMachineInfoTable(orginTableView.maxRows, isDefaultModelGroup, hostInfo);
        }

        // This first call creates the result hashtable. The pool call below adds its data into the
        // same table through the extra argument.
        Hashtable table = WebConsole.Web.Util.SSCUtility.GetAutoUpdateInfo(tableId, newTableView, rows);

        tableId = "poolinformationtable";
        rows = WebConsole.Web.Util.SSCUtility.GetCurrentPageRows(tableId);
        orginTableView = WebConsole.Web.Util.SSCUtility.GetDetailTableView(tableId);
        newTableView = null;
        if (rows != null && rows.Length > 0)
        {
            // The pool table is rebuilt under the same rule, and the stored view is read only when
            // rows exist.
            newTableView = this.InitPoolInfoTable(orginTableView.maxRows, isDefaultModelGroup);
        }

        WebConsole.Web.Util.SSCUtility.GetAutoUpdateInfo(tableId, newTableView, rows, table);
        table.Add("defaultModelGroup", isDefaultModelGroup);

        return table;
    }

    /// <summary>
    /// 機器が割り当てられていないか
    /// </summary>
    /// <returns>true 機器の割り当てなし</returns>
    private bool HasNoMachine(string hostIds)
    {
        bool noMachine = true;
        // The ids are server definition ids; one with a machine is enough to make the result
        // false.
        Guid[] ids = SSCUtility.StringToGuidArray(hostIds);
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        foreach (Guid id in ids)
        {
            var machine = machineManager.GetMachineByServerDefinitionId(id);
            if (machine != null)
            {
                noMachine = false;
                break;
            }
        }

        return noMachine;
    }

    /// <summary>
    /// 现在グループにホストを追加する
    /// </summary>
    private void AddHostToCurrentGroup()
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerDefinition serverDefinition = new ServerDefinition();
        IpAddressDefinition ipAddressDefinition = new IpAddressDefinition();
        // Only the host name and the owner group are set on the new definition; other fields keep
        // their defaults.
        serverDefinition.HostName = Request["hostname"];

        serverDefinition.OwnerGroupId = this.groupId;

        int hostCount = 1;
        // The "true" checks are exact and case-sensitive, so "True" is treated as unchecked. The
        // count defaults to 1, and a non-numeric "hostCount" makes int.Parse throw.
        if ("true".Equals(Request["selectchechbox"]))
        {
            hostCount = int.Parse(Request["hostCount"]);
        }

        if ("true".Equals(Request["networkcheckbox"]))
        {
            // For IPv4, blank fields stay unset and non-blank ones go through IPAddress.Parse,
            // which throws on malformed text.
            if ("IPv4".Equals(Request["IPModeSetting"]))
            {
                ipAddressDefinition.IpVersion = IpVersionType.IPv4;
                if (!string.IsNullOrEmpty(Request["hoststartIP"]))
                {
                    ipAddressDefinition.IpAddress = IPAddress.Parse(Request["hoststartIP"]);
                }

                if (!string.IsNullOrEmpty(Request["hostsubnetmask"]))
                {
                    ipAddressDefinition.NetMask = IPAddress.Parse(Request["hostsubnetmask"]);
                }

                if (!string.IsNullOrEmpty(Request["hostdefaultgateway"]))
                {
                    ipAddressDefinition.Gateway = IPAddress.Parse(Request["hostdefaultgateway"]);
                }
            }

            // For IPv6, NetworkUtility.ParseIP parses the address and gateway, and the prefix
            // length goes through int.Parse.
            if ("IPv6".Equals(Request["IPModeSetting"]))
            {
                ipAddressDefinition.IpVersion = IpVersionType.IPv6;
                if (!string.IsNullOrEmpty(Request["hoststartIPv6"]))
                {
                    ipAddressDefinition.IpAddress = NetworkUtility.ParseIP(Request["hoststartIPv6"]);
                }

                if (!string.IsNullOrEmpty(Request["hostsubnetprefixlength"]))
                {
                    ipAddressDefinition.SubnetPrefixLength = int.Parse(Request["hostsubnetprefixlength"]);
                }

                if (!string.IsNullOrEmpty(Request["hostdefaultgatewayIPv6"]))
                {
                    ipAddressDefinition.Gateway = NetworkUtility.ParseIP(Request["hostdefaultgatewayIPv6"]);
                }
            }

            // The address always targets the first NIC. Monitoring is turned on only when the
            // management IP box is checked.
            ipAddressDefinition.NicNumber = 1;
            ipAddressDefinition.NicIndex = 1;
            if ("true".Equals(Request["manageIPcheckbox"]))
            {
                ipAddressDefinition.Monitoring = true;
            }
        }
        else
        {
            // A null definition tells CreateHost that no network settings were given.
            ipAddressDefinition = null;
        }

        String tag = null;
        // An empty tag is sent as null, not as an empty string.
        if (!String.IsNullOrEmpty(Request["tag"]))
        {
            tag = Request["tag"];
        }

        groupManager.CreateHost(this.groupId, serverDefinition, hostCount, ipAddressDefinition, tag);
    }

    /// <summary>
    /// 現在グループからホストを削除する
    /// </summary>
    private void DeleteHostFromCurrentGroup(Guid[] hostGuidArray)
    {
        if (hostGuidArray != null && hostGuidArray.Length > 0)
        {
            for (int i = 0; i < hostGuidArray.Length; i++)
            {
                // Entries that parsed to Guid.Empty are skipped, not sent to the manager.
                if (!hostGuidArray[i].Equals(Guid.Empty))
                {
                    IGroupManager groupManager = null;
                    groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                    groupManager.DeleteServerDefinition(hostGuidArray[i]);
                }
            }
        }
    }

    /// <summary>
    /// 選択したホストのIDを取得する
    /// </summary>
    /// <returns></returns>
    private Guid[] GetSelectedHostsGuids()
    {
        string rowsIdString = null;

        rowsIdString = Request["rowsid"];
        // A missing "rowsid" becomes an empty string, so the split below receives text rather than
        // null.
        if (string.IsNullOrEmpty(rowsIdString))
        {
            rowsIdString = "";
        }

        string[] rowsIdArray = null;
        rowsIdArray = SSCUtility.StringSplit(rowsIdString);

        List<string> tempHostGuids = new List<string>();

        for (int i = 0; i < rowsIdArray.Length; i++)
        {
            tempHostGuids.Add(rowsIdArray[i]);
        }

        // With no rows, a zero-length array is returned. Otherwise it is replaced by the converted
        // ids.
        Guid[] idParameters = new Guid[tempHostGuids.Count];
        if (tempHostGuids.Count > 0)
        {
            idParameters = SSCUtility.StringArrayToGuidArray(tempHostGuids.ToArray());
        }

        return idParameters;
    }

    /// <summary>
    /// 機器情報テーブルモデルクラスです
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// SSCPage対象
        /// </summary>
        private SSCPage page;

        /// <summary>
        /// osType
        /// </summary>
        private OperatingSystemType osType;

        /// <summary>
        /// modelType
        /// </summary>
        private ServerGroupType modelType;

        /// <summary>
        /// The OS and model types are captured at construction because ConvertToRows receives only
        /// the group.
        /// </summary>
        public BaseInfoTableModel(SSCPage page, OperatingSystemType osTypeInHostProfile, ServerGroupType modelType)
        {
            this.page = page;
            this.osType = osTypeInHostProfile;
            this.modelType = modelType;
        }

        /// <summary>
        /// obj
        /// </summary>
        /// <param name="obj">対象obj</param>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // Builds label/value rows in a fixed order: name, priority, model type, OS type, one
            // row per policy, use method and description.
            ServerGroup group = obj as ServerGroup;
            SSCTableRow row = new SSCTableRow(1);
            SSCTableCell cell1 = new SSCTableCell();
            SSCTableCell cell2 = new SSCTableCell();
            cell1.text = (string)page.GetGlobalResourceObject("Messages", "Text_Name");
            cell1.type = "text";
            cell2.text = group.Name;
            cell2.type = "text";
            // Only the first row sets 50% widths on its cells.
            cell1.width = "50%";
            cell2.width = "50%";
            row.cells = new SSCTableCell[] { cell1, cell2 };

            SSCTableRow row1 = new SSCTableRow(1);
            SSCTableCell cell3 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Priority"));
            int prio = group.Priority;
            SSCTableCell cell4 = SSCTableCell.CreateTextCell(prio.ToString());
            row1.cells = new SSCTableCell[] { cell3, cell4 };

            SSCTableRow row11 = new SSCTableRow(1);
            SSCTableCell cell30 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_MachineType"));
            SSCTableCell cell40 = SSCTableCell.CreateTextCell(SSCUtility.GetStringMachineType(this.modelType));
            row11.cells = new SSCTableCell[] { cell30, cell40 };

            // OS種別の表示
            SSCTableRow row12 = new SSCTableRow(1);
            SSCTableCell cell301 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_OSType"));
            SSCTableCell cell401 = SSCTableCell.CreateTextCell(SSCUtility.GetStringOperatingSystemType(this.osType));
            row12.cells = new SSCTableCell[] { cell301, cell401 };

            // 使用するポリシーの表示
            IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            // Policies are queried from the manager each time the rows are converted.
            Policy[] polices = groupManager.EnumeratePolicyOfGroup(group.Identifier).ToArray();

            int policyCount = polices.Length;
            List<SSCTableRow> policyRowsList = new List<SSCTableRow>();
            // A group without policies still shows one "PolicyName#1" row with an empty value. N
            // policies give rows #1 to #N, and a null policy gets an empty value.
            if (policyCount == 0)
            {
                SSCTableRow rowPolicyThree = new SSCTableRow(1);
                SSCTableCell cellPolicyThree1 = SSCTableCell.CreateTextCell(((string)page.GetGlobalResourceObject("Messages", "Text_PolicyName")) + "#" + (1));
                SSCTableCell cellPolicyThree2 = SSCTableCell.CreateTextCell("");
                rowPolicyThree.cells = new SSCTableCell[] { cellPolicyThree1, cellPolicyThree2 };
                policyRowsList.Add(rowPolicyThree);
            }
            else
            {
                for (int i = 0; i < policyCount; i++)
                {
                    SSCTableRow rowPolicyThree = new SSCTableRow(1);
                    SSCTableCell cellPolicyThree1 = SSCTableCell.CreateTextCell(((string)page.GetGlobalResourceObject("Messages", "Text_PolicyName")) + "#" + (i + 1));
                    SSCTableCell cellPolicyThree2 = null;
                    if (polices[i] != null)
                    {
                        cellPolicyThree2 = SSCTableCell.CreateTextCell(polices[i].Name);
                    }
                    else
                    {
                        cellPolicyThree2 = SSCTableCell.CreateTextCell("");
                    }

                    rowPolicyThree.cells = new SSCTableCell[] { cellPolicyThree1, cellPolicyThree2 };
                    policyRowsList.Add(rowPolicyThree);
                }
            }

            // 使用方法の表示
            SSCTableRow rowHarddiskLanDeviceReplace = new SSCTableRow(1);
            // The use-method label comes from the page's local resources, not the shared Messages
            // set.
            SSCTableCell cellHarddiskLanDeviceReplace1 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_UseMethod"));
            SSCTableCell cellHarddiskLanDeviceReplace2 = SSCTableCell.CreateTextCell(SSCUtility.ConvertEnumTypeToString(group.PoolServerSearchMode));
            rowHarddiskLanDeviceReplace.cells = new SSCTableCell[] { cellHarddiskLanDeviceReplace1, cellHarddiskLanDeviceReplace2 };

            SSCTableRow row2 = new SSCTableRow(1);
            SSCTableCell cell5 = new SSCTableCell();
            SSCTableCell cell6 = new SSCTableCell();
            cell5.text = (string)page.GetGlobalResourceObject("Messages", "Text_Description");
            cell5.type = "text";
            cell6.text = group.Description;
            cell6.type = "text";
            row2.cells = new SSCTableCell[] { cell5, cell6 };

            // This list sets the display order, with the policy rows between the OS type and the
            // use method.
            List<SSCTableRow> allRows = new List<SSCTableRow>();
            allRows.Add(row);
            allRows.Add(row1);
            allRows.Add(row11);
            allRows.Add(row12);
            allRows.AddRange(policyRowsList);
            allRows.Add(rowHarddiskLanDeviceReplace);
            allRows.Add(row2);
            return allRows.ToArray();
        }
    }

    /// <summary>
    /// 機器一覧テーブルモデルクラスです
    /// </summary>
    private class MachinTableModel : AbstractHostListTableModel
    {
        /// <summary>
        /// The page is used to read resources for column 5.
        /// </summary>
        private SSCPage page;
        /// <summary>
        /// The group id is embedded in the detail, performance and property links so the opened
        /// views know the owning group.
        /// </summary>
        private Guid groupId = new Guid();

        public MachinTableModel(SSCPage page, Guid groupId, int columnCount, List<int> hideColumn)
            : base(columnCount, hideColumn)
        {
            this.groupId = groupId;
            this.page = page;
        }

        /// <summary>
        /// 変換
        /// </summary>
        /// <param name="obj">対象オブジェクト</param>
        /// <param name="column">テーブル列</param>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();

            // Each row's HostInformation holds the server definition, the machine and the model
            // subgroup. The machine is null for a defined-only host.
            WebConsole.Web.Util.HostInformation hostInfo = obj as WebConsole.Web.Util.HostInformation;
            ServerDefinition serverDefinition = hostInfo.serverDefinition;
            Machine machine = hostInfo.machine;
            ServerGroup model = hostInfo.model;

            switch (column)
            {
                case 0:
                    // Both GUIDs are written in "N" format, 32 hex digits without hyphens, inside
                    // the script call that opens the host detail view.
                    string showActionUrl = "javascript:openSettingView('Operating/MachineDetail.aspx','Operating/Action/MachineDetailAction.aspx',{parameters:{'action' : 'showhost','id': '" +
                        serverDefinition.Identifier.ToString("N") + "','groupid':'" + this.groupId.ToString("N") + "'},actionParameters:{'action' : 'showhost','id': '" + serverDefinition.Identifier.ToString("N") + "','groupid':'" + this.groupId.ToString("N") + "'}})";

                    string iconByHostType = MachineUtility.GetHostIcon(machine);

                    cell = SSCTableCell.CreateImageLinkCell(
                            serverDefinition.HostName,
                            showActionUrl,
                            iconByHostType,
                            serverDefinition.HostName);
                    // The column sorts by host name rather than by the link markup.
                    cell.SetSortValue(serverDefinition.HostName);
                    break;
                case 1:
                    string statusFromDB = "";
                    if (machine != null)
                    {
                        statusFromDB = MachineUtility.GetStringMachineSummaryStatus(machine);

                        // An unknown status is shown as plain text. Other states get an image with
                        // the tooltip used as both title and alt. A host without a machine shows
                        // the defined-only text.
                        if (statusFromDB.Equals(Resources.Messages.Text_MachineStatus_Unknown))
                        {
                            cell = SSCTableCell.CreateTextCell(statusFromDB);
                        }
                        else
                        {
                            string statusFromDBImageTooltip = MachineUtility.GetMachineSummaryStatusTooltip(machine);
                            cell = SSCTableCell.CreateImageTextCell(statusFromDB, MachineUtility.GetMachineSummaryStatusImg(machine), statusFromDBImageTooltip, statusFromDBImageTooltip);
                        }
                    }
                    else
                    {
                        statusFromDB = Resources.Messages.Text_DefineOnly;

                        cell = SSCTableCell.CreateTextCell(statusFromDB);
                    }

                    cell.SetSortValue(statusFromDB);
                    break;
                case 2:
                    string powerStatus = "";
                    if (machine != null)
                    {
                        // Power state is handled the same way. A host without a machine shows an
                        // empty cell that sorts as an empty string.
                        powerStatus = MachineUtility.GetPowerStatusOfMachine(machine);

                        if (powerStatus.Equals(Resources.Messages.Text_PowerStatus_Unknown))
                        {
                            cell = SSCTableCell.CreateTextCell(powerStatus);
                        }
                        else
                        {
                            string powerStatusImg = MachineUtility.GetMachinePowerStatusImg(machine);
                            cell = SSCTableCell.CreateImageTextCell(powerStatus, powerStatusImg, powerStatus);
                        }
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(powerStatus);
                    }

                    cell.SetSortValue(powerStatus);
                    break;

                //IPアドレス
                case 3:
                    // The IP cell is built by the base class helper from the host's IP definition.
                    cell = CreateIPAddressCell(hostInfo.ipAddressDefinition);
                    break;

                //機種名
                case 4:
                    string modelname = "";

                    if (machine != null)
                    {
                        // The unit name is preferred and the machine name is the fallback. The
                        // link switches to the Resource perspective for that machine.
                        if (!string.IsNullOrEmpty(machine.UnitName))
                        {
                            modelname = machine.UnitName;
                        }
                        else
                        {
                            modelname = machine.Name;
                        }

                        cell = SSCTableCell.CreateLinkCell(
                            modelname,
                            SSCUtility.GetChangePerspectiveActionUrlByGuid("Resource", machine.Identifier, machine.Identifier));
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(modelname);
                    }

                    cell.SetSortValue(modelname);
                    break;
                case 5:
                    // The resource key is built from the priority number; for example, priority 2
                    // reads "Text_Operating_HostSetting_Level2". The column sorts on the number
                    // itself.
                    cell = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Operating_HostSetting_Level" + serverDefinition.Priority));
                    cell.SetSortValue(serverDefinition.Priority);
                    break;
                case 6:
                    string groupName = null;

                    if (model != null)
                    {
                        // Container-type subgroups show an empty name, as does a host with no
                        // model.
                        if (model.SubType != ServerGroupSubType.Container)
                        {
                            groupName = model.Name;
                        }
                        else
                        {
                            groupName = "";
                        }

                        cell = SSCTableCell.CreateTextCell(groupName);
                    }
                    else
                    {
                        groupName = "";
                        cell = SSCTableCell.CreateTextCell(groupName);
                    }

                    cell.SetSortValue(groupName);

                    break;
                case 7:
                    // The performance graph icon appears only for hosts with a machine; others
                    // show the none symbol, centered.
                    if (machine != null)
                    {
                        cell.type = "image";
                        cell.onclick = "javascript:openSettingView('Operating/PerformanceGraph.aspx','Operating/Action/PerformanceGraphAction.aspx',{parameters:{'mode':'hostSum','hostid':'" +
                                       serverDefinition.Identifier.ToString("N") + "','groupid':'" + this.groupId.ToString("N") + "'},actionParameters:{'mode':'hostSum','hostid':'" + serverDefinition.Identifier.ToString("N") + "','groupid':'" + this.groupId.ToString("N") + "'}})";
                        cell.src = Resources.Images.Img_ShowPerfInfo;
                        cell.alt = Resources.Messages.MenuItem_Performance_HostSummary;
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(Resources.Messages.Symbol_None);
                        cell.css = "center";
                    }

                    break;
                case 8:
                    // The property icon is always shown and opens host settings with from:'group'
                    // in the page parameters.
                    cell.type = "image";
                    cell.onclick = "javascript:openSettingView('Operating/HostSetting.aspx','" +
                        "Operating/Action/HostSettingAction.aspx'" +
                        ",{parameters:{'action':'show'" + ",'id':'" + serverDefinition.Identifier.ToString("N") + "',from:'group','groupid':'" + this.groupId.ToString("N") + "'}" +
                        ",actionParameters:{'action':'show'" + ",'id':'" + serverDefinition.Identifier.ToString("N") + "','groupid':'" + this.groupId.ToString("N") + "'}})";
                    cell.src = Resources.Images.Img_Property;
                    cell.alt = Resources.Messages.Text_Property;
                    break;
            }

            return cell;
        }
    }

    /// <summary>
    /// リソースプールテーブルモデルクラス
    /// </summary>
    private class PoolTableModel : SSCTableModel
    {
        /// <summary>
        /// groupManager
        /// </summary>
        private IGroupManager groupManager;

        /// <summary>
        /// machineManager
        /// </summary>
        private IMachineManager machineManager;

        /// <summary>
        /// page
        /// </summary>
        private SSCPage page;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="page">SSCPage</param>
        /// <param name="groupManager">IGroupManager</param>
        /// <param name="columnCount">列番号</param>
        public PoolTableModel(SSCPage page, IGroupManager groupManager, int columnCount, List<int> hideColumn)
            : base(columnCount, hideColumn)
        {
            // The group manager is shared from the page, while the machine manager is fetched here
            // once per model.
            this.page = page;
            this.groupManager = groupManager;
            this.machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        }

        /// <summary>
        /// OAD用の機器一覧テーブルをモデルクラスに変換して返します。
        /// </summary>
        /// <param name="obj">対象</param>
        /// <param name="column">テーブル表示列</param>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();

            // The detail is dereferenced here, so the null check in column 6 is never reached with
            // a null detail.
            MachineDetail detail = obj as MachineDetail;
            Machine machine = detail.Machine;

            switch (column)
            {
                case 0:
                    string iconByMachineType = MachineUtility.GetMachineIcon(machine);
                    string actionScript = SSCUtility.GetChangePerspectiveActionUrlByGuid("Resource", machine.Identifier, machine.Identifier);
                    string machineName = string.Empty;
                    // As in the machine table, the unit name is preferred over the machine name,
                    // and the cell links to the Resource perspective.
                    if (!string.IsNullOrEmpty(machine.UnitName))
                    {
                        machineName = machine.UnitName;
                    }
                    else
                    {
                        machineName = machine.Name;
                    }

                    cell = SSCTableCell.CreateImageLinkCell(
                        machineName,
                        actionScript,
                        iconByMachineType,
                        machineName);
                    cell.SetSortValue(machineName);
                    break;
                case 1:
                    string statusFromDB = MachineUtility.GetStringMachineSummaryStatus(machine);
                    // An unknown status is plain text; other states get the status image and
                    // tooltip.
                    if (statusFromDB.Equals(Resources.Messages.Text_MachineStatus_Unknown))
                    {
                        cell = SSCTableCell.CreateTextCell(statusFromDB);
                    }
                    else
                    {
                        string statusFromDBImageTooltip = MachineUtility.GetMachineSummaryStatusTooltip(machine);
                        cell = SSCTableCell.CreateImageTextCell(statusFromDB, MachineUtility.GetMachineSummaryStatusImg(machine), statusFromDBImageTooltip, statusFromDBImageTooltip);
                    }

                    cell.SetSortValue(statusFromDB);
                    break;
                case 2:
                    // Power state follows the same unknown-versus-image rule.
                    string powerStatus = MachineUtility.GetPowerStatusOfMachine(machine);
                    if (powerStatus.Equals(Resources.Messages.Text_PowerStatus_Unknown))
                    {
                        cell = SSCTableCell.CreateTextCell(powerStatus);
                    }
                    else
                    {
                        string powerStatusImg = MachineUtility.GetMachinePowerStatusImg(machine);
                        cell = SSCTableCell.CreateImageTextCell(powerStatus, powerStatusImg, powerStatus);
                    }

                    cell.SetSortValue(powerStatus);
                    break;
                case 3:
                    string machineType = MachineUtility.GetStringMachineType(machine);
                    cell = SSCTableCell.CreateTextCell(machineType);
                    cell.SetSortValue(machineType);
                    break;
                case 4:
                    // The primary MAC is fetched from the manager once per rendered cell.
                    string MAC = this.groupManager.GetMachinePrimaryMacAddress(machine.Identifier);

                    cell = SSCTableCell.CreateTextCell(MAC);
                    cell.SetSortValue(MAC);
                    break;
                case 5:
                    // The usage column joins the machine's pool group names with the comma symbol.
                    // The running state decides first: a running machine shows Running, with the
                    // owner group in the title and the shared groups appended when there are any.
                    // Otherwise, two or more pool groups show Shared and one or none shows the
                    // none symbol. For example, a stopped machine in pools A and B shows Shared
                    // with "A,B" in the title.
                    string repositoryGroupName = detail.OwnerGroupName;
                    StringBuilder severes = new StringBuilder();

                    // リソースプールは「所属グループ」から「所有グループ」に変更したため、取れる所属グループは「物理ホスト」だけあります。
                    ServerGroupCollection currentPoolGroup = this.groupManager.EnumeratePoolGroupOfMachine(machine.Identifier);
                    for (int i = 0; i < currentPoolGroup.Count; i++)
                    {
                        severes.Append(currentPoolGroup[i].Name);
                        if (i != currentPoolGroup.Count - 1)
                        {
                            severes.Append(Resources.Messages.Symbol_Comma);
                        }
                    }

                    if (machine.RunningStatus == RunningStatus.On)
                    {
                        cell.text = (string)page.GetLocalResourceObject("Text_Running");
                        cell.title = string.Format((string)page.GetLocalResourceObject("Text_Running_Title"), repositoryGroupName);
                        if (currentPoolGroup.Count > 0)
                        {
                            cell.title = cell.title + string.Format((string)page.GetLocalResourceObject("Text_Shared_Title"), severes);
                        }
                    }
                    else if (currentPoolGroup.Count > 1)
                    {
                        cell.text = (string)page.GetLocalResourceObject("Text_Shared");
                        cell.title = string.Format((string)page.GetLocalResourceObject("Text_Shared_Title"), severes);
                    }
                    else
                    {
                        cell.text = Resources.Messages.Symbol_None;
                    }

                    // The column sorts by the displayed text.
                    cell.SetSortValue(cell.text);
                    break;
                case 6:

                    string groupName2 = null;

                    if (detail != null)
                    {
                        // Container subgroups show an empty group name here too, matching the
                        // machine table's column 6.
                        if (detail.ServerGroupSubType != ServerGroupSubType.Container)
                        {
                            groupName2 = detail.ServerGroupName;
                        }
                        else
                        {
                            groupName2 = "";
                        }

                        cell = SSCTableCell.CreateTextCell(groupName2);
                    }
                    else
                    {
                        groupName2 = "";
                        cell = SSCTableCell.CreateTextCell(groupName2);
                    }

                    cell.SetSortValue(groupName2);

                    break;
            }

            return cell;
        }
    }
    #endregion
}
