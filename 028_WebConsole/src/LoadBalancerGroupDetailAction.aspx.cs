/*
 * Answers a request about one load balancer group and writes the result to the response as a JSON
 * object. Page_Load branches on the "action" request parameter. "show" looks up the group and adds
 * a breadcrumb path and a base-information table. "deleterealserver" releases the selected real
 * servers from the group. After either branch, the group's real server list is enumerated and
 * added, so a delete response carries the list read after the release call. Two nested table
 * models turn the group into name/value rows and each real server into four cells.
 */
using System;
using System.Collections;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using log4net;
using System.Collections.Generic;
using WebConsole.Business;
using ZenvoNor.UniversalConnector;

public partial class Resource_Network_Action_LoadBalancerGroupDetailAction : SSCPage
{
    private static readonly ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Network_Action_LoadBalancerGroupDetailAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        // Each key added here becomes a property of the JSON object; Hashtable.Add throws on a
        // duplicate key, and each path adds every key only once.
        Hashtable resultTable = new Hashtable();
        // A missing or unknown action adds nothing in this switch, so the response holds only
        // "realserverlisttable".
        switch (Request["action"])
        {
            case "show":
                // "id" identifies the group, while "lbid" is used only to build the breadcrumb
                // path.
                LoadBalancerGroup lbGroup = NetworkUtility.QueryLoadBalancerGroup(SSCUtility.StringToGuid(Request["id"]));
                resultTable.Add("nodepath", SSCUtility.GetNodepath(Request["lbid"], lbGroup.Name, "javascript:void(0);"));
                resultTable.Add("baseinformationtable", InitBaseInfoTable(lbGroup));
                break;
            case "deleterealserver":
                DeleteRealServer();
                break;
        }
        // This runs after the switch for every action, so after "deleterealserver" the list is
        // read after ReleaseLBRealServer has returned.
        SSCTableView realServerListTable = CreateRealServerListTableView(SSCUtility.StringToGuid(Request["id"]));
        resultTable.Add("realserverlisttable", realServerListTable);
        Response.Write(JsonSerializer.GetInstance().ToJson(resultTable));
    }



    /// <summary>
    /// Builds name/value rows for a group. It keeps the page so that labels specific to this page
    /// come from its local resources, while shared labels come from Resources.Messages.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;

        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        public override WebConsole.Serialize.SSCTableRow[] ConvertToRows(object obj)
        {
            // Any object other than a LoadBalancerGroup yields null rather than an empty row
            // array.
            if (obj is LoadBalancerGroup)
            {
                LoadBalancerGroup lbGroup = obj as LoadBalancerGroup;
                List<WebConsole.Serialize.SSCTableRow> rowList = new List<WebConsole.Serialize.SSCTableRow>();

                SSCTableRow row = SSCTableRow.CreatTextRow(Resources.Messages.Text_Name, lbGroup.Name);
                rowList.Add(row);
                row = SSCTableRow.CreatTextRow(Resources.Messages.Text_VirtualServer, lbGroup.VirtualServerName);
                rowList.Add(row);
                // The IP address row is skipped when the address is null, so the table has seven
                // or eight rows.
                if (null != lbGroup.VirtualIpAddress)
                {
                    row = SSCTableRow.CreatTextRow(Resources.Messages.Text_IPAddress, lbGroup.VirtualIpAddress.ToString());
                    rowList.Add(row);
                }
                row = SSCTableRow.CreatTextRow(Resources.Messages.Text_Port, lbGroup.VirtualPort.ToString());
                rowList.Add(row);
                row = SSCTableRow.CreatTextRow((string)page.GetLocalResourceObject("Text_LoadBalanceType"), lbGroup.LoadBalanceType.ToString());
                rowList.Add(row);
                row = SSCTableRow.CreatTextRow((string)page.GetLocalResourceObject("Text_SessionType"), lbGroup.SessionType.ToString());
                rowList.Add(row);
                row = SSCTableRow.CreatTextRow((string)page.GetLocalResourceObject("Text_Cookie"), lbGroup.Cookie);
                rowList.Add(row);
                row = SSCTableRow.CreatTextRow(Resources.Messages.Text_Protocol, lbGroup.VirtualProtocol.ToString());
                rowList.Add(row);
                return rowList.ToArray();
            }
            return null;
        }
    }
    private SSCObjectTableView InitBaseInfoTable(ZenvoNor.Model.LoadBalancerGroup lbGroup)
    {
        BaseInfoTableModel tableModel = new BaseInfoTableModel(this);
        tableModel.SetObject(lbGroup);
        return new SSCObjectTableView { tableModel = tableModel };
    }

    private SSCTableView CreateRealServerListTableView(Guid LBGroupId)
    {
        INetworkDeviceManager manager = (INetworkDeviceManager)SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name);
        LBRealServer[] lbRealServerList = manager.EnumerateLBRealServer(LBGroupId);

        SSCTableView t = new SSCTableView();
        // The 4 matches the columns 0 to 3 handled in ConvertToCell: host link, IP address, port
        // and capacity.
        LBRealServerListTableModel lbRealServerListTableModel = new LBRealServerListTableModel(4);
        // Row ids pair with servers by position; both arrays come from the same array in the same
        // order.
        lbRealServerListTableModel.SetObjects(lbRealServerList, setRealServerListTableRowId(lbRealServerList));
        t = SSCUtility.CreateSSCTableView(lbRealServerListTableModel);
        return t;
    }

    /// <summary>
    /// Returns one id per real server, in array order, taken from HostId. A server with an empty
    /// HostId still gets an entry, which keeps the id array aligned with the rows.
    /// </summary>
    private string[] setRealServerListTableRowId(LBRealServer[] lbRealServerList)
    {
        List<string> idList = new List<string>();
        foreach (LBRealServer lbRealServer in lbRealServerList)
        {
            idList.Add(SSCUtility.GuidToString(lbRealServer.HostId));
        }
        return idList.ToArray();
    }

    private void DeleteRealServer()
    {
        Guid lbGroupId = SSCUtility.StringToGuid(Request["id"]);
        // The selected ids are parsed into a Guid array and released from the group named by "id"
        // in a single manager call.
        Guid[] selectedIds = SSCUtility.StringToGuidArray(Request["selectedIds"]);
        INetworkDeviceManager manager = (INetworkDeviceManager)SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name);
        manager.ReleaseLBRealServer(lbGroupId, selectedIds);
    }

    /// <summary>
    /// loadbalancerリアルサーバテーブルの<see cref="SSCTableModel">
    /// 実装クラス
    /// </see>
    /// </summary>
    private class LBRealServerListTableModel : SSCTableModel
    {
        /// <summary>
        /// このクラスを初期化します。
        /// </summary>
        /// <param name="columnCount">カラム数</param>
        public LBRealServerListTableModel(int columnCount)
            : base(columnCount)
        {
        }
        /// <summary>
        /// オブジェクトをセルに変換します。
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <param name="column">カラムインデックス</param>
        /// <returns>変換した結果</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            LBRealServer lbRealServer = obj as LBRealServer;
            SSCTableCell cell = null;
            if (lbRealServer != null)
            {
                switch (column)
                {
                    case 0:
                        // Without a host id there is no link target, so the cell is empty text and
                        // no sort value is set.
                        if (lbRealServer.HostId != Guid.Empty)
                        {
                            string longUrl = GetHostNameLinkHref(lbRealServer.HostId);
                            cell = SSCTableCell.CreateLinkCell(lbRealServer.Name, longUrl);
                            cell.SetSortValue(lbRealServer.Name);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                        }
                        break;
                    case 1:
                        // Both the address wrapper and the address inside it must be present
                        // before text and a sort value are produced.
                        if (lbRealServer.IpAddress != null && lbRealServer.IpAddress.IpAddress != null)
                        {
                            cell = SSCTableCell.CreateTextCell(lbRealServer.IpAddress.IpAddress.ToString());
                            // Sorting uses the address object rather than its text form.
                            cell.SetSortValue(lbRealServer.IpAddress.IpAddress);
                        }
                        else
                        {
                            cell = SSCTableCell.CreateTextCell("");
                        }
                        break;
                    case 2:
                        // The port and capacity cells sort by their numeric values rather than
                        // their text.
                        cell = SSCTableCell.CreateNumberCell(lbRealServer.Port.ToString());
                        cell.SetSortValue(lbRealServer.Port);
                        break;
                    case 3:
                        cell = SSCTableCell.CreateNumberCell(lbRealServer.Capacity.ToString());
                        cell.SetSortValue(lbRealServer.Capacity);
                        break;
                }
                // A column index outside 0 to 3 falls through the switch and returns a null cell.
                return cell;
            }
            return null;
        }
        private string GetHostNameLinkHref(Guid hostIdentifier)
        {
            IGroupManager manager = (IGroupManager)SSCUtility.GetManagerByType(typeof(IGroupManager).Name);
            ServerDefinition serverDefinition = manager.QueryServerDefinitionById(hostIdentifier);
            string href = string.Empty;
            // The href stays empty when no server definition is found or it has no owner group;
            // the link cell then gets an empty target.
            if (serverDefinition != null && serverDefinition.OwnerGroupId != Guid.Empty)
            {
                Guid ownerGroupId = serverDefinition.OwnerGroupId;
                Guid id = serverDefinition.Identifier;
                string resourceName = "Operating";
                string dataGroupId = SSCUtility.GuidToString(ownerGroupId);
                string dataId = SSCUtility.GuidToString(id);
                // Builds a javascript: URL that switches to the "Operating" perspective and opens
                // a host detail page with action showhost. The owner group id is passed both as
                // the perspective group and as the groupid parameter. For example, owner group G
                // and server H give '...('Operating','G', openTargetPage, true, {type:
                // 'hostdetail', parameters: {action: 'showhost', id:'H', groupid:'G'}})'.
                href = "javascript:changePerspectiveAndOpenDetailView('" + resourceName + "','" + dataGroupId + "', openTargetPage, true, "
                    + "{type: 'hostdetail',  parameters: "
                    + "{action: 'showhost', id:'" + dataId + "', groupid:'" + dataGroupId + "'}"
                    + "})";
            }
            return href;
        }
    }
}
