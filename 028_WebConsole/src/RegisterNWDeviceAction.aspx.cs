/*
 * Lists network devices of one type that are discovered but not managed, and registers selected
 * ones as managed. The request's action value does double duty. "register" sets the selected
 * devices to Managed and ends without writing JSON. Any other value is parsed as a
 * NetworkDeviceType name, filters the discovered devices and picks the localized memo text. The
 * filtered devices go into a two-column table of name and IP address, which is sorted, returned as
 * JSON and saved under unmanagednwdevicelisttable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;

public partial class Resource_Network_Action_RegisterNWDeviceAction : SSCPage
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(Resource_Network_Action_RegisterNWDeviceAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        // The resource key is Text_Memo_ followed by the action, for example Text_Memo_Firewall
        // for action Firewall. The memo is added before the switch, but the register branch never
        // writes it out.
        string memo = (string)GetLocalResourceObject("Text_Memo_" + Request["action"]);
        serializerData.Add("memo", memo);

        List<NetworkDevice> nwDeviceList = null;
    
        String action = Request["action"];
        string returnId = Request["id"];
        switch (action)
        {

            case "register":
                RegisterNwDevice(Request["unmanagednwdevicelisttable-checkbox"]);
                // Returns without writing any JSON, so nothing below runs for a register request.
                return;
            default:
                serializerData.Add("nodepath", SSCUtility.GetNodepath(returnId, memo, "javascript:void(0);"));
                nwDeviceList = GetAllUnmanagedNwDevice(Request["action"]);
                serializerData.Add("returnid", returnId);
                break;
        }

        // 操作阶段：数据字典中取得分页下拉框的值
        serializerData.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", null, 
                                                                                          "Resource", "Network.RegisterNetworkList.PageSizes"));

        // No request value is passed, so the page size comes only from the configured list, just
        // as the combo box above is built.
        int maxRow = SSCUtility.GetCurrentPageSize(null, "Resource", "Network.RegisterNetworkList.PageSizes");

        // 管理网络设备列表
        SSCTableView tableView = InitNwDeviceListTable(nwDeviceList, maxRow, 2);
        // 按IP地址排序
        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(tableView.tableModel);
        IPAddressComparator ipComparater = new IPAddressComparator();
        // Column 1 holds the IP address object as its sort value for this comparator; the initial
        // order set below is by column 0, the name.
        sorter.SetComparator(ipComparater, 1);
        tableView.tableModel.SetSorter(sorter);
        tableView.tableModel.Sort(0, true);

        serializerData.Add("unmanagednwdevicelisttable", tableView);
        SSCUtility.SaveDetailTableView(tableView, "unmanagednwdevicelisttable");

        // 序列化JSON数据以备前台处理
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// 获取所有未管理网络设备（防火墙|负载均衡器）
    /// </summary>
    private List<NetworkDevice> GetAllUnmanagedNwDevice(string type) 
    {

        // The action string must be a NetworkDeviceType name such as Firewall; Enum.Parse throws
        // for a null or unknown name.
        NetworkDeviceType networkDeviceType = (NetworkDeviceType)Enum.Parse(typeof(NetworkDeviceType), type);

        NetworkDeviceCollection networkDeviceCollection = new NetworkDeviceCollection();
        List<NetworkDevice> managedLoadBalancerList = new List<NetworkDevice>();
       
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        networkDeviceCollection= networkDeviceManager.EnumerateNetworkDevice();

        foreach (NetworkDevice networkDevice in networkDeviceCollection)
        {
            
            // A device is kept only when its status is Discovered and its type matches, so managed
            // devices and devices of other types are skipped.
            if (networkDevice.ManagedStatus != ManagedStatus.Discovered)
            {
                continue;
            }
            if (networkDevice.Type != networkDeviceType)
            {
                continue;
            }
            managedLoadBalancerList.Add(networkDevice);
        }
        return managedLoadBalancerList;
    }

    /// <summary>
    /// 注册未管理网络设备（设置为管理状态）
    /// </summary>
    private void RegisterNwDevice(String selected)
    {
        Guid[] ids = SSCUtility.StringToGuidArray(selected);
        // With no ids selected there is nothing to register, and the manager is never called.
        if (ids.Length <= 0)
        {
            return;
        }
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        NetworkDeviceCollection networkDevices = networkDeviceManager.QueryNetworkDevice(ids);
        // QueryNetworkDevice turns the ids into device objects; an empty result ends here without
        // any update.
        if (networkDevices.Count <= 0)
        {
            return;
        }

        foreach (NetworkDevice networkDevice in networkDevices)
        {
            // Only ManagedStatus is changed before all devices are sent back in one
            // UpdateNetworkDevice call. After that their status no longer matches the Discovered
            // filter in GetAllUnmanagedNwDevice.
            networkDevice.ManagedStatus = ManagedStatus.Managed;
        }
        networkDeviceManager.UpdateNetworkDevice(networkDevices.ToArray());

    }

    /// <summary>
    /// 创建节点管理表格元素，包括表格的表头
    /// </summary>
    /// <param name="maxRow">最大行数</param>
    /// <returns>表格元素</returns>
    private SSCTableView InitNwDeviceListTable(List<NetworkDevice> nwDeviceList, int maxRow, int columnCount)
    {
        SSCTableView retObj = new SSCTableView();

        NwDeviceListTableModel nwDeviceTableModel = new NwDeviceListTableModel(columnCount);
        // nwDeviceList is null only on the register path, which returns before this method is
        // reached.
        nwDeviceTableModel.SetObjects(nwDeviceList.ToArray(), setRowId(nwDeviceList));
        retObj = SSCUtility.CreateSSCTableView(nwDeviceTableModel, maxRow);
     
        return retObj;
    }

    private string[] setRowId(List<NetworkDevice> nwDeviceList)
    {
        string[] rowIdList = new string[nwDeviceList.Count];
        for (int i = 0; i < nwDeviceList.Count; i++)
        {
            rowIdList[i] = nwDeviceList[i].Identifier.ToString("N");
        }
        return rowIdList;
    }

    private class NwDeviceListTableModel : SSCTableModel
    {
        public NwDeviceListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            // The cell is built directly rather than through a factory, so a column other than 0
            // or 1 gets an empty new cell rather than null.
            SSCTableCell retItem = new SSCTableCell();
            NetworkDevice curObj = obj as NetworkDevice;

            switch (column)
            {
                case 0:
                    retItem.text = curObj.Name;
                    retItem.SetSortValue(curObj.Name);
                    retItem.type = "text";
                    break;
                case 1:
                    string ipText = curObj.IpAddress == null ? "" : curObj.IpAddress.ToString();
                    retItem.text = ipText;
                    retItem.SetSortValue(curObj.IpAddress);
                    retItem.type = "text";
                    break;

            }

            return retItem;
        }

    }
}
