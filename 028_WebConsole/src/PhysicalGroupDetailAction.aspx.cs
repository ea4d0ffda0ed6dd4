/*
 * Serves the asynchronous requests of a physical group's detail page, choosing its work from the
 * "action" request value and answering with JSON. Most actions first run an operation on the group
 * in "id" or on the machines in "selected", such as deletion, copying, power changes, collection,
 * maintenance mode or status resets. Those actions then fall through to a shared block that
 * rebuilds the machine list, the base information table and the group attributes. The machine list
 * view is saved under "machinelisttable". The "regularlyupdate" action later reads that saved
 * view's current page and page size back to build its refresh answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;

using WebConsole.Serialize;
using WebConsole.Serialize.TagCloud;

using WebConsole.TableModelBase;
using WebConsole.Web.Util;
using WebConsole.Perspective.Resource;

using log4net;

public partial class Resource_Machine_Action_PhysicalGroupDetailAction : SSCPage
{
    /// <summary>
    /// Page_Load
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Collects every value for the JSON answer. Keys go in through Hashtable.Add, which throws
        // on a duplicate key, so a key set in the switch must not be set again by the shared block
        // below. Id is added in the switch only by the two delete cases, which skip that block.
        Hashtable serializerObj = new Hashtable();

        IGroupManager gManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        // Stays null unless the searchbytag case fills it; the other non-delete actions reload it
        // from the group further down.
        List<MachineDetail> machines = null;
        string action = Request["action"];

        switch (action)
        {
            // Returns straight away with its own JSON, so none of the shared listing work after
            // the switch runs for periodic refreshes.
            case "regularlyupdate":
                Response.Write(JsonSerializer.GetInstance().ToJson(RegularlyUpdate()));
                return;

            case "show":
                serializerObj.Add("nodepath", InitNodepath(Request["id"]));
                serializerObj.Add("displayCountCombBox",
                    SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", Request["maxRow"],
                    "Resource",
                    "Machine.PhysicalGroup.List.PageSizes"));
                break;
            case "delete":
                // The parent node id is resolved before the group is deleted, while the group can
                // still be looked up, and the client receives it as Id in place of the deleted
                // group's id.
                serializerObj.Add("Id", this.getParentObjecId(SSCUtility.StringToGuid(Request["id"])));
                DeletePhysicalGroupById(getGroupId(Request["id"]));
                break;
            case "deleteSmartGroup":
                serializerObj.Add("Id", this.getParentObjecId(SSCUtility.StringToGuid(Request["id"])));
                DeleteSmartGroupById(getGroupId(Request["id"]));
                break;
            case "copySmartGroup":
                // Only the copy is made here; the listing block below then reloads the group named
                // by id.
                ISmartGroupManager smartGroupManager = SSCUtility.GetManagerByType(typeof(ISmartGroupManager).Name) as ISmartGroupManager;
                smartGroupManager.CopySmartGroup(new Guid[] { SSCUtility.StringToGuid(Request["id"]) });
                break;
            case "unmanaged":
                SetSelectedMachineUnManaged();
                break;
            case "poweron":
                // Each power action passes its own name through as the state, and the manager's
                // result string is discarded here.
                SetSelectedMachinePowerState("poweron");
                break;
            case "restart":
                SetSelectedMachinePowerState("restart");
                break;
            case "suspend":
                SetSelectedMachinePowerState("suspend");
                break;
            case "poweroff":
                SetSelectedMachinePowerState("poweroff");
                break;
            case "collectGroup":
                SSCUtility.CollectGroup(Request["id"], CollectTargetMap.MachineAllSets, CollectPriority.Default);
                break;
            case "collectGroupForMachineBasic":
                SSCUtility.CollectGroup(Request["id"], CollectTargetMap.MachineBasicSets, CollectPriority.Default);
                break;
            case "collectGroupForSoftware":
                SSCUtility.CollectGroup(Request["id"], CollectTargetMap.Software, CollectPriority.Default);
                break;
            case "collectGroupForSensor":
                SSCUtility.CollectGroup(Request["id"], CollectTargetMap.CurrentSensor, CollectPriority.Default);
                break;
            case "jobreset":
                // Both resets act on the comma-separated machine ids in selected, not on the group
                // id.
                gManager.ResetExecuteStatus(GetSelectMachineGuid());
                break;
            case "errorreset":
                gManager.ResetHardwareStatus(GetSelectMachineGuid());
                break;
            case "maintenance":
                // The selected machines are checked against the requested status first; if the
                // check fails, an SSCWebException is thrown and this method writes no JSON.
                if (MachineUtility.ValidateSelectedMachineStatus(GetSelectMachineGuid(),
                    MaintenanceStatus.On))
                {
                    gManager.SetMaintenanceMode(GetSelectMachineGuid(), MaintenanceStatus.On);
                    break;
                }
                else
                {
                    throw new SSCWebException(Resources.Messages.Msg_Error_InvalidateSelect_Mode);
                }
            case "ignore":
                if (MachineUtility.ValidateSelectedMachineStatus(GetSelectMachineGuid(),
                    MaintenanceStatus.Off))
                {
                    gManager.SetMaintenanceMode(GetSelectMachineGuid(), MaintenanceStatus.Off);
                    break;
                }
                else
                {
                    throw new SSCWebException(Resources.Messages.Msg_Error_InvalidateSelect_Mode);
                }
            case "refreshMachine":
                MachineUtility.RefreshMachine(Request["selected"], CollectTargetMap.MachineBasicSets, CollectPriority.Default, true);
                break;
            case "searchbytag":
                // Tag search supplies the machine list itself, limited to the current page size,
                // and is handed serializerObj to add its own entries; the shared block then skips
                // the group reload.
                machines = TagCloudUtility.SearchMachine<MachineDetail>(
                        serializerObj, SSCUtility.StringToGuid(Request["id"]),
                        Request[TagCloudUtility.TAGCLOUD_ID + ".selectedtags"],
                        SSCUtility.GetCurrentPageSize(Request["maxRow"],
                        "Resource",
                        "Machine.PhysicalGroup.List.PageSizes"),
                        TagCloudUtility.NodeType.unKnow);
                break;
            case "getSscAppMachineName":
                // Only echoes data for the client: the SscApp-type names of the selected machines,
                // plus the id and actionType values it sent.
                string[] ids = SSCUtility.StringSplit(Request["selected"]);
                serializerObj.Add("SscAppName", MachineUtility.GetMachineNameByMachineIdTypeSscApp(ids));
                serializerObj.Add("Sscid", Request["id"]);
                serializerObj.Add("actionType", Request["actionType"]);
                break;
        }

        // collection
        if (!("delete".Equals(Request["action"]) || "deleteSmartGroup".Equals(Request["action"])))
        {
            if (!"searchbytag".Equals(Request["action"]))
            {
                Hashtable allDataByPhysicalGroupIdSerializerData
                    = GetAllDataByPhysicalGroupId(this.getGroupId(Request["id"]), serializerObj);

                // The helper wraps the list in a Hashtable, so it is read back by key; it is null
                // for group types other than Rack, UserSetting and SmartGroup.
                machines = (List<MachineDetail>)allDataByPhysicalGroupIdSerializerData["MachineCollection"];
            }

            // The page size comes from maxRow and the Machine.PhysicalGroup.List.PageSizes
            // setting, the same arguments the show and tag search cases use.
            SSCTableView machineListTable = CreateMachineListView(machines,
                SSCUtility.GetCurrentPageSize(Request["maxRow"],
                "Resource",
                "Machine.PhysicalGroup.List.PageSizes"));

            // The view saved under machinelisttable is what regularlyupdate later reads back for
            // its current page rows and page size.
            SSCUtility.SaveDetailTableView(machineListTable, "machinelisttable", true);

            // Base information table
            serializerObj.Add("baseInformationTable", InitBaseInfoTable(this.getPhysicalGroup(new Guid(Request["id"]))));

            serializerObj.Add("machinelisttable", machineListTable);
            serializerObj.Add("Id", Request["id"]);

            PhysicalGroup physicalGroup = this.getPhysicalGroup(new Guid(Request["id"]));
            serializerObj.Add("physicalGroupType", MachineUtility.GetPhysicalGroupStringType(physicalGroup));
            // modifySupported is only ever added as true, so an absent key stands for no modify
            // support.
            if (physicalGroup.NodeCapability.Equals(NodeCapability.ModifySupported))
            {
                serializerObj.Add("modifySupported", true);
            }
            // Takes the group from the session's selected tree node rather than from the id
            // request value.
            serializerObj.Add("shortGroupName", GetShortGroupName(Session["selectedTreeNodeId"] as string));
        }

        Response.Write(JsonSerializer.GetInstance().ToJson(serializerObj));
    }

    #region private function

    private SSCTableView CreateMachineListView(List<MachineDetail> machines, int maxRows)
    {
        // After the shared table setup, a row sorter is attached to the model and the rows are
        // sorted once on column 0.
        SSCTableView table = MachineUtility.InitMachineListTable(machines, maxRows, true);
        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(table.tableModel);
        table.tableModel.SetSorter(sorter);
        table.tableModel.Sort(0, true);
        return table;
    }

    private string GetShortGroupName(string selectedNode)
    {
        IPhysicalGroupManager pGroupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name)
            as IPhysicalGroupManager;
        // new Guid throws ArgumentNullException if the session holds no selected node id.
        PhysicalGroup pGroup = pGroupManager.QueryResource(new Guid(selectedNode));
        SSCTagCloudDroplet sscTagCloudDroplet = new SSCTagCloudDroplet();
        // The group name is returned through the tag cloud droplet's SetEllipsis helper.
        return sscTagCloudDroplet.SetEllipsis(pGroup.Name);
    }

    private Guid[] GetSelectMachineGuid()
    {
        String targetObjectIds = Request["selected"];
        // Example: selected holding two ids joined by one comma splits into two strings and gives
        // a two-element Guid array; a missing selected value makes Split throw
        // NullReferenceException.
        string[] targetObjectId = targetObjectIds.Split(',');

        return SSCUtility.StringArrayToGuidArray(targetObjectId);
    }

    private Guid getGroupId(string targetObjectId)
    {
        Guid groupId = new Guid();
        groupId = SSCUtility.StringToGuid(targetObjectId);
        return groupId;
    }

    private void SetSelectedMachineUnManaged()
    {
        Guid[] machineIdList = SSCUtility.StringToGuidArray(Request["selected"]);
        IMachineManager machineMGR = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Moving machines back to Discovered with an empty parent reverses RegisterMachineAction's
        // registration, whose list of unmanaged machines is built from Discovered machines.
        machineMGR.ChangeMachinesManagedStatus(machineIdList, System.Guid.Empty, ZenvoNor.ManagedStatus.Discovered);
    }

    private string SetSelectedMachinePowerState(string setPowerState)
    {
        // Only managed machines among the selection are queried, so unmanaged ids in it get no
        // power command.
        List<Machine> machines = GetSelectedMachine(Request["selected"], true);

        Guid[] machineIds = new Guid[machines.Count];
        for (int i = 0; i < machines.Count; i++)
        {
            machineIds[i] = machines[i].Identifier;
        }

        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        switch (setPowerState)
        {
            case "poweron":
                return machineManager.StartupMachine(machineIds);
            case "restart":
                return machineManager.RebootMachine(machineIds);
            case "suspend":
                return machineManager.SuspendMachine(machineIds);
            case "poweroff":
                return machineManager.ShutdownMachine(machineIds);
        }
        // Reached only for a state name outside the four handled ones.
        return null;
    }

    private List<Machine> GetSelectedMachine(string selected, bool onlyManaged)
    {
        List<Machine> machines = new List<Machine>();
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machines = machineManager.QuerySelectedMachine(selected, onlyManaged);

        return machines;
    }

    private Hashtable GetAllDataByPhysicalGroupId(Guid PhysicalGroupId, Hashtable serializerData)
    {
        Hashtable hashtable = new Hashtable();
        List<MachineDetail> machines = null;

        //
        // Retrieves all machines of the rack, user setting or smart group.
        // 
        switch (TagCloudUtility.GetPhysicalGroupType(PhysicalGroupId))
        {
            case PhysicalGroupType.Rack:
            case PhysicalGroupType.UserSetting:
                machines = TagCloudUtility.GetMachineList(PhysicalGroupId, serializerData, TagCloudUtility.NodeType.resourceGroupNode);
                break;
            case PhysicalGroupType.SmartGroup:
                machines = TagCloudUtility.GetMachineList(PhysicalGroupId, serializerData, TagCloudUtility.NodeType.resourceSmartGroup);
                break;
        }

        hashtable.Add("MachineCollection", machines);
        return hashtable;
    }

    private void DeletePhysicalGroupById(Guid PhysicalGroupId)
    {
        IPhysicalGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        groupManager.GetParentResourceByPhysicalGroupId(PhysicalGroupId);
        groupManager.DeleteResource(PhysicalGroupId);
    }

    private void DeleteSmartGroupById(Guid groupId)
    {
        ISmartGroupManager smartGroupManager = SSCUtility.GetManagerByType(typeof(ISmartGroupManager).Name) as ISmartGroupManager;
        smartGroupManager.DeleteSmartGroup(groupId);
    }

    private string getParentObjecId(Guid groupId)
    {
        IPhysicalGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        PhysicalGroup group = groupManager.GetParentResourceByPhysicalGroupId(groupId);

        // No parent, or a parent carrying the empty Guid, sends the client to the top of the
        // resource tree.
        if (group == null || group.Identifier.Equals(Guid.Empty))
        {
            return TreeNodeIdUtility.GetNodeIdByType(TreeNodeIdUtility.NodeType.ResourceTreeTop);
        }
        // The "N" format writes the 32 hex digits with no hyphens or braces.
        return group.Identifier.ToString("N");
    }

    private PhysicalGroup getPhysicalGroup(Guid groupId)
    {
        IPhysicalGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        return groupManager.QueryResource(groupId);
    }

    private MachineDetailCollection getMachineDetailListByGroupId(Guid groupId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        return machineManager.EnumerateMachineDetailByPhysicalGroupId(groupId);
    }

    private SSCMenu InitNodepath(String targetObjectId)
    {
        return SSCUtility.GetNodepath(targetObjectId);
    }

    private SSCObjectTableView InitBaseInfoTable(PhysicalGroup group)
    {
        // The model turns the group into the two label and value rows built by ConvertToRows
        // below.
        BaseInfoTableModel model = new BaseInfoTableModel();
        model.SetObject(group);
        SSCObjectTableView table = new SSCObjectTableView();
        table.tableModel = model;

        return table;
    }

    private Hashtable RegularlyUpdate()
    {
        Hashtable json = new Hashtable();
        string tableName = "machinelisttable";

        // Looks up the current page rows of the table stored under the same name that Page_Load's
        // listing block saves it under.
        SSCTableRow[] rows = SSCUtility.GetCurrentPageRows(tableName);

        SSCTableView tableView = SSCUtility.GetDetailTableView(tableName);
        SSCTableView machineListTable = null;
        // With no rows on the current page, the list is not rebuilt and a null view is passed on.
        if ((rows != null) && (rows.Length > 0))
        {
            List<MachineDetail> machines = null;
            Guid id = SSCUtility.StringToGuid(Request["id"]);
            switch (TagCloudUtility.GetPhysicalGroupType(id))
            {
                case PhysicalGroupType.Rack:
                case PhysicalGroupType.UserSetting:
                    // json only catches whatever GetMachineList adds and is never returned, so
                    // those entries are dropped.
                    machines = TagCloudUtility.GetMachineList(id, json, TagCloudUtility.NodeType.resourceGroupNode);
                    break;
                case PhysicalGroupType.SmartGroup:
                    machines = TagCloudUtility.GetMachineList(id, json, TagCloudUtility.NodeType.resourceSmartGroup);
                    break;
            }
            // Reuses the saved view's page size so the refreshed table pages like the one being
            // displayed.
            machineListTable = CreateMachineListView(machines, tableView.maxRows);
        }

        return SSCUtility.GetAutoUpdateInfo(tableName, machineListTable, rows);
    }
    #endregion

    private static ILog logger = LogManager.GetLogger(typeof(Resource_Machine_Action_PhysicalGroupDetailAction).Name);

    #region Table Model

    private class BaseInfoTableModel : SSCObjectTableModel
    {
        public override SSCTableRow[] ConvertToRows(Object obj)
        {
            if (obj is PhysicalGroup)
            {
                PhysicalGroup group = obj as PhysicalGroup;
                List<SSCTableCell> columns = new List<SSCTableCell>();
                // The first row pairs the Name label with the group name, each cell taking half
                // the width; the description row sets no widths.
                SSCTableCell cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Name);
                cell.width = "50%";
                columns.Add(cell);
                cell = SSCTableCell.CreateTextCell(group.Name);
                cell.width = "50%";
                columns.Add(cell);
                SSCTableRow row1 = SSCUtility.CreateSSCTableRow(columns);

                columns = new List<SSCTableCell>();
                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Description);
                columns.Add(cell);
                cell = SSCTableCell.CreateTextCell(group.Description);
                columns.Add(cell);
                SSCTableRow row2 = SSCUtility.CreateSSCTableRow(columns);

                return new SSCTableRow[] { row1, row2 };
            }
            // Any object that is not a PhysicalGroup produces no rows.
            return null;
        }
    }
    #endregion Table Model
}
