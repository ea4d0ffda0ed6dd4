/*
 * Backs the VXLAN scope detail screen and always answers with one JSON object built in Page_Load.
 * "show" fetches the virtual network scope by id and writes its node path, a name/description
 * table and a paged table of its overlay VLANs. "addVXLAN" and "deleteVXLAN" change the scope's
 * VXLANs through IVMManager, then re-fetch the scope and rebuild only the VXLAN table. Both table
 * builders run the list through InitVXLANTableModel, with row ids taken from each setting's
 * Identifier. Both save the resulting view under "VXLANlisttable", so the add and delete paths
 * replace the view that show stored.
 */
using System.Collections;
using System;

using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using ZenvoNor;
using WebConsole.Perspective.Common;
using ZenvoNor.DataAccess;
using log4net;
using log4net.Core;


public partial class Virtual_Action_VXLANScopeDetailAction : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    protected void Page_Load(object sender, System.EventArgs e)
    {

        // Every action, including unknown ones, ends with this table written as JSON, so an
        // unrecognised action yields an empty object.
        Hashtable serializerData = new Hashtable();
        IVMManager service = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
        VirtualNetworkScope scope = null;
        switch (Request["action"])
        {
            case "show":
                scope = service.QueryVirtualNetworkScope(SSCUtility.StringToGuid(Request["id"]));
                // A missing scope still produces a response: the node path gets an empty label and
                // the tables are built from null.
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], scope != null ? scope.Name : "", "javascript:void(0);"));
                serializerData.Add("VXLANScopeBasictableData", InitBaseTable(scope));
                serializerData.Add("id", Request["id"]);
                InitVXLANTable(serializerData, scope != null ? scope.VxlanList : null);
                break;
            case "addVXLAN":
                OverlayVlanSetting addedVlan = new OverlayVlanSetting();
                addedVlan.Name = Request["addname"];
                addedVlan.Description = Request["addDestination"];
                addedVlan.TargetId = SSCUtility.StringToGuid(Request["id"]);
                // An ArgumentException from creation is passed to the client under
                // AddArgumentException instead of ending the request, and the table is still
                // refreshed below.
                try
                {
                    service.CreateVxlan(addedVlan);
                }
                catch (ArgumentException ex)
                {
                    serializerData.Add("AddArgumentException", ex.Message);
                }

                // Re-querying after the change makes the returned table reflect the stored state,
                // even when the add did not succeed.
                scope = service.QueryVirtualNetworkScope(SSCUtility.StringToGuid(Request["id"]));
                UpdateVXLANTableForAddDelete(serializerData, scope != null ? scope.VxlanList : null, Request["vxlanpagesize"]);
                break;
            case "deleteVXLAN":
                // rowsid is split into ids and each VXLAN is deleted with its own call. Without
                // rowsid nothing is deleted, but the table is still rebuilt.
                if (Request["rowsid"] != null)
                {
                    String[] ids = SSCUtility.StringSplit(Request["rowsid"]);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        String removeId = ids[i];
                        service.DeleteVxlan(SSCUtility.StringToGuid(removeId));
                    }
                }

                scope = service.QueryVirtualNetworkScope(SSCUtility.StringToGuid(Request["id"]));
                UpdateVXLANTableForAddDelete(serializerData, scope != null ? scope.VxlanList : null, Request["vxlanpagesize"]);
                break;
            default:
                break;
        }

        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));

    }

    /// <summary>
    /// 產生基本資訊表格內容
    /// </summary>
    /// <param name="NetworkScope"></param>
    /// <returns></returns>
    private SSCObjectTableView InitBaseTable(VirtualNetworkScope NetworkScope)
    {
        BaseNetworkTableModel tableModel = new BaseNetworkTableModel();
        tableModel.SetObject(NetworkScope);

        return new SSCObjectTableView() { tableModel = tableModel };
    }

    /// <summary>
    /// 基本資訊表格用class
    /// </summary>
    private class BaseNetworkTableModel : SSCObjectTableModel
    {
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            VirtualNetworkScope data = obj as VirtualNetworkScope;
            SSCPage sscpage = new SSCPage();

            // A null object yields two rows with empty values rather than no rows.
            SSCTableRow row0 = SSCTableRow.CreatTextRow(Resources.Messages.Text_Name, data != null ? data.Name : "");
            SSCTableRow row1 = SSCTableRow.CreatTextRow(Resources.Messages.Text_Description, data != null ? data.Description : "");

            return new SSCTableRow[] { row0, row1 };
        }
    }

    /// <summary>
    /// Orverlay VLAN 情報创建总表
    /// </summary>
    /// <param name="serializerData"></param>
    private void InitVXLANTable(Hashtable serializerData, OverlayVlanSetting[] vxlanList)
    {
        SSCTableView tableView = new SSCTableView();
        // With no VXLAN list an empty SSCTableView is sent and saved, while the page-size combo
        // box is always added.
        if (vxlanList != null)
        {
            InitVXLANTableModel tableModel = new InitVXLANTableModel(4);

            // The initial page size comes from the stored Virtual /
            // VXLANScopeDetail.VXLANList.PageSizes setting. UpdateVXLANTableForAddDelete instead
            // takes it from the vxlanpagesize request value.
            int pageSize = SSCUtility.GetCurrentPageSize(null, "Virtual", "VXLANScopeDetail.VXLANList.PageSizes");
            // Row ids are built in the same order as the list, one per setting, so row n carries
            // the identifier of vxlanList[n].
            tableModel.SetObjects(vxlanList,
                GetlOverlayVlanRowId(vxlanList));
            tableView = SSCUtility.CreateSSCTableView((SSCTableModel)tableModel, pageSize);

            tableView.tableModel = tableModel;
        }
        serializerData.Add("VXLANtable", tableView);
        serializerData.Add("VXLANpagesizes", SSCUtility.CreatePageSizeSelectComboBox("VXLANpagesizescombobox", pageSize: null, screenName: "Virtual", propertyName: "VXLANScopeDetail.VXLANList.PageSizes"));

        SSCUtility.SaveDetailTableView(tableView, "VXLANlisttable", true);

    }

    
    /// <summary>
    /// 将OverlayVlanSetting[]转换为string[]
    /// </summary>
    /// <param name="lsoverlayVlanSetting"></param>
    /// <returns></returns>
    private string[] GetlOverlayVlanRowId(OverlayVlanSetting[] lsoverlayVlanSetting)
    {
        List<string> lsOverlayVlanRowId = new List<string>();
        // Null or empty input gives an empty array, never null.
        if (lsoverlayVlanSetting != null && lsoverlayVlanSetting.Length > 0)
        {
            foreach (OverlayVlanSetting setting in lsoverlayVlanSetting)
            {
                lsOverlayVlanRowId.Add(SSCUtility.GuidToString(setting.Identifier));
            }
        }
        return lsOverlayVlanRowId.ToArray();
    }

    /// <summary>
    /// Orverlay VLAN 情報更新总表
    /// </summary>
    /// <param name="serializerData"></param>
    private void UpdateVXLANTableForAddDelete(Hashtable serializerData, OverlayVlanSetting[] vxlanList, string pagesize)
    {
        SSCTableView tableView = new SSCTableView();
        // Unlike InitVXLANTable, this runs even when vxlanList is null, handing SetObjects a null
        // list and an empty id array.
        InitVXLANTableModel tableModel = new InitVXLANTableModel(4);

        tableModel.SetObjects(vxlanList,
            GetlOverlayVlanRowId(vxlanList));
        // The page size is the client's current choice, parsed from the request string.
        int pagesizes = SSCUtility.ParseStringToInt(pagesize);
        tableView = SSCUtility.CreateSSCTableView((SSCTableModel)tableModel, pagesizes);
        tableView.tableModel = tableModel;

        serializerData.Add("VXLANtable", tableView);
        SSCUtility.SaveDetailTableView(tableView, "VXLANlisttable", true);

    }



    /// <summary>
    /// VXLAN画面 table 的 TableModel。
    /// </summary>
    private class InitVXLANTableModel : SSCTableModel
    {
        /// <summary>
        /// Callers pass 4, matching the four columns handled in ConvertToCell.
        /// </summary>
        public InitVXLANTableModel(int columnCount) : base(columnCount) { }
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            OverlayVlanSetting data = obj as OverlayVlanSetting;

            // Each column sorts by the same string it displays, so VXLAN ID sorts as text rather
            // than as a number.
            switch (column)
            {
                case 0://Name
                    cell = SSCTableCell.CreateTextCell(data != null ? data.Name : "");
                    cell.SetSortValue(data != null ? data.Name : "");
                    break;
                case 1://VXLAN ID
                    cell = SSCTableCell.CreateTextCell(data != null ? data.ExtendId.ToString() : "");
                    cell.SetSortValue(data != null ? data.ExtendId.ToString() : "");
                    break;
                case 2://Multicast  Address
                    cell = SSCTableCell.CreateTextCell(data != null && data.MulticastAddress != null ?data.MulticastAddress.ToString() : "");
                    cell.SetSortValue(data != null && data.MulticastAddress != null ? data.MulticastAddress.ToString() : "");
                    break;
                case 3://Virtual Network
                    String virtualNetwork = "";
                    if (data != null)
                    {
                        if (data.PortGroupList != null && data.PortGroupList.Count > 0)
                        {
                            foreach (DeviceVlan item in data.PortGroupList)
                            {
                                // Each name is appended after a comma, leaving a leading comma
                                // that is stripped below. For example, port groups A and B give
                                // ",A,B" and then "A,B".
                                virtualNetwork = virtualNetwork + "," + item.Name;
                            }
                        }

                        if (!string.IsNullOrEmpty(virtualNetwork))
                        {
                            virtualNetwork = virtualNetwork.Substring(1);
                        }
                    }
                    cell = SSCTableCell.CreateTextCell(virtualNetwork);
                    cell.SetSortValue(virtualNetwork);
                    break;
            }
            // A column outside 0 to 3 returns the blank cell created at the top.
            return cell;
        }
    }
}
