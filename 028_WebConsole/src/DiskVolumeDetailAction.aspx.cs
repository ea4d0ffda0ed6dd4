/*
 * Answers requests for a disk volume detail view and its attached machines, choosing its work from
 * the "action" request value. Every branch adds its results to the shared serializerData table,
 * which is written once as JSON. Some actions (shared status, release, register, topology, volume
 * error reset, and maintenance requests that fail validation) write their JSON and return early.
 * All other paths, including "show", the machine actions and an unknown or missing action,
 * continue to build the machine list table for the volume and add it before the JSON is written.
 * Machine and storage work is passed to manager objects that are looked up by interface name.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using log4net;
using WebConsole.Business;
using WebConsole.Serialize;
using System.Collections;
using System.Web.UI;
using WebConsole.Web.Util;
using System.Collections.Generic;
using Resources;


public partial class Resource_Storage_Action_DiskVolumeDetailAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Storage_Action_DiskVolumeDetailAction).Name);
    /// <summary>
    /// Holds every value for the response of one request. Hashtable.Add throws on a duplicate key,
    /// so each key can be added at most once per request. For example, "sharedflag" is added either
    /// in "show" or inside ChangeSharedStatus, never both.
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    protected void Page_Load(object sender, EventArgs e)
    {
        // An action that matches no case, or no action at all, reaches the default case and only
        // gets the machine list built below.
        string action = Request["action"];
        switch (action)
        {
            case "show":
                // "show" reads the volume from the "id" value. The disk array table reads a
                // separate "diskarrayid" value inside InitDiskArrayTable.
                DiskVolume diskVolume = GetdiskVolume(SSCUtility.StringToGuid(Request["id"]));
                // The last argument is the link given to the volume's own node, and it is a
                // javascript no-op.
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], diskVolume.Name, "javascript:return void(0);"));
                serializerData.Add("baseinformationtable", InitBaseInfoTable(diskVolume));
                serializerData.Add("diskarraytable", InitDiskArrayTable());
                // Uses the same "Resource" and "Storage.Machine.PageSizes" keys as
                // GetCurrentPageSize below, so the combo box and the machine table agree on the
                // page size.
                serializerData.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", Request["maxRow"], "Resource", "Storage.Machine.PageSizes"));
                serializerData.Add("sharedflag", diskVolume.SharedFlag);
                serializerData.Add("managedstatus", diskVolume.ManagedStatus);
                serializerData.Add("eventhistorytable", StorageUtility.InitEventHistoryListTable(WebConsole.Web.Util.SSCUtility.StringToGuid(Request["id"]), ElementType.DiskVolume));
                break;
            case "jobreset":
                JobReset(WebConsole.Web.Util.SSCUtility.StringToGuidArray(Request["selected"]));
                break;
            case "errorreset":
                ErrorReset(SSCUtility.StringToGuidArray(Request["selected"]));
                break;
            case "rebootmachine":
                RebootSelectedMachine(WebConsole.Web.Util.SSCUtility.StringToGuidArray(Request["selected"]));
                break;
            case "suspendmachine":
                SuspendSelectedMachine(WebConsole.Web.Util.SSCUtility.StringToGuidArray(Request["selected"]));
                break;
            case "poweron":
                StartupSelectedMachine(WebConsole.Web.Util.SSCUtility.StringToGuidArray(Request["selected"]));
                break;
            case "poweroff":
                ShutdownSelectedMachine(WebConsole.Web.Util.SSCUtility.StringToGuidArray(Request["selected"]));
                break;
            case "refreshMachine":
                RefreshMachine();
                break;
            case "maintenance":
                // Turning maintenance on is refused when any selected machine is already in
                // maintenance. The reply is then only "maintenance":"true", with no machine list,
                // and nothing is changed.
                if (ValidateSelectedMachineStatus(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.On))
                {
                    MaintenanceSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.On);
                }
                else
                {
                    serializerData.Add("maintenance", "true");
                    Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                    return;
                }
                break;
            case "ignore":
                // Turning maintenance off is refused when any selected machine is not currently in
                // maintenance. It gives the same early "maintenance":"true" reply.
                if (!ValidateSelectedMachineStatus(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.Off))
                {
                    serializerData.Add("maintenance", "true");
                    Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                    return;
                }
                MaintenanceSelectedMachine(SSCUtility.StringToGuidArray(Request["selected"]), MaintenanceStatus.Off);
                break;
            case "changesharedstatus":
                // ChangeSharedStatus adds "sharedflag" to this table itself. The volume it returns
                // is queried after the change, so the management status and base table show the
                // new state.
                DiskVolume diskvolume = ChangeSharedStatus(serializerData);
                serializerData.Add("managedstatus", diskvolume.ManagedStatus);
                serializerData.Add("baseinformationtable", InitBaseInfoTable(diskvolume));
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            case "releasediskvolume":
                ReleaseDiskVolume();
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            case "registerdiskvolume":
                RegisterDiskVolume();
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            case "integratedtopology":
                // When the request comes from the topology view, it also gets the volume's shared
                // flag, node path and management status. Otherwise only the topology is returned.
                if (Request["from"] == "topology")
                {
                    DiskVolume volume = GetdiskVolume(SSCUtility.StringToGuid(Request["id"]));
                    serializerData.Add("sharedflag", volume.SharedFlag);
                    serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], volume.Name, "javascript:return void(0);"));
                    serializerData.Add("managedstatus", volume.ManagedStatus);
                }
                Guid diskVolumeIdentifier = WebConsole.Web.Util.SSCUtility.StringToGuid(Request["id"]);
                serializerData.Add("sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology(diskVolumeIdentifier, IntegratedTopologyNodeType.DiskVolume));
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            case "errorresetdiskvolume":
                ErrorResetDiskVolume();
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            default:
                break;
        }
        // Reads the page size from "maxRow" under the same settings keys as the page size combo
        // box.
        int maxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Storage.Machine.PageSizes");
        SSCTableView view = CreateMachineViewListView(maxRow);
        serializerData.Add("machinelisttable", view);
        // Saved under the same name as its JSON key, "machinelisttable".
        SSCUtility.SaveDetailTableView(view, "machinelisttable");
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Looks up the storage manager and returns the volume it reports for the given id.
    /// </summary>
    private DiskVolume GetdiskVolume(Guid diskVolumeIdentifier)
    {
        IStorageManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        DiskVolume diskVolume = manager.QueryDiskVolume(diskVolumeIdentifier);
        return diskVolume;
    }

    /// <summary>
    /// Builds the disk array detail table from the "diskarrayid" request value. DiskArrayTableModel
    /// turns that array into rows.
    /// </summary>
    private SSCObjectTableView InitDiskArrayTable()
    {
        IStorageManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        DiskArray diskArray = manager.QueryDiskArray(SSCUtility.StringToGuid(Request["diskarrayid"]));
        DiskArrayTableModel tableModel = new DiskArrayTableModel();
        tableModel.SetObject(diskArray);
        return new SSCObjectTableView() { tableModel = tableModel };
    }

    /// <summary>
    /// Wraps the volume in BaseInfoTableModel, which lays out its name, serial, size, number,
    /// shared state, statuses and tag.
    /// </summary>
    private SSCObjectTableView InitBaseInfoTable(DiskVolume diskVolume)
    {
        BaseInfoTableModel tableModel = new BaseInfoTableModel();
        tableModel.SetObject(diskVolume);
        return new SSCObjectTableView() { tableModel = tableModel };
    }

    private SSCTableView CreateMachineViewListView(int maxRow)
    {
        IStorageManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        // Lists the machines attached to the volume named by the "id" request value.
        MachineDetail[] machineDetails = manager.EnumerateMachineDetailByDiskVolumeId(SSCUtility.StringToGuid(Request["id"]));

        // Six columns, matching cases 0 to 5 in MachineTableModel.ConvertToCell: name, type,
        // summary status, power status, host and HBA address.
        MachineTableModel tableModel = new MachineTableModel(6);
        // Row ids and checkbox flags are built from the same array in the same order, so index i
        // of each belongs to machineDetails[i].
        tableModel.SetObjects(machineDetails, GetMachineRowIds(machineDetails), GetCheckboxStatus(machineDetails));
        // Sorts on column 0, the machine name. That column's sort value is the cell text, and it
        // is empty for dummy rows.
        tableModel.Sort(0, true);

        return SSCUtility.CreateSSCTableView(tableModel, maxRow); 
    }

    /// <summary>
    /// Gives one row id per entry. An entry without a machine gets the string form of Guid.Empty,
    /// so all such rows share that id.
    /// </summary>
    private string[] GetMachineRowIds(MachineDetail[] machineDetails)
    {
        string[] rowIds = new string[machineDetails.Length];
        for (int i = 0; i < machineDetails.Length; i++)
        {
            if (machineDetails[i].Machine != null)
            {
                rowIds[i] = SSCUtility.GuidToString(machineDetails[i].Machine.Identifier);
            }
            else
            {
                rowIds[i] = SSCUtility.GuidToString(Guid.Empty);
            }
        }
        return rowIds;
    }

    /// <summary>
    /// Sets true exactly for the rows that MachineTableModel treats as dummy, meaning no machine or
    /// an empty machine identifier. For example, details [machine X, no machine] give [false,
    /// true].
    /// </summary>
    private bool[] GetCheckboxStatus(MachineDetail[] machineDetails)
    {
        bool[] status = new bool[machineDetails.Length];
        for (int i = 0; i < machineDetails.Length; i++)
        {
            if (machineDetails[i].Machine != null && machineDetails[i].Machine.Identifier != Guid.Empty)
            {
                status[i] = false;
            }
            else
            {
                status[i] = true;
            }
        }
        return status;
    }

    /// <summary>
    /// Lays out one disk array as label and value rows for the detail table.
    /// </summary>
    private class DiskArrayTableModel : SSCObjectTableModel
    {
        public DiskArrayTableModel() : base() { }

        /// <summary>
        /// Returns nine rows in this order: name, serial, connection status, type, number,
        /// management, summary, hardware and operational status.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            DiskArray diskArray = obj as DiskArray;
            SSCTableRow nameRow = CreateNameRow(diskArray);

            SSCTableRow serialRow = SSCTableRow.CreatTextRow(Messages.Text_SerialNumber, diskArray.SerialNumber);
            // The connection status text comes from the array's hardware status, the same field
            // shown by the hardware status row below.
            SSCTableRow connStatusRow = SSCTableRow.CreatTextRow(Messages.Text_ConnStatus, MachineUtility.GetHardwareStatusOfMachine(diskArray.HardwareStatus));
            SSCTableRow typeRow = SSCTableRow.CreatTextRow(Messages.Text_Type2, diskArray.Type);
            SSCTableRow numberRow = SSCTableRow.CreatTextRow(Messages.Text_Number, diskArray.Number);

            List<SSCTableCell> cells = new List<SSCTableCell>();
            SSCTableCell manageCell = SSCTableCell.CreateTextCell(Messages.Text_ManagementStatus);
            cells.Add(manageCell);
            SSCTableCell manageCell1 = SSCUtility.CreateResourceManageStatusCell(diskArray.ManagedSubStatus, diskArray.ManagedStatus);
            cells.Add(manageCell1);
            SSCTableRow manageRow = SSCUtility.CreateSSCTableRow(cells);


            SSCTableCell sumCell = SSCTableCell.CreateTextCell(Messages.Text_SummaryStatus);
            cells.Add(sumCell);
            SSCTableCell sumCell1 = SSCUtility.CreateSummaryStatusCell(diskArray.SummaryStatus);
            cells.Add(sumCell1);
            SSCTableRow sumRow = SSCUtility.CreateSSCTableRow(cells);

            SSCTableCell hardCell = SSCTableCell.CreateTextCell(Messages.Text_HardwareStatus);
            cells.Add(hardCell);
            SSCTableCell hardCell1 = SSCUtility.CreateHardwareStatusCell(diskArray.HardwareStatus);
            cells.Add(hardCell1);
            SSCTableRow hardRow = SSCUtility.CreateSSCTableRow(cells);

            SSCTableCell statusCell = SSCTableCell.CreateTextCell(Messages.Text_OperationalStatus);
            cells.Add(statusCell);
            SSCTableCell statusCell1 = SSCUtility.CreateOperationalStatusCell(diskArray.OperationalStatus);
            cells.Add(statusCell1);
            SSCTableRow statusRow = SSCUtility.CreateSSCTableRow(cells);


            return new SSCTableRow[] { nameRow,
                serialRow,connStatusRow,typeRow,numberRow,manageRow,sumRow,hardRow,statusRow };
        }

        /// <summary>
        /// The name value is a link that opens the array's detail view. The identifier is formatted
        /// with "N", which gives 32 hex digits without hyphens.
        /// </summary>
        private SSCTableRow CreateNameRow(DiskArray diskArray)
        {
            SSCTableCell nameCell = SSCTableCell.CreateTextCell(Messages.Text_Name);
            // Clears the widths of both cells.
            nameCell.width = null;
            string actionName = "javascript:openDetailView('" + diskArray.Identifier.ToString("N") + "','',true);";
            SSCTableCell colonCell = SSCTableCell.CreateLinkCell(diskArray.Name, actionName);
            colonCell.width = null;

            // The row is made with a count of 1, but its cells are then set to a two-cell array of
            // label and link.
            SSCTableRow row = new SSCTableRow(1);
            row.cells = new SSCTableCell[] { nameCell, colonCell };

            return row;
        }
    }

    /// <summary>
    /// Lays out the volume's basic information. It gives eight rows, or nine when an extended
    /// unique id is present.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        public BaseInfoTableModel() : base() { }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            DiskVolume diskVolume = obj as DiskVolume;
            SSCTableRow sscNameRow = SSCTableRow.CreatTextRow(Messages.Text_Name, diskVolume.Name);

            // Size is treated as megabytes. From 1024 it is shown in gigabytes with the "f"
            // format, otherwise as whole megabytes. For example, 1536 becomes "1.50GB" under a
            // culture with two default decimals, and 512 becomes "512MB".
            float mbSize = diskVolume.Size;
            string actualSize = (diskVolume.Size) >= 1024 ? string.Format("{0:f}", (mbSize / 1024)) + "GB" : diskVolume.Size + "MB";
            SSCTableRow sscSizeRow = SSCTableRow.CreatTextRow(Messages.Text_Size, actualSize);
            SSCTableRow sscNumberRow = SSCTableRow.CreatTextRow(Messages.Text_Number, "" + diskVolume.Number);

            string sscSharedString = diskVolume.SharedFlag ? Messages.Text_Shared : Messages.Text_UnShared;
            SSCTableRow sscSharedRow = SSCTableRow.CreatTextRow(Messages.Text_ShareStatus, sscSharedString);

            List<SSCTableCell> sscStatusCell = new List<SSCTableCell>();
            SSCTableCell sscManageCell = SSCTableCell.CreateTextCell(Messages.Text_ManagementStatus);
            sscStatusCell.Add(sscManageCell);
            SSCTableCell sscManageCell1 = SSCUtility.CreateResourceManageStatusCell(diskVolume.ManagedSubStatus, diskVolume.ManagedStatus);
            sscStatusCell.Add(sscManageCell1);
            SSCTableRow sscStatusRow = SSCUtility.CreateSSCTableRow(sscStatusCell);

            SSCTableCell sscHardwareCell = SSCTableCell.CreateTextCell(Messages.Text_HardwareStatus);
            sscStatusCell.Add(sscHardwareCell);
            SSCTableCell sscHardwareCell1 = SSCUtility.CreateHardwareStatusCell(diskVolume.HardwareStatus);
            sscStatusCell.Add(sscHardwareCell1);
            SSCTableRow sscHardwareRow = SSCUtility.CreateSSCTableRow(sscStatusCell);

            SSCTableRow sscTagRow = SSCTableRow.CreatTextRow(Messages.Text_Tag, diskVolume.Tag);
            // cells[1] is the value cell. Its title is also set to the tag text.
            sscTagRow.cells[1].title = diskVolume.Tag;

            // Without an extended unique id, the unique id is shown under the plain serial number
            // label.
            if (string.IsNullOrEmpty(diskVolume.ExtendedUniqueId))
            {
                SSCTableRow sscSerialRow = SSCTableRow.CreatTextRow(Messages.Text_SerialNumber, diskVolume.UniqueId);

                return new SSCTableRow[] { sscNameRow, sscSerialRow, sscSizeRow,
                                    sscNumberRow, sscSharedRow, sscStatusRow, sscHardwareRow, sscTagRow };
            }
            else
            {
                // With an extended unique id, two serial rows appear: the unique id under the eui
                // label and the extended id under the naa label.
                SSCTableRow sscSerialRow = SSCTableRow.CreatTextRow(Messages.Text_SerialNumber_eui, diskVolume.UniqueId);
                SSCTableRow sscSerialRow1 = SSCTableRow.CreatTextRow(Messages.Text_SerialNumber_naa, diskVolume.ExtendedUniqueId);

                return new SSCTableRow[] { sscNameRow, sscSerialRow, sscSerialRow1, sscSizeRow, sscNumberRow, sscSharedRow, sscStatusRow, sscHardwareRow, sscTagRow };
            }
        }
    }

    /// <summary>
    /// Turns each MachineDetail into the cells of the six-column machine list.
    /// </summary>
    private class MachineTableModel : SSCTableModel
    {
        public MachineTableModel(int columnCount) : base(columnCount) { }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            MachineDetail machine = obj as MachineDetail;
            bool isDummy = false;
            // A row is a dummy when it has no machine or an empty identifier, the same test as
            // GetCheckboxStatus. Dummy rows get empty text in every column except column 4.
            if (machine.Machine != null && machine.Machine.Identifier != Guid.Empty)
            {
                isDummy = false;
            }
            else {
                isDummy = true;
            }
            switch (column)
            {
                case 0:
                    {
                        if (isDummy)
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue(cell.text);
                        }
                        else
                        {
                            // The name cell links to the machine's selected action URL, built from
                            // its identifier.
                            string actionUrl = WebConsole.Web.Util.SSCUtility.GetActionSelectedUrlByGuid(machine.Machine.Identifier);
                            cell = MachineUtility.CreateMachineNameImageLinkCell(machine.Machine, actionUrl);
                            cell.SetSortValue(cell.text);
                        }
                    }
                    break;
                case 1:
                    {
                        if (isDummy)
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue(cell.text);
                        }
                        else
                        {
                            cell = MachineUtility.CreateMachineTypeCell(machine.Machine);
                            cell.SetSortValue(cell.text);
                        }
                    }
                    break;
                case 2:
                    {
                        if (isDummy)
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue(cell.text);
                        }
                        else
                        {
                            cell = MachineUtility.CreateMachineSummaryStatusCell(machine.Machine);
                            cell.SetSortValue(cell.text);
                        }
                    }
                    break;
                case 3:
                    {
                        if (isDummy)
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue(cell.text);
                        }
                        else
                        {
                            cell = MachineUtility.CreateMachinePowerStatusCell(machine.Machine);
                            cell.SetSortValue(cell.text);
                        }
                    }
                    break;
                case 4:
                    {
                        // The host column does not depend on isDummy. It is a link only when a
                        // host name exists and the extended parameters hold
                        // "ServerDefinitionIdentifier". Otherwise it is empty text.
                        if (!string.IsNullOrEmpty(machine.HostName) && machine.ExtendedParameters.ContainsKey("ServerDefinitionIdentifier"))
                        {
                            Guid hostId = WebConsole.Web.Util.SSCUtility.StringToGuid(machine.ExtendedParameters["ServerDefinitionIdentifier"]);
                            // The link switches to the "Operating" perspective and opens the host
                            // detail. It passes the host id and owner group id, both formatted
                            // with "N".
                            string action = "javascript:changePerspectiveAndOpenDetailView('" + "Operating" + "','" + machine.OwnerGroupId.ToString("N") + "', openHostDetailView, true, {hostId:'" + hostId.ToString("N") + "', groupId:'" + machine.OwnerGroupId.ToString("N") + "'})";
                            cell = SSCTableCell.CreateLinkCell(machine.HostName, action);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                        }
                        cell.SetSortValue(cell.text);
                    }
                    break;
                case 5:
                    {
                        if (isDummy)
                        {
                            cell = SSCTableCell.CreateTextCell("");
                            cell.SetSortValue(cell.text);
                        }
                        else
                        {
                            // CreateHBAAddressCell sets its own sort value from the full address
                            // string.
                            cell = CreateHBAAddressCell(machine);
                        }
                        break;
                    }
            }
            // A column outside 0 to 5 matches no case and returns null.
            return cell;
        }
        /// <summary>
        /// The "HBAAddress" value is read as a comma-separated list. Each trimmed part becomes a
        /// text cell followed by a breakLine cell. For example, "X, Y" gives [X, break, Y, break].
        /// With no such key the string is empty, and Split then gives one empty part, [empty,
        /// break].
        /// </summary>
        private SSCTableCell CreateHBAAddressCell(MachineDetail machine)
        {
            string str = "";
            if (machine.ExtendedParameters.ContainsKey("HBAAddress"))
            {
                str = machine.ExtendedParameters["HBAAddress"];
            }
            SSCTableCell cell = new SSCTableCell();
            cell.type = "container";
            // The container's title and sort value keep the full, unsplit string.
            cell.title = str;
            cell.SetSortValue(str);
            List<SSCTableCell> cells = new List<SSCTableCell>();
            foreach (string partial in str.Split(','))
            {
                SSCTableCell partialCell = SSCTableCell.CreateTextCell(partial.Trim());
                cells.Add(partialCell);
                SSCTableCell breakLine = new SSCTableCell();
                breakLine.type = "breakLine";
                cells.Add(breakLine);
            }
            cell.cells = cells.ToArray();
            return cell;
        }
    }
    /// <summary>
    /// Reads the "selected" ids itself and asks for a refresh only when at least one id is present.
    /// </summary>
    private void RefreshMachine()
    {
        Guid[] machineId = WebConsole.Web.Util.SSCUtility.StringToGuidArray(Request["selected"]);
        if (machineId != null && machineId.Length > 0)
        {
            IMachineManager machineMgr = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            // Requests collection of the machine basic sets at default priority. The last argument
            // is passed as true.
            machineMgr.RefreshMachine(machineId, CollectTargetMap.MachineBasicSets, CollectPriority.Default, true);
        }
    }

    /// <summary>
    /// Resets the execution status of the selected machines through the group manager.
    /// </summary>
    private void JobReset(Guid[] machineId)
    {
        IGroupManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        manager.ResetExecuteStatus(machineId);
    }
    /// <summary>
    /// Resets the hardware status of the selected machines through the group manager.
    /// </summary>
    private void ErrorReset(Guid[] machineId)
    {
        IGroupManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        manager.ResetHardwareStatus(machineId);
    }
    /// <summary>
    /// Reboots all selected machines in one manager call.
    /// </summary>
    private void RebootSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = WebConsole.Web.Util.SSCUtility.GetManagerByType
                                            (typeof(IMachineManager).Name) as IMachineManager;
        machineManager.RebootMachine(machineId);
    }

    /// <summary>
    /// Suspends all selected machines in one manager call.
    /// </summary>
    private void SuspendSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = WebConsole.Web.Util.SSCUtility.GetManagerByType
                                            (typeof(IMachineManager).Name) as IMachineManager;
        machineManager.SuspendMachine(machineId);
    }
    /// <summary>
    /// Powers on all selected machines in one manager call.
    /// </summary>
    private void StartupSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = WebConsole.Web.Util.SSCUtility.GetManagerByType
                                            (typeof(IMachineManager).Name) as IMachineManager;
        machineManager.StartupMachine(machineId);
    }
    /// <summary>
    /// Powers off all selected machines in one manager call.
    /// </summary>
    private void ShutdownSelectedMachine(Guid[] machineId)
    {
        IMachineManager machineManager = WebConsole.Web.Util.SSCUtility.GetManagerByType
                                            (typeof(IMachineManager).Name) as IMachineManager;
        machineManager.ShutdownMachine(machineId);
    }

    /// <summary>
    /// Returns false when any known selected machine conflicts with the requested status. Ids the
    /// manager returns no machine for are skipped. With no machines found, it returns true.
    /// </summary>
    private bool ValidateSelectedMachineStatus(Guid[] machineIdList, MaintenanceStatus status)
    {
        List<Machine> machineList = new List<Machine>();
        IMachineManager machineMgr = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        foreach (Guid machineId in machineIdList)
        {
            Machine m = machineMgr.QueryMachine(machineId);
            if (m != null)
            {
                machineList.Add(m);
            }
        }
        for (int i = 0; i < machineList.Count; i++)
        {
            // For On, a machine already On conflicts. For Off, a machine not currently On
            // conflicts. For example, asking for Off with machines [On, Off] fails on the second
            // machine.
            if (status == MaintenanceStatus.On && machineList[i].MaintenanceStatus == MaintenanceStatus.On
                || (status == MaintenanceStatus.Off && machineList[i].MaintenanceStatus != MaintenanceStatus.On))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Sets the maintenance mode of all selected machines at once through the group manager.
    /// </summary>
    private void MaintenanceSelectedMachine(Guid[] machineId, MaintenanceStatus status)
    {
        IGroupManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        manager.SetMaintenanceMode(machineId, status);
    }
    /// <summary>
    /// The parameter is the page's serializerData table, which Page_Load passes in.
    /// </summary>
    private DiskVolume ChangeSharedStatus(Hashtable serializerData)
    {
        Guid diskVolumeId = SSCUtility.StringToGuid(Request["id"]);
        IStorageManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        // Only the exact value "unShared" clears the flag. Any other value, including a missing
        // one, sets the volume shared.
        if (Request["sharedStatus"] == "unShared")
        {
            manager.ChangeDiskVolumeSharedFlag(false, new Guid[] { diskVolumeId });
            serializerData.Add("sharedflag", false);
        }
        else
        {
            manager.ChangeDiskVolumeSharedFlag(true, new Guid[] { diskVolumeId });
            serializerData.Add("sharedflag", true);
        }
        // Queried again after the change, so the returned volume reflects the new flag.
        return manager.QueryDiskVolume(diskVolumeId);
    }

    /// <summary>
    /// Sets the volume named by "id" back to the Discovered managed status.
    /// </summary>
    private void ReleaseDiskVolume()
    {
        IStorageManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        manager.ChangeDiskVolumeManagedStatus(ManagedStatus.Discovered, new Guid[] { WebConsole.Web.Util.SSCUtility.StringToGuid(Request["id"]) });
    }

    /// <summary>
    /// Sets the volume named by "id" to the Managed status.
    /// </summary>
    private void RegisterDiskVolume()
    {
        IStorageManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        manager.ChangeDiskVolumeManagedStatus(ManagedStatus.Managed, new Guid[] { WebConsole.Web.Util.SSCUtility.StringToGuid(Request["id"]) });
    }

    /// <summary>
    /// Resets the hardware status of the volume named by "id" through the custom object manager,
    /// using the DiskVolume element type.
    /// </summary>
    private void ErrorResetDiskVolume()
    {
        ICustomObjectManager manager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(ICustomObjectManager).Name) as ICustomObjectManager;
        Guid requestId = SSCUtility.StringToGuid(Request["id"]);
        Guid[] id = new Guid[] { requestId };
        manager.ResetObjectHardwareStatus(id, ElementType.DiskVolume);
    }
}
