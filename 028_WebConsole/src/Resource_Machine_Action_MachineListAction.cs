/*
 * Serves the machine list view. The "action" parameter either runs a bulk operation on the
 * machines named in the comma-separated "selected" parameter (power state, unmanage, job or error
 * reset, maintenance mode, refresh, group collection) or prepares page data. Afterwards it
 * rebuilds the machine list table for node "id", sorts it on column 0, caches it under
 * "machinelisttable" and writes serializerData as JSON. "regularlyupdate" returns early with only
 * the auto-update result. For "searchbytag" the list comes from the tag search instead of the full
 * node listing. serializerData is shared by Page_Load and the TagCloudUtility calls that add
 * entries to it.
 */
using System;
using System.Collections;
using System.Web;
using System.Collections.Generic;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;
using ZenvoNor;
using Machine = ZenvoNor.Model.Machine;
public class Resource_Machine_Action_MachineListAction : SSCPage {
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Machine_Action_MachineListAction).Name);

    /// <summary>
    /// Created fresh for each page instance; TagCloudUtility calls also write into it, so its
    /// contents are sent along with the table.
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance {
        get {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e) {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        List<MachineDetail> machineDetailList = null;

        #region 执行指定的action
        switch (Request["action"]) {
            case "regularlyupdate":   // 自动刷新
                // Returns before the list rebuild, so this response holds only the auto-update
                // result.
                Response.Write(JsonSerializer.GetInstance().ToJson(RegularlyUpdate()));
                return;
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                serializerData.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", Request["maxRow"], "Resource", "Machine.List.PageSizes"));
                break;
            case "unmanaged":   //置为"未被管理"
                SetSelectedMachineUnManaged();
                break;
            case "poweron":     //开机
                SetSelectedMachinePowerState("poweron");
                break;
            case "restart":     //重启
                SetSelectedMachinePowerState("restart");
                break;
            case "suspend":     //挂起
                SetSelectedMachinePowerState("suspend");
                break;
            case "poweroff":    //关机
                SetSelectedMachinePowerState("poweroff");
                break;
            case "collectGroup":
                collectGroup();
                break;
            case "jobreset":
                groupManager.ResetExecuteStatus(GetSelectMachineGuid());
                break;
            case "errorreset":
                groupManager.ResetHardwareStatus(GetSelectMachineGuid());
                break;
            case "maintenance": //设为"维护模式开"
                // If validation fails, an SSCWebException is thrown and this method writes no
                // JSON.
                if (MachineUtility.ValidateSelectedMachineStatus(GetSelectMachineGuid(), MaintenanceStatus.On))
                {
                    groupManager.SetMaintenanceMode(GetSelectMachineGuid(), MaintenanceStatus.On);
                }
                else
                {
                    throw new SSCWebException(Resources.Messages.Msg_Error_InvalidateSelect_Mode);
                }
                break;
            case "ignore":      //设为"维护模式关"
                if (MachineUtility.ValidateSelectedMachineStatus(GetSelectMachineGuid(), MaintenanceStatus.Off))
                {
                    groupManager.SetMaintenanceMode(GetSelectMachineGuid(), MaintenanceStatus.Off);
                }
                else
                {
                    throw new SSCWebException(Resources.Messages.Msg_Error_InvalidateSelect_Mode);
                }
                break;
            case "refreshMachine":
                // Requests a refresh of the basic machine data sets at default priority for the
                // selected ids.
                MachineUtility.RefreshMachine(Request["selected"], CollectTargetMap.MachineBasicSets, CollectPriority.Default, true);
                break;
            case "searchbytag":
                // 按Tag搜索目标
                // 保存TagCloud配置信息到序列化中
                TagCloudUtility.NodeType nodeType = TagCloudUtility.NodeType.resourceMachineNode;
                // Tag cloud settings and the matching machines are written into serializerData,
                // and the page size comes from "maxRow".
                machineDetailList = TagCloudUtility.SearchMachine<MachineDetail>(serializerData, SSCUtility.StringToGuid(Request["id"]), Request[TagCloudUtility.TAGCLOUD_ID + ".selectedtags"],
                    SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Machine.List.PageSizes"), nodeType);
                break;
            //添加对该应用的按钮的支持要求
            case "getSscAppMachineName":
                // Returns the app machine names for the selection, echoing "id" and "actionType"
                // so the client can tell which request this answers.
                string[] selected = SSCUtility.StringSplit(Request["selected"]);
                serializerData.Add("SscAppName",MachineUtility.GetMachineNameByMachineIdTypeSscApp(selected));
                serializerData.Add("Sscid",Request["id"]);
                serializerData.Add("actionType",Request["actionType"]);
                break;
        }

        //只有在非"TagCloud检索"时才需要生成全部机器列表（默认时）
        //否则机器列表由TagCloudUtility.SearchMachine（）方法提供
        if (!"searchbytag".Equals(Request["action"]))
        {
            // Built after the action has run, so the list reflects its effect; for a tag search
            // the search result is used instead.
            machineDetailList = GetAllManagedMachine();
        }
        #endregion
        #region 生成机器列表
        //生成机器列表Table, 标记为"默认TableView"
        SSCTableView machineListTableView =
            MachineUtility.InitMachineListTable(machineDetailList
            , SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Machine.List.PageSizes"),true);
        // 初始化表头说明
        SSCTableRowSorter tableRowSorter = new SSCTableRowSorter();
        // The sorter must be attached to the model before Sort, which orders the rows on column 0.
        tableRowSorter.SetModel(machineListTableView.tableModel);
        machineListTableView.tableModel.SetSorter(tableRowSorter);
        machineListTableView.tableModel.Sort(0, true);
        serializerData.Add("machinelisttable", machineListTableView);
        // 暂存machinelisttable到页面，用于Binding回Request操作
        SSCUtility.SaveDetailTableView(machineListTableView, "machinelisttable", true);
        #endregion
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    #region 公共使用函数

    /// <summary>
    /// 取得当前操作的机器的Guid
    /// </summary>
    /// <returns></returns>
    private Guid[] GetSelectMachineGuid()
    {
        string selected = Request["selected"];
        // Each comma-separated piece becomes one Guid in the same order.
        string[] machineIds = selected.Split(',');
        return SSCUtility.StringArrayToGuidArray(machineIds);
    }

    /// <summary>
    /// 更新分组信息
    /// </summary>
    /// <returns></returns>
    private string collectGroup()
    {
        // OR-ing every CollectTargetMap value asks for all collect targets at once for the top
        // ResourceView tree nodes; Page_Load ignores the returned string.
        CollectTargetMap map = CollectTargetMap.None;
        foreach (CollectTargetMap item in Enum.GetValues(typeof(CollectTargetMap)))
        {
            map |= item;
        }

        IMachineManager machineManager =
            SSCUtility.GetManagerByType(
            typeof(IMachineManager).Name) as IMachineManager;

        TreeNodeItem[] itemList =
            machineManager.EnumerateTreeNodeItemTop(ViewType.ResourceView);

        return machineManager.
            CollectGroup(
            itemList,
            map,
            CollectPriority.Default);
    }
    /// <summary>
    /// 根据参数指定的状态值批量设置被选中机器的状态
    /// （主要用于按钮：开机，挂起，重启，关机）
    /// </summary>
    /// <param name="setPowerState">指定的状态值</param>
    private string SetSelectedMachinePowerState(string setPowerState)
    {
        // Only managed machines (true) are affected; an unrecognized state returns null without
        // calling the manager.
        List<Machine> machineList = GetSelectedMachine(Request["selected"], true);

        Guid[] targets = new Guid[machineList.Count];
        for (int i = 0; i < machineList.Count; i++)
        {
            targets[i] = machineList[i].Identifier;
        }

        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager; ;
        switch (setPowerState) {
            case "poweron":  // 开机
                return machineManager.StartupMachine(targets);
            case "restart":  // 重启
                return machineManager.RebootMachine(targets);
            case "suspend":  // 挂起
                return machineManager.SuspendMachine(targets);
            case "poweroff": //关机
                return machineManager.ShutdownMachine(targets);
        }
        return null;
    }

    /// <summary>
    /// 将选中的机器批量设置为"未托管"状态
    /// </summary>
    private void SetSelectedMachineUnManaged()
    {
        Guid[] selectdMachines = SSCUtility.StringToGuidArray(Request["selected"]);
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Selected machines go back to Discovered, with Guid.Empty as the second argument.
        machineManager.ChangeMachinesManagedStatus(selectdMachines, Guid.Empty, ManagedStatus.Discovered);
    }

    /// <summary>
    /// 查找由selected指定的所有机器，并且将结果返回
    /// </summary>
    /// <param name="selected">指定的机器的GUID列表，以逗号分隔</param>
    /// <param name="onlyManaged">如果为true,只返回已经被托管的机器,如果为false,返回所有（包括未被托管的和已被托管的）</param>
    /// <returns>指定的机器列表</returns>
    private List<Machine> GetSelectedMachine(string selected, bool onlyManaged)
    {
        List<Machine> result = new List<Machine>();
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // The list created above is replaced by the manager's result.
        result = machineManager.QuerySelectedMachine(selected, onlyManaged);
        return result;
    }


    /// <summary>
    /// 取得当前节点下，所有已被托管的物理/逻辑机器列表，结果为MachineDetail型
    /// </summary>
    /// <returns>机器列表</returns>
    private List<MachineDetail> GetAllManagedMachine()
    {
        // serializerData is passed so TagCloudUtility can add its node data to the response.
        List<MachineDetail> rsList = TagCloudUtility.GetMachineList(
            SSCUtility.StringToGuid(Request["id"]), 
            serializerData,
            TagCloudUtility.NodeType.resourceMachineNode);
        return rsList;
    }

    /// <summary>
    /// 前台消息定时刷新（机器列表）
    /// </summary>
    private Hashtable RegularlyUpdate()
    {
        string cacheId = "machinelisttable";
        // 探测table是否改变
        SSCTableRow[] currentRow = SSCUtility.GetCurrentPageRows(cacheId);
        SSCTableView cacheTableView =
            SSCUtility.GetDetailTableView(cacheId);

        SSCTableView refeshTableView = null;
        // 生成机器列表
        if (currentRow != null && currentRow.Length > 0)
        {
            List<MachineDetail> rsList = GetAllManagedMachine();
            refeshTableView =
                MachineUtility.InitMachineListTable(rsList, cacheTableView.maxRows,true);
        }
        // 生成结果
        return SSCUtility.GetAutoUpdateInfo(cacheId, refeshTableView, currentRow);
    }
    #endregion
}
