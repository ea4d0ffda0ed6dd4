/*
 * Serves the firewall list page's data requests as JSON. An optional action in the request can
 * release selected firewalls, delete selected firewall profiles or start firewall collection
 * through the network device manager. The "show" action instead adds the node path and a page size
 * combo box. Whatever the action, every response then carries two tables built fresh: the managed
 * firewall list and the firewall profile list. Because the tables are built after the action, the
 * client sees its result. The firewall table pages through FWListTableModel. The profile table
 * puts one child row for each packet filtering rule under each profile row from
 * FWProfileTableModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Resource_Network_Action_FirewallListAction : SSCPage
{
    /// <summary>
    /// Each request ends in one JSON write of the result hashtable, holding at least the
    /// firewalltable and fwprofiletable keys.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable result = new Hashtable();

        String action = Request["action"];

        // A missing action, or one not listed below, goes straight to building the two tables, so
        // a plain request just refreshes them.
        if (action != null)
        {
            switch (action)
            {
                case "show":
                    {
                        // Only the show action adds nodepath and firewallcount; the other actions
                        // return only the two tables.
                        result.Add("nodepath",SSCUtility.GetNodepath(Request["id"]));
                        result.Add("firewallcount", SSCUtility.CreatePageSizeSelectComboBox("comboboxId", Request["pagesizes"], "Resource", "Network.FirewallList.PageSizes"));
                        break;
                    }
                case "releasefirewall":
                    {
                        ReleaseFirewall();
                        break;
                    }
                case "deletefwProfile":
                    {
                        DeleteFirewallProfile();
                        break;
                    }
                case "collectfirewall":
                    {
                        CollectFirewall();
                        break;
                    }
                default: break;
            }
        }

        // The tables are built after the action has run, so a release, delete or collect done in
        // this request is already reflected in them.
        result.Add("firewalltable", CreateFirewallListTableView());
        result.Add("fwprofiletable", InitFirewallProfileTable());

        Response.Write(JsonSerializer.GetInstance().ToJson(result));
    }

    private SSCTableView CreateFirewallListTableView()
    {
        int colCount = 4;
        // The request's pagesizes value, read against the configured page size list, becomes
        // maxRow, the row limit passed to CreateSSCTableView below.
        int maxRow = SSCUtility.GetCurrentPageSize(Request["pagesizes"], "Resource", "Resource.Network.FirewallList.PageSizes");

        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;

        // A one-element type filter limits the enumeration to firewalls.
        NetworkDeviceType[] devicetype = new NetworkDeviceType[] { NetworkDeviceType.Firewall };
        NetworkDevice[] firewallList = networkDeviceManager.EnumerateManagedNetworkDeviceByType(devicetype);
        FWListTableModel fWListTableModel = new FWListTableModel(colCount);
        // Objects and row ids are parallel arrays: GetRowIds builds ids in device order, so row i
        // is keyed by device i's identifier.
        fWListTableModel.SetObjects(firewallList, GetRowIds(firewallList));

        // Column 0 is the name column, whose cells carry the device name as their sort value.
        fWListTableModel.Sort(0, true);

        var result = SSCUtility.CreateSSCTableView(fWListTableModel, maxRow);
        // The view is saved after sorting, so the stored copy has the same row order as the one
        // returned.
        SSCUtility.SaveDetailTableView(result, "firewalllisttable");

        return result;
    }


    private void CollectFirewall()
    {
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // Collection takes nothing from the request; the firewall table built afterwards in
        // Page_Load shows its outcome.
        networkDeviceManager.CollectFirewall();
    }
    private void ReleaseFirewall()
    {
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // nwdeviceIds is turned into a Guid array, and all the listed firewalls are released in
        // one manager call.
        Guid[] IDs = SSCUtility.StringToGuidArray(Request["nwdeviceIds"]);
        networkDeviceManager.ReleaseFirewall(IDs);
    }
    private void DeleteFirewallProfile()
    {
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // fwprofileIds is converted the same way, and all listed profiles are deleted in one call.
        Guid[] IDs = SSCUtility.StringToGuidArray(Request["fwprofileIds"]);
        networkDeviceManager.DeleteFireWallProfile(IDs);
    }

    /// <summary>
    /// 生成网络隔离装置列表的行的标识集合。
    /// </summary>
    /// <param name="Datas">网络设备集合。</param>
    /// <returns>行标识数组。</returns>
    private static string[] GetRowIds(NetworkDevice[] Datas)
    {
        // The "N" format gives 32 hex digits without hyphens, so identifier
        // 0f8fad5b-d9cb-469f-a165-70867728950e becomes row id 0f8fad5bd9cb469fa16570867728950e.
        List<string> rowIds = new List<string>();

        for (int i = 0; i < Datas.Length; i++)
        {
            rowIds.Add(Datas[i].Identifier.ToString("N"));
        }

        return rowIds.ToArray();
    }

    /// <summary>
    /// 创建Firewall profile table。
    /// </summary>
    /// <returns>Firewall profile table。</returns>
    private SSCTableView InitFirewallProfileTable()
    {
        INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;

        FirewallProfile[] firewallProfiles = manager.EnumerateFireWallProfile();

        // Profiles are put in name order here, and rows are added in that order; no Sort call on
        // the model follows in this method.
        Array.Sort(firewallProfiles, SSCComparison.CompareFwprofileByName);

        // Eight columns: on a profile row, column 0 holds the name and column 7 the edit link. The
        // rule rows from CreateNodeRow fill columns 1 to 6 and leave 0 and 7 blank, so they line
        // up under their parent.
        SSCTableModel tableModel = new FWProfileTableModel(8);

        // With no profiles, the model gets no rows and an empty table view is still returned.
        if (firewallProfiles != null && firewallProfiles.Length > 0)
        {
            for (int i = 0; i < firewallProfiles.Length; i++)
            {
                CreateFWProfileTableRow(firewallProfiles[i], tableModel);
            }
        }


        SSCTableView table = SSCUtility.CreateSSCTableView(tableModel);
        return table;
    }

    /// <summary>
    /// 生成Firewall profile列表的行的标识集合。
    /// </summary>
    /// <param name="firewallProfiles">Firewall profile集合。</param>
    /// <returns>行标识数组。</returns>
    private static string[] GetRowIds(FirewallProfile[] firewallProfiles)
    {
        List<string> rowIds = new List<string>();

        for (int i = 0; i < firewallProfiles.Length; i++)
        {
            rowIds.Add(firewallProfiles[i].Identifier.ToString("N"));
        }

        return rowIds.ToArray();
    }

    /// <summary>
    /// 添加防火墙配置的行。
    /// </summary>
    /// <param name="firewallprofile">防火墙配置。</param>
    /// <param name="model">列表页面model。</param>
    private void CreateFWProfileTableRow(FirewallProfile firewallprofile, SSCTableModel model)
    {
        // Each packet filtering rule of the profile becomes one child row, and the profile itself
        // becomes the parent row added at the end with these children attached.
        List<SSCTableRow> rowsList = new List<SSCTableRow>();
        List<PacketFilteringProfile> packetFilteringProfileList = new List<PacketFilteringProfile>();
        packetFilteringProfileList.AddRange(firewallprofile.PacketFilteringProfiles);
        foreach (PacketFilteringProfile packetFilteringProfile in packetFilteringProfileList)
        {
            SSCTableRow tablerow = CreateNodeRow(packetFilteringProfile);
            tablerow.rowId = SSCUtility.GuidToString(firewallprofile.Identifier);
            tablerow.showCheckbox = false;
            rowsList.Add(tablerow);
        }

        // The parent row is keyed by the profile identifier in "N" format, and the child rows
        // built above are passed along with it.
        model.AddRow(firewallprofile, firewallprofile.Identifier.ToString("N"), false, rowsList.ToArray());

    }

    /// <summary>
    /// 生成网络包过滤行。
    /// </summary>
    /// <param name="packetFilteringProfile">网络包过滤配置对象。</param>
    /// <returns>网络包过滤行。</returns>
    private SSCTableRow CreateNodeRow(PacketFilteringProfile packetFilteringProfile)
    {
        SSCTableCell cell1 = SSCTableCell.CreateTextCell("");
        // Protocol and Handling are shown as text produced by NetworkUtility rather than as raw
        // values.
        SSCTableCell cell2 = SSCTableCell.CreateTextCell(NetworkUtility.GetProtocolType(packetFilteringProfile.Protocol));
        SSCTableCell cell3 = SSCTableCell.CreateTextCell(packetFilteringProfile.SourceIpAddress);
        // A port of 0 shows as an empty cell rather than "0": SourcePort 0 gives "" and SourcePort
        // 443 gives "443". The destination port below follows the same rule.
        SSCTableCell cell4 = SSCTableCell.CreateNumberCell((packetFilteringProfile.SourcePort != 0) ? packetFilteringProfile.SourcePort.ToString() : string.Empty);
        SSCTableCell cell5 = SSCTableCell.CreateTextCell(packetFilteringProfile.DestinationIpAddress);
        SSCTableCell cell6 = SSCTableCell.CreateNumberCell((packetFilteringProfile.DestinationPort != 0) ? packetFilteringProfile.DestinationPort.ToString() : string.Empty);
        SSCTableCell cell7 = SSCTableCell.CreateTextCell(NetworkUtility.GetHandleType(packetFilteringProfile.Handling));
        SSCTableCell cell8 = SSCTableCell.CreateTextCell("");

        SSCTableRow row = new SSCTableRow(8);
        row.cells = new SSCTableCell[] { cell1, cell2, cell3, cell4,cell5,cell6,cell7,cell8 };
        row.rowId = SSCUtility.GuidToString(packetFilteringProfile.Identifier);
        return row;
    }

    /// <summary>
    /// Firewall表格对应的Model类。
    /// </summary>
    public class FWListTableModel : SSCTableModel
    {
        /// <summary>
        /// 类构造器
        /// </summary>
        /// <param name="columnCount">列数。</param>
        public FWListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// 根据数据源，组织与填充条目的每一列相关的显示信息。
        /// </summary>
        /// <param name="obj">数据源。</param>
        /// <param name="column">列号。</param>
        /// <returns>与数据列相关的显示信息的对象。</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell retItem = null;
            NetworkDevice curObj = obj as NetworkDevice;

            // Column 0 shows the name with the firewall image. Column 1 shows "" for a null IP
            // address, while its sort value stays the address object itself. Any column outside 0
            // to 3 returns null.
            switch (column)
            {
                case 0:
                    retItem = SSCTableCell.CreateImageTextCell(curObj.Name, Resources.Images.Img_Firewall, curObj.Name);
                    retItem.SetSortValue(curObj.Name);
                    break;
                case 1:
                    retItem = SSCTableCell.CreateTextCell(curObj.IpAddress == null ? "" : curObj.IpAddress.ToString());
                    retItem.SetSortValue(curObj.IpAddress);
                    break;
                case 2:
                    retItem = SSCTableCell.CreateTextCell(curObj.ModelName);
                    retItem.SetSortValue(curObj.ModelName);
                    break;
                case 3:
                    // The edit link calls the client-side openEditFirewallPage with the identifier
                    // string from SSCUtility.GuidToString, placed in quotes inside the script.
                    retItem = SSCTableCell.CreateImageLinkCell("", "javascript:openEditFirewallPage('" + SSCUtility.GuidToString(curObj.Identifier) + "')", Resources.Images.Img_Property, Resources.Messages.Button_Edit);
                    retItem.css = "center";
                    break;
            }

            return retItem;
        }
    }

    /// <summary>
    /// Firewall profile表格对应的Model类。
    /// </summary>
    public class FWProfileTableModel : SSCTableModel
    {
        /// <summary>
        /// 类构造器
        /// </summary>
        /// <param name="columnCount">列数。</param>
        public FWProfileTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// 根据数据源，组织与填充条目的每一列相关的显示信息。
        /// </summary>
        /// <param name="obj">数据源。</param>
        /// <param name="column">列号。</param>
        /// <returns>与数据列相关的显示信息的对象。</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell retItem = null;
            FirewallProfile curObj = obj as FirewallProfile;

            // A profile row has content only in column 0 (name) and column 7 (edit link); columns
            // 1 to 6 stay blank because the rule fields sit in the child rows. Columns beyond 7
            // get null.
            switch (column)
            {
                case 0:
                    retItem = SSCTableCell.CreateTextCell(curObj.Name);
                    break;
                case 1:
                    retItem = SSCTableCell.CreateTextCell("");
                    break;
                case 2:
                    retItem = SSCTableCell.CreateTextCell("");
                    break;
                case 3:
                    retItem = SSCTableCell.CreateTextCell("");
                    break;
                case 4:
                    retItem = SSCTableCell.CreateTextCell("");
                    break;
                case 5:
                    retItem = SSCTableCell.CreateTextCell("");
                    break;
                case 6:
                    retItem = SSCTableCell.CreateTextCell("");
                    break;
                case 7:
                    retItem = SSCTableCell.CreateImageLinkCell("", "javascript:openFirewallProfileEdit('" + SSCUtility.GuidToString(curObj.Identifier) + "')", Resources.Images.Img_Property, Resources.Messages.Button_Edit);
                    retItem.css = "center";
                    break;
            }

            return retItem;
        }
    }
}
