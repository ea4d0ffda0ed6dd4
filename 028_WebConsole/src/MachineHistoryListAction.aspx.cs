/*
 * Returns the access history of one physical machine as JSON for a group tab. Page_Load first
 * loads history details through GetData. GetData takes the machine id from the "id" request value,
 * or, when "frompage" is "hostdetail", treats that id as a server definition and looks up its
 * machine. GetMachineHistory flattens the details into one array, which feeds two tables. The base
 * information table (name, UUID, entry time) is added only for the "show" action, together with a
 * page-size selector. The paged history table is added on every request, and its view is also
 * saved under "historyListTable".
 */
using System;
using System.Collections;
using System.Web;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using log4net;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.Collections.Generic;
using WebConsole.Serialize.BarChart;
using System.Drawing.Text;

public partial class Operating_Action_GroupTabAction_MachineHistoryListAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_GroupTabAction_MachineHistoryListAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();

        string action = Request["action"];

        // Loaded once before the switch, so the base table and the history table read the same
        // data.
        Dictionary<Guid, MachineAccessHistoryDetail[]> historys = this.GetData();

        switch (action)
        {
            case "show":
                serializerData.Add("historyListPageSize", SSCUtility.CreatePageSizeSelectComboBox("historyListPageSizeCombox", null, "Operting", "GroupTab.MachineHistoryList.PageSizes"));
                InitBaseInfoTable(serializerData, historys);
                break;

        }
        serializerData.Add("machineDetails", initHistoryListTable(historys));
        this.Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private Dictionary<Guid, MachineAccessHistoryDetail[]> GetData()
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        List<Guid> machineIds = new List<Guid>();
        // The literal is compared first, so a missing "frompage" value simply yields false and
        // takes the else branch.
        if ("hostdetail".Equals(Request["frompage"]))
        {
            Guid id = SSCUtility.StringToGuid(Request["id"]);
            Machine machine = manager.GetMachineByServerDefinitionId(id);

            // If no machine belongs to the server definition, the id list stays empty and the
            // history lookup receives an empty array.
            if (machine != null)
            {
                machineIds.Add(machine.Identifier);
            }
        }
        else
        {
            Guid id = SSCUtility.StringToGuid(Request["id"]);
            machineIds.Add(id);
        }

        // 物理服务器履历数据
        Dictionary<Guid, MachineAccessHistoryDetail[]> historys = manager.
            EnumerateMachineAccessHistoryDetailNotGather(true, true, machineIds.ToArray());
        return historys;
    }

    private void InitBaseInfoTable(Hashtable serializerData, Dictionary<Guid, MachineAccessHistoryDetail[]> historys)
    {
        // The last entry of the flattened array is shown. With one machine, that is the last
        // detail in the order the manager returned them.
        MachineAccessHistory[] machines = GetMachineHistory(historys);
        BaseInfoTableModel baseInfoTableModel = new BaseInfoTableModel(this as SSCPage);

        if (machines != null && machines.Length > 0)
        {
            baseInfoTableModel.SetObject(machines[machines.Length - 1]);
        }
        else
        {
            // GetMachineHistory always returns an array, so this branch passes an empty array.
            // ConvertToRows casts it with "as", gets null, and every row shows a blank value.
            baseInfoTableModel.SetObject(machines);
        }
        SSCObjectTableView baseInfoTable = new SSCObjectTableView();
        baseInfoTable.tableModel = baseInfoTableModel;
        serializerData.Add("baseInformation", baseInfoTable);
    }

    private SSCTableView initHistoryListTable(Dictionary<Guid, MachineAccessHistoryDetail[]> historys)
    {
        //每页数量
        int pageSize = SSCUtility.GetCurrentPageSize(null, "Operting", "GroupTab.MachineHistoryList.PageSizes");
        
        MachineAccessHistory[] machines = GetMachineHistory(historys);

        //machine稼动历史表
        HistoryListTableModel tableModel = new HistoryListTableModel(5, Request["viewpage"]);
        // Five columns match the five cases in HistoryListTableModel.ConvertToCell. Sort(0, true)
        // orders rows by column 0, whose sort value is the revision number.
        tableModel.SetObjects(machines);
        tableModel.Sort(0, true);

        SSCTableView tableView = SSCUtility.CreateSSCTableView(tableModel, pageSize);
        SSCUtility.SaveDetailTableView(tableView, "historyListTable");
        return tableView;
    }

    /// <summary>
    /// Collects the MachineAccessHistory of every detail for every machine and skips null or empty
    /// arrays. For example, two machines with 3 and 2 details give 5 entries.
    /// </summary>
    private MachineAccessHistory[] GetMachineHistory(Dictionary<Guid, MachineAccessHistoryDetail[]> historys)
    {

         //machine稼动历史数据项
        List<MachineAccessHistory> machines = new List<MachineAccessHistory>();
        foreach (MachineAccessHistoryDetail[] detail in historys.Values)
        {
            if (detail != null && detail.Length > 0)
            {
                for (int i = 0; i < detail.Length; i++)
                {
                    machines.Add(detail[i].MachineAccessHistory);
                }
            }
        }

        return machines.ToArray();
    }


    /// <summary>
    /// 物理服务器稼动履历表格基本信息模型
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// Kept so ConvertToRows can read localized labels from the "Messages" global resource.
        /// </summary>
        private SSCPage page;
        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> rows = new List<SSCTableRow>();

            // A null history leaves every value blank: an empty name, an empty UUID and a null
            // date.
            MachineAccessHistory history = obj as MachineAccessHistory;
            SSCTableRow r1 = SSCTableRow.CreatTextRow
                ((String)page.GetGlobalResourceObject("Messages", "Text_Name"),
                   history == null ? "" : history.MachineName,
                   "30%", "70%");
            rows.Add(r1);
            SSCTableRow r2 = SSCTableRow.CreatTextRow
                ((String)page.GetGlobalResourceObject("Messages", "Text_Uuid"),
                history != null && Guid.Empty != history.MachineUuid ? history.MachineUuid.ToString().ToUpper() : "");
            rows.Add(r2);
            SSCTableRow r5 = SSCTableRow.CreateDateRow
                ((String)page.GetGlobalResourceObject("Messages", "Text_EnterTime"),
                history == null? null : history.Entry);
            rows.Add(r5);
            return rows.ToArray();
        }
    }

    /// <summary>
    /// 物理服务器稼动履历表格
    /// </summary>
    private class HistoryListTableModel : SSCTableModel
    {
        private String viewpage;


        public HistoryListTableModel(int columnCount, String viewpage)
            : base(columnCount){
            this.viewpage = viewpage;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            // This is a direct cast, so every object given to SetObjects must be a
            // MachineAccessHistory.
            MachineAccessHistory history = (MachineAccessHistory)obj;
            
            switch (column)
            {
                case 0:
                    cell = SSCTableCell
                            .CreateNumberCell(history.Revision.ToString());
                    cell.SetSortValue(history.Revision);
                    break;
                case 1:
                    cell = SSCTableCell
                            .CreateDateTimeCell(history.RevisionStart);
                    // Sorts by tick count, so start times compare in time order rather than by
                    // their displayed text.
                    cell.SetSortValue(history.RevisionStart.Value.Ticks);
                    break;

                case 2:
                    // The same formatted power-on duration is passed as both arguments, while
                    // sorting uses the raw minute count. For example, 90 minutes becomes a
                    // TimeSpan of 1:30 before formatting.
                    cell = SSCTableCell
                            .CreateTextCell(SSCUtility.GetBootTime(TimeSpan.FromMinutes(history.RevisionPowerOnMinutes)), SSCUtility.GetBootTime(TimeSpan.FromMinutes(history.RevisionPowerOnMinutes)));
                    cell.SetSortValue(history.RevisionPowerOnMinutes);
                    break;
                case 3:
                    cell = SSCTableCell
                            .CreateTextCell(SSCUtility.GetBootTime(TimeSpan.FromMinutes(history.RevisionRunningMinutes)), SSCUtility.GetBootTime(TimeSpan.FromMinutes(history.RevisionRunningMinutes)));
                    cell.SetSortValue(history.RevisionRunningMinutes);
                    break;
                case 4:
                    
                    // Builds an openTabPage call that opens the history detail page for this
                    // machine and revision, with identical parameters and actionParameters. The id
                    // uses the "N" format (32 hex digits, no hyphens). viewpage comes from the
                    // request and sits inside single quotes, so it is JavaScript-string encoded.
                    String href = "javascript:openTabPage('Operating/GroupTab/MachineHistoryDetail.aspx','Operating/Action/GroupTabAction/MachineHistoryDetailAction.aspx',{parameters:{'action':'show','pagefrom' : 'machinelist','id':'"
                     + history.MachineId.ToString("N") + "','revision':'" + history.Revision + "', 'viewpage':'" + HttpUtility.JavaScriptStringEncode(viewpage) + "'},actionParameters:{'action':'show','pagefrom' : 'machinelist','id':'"
                     + history.MachineId.ToString("N") + "','revision':'" + history.Revision + "', 'viewpage':'" + HttpUtility.JavaScriptStringEncode(viewpage) + "'}})";
                    cell = SSCTableCell
                            .CreateImageLinkCell(
                            null,
                            href,
                            Resources.Images.Img_Property,
                            Resources.Messages.Text_LogLevel_Detail);
                    cell.css = "center";
                    break;
            }
            return cell;
        }
    }

}
