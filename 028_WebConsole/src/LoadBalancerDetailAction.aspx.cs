/*
 * Serves AJAX requests for a load balancer detail screen. It resolves the device from the "id"
 * request parameter and dispatches on "action". "regularlyupdate", "releaseloadbalancer" and
 * "errorreset" write their own JSON and return early. "show", "deletelbgroup" and any other action
 * fall through to a common tail that adds the load balancer group table, also saved via
 * SaveDetailTableView, and the event history table. "show" also adds a base information table
 * listing assigned policy names, plus a fault-status flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections;
using log4net;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Serialize.JsonModel;
using WebConsole.Web.Util;
using System.Web.UI.WebControls;

using ZenvoNor;

/// <summary>
/// ロードバランサ一覧画面アクションクラス。
/// </summary>
public partial class Resource_Network_Action_LoadBalancerDetailAction : SSCPage
{
    // ロガー。
    private static readonly ILog logger = LogManager.GetLogger(typeof(Resource_Network_Action_LoadBalancerDetailAction).Name);

    /// <summary>
    /// Pageのロード
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // 指定されたロードンバランサを取得する
        NetworkDevice loadBalancer = null;
        // Resolved before the switch for every action; ErrorResetLoadBalancer parses the same "id"
        // value again on its own.
        loadBalancer = NetworkUtility.GetLoadBalancer(Request["id"]);

        Hashtable ht = new Hashtable();

        switch (Request["action"])
        {
            case "regularlyupdate":
                // Returns only the auto-update data and skips the group and event history tables
                // built after the switch.
                Response.Write(JsonSerializer.GetInstance().ToJson(RegularlyUpdate(loadBalancer)));
                return;
            case "show":
                ht.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                ht.Add("lbid", loadBalancer.Identifier.ToString("N"));                
                IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;
                // Policies assigned to this device are fetched so the base information table can
                // list their names.
                PolicyCollection policys = policyManager.EnumeratePolicyOfTarget(
                    loadBalancer.Identifier,
                    ElementType.NetworkDevice);
                ht.Add("baseinformationtable", InitBaseInfoTable(loadBalancer, policys));
                INetworkDeviceManager idManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
                // The device is queried again by id so its FunctionType can be read.
                NetworkDeviceCollection idcollraction = idManager.QueryNetworkDevice(new Guid[] { SSCUtility.StringToGuid(Request["id"]) });
                if (idcollraction != null && idcollraction.Count != 0)
                {
                    // Bit-flag test: a FunctionType combining LinuxVirtualServer with other bits
                    // masks to LinuxVirtualServer and gets no flag; if the query returns nothing,
                    // the key is left out as well.
                    if ((idcollraction[0].FunctionType & FunctionType.LinuxVirtualServer) != FunctionType.LinuxVirtualServer)
                    {
                        ht.Add("showfaultstatus", true);
                    }
                }                
                break;
            case "deletelbgroup":
                // After the delete call the switch falls through, so the group table below is
                // rebuilt from a fresh query.
                DeleteLoadBalancerGroup(loadBalancer.Identifier);
                break;
            case "releaseloadbalancer":
                ReleaseLoadBalancer(loadBalancer);
                // The response carries the tree parent of the released device, looked up from its
                // Guid string.
                ht.Add("returnid", SSCUtility.GetParentIdFromTree( SSCUtility.GuidToString( loadBalancer.Identifier )));
                Response.Write(JsonSerializer.GetInstance().ToJson(ht));
                return;
            case "errorreset":
                ErrorResetLoadBalancer();
                // Echoes the request id back to the caller.
                ht.Add("id", Request["id"]);
                Response.Write(JsonSerializer.GetInstance().ToJson(ht));
                return;
        }

        SSCTableView lbgrouplisttable = CreateLbGroupTableView(loadBalancer);
        ht.Add("lbgrouplisttable", lbgrouplisttable);
        // RegularlyUpdate reads rows back under this same name "lbgrouplisttable", so both names
        // must stay in sync.
        SSCUtility.SaveDetailTableView(lbgrouplisttable, "lbgrouplisttable", true);

        // イベント履歴
        ht.Add("eventhistorytable", StorageUtility.InitEventHistoryListTable(
                loadBalancer.Identifier,
                ElementType.NetworkDevice));
        
        Response.Write(JsonSerializer.GetInstance().ToJson(ht));
    }

    /// <summary>
    /// ロードバランサグループ一覧を作成する
    /// </summary>
    /// <param name="loadBalancer"></param>
    /// <returns></returns>
    private SSCTableView CreateLbGroupTableView(NetworkDevice loadBalancer)
    {
        List<LoadBalancerGroup> LoadBalancerGroups = NetworkUtility.GetLoadBalancerGroup(loadBalancer.Identifier);

        // Arguments are the group list, its count, a column count of 6 and the load balancer id in
        // "N" format.
        SSCTableView blob = NetworkUtility.InitLbGroupListTable(LoadBalancerGroups, LoadBalancerGroups.Count, 6, loadBalancer.Identifier.ToString("N"));

        return blob;
    }

    /// <param name="selected"></param>
    /// <returns></returns>
    private string[] GetSelectedId(string selected)
    {
        string[] selecteditem = null;
        selecteditem = SSCUtility.StringSplit(selected);
        return selecteditem;
    }

    /// <summary>
    /// ロードバランサグループ削除
    /// </summary>
    /// <param name="lbIdentifier"></param>
    private void DeleteLoadBalancerGroup(Guid lbIdentifier)
    {
        // Groups chosen in "selected" are deleted under this load balancer's identifier.
        Guid[] lbGroupId = SSCUtility.StringToGuidArray(Request["selected"]);

        INetworkDeviceManager networkdeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        networkdeviceManager.DeleteLoadBalancerGroup(lbGroupId, lbIdentifier); ;
    }

    /// <summary>
    /// ロードバランサ開放
    /// </summary>
    /// <param name="loadBalancer"></param>
    private void ReleaseLoadBalancer(NetworkDevice loadBalancer)
    {
        // Release sets the managed status back to Discovered and writes the whole device back
        // through UpdateNetworkDevice.
        loadBalancer.ManagedStatus = ManagedStatus.Discovered;

        INetworkDeviceManager networkdeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        networkdeviceManager.UpdateNetworkDevice(new NetworkDevice[] { loadBalancer });
    }

    /// <summary>
    /// LoadBalancer情報を取得する
    /// </summary>
    /// <param name="loadBalancer"></param>
    /// <param name="policy"></param>
    /// <returns></returns>
    private SSCObjectTableView InitBaseInfoTable(NetworkDevice loadBalancer,PolicyCollection policy)
    {
        // Policies are handed over at construction; the device is the single object whose rows the
        // model renders.
        BaseInfoTableModel blob = new BaseInfoTableModel(policy);
        blob.SetObject(loadBalancer);
        return new SSCObjectTableView() { tableModel = blob };
    }

    /// <summary>
    /// 自動リロード
    /// </summary>
    private Hashtable RegularlyUpdate(NetworkDevice loadBalancer)
    {
        SSCTableRow[] currentRowsTableRows = null;
        SSCTableView nextTableView = null;
        string tableName = "lbgrouplisttable";

        // Rows of the currently shown page of the saved group table.
        currentRowsTableRows = SSCUtility.GetCurrentPageRows(tableName);
        // A fresh table is built only when the shown page has rows; otherwise null is passed on as
        // the next view.
        if (currentRowsTableRows != null && currentRowsTableRows.Length > 0)
        {
            nextTableView = CreateLbGroupTableView(loadBalancer);
        }

        return SSCUtility.GetAutoUpdateInfo(tableName, nextTableView, currentRowsTableRows);
    }

    /// <summary>
    /// LoadBalancerのエラーリセット
    /// </summary>
    private void ErrorResetLoadBalancer()
    {
        ICustomObjectManager manager = SSCUtility.GetManagerByType(typeof(ICustomObjectManager).Name) as ICustomObjectManager;
        Guid resourceId = SSCUtility.StringToGuid(Request["id"]);
        
        // The reset call takes an array; a one-element array limits it to this device.
        Guid[] resourceIds = new Guid[1] { resourceId };

        manager.ResetObjectHardwareStatus(resourceIds, ElementType.NetworkDevice);
    }

    /// <summary>
    /// Tabモデル
    /// </summary>
    class BaseInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// The constructor replaces this initializer with its argument, which may be null;
        /// ConvertToRows checks for null before listing policies.
        /// </summary>
        PolicyCollection policy = new PolicyCollection();

        public BaseInfoTableModel(PolicyCollection policy)
        {
            this.policy = policy;
        }
        /// <summary>
        /// 表にデータを入力する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // Any object other than a NetworkDevice yields null instead of rows.
            if (obj is NetworkDevice)
            {
                NetworkDevice lb = obj as NetworkDevice;

                List<SSCTableCell> cells = new List<SSCTableCell>();
                List<SSCTableRow> rows = new List<SSCTableRow>();

                // The label and value cells each take half of the row width.
                SSCTableCell nameTitleCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Name);
                nameTitleCell.width = "50%";
                cells.Add(nameTitleCell);
                SSCTableCell nameValueCell = SSCTableCell.CreateTextCell(lb.Name);
                nameValueCell.width = "50%";
                cells.Add(nameValueCell); rows.Add(SSCUtility.CreateSSCTableRow(cells));

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Type));
                cells.Add(SSCTableCell.CreateTextCell(NetworkUtility.GetStringNetworkDeviceType(lb.Type))); rows.Add(SSCUtility.CreateSSCTableRow(cells));

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_IPAddress));
                // An unset IP address is shown as an empty string.
                string ip = lb.IpAddress == null ? "" : lb.IpAddress.ToString();
                cells.Add(SSCTableCell.CreateTextCell(ip)); rows.Add(SSCUtility.CreateSSCTableRow(cells));


                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_ModelName));
                cells.Add(SSCTableCell.CreateTextCell(lb.ModelName)); rows.Add(SSCUtility.CreateSSCTableRow(cells));


                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_ManagementStatus));
                cells.Add(SSCUtility.CreateResourceManageStatusCell(lb.ManagedSubStatus, lb.ManagedStatus)); rows.Add(SSCUtility.CreateSSCTableRow(cells));

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_SummaryStatus));
                cells.Add(SSCUtility.CreateSummaryStatusCell(lb.SummaryStatus)); rows.Add(SSCUtility.CreateSSCTableRow(cells));

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_HardwareStatus));
                cells.Add(SSCUtility.CreateHardwareStatusCell(lb.HardwareStatus)); rows.Add(SSCUtility.CreateSSCTableRow(cells));

                cells.Add(SSCTableCell.CreateTextCell(Resources.Messages.Text_Description));
                cells.Add(SSCTableCell.CreateTextCell(lb.Description)); rows.Add(SSCUtility.CreateSSCTableRow(cells));


                // Policy rows follow the fixed rows; for example, two policies give the labels
                // Text_PolicyName + "#1" and "#2", each beside that policy's name.
                if (policy != null && policy.Count > 0)
                {
                    List<SSCTableRow> suporttablerow = new List<SSCTableRow>();
                    for (int count = 0; count < policy.Count; count++)
                    {
                        SSCTableRow LBRow = new SSCTableRow(1);
                        SSCTableCell celllbdisplayname = SSCTableCell.CreateTextCell(Resources.Messages.Text_PolicyName + "#" + (count + 1));
                        SSCTableCell succellisenable = SSCTableCell.CreateTextCell(policy[count].Name);
                        LBRow.cells = new SSCTableCell[] { celllbdisplayname, succellisenable };
                        suporttablerow.Add(LBRow);
                    }
                    rows.AddRange(suporttablerow);
                }
                return rows.ToArray();
            }
            else
            {
                return null;
            }
        }
        
    }
}
