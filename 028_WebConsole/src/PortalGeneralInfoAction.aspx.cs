/*
 * Answers a request whose "action" value picks the work and writes a JSON-serialized hashtable to
 * the response. The "show", "ignore" and "maintenance" actions rebuild the machine list for the
 * tree node named by "nodeId", store it under the key "portal-general-machinelisttable" and return
 * it. The last two first turn the selected IDs into machine GUIDs, check each machine's current
 * maintenance state and then switch maintenance off or on through the group manager.
 * "regularlyupdate" reads the stored table's current page rows to build refresh data. The nested
 * table model turns each VMSummary row into eight cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using log4net;


public partial class Portal_Action_PortalMainPageTabAction_PortalGeneralInfoAction : SSCPage
{
    /// <summary>
    /// Log
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Portal_Action_PortalMainPageTabAction_PortalGeneralInfoAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        // Holds the response keys. An unrecognised or missing action leaves it empty, and the
        // empty table is still serialized at the end.
        Hashtable ht = new Hashtable();
        
        switch (Request["action"])
        {
            case "regularlyupdate":
                // Writes its own result and returns, so the shared hashtable write at the end of
                // the method is skipped.
                Response.Write(JsonSerializer.GetInstance().ToJson(RegularlyUpdate()));
                return;

            case "show":
                //Show the result
                SSCTableView table = CreateMachineListTableView();
                ht.Add("machinelisttable", table);
                //Create the page size select element
                ht.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox",
                    null, "Portal", "GeneralTab.MachineList.PageSizes"));

                // Stores the table under the same key that RegularlyUpdate reads, so the periodic
                // refresh has page rows only after one of the table-building actions has run.
                SSCUtility.SaveDetailTableView(table, "portal-general-machinelisttable", true);
                break;
            case "ignore":
                //Set maintenance to off.
                string[] hostIdList = SSCUtility.StringSplit(Request["selected"]);
                // Starts true and is cleared by the helper only when a resolved machine is already
                // off. Here that means at least one machine has nothing to switch off.
                bool valid = true;
                List<Guid> machineIdList = GetSelectedMachineIdAndValidateSelectedMachineStatus(Request["selected"],
                    MaintenanceStatus.Off, ref valid);
                // Compares counts only. If three hosts are selected but only two have a machine,
                // the list holds two GUIDs, so the check fails, no "result" key is sent and
                // nothing is changed.
                bool validServer = ValidateSelectedServerDefinition(hostIdList, machineIdList);
                if (validServer)
                {
                    ht.Add("result", true);
                    // If any machine is already in the target state, no machine is changed at all.
                    // The "maintenance" flag tells the caller why.
                    if (valid)
                    {
                        MaintenanceSelectedMachine(machineIdList.ToArray(),
                            MaintenanceStatus.Off);
                    }
                    else
                    {
                        ht.Add("maintenance", true);
                    }
                }
                // Rebuilt whether or not the selection passed, so the response always carries the
                // current list.
                SSCTableView machineListIgnoreTable = CreateMachineListTableView();
                ht.Add("machinelisttable", machineListIgnoreTable);
                SSCUtility.SaveDetailTableView(machineListIgnoreTable, "portal-general-machinelisttable", true);
                break;
            case "maintenance":
                //Set maintenance to on
                string[] hostIdListMaintenance = SSCUtility.StringSplit(Request["selected"]);
                // Cleared by the helper if any resolved machine is already in maintenance. The
                // rest of this case mirrors "ignore" with the target state On.
                bool validMaintenance = true;
                List<Guid> machineIdListMaintenance = GetSelectedMachineIdAndValidateSelectedMachineStatus(Request["selected"],
                    MaintenanceStatus.On, ref validMaintenance);
                bool validServerMaintenance = ValidateSelectedServerDefinition(hostIdListMaintenance, machineIdListMaintenance);
                if (validServerMaintenance)
                {
                    ht.Add("result", true);
                    if (validMaintenance)
                    {
                        MaintenanceSelectedMachine(machineIdListMaintenance.ToArray(), 
                            MaintenanceStatus.On);
                    }
                    else
                    {
                        ht.Add("maintenance", true);
                    }
                }

                SSCTableView machineListMaintenanceTable = CreateMachineListTableView();
                ht.Add("machinelisttable", machineListMaintenanceTable);
                SSCUtility.SaveDetailTableView(machineListMaintenanceTable, "portal-general-machinelisttable", true);
                break;
            default:
                break;
        }

        // Reached by every action except "regularlyupdate".
        Response.Write(JsonSerializer.GetInstance().ToJson(ht));
    }

    /// <summary>
    /// Create MachineListTable by selected PagingSortingTable
    /// </summary>
    /// <returns></returns>
    private SSCTableView CreateMachineListTableView()
    {
        // The eight columns match cases 0 through 7 in ConvertToCell. Any other column index
        // yields a null cell.
        MachineListTableModel model = new MachineListTableModel(8);
        // Resolves the page size from the request value against the
        // "GeneralTab.MachineList.PageSizes" setting.
        int pagesize = SSCUtility.GetCurrentPageSize(Request["machinepagesize"],
            "Portal", "GeneralTab.MachineList.PageSizes");

        // Get HostNode Id.
        string nodeId = Request["nodeId"];
        // The node's type and its GUID together decide which VM summaries the VM manager returns
        // for this tree node.
        ElementType nodeType = SSCUtility.GetTreeNodeTypeById(nodeId);

        // Get VM Manager.
        IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        VMSummary[] machineList = manager.EnumerateVMSummary(nodeType, SSCUtility.StringToGuid(nodeId));

        // Row IDs are built in the same order as machineList, so each row is keyed by its
        // summary's host identifier.
        string[] rowIdList = GetRowId(machineList);
        model.SetObjects(machineList, rowIdList);

        // Sorts on column 0, the host name column, before the table view is paged.
        model.Sort(0, true);
        SSCTableView table = SSCUtility.CreateSSCTableView(model, pagesize);
        return table;
    }

    private string[] GetRowId(VMSummary[] vmSummaryArray)
    {
        List<string> rowIdList = new List<string>();
        // Yields exactly one ID per summary. The code reads Host.Identifier without a null check.
        for (int counter = 0; counter < vmSummaryArray.Length; counter++)
        {
            string id = SSCUtility.GuidToString(vmSummaryArray[counter].Host.Identifier);
            rowIdList.Add(id);
        }
        return rowIdList.ToArray();
    }

    /// <summary>
    /// Maintenance the selected Machine.
    /// </summary>
    private void MaintenanceSelectedMachine(Guid[] machineId, MaintenanceStatus status)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Applies the given status to every GUID in one call.
        groupManager.SetMaintenanceMode(machineId, status);
    }

    /// <summary>
    /// Valid the machine is created from a VM Host.
    /// </summary>
    /// <returns></returns>
    private bool ValidateSelectedServerDefinition(string[] hostIdList, List<Guid> machineIdList)
    {
        // Equal lengths are the only test made. In host mode, a host with no machine makes the
        // GUID list shorter than the ID list.
        return hostIdList.Length == machineIdList.Count;
    }

    /// <summary>
    /// Get the Mahcine Id of the server definition.
    /// And validate the server status.
    /// </summary>
    /// <param name="selected">
    /// If ismachine parameter is true, Includes the machine's guid list(from table view).
    /// Else  the host's guid, eg:"00000000-0000-0000-0000-000000000001,00000000-0000-0000-0000-000000000002".
    /// </param>
    /// <returns></returns>
    private List<Guid> GetSelectedMachineIdAndValidateSelectedMachineStatus(string selected, MaintenanceStatus status, ref bool validStatusFlag)
    {
        string[] hostList = null;
        List<Guid> machineIdList = new List<Guid>();
        // Splits the comma-joined selection string into one ID per entry.
        hostList = SSCUtility.StringSplit(selected);
        bool isMachine = false;
        // A missing or empty "ismachine" value means host mode. Any present value must be a string
        // that bool.Parse accepts, or parsing throws.
        if (!string.IsNullOrEmpty(Request["ismachine"]))
        {
            isMachine = bool.Parse(Request["ismachine"]);
        }
        IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        foreach (string id in hostList)
        {
            // In machine mode the IDs are taken as machine GUIDs directly and no status check is
            // made, so the flag stays as the caller set it.
            if (isMachine)
            {
                machineIdList.Add(SSCUtility.StringToGuid(id));
            }
            else
            {
                Machine machine = manager.GetMachineOfServerDefinition(SSCUtility.StringToGuid(id));
                // Hosts with no machine add nothing to the list, which lets
                // ValidateSelectedServerDefinition detect them by count.
                if (machine != null)
                {
                    machineIdList.Add(machine.Identifier);
                    // Flags a machine already in the requested state. For On, a machine already On
                    // fails. For Off, any machine whose status is not On fails, because it is
                    // already off.
                    if ((status == MaintenanceStatus.On && machine.MaintenanceStatus == MaintenanceStatus.On) ||
                        (status == MaintenanceStatus.Off && machine.MaintenanceStatus != MaintenanceStatus.On))
                    {
                        validStatusFlag = false;
                    }
                }
            }
             
        }
        return machineIdList;
    }

    /// <summary>
    /// Refresh without click refresh bottom.
    /// </summary>
    /// <returns></returns>
    private Hashtable RegularlyUpdate()
    {
        string id = "portal-general-machinelisttable";
        // Rows of the page currently shown for the stored table. They decide whether a fresh table
        // is worth building.
        SSCTableRow[] rows = SSCUtility.GetCurrentPageRows(id);
        SSCUtility.GetDetailTableView(id);
        SSCTableView table = null;
        // When no rows are stored, the VM manager is not queried and a null table is passed on.
        if (rows != null && rows.Length > 0)
        {
            table = CreateMachineListTableView();
        }

        // Builds the refresh data from the stored ID, the fresh table (or null) and the current
        // page rows.
        return SSCUtility.GetAutoUpdateInfo(id, table, rows);
    }

    private class MachineListTableModel : SSCTableModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MachineListTableModel(int columnCount)
            : base(columnCount)
        {

        }

        /// <summary>
        /// Called once per object and column. The column number picks the builder, and the builders
        /// read only the pieces of the summary they need.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            VMSummary machineInfo = obj as VMSummary;
            // The "as" casts give null when a part has another type. Most builders fall back to an
            // empty text cell, but the host name and edit cells read host without a check.
            MachineDetail machineDetail = machineInfo.VMDetail as MachineDetail;
            ServerDefinition host = machineInfo.Host as ServerDefinition;
            ServiceProfile serviceProfile = machineInfo.ServiceProfile as ServiceProfile;

            SSCTableCell cell = null;

            switch (column)
            {
                case 0:
                    // Create host name Cell.
                    cell = CreateHostNameCell(host, machineDetail);
                    break;
                case 1:
                    // Create VM name Cell.
                    cell = CreateVMNameCell(machineDetail);
                    break;
                case 2:
                    // Create request type Cell.
                    cell = CreateRequestTypeCell(host);
                    break;
                case 3:
                    // Create summary status Cell.
                    cell = CreateSummaryStatusCell(host);
                    break;
                case 4:
                    // Create power status Cell.
                    cell = CreatePowerStatusCell(machineDetail);
                    break;
                case 5:
                    // Create start time Cell.
                    cell = CreateStartTimeCell(serviceProfile);
                    break;
                case 6:
                    // Create Owner Cell.
                    cell = CreateOwnerCell(serviceProfile);
                    break;
                case 7:
                    // Create edit Cell.
                    cell = CreateEditCell(host);
                    break;
                default:
                    break;
            }
            return cell;
        }

        /// <summary>
        /// Create a HostName Cell.
        /// </summary>
        /// <returns>Cell</returns>
        private SSCTableCell CreateHostNameCell(ServerDefinition host, MachineDetail machineDetail)
        {
            SSCTableCell cell = null;
            // Passes the machine to GetHostIcon only when it exists and has a non-empty
            // identifier. Otherwise it passes null.
            string machineIcon = MachineUtility.GetHostIcon(
                machineDetail != null && machineDetail.Machine != null && machineDetail.Machine.Identifier != Guid.Empty ?
                machineDetail.Machine : null);

            cell = SSCTableCell.CreateImageTextCell(host.HostName, machineIcon, host.HostName);

            cell.title = host.HostName;
            // Sorts on the displayed host name text.
            cell.SetSortValue(cell.text);

            return cell;
        }

        /// <summary>
        /// Create a VM Name Cell.
        /// </summary>
        /// <returns>Cell</returns>
        private SSCTableCell CreateVMNameCell(MachineDetail vmDetail)
        {
            SSCTableCell cell = null;
            // A link needs a machine with a name and a real identifier. Anything less gives an
            // empty cell that sorts as an empty string.
            if (vmDetail != null && vmDetail.Machine != null && !string.IsNullOrEmpty(vmDetail.Machine.Name)
                && vmDetail.Machine.Identifier != Guid.Empty)
            {
                string machineName = vmDetail.Machine.Name;
                // The link runs the page's openVMDetail script with the machine GUID as a string
                // argument.
                cell = SSCTableCell.CreateLinkCell(machineName,
                    "javascript:openVMDetail('" + SSCUtility.GuidToString(vmDetail.Machine.Identifier) + "')");
                cell.title = machineName;
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
            }

            cell.SetSortValue(cell.text);

            return cell;
        }

        /// <summary>
        /// Create RequestType Cell
        /// </summary>
        /// <param name="host">ServerDefinition</param>
        /// <returns></returns>
        private SSCTableCell CreateRequestTypeCell(ServerDefinition host)
        {
            SSCTableCell cell = null;

            if (host != null)
            {
                // Converts the host's raw request type into display text, which is used as the
                // cell text, tooltip and sort value.
                string requestType = MachineUtility.GetMachineRequestType(host.RequestType);
                cell = SSCTableCell.CreateTextCell(requestType);
                cell.title = requestType;
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
            }

            cell.SetSortValue(cell.text);

            return cell;

        }

        /// <summary>
        /// Create SummaryStatus Cell
        /// </summary>
        /// <param name="host">ServerDefinition</param>
        /// <returns></returns>
        private SSCTableCell CreateSummaryStatusCell(ServerDefinition host)
        {
            SSCTableCell cell = null;

            if (host != null)
            {
                // The status cell comes from MachineUtility. Its text is then used as the sort
                // value.
                cell = MachineUtility.CreateMachineRequestStatusCell(host.RequestStatus);
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
            }

            cell.SetSortValue(cell.text);

            return cell;

        }

        /// <summary>
        /// Create PowerStatus Cell
        /// </summary>
        /// <param name="vmDetail">VM Detail Info</param>
        /// <returns></returns>
        private SSCTableCell CreatePowerStatusCell(MachineDetail vmDetail)
        {
            SSCTableCell cell = null;

            // Requires the same real machine identifier as the VM name cell.
            if (vmDetail != null && vmDetail.Machine != null && vmDetail.Machine.Identifier != Guid.Empty)
            {
                cell = MachineUtility.CreateMachinePowerStatusCell(vmDetail.Machine);
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
                // A sort value is set here only for the empty cell.
                cell.SetSortValue(cell.text);
            }

            return cell;
        }

         /// <summary>
        /// Create StartTime Cell
        /// </summary>
        /// <param name="serviceProfile">ServiceProfile</param>
        /// <returns></returns>
        private SSCTableCell CreateStartTimeCell(ServiceProfile serviceProfile)
        {
            SSCTableCell cell = null;

            // ServiceStartDate is nullable. DateTime.MinValue and DateTime.MaxValue are also
            // treated as "no start date".
            if (serviceProfile != null && serviceProfile.ServiceStartDate != null
                && serviceProfile.ServiceStartDate != DateTime.MinValue && serviceProfile.ServiceStartDate != DateTime.MaxValue)
            {
                cell = new SSCTableCell();
                cell.type = "text";
                // Converts the stored value to local time and shows only year, month and day, for
                // example 2-digit month and day with slashes.
                string smalltime = serviceProfile.ServiceStartDate.Value.ToLocalTime().ToString("yyyy/MM/dd");
                cell.text = smalltime;
                cell.title = smalltime;
                // Sorts on the full date value rather than the shown text, so rows sort by actual
                // time rather than by string.
                cell.SetSortValue(serviceProfile.ServiceStartDate);

            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
                // A missing date sorts as DateTime.MinValue, which places it before any real date.
                cell.SetSortValue(DateTime.MinValue);
            }

            return cell;
        }

        /// <summary>
        /// Create Owner Cell
        /// </summary>
        /// <param name="serviceProfile">ServiceProfile</param>
        /// <returns></returns>
        private SSCTableCell CreateOwnerCell(ServiceProfile serviceProfile)
        {
            SSCTableCell cell = null;

            // An owner that is null or empty gives an empty cell, so all such rows sort together
            // on an empty string.
            if (serviceProfile != null && !string.IsNullOrEmpty(serviceProfile.Owner))
            {
                cell = SSCTableCell.CreateTextCell(serviceProfile.Owner);
                cell.title = serviceProfile.Owner;
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
            }
            cell.SetSortValue(cell.text);

            return cell;
        }

        /// <summary>
        /// Create an EditCell
        /// </summary>
        /// <returns></returns>
        private SSCTableCell CreateEditCell(ServerDefinition host)
        {
            SSCTableCell cell = null;
            // The edit link runs editServiceProfile with the host GUID.
            string operationUrl = "javascript:editServiceProfile('" + SSCUtility.GuidToString(host.Identifier) + "');";
            // The link has empty text and shows only the property image, with the Edit button
            // message as its label.
            cell = SSCTableCell.CreateImageLinkCell("", operationUrl,
                    Resources.Images.Img_Property, Resources.Messages.Button_Edit);

            // Sets the cell's css class to "center".
            cell.css = "center";

            return cell;
        }
    }
}
