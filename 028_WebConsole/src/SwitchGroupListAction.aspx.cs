/*
 * Answers a request with JSON holding the node path for the requested id and a table of every
 * network device that is neither a firewall nor a load balancer. Page_Load gathers and filters the
 * devices, then hands them and their identifiers to the nested table model. The model turns each
 * device into one cell per column. The table is sorted on its first column before it is serialised
 * into the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

/// <summary>
/// The switches node's list (Resource/Network/SwitchGroupList.aspx): the network devices that stand under it in the
/// resource tree (neither a firewall nor a load balancer), each name opening the device's node.
/// </summary>
public partial class Resource_Network_Action_SwitchGroupListAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // A null device list becomes an empty one, so the table is sent with no rows instead of
        // the page failing.
        List<NetworkDevice> switches = new List<NetworkDevice>(networkDeviceManager.EnumerateNetworkDevice() ?? new NetworkDeviceCollection())
            .FindAll(device => device.Type != NetworkDeviceType.Firewall && device.Type != NetworkDeviceType.LoadBalancer);
        SwitchListTableModel tableModel = new SwitchListTableModel(3);
        // The object and key arrays come from the same list, so index i in each belongs to the
        // same device. Keys use the 32-digit "N" Guid form, which has no hyphens.
        tableModel.SetObjects(switches.ToArray(), switches.ConvertAll(device => device.Identifier.ToString("N")).ToArray());
        tableModel.Sort(0, true);
        serializerData.Add("switchlisttable", SSCUtility.CreateSSCTableView(tableModel));
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private class SwitchListTableModel : SSCTableModel
    {
        public SwitchListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            NetworkDevice device = obj as NetworkDevice;
            // Column 0 is an image link to the device's node. Column 1 is the IP address, or an
            // empty string when it is null. Any other column shows the model name.
            SSCTableCell cell = column == 0
                ? SSCTableCell.CreateImageLinkCell(device.Name, SSCUtility.GetActionSelectedUrlByGuid(device.Identifier), NetworkUtility.GetSwitchAndLoadBalanceIcon(device), device.Name)
                : SSCTableCell.CreateTextCell(column == 1 ? (device.IpAddress == null ? "" : device.IpAddress.ToString()) : device.ModelName);
            // The sort key is the cell's displayed text.
            cell.SetSortValue(cell.text);
            return cell;
        }
    }
}
