/*
 * Serves a virtual machine resource tab for one VM server. Page_Load may first run a power action
 * on the machines listed in "vmIds". It then rebuilds a table of the server's virtual machines
 * showing power state, CPU count, limit and weight, memory, disk usage and first IP address, and
 * writes it as JSON with its update time. InitVMResourceInfoTable collects the machines, fetches
 * their summaries and sets the updateTime field that Page_Load reads afterwards.
 * VMResourceInfoTableModel maps each summary to eight cells, using GetDisksize to choose between
 * MB and GB text for disk usage.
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
 * 「ＶＭパフォーマンスタブ」リソース情報
 * リクエスト処理クラス
 * ------------------------------------------------*/

/// <summary>
/// 「ＶＭパフォーマンスタブ」リソース情報」を処理する
/// </summary>
public class Virtual_Action_VMPerformanceTab_ResourceInfoAction : SSCPage, IRequiresSessionState
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Virtual_Action_VMPerformanceTab_ResourceInfoAction).Name);
    /// <summary>
    /// Holds per-request state that InitVMResourceInfoTable fills in. MinValue means no server time
    /// was found, and Page_Load then reports the current UTC time.
    /// </summary>
    private DateTime updateTime = DateTime.MinValue;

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


        // Power actions run before the table is rebuilt, so the response shows state after the
        // call. Only "show" adds the page size combo box.
        switch (actionType)
        {
            case "show":
                //件数コンボボック
                SSCMenu displayCountCombBox = SSCUtility.CreatePageSizeSelectComboBox("resourceInfoTable-displaycountcombbox", GetMaxRow().ToString(), "Virtual", "VMPerformance.VMResourceInfo.PageSizes");

                resultHt.Add("displayCountCombBox", displayCountCombBox);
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
        SSCTableView vmResourceInfoTableView = new SSCTableView();
        // Any exception while building the table ends the request with an error payload. Its inner
        // message, if present, is returned as InnerExceptionMessage; otherwise the generic summary
        // failure text is returned.
        try
        {
            //VMの最新状態
            vmResourceInfoTableView = InitVMResourceInfoTable(vmsId, GetMaxRow());

        }
        catch (Exception exd)
        {
            resultHt.Add("isSuccess", false);
            resultHt.Add("ExceptionMessage", GetLocalResourceObject("Text_Failed_GetResourceInfo") as string);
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

        //TableにSORTを追加 名前 昇順
        SSCTableRowSorter vmResourceInfoTableViewSorter = new SSCTableRowSorter();
        vmResourceInfoTableViewSorter.SetModel(vmResourceInfoTableView.tableModel);
        // Column 7 uses the first IP address object as its sort value, so it gets
        // IPAddressComparator. The table is then sorted by column 0, whose sort value is the
        // machine name.
        vmResourceInfoTableViewSorter.SetComparator(new IPAddressComparator(), 7);
        vmResourceInfoTableView.tableModel.SetSorter(vmResourceInfoTableViewSorter);
        vmResourceInfoTableView.tableModel.Sort(0, true);

        resultHt.Add("resourceInfoTable", vmResourceInfoTableView);

        // Hands the view to SSCUtility.SaveDetailTableView under the same key used in the
        // response.
        SSCUtility.SaveDetailTableView(vmResourceInfoTableView, "resourceInfoTable");


        // Still MinValue when the server has no virtual machines, because InitVMResourceInfoTable
        // sets it only after it finds summaries.
        if (updateTime.Equals(DateTime.MinValue))
        {
            resultHt.Add("resourceInfoTableUpdate", DateTime.Now.ToUniversalTime());
        }
        else
        {
            resultHt.Add("resourceInfoTableUpdate", updateTime);
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(resultHt));
    }
    #endregion

    #region 【メソッド】

    /// <summary>
    /// ［ＶＭ最新状態］テーブルを作成する
    /// </summary>
    /// <param name="vmsId"></param>
    /// <param name="maxrow"></param>
    private SSCTableView InitVMResourceInfoTable(Guid vmsId, int maxrow)
    {
        // With no machines under the server, the table is empty and updateTime stays MinValue.
        // With machines but no summaries, the method throws an SSCWebException whose inner
        // SSCException carries the summary failure text, and Page_Load returns it.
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
                // details for A, B, A give the list A, B.
                if (!virtualMachinesIdList.Contains(virtualMachine.Machine.Identifier))
                {
                    virtualMachinesIdList.Add(virtualMachine.Machine.Identifier);
                }
            }

            //バーチャル・マシンの状態を取得する
            Dictionary<Guid, MachineSummary> machineSummaryDic = machineManager.EnumerateMachineSummary(virtualMachinesIdList.ToArray(), MachineSummaryScope.All);
            // Summaries here are requested with All scope. A null or empty result counts as
            // failure.
            if (machineSummaryDic == null || machineSummaryDic.Count <= 0)
            {
                throw new SSCWebException("", new SSCException(errMsgVM));
            }
            else
            {
                // Pairs each summary with its detail. The update time comes from the first entry's
                // QuickStats, or the current UTC time when that entry has none.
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
        VMResourceInfoTableModel resourceInfoTable = new VMResourceInfoTableModel(8, this);

        // The model was created with 8 columns, matching cases 0 to 7 in ConvertToCell. Row ids
        // come from setRowId in summary order.
        resourceInfoTable.SetObjects(machineSummaryInfos, setRowId(machineSummaryInfos)); // データを設定

        //パフォーマンス情報]テーブル設定
        SSCTableView resultResourceInfoTable = SSCUtility.CreateSSCTableView(resourceInfoTable, maxrow);

        return resultResourceInfoTable;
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
        // Uses 100 rows when maxRow is missing or empty. Otherwise the value is resolved against
        // the same config key the combo box uses.
        int resultCount = 100;

        if (!string.IsNullOrEmpty(Request["maxRow"]))
        {
            resultCount =
            SSCUtility.GetCurrentPageSize(Request["maxRow"], "Virtual", "VMPerformance.VMResourceInfo.PageSizes");
        }
        return resultCount;
    }
    #endregion
    #region ［ＶＭ最新状態］TableModel


    /// <summary>
    /// ［ＶＭ最新状態］テーブルモデルクラス
    /// </summary>
    private class VMResourceInfoTableModel : SSCTableModel
    {
        /// <summary>
        /// Kept so ConvertToCell and GetDisksize can read localized format strings.
        /// </summary>
        private SSCPage page;

        public VMResourceInfoTableModel(int columnCount,SSCPage page)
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
            MachineSummaryInfo col = obj as MachineSummaryInfo;
            Machine machineInfo = col.Machine;
            MachineSummary machineSummary = col.Summary;

            // The format strings are looked up on every call, once per cell.
            string Text_Format_F0_MHz = page.GetLocalResourceObject("Text_Format_F0_MHz") as string;
            string Text_Format_F0 = page.GetLocalResourceObject("Text_Format_F0") as string;
            string Text_Format_F0_MB = page.GetLocalResourceObject("Text_Format_F0_MB") as string;

            SSCTableCell cell = new SSCTableCell();
            switch (column)
            {
                case 0:
                    //名前
                        cell = MachineUtility.CreateMachineNameImageLinkCell(machineInfo, SSCUtility.GetActionSelectedUrlByGuid(machineInfo.Identifier));
                        // Sorts by the machine name itself, which also serves as the title.
                        cell.SetSortValue(machineInfo.Name);
                        cell.title = machineInfo.Name;
                    break;
                case 1:
                    //電源操
                    cell = MachineUtility.CreateMachinePowerStatusCell(machineSummary.MachineBasic.OperatingSystemStatus, machineSummary.MachineBasic.PowerStatus);
                    cell.SetSortValue(cell.text);
                    break;
               
                case 2:
                    // CPU数
                    if (machineSummary.VirtualCpu != null)
                    {
                        // With no VirtualCpu data, this and the next two columns show an empty
                        // cell with the int sort value -1.
                        int vCpuCount = machineSummary.VirtualCpu.VirtualQuantity;
                        cell = SSCTableCell.CreateTextCell(vCpuCount.ToString());
                        cell.css = "right";
                        cell.SetSortValue(machineSummary.VirtualCpu.VirtualQuantity);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1);
                    }
                    break;
                case 3:
                    //CPUリミット
                    if (machineSummary.VirtualCpu != null)
                    {
                        // The limit is shown with the MHz format and sorted by the raw limit.
                        cell = SSCTableCell.CreateTextCell(string.Format(Text_Format_F0_MHz, machineSummary.VirtualCpu.Limit));
                        cell.css = "right";
                        cell.SetSortValue(machineSummary.VirtualCpu.Limit);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1);
                    }
                    break;
                case 4:
                    //CPU割り当て
                    if (machineSummary.VirtualCpu != null)
                    {
                        // The weight is shown as plain text and sorted by its raw value.
                        cell = SSCTableCell.CreateTextCell(machineSummary.VirtualCpu.Weight.ToString());
                        cell.css = "right";
                        cell.SetSortValue(machineSummary.VirtualCpu.Weight);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1);
                    }
                    break;
                case 5:
                    //メモリ
                    if (machineSummary.Memory != null)
                    {
                        // Shows allocated memory and sorts by the same VirtualQuantity. Without
                        // Memory data the sort value is -1.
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
                case 6:
                    //ディスク使用量
                    if (machineSummary.Storages != null && machineSummary.Storages.Length > 0)
                    {
                        cell = SSCTableCell.CreateTextCell(GetDisksize(col.GetDiskUsage()));
                        cell.css = "right";
                        cell.SetSortValue(col.GetDiskUsage());
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue(-1f);
                    }
                    break;
                case 7:
                    //IPアドレス
                    if (machineSummary.IPAddresses != null && machineSummary.IPAddresses.Length > 0)
                    {
                        // Only the first address is shown and sorted. Its sort value is the
                        // address object, compared by IPAddressComparator, while a machine with no
                        // address sorts by an empty string.
                        cell = SSCTableCell.CreateTextCell(machineSummary.IPAddresses[0].ToString());
                        cell.title = machineSummary.IPAddresses[0].ToString();
                        cell.SetSortValue(machineSummary.IPAddresses[0]);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        cell.SetSortValue("");
                    }
                    break;
            }
            // A column outside 0 to 7 returns the empty SSCTableCell created above.
            return cell;
        }
        /// <summary>
        /// The unit comes from config and defaults to 1024. A value below the unit is shown as is
        /// in the MB format. Otherwise it is divided by the unit and shown in the GB format; for
        /// example, 500 gives 500 in the MB format, and 3072 with unit 1024 gives 3 in the GB
        /// format.
        /// </summary>
        private string GetDisksize(float disksize)
        {
            int disksizeunit = CustomConfigManager.Instance.GetIntValue("Virtual", "VMPerformance.VMResourceInfo.Disk_Size_Unit", 1024);
            if (disksizeunit > disksize)
            {
                return string.Format(page.GetLocalResourceObject("Text_Format_F0_MB") as string, disksize);
            }
            else
            {
                return string.Format(page.GetLocalResourceObject("Text_Format_F1_GB") as string, (disksize / disksizeunit));
            }
        }
        #endregion
    }
    /// <summary>
    /// The as cast yields null when Context.Profile is not a DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile { get { return Context.Profile as System.Web.Profile.DefaultProfile; } }
    protected ASP.global_asax ApplicationInstance { get { return Context.ApplicationInstance as ASP.global_asax; } }
    #endregion
}
