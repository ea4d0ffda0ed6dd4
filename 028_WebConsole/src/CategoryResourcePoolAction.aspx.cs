/*
 * Answers the category tab's resource-pool requests with JSON built from the node id in the
 * request. The show action adds the resource pool list and a five-column network table filled with
 * the flag false; loadRealData adds only the network table, with the flag true, and any other
 * action writes an empty table. The network table pairs each NetworkDetail with a row id made from
 * its network identifier and position. The nested model turns each detail into name, VLAN type,
 * VLAN id, assignment and IPv6 assignment cells.
 */
using System;
using System.Collections;

using Resources;
using WebConsole.Business;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using ZenvoNor;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Util;
using WebConsole.Web.Util.EventLog;
using ZenvoNor.DataAccess;


public partial class Operating_Action_CategoryTabAction_CategoryResourcePoolAction : SSCPage
{
    /// <summary>
    /// site profile 
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// global variable
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }



    /// <summary>
    /// Page_Load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "show":              
                InitResourcePoolList(serializerData);   
                this.InitNetworkList(serializerData, false);
                break;
            case "loadRealData":
                this.InitNetworkList(serializerData, true);
                break;
        }
        this.Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private void InitNetworkList(Hashtable serializerData, bool isRealData)
    {
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;       
        // The flag is passed unchanged to EnumerateNetworkDetail, and the list is read for the
        // same id the pool list uses.
        NetworkDetail[] networks = networkDeviceManager.EnumerateNetworkDetail(SSCUtility.StringToGuid(Request["id"]), isRealData);       
        serializerData.Add("logicNetwork",this.InitNetworkTableView(networks));
    }

    private SSCTableView InitNetworkTableView(NetworkDetail[] networks)
    {
        SSCTableView sscTableView = new SSCTableView();
        // The count must be 5 to match ConvertToCell's columns 0 through 4; a column outside that
        // range would get a null cell.
        NetworkTableModel networkTableModel = new NetworkTableModel(5);
        // Row ids and networks line up by index, since GetResourceCapacityRowIds returns one id
        // per network in the same order.
        networkTableModel.SetObjects(networks,GetResourceCapacityRowIds(networks));
        sscTableView.tableModel = networkTableModel;
        return sscTableView;
    }

    private string[] GetResourceCapacityRowIds(NetworkDetail[] networks)
    {
        // A null or empty array yields no ids.
        if(networks!=null && networks.Length>0)
        {
            string[] capacitys = new string[networks.Length];
            for (int i = 0; i < networks.Length; i++)
            {
                if (networks[i].VlanDetail != null && networks[i].VlanDetail.Network != null)
                {
                    // The index suffix keeps ids unique when two details share a network or both
                    // lack one; for example, the third detail, whose VLAN has no network, gets the
                    // empty Guid's string followed by "_2".
                    capacitys[i] = SSCUtility.GuidToString(networks[i].VlanDetail.Network.Identifier) + "_" + i;
                }
                else
                {
                    capacitys[i] = SSCUtility.GuidToString(Guid.Empty) + "_" + i;
                }
            }
            return capacitys;
        }
        return new string[0];
    }

    private void InitResourcePoolList(Hashtable serializerData)
    {
        // Builds the pool list through GroupUitlity with this page passed along; only the show
        // action calls it.
        serializerData.Add("poolList", GroupUitlity.InitResourcePoolList(SSCUtility.StringToGuid(Request["id"]), this));
    }


    private class NetworkTableModel : SSCTableModel
    {
        public NetworkTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell tableCell = null;
            NetworkDetail networkDetail = null;
            VlanDetail vlanDetail = null;
            Network network = null;
            DeviceVlan deviceVlan = null;
            // A null object leaves every detail null, so each column falls back to an empty text
            // cell.
            if (obj != null)
            {
                networkDetail = obj as NetworkDetail;
                vlanDetail = networkDetail.VlanDetail;
                if (vlanDetail != null)
                {
                    network = vlanDetail.Network;
                    deviceVlan = vlanDetail.DeviceVlan;
                }
            }
            switch (column)
            {
                case 0:
                    // The name and VLAN type cells use their text as the sort value, so those
                    // columns sort by what is displayed; the VLAN id cell sets no sort value here.
                    tableCell = SSCTableCell.CreateTextCell(network == null ? "" : network.Name);
                    tableCell.SetSortValue(tableCell.text);
                    break;
                case 1:
                    tableCell = SSCTableCell.CreateTextCell(deviceVlan == null ? "" : NetworkUtility.VlanTypeToString(deviceVlan.Type));
                    tableCell.SetSortValue(tableCell.text);
                    break;
                case 2:
                    if (deviceVlan != null)
                    {
                        tableCell = NetworkUtility.CreateVlanIdCell(deviceVlan);                       
                    }
                    else
                    {
                        tableCell = SSCTableCell.CreateTextCell("");
                    }
                    break;
                case 3:
                    if (networkDetail != null && networkDetail.Assignment != null)
                    {
                        // Totals of 100000 or more show the assigned count, the slash symbol and
                        // an ellipsis instead of the total, with a tooltip marking the value as
                        // over the maximum. Below that, the label is assigned, slash, total; for
                        // example, Assigned 20, Total 80 and Ratio 25 give progress "25" and the
                        // label 20, slash, 80. "F0" rounds the ratio to whole units, so 37.6 shows
                        // as "38".
                        long maxAssignment=networkDetail.Assignment.Total;
                        if (maxAssignment >= 100000L)
                        {
                            double maxRatio = networkDetail.Assignment.Ratio;
                            tableCell = SSCTableCell.CreateProgressCell(maxRatio.ToString("F0"), 50,
                                networkDetail.Assignment.Assigned.ToString() + Messages.Symbol_Slash +"…");
                            tableCell.title = Messages.Text_OverMaxValue;
                        }
                        else
                        {
                            double ratio=networkDetail.Assignment.Ratio;
                            tableCell = SSCTableCell.CreateProgressCell(ratio.ToString("F0"), 50,
                                networkDetail.Assignment.Assigned.ToString() + Messages.Symbol_Slash + networkDetail.Assignment.Total.ToString());
                        }
                    }
                    else
                    {
                        tableCell = SSCTableCell.CreateTextCell("");
                    }
                    break;
                case 4:
                    // Same layout as column 3 and the same 100000 threshold, applied to the IPv6
                    // assignment.
                    if (networkDetail != null && networkDetail.AssignmentIpv6 != null)
                    {
                        long maxAssignment = networkDetail.AssignmentIpv6.Total;
                        if (maxAssignment >= 100000L)
                        {
                            double maxRatio = networkDetail.AssignmentIpv6.Ratio;
                            tableCell = SSCTableCell.CreateProgressCell(maxRatio.ToString("F0"), 50,
                                networkDetail.AssignmentIpv6.Assigned.ToString() + Messages.Symbol_Slash + "…");
                            tableCell.title = Messages.Text_OverMaxValue;
                        }
                        else
                        {
                            tableCell = SSCTableCell.CreateProgressCell(networkDetail.AssignmentIpv6.Ratio.ToString("F0"),50,
                                networkDetail.AssignmentIpv6.Assigned.ToString() + Messages.Symbol_Slash + networkDetail.AssignmentIpv6.Total.ToString());
                        }
                    }
                    else
                    {
                        tableCell = SSCTableCell.CreateTextCell("");
                    }
                    break;
            }
            return tableCell;
        }
    }

}
