/*
 * Serves requests from the smart-group editor, choosing a branch from the "action" request value.
 * The add and edit actions return a node path and a smart group object. The addcomplete and
 * editcomplete actions save a group together with a condition parsed from the "conditions" JSON
 * and "jointype". The search, unmanaged and machine-operation actions end in SearchMachine, which
 * rebuilds a sorted machine table for the same conditions. Each helper adds its keys to one
 * Hashtable, and Page_Load serializes that table once at the end. Each key therefore has to be
 * added only once per request, because Hashtable.Add throws on a duplicate key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Business;
using WebConsole.Perspective.Common;
using WebConsole.Web.Util;
using Resources;

public partial class Physical_Action_AddSmartGroupAction : SSCPage
{
    /// <summary>
    /// Every case, including a missing or unrecognized action, reaches the single Response.Write.
    /// For addcomplete, editcomplete and unknown actions, the Hashtable is serialized with no
    /// entries.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "add": InitAddSmartGroupPage(serializerData); break;
            case "edit": InitEditSmartGroupPage(serializerData); break;
            case "editcomplete": UpdateSmartGroup(); break;
            case "addcomplete": CreateSmartGroup(); break;
            case "search": SearchMachine(serializerData); break;
            case "unmanaged": SetUnManaged(serializerData); break;

            // These nine actions all go to DoAction, which switches on the same "action" value
            // again and then reruns the search.
            case "poweron":
            case "restart":
            case "suspend":
            case "poweroff":
            case "jobreset":
            case "errorreset":
            case "maintenance":
            case "ignore":
            case "refreshMachine":
                DoAction(serializerData);                
                break;
        }
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// A null id asks SmartGroupUtility for a group without an id, which the add page uses.
    /// Otherwise the id string is converted to a Guid first. The result is stored under
    /// "smartgroup".
    /// </summary>
    private void GetSmartGroup(Hashtable serializerData, String id) 
    {
        SSCSmartGroup smartGroup = null;
        if (id != null)
        {
            smartGroup = SmartGroupUtility.GetSSCSmartGroup(SSCUtility.StringToGuid(id));
        }
        else
        {
            smartGroup = SmartGroupUtility.GetSSCSmartGroup();
        }
        serializerData.Add("smartgroup", smartGroup);
        
    }

    private void InitAddSmartGroupPage(Hashtable serializerData)
    {
        // On add, Request["id"] is the parent node. The path is built with the localized
        // "Text_New" label and a link whose script does nothing.
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], (String)GetGlobalResourceObject("Messages", "Text_New"), "javascript:return void(0);"));   
        GetSmartGroup(serializerData, null);
    }

    private void InitEditSmartGroupPage(Hashtable serializerData) 
    {
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
        // On edit, Request["id"] names the group itself, so the same value feeds both the node
        // path and the group lookup.
        GetSmartGroup(serializerData, Request["id"]);

    }

    /// <summary>
    /// Loads the existing group and overwrites its name, node type and capability. It then rebuilds
    /// the condition from the request and saves everything under parentID. Other properties of the
    /// loaded group are kept as they are.
    /// </summary>
    private void UpdateSmartGroup() 
    {
        ISmartGroupManager smartGroupManager = SSCUtility.GetManagerByType(typeof(ISmartGroupManager).Name) as ISmartGroupManager;

        Guid targetGroupId = SSCUtility.StringToGuid(Request["id"]);

        PhysicalGroup updateGroup = GetPhysicalGroupById(targetGroupId);

        updateGroup.Name = Request["groupname"];
        updateGroup.NodeType = NodeType.SmartGroup;
        updateGroup.NodeCapability = NodeCapability.ModifySupported;

        SmartGroupCondition newCondition = SmartGroupUtility.CreateSmartGroupConditionByJosn(Request["conditions"], SmartGroupUtility.ConvertStringToJoinType(Request["jointype"]));

        // The tree's folder node id stands for the top level, which the manager receives as
        // Guid.Empty. Any other parentID must parse as a Guid, or the Guid constructor throws
        // FormatException.
        if (Request["parentID"].Equals(WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(NodeType.Folder))) 
        {
            smartGroupManager.UpdateSmartGroup(Guid.Empty, updateGroup, newCondition);
        }
        else
        {
            smartGroupManager.UpdateSmartGroup(new Guid(Request["parentID"]), updateGroup, newCondition);
        }
    }

    /// <summary>
    /// On create, Request["id"] is the parent node. The new group is marked Managed, with the
    /// SmartGroup type and node type.
    /// </summary>
    private void CreateSmartGroup() 
    {
        ISmartGroupManager smartGroupManager = SSCUtility.GetManagerByType(typeof(ISmartGroupManager).Name) as ISmartGroupManager;
        
        PhysicalGroup physicalGroup = new PhysicalGroup();

        physicalGroup.Type = PhysicalGroupType.SmartGroup;
        physicalGroup.Name = Request["groupname"];
        physicalGroup.ManagedStatus = ManagedStatus.Managed;
        physicalGroup.NodeType = NodeType.SmartGroup;
        physicalGroup.NodeCapability = NodeCapability.ModifySupported;

        SmartGroupCondition condition = SmartGroupUtility.CreateSmartGroupConditionByJosn(Request["conditions"], SmartGroupUtility.ConvertStringToJoinType(Request["jointype"]));

        if (Request["id"].Equals(WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(NodeType.Folder)))
        {
            smartGroupManager.CreateSmartGroup(Guid.Empty, physicalGroup, condition);
        }
        else
        {
            smartGroupManager.CreateSmartGroup(new Guid(Request["id"]), physicalGroup, condition);
        }
    }

    private PhysicalGroup GetPhysicalGroupById(Guid groupId)
    {
        // Guid.Empty means no group, so no manager query is made.
        if (groupId.Equals(Guid.Empty)) 
        {
            return null;
        }
        
        IPhysicalGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        
        PhysicalGroup group = groupManager.QueryResource(groupId);

        return group;
    }

    /// <summary>
    /// The page size is taken from maxRow together with the
    /// "Machine.SmartGroup.MachineList.PageSizes" resource entry. The search scope is the node in
    /// "id", or the node in "parentID" when actiontype is editcomplete, because in edit mode "id"
    /// is the group being edited.
    /// </summary>
    private void InitMachineList(Hashtable serializerData, SmartGroupCondition conditions) 
    {
        int pageSize = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Machine.SmartGroup.MachineList.PageSizes");

        ISmartGroupManager smartGroupManager = SSCUtility.GetManagerByType(typeof(ISmartGroupManager).Name) as ISmartGroupManager;

        Guid nodeId = new Guid(Request["id"]);

        if ("editcomplete".Equals(Request["actiontype"])) 
        {
            nodeId = new Guid(Request["parentID"]);
        }

        MachineDetail[] machineList = null;
        
        // ToString("N") formats the Guid as 32 hex digits without hyphens, so the folder id is
        // compared in that form. A match searches from Guid.Empty.
        if (nodeId.ToString("N").Equals(WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(NodeType.Folder)))
        {
            machineList = smartGroupManager.EnumerateMachineDetailBySmartSearchAndManagedStatus(Guid.Empty, conditions);
        }
        else
        {
            machineList = smartGroupManager.EnumerateMachineDetailBySmartSearchAndManagedStatus(nodeId, conditions);
        }

        // The array is wrapped in a List for the table builder. The table is then given a sorter
        // and sorted on column 0 before it is serialized.
        SSCTableView smartSearchMachineListTable = MachineUtility.InitMachineListTable(new List<MachineDetail>(machineList), pageSize, true);

        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(smartSearchMachineListTable.tableModel);
        smartSearchMachineListTable.tableModel.SetSorter(sorter);
        smartSearchMachineListTable.tableModel.Sort(0, true);        
        
        serializerData.Add("smartSearchMachineListTable", smartSearchMachineListTable);

        // The same sorted table object is also stored under "smartsearchmachinelisttable" after it
        // has been placed in the response.
        SSCUtility.SaveDetailTableView(smartSearchMachineListTable, "smartsearchmachinelisttable");      
    }

    private void SetUnManaged(Hashtable serializerData)
    {                
        // The selected machines are set to Discovered, with Guid.Empty as the second argument.
        // SearchMachine then adds the combo box and table for the unchanged conditions.
        Guid[] selectIDs = SSCUtility.StringToGuidArray(Request["selected"]);

        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        machineManager.ChangeMachinesManagedStatus(selectIDs, Guid.Empty, ManagedStatus.Discovered);

        SearchMachine(serializerData);
    }

    /// <summary>
    /// Passes the raw comma-separated selection string and true straight to QuerySelectedMachine
    /// and returns its list.
    /// </summary>
    private List<Machine> GetMachinesById(String selected)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        List<Machine> result = machineManager.QuerySelectedMachine(selected, true);

        return result;
    }

    private void DoAction(Hashtable serializerData)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        // Power operations use this StringToGuidArray result. Reset and maintenance use
        // GetSelectMachineGuid instead, and collect and refresh pass the raw string.
        Guid[] guids = SSCUtility.StringToGuidArray(Request["selected"]);

        switch (Request["action"])
        {
            case "poweron": machineManager.StartupMachine(guids); break;
            case "restart": machineManager.RebootMachine(guids); break;
            case "suspend": machineManager.SuspendMachine(guids); break;
            case "poweroff": machineManager.ShutdownMachine(guids); break;
            case "collectResource": WebConsole.Web.Util.SSCUtility.CollectResource(Request["selected"]); break;
            case "jobreset": groupManager.ResetExecuteStatus(GetSelectMachineGuid()); break;
            case "errorreset": groupManager.ResetHardwareStatus(GetSelectMachineGuid()); break;
            case "maintenance":
                // Maintenance mode is turned on only if ValidateSelectedMachineStatus accepts the
                // selection. Otherwise an SSCWebException with the localized message leaves
                // Page_Load before SearchMachine and Response.Write run.
                if (MachineUtility.ValidateSelectedMachineStatus(GetSelectMachineGuid(), MaintenanceStatus.On))
                {
                    groupManager.SetMaintenanceMode(GetSelectMachineGuid(), MaintenanceStatus.On);
                }
                else
                {
                    throw new SSCWebException(Resources.Messages.Msg_Error_InvalidateSelect_Mode);
                }
                break;
            case "ignore":
                // This is the same check as for maintenance, but it validates against Off and sets
                // the mode to Off.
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
                MachineUtility.RefreshMachine(Request["selected"], CollectTargetMap.MachineBasicSets, CollectPriority.Default, true);
                break;
        }
        // After any machine operation, the combo box and table are rebuilt, so the response always
        // carries the refreshed list.
        SearchMachine(serializerData);
    }

    /// <summary>
    /// Splits on commas, so "g1,g2" gives two strings and then a two-element Guid array. A missing
    /// "selected" value makes Split throw NullReferenceException.
    /// </summary>
    private Guid[] GetSelectMachineGuid()
    {
        string selected = Request["selected"];
        string[] selectedStrings = selected.Split(',');
        return SSCUtility.StringArrayToGuidArray(selectedStrings);
    }

    private void SearchMachine(Hashtable serializerData) 
    {
        // The page-size combo box is added before the table, under its own key, using the same
        // maxRow and resource entry as InitMachineList.
        serializerData.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", Request["maxRow"], "Resource", "Machine.SmartGroup.MachineList.PageSizes"));
        SmartGroupCondition condition = SmartGroupUtility.CreateSmartGroupConditionByJosn(Request["conditions"], SmartGroupUtility.ConvertStringToJoinType(Request["jointype"]));
        InitMachineList(serializerData, condition);
    }
}
