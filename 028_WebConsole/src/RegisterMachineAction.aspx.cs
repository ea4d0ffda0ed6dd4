/*
 * Lets a user register discovered machines. The register action marks the checked machines Managed
 * under the chosen parent and writes no response body. Any other request returns JSON with the
 * unmanaged machine table and a page size combo box. Unless the request comes from a group, it
 * also includes a tree of UserSetting and Rack groups to choose the parent from. The table is
 * saved under unmanagedmachinelisttable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;

using WebConsole.Serialize;
using log4net;
using WebConsole.Web.Util;

using WebConsole.Serialize.TagCloud;
using WebConsole.Perspective.Resource;

/// <summary>
/// RegisterMachineAction
/// </summary>
public partial class Resource_Machine_Action_RegisterMachineAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if ("register".Equals(Request["action"]))
        {
            // parentid becomes the new parent of every machine checked in the unmanaged table.
            RegisterMachine(Request["parentid"], Request["unmanagedmachinelisttable-checkbox"]);
        }
        else
        {
            Hashtable serializerData = new Hashtable();

            if ("showunmanagedmachine".Equals(Request["action"]))
            {
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"],
                    (String)GetLocalResourceObject("Text_RegisterMachine"), "javascript:void(0);"));
            }

            if (!("group".Equals(Request["from"])))
            {
                SSCTree tree = null;
                tree = MachineUtility.GetChildMachineTree(new string[] {
                        "UserSetting",
                        "Rack" });
                // nochildnode is sent as the string "true" when the UserSetting and Rack tree has
                // no child nodes.
                if (tree.rootnode.children.Count == 0)
                {
                    serializerData.Add("nochildnode", "true");
                }
                serializerData.Add("tree", tree);
            }

            // Page size combobox
            serializerData.Add("displayCountCombBox",
                SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", null,
                "Resource", "Machine.Register.List.PageSizes"));

            // unmanaged
            List<MachineDetail> deleteMachine = GetAllUnmanagedMachineDetail();
            // Both the combo box and this page size are built with a null request value, so any
            // maxRow the client sends is not used here.
            int maxRows = SSCUtility.GetCurrentPageSize(null, "Resource",
                "Machine.Register.List.PageSizes");
            SSCTableView machineListTable = MachineUtility.InitDeletableMachineListTable(deleteMachine, maxRows);

            // Sorted once on column 0 before saving, as the physical group detail list is.
            SSCTableRowSorter sorter = new SSCTableRowSorter();
            sorter.SetModel(machineListTable.tableModel);
            machineListTable.tableModel.SetSorter(sorter);
            machineListTable.tableModel.Sort(0, true);
            serializerData.Add("unmanagedmachinelisttable", machineListTable);
            SSCUtility.SaveDetailTableView(machineListTable, "unmanagedmachinelisttable");

            Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
        }
    }

    private void RegisterMachine(string parentId, string selected)
    {
        Guid[] selectedIdList = SSCUtility.StringToGuidArray(selected);
        Guid parent = SSCUtility.StringToGuid(parentId);
        IMachineManager machineMGR = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machineMGR.ChangeMachinesManagedStatus(selectedIdList, parent, ManagedStatus.Managed);
    }

    private List<MachineDetail> GetAllUnmanagedMachineDetail()
    {
        MachineDetailCollection nodes = new MachineDetailCollection();
        IMachineManager machineMGR = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Discovered is the status that unmanaging on the group detail page sets, so those
        // machines are listed here again.
        nodes = machineMGR.EnumerateMachineDetailByManagedStatus(ManagedStatus.Discovered);
        return nodes;
    }

    private static ILog logger = LogManager.GetLogger(typeof(Resource_Machine_Action_RegisterMachineAction).Name);
}
