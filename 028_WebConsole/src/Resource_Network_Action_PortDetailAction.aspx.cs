using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

/// <summary>
/// A port of a switch (Resource/Network/PortDetail.aspx, opened from the switch page's port list and from a
/// custom object's relation, showRelationPortDetail): its name, type, connection, addresses, tagging and statuses,
/// and the machine connected to it with that machine's NIC (INetworkDeviceManager's QueryPortDetail). "parentId"
/// is the switch's node, under which its path is shown. A port the server does not hold answers its fault.
/// </summary>
public partial class Resource_Network_Action_PortDetailAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "show":
                INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
                PortDetail detail = manager.QueryPortDetail(SSCUtility.StringToGuid(Request["id"]));
                DevicePort port = detail.DevicePort;
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], port.Name));
                serializerData.Add("portname", port.Name);
                serializerData.Add("porttype", port.Type.ToString());
                serializerData.Add("bitrate", port.BitRate.ToString());
                serializerData.Add("connection", port.ConnectionStatus.ToString());
                serializerData.Add("ipaddress", port.IpAddress == null ? string.Empty : port.IpAddress.ToString());
                serializerData.Add("macaddress", port.MacAddress ?? string.Empty);
                serializerData.Add("tagged", port.TagType);
                serializerData.Add("description", port.Description ?? string.Empty);
                serializerData.Add("managedstatus", MachineUtility.GetManagedStatusOfMachine(port.ManagedStatus));
                serializerData.Add("hardwarestatus", MachineUtility.GetHardwareStatusOfMachine(port.HardwareStatus));
                List<SSCTableCell[]> machines = new List<SSCTableCell[]>();
                if (detail.Machine != null)
                {
                    machines.Add(new SSCTableCell[] {
                        MachineUtility.CreateMachineNameImageLinkCell(detail.Machine, "javascript:openDetailView('" + detail.Machine.Identifier.ToString("N") + "',null,true);"),
                        SSCTableCell.CreateTextCell(detail.Parts == null ? string.Empty : "NIC " + detail.Parts.Location),
                        SSCTableCell.CreateTextCell(MachineUtility.GetPowerStatusOfMachine(detail.Machine)) });
                }
                CellsTableModel model = new CellsTableModel(3);
                model.SetObjects(machines.ToArray());
                serializerData.Add("machinetable", SSCUtility.CreateSSCTableView(model));
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private class CellsTableModel : SSCTableModel
    {
        public CellsTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            return ((SSCTableCell[])obj)[column];
        }
    }
}
