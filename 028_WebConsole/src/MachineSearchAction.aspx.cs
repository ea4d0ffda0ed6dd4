/*
 * Runs a machine search and answers with JSON: the result table, a page-size combo box and the
 * keyword echoed back. The page size comes from the maxRow parameter, checked against the Search
 * section's Machine.List.PageSizes setting, and the combo box is built from the same inputs. The
 * table view is also saved through SaveDetailTableView under the same name as its JSON key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using log4net;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

//machine search action
public partial class Search_Action_MachineSearchAction : SSCPage
{
    /// <summary>
    /// logger
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Search_Action_MachineSearchAction).Name);
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();


        //MaxRow
        int currentMaxRow = WebConsole.Web.Util.SSCUtility.GetCurrentPageSize(
            Request["maxRow"],
            "Search",
            "Machine.List.PageSizes");

        //Get KeyWord
        string keyWord  = string.Empty;
        // A missing keywordinput leaves an empty string, which is still searched.
        if (Request["keywordinput"] != null)
        {
            keyWord = Request["keywordinput"];
        }

        bool selectAllMachine = false;
        // Only the exact text "false" sets this flag to true; any other value, or none, leaves it
        // false. The flag is then passed as the running-only argument of the search.
        if ("false".Equals(Request["isAllMachine"]))
        {
            selectAllMachine = true;
        }

        List<MachineDetail> machineDetailList = FilterMachine(keyWord, selectAllMachine);

        SSCTableView searchResultMachineListTableView = InitSearchResultMachineListTable(machineDetailList,currentMaxRow);

        //ComboBox
        serializerData.Add("displaycountcombobox", WebConsole.Web.Util.SSCUtility.CreatePageSizeSelectComboBox("displayCountComboBox",

            Request["maxRow"],
            "Search",
            "Machine.List.PageSizes"
        ));

     

        //serialize search result
        serializerData.Add("searchresultmachinelisttable", searchResultMachineListTableView);
        serializerData.Add("keywordinput", keyWord);
        WebConsole.Web.Util.SSCUtility.SaveDetailTableView(searchResultMachineListTableView, "searchresultmachinelisttable");
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Search machines by keyword
    /// </summary>
    /// <param name="searchString">search keywrod</param>
    /// <param name="isRunnningMachine">is runnning machine only</param>
    /// <returns>List<MachineDetail></returns>
    private List<MachineDetail> FilterMachine(string searchString, bool isRunnningMachine)
    {
        List<MachineDetail> machineDetailList = new List<MachineDetail>();
        // The search runs only for a non-null keyword; otherwise the empty list is returned.
        if (searchString != null)
        {
            IMachineManager machineManger = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            machineDetailList = machineManger.Search(searchString, isRunnningMachine);
        }
        return machineDetailList;
    }

    /// <summary>
    /// Create search result machine list table
    /// </summary>
    /// <param name="machineDetailList">machine detail list</param>
    /// <param name="maxRow">page size</param>
    /// <returns>SSCTableView</returns>
    public SSCTableView InitSearchResultMachineListTable(List<MachineDetail> machineDetailList,int maxRow)
    {
        //Create list table
        SearchResultMachineListTableModel machinelisttablemodel = new SearchResultMachineListTableModel(7);

        machinelisttablemodel.SetObjects(machineDetailList.ToArray());

        // The view is built with maxRow as its page size, and its model is then sorted on column
        // 0.
        SSCTableView searchResultMachineListTableView = WebConsole.Web.Util.SSCUtility.CreateSSCTableView(machinelisttablemodel, maxRow);

        searchResultMachineListTableView.tableModel.Sort(0, true);

        return searchResultMachineListTableView;
    }
}
