/*
 * Answers the "show" request for a virtual tenant network with a single JSON object. The object
 * holds a node path, a two-row attribute table and three paged tables for bridges, routers and
 * external nodes, each with its page-size combo box. Each Init*Table method creates a table model
 * with a fixed column count and adds one parent row per item. Each parent row gets child rows
 * built by the matching Create*Row method. The model's ConvertToCell fills the parent row's cells,
 * mainly the name in column 0, and the child rows fill the remaining columns. The view is sized
 * with the stored page size and saved under its own key. When no detail is found, null lists reach
 * the row builders, which add no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Business;
using ZenvoNor;

public partial class Resource_Network_Action_VTNDetailAction : SSCPage
{
    #region protected members
    /// <summary>
    /// Only "show" writes anything, and any other action leaves the response empty.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable ht = new Hashtable();
        INetworkDeviceManager networkDeviceManager = null;
        VirtualTenantNetworkInfo detail = null;
        if ("show".Equals(Request["action"]))
        {
            networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            detail = networkDeviceManager.GetVirtualTenantNetworkInfo(SSCUtility.StringToGuid(Request["id"]));
            // Each field is guarded against a null detail, so an unknown id still yields all keys,
            // with an empty name and empty tables.
            ht.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], detail != null ? detail.VirtualTenantNetwork.Name : "", "javascript:void(0);"));
            ht.Add("TenantNetworktable", InitTenantNetworkTable(detail != null ? detail.VirtualTenantNetwork : null));
            ht.Add("bridgetable", InitBridgeTable(detail != null ? detail.VirtualBridgeList : null));
            // The settings key passed here is the same one the matching Init method gives
            // GetCurrentPageSize, so the combo box and the table's page size refer to one stored
            // setting.
            ht.Add("bridgepagesizes", SSCUtility.CreatePageSizeSelectComboBox("bridgepagesizescombobox", null, "Virtual", "VTNDetail.BridgeList.PageSizes"));
            ht.Add("routertable", InitRouterTable(detail != null ? detail.VirtualRouterList : null));
            ht.Add("routerpagesizes", SSCUtility.CreatePageSizeSelectComboBox("routerpagesizescombobox", null, "Virtual", "VTNDetail.RouterList.PageSizes"));
            ht.Add("externaltable", InitExternaltable(detail != null ? detail.VirtualNodeList : null));
            ht.Add("externalpagesizes", SSCUtility.CreatePageSizeSelectComboBox("VXLANpagesizescombobox", null, "Virtual", "VTNDetail.ExternalList.PageSizes"));

            Response.Write(JsonSerializer.GetInstance().ToJson(ht));
        }
    }
    /// <summary>
    /// The tenant network is shown as an object table whose rows come from
    /// TenantNetworkTableModel.ConvertToRows rather than from added rows.
    /// </summary>
    private SSCObjectTableView InitTenantNetworkTable(VirtualTenantNetwork tenantwork)
    {
        TenantNetworkTableModel tableModel = new TenantNetworkTableModel();
        tableModel.SetObject(tenantwork);
        return new SSCObjectTableView { tableModel = tableModel };
    }

    /// <summary>
    /// Three columns: bridge name and VLAN list on the parent row, and interface name on child
    /// rows. The view is saved under "bridgetable" after its page size is applied.
    /// </summary>
    private SSCTableView InitBridgeTable(VirtualBridgeInfo[] VirtualBridgeInfoList)
    {
        SSCTableView tableView = new SSCTableView();
        SSCTableModel tableModel = new BridgeTableModel(3);
        int pageSize = SSCUtility.GetCurrentPageSize(null, "Virtual",
                                  "VTNDetail.BridgeList.PageSizes");

        this.CreateBridgeTableRow(VirtualBridgeInfoList, tableModel);
        tableView = SSCUtility.CreateSSCTableView(tableModel, pageSize);
        tableView.tableModel = tableModel;
        SSCUtility.SaveDetailTableView(tableView, "bridgetable", true);
        return tableView;
    }

    /// <summary>
    /// Each bridge becomes one parent row keyed by a freshly generated GUID string, so row ids
    /// differ on every request. A bridge with no interfaces gets an empty child array.
    /// </summary>
    private void CreateBridgeTableRow(VirtualBridgeInfo[] listBridge, SSCTableModel tableModel)
    {
        if (listBridge != null && listBridge.Length > 0)
        {
            foreach (VirtualBridgeInfo bridgeme in listBridge)
            {
                List<SSCTableRow> childRows = new List<SSCTableRow>();
                DevicePort[] InterfaceList = bridgeme.InterfaceList;
                if (InterfaceList != null && InterfaceList.Length > 0)
                {
                    foreach (DevicePort prot in InterfaceList)
                    {
                        SSCTableRow childRow = CreateBridgeRow(prot);
                        childRows.Add(childRow);
                    }
                }

                tableModel.AddRow(bridgeme, SSCUtility.GuidToString(Guid.NewGuid()), false, childRows.ToArray());
            }
        }
    }
    /// <summary>
    /// Columns 0 and 1 stay blank so the port name sits in column 2, which BridgeTableModel leaves
    /// empty on the parent row.
    /// </summary>
    private SSCTableRow CreateBridgeRow(DevicePort prot)
    {
        
        SSCTableCell portCell = SSCTableCell.CreateTextCell(prot.Name);
        SSCTableCell[] cells = { new SSCTableCell(), new SSCTableCell(), portCell };
        return new SSCTableRow(3) { cells = cells };
    }

    /// <summary>
    /// Four columns: the router name is on the parent row, and each interface's name, address and
    /// MAC are on child rows in columns 1 to 3.
    /// </summary>
    private SSCTableView InitRouterTable(VirtualRouterInfo[] RouterList)
    {
        SSCTableView tableView = new SSCTableView();
        SSCTableModel tableModel = new RouterTableModel(4);
        int pageSize = SSCUtility.GetCurrentPageSize(null, "Virtual",
                                  "VTNDetail.RouterList.PageSizes");

        this.CreateRouterTableRow(RouterList, tableModel);
        tableView = SSCUtility.CreateSSCTableView(tableModel, pageSize);
        tableView.tableModel = tableModel;
        SSCUtility.SaveDetailTableView(tableView, "routertable", true);
        return tableView;
    }

    /// <summary>
    /// The parameter is named listBridge but holds routers. Each router gets one parent row with a
    /// new GUID key and one child row per interface.
    /// </summary>
    private void CreateRouterTableRow(VirtualRouterInfo[] listBridge, SSCTableModel tableModel)
    {
        if (listBridge != null && listBridge.Length > 0)
        {
            foreach (VirtualRouterInfo routerme in listBridge)
            {
                List<SSCTableRow> childRows = new List<SSCTableRow>();
                DevicePort[] InterfaceList = routerme.InterfaceList;
                if (InterfaceList != null && InterfaceList.Length > 0)
                {
                    foreach (DevicePort prot in InterfaceList)
                    {
                        SSCTableRow childRow = CreateRouterRow(prot);
                        childRows.Add(childRow);
                    }
                }

                tableModel.AddRow(routerme, SSCUtility.GuidToString(Guid.NewGuid()), false, childRows.ToArray());
            }
        }
    }
    /// <summary>
    /// Every piece is guarded against a null port, so a null entry yields blank name and MAC cells
    /// and an address cell of "/".
    /// </summary>
    private SSCTableRow CreateRouterRow(DevicePort prot)
    {
        
        SSCTableCell portCell = SSCTableCell.CreateTextCell( prot != null ?prot.Name : "");
        // The slash is appended even with no address. A port with an address but no netmask shows
        // "address/", and the mask is added only when present, after conversion by
        // ChangeSubnetmaskToInt.
        string ipadd = (prot != null && prot.IpAddress != null ? prot.IpAddress.ToString() : "") + "/";
        if (prot != null && prot.Netmask != null)
        ipadd += SSCUtility.ChangeSubnetmaskToInt(prot.Netmask.ToString());
        SSCTableCell ipCell = SSCTableCell.CreateTextCell(ipadd);
        SSCTableCell macCell = SSCTableCell.CreateTextCell(prot != null && prot.MacAddress != null ? prot.MacAddress.ToString() : "");

        SSCTableCell[] cells = { new SSCTableCell(), portCell, ipCell, macCell };
        return new SSCTableRow(4) { cells = cells };
    }

    /// <summary>
    /// Three columns: the virtual node name on the parent row, and port name and VLAN id on each
    /// child row.
    /// </summary>
    private SSCTableView InitExternaltable(VirtualExternalInfo[] NodeList)
    {
        SSCTableView tableView = new SSCTableView();
        SSCTableModel tableModel = new ExternalTableModel(3);
        int pageSize = SSCUtility.GetCurrentPageSize(null, "Virtual",
                                  "VTNDetail.ExternalList.PageSizes");

        this.CreateExternalTableRow(NodeList, tableModel);
        tableView = SSCUtility.CreateSSCTableView(tableModel, pageSize);
        tableView.tableModel = tableModel;
        SSCUtility.SaveDetailTableView(tableView, "externaltable", true);
        return tableView;
    }

    /// <summary>
    /// Each external entry gets one parent row. Its child rows follow the dictionary's enumeration
    /// order of port-to-VLAN pairs, one row per pair.
    /// </summary>
    private void CreateExternalTableRow(VirtualExternalInfo[] listBridge, SSCTableModel tableModel)
    {
        if (listBridge != null && listBridge.Length > 0)
        {
            foreach (VirtualExternalInfo prot in listBridge)
            {
                List<SSCTableRow> childRows = new List<SSCTableRow>();
                Dictionary<DevicePort, DeviceVlan> OfsmapList = prot.OfsmapList;
                if (OfsmapList != null && OfsmapList.Count > 0)
                {
                    foreach (KeyValuePair<DevicePort, DeviceVlan> Ofsmap in OfsmapList)
                    {
                        SSCTableRow childRow = CreateExternalRow(Ofsmap);
                        childRows.Add(childRow);
                    }
                }

                tableModel.AddRow(prot, SSCUtility.GuidToString(Guid.NewGuid()), false, childRows.ToArray());
            }
        }
    }
    /// <summary>
    /// The VLAN id is written as decimal text, for example 100 becomes "100", in column 2 beside
    /// the port name in column 1.
    /// </summary>
    private SSCTableRow CreateExternalRow(KeyValuePair<DevicePort, DeviceVlan> Ofsmap)
    {
        
        SSCTableCell portCell = SSCTableCell.CreateTextCell(Ofsmap.Key.Name);
        int VlanId = Ofsmap.Value.VlanId;
        SSCTableCell VlanCell = SSCTableCell.CreateTextCell(VlanId.ToString());
        SSCTableCell[] cells = { new SSCTableCell(), portCell, VlanCell };
        return new SSCTableRow(3) { cells = cells };
    }

    #endregion

    #region private classes

    /// <summary>
    /// Produces exactly two label/value rows: the name and the host name of the destination
    /// manager. Either value is empty when the object or the manager is null.
    /// </summary>
    private class TenantNetworkTableModel : SSCObjectTableModel
    {
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            VirtualTenantNetwork tenantNetwork = obj as VirtualTenantNetwork;
            SSCPage page = new SSCPage();
            
            SSCTableRow name = SSCTableRow.CreatTextRow(Resources.Messages.Text_Name, tenantNetwork != null ? tenantNetwork.Name : "");
            SSCTableRow Dispatcher = SSCTableRow.CreatTextRow(Resources.Messages.Text_DestinationAssignment, tenantNetwork != null && tenantNetwork.DestinationManager != null ? tenantNetwork.DestinationManager.HostName : "");
            return new SSCTableRow[] { name, Dispatcher };
        }

    }

    private class BridgeTableModel : SSCTableModel
    {
        public BridgeTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Column 0 holds the bridge name, and column 1 holds the VLAN ids joined by commas. Column
        /// 2 is left blank on the parent row because child rows supply interface names there. Any
        /// other column returns an empty cell.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            VirtualBridgeInfo bridgeme = obj as VirtualBridgeInfo;
            switch (column)
            {
                case 0:
                    cell = SSCTableCell.CreateTextCell(bridgeme != null && bridgeme.Bridge != null ? bridgeme.Bridge.Name : "");
                    break;
                case 1:
                    string tagtext = "";
                    if (bridgeme != null && bridgeme.VlanList != null && bridgeme.VlanList.Length > 0)
                    {
                        foreach (DeviceVlan manme in bridgeme.VlanList)
                        {
                            // Each id is prefixed with a comma, and the leading one is removed
                            // below. For ids 10 and 20 the text is ",10,20", which becomes
                            // "10,20". With no VLANs the text stays "" and the Substring step is
                            // skipped.
                            tagtext += "," + manme.VlanId;
                        }
                    }
                    if (tagtext.Length > 1)
                    {
                        tagtext = tagtext.Substring(1);
                    }
                    cell = SSCTableCell.CreateTextCell(tagtext);
                    break;
                case 2:
                    cell = new SSCTableCell();
                    break;
                default:
                    break;
            }
            return cell;
        }

    }

    private class RouterTableModel : SSCTableModel
    {
        public RouterTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Only column 0 gets the router name. Columns 1 to 3 are blank because CreateRouterRow
        /// fills them on each interface's child row.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            VirtualRouterInfo routerme = obj as VirtualRouterInfo;
            switch (column)
            {
                case 0:
                    cell = SSCTableCell.CreateTextCell(routerme != null && routerme.Router != null ? routerme.Router.Name : "");
                    break;
                case 1:
                    cell = new SSCTableCell();
                    break;
                case 2:
                    cell = new SSCTableCell();
                    break;
                case 3:
                    cell = new SSCTableCell();
                    break;
                default:
                    break;
            }
            return cell;
        }

    }

    private class ExternalTableModel : SSCTableModel
    {
        public ExternalTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Column 0 shows the virtual node name. Columns 1 and 2 stay blank on the parent row
        /// because each port-to-VLAN pair fills them on its child row.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            VirtualExternalInfo ExternalInfo = obj as VirtualExternalInfo;
            switch (column)
            {
                case 0:
                    cell = SSCTableCell.CreateTextCell(ExternalInfo != null && ExternalInfo.VirtualNode != null ? ExternalInfo.VirtualNode.Name : "");
                    break;
                case 1:
                    cell = new SSCTableCell();
                    break;
                case 2:
                    cell = new SSCTableCell();
                    break;
                default:
                    break;
            }
            return cell;
        }

    }

    #endregion
}
