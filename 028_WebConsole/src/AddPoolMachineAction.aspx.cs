/*
 * Serves JSON to a page that adds unused machines to a group's pool, branching on the request's
 * "action" value. For "show" it lists the group's subgroups sorted by name and builds a
 * breadcrumb, a page-size selector, a model selector and the unused-machine table for the first
 * selector entry. For "modelchanged" it rebuilds only that table for the chosen model. For
 * "submit" it hands the chosen machine ids to the group manager and writes no response body. The
 * group manager is fetched on every load before branching, and both helpers depend on it.
 */
using System;
using System.Collections;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;
using ZenvoNor;
using WebConsole.Business;
using ZenvoNor.Model;
using System.Web.Profile;

public partial class Operating_Action_AddPoolMachineAction : SSCPage
{

    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_AddPoolMachineAction).Name);

    private string action;

    public IGroupManager groupManager;

    protected void Page_Load(object sender, EventArgs e)
    {
        action = Request["action"];
        // Must be assigned before any branch runs, because InitMachineListTable reads this field
        // rather than fetching its own manager.
        groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        if ("show".Equals(action))
        {

            Guid serverGroupId = SSCUtility.StringToGuid(Request["id"]);
            Hashtable serializerData = new Hashtable();
            //面包屑目录
            SSCMenu nodepath = SSCUtility.GetNodepath(Request["id"], Resources.Messages.MenuItem_AddPoolMachine, "");
            serializerData.Add("nodepath", nodepath);

            serializerData.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", Request["pagesize"], "Operting", "AddPoolMachine.MachineList.PageSizes"));

            ServerGroupCollection groupList = groupManager.EnumerateSubGroup(serverGroupId);
            // Sorting by name decides which model heads the selector, and so whose machines appear
            // in the first table.
            groupList.Sort(SSCComparison.ServerGroupByName);
            //model comborBox
            serializerData.Add("modelcombobox", CreateModelSelectCombBox(groupList));
            // The first menu item's action starts with the 32-digit hex id of the first model, so
            // its first 32 characters give the model whose machines are listed first. If only the
            // container or no group exists, that first item is the not-assigning entry with the
            // container id, or the group's own id when there is no container.
            Guid modelId = SSCUtility.StringToGuid(CreateModelSelectCombBox(groupList).menuitems[0].action.Substring(0, 32));

            //initialize model machine list
            serializerData.Add("machinelisttable", InitMachineListTable(modelId));

            // A single subgroup leaves the selector with nothing to choose between, so the client
            // is told to hide it.
            if (null != groupList && 1 == groupList.Count)
            {
                serializerData.Add("hidemodelcombobox", true);
            }
            Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
        }

        else if ("modelchanged".Equals(action))
        {
            Hashtable serializerData = new Hashtable();
            // Unlike the "show" branch, this parses modelid directly, so a missing or malformed
            // value throws instead of producing a response.
            Guid modelId = new Guid(Request["modelid"]);
            serializerData.Add("machinelisttable", InitMachineListTable(modelId));
            Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
        }

        else if ("submit".Equals(action))
        {
            Guid vmsgrpoupId = new Guid(Request["modelid"]);
            Guid[] machineIds = SSCUtility.StringToGuidArray(Request["machineids"]);
            groupManager.ResourceToGroupPool(vmsgrpoupId, machineIds);
        }
    }

    /// <summary>
    /// Lists the group's unused machines, pages them with a size taken from the request's pagesize
    /// value and the stored page-size setting, and sorts on the first column. The view is also
    /// saved under "machinelisttable" so it matches the JSON key the callers use.
    /// </summary>
    private SSCTableView InitMachineListTable(Guid serverGroupId)
    {
        MachineDetailCollection machineList = groupManager.EnumerateUnusedMachineDetail(serverGroupId);
        int machineListViewStep = SSCUtility.GetCurrentPageSize(Request["pagesize"],
                 "Operting", "AddPoolMachine.MachineList.PageSizes");
        SSCTableView tableView = MachineUtility.InitMachineListTable(machineList, machineListViewStep, false);
        //initialize machine list table sorter
        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(tableView.tableModel);
        tableView.tableModel.SetSorter(sorter);
        tableView.tableModel.Sort(0, true);

        SSCUtility.SaveDetailTableView(tableView, "machinelisttable");
        return tableView;
    }

    /// <summary>
    /// Non-container groups become items whose id is the 32-digit hex form of the identifier and
    /// whose action is that hex followed by the name, e.g. a group "Web" yields an action of 32 hex
    /// digits then "Web". Container groups are not listed. Instead, the id of the last container
    /// seen replaces the default id of the not-assigning item.
    /// </summary>
    private SSCMenu CreateModelSelectCombBox(ServerGroupCollection modelList)
    {
        SSCMenu node = new SSCMenu();
        node.id = "modelcombobox";
        // Defaults to the page's own id, round-tripped through Guid so that it has the same string
        // form as a container id.
        string noCheckedAction = SSCUtility.GuidToString(SSCUtility.StringToGuid(Request["id"]));
        if (null != modelList)
        {
            for (int i = 0; i < modelList.Count; i++)
            {
                if (modelList[i].SubType == ServerGroupSubType.Container)
                {
                    noCheckedAction = SSCUtility.GuidToString(modelList[i].Identifier);
                }
                else
                {
                    SSCMenuItem item = new SSCMenuItem();
                    item.name = modelList[i].Name;
                    item.action = modelList[i].Identifier.ToString("N") + modelList[i].Name;
                    item.id = modelList[i].Identifier.ToString("N");
                    node.Add(item);
                }

            }
        }

        //for some vmat  have not vms gropu
        SSCMenuItem notheitem = new SSCMenuItem();
        // Appended after all model items, so it comes first only when there are no non-container
        // groups.
        notheitem.action = noCheckedAction;
        notheitem.name = Resources.Messages.Text_Not_Assigning;
        notheitem.id = noCheckedAction;
        node.Add(notheitem);
        return node;
    }

}
