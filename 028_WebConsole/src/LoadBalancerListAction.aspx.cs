/*
 * Returns JSON data for the load balancer list page. Page_Load may first run an action: release
 * selected devices, start collection through NetworkUtility, or, for show, add the node path and a
 * page size combo box. It then builds the load balancer table, adds it to serializerData and saves
 * it under loadbalancerlisttable. The regularlyupdate action takes its own path: it reads the
 * saved table and the current page rows, rebuilds the table only when that page has rows, and
 * writes auto-update info in place of the normal response. LoadBalancerListTableModel turns each
 * device into four cells, including an edit link that carries the request's id as parentId.
 */
using System;
using System.Collections;
using System.Web;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;

public partial class Resource_Network_Action_LoadBalancerListAction : SSCPage
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(Resource_Network_Action_LoadBalancerListAction).Name);

    /// <summary>
    /// Holds the response data gathered across Page_Load and InitLoadBalancerListTableView; it is
    /// serialized once, at the end of Page_Load.
    /// </summary>
    Hashtable serializerData = new Hashtable();

    /// <summary>
    /// 负载均衡器列表表格名称
    /// </summary>
    private String loadBalancerTableName = "loadbalancerlisttable";

    /// <summary>
    /// 根据需要到数据库获取设备数据、显示在界面 
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request["action"];
        if (action != null)
        {
            switch (action)
            {
                case "regularlyupdate":
                    // This branch writes its own JSON and returns at once, so periodic refreshes
                    // skip InitLoadBalancerListTableView and the normal serializerData write.
                    Response.Write(JsonSerializer.GetInstance().ToJson(RegularlyUpdate(this.loadBalancerTableName)));
                    return;
                case "show":
                    serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                    serializerData.Add("loadBalancerDisplayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("loadBalancerListDisplayCountCombBox", Request["maxRow"],
                                                                                                                  "Resource", "Network.LoadBalancer.PageSizes"));
                    break;
                case "releaseloadbalancer":
                    // Runs before the table is rebuilt below, so the response already reflects the
                    // released devices.
                    NetworkUtility.ReleaseNwDevice(Request["selected"]);
                    break;
                case "collectloadbalancer":
                    NetworkUtility.CollectNetworkDevice(Request["action"]);
                    break;
                default :
                    break;
            }
        }

        InitLoadBalancerListTableView();
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// （初次）初始化表格。保存最终需要序列化的变量 
    /// </summary>
    private void  InitLoadBalancerListTableView()
    {
        int maxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Network.LoadBalancer.PageSizes");

        SSCTableView tableView = CreateLoadBalancerTableView(maxRow);
        serializerData.Add("loadbalancerlisttable", tableView);
        // Saved under the same name that RegularlyUpdate later passes to GetCurrentPageRows and
        // GetDetailTableView.
        SSCUtility.SaveDetailTableView(tableView, "loadbalancerlisttable", true);
    }

    /// <summary>
    /// 创建负载均衡器管理表格
    /// </summary>
    /// <param name="maxRow">最大行数 </param>
    /// <returns>表格元素</returns>
    private SSCTableView CreateLoadBalancerTableView(int maxRow)
    {
        string nodeId = Request["id"];

        // The request's id serves as the node path source in the show action and as the parentId
        // in each row's edit link. The four columns match the cases in
        // LoadBalancerListTableModel.ConvertToCell.
        SSCTableView tableView = InitLoadBalancerListTable(nodeId, GetLoadBalancer(), maxRow, 4);

        //按IP地址排序
        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(tableView.tableModel);
        IPAddressComparator ipComparater = new IPAddressComparator();
        // The comparator is attached to column 1, the IP column, whose cells use the address
        // object as their sort value rather than the displayed text.
        sorter.SetComparator(ipComparater, 1);
        tableView.tableModel.SetSorter(sorter);

        //按名称排序
        tableView.tableModel.Sort(0, true);
        return tableView;
    }

    /// <summary>
    /// 创建节点管理表格元素，包括表格的表头
    /// </summary>
    /// <param name="maxRow">最大行数</param>
    /// <returns>表格元素</returns>
    private SSCTableView InitLoadBalancerListTable(String nodeId, NetworkDevice[] loadBalancerList, int maxRow, int columnCount)
    {
        LoadBalancerListTableModel loadBalancerTableModel = new LoadBalancerListTableModel(columnCount, nodeId);
        loadBalancerTableModel.SetObjects(loadBalancerList, setRowId(loadBalancerList));
        SSCTableView loadBalancerTableView = SSCUtility.CreateSSCTableView(loadBalancerTableModel, maxRow);
        return loadBalancerTableView;
    }

    private string[] setRowId(NetworkDevice[] nwDeviceList)
    {
        // Row i gets device i's identifier in "N" format (32 hex digits, no hyphens), which keeps
        // the ids parallel to the device array given to SetObjects.
        string[] rowIdList = new string[nwDeviceList.Length];
        for (int i = 0; i < nwDeviceList.Length; i++)
        {
            rowIdList[i] = nwDeviceList[i].Identifier.ToString("N");
        }
        return rowIdList;
    }

    /// <summary>
    /// 获取负载均衡器
    /// </summary>
    private NetworkDevice[] GetLoadBalancer()
    {
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        return networkDeviceManager.EnumerateManagedLoadBalancer();
    }

    private Hashtable RegularlyUpdate(String tableName)
    {
        // Reads back the state saved by InitLoadBalancerListTableView in an earlier request under
        // the same table name.
        SSCTableRow[] currentRows = SSCUtility.GetCurrentPageRows(tableName);
        SSCTableView detailTable = SSCUtility.GetDetailTableView(tableName);

        SSCTableView updateTable = null;
        // When the current page has no rows, updateTable stays null and GetAutoUpdateInfo receives
        // null. Otherwise the table is rebuilt with the saved view's maxRows, so the page size
        // stays as last stored.
        if (currentRows != null && currentRows.Length > 0)
        {
            updateTable = CreateLoadBalancerTableView(detailTable.maxRows);
        }

        return SSCUtility.GetAutoUpdateInfo(tableName, updateTable, currentRows);
    }
    /// <summary>
    /// 负载均衡器列表Model
    /// </summary>
    private class LoadBalancerListTableModel : SSCTableModel
    {
        /// <summary>
        /// Taken from the request's id at construction and escaped into each row's edit link.
        /// </summary>
        private string parentId;

        public LoadBalancerListTableModel(int columnCount, string parentId)
            : base(columnCount)
        {
            this.parentId = parentId;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell retItem = null;
            NetworkDevice curObj = obj as NetworkDevice;

            switch (column)
            {
                case 0:
                    string url = SSCUtility.GetActionSelectedUrlByGuid(curObj.Identifier);
                    string iconType = NetworkUtility.GetSwitchAndLoadBalanceIcon(curObj);
                    retItem = SSCTableCell.CreateImageLinkCell(curObj.Name, url, iconType, curObj.Name);
                    // The sort value is the displayed name text.
                    retItem.SetSortValue(retItem.text);
                    break;
                case 1:
                    string ipText = curObj.IpAddress==null?"":curObj.IpAddress.ToString();
                    retItem = SSCTableCell.CreateTextCell(ipText);
                    retItem.SetSortValue(curObj.IpAddress);
                    break;
                case 2:
                    retItem = SSCTableCell.CreateTextCell(curObj.ModelName);
                    retItem.SetSortValue(retItem.text);
                    break;
                case 3:
                    // The id comes from the request, so it is escaped before being placed inside a
                    // quoted script string.
                    String parentIdText = EncodeScriptString(this.parentId);
                    String url2 = "javascript:openSettingView('Resource/Network/NetworkDeviceEdit.aspx', 'Resource/Network/Action/NetworkDeviceEditAction.aspx', "
                                    + "{ parameters : { action : 'edit', id : '" + curObj.Identifier.ToString("N") + "', parentId : '" + parentIdText + "' }, " +
                                      "actionParameters : { action : 'edit', id : '" + curObj.Identifier.ToString("N") + "', parentId : '" + parentIdText + "' } });";
                    String icon = Resources.Images.Img_Property;
                    String title = Resources.Messages.Button_Edit;
                    retItem = SSCTableCell.CreateImageLinkCell("", url2, icon, title);
                    retItem.css = "center";
					break;
            }

            return retItem;
        }

        private static string EncodeScriptString(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
        }

    }

}
