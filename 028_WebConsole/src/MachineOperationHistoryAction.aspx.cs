/*
 * Returns a paged JSON table with one row per machine, showing each machine's latest access
 * history entry. Page_Load adds a page-size selector only for the "show" action, then always adds
 * the table. initMachineListTable gets machine ids from GetMachineIds, either from the virtual
 * machines under a portal tree node or from the running machines of a server group. It loads their
 * history details and reduces each machine's details to the last one, keeping a row id alongside.
 * Each row links to that machine's history list and to the detail of its revision.
 */
using System;
using System.Collections;
using System.Web;
using log4net;
using WebConsole.Serialize;
using System.Collections.Generic;
using WebConsole.Serialize.BarChart;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Web.Util;
using Resources;
using ZenvoNor;
using ZenvoNor.UniversalConnector;

public partial class Operating_Action_GroupTabAction_MachineOperationHistoryAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_GroupTabAction_MachineOperationHistoryAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();

        string action = Request["action"];
        switch (action)
        {
            case "show":
                serializerData.Add("machineListPageSize", SSCUtility.CreatePageSizeSelectComboBox("machineListPageSizeCombox", null, "Operting", "GroupTab.MachineOperationHistory.PageSizes"));

                break;

        }

        serializerData.Add("machineHistorys", initMachineListTable());
        this.Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private SSCTableView initMachineListTable()
    {
        //每页数量
        int pageSize = SSCUtility.GetCurrentPageSize(null, "Operting", "GroupTab.MachineOperationHistory.PageSizes");
        Guid[] machineIds = this.GetMachineIds();

        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        //机械稼动数据项
        Dictionary<Guid, MachineAccessHistoryDetail[]> historyDetails = manager.EnumerateMachineAccessHistoryDetailNotGather(true, false, machineIds);

        //页上显示machine的id
        List<string> rowIds = new List<string>();
        // rowIds is filled in the same loop as the returned array, so index i in both refers to
        // the same machine; both go to SetObjects together.
        MachineAccessHistory[] historys = GetMachineHistory(historyDetails, ref rowIds);

        //machine稼动历史表
        MachineListTableModel tableModel = new MachineListTableModel(6, Request["viewpage"]);
       
        // Six columns match the six cases in ConvertToCell. Sort(0, true) orders rows by column 0,
        // whose sort value is the machine name text.
        tableModel.SetObjects(historys, rowIds.ToArray());
        tableModel.Sort(0, true);

        SSCTableView tableView = SSCUtility.CreateSSCTableView(tableModel, pageSize);
        SSCUtility.SaveDetailTableView(tableView, "machineListTable");
        return tableView;
    }

    private Guid[] GetMachineIds()
    {
        List<Guid> machineIds = new List<Guid>();
        // When viewpage is "Portal", "id" names a tree node whose type is resolved from the id,
        // and machines are found through its virtual machines. Any other value, including none,
        // treats "id" as a server group id.
        if ("Portal".Equals(Request["viewpage"]))
        {
            string id = Request["id"];
            ElementType type = SSCUtility.GetTreeNodeTypeById(id);
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            VMSummary[] summary = manager.EnumerateVMSummary(type, SSCUtility.StringToGuid(id));
            foreach (VMSummary vm in summary)
            {
                // Virtual machines without a detail or without a host machine are skipped.
                if (vm.VMDetail != null && vm.VMDetail.Machine != null)
                {
                    machineIds.Add(vm.VMDetail.Machine.Identifier);
                }
            }
        }
        else
        {
            // Only the running machines of the server group are listed.
            IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            // 检索物理服务器
            MachineCollection machineCollection =
                manager.EnumerateRunningMachineByServerGroupId(
                SSCUtility.StringToGuid(Request["id"])
                );

            foreach (Machine machine in machineCollection)
            {
                machineIds.Add(machine.Identifier);
            }
        }
        
        return machineIds.ToArray();
    }

    /// <summary>
    /// 解析machine数据
    /// </summary>
    private MachineAccessHistory[] GetMachineHistory(Dictionary<Guid, MachineAccessHistoryDetail[]> machines, ref List<string> rowIds)
    {
        // Only the last detail of each machine is kept; for example, three details yield the one
        // at index 2. The machine id in "N" format becomes the row id, the same format the links
        // use.
        List<MachineAccessHistory> historys = new List<MachineAccessHistory>();
        foreach (MachineAccessHistoryDetail[] detail in machines.Values)
        {
            if (detail != null && detail.Length > 0)
            {
                historys.Add(detail[detail.Length - 1].MachineAccessHistory);
                rowIds.Add(detail[detail.Length - 1].MachineAccessHistory.MachineId.ToString("N"));
            }
        }

        return historys.ToArray();
    }

    /// <summary>
    /// Machine稼动History 表格
    /// </summary>
    private class MachineListTableModel : SSCTableModel
    {
        private String viewpage;

        public MachineListTableModel(int columnCount, String viewpage): base(columnCount)
        {
            this.viewpage = viewpage;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            MachineAccessHistory history = (MachineAccessHistory)obj;

            switch (column)
            {
                case 0:
                    // Opens this machine's history list tab. No "frompage" is sent, so
                    // MachineHistoryListAction treats this id as a machine id.
                    String href = "javascript:openTabPage('Operating/GroupTab/MachineHistoryList.aspx','Operating/Action/GroupTabAction/MachineHistoryListAction.aspx',{parameters:{'action':'show','id':'"
                        + history.MachineId.ToString("N") + "','viewpage': '"+ HttpUtility.JavaScriptStringEncode(viewpage) +"'},actionParameters:{'action':'show','id':'"
                        + history.MachineId.ToString("N") + "','viewpage': '"+ HttpUtility.JavaScriptStringEncode(viewpage) +"'}})";
                    cell = SSCTableCell
                            .CreateLinkCell(history.MachineName, href);
                    cell.SetSortValue(cell.text);
                    //hover显示内容
                    cell.title = history.MachineName;
                    break;
                case 1: 
                    cell = SSCTableCell
                            .CreateNumberCell(history.Revision.ToString());
                    cell.SetSortValue(history.Revision);
                    break;
                case 2:
                    // A missing power-on time gives an empty cell whose sort value is
                    // DateTime.MinValue ticks, so blank rows sort as the earliest time.
                    if (history.PowerOn != null)
                    {

                        cell = SSCTableCell
                                .CreateDateTimeCell(history.PowerOn);
                        cell.SetSortValue(history.PowerOn.Value.Ticks);
                    }
                    else
                    {
                        cell = new SSCTableCell();
                        cell.SetSortValue(DateTime.MinValue.Ticks);
                    }
                    break;
                case 3:
                    if (history.PowerOff != null)
                    {
                        cell = SSCTableCell
                                .CreateDateTimeCell(history.PowerOff);
                        cell.SetSortValue(history.PowerOff.Value.Ticks);
                        // The hover title shows the power-off time in the default DateTime string
                        // form.
                        cell.title = history.PowerOff.ToString();
                    }
                    else
                    {
                        cell = new SSCTableCell();
                        cell.SetSortValue(DateTime.MinValue.Ticks);
                    }

                    break;
                case 4:
                    cell = SSCTableCell
                            .CreateTextCell(SSCUtility.GetBootTime(TimeSpan.FromMinutes(history.RevisionPowerOnMinutes)), SSCUtility.GetBootTime(TimeSpan.FromMinutes(history.RevisionPowerOnMinutes)));
                    // This column sorts on the formatted text, so its order follows string
                    // comparison rather than the minute count used in the history list.
                    cell.SetSortValue(cell.text);
                    break;
                
                case 5:
                    // Same link shape as the detail column in MachineHistoryListAction but without
                    // 'pagefrom'; the revision tells the detail page which entry to open.
                    String ahref = "javascript:openTabPage('Operating/GroupTab/MachineHistoryDetail.aspx','Operating/Action/GroupTabAction/MachineHistoryDetailAction.aspx',{parameters:{'action':'show','id':'"
                        + history.MachineId.ToString("N") + "','revision':'" + history.Revision + "','viewpage': '"+ HttpUtility.JavaScriptStringEncode(viewpage) +"'},actionParameters:{'action':'show','id':'"
                        + history.MachineId.ToString("N") + "','revision':'" + history.Revision + "','viewpage': '"+ HttpUtility.JavaScriptStringEncode(viewpage) +"'}})";
                    cell = SSCTableCell
                            .CreateImageLinkCell(
                            null, 
                            ahref,
                             Resources.Images.Img_Property,
                            Messages.Text_LogLevel_Detail);
                    cell.css = "center";
                    break;
            }
            return cell;
        }
    }
}
