/*
 * Builds a JSON reply describing one machine's access history at a revision chosen by the
 * "revision" request parameter. Page_Load first calls GetMachineHistory, which loads every history
 * entry for the "id" machine, adds a revision combobox and returns the matching entry. For action
 * "show" it then adds base and operation tables. CPU, memory, network and disk tables come from
 * that entry's machine profile, or a "MachineProfile" flag of "false" is added instead. All
 * helpers write into one shared Hashtable, and the nested table models turn history and profile
 * objects into rows or cells.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using log4net;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using Spring.Context;
using System.Collections.Generic;
using WebConsole.Web.Common.ControlUtility;
using WebConsole.Serialize.Fc;
using WebConsole.Web.AccessControl;
using WebConsole.Web.Common.Util;
using WebConsole.Web.EntityData;


public partial class Operating_Action_GroupTabAction_MachineHistoryDetailAction : SSCPage
{
    #region Constant

    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_GroupTabAction_MachineHistoryDetailAction).Name);

    #endregion

    #region Action

    protected void Page_Load(object sender, EventArgs e)
    {
        // Every helper adds its own key to this table. Hashtable.Add throws ArgumentException on a
        // duplicate key, so each key may be added only once per request.
        Hashtable serializerData = new Hashtable();      

        string action = Request["action"];
        
        // This runs before the switch on every request, whatever the action. The "history"
        // combobox and the revision lookup are produced even when the action is not "show".
        MachineAccessHistoryDetail data = GetMachineHistory(serializerData);

        switch (action)
        {
            case "show":
                // A null detail is passed on as null, and each Init method then substitutes a
                // default MachineAccessHistory. The base and operation tables are still emitted,
                // filled with default values.
                InitBaseInfoTable(serializerData, data == null ? null : data.MachineAccessHistory);
                InitOperationInfoTable(serializerData, data == null ? null : data.MachineAccessHistory);

                break;
        }

        // A null detail is treated as having no profile; GetMachineHistory returns null when "revision" is
        // missing, empty or matches no entry.
        if (data != null && data.MachineProfile != null)
        {
            InitCpuInfoTable(serializerData, data.MachineProfile.CpuProfile);
            InitMemoryInfoTable(serializerData, data.MachineProfile.MemoryProfile);
            serializerData.Add("network", initNetWorkInfoTable(data.MachineProfile.NetworkProfiles));
            serializerData.Add("disk", initDiskInfoTable(data.MachineProfile.StorageProfiles));
        }
        else
        {
            // The client receives the string "false", not a boolean. The "cpu", "memory",
            // "network" and "disk" keys are absent in this case.
            serializerData.Add("MachineProfile", "false");
        }

        // This echoes the raw "id" string as sent, not the parsed Guid.
        serializerData.Add("machineid", Request["id"]);

        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Fetches all access-history details for the single machine id. Indexing history[machineId]
    /// needs the manager to return an entry for that id, because a Dictionary indexer throws
    /// KeyNotFoundException otherwise. The combobox is added here, so any caller of this method
    /// also fills the "history" key.
    /// </summary>
    private MachineAccessHistoryDetail GetMachineHistory(Hashtable serializerData)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        Guid machineId = SSCUtility.StringToGuid(Request["id"]);
        Dictionary<Guid, MachineAccessHistoryDetail[]> history = machineManager.EnumerateMachineAccessHistoryDetailNotGather(true,true, new Guid[] { machineId });
        serializerData.Add("history", CreateHistoryListCombobox(history));

        MachineAccessHistoryDetail detail = null;
        foreach (MachineAccessHistoryDetail machi in history[machineId])
        {
            // The first entry whose Revision equals the parsed parameter wins, so duplicate
            // revisions resolve to the earliest in array order. For example, revision "3" selects
            // the first entry with Revision 3. int.Parse throws FormatException for a non-numeric
            // value, and an absent or empty parameter leaves detail null.
            if (!string.IsNullOrEmpty(Request["revision"]) && machi.MachineAccessHistory.Revision == int.Parse(Request["revision"]))
            {
                detail = machi;
                break;
            }
        }
        return detail;
    }

    /// <summary>
    /// Produces one menu item per history entry, with name, id and action all set to the revision
    /// number as text. A null or empty array yields a menu with no items.
    /// </summary>
    private SSCMenu CreateHistoryListCombobox(Dictionary<Guid, MachineAccessHistoryDetail[]> machines)
    {
        SSCMenu history = new SSCMenu();
        history.id = "historylistcombobox";
        MachineAccessHistoryDetail[] historystypes = machines[SSCUtility.StringToGuid(Request["id"])];
        if (historystypes != null && historystypes.Length > 0)
        {
            for (int i = 0; i < historystypes.Length; i++)
            {
                SSCMenuItem menu = new SSCMenuItem();
                menu.name = historystypes[i].MachineAccessHistory.Revision.ToString();
                menu.id = menu.name;
                menu.action = historystypes[i].MachineAccessHistory.Revision.ToString();
                // Selection uses string equality against the raw parameter, while
                // GetMachineHistory parses it as an int. A value such as "03" therefore matches
                // revision 3 there but marks no item as selected here.
                menu.selected = menu.id.Equals(Request["revision"]);
                history.Add(menu);
            }
        }
        return history;
    }

    /// <summary>
    /// 初始化基本信息。
    /// </summary> 
    private void InitBaseInfoTable(Hashtable serializerData, MachineAccessHistory history)
    {
        // A missing history becomes an empty MachineAccessHistory, so the "baseInformation" key is
        // always present with default field values.
        if (history == null)
        {
            history = new MachineAccessHistory();
        }

        // The model keeps the page so that its ConvertToRows can look up localized labels through
        // GetGlobalResourceObject.
        BaseInfoTableModel tableModel = new BaseInfoTableModel(this);
        tableModel.SetObject(history);
        SSCObjectTableView table = new SSCObjectTableView();
        table.tableModel = tableModel;
        serializerData.Add("baseInformation", table);
    }

    /// <summary>
    /// 初始化运行信息。
    /// </summary>
    private void InitOperationInfoTable(Hashtable serializerData, MachineAccessHistory history)
    {
        if (history == null)
        {
            // As with the base table, null is replaced by a default object so
            // "operationInformation" always gets a table.
            history = new MachineAccessHistory();
        }

        OperationInfoTableModel tableModel = new OperationInfoTableModel(this);
        tableModel.SetObject(history);
        SSCObjectTableView table = new SSCObjectTableView();
        table.tableModel = tableModel;
        serializerData.Add("operationInformation", table);
    }

    /// <summary>
    /// 初始化CPU信息。
    /// </summary>
    private void InitCpuInfoTable(Hashtable serializerData, ResourceAllocationBase cpuProfile)
    {
        if (cpuProfile == null)
        {
            // A null CPU profile yields a table built from a default ResourceAllocationBase, not a
            // missing "cpu" key.
            cpuProfile = new ResourceAllocationBase();
        }

        CpuInfoTableModel tableModel = new CpuInfoTableModel(this);
        tableModel.SetObject(cpuProfile);
        SSCObjectTableView table = new SSCObjectTableView();
        table.tableModel = tableModel;
        serializerData.Add("cpu", table);
    }

    /// <summary>
    /// 初始化Memory信息
    /// </summary>
    private void InitMemoryInfoTable(Hashtable serializerData, ResourceAllocationBase memoryProfile)
    {
        if (memoryProfile == null)
        {
            // As in InitCpuInfoTable, null becomes a default allocation so the "memory" key is
            // still filled.
            memoryProfile = new ResourceAllocationBase();
        }

        MemoryInfoTableModel tableModel = new MemoryInfoTableModel(this);
        tableModel.SetObject(memoryProfile);
        SSCObjectTableView table = new SSCObjectTableView();
        table.tableModel = tableModel;
        serializerData.Add("memory", table);
    }    

    /// <summary>
    /// 初始化网络信息。
    /// </summary>
    private SSCTableView initNetWorkInfoTable(NetworkProfile[] networkProfiles)
    {
        // Returns null rather than an empty table, so Page_Load still adds the "network" key, but
        // with a null value.
        if (networkProfiles == null)
        {
            return null;
        }
        // The column count of 5 must match cases 0 to 4 in NetWorkInfoTableModel.ConvertToCell.
        // Any other column index yields a null cell.
        NetWorkInfoTableModel tableModel = new NetWorkInfoTableModel(5);
        tableModel.SetObjects(networkProfiles);
        // Rows are sorted on column 0, the interface index, before the view is created.
        tableModel.Sort(0, true);
        SSCTableView table = SSCUtility.CreateSSCTableView(tableModel);
        // The view is passed to SaveDetailTableView under the name "networktable"; the disk table
        // uses "tesktable".
        SSCUtility.SaveDetailTableView(table, "networktable");
        return table;
    }

    /// <summary>
    /// 初始化磁盘信息。
    /// </summary>
    private SSCTableView initDiskInfoTable(StorageProfile[] diskProfiles)
    {
        // Null storage profiles give a null "disk" value, mirroring initNetWorkInfoTable.
        if (diskProfiles == null)
        {
            return null;
        }
        // Five columns, matching cases 0 to 4 of DiskInfoTableModel.ConvertToCell. The sort is on
        // column 0, the disk name.
        DiskInfoTableModel tableModel = new DiskInfoTableModel(5);
        tableModel.SetObjects(diskProfiles);
        tableModel.Sort(0, true);
        SSCTableView table = SSCUtility.CreateSSCTableView(tableModel);
        SSCUtility.SaveDetailTableView(table, "tesktable");
        return table;
    }
    #endregion

    #region Table Model
    /// <summary>
    /// Turns one MachineAccessHistory into nine label and value rows: name, uuid, entry time,
    /// revision start and end, group path, resource pool, and service start and end. Labels come
    /// from the "Messages" global resource.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {

        private SSCPage page;
        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> rows = new List<SSCTableRow>();
           
            // The "as" cast yields null for any other type, and the first property access would
            // then throw NullReferenceException. Only the first row passes column widths, 40% and
            // 60%. A Guid.Empty uuid renders as an empty string, and any other value as upper-case
            // hex.
            MachineAccessHistory tableObj = obj as MachineAccessHistory;

            //名称
            SSCTableRow row0 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_Name").ToString(), tableObj.MachineName, "40%", "60%");
            rows.Add(row0);
            //uuid
            SSCTableRow row1 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_Uuid").ToString(), tableObj.MachineUuid == Guid.Empty ? "" : tableObj.MachineUuid.ToString().ToUpper());
            rows.Add(row1);
            //登录时刻
            SSCTableRow row2 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_EnterTime").ToString(), tableObj.Entry);
            rows.Add(row2);   
            //历史开始时刻
            SSCTableRow row3 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_HistoryStartTime").ToString(), tableObj.RevisionStart);
            rows.Add(row3);
            //历史结束时刻
            SSCTableRow row4 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_HistoryFinishTime").ToString(), tableObj.RevisionEnd);
            rows.Add(row4);

            //所属操作组
            SSCTableRow row5 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_RunningGroup").ToString(), tableObj.GroupPath);
            rows.Add(row5);
            //所属资源池
            SSCTableRow row6 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_ResourcePool").ToString(), tableObj.ResourcePoolName);
            rows.Add(row6);
            //服务开始时刻
            SSCTableRow row7 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_SubStartTime").ToString(), tableObj.ServiceStart);
            rows.Add(row7);
            //服务结束时刻
            SSCTableRow row8 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_SubFinishTime").ToString(), tableObj.ServiceEnd);
            rows.Add(row8);

            return rows.ToArray();

        }

    }

    /// <summary>
    /// Produces seven date rows from MachineAccessHistory timestamps, then four rows built from
    /// minute counts.
    /// </summary>
    private class OperationInfoTableModel : SSCObjectTableModel
    {

        private SSCPage page;
        public OperationInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> rows = new List<SSCTableRow>();

            // Each minute count goes through TimeSpan.FromMinutes before SSCUtility.GetBootTime
            // formats it as text. For example, RevisionPowerOnMinutes of 90 becomes a TimeSpan of
            // 1 hour 30 minutes.
            MachineAccessHistory tableObj = obj as MachineAccessHistory;

            //电源投入时刻
            SSCTableRow row0 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_StartTime").ToString(), tableObj.PowerOn);
            rows.Add(row0);
            //电源切断时刻
            SSCTableRow row1 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_StopTime").ToString(), tableObj.PowerOff);
            rows.Add(row1);
            //暂停时刻
            SSCTableRow row2 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_SuspendTime").ToString(), tableObj.Suspend);
            rows.Add(row2);
            //运转投入时刻
            SSCTableRow row3 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_OperEnterDateTime").ToString(), tableObj.Running);
            rows.Add(row3);
            //运转解除时刻
            SSCTableRow row4 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_OperReleaseTime").ToString(), tableObj.Pool);
            rows.Add(row4);
            //再构筑时刻
            SSCTableRow row5 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_ReconstructTime").ToString(), tableObj.Reconstruct);
            rows.Add(row5);
            //收集软件时刻
            SSCTableRow row6 = SSCTableRow.CreateDateRow(page.GetGlobalResourceObject("Messages", "Text_CollectSoftTime").ToString(), tableObj.CollectSoftware);
            rows.Add(row6);

            //变更点电源投入时刻
            SSCTableRow row7 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_Virtual_StartTime").ToString(), SSCUtility.GetBootTime(TimeSpan.FromMinutes(tableObj.RevisionPowerOnMinutes)));
            rows.Add(row7);
            //变更点运转投入时刻
            SSCTableRow row8 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_OperEnterTime").ToString(), SSCUtility.GetBootTime(TimeSpan.FromMinutes(tableObj.RevisionRunningMinutes)));
            rows.Add(row8);
            //电源投入时刻累计
            SSCTableRow row9 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_Vitrual_StartCumulativeOnTime").ToString(), SSCUtility.GetBootTime(TimeSpan.FromMinutes(tableObj.TotalPowerOnMinutes)));
            rows.Add(row9);
            //运转投入时刻累计
            SSCTableRow row10 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_OperCumulativeEnterTime").ToString(), SSCUtility.GetBootTime(TimeSpan.FromMinutes(tableObj.TotalRunningMinutes)));
            rows.Add(row10);

            return rows.ToArray();

        }

    }

    /// <summary>
    /// Renders CPU allocation as four rows: count, share, reservation and limit.
    /// </summary>
    private class CpuInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        public CpuInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> rows = new List<SSCTableRow>();
            
            // Reservation and Limit are concatenated with the MHz unit text, so a Reservation of
            // 500 shows as "500" followed by that unit. Count and share are plain ToString values.
            ResourceAllocationBase tableObj = obj as ResourceAllocationBase;
            //cpu个数
            SSCTableRow row0 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_CPUCount").ToString(), tableObj.VirtualQuantity.ToString(), "50%", "50%");
            rows.Add(row0);
            //cpu比例
            SSCTableRow row1 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_CPUShare").ToString(), tableObj.Weight.ToString());
            rows.Add(row1);
            //cpu预留
            SSCTableRow row2 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_CPUReservation").ToString(), tableObj.Reservation + Resources.Messages.Text_Unit_MHz);
            rows.Add(row2);
            //cpu限制
            SSCTableRow row3 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_CPULimit").ToString(), tableObj.Limit + Resources.Messages.Text_Unit_MHz);
            rows.Add(row3);
            return rows.ToArray();
        }
    }

    /// <summary>
    /// Same row layout as CpuInfoTableModel, but size, reservation and limit are suffixed with the
    /// MB unit text.
    /// </summary>
    private class MemoryInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        public MemoryInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> rows = new List<SSCTableRow>();
            

            ResourceAllocationBase tableObj = obj as ResourceAllocationBase;
            //内存大小
            SSCTableRow row0 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_MemorySize").ToString(), tableObj.VirtualQuantity + Resources.Messages.Text_Unit_MB, "50%", "50%");
            rows.Add(row0);
            //内存比例
            SSCTableRow row1 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_MemoryShare").ToString(), tableObj.Weight.ToString());
            rows.Add(row1);
            //内存预留
            SSCTableRow row2 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_MemoryReservation").ToString(), tableObj.Reservation + Resources.Messages.Text_Unit_MB);
            rows.Add(row2);
            //内存限制
            SSCTableRow row3 = SSCTableRow.CreatTextRow(page.GetGlobalResourceObject("Messages", "Text_MemoryLimit").ToString(), tableObj.Limit + Resources.Messages.Text_Unit_MB);
            rows.Add(row3);
            return rows.ToArray();
        }
    }

    /// <summary>
    /// Builds one cell per column index 0 to 4 for a NetworkProfile: index, name, connected device,
    /// address and connection state. Each cell gets a sort value so that Sort(0, true) in
    /// initNetWorkInfoTable can order rows.
    /// </summary>
    private class NetWorkInfoTableModel : SSCTableModel
    {
        public NetWorkInfoTableModel(int columnCount) :base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;

           
            // This is a direct cast, so a non-NetworkProfile object throws InvalidCastException
            // instead of giving null.
            NetworkProfile tableObj = (NetworkProfile)obj;
            switch (column)
            {
                case 0:
                    cell = SSCTableCell.CreateNumberCell(tableObj.IndexId.ToString());
                    cell.SetSortValue(cell.text);
                    break;
                case 1:
                    cell = SSCTableCell.CreateTextCell(tableObj.Name);
                    cell.SetSortValue(cell.text);
                    break;
                case 2:
                    cell = SSCTableCell.CreateTextCell(tableObj.ConnectedDevice);
                    cell.SetSortValue(cell.text);
                    break;
                case 3:
                    cell = SSCTableCell.CreateTextCell(tableObj.Address);
                    cell.SetSortValue(tableObj.Address);
                    break;
                case 4:
                    // ActiveState picks between the localized connection and disconnection texts.
                    // The chosen text doubles as the sort value.
                    if (tableObj.ActiveState)
                    {
                        cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_NetworkProfile_Connection);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_NetworkProfile_Disconnection);
                    }
                    cell.SetSortValue(cell.text);
                    break;
            }
            return cell;
        }
    }

    /// <summary>
    /// Builds cells for a StorageProfile: name, scaled size, location, disk type text and raw type.
    /// </summary>
    private class DiskInfoTableModel : SSCTableModel
    {
        public DiskInfoTableModel(int columnCount) : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;


            StorageProfile tableObj = (StorageProfile)obj;
            switch (column)
            {
                case 0:
                    cell = SSCTableCell.CreateTextCell(tableObj.Name, tableObj.Name);
                    cell.SetSortValue(cell.text);
                    break;
                case 1:
                    // The division is done in floating point, so a Size of 2048 gives 2.0,
                    // displayed as "2.00" through the F2 format. The sort value is the unrounded
                    // double, so rows sort numerically rather than by their text.
                    double size = tableObj.Size / 1024.0;

                    cell = SSCTableCell.CreateNumberCell(size.ToString("F2"));
                    cell.SetSortValue(size);
                    break;
                case 2:
                    cell = SSCTableCell.CreateTextCell(tableObj.Location);
                    cell.SetSortValue(cell.text);
                    break;
                case 3:
                    // The display text for DiskType comes from MachineUtility.GetDiskTypeText and
                    // is reused as the sort value.
                    string diskTypeText = MachineUtility.GetDiskTypeText(tableObj.DiskType);
                    cell = SSCTableCell.CreateTextCell(diskTypeText, diskTypeText);
                    cell.SetSortValue(cell.text);
                    break;
                case 4:
                    // Column 4 shows the Type value's default ToString output.
                    cell = SSCTableCell.CreateTextCell(tableObj.Type.ToString());
                    cell.SetSortValue(cell.text);
                    break;
            }
            return cell;
        }
    }
    #endregion
}
