/*
 * Serves a virtual machine performance tab for one VM server. Page_Load may first run a power
 * action on the machines listed in "vmIds". It then always rebuilds a table of the server's
 * virtual machines with uptime, CPU and memory figures and writes it as JSON together with its
 * update time. InitPerformanceInfoTable gathers the machines, fetches their summaries and sets the
 * updateTime field, which Page_Load reads afterwards, so the table must be built before the time
 * is reported. VMPerformanceInfoTableModel turns each summary into seven cells, and GetMaxRow sets
 * the row count for both the combo box and the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.SessionState;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using Resources;
using WebConsole.Utils;
using ZenvoNor.Model.Performance;
using ZenvoNor;

/*------------------------------------------------
 * 仮想画面_ＶＭパフォーマンス
 * 「ＶＭパフォーマンスタブ」パフォーマンス情報
 * リクエスト処理クラス
 * ------------------------------------------------*/

/// <summary>
/// 「ＶＭパフォーマンスタブ」パフォーマンス情報」を処理する
/// </summary>
public class Virtual_Action_VMPerformanceTab_PerformanceInfoAction : SSCPage, IRequiresSessionState
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Virtual_Action_VMPerformanceTab_PerformanceInfoAction).Name);
    /// <summary>
    /// Holds per-request state that InitPerformanceInfoTable fills in. MinValue means no time came
    /// from the server, and Page_Load then reports the current UTC time instead.
    /// </summary>
    private DateTime updateTime = DateTime.MinValue;

    protected System.Web.Profile.DefaultProfile Profile { get { return Context.Profile as System.Web.Profile.DefaultProfile; } }
    protected ASP.global_asax ApplicationInstance { get { return Context.ApplicationInstance as ASP.global_asax; } }

    #region ページ・ロード
    /// <summary>
    /// リクエスト処理クラス
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable resultHt = new Hashtable();

        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        // リクエストURLから取得した情報
        Guid vmsId = SSCUtility.StringToGuid(Request["vmsId"]);
        Guid[] vmIds = SSCUtility.StringToGuidArray(Request["vmIds"]);
        string actionType = Request["action"];

              
        // Power actions run before the table is built, so the returned table shows state after the
        // call. "show" also adds the page size combo box, and any other action only refreshes the
        // table.
        switch (actionType)
        {
            case "show":
                //件数コンボボック
                resultHt.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("performanceTable-displaycountcombbox", GetMaxRow().ToString(), "Virtual", "VMPerformance.PerformanceInfo.PageSizes"));
                break;
            case "start":
                machineManager.StartupMachine(vmIds);
                break;
            case "restart":
                machineManager.RebootMachine(vmIds);
                break;
            case "shutdown":
                machineManager.ShutdownMachine(vmIds);
                break;
            case "suspend":
                machineManager.SuspendMachine(vmIds);
                break;
        }        
        
        SSCTableView performanceInfoTableView = new SSCTableView();
        // Any exception while building the table ends the request with an error payload. Its inner
        // message, if present, is returned as InnerExceptionMessage; otherwise the generic summary
        // failure text is returned.
        try
        {
            //バーチャル・マシン・パフォーマンス情報テーブル
            performanceInfoTableView = InitPerformanceInfoTable(vmsId, GetMaxRow());

        }
        catch (Exception exd)
        {
            resultHt.Add("isSuccess", false);
            resultHt.Add("ExceptionMessage",GetLocalResourceObject("Text_Failed_GetPerformanceInfo") as string);
            if (exd.InnerException != null)
            {
                resultHt.Add("InnerExceptionMessage", exd.InnerException.Message);
            }
            else
            {
                resultHt.Add("InnerExceptionMessage", Messages.Text_GetSummary_Failed);
            }
            Response.Write(JsonSerializer.GetInstance().ToJson(resultHt));
            return; 
        }

        //TableにSORTを追加
        SSCTableRowSorter reSorterPerformanceInfo = new SSCTableRowSorter();
        // The sorter is bound to the model and installed on it before sorting by column 0, whose
        // sort value is the name cell's text.
        reSorterPerformanceInfo.SetModel(performanceInfoTableView.tableModel);
        performanceInfoTableView.tableModel.SetSorter(reSorterPerformanceInfo);
        performanceInfoTableView.tableModel.Sort(0, true);

        resultHt.Add("performanceTable", performanceInfoTableView);

        // Hands the view to SSCUtility.SaveDetailTableView under the same key used in the
        // response.
        SSCUtility.SaveDetailTableView(performanceInfoTableView, "performanceTable");
        // updateTime is still MinValue when the server has no virtual machines, because
        // InitPerformanceInfoTable sets it only after it finds summaries.
        if (updateTime.Equals(DateTime.MinValue))
        {
            resultHt.Add("performanceTableUpdate", DateTime.Now.ToUniversalTime());
        }
        else
        {
            resultHt.Add("performanceTableUpdate", updateTime);
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(resultHt));
    }
    #endregion

    #region 【メソッド】

    /// <summary>
    /// ［バーチャル・マシン・パフォーマンス情報］テーブルを作成する
    /// </summary>
    /// <param name="vmsId"></param>
    /// <param name="maxrow"></param>
    private SSCTableView InitPerformanceInfoTable(Guid vmsId, int maxrow)
    {
        // With no machines under the server, the table is empty and updateTime stays MinValue.
        // With machines but no summaries, the method throws an SSCWebException whose inner
        // SSCException carries the summary failure text, and Page_Load returns that text as
        // InnerExceptionMessage.
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        // VMSに属しているバーチャル・マシン情報
        MachineDetailCollection virtualMachineDetailCollection = machineManager.EnumerateMachineDetailByVMServerMachineId(vmsId);

        //「バーチャル・マシン取得に失敗しました。」
        string errMsgVM = Messages.Text_GetSummary_Failed;
        MachineSummaryInfo[] machineSummaryInfos = new MachineSummaryInfo[0];
        if (virtualMachineDetailCollection != null && virtualMachineDetailCollection.Count > 0)
        {
            //UIの情報から、バーチャル・マシンの一覧を抽出する
            List<Guid> virtualMachinesIdList = new List<Guid>();
            foreach (MachineDetail virtualMachine in virtualMachineDetailCollection)
            {
                // Collapses repeated identifiers so each machine is requested once. For example,
                // details for machines A, B, A give the id list A, B.
                if (!virtualMachinesIdList.Contains(virtualMachine.Machine.Identifier))
                {
                    virtualMachinesIdList.Add(virtualMachine.Machine.Identifier);
                }
            }

            //バーチャル・マシンの状態を取得する
            Dictionary<Guid, MachineSummary> machineSummaryDic = machineManager.EnumerateMachineSummary(virtualMachinesIdList.ToArray(), MachineSummaryScope.Standard);
            
            // A null or empty summary result counts as failure even though machine details were
            // found. The summaries were requested with Standard scope.
            if (machineSummaryDic == null || machineSummaryDic.Count <= 0)
            {
                throw new SSCWebException("", new SSCException(errMsgVM));
            }
            else
            {
                // Pairs each summary with its detail. The update time comes from the first entry's
                // QuickStats, or the current UTC time when that entry has no QuickStats.
                machineSummaryInfos = MachineSummaryInfo.GetMachineSummaryInfo(machineSummaryDic, virtualMachineDetailCollection);

                //サーバ側から情報取得できる時間を取る
                if (machineSummaryInfos[0].Summary.QuickStats != null)
                {
                    updateTime = machineSummaryInfos[0].Summary.QuickStats.GetTime;
                }
                else
                {
                    updateTime = DateTime.Now.ToUniversalTime();
                }
            }
        }

        //パフォーマンス情報]テーブル設定
        VMPerformanceInfoTableModel performanceInfoTable = new VMPerformanceInfoTableModel(7, this);

        // Row ids come from setRowId in the same order as the summaries. The model was created
        // with 7 columns, matching cases 0 to 6 in ConvertToCell.
        performanceInfoTable.SetObjects(machineSummaryInfos, setRowId(machineSummaryInfos)); // データを設定

        //パフォーマンス情報]テーブル設定
        SSCTableView resultPerformanceInfoTable = SSCUtility.CreateSSCTableView(performanceInfoTable, maxrow);

        return resultPerformanceInfoTable;
    }

    /// <summary>
    /// マシンの情報ごとのテーブル行IDを自動設定する
    /// </summary>
    /// <param name="summaryinfos"></param>
    /// <returns></returns>
    static string[] setRowId(MachineSummaryInfo[] summaryinfos)
    {
        // Builds one id string per summary at the same index, so row i pairs with summary i. An
        // empty array yields no ids.
        string[] result = new string[summaryinfos.Length];
        for (int i = 0; i < summaryinfos.Length; i++)
        {
            result[i] = SSCUtility.GuidToString(summaryinfos[i].Id);
        }

        return result;
    }


    /// <summary>
    /// Framelistタブ上の件数選択コンボボックスの値を取得する。
    /// 取得したクオリティと定義値によってテーブルの表示行数を決める（ＤＢから取得行数変わる）
    /// </summary>
    /// <returns></returns>
    private int GetMaxRow()
    {
        // Uses 100 rows when maxRow is missing or empty. Otherwise GetCurrentPageSize resolves the
        // value against the same config key the combo box uses, so the two agree.
        int resultCount = 100;

        if (!string.IsNullOrEmpty(Request["maxRow"]))
        {
            resultCount =
                SSCUtility.GetCurrentPageSize(Request["maxRow"], "Virtual", "VMPerformance.PerformanceInfo.PageSizes");
        }
        return resultCount;
    }
    #endregion

    #region ［バーチャル・マシン・パフォーマンス情報］TableModel


    /// <summary>
    /// ［パフォーマンス情報］テーブルモデルクラス
    /// </summary>
    private class VMPerformanceInfoTableModel : SSCTableModel
    {
        /// <summary>
        /// Kept only so ConvertToCell can read localized format strings.
        /// </summary>
        private SSCPage page;

        public VMPerformanceInfoTableModel(int columnCount,SSCPage page)
            : base(columnCount)
        {
            this.page = page;
        }
        #region オーバライドメソッド

        /// <summary>
        /// 実体マシン情報[summary] をセルモデルに性変換を行う。
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            // obj is one of the MachineSummaryInfo objects passed to SetObjects. The format
            // strings below are looked up again on every call, which means once per cell.
            MachineSummaryInfo col = obj as MachineSummaryInfo;
            Machine machineInfo = col.Machine;
            MachineSummary machineSummary = col.Summary;

            string Text_Format_F0_MHz = page.GetLocalResourceObject("Text_Format_F0_MHz") as string;
            string Text_Format_F0 = page.GetLocalResourceObject("Text_Format_F0") as string;
            string Text_Format_F0_MB = page.GetLocalResourceObject("Text_Format_F0_MB") as string;

            SSCTableCell cell = new SSCTableCell();
            switch (column)
            {
                case 0:
                    //名前
                    cell = MachineUtility.CreateMachineNameImageLinkCell(machineInfo, SSCUtility.GetActionSelectedUrlByGuid(machineInfo.Identifier));
                    // Sorts by the cell's display text, while the title shows the machine name.
                    cell.SetSortValue(cell.text);
                    cell.title = machineInfo.Name;
                    break;
                case 1:
                    //稼働時間
                    cell = SSCTableCell.CreateTextCell(SSCUtility.GetTimeSpan(machineSummary.MachineBasic.Uptime));
                    cell.css = "right";
                    // Sorts on the raw uptime rather than the formatted text.
                    cell.SetSortValue(machineSummary.MachineBasic.Uptime);
                    break;
               
                case 2:
                    // CPU状態(%)
                    // ソートはMHz
                    if (machineSummary.QuickStats != null && 
                        !float.IsNaN(machineSummary.QuickStats.CpuUsage) && 
                        !float.IsNaN(machineSummary.QuickStats.CpuUsageMHz))
                    {
                        cell = SSCTableCell.CreateProgressCell(string.Format(Text_Format_F0, machineSummary.QuickStats.CpuUsage), (int)50, string.Format(Text_Format_F0_MHz, machineSummary.QuickStats.CpuUsageMHz));
                        cell.SetSortValue(machineSummary.QuickStats.CpuUsageMHz);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1f);
                    }
                    break;
                case 3:
                    //  ホストCPU状態(%)
                    if (machineSummary.QuickStats != null && 
                        !float.IsNaN(machineSummary.QuickStats.HostCpuUsage) &&
                        !float.IsNaN(machineSummary.QuickStats.HostCpuUsageMHz))
                    {
                        cell = SSCTableCell.CreateProgressCell(string.Format(Text_Format_F0, machineSummary.QuickStats.HostCpuUsage), (int)50, string.Format(Text_Format_F0_MHz, machineSummary.QuickStats.HostCpuUsageMHz));
                        cell.SetSortValue(machineSummary.QuickStats.HostCpuUsageMHz);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1f);
                    }
                    break;
                case 4:
                    //割り当てメモリ(MB)
                    if (machineSummary.Memory != null)
                    {
                        cell = SSCTableCell.CreateTextCell(string.Format(Text_Format_F0_MB, machineSummary.Memory.VirtualQuantity));
                        cell.css = "right";
                        cell.SetSortValue(machineSummary.Memory.VirtualQuantity);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1);
                    }
                    break;
                case 5:
                    //メモリ使用量(%)
                    // ソートはMB
                    if (machineSummary.QuickStats != null && 
                        !float.IsNaN(machineSummary.QuickStats.MemoryUsage) &&
                        !float.IsNaN(machineSummary.QuickStats.MemoryUsageMB))
                    {
                        cell = SSCTableCell.CreateProgressCell(string.Format(Text_Format_F0, machineSummary.QuickStats.MemoryUsage), (int)50, string.Format(Text_Format_F0_MB, machineSummary.QuickStats.MemoryUsageMB));
                        cell.SetSortValue(machineSummary.QuickStats.MemoryUsageMB);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1f);
                    }
                    break;
                case 6:
                    //ホストメモリ使用量(%)
                    // ソートはMB
                    if (machineSummary.QuickStats != null &&
                        !float.IsNaN(machineSummary.QuickStats.HostMemoryUsage) &&
                        !float.IsNaN(machineSummary.QuickStats.HostMemoryUsageMB))
                    {
                        cell = SSCTableCell.CreateProgressCell(string.Format(Text_Format_F0, machineSummary.QuickStats.HostMemoryUsage), (int)50, string.Format(Text_Format_F0_MB, machineSummary.QuickStats.HostMemoryUsageMB));
                        cell.SetSortValue(machineSummary.QuickStats.HostMemoryUsageMB);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1f);
                    }
                    break;
            }
            // A column outside 0 to 6 returns the empty SSCTableCell created above.
            return cell;
        }
        #endregion
    }
    #endregion
}
