/*
 * Answers requests from the virtual center detail page, chosen by the "action" request value, and
 * writes JSON built from a Hashtable for every action except "collect". "show" fills the base info
 * table, the VXLAN scope, running, unused and master VM lists, and the template list, and stores
 * each table view through SSCUtility.SaveDetailTableView under an id. "regularlyupdate" reads back
 * the stored "runningvmlisttable" to refresh only the rows on the current page, so it yields new
 * data only after "show" has saved that table. "deleteTemplate" deletes the given templates and
 * returns the rebuilt template list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using WebConsole.Business;
using WebConsole.Security.Authorization;
using WebConsole.Serialize;
using WebConsole.Web.Util;

using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using log4net;

public partial class Virtual_Action_VirtualCenterDetailAction : SSCPage
{
    /// <summary>
    /// Shared logger for the page; nothing in the code shown writes to it.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Virtual_Action_VirtualCenterDetailAction).Name);

    /// <summary>
    /// Dispatches on Request["action"]. An unknown or missing action matches no case and writes
    /// nothing to the response.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable data = new Hashtable();
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // The id is parsed once here and used by every branch as the virtual manager's identifier.
        Guid id = SSCUtility.StringToGuid(Request["id"]);

        SoftwareDetail[] templates = null;
        switch (Request["action"])
        {
            case "regularlyupdate":
                // The result replaces the empty table built above rather than being merged into
                // it.
                data = RegularlyUpdate(id);
                Response.Write(JsonSerializer.GetInstance().ToJson(data));
                break;
            case "show":
                // Takes the raw id string, not the parsed Guid.
                data.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                data.Add("baseinformationtable", InitBaseInfoTable(id));
                MachineDetailCollection machineArray = machineManager.EnumerateMachineDetailByManagerId(id);
                // Element 0 of the result goes to the running VM list and element 1 to the unused
                // VM list.
                VirtualMachineDetailCollection[] virtualMachineArray = MachineUtility.DispatchVirtualMachine(machineArray);
                VirtualMachineDetailCollection masterMachineArray = MachineUtility.DispatchVirtualMachineBySubType(machineArray, MachineSubType.Master);
                IEnumerable<VirtualNetworkScope> VXLANscopeArray = vmManager.EnumerateVxlanScope(SSCUtility.StringToGuid(Request["id"]));

                // The order of these calls only sets the order in which keys enter the Hashtable.
                // The VXLAN call may add no keys at all when there are no scopes.
                InitVXLANscopeInfo(data,VXLANscopeArray);
                InitRunningVMInfo(data, virtualMachineArray[0]);
                InitUnusedVMInfo(data, virtualMachineArray[1]);
                InitMasterVMInfo(data, masterMachineArray);

                templates = vmManager.EnumerateTemplateByVitualManagerId(id);

                InitTemplateListInfoTable(id, templates, data);
                // Holds the ManagerType name of the manager, or an empty string when no manager is
                // found.
                data.Add("type", GetManagerType(id));
                Response.Write(JsonSerializer.GetInstance().ToJson(data));
                break;
            case "collect":
                // Starts collection for the manager and writes no response body, so the client
                // gets an empty reply.
                vmManager.CollectVirtualManagerById(id);
                break;
            case "deleteTemplate":
                // templateid may list several ids, which are split into an array and deleted in
                // one call.
                string[] templateids = SSCUtility.StringSplit(Request["templateid"]);
                vmManager.DeleteTemplate(templateids);
                // Re-reads the templates after the delete so the returned list no longer shows the
                // removed entries.
                templates = vmManager.EnumerateTemplateByVitualManagerId(id);
                InitTemplateListInfoTable(id, templates, data);
                Response.Write(JsonSerializer.GetInstance().ToJson(data));
                break;
        }
    }

    /// <summary>
    /// Returns the enum member name for manager.Type. If no manager is found, it returns "".
    /// Enum.GetName returns null for a value that has no named member.
    /// </summary>
    private string GetManagerType(Guid virtualCenterId)
    {
        ILinkManagerManager linkManagerManager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        Manager manager = linkManagerManager.QueryManager(virtualCenterId);
        if(manager != null)
        {
            return System.Enum.GetName(typeof(ManagerType), manager.Type);
        }
        return "";
    }

    /// <summary>
    /// Wraps the queried manager in a one-object table model. Its rows come from
    /// BaseInfoTableModel.ConvertToRows.
    /// </summary>
    private SSCObjectTableView InitBaseInfoTable(Guid virtualCenterId)
    {
        ILinkManagerManager linkManagerManager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        Manager manager = linkManagerManager.QueryManager(virtualCenterId);
        BaseInfoTableModel tableModel = new BaseInfoTableModel(this);
        tableModel.SetObject(manager);
        return new SSCObjectTableView()
        {
            tableModel = tableModel
        };
    }

    private SSCTableView InitRunningVMInfo(Hashtable serializerData, VirtualMachineDetailCollection machines)
    {
        // The page size comes from the saved setting only, because no request value is passed,
        // unlike the template list.
        int maxRow = SSCUtility.GetCurrentPageSize(null, "Virtual", "VirtualCenterDetail.RunningVMList.PageSizes");
        SSCTableView runningVmLst = MachineUtility.CreateRunningVMListTable(machines, maxRow);
        serializerData.Add("runningvmlist", runningVmLst);
        serializerData.Add("runningvmpagesizes",
            SSCUtility.CreatePageSizeSelectComboBox("RunningVMpagesizescombobox", null, "Virtual", "VirtualCenterDetail.RunningVMList.PageSizes"));
        // This saved id is the key that RegularlyUpdate later reads back with GetCurrentPageRows
        // and GetDetailTableView.
        SSCUtility.SaveDetailTableView(runningVmLst, "runningvmlisttable", true);
        return runningVmLst;
    }

    /// <summary>
    /// Always returns the built view. The list and its page-size combo box go into the JSON and the
    /// session store only when at least one row exists, so with no scopes the "VXLANscopelist" key
    /// is absent.
    /// </summary>
    private SSCTableView InitVXLANscopeInfo(Hashtable serializerData, IEnumerable<VirtualNetworkScope> VxlanScope)
    {
        SSCTableView VXLANscopeList = new SSCTableView();
        int maxRow = SSCUtility.GetCurrentPageSize(null, "Virtual", "VirtualCenterDetail.VXLANscopeList.PageSizes");
        // The parent id is the request id after a round trip through Guid. The client uses it as
        // parentId in each scope's link.
        VXLANscopeList = CreateVXLANscopeListTable(VxlanScope, maxRow, SSCUtility.GuidToString(SSCUtility.StringToGuid(Request["id"])));
        if (VXLANscopeList.tableModel.rows.Length > 0)
        {
            serializerData.Add("VXLANscopelist", VXLANscopeList);
            serializerData.Add("VXLANscopepagesizes",
                SSCUtility.CreatePageSizeSelectComboBox("VXLANscopepagesizescombobox", null, "Virtual", "VirtualCenterDetail.VXLANscopeList.PageSizes"));

            SSCUtility.SaveDetailTableView(VXLANscopeList, "VXLANscopelisttable", true);
        }

        return VXLANscopeList;
    }

    private SSCTableView InitUnusedVMInfo(Hashtable serializerData, VirtualMachineDetailCollection machines)
    {
        int maxRow = SSCUtility.GetCurrentPageSize(null, "Virtual", "VirtualCenterDetail.UnusedVMList.PageSizes");
        SSCTableView unusedVmLst = MachineUtility.CreateUnusedVMListTable(machines, maxRow);
        serializerData.Add("unusedvmlist", unusedVmLst);
        serializerData.Add("unusedvmpagesizes",
            SSCUtility.CreatePageSizeSelectComboBox("UnusedVMpagesizescombobox", null, "Virtual", "VirtualCenterDetail.UnusedVMList.PageSizes"));
        SSCUtility.SaveDetailTableView(unusedVmLst, "unusedvmlisttable");
        return unusedVmLst;
    }

    /// <summary>
    /// Builds the master VM list, which is the subset of machines picked by sub type Master, not by
    /// running state.
    /// </summary>
    private SSCTableView InitMasterVMInfo(Hashtable serializerData, VirtualMachineDetailCollection machines)
    {
        int maxRow = SSCUtility.GetCurrentPageSize(null, "Virtual", "VirtualCenterDetail.MasterVMList.PageSizes");
        SSCTableView ret = MachineUtility.CreateMasterVMListTable(machines, maxRow);
        serializerData.Add("mastervmlist", ret);
        serializerData.Add("mastervmpagesizes",
            SSCUtility.CreatePageSizeSelectComboBox("MasterVmpagesizescombobox", null, "Virtual", "VirtualCenterDetail.MasterVMList.PageSizes"));
        SSCUtility.SaveDetailTableView(ret, "mastervmlisttable");
        return ret;
    }

    private void InitTemplateListInfoTable(Guid virtualCenterId, SoftwareDetail[] templates, Hashtable serializerData)
    {
        // The template page size may come from the request's "templatepagesize". The same value
        // also sets the selected entry of the combo box below.
        SSCTableView templateListTableView = MachineUtility.CreateTemplateListTableView(templates, 
            true, SSCUtility.GetCurrentPageSize(Request["templatepagesize"], "Virtual", "VirtualCenterDetail.TemplateList.PageSizes"),
            "virtualcenterdetail", virtualCenterId);
        serializerData.Add("templatelist", templateListTableView);
        serializerData.Add("templatepagesizescombobox",
            SSCUtility.CreatePageSizeSelectComboBox("templatepagesizescombobox", Request["templatepagesize"], "Virtual", "VirtualCenterDetail.TemplateList.PageSizes"));
        SSCUtility.SaveDetailTableView(templateListTableView, "templatelisttable");
    }
    
    #region autoupdate
    /// <summary>
    /// Builds the running VM list again from fresh machine data, with the same split as "show",
    /// using the caller's page size.
    /// </summary>
    private SSCTableView GetRunningVMsView(Guid virtualCenterId, int maxRows)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        MachineDetailCollection machineArray = machineManager.EnumerateMachineDetailByManagerId(virtualCenterId);
        VirtualMachineDetailCollection[] virtualMachineArray = MachineUtility.DispatchVirtualMachine(machineArray);
        return MachineUtility.CreateRunningVMListTable(virtualMachineArray[0], maxRows);
    }

    /// <summary>
    /// Compares the rows currently paged in the saved running VM table with freshly built rows.
    /// When no table was saved or its current page is empty, newRunningVmView stays null, and the
    /// saved view's maxRows is never read.
    /// </summary>
    private Hashtable RegularlyUpdate(Guid virtualCenterId)
    {
        string tableId = "runningvmlisttable";
        SSCTableRow[] currentRows = SSCUtility.GetCurrentPageRows(tableId);
        SSCTableView currentRunningVmView = SSCUtility.GetDetailTableView(tableId);
        SSCTableView newRunningVmView = null;
        if (currentRows != null && currentRows.Length > 0)
        {
            // Reuses the saved view's page size so the fresh table pages the same way as the one
            // shown.
            newRunningVmView = GetRunningVMsView(virtualCenterId, currentRunningVmView.maxRows);
        }
        // Receives null for the new view in the no-rows case, so it decides what to return when
        // nothing could be compared.
        return SSCUtility.GetAutoUpdateInfo(tableId, newRunningVmView, currentRows);
    }

    #endregion

    /// <summary>
    /// Copies the enumerable into a list, so a null source counts as empty. The model then holds no
    /// objects, but is still sorted and turned into a view with zero rows.
    /// </summary>
    private SSCTableView CreateVXLANscopeListTable(IEnumerable<VirtualNetworkScope> VxlanScope, int maxRow, string parentid)
    {
        List<VirtualNetworkScope> lsVirtualNetworkScope = new List<VirtualNetworkScope>(); ;
        if (VxlanScope != null)
        {
            foreach (VirtualNetworkScope obj in VxlanScope)
            {
                lsVirtualNetworkScope.Add(obj);
            }
        }

        // Two columns: the scope name link and the datacenter container.
        VirtualNetworkScopeTableModel model = new VirtualNetworkScopeTableModel(2, parentid);

        if (lsVirtualNetworkScope.Count > 0)
        {
            // Objects and ids are passed as parallel arrays built from the same list, so index i
            // of each refers to the same scope.
            model.SetObjects(lsVirtualNetworkScope.ToArray(), GetVirtualNetworkScopeTableModelIds(lsVirtualNetworkScope));
        }

        // Sorts on column 0, whose sort value is the scope name set in ConvertToCell.
        model.Sort(0, true);
        return SSCUtility.CreateSSCTableView(model, maxRow);
        
    }

    /// <summary>
    /// Keeps the list order, so each id lines up with its scope object by position.
    /// </summary>
    private string[] GetVirtualNetworkScopeTableModelIds(List<VirtualNetworkScope> lsvirnetscope)
    {
        List<string> ret = new List<string>();
        foreach (VirtualNetworkScope obj in lsvirnetscope)
        {
            ret.Add(SSCUtility.GuidToString(obj.Identifier));
        }
        return ret.ToArray();
    }

    /// <summary>
    /// Turns a single Manager into four label/value rows. The page is kept only to look up
    /// localized labels from the "Messages" global resources.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        SSCPage page;

        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        /// <summary>
        /// Row 1 sets widths of 30% for the label and 70% for the value by hand. The other rows use
        /// CreateTextCell without widths.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            Manager manager = obj as Manager;

            SSCTableCell cell11 = new SSCTableCell();
            SSCTableCell cell12 = new SSCTableCell();
            cell12.width = "70%";
            SSCTableRow row1 = new SSCTableRow(1);
            cell11.text = (string)page.GetGlobalResourceObject("Messages", "Text_Address");
            cell11.type = "text";
            cell11.width = "30%";

            // Picks the address in order: IP address, then a non-empty host name, then URL, else
            // "". For example, a null IpAddress, HostName "" and a set Url show the URL text.
            string address = "";
            if (manager.IpAddress != null) {
                address = manager.IpAddress.ToString();
            } else if (manager.HostName != null && !string.Empty.Equals(manager.HostName)) {
                address = manager.HostName;
            } else if (manager.Url != null) {
                address = manager.Url.ToString();
            }
            cell12.text = address;
            cell12.type = "text";
            row1.cells = new SSCTableCell[] { cell11, cell12 };

            SSCTableRow row2 = new SSCTableRow(1);
            cell11 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_ProductName"));
            cell12 = SSCTableCell.CreateTextCell(manager.ProductName);
            row2.cells = new SSCTableCell[] { cell11, cell12 };

            SSCTableRow row3 = new SSCTableRow(1);
            cell11 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_ConnectionStatus"));
            cell12 = SSCTableCell.CreateTextCell(ManagerUtility.GetManagerConnectionStatusText(manager.ConnectionStatus));
            row3.cells = new SSCTableCell[] { cell11, cell12 };

            SSCTableRow row4 = new SSCTableRow(1);
            cell11 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Version"));
            cell12 = SSCTableCell.CreateTextCell(manager.Version);
            row4.cells = new SSCTableCell[] { cell11, cell12 };

            return new SSCTableRow[] { row1, row2, row3, row4 };
        }
    }

    /// <summary>
    /// Builds cells per column for VXLAN scopes. parentId is the virtual center id, and it is
    /// embedded in each scope's detail link.
    /// </summary>
    private class VirtualNetworkScopeTableModel : SSCTableModel
    {
        string parentId;
        public VirtualNetworkScopeTableModel(int columnCount, string parentId) : base(columnCount)
        {
            this.parentId = parentId;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell ret = new SSCTableCell();
            VirtualNetworkScope virnetscope = obj as VirtualNetworkScope;

            switch (column)
            {
                case 0:
                    // Opens the scope's detail view. The same action, id and parentId go to both
                    // the page and its action handler, quoted as JavaScript string literals.
                    string url = "javascript:openSettingView('Virtual/VXLANScopeDetail.aspx', 'Virtual/Action/VXLANScopeDetailAction.aspx', " +
                    "{ parameters : { action : 'show', id : '" + virnetscope.Identifier + "', parentId :'" + parentId + "' }, actionParameters : { action : 'show', id : '" + virnetscope.Identifier + "', parentId : '" + parentId + "' } });";
                    ret = SSCTableCell.CreateLinkCell(virnetscope.Name, url);
                    ret.SetSortValue(virnetscope.Name);
                    break;
                case 1:
                    string datacentername = "";
                    // A null DatacenterList leaves the blank cell made above. An empty list gives
                    // a container with no child cells and a sort value of "".
                    if (virnetscope.DatacenterList != null)
                    {
                        SSCTableCell[] cells = new SSCTableCell[virnetscope.DatacenterList.Count];
                        for (int i = 0; i < virnetscope.DatacenterList.Count; i++)
                        {
                            // Every name except the last gets a trailing comma. For datacenters A,
                            // B and C the links read "A,", "B," and "C", and a single datacenter
                            // gets no comma.
                            if (virnetscope.DatacenterList.Count == 1)
                            {
                                datacentername = virnetscope.DatacenterList[i].Name;
                            }
                            else if (i != virnetscope.DatacenterList.Count - 1)
                            {
                                datacentername = virnetscope.DatacenterList[i].Name + ",";
                            }
                            else
                            {
                                datacentername = virnetscope.DatacenterList[i].Name;
                            }

                            SSCTableCell cell = SSCTableCell.CreateLinkCell(datacentername, SSCUtility.GetActionSelectedUrlByGuid(virnetscope.DatacenterList[i].Identifier));
                            cells[i] = cell;
                        }

                        ret.type = "container";
                        ret.cells = cells;
                        // datacentername holds the last value written in the loop, so the column
                        // sorts by the final datacenter's name, "C" in the example above.
                        ret.SetSortValue(datacentername);
                    }
                    break;
            }
            // Column numbers other than 0 and 1 return the blank cell.
            return ret;
        }
    }
}
