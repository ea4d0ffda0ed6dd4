/*
 * Deletes the selected machines when asked, then returns a JSON hashtable with a sorted, paged
 * table of the machines that can still be deleted. The action "delete" deletes first. Any other
 * action adds the node path and the page-size combo box instead. The table is built the same way
 * in both cases and also saved under "machinelisttable", the key it is sent under.
 */
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Resource_Machine_Action_MachineDeleteAction : SSCPage
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        Hashtable data = new Hashtable();
        // Only the exact string "delete" deletes anything. Any other value, including a missing
        // action, takes the display branch.
        if ("delete".Equals(Request["action"]))
        {
            DeleteMachine(Request["selected"]);
        }
        else
        {
            data.Add("nodepath", SSCUtility.GetNodepath(Request["id"], (string)GetLocalResourceObject("Text_DeleteMachine"), "javascript:void(0);"));
            data.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", Request["maxRow"], "Resource", "Machine.List.PageSizes"));
        }

        // The list is fetched after any deletion, so machines just deleted are no longer in the
        // returned table.
        List<MachineDetail> machineDetail = GetDeletableMachineDetail();

        // The page size comes from the "maxRow" request value, checked against the "Resource" /
        // "Machine.List.PageSizes" setting that also fills the combo box.
        int pageSize = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Machine.List.PageSizes");
        SSCTableView machineListTable = MachineUtility.InitDeletableMachineListTable(machineDetail, pageSize);

        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(machineListTable.tableModel);
        machineListTable.tableModel.SetSorter(sorter);
        // The table model is sorted on its first column before it is saved and serialized.
        machineListTable.tableModel.Sort(0, true);

        data.Add("machinelisttable", machineListTable);

        SSCUtility.SaveDetailTableView(machineListTable, "machinelisttable");

        Response.Write(JsonSerializer.GetInstance().ToJson(data));
    }

    /// <summary>
    /// Delete machines. Just call the method of MachineManager.
    /// </summary>
    /// <param name="selected">selected machine ids</param>
    private void DeleteMachine(string selected)
    {
        // "selected" becomes a Guid array, and every id is passed to the manager in one
        // DeleteMachine call.
        Guid[] ids = SSCUtility.StringToGuidArray(selected);

        //Delete a machine.
        IMachineManager machineManger = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machineManger.DeleteMachine(ids);
    }

    /// <summary>
    /// Get deletable machines detail information .
    /// </summary>

    private List<MachineDetail> GetDeletableMachineDetail()
    {
        List<MachineDetail> machineDetail = new List<MachineDetail>();
        IMachineManager machineManger = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machineDetail = machineManger.EnumerateDeletableMachineDetail();

        return machineDetail;
    }
}
