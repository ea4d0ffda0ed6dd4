/*
 * Answers an AJAX-style request with JSON describing a paged, sortable table of virtual machine
 * performance figures for one tree node. Page_Load dispatches on the "action" parameter and, for
 * "show", calls CreateMachineListTableView. That method asks the IVMManager for a
 * machine-detail-to-summary dictionary and wraps each pair in a VMPerformanceInfo. The rows go
 * into a MachineListTableModel, whose ConvertToCell turns each row and column index into a display
 * cell with a title and a sort value. The finished view is both saved and serialized into the
 * response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using WebConsole.Serialize;
using WebConsole.Business;
using log4net;
using log4net.Config;
using ZenvoNor;
using WebConsole.Business.Exception;
using WebConsole.Web.Util;
using System.Web.SessionState;
using ZenvoNor.Model;

public class Portal_Action_PortalMainPageTabAction_PortalPerformanceInfoAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable data = new Hashtable();
        // Any action other than "show" leaves the Hashtable empty, so an empty object is
        // serialized.
        string action = Request["action"];
        switch (action)
        {
            case "show":
                SSCTableView machineListTableView = CreateMachineListTableView();
                data.Add("machinelisttable", machineListTableView);
                data.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", null, "Portal", "PerformanceTab.MachineList.PageSizes"));
                // The same view returned to the client is also stored under the fixed key
                // "portal-performance-machinelisttable".
                SSCUtility.SaveDetailTableView(machineListTableView, "portal-performance-machinelisttable");
                break;
            default:
                break;
        }
        
        Response.Write(JsonSerializer.GetInstance().ToJson(data));
    }

    /// <summary>
    /// Table model for the seven machine-list columns; it keeps the owning page only so that cells
    /// can read that page's local resource format strings.
    /// </summary>
    private class MachineListTableModel : SSCTableModel
    {
        private SSCPage page;

        public MachineListTableModel(SSCPage page, int columnCount)
            : base(columnCount)
        {
            this.page = page;
        }


        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            VMPerformanceInfo vmPerformance = obj as VMPerformanceInfo;

            // These three format strings are read from the page's resources again for every cell,
            // whichever column is asked for.
            String Format_F0_MHz = page.GetLocalResourceObject("Text_Format_F0_MHz") as String;
            String Format_F0 = page.GetLocalResourceObject("Text_Format_F0") as String;
            String Format_F0_MB = page.GetLocalResourceObject("Text_Format_F0_MB") as String;

            // Columns 0 to 6 match the seven columns passed to the constructor; any other index
            // returns a null cell.
            switch (column)
            {
                case 0:
                    cell = CreateHostNameCell(vmPerformance);
                    break;
                case 1:
                    cell = CreateVMNameCell(vmPerformance);
                    break;
                case 2:
                    cell = CreateUptimeCell(vmPerformance);
                    break;
                case 3:
                    cell = CreateCpuUsageCell(vmPerformance, Format_F0, Format_F0_MHz);
                    break;
                case 4:
                    cell = CreateMemorySizeCell(vmPerformance, Format_F0_MB);
                    break;
                case 5:
                    cell = CreateMemoryUsageCell(vmPerformance, Format_F0, Format_F0_MB);
                    break;
                case 6:
                    cell = CreateIpAddressCell(vmPerformance);
                    break;

            }
            return cell;
        }
        /// <summary>
        /// Reads MachineDetail.HostName with no null checks, and sorts by the displayed text.
        /// </summary>
        private SSCTableCell CreateHostNameCell(VMPerformanceInfo vmPerformance)
        {
            SSCTableCell cell = null;
            cell = SSCTableCell.CreateTextCell(vmPerformance.MachineDetail.HostName);
            cell.title = vmPerformance.MachineDetail.HostName; 
            cell.SetSortValue(cell.text);
            return cell;
        }

        private SSCTableCell CreateVMNameCell(VMPerformanceInfo vmPerformance)
        {
            SSCTableCell cell = null;
            if (vmPerformance != null && vmPerformance.MachineDetail != null
                && vmPerformance.MachineDetail.Machine != null && !string.IsNullOrEmpty(vmPerformance.MachineDetail.Machine.Name))
            {
                String vmName = vmPerformance.MachineDetail.Machine.Name;
                // The link runs the client-side openVMDetail function with the machine's GUID
                // turned into a string, the same string used as the row id.
                cell = SSCTableCell.CreateLinkCell(vmName, "javascript:openVMDetail('" + SSCUtility.GuidToString(vmPerformance.MachineDetail.Machine.Identifier) + "')");
                cell.title = vmName;
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
            }
            cell.SetSortValue(cell.text);
            return cell;
        }
        private SSCTableCell CreateUptimeCell(VMPerformanceInfo vmPerformance)
        {
            SSCTableCell cell = null;
            if (vmPerformance != null && vmPerformance.MachineSummary != null
                && vmPerformance.MachineSummary.MachineBasic != null)
            {
                // Shows the uptime formatted by GetTimeSpan but sorts by the raw Uptime value;
                // column 2 also gets a TimeSpanCompare comparator in CreateMachineListTableView.
                cell = SSCTableCell.CreateNumberCell(SSCUtility.GetTimeSpan(vmPerformance.MachineSummary.MachineBasic.Uptime));
                cell.title = SSCUtility.GetTimeSpan(vmPerformance.MachineSummary.MachineBasic.Uptime);
                cell.SetSortValue(vmPerformance.MachineSummary.MachineBasic.Uptime);
            }
            else
            {
                cell = SSCTableCell.CreateNumberCell(string.Empty);
                cell.SetSortValue(cell.text);
            }
            return cell;
            
        }
        private SSCTableCell CreateCpuUsageCell(VMPerformanceInfo vmPerformance, String Format_F0, String Format_F0_MHz)
        {
            SSCTableCell cell = null;
            // NaN in either the percentage or the MHz value counts as no data, so the cell is
            // never built from a partial reading.
            if (vmPerformance != null && vmPerformance.MachineSummary != null
                && vmPerformance.MachineSummary.QuickStats != null
                && !Single.IsNaN(vmPerformance.MachineSummary.QuickStats.CpuUsage)
                && !Single.IsNaN(vmPerformance.MachineSummary.QuickStats.CpuUsageMHz))
            {
                // Progress cell: percentage text from Format_F0, the constant 50, and the MHz text
                // from Format_F0_MHz.
                cell = SSCTableCell.CreateProgressCell(
                        string.Format(Format_F0, vmPerformance.MachineSummary.QuickStats.CpuUsage), 50,
                        string.Format(Format_F0_MHz, vmPerformance.MachineSummary.QuickStats.CpuUsageMHz));
                cell.title = string.Format(Format_F0_MHz, vmPerformance.MachineSummary.QuickStats.CpuUsageMHz);
                // Sorts by absolute MHz rather than by percentage.
                cell.SetSortValue(vmPerformance.MachineSummary.QuickStats.CpuUsageMHz);
            }
            else
            {
                cell = SSCTableCell.CreateNumberCell(string.Empty);
                // -1f sorts below any non-negative MHz reading, which keeps rows with no data
                // together at one end.
                cell.SetSortValue(-1f);
            }
            return cell;

        }
        private SSCTableCell CreateMemorySizeCell(VMPerformanceInfo vmPerformance, String Format_F0_MB)
        {
            SSCTableCell cell = null;
            if (vmPerformance != null && vmPerformance.MachineSummary != null
                && vmPerformance.MachineSummary.Memory != null)
            {
                cell = SSCTableCell.CreateTextCell(string.Format(Format_F0_MB, vmPerformance.MachineSummary.Memory.VirtualQuantity));
                cell.title = string.Format(Format_F0_MB, vmPerformance.MachineSummary.Memory.VirtualQuantity);
                // The "right" css class right-aligns the size, as for a numeric column, even
                // though this is a text cell.
                cell.css = "right";
                cell.SetSortValue(vmPerformance.MachineSummary.Memory.VirtualQuantity);
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
                // Unlike the other columns' float fallback, this one uses the integer -1.
                cell.SetSortValue(-1);
            }
            return cell;
        }
        private SSCTableCell CreateMemoryUsageCell(VMPerformanceInfo vmPerformance, String Format_F0, String Format_F0_MB)
        {
            SSCTableCell cell = null;
            // As with CPU usage, NaN in either memory figure sends the row to the empty fallback.
            if (vmPerformance != null && vmPerformance.MachineSummary != null
                && vmPerformance.MachineSummary.QuickStats != null
                && !Single.IsNaN(vmPerformance.MachineSummary.QuickStats.MemoryUsage)
                && !Single.IsNaN(vmPerformance.MachineSummary.QuickStats.MemoryUsageMB))
            {
                cell = SSCTableCell.CreateProgressCell(
                        string.Format(Format_F0, vmPerformance.MachineSummary.QuickStats.MemoryUsage), 50,
                        string.Format(Format_F0_MB, vmPerformance.MachineSummary.QuickStats.MemoryUsageMB));
                cell.title = string.Format(Format_F0_MB, vmPerformance.MachineSummary.QuickStats.MemoryUsageMB);
                // Sorts by absolute MB used rather than by percentage.
                cell.SetSortValue(vmPerformance.MachineSummary.QuickStats.MemoryUsageMB);
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
                cell.SetSortValue(-1f);
            }
            return cell;

        }
        private SSCTableCell CreateIpAddressCell(VMPerformanceInfo vmPerformance)
        {
            SSCTableCell cell = null;
            if (vmPerformance != null && vmPerformance.MachineSummary != null
                && vmPerformance.MachineSummary.IPAddresses != null
                && vmPerformance.MachineSummary.IPAddresses.Length > 0)
            {
                // Joins every address with commas and no spaces, so two addresses a and b display
                // as "a,b".
                String ipAddress = vmPerformance.MachineSummary.IPAddresses[0].ToString();
                for (int i = 1; i < vmPerformance.MachineSummary.IPAddresses.Length; i++)
                {
                    ipAddress = ipAddress + "," + vmPerformance.MachineSummary.IPAddresses[i].ToString();
                }
                cell = SSCTableCell.CreateTextCell(ipAddress);
                cell.title = ipAddress;
                // Sorts on the first address only; column 6 compares these through
                // IPAddressComparator.
                cell.SetSortValue(vmPerformance.MachineSummary.IPAddresses[0]);
            }
            else
            {
                cell = SSCTableCell.CreateTextCell(string.Empty);
                cell.SetSortValue(cell.text);
            }
            return cell;

        }       
    }
    private SSCTableView CreateMachineListTableView()
    {
        
        // Page size is read from the "Portal" settings under
        // "PerformanceTab.MachineList.PageSizes", the same key used for the page size combo box in
        // Page_Load.
        int pageSize = SSCUtility.GetCurrentPageSize(null, "Portal", "PerformanceTab.MachineList.PageSizes");
        MachineListTableModel model = new MachineListTableModel(this, 7);

        String nodeId = Request["nodeId"];
        // The nodeId request parameter supplies both the node type and, as a GUID, the node passed
        // to EnumerateVMPerformanceInfo.
        ElementType nodeType = SSCUtility.GetTreeNodeTypeById(nodeId);
        IVMManager vMManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // The manager is looked up by the interface's type name and cast with "as", so a lookup
        // that returns some other type yields null here.
        Dictionary<MachineDetail, MachineSummary> vmPerformancesDic = vMManager.EnumerateVMPerformanceInfo(nodeType, SSCUtility.StringToGuid(nodeId));
        
       
        VMPerformanceInfo[] vmPerformanceInfoArray = GetVMPerformanceInfo(vmPerformancesDic);
        // Row ids are built from the same array in the same order, so id i belongs to object i.
        model.SetObjects(vmPerformanceInfoArray, GetRowId(vmPerformanceInfoArray));
        // Sorts by column 0 (host name) before the view is built; the order then no longer depends
        // on dictionary enumeration.
        model.Sort(0, true);

        SSCTableView tableView = SSCUtility.CreateSSCTableView(model, pageSize);
        // The row sorter is attached after the initial sort; only columns 2 and 6 get custom
        // comparators, and the other columns have none set here.
        SSCTableRowSorter rowSorter = new SSCTableRowSorter();
        rowSorter.SetModel(tableView.tableModel);
        rowSorter.SetComparator(new TimeSpanCompare(), 2);
        rowSorter.SetComparator(new IPAddressComparator(), 6);
        tableView.tableModel.SetSorter(rowSorter);
        return tableView;
    }

    /// <summary>
    /// Returns one id per row, the machine GUID as a string; it reads
    /// MachineDetail.Machine.Identifier without null checks.
    /// </summary>
    private string[] GetRowId(VMPerformanceInfo[] vmPerformanceInfoArray)
    {
        List<string> rowIds = new List<string>();
        for (int i = 0; i < vmPerformanceInfoArray.Length; i++)
        {
            String rowId = SSCUtility.GuidToString(vmPerformanceInfoArray[i].MachineDetail.Machine.Identifier);
            rowIds.Add(rowId);
        }

        return rowIds.ToArray();
    }

    /// <summary>
    /// Each dictionary entry becomes one row object. A null summary is replaced by an empty
    /// MachineSummary, so the cell builders always see a non-null summary and fall back on their
    /// own inner null checks, such as QuickStats or Memory being null.
    /// </summary>
    private VMPerformanceInfo[] GetVMPerformanceInfo(Dictionary<MachineDetail, MachineSummary> vmPerformancesDic)
    {
        List<VMPerformanceInfo> vmPerformanceInfoList = new List<VMPerformanceInfo>();
        foreach (MachineDetail machineDetail in vmPerformancesDic.Keys)
        {
            VMPerformanceInfo vmPerformanceInfo = new VMPerformanceInfo();
            vmPerformanceInfo.MachineDetail = machineDetail;
            if (vmPerformancesDic[machineDetail] != null)
            {
                vmPerformanceInfo.MachineSummary = vmPerformancesDic[machineDetail];
            }
            else
            {
                vmPerformanceInfo.MachineSummary = new MachineSummary();
            }
            vmPerformanceInfoList.Add(vmPerformanceInfo);
        }

        
        return vmPerformanceInfoList.ToArray();
    }
    
    private static readonly ILog logger = LogManager.GetLogger(typeof(Portal_Action_PortalMainPageTabAction_PortalPerformanceInfoAction).Name);
    
    
    /// <summary>
    /// Row object for the table model, pairing one machine's detail with its summary so that every
    /// column builder receives both.
    /// </summary>
    private class VMPerformanceInfo
    {
        private MachineDetail MachineDetailField;

        private MachineSummary MachineSummaryField;

        public MachineDetail MachineDetail
        {
            get
            {
                return this.MachineDetailField;
            }
            set
            {
                this.MachineDetailField = value;
            }
        }

        public MachineSummary MachineSummary
        {
            get
            {
                return this.MachineSummaryField;
            }
            set
            {
                this.MachineSummaryField = value;
            }
        }
    }
}
