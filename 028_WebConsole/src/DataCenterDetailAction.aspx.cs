/*
 * Serves the JSON and command requests of a data center's detail page, choosing the work from the
 * "action" request value. "show" builds the node path, manager type, basic info table, VM server
 * list and template list, and saves both tables by resource id. "regularlyupdate" reads the saved
 * VM server rows back to build the auto-refresh result. The other actions start, restart, shut
 * down, delete, reconnect or refresh the selected machines or templates, or delete the data
 * center. Only some actions write a response body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Util;
using Resources;
using WebConsole.Business;
using WebConsole.Business.Util;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;

public partial class Virtual_Action_DataCenterDetailAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Virtual_Action_DataCenterDetailAction).Name);

    /// <summary>
    /// Set at the start of each Page_Load and used by every helper below, so no helper can run
    /// before Page_Load has assigned it.
    /// </summary>
    private IVMManager vmManager;

    /// <summary>
    /// Writes JSON only for "regularlyupdate", "show", "delete", "deleteSelectedTemplate" and
    /// "getSscAppMachineName"; the other actions send an empty response body.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        Hashtable serialize = new Hashtable();
        string action = Request["action"];
        switch (action)
        {
            case "regularlyupdate":
                serialize = RegularlyUpdate();
                Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
                break;

            case "show":
                Guid datacenterId = SSCUtility.StringToGuid(Request["id"]);

                serialize.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                serialize.Add("managertype", GetManagerType());
                serialize.Add("basicinfotable", InitBasicInfoTable(GetCurrentDataCenter(datacenterId)));

                SSCTableView vmserverListView = InitVMSList(datacenterId);
                // The VM server table is saved under "vmserverlisttable", which is the resource id
                // RegularlyUpdate later reads the current page rows from.
                SSCUtility.SaveDetailTableView(vmserverListView, "vmserverlisttable", true);
                serialize.Add("vmserverlisttable", vmserverListView);

                SoftwareDetail[] templateDetaillist = vmManager.EnumerateTemplateByDatacenterId(datacenterId);
                // The page size comes from the "maxPageSize" request value together with the
                // "DataCenterDetail.TemplateList.PageSizes" setting; the same keys build the
                // page-size combo box below.
                SSCTableView templateListView = MachineUtility.CreateTemplateListTableView(templateDetaillist, true, SSCUtility.GetCurrentPageSize(Request["maxPageSize"], "Virtual", "DataCenterDetail.TemplateList.PageSizes"), "datacenterdetail", datacenterId);
                serialize.Add("templatelisttable", templateListView);
                serialize.Add("displaycountcombobox", SSCUtility.CreatePageSizeSelectComboBox("displayCountComboBox", Request["maxPageSize"], "Virtual", "DataCenterDetail.TemplateList.PageSizes"));
                SSCUtility.SaveDetailTableView(templateListView, "templatelisttable");

                Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
                break;

            case "startup":
                StartupSelectedVMServer();
                break;

            case "restart":
                RestartSelectedVMServer();
                break;

            case "shutdown":
                ShutdownSelectedVMServer();
                break;

            case "delete":
                // The returned virtual manager id is null when the data center has no manager.
                serialize.Add("virtualmanagerid", deleteCurrentDataCenter());
                Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
                break;

            case "updateResourceInfo":
                UpdateResourceInfo();
                break;

            case "deleteSelectedTemplate":
                // The templates are deleted first, so the list rebuilt next no longer contains
                // them. The rebuild uses "parentId" rather than "id" as the data center.
                DeleteSelectedTemplate();

                Guid templateparentId = SSCUtility.StringToGuid(Request["parentId"]);
                SoftwareDetail[] templateListdetail = vmManager.EnumerateTemplateByDatacenterId(templateparentId);
                SSCTableView templateListTableView = MachineUtility.CreateTemplateListTableView(templateListdetail, true, SSCUtility.GetCurrentPageSize(Request["maxPageSize"], "Virtual", "DataCenterDetail.TemplateList.PageSizes"), "datacenterdetail", templateparentId);
                serialize.Add("templatelisttable", templateListTableView);
                Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
                break;
            case "deletevms":
                DeleteSelectVMServer();
                break;
            case "refreshMachine":
                MachineUtility.RefreshMachine(Request["selected"], CollectTargetMap.MachineBasicSets, CollectPriority.Default, true);
                break;
            case "reconnect":
                ReconnectVirtualMachineServer();
                break;
            case "getSscAppMachineName":
                // Returns the names for the selected ids and echoes "actionType" back, so the
                // client can tell which action asked.
                string[] machineselecteditems = SSCUtility.StringSplit(Request["selected"]);
                serialize.Add("SscAppName", MachineUtility.GetMachineNameByMachineIdTypeSscApp(machineselecteditems));
                serialize.Add("actionType", Request["actionType"]);
                Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
                break;
        }
    }

    /// <summary>
    /// Get server list view by datacenterId.
    /// </summary>
    /// <param name="datacenterId">id of datacenter</param>
    /// <returns>server list view</returns>
    private SSCTableView InitVMSList(Guid datacenterId)
    {
        MachineDetailCollection machineDetailCollection = vmManager.EnumerateMachineDetailByPhysicalGroupId(datacenterId);
        SSCTableView vmListTable = MachineUtility.CreateVMServerListTableIncludeConnectionStatusColumn(machineDetailCollection);
        return vmListTable;
    }

    private void ReconnectVirtualMachineServer()
    {
        // Every selected id is passed on to the manager in a single call.
        Guid[] machineIds = SSCUtility.StringToGuidArray(Request["selected"]);
        vmManager.ConnectVirtualMachineServer(machineIds);
    }

    private void DeleteSelectVMServer()
    {
        string[] VMServerIds = SSCUtility.StringSplit(Request["selected"]);
        // Nothing is deleted when the selection is null or empty.
        if (VMServerIds != null && VMServerIds.Length > 0)
        {
            Guid[] guids = SSCUtility.StringArrayToGuidArray(VMServerIds);
            vmManager.DeleteVMServers(guids);
        }

    }

    /// <summary>
    /// Get manager type name of VM datacenter.
    /// </summary>
    /// <returns>manager type name</returns>
    private string GetManagerType()
    {
        // Returns the enum name of the manager type, for example the name of the member that
        // manager.Type holds, or "" when the data center has no manager. Enum.GetName gives null
        // for a value that is not a defined member.
        Manager manager = vmManager.GetVirtualManagerByDataCenterId(SSCUtility.StringToGuid(Request["id"]));
        if (manager != null)
        {
            return Enum.GetName(typeof(ManagerType), manager.Type);
        }

        return "";
    } 

    /// <summary>
    /// GetCurrentDataCenter
    /// </summary>
    private PhysicalGroup GetCurrentDataCenter(Guid datacenterId)
    {
        IPhysicalGroupManager manager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        PhysicalGroup physicalGroup = manager.QueryResource(datacenterId);
        return physicalGroup;
    }

    /// <summary>
    /// DeleteCurrentDataCenter
    /// </summary>
    private string deleteCurrentDataCenter()
    {
        // The manager is looked up through the data center before the resource is deleted, and its
        // id is formatted as 32 hex digits with no hyphens.
        Guid datacenterId = SSCUtility.StringToGuid(Request["id"]);
        Manager manager = vmManager.GetVirtualManagerByDataCenterId(datacenterId);
        string virtualManagerId = null;
        if (manager != null)
        {
            virtualManagerId = manager.Identifier.ToString("N");
        }

        IPhysicalGroupManager manager1 = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        manager1.DeleteResource(datacenterId);

        return virtualManagerId;
    }

    /// <summary>
    /// InitBasicInfoTable
    /// </summary>
    private SSCObjectTableView InitBasicInfoTable(PhysicalGroup physicGroup)
    {
        // The model turns the data center into the two name and description rows built in
        // ConvertToRows.
        BaseInfoTableModel model = new BaseInfoTableModel();
        model.SetObject(physicGroup);
        return new SSCObjectTableView() { tableModel = model };
    }

    /// <summary>
    /// StartupSelectedVMServer
    /// </summary>
    private void StartupSelectedVMServer()
    {
        string[] startupVMSelectedItems = SSCUtility.StringSplit(Request["selected"]);
        // The manager is not called when nothing is selected.
        if (startupVMSelectedItems != null && startupVMSelectedItems.Length > 0)
        {
            vmManager.StartupMachine(SSCUtility.StringArrayToGuidArray(startupVMSelectedItems));
        }
    }

    /// <summary>
    /// RestartSelectedVMServer
    /// </summary>
    private void RestartSelectedVMServer()
    {
        string[] restartVMSelectedItems = SSCUtility.StringSplit(Request["selected"]);
        if (restartVMSelectedItems != null && restartVMSelectedItems.Length > 0)
        {
            vmManager.RebootMachine(SSCUtility.StringArrayToGuidArray(restartVMSelectedItems));
        }
    }

    /// <summary>
    /// ShutdownSelectedVMServer
    /// </summary>
    private void ShutdownSelectedVMServer()
    {
        string[] shutdownVMSelectedItems = SSCUtility.StringSplit(Request["selected"]);
        if (shutdownVMSelectedItems != null && shutdownVMSelectedItems.Length > 0)
        {
            vmManager.ShutdownMachine(SSCUtility.StringArrayToGuidArray(shutdownVMSelectedItems));
        }
    }

    /// <summary>
    /// Update resource information.
    /// </summary>
    private void UpdateResourceInfo()
    {
        // Collection takes an array of nodes, so the single node for "id" is wrapped in a
        // one-element array.
        TreeNodeItem[] selectedNodes = new TreeNodeItem[] { SSCUtility.GetTreeNodeItemByNodeId(Request["id"]) };

        vmManager.CollectResource(selectedNodes);
    }

    /// <summary>
    /// DeleteSelectedTemplate
    /// </summary>
    private void DeleteSelectedTemplate()
    {
        // The raw id strings are passed on without being turned into Guids.
        string[] selectedTemplateId = SSCUtility.StringSplit(Request["selectedTemplateId"]);
        vmManager.DeleteTemplate(selectedTemplateId);
    }

    /// <summary>
    /// Builds the auto-refresh result for the VM server table saved by "show".
    /// </summary>
    private Hashtable RegularlyUpdate()
    {
        string resourceId = "vmserverlisttable";
        SSCTableRow[] currentTableRows = SSCUtility.GetCurrentPageRows(resourceId);
        SSCTableView currentTableView = null;
        // The list is only rebuilt when saved rows exist; otherwise a null view goes to
        // GetAutoUpdateInfo together with the null or empty rows.
        if (currentTableRows != null && currentTableRows.Length > 0)
        {
            currentTableView = InitVMSList(SSCUtility.StringToGuid(Request["id"]));
        }
        return SSCUtility.GetAutoUpdateInfo(resourceId, currentTableView, currentTableRows);
        
    }

    /// <summary>
    /// Lays out a PhysicalGroup as a label and value table of two rows.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        public BaseInfoTableModel() { }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // Any object that is not a PhysicalGroup gives null rather than rows.
            if (obj is ZenvoNor.Model.PhysicalGroup)
            {
                ZenvoNor.Model.PhysicalGroup physicalGroup = obj as ZenvoNor.Model.PhysicalGroup;
                List<SSCTableCell> basicInfoCells = new List<SSCTableCell>();
                SSCTableCell nameTextCell = SSCTableCell.CreateTextCell(Messages.Text_Name);
                // Only the cells of the first row get widths, 30% for the label and 70% for the
                // value.
                nameTextCell.width = "30%";
                basicInfoCells.Add(nameTextCell);

                SSCTableCell nameTextCell1 = SSCTableCell.CreateTextCell(physicalGroup.Name);
                nameTextCell1.width = "70%";
                basicInfoCells.Add(nameTextCell1);

                SSCTableRow basicInforRow = SSCUtility.CreateSSCTableRow(basicInfoCells);

                SSCTableCell descriptionTextCell = SSCTableCell.CreateTextCell(Messages.Text_Description);
                // The description cells are added to the same list as the name cells, which the
                // first row emptied, so the second row holds only these two cells.
                basicInfoCells.Add(descriptionTextCell);

                SSCTableCell descriptionTextCell1 = SSCTableCell.CreateTextCell(physicalGroup.Description);
                basicInfoCells.Add(descriptionTextCell1);

                SSCTableRow basicInforRow1 = SSCUtility.CreateSSCTableRow(basicInfoCells);

                SSCTableRow[] rows = new SSCTableRow[2];
                rows[0] = basicInforRow;
                rows[1] = basicInforRow1;

                return rows;
            }
            return null;
        }
    }
}
