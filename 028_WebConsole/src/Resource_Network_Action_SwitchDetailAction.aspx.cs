using System;
using System.Collections;
using System.Linq;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

/// <summary>
/// A switch (Resource/Network/SwitchDetail.aspx, the page of a switch's node in the Resource view): its
/// information (BaseInfoTableModel, with its policies), its ports with the machines connected to them
/// (PortOfGeneralSwitchTableModel, or PortOfSwitchBladeTableModel for a switch blade; each port's name opens
/// its detail), its VLANs (VlanTableModel) and its private VLANs (PrivateVlanTableModel), whose edit icons open
/// the VLAN's setting (vlanedit answers what that setting is opened with).
/// </summary>
public partial class Resource_Network_Action_SwitchDetailAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        Guid switchId = SSCUtility.StringToGuid(Request["id"]);
        NetworkDeviceCollection devices = manager.QueryNetworkDevice(new Guid[] { switchId });
        if (devices == null || devices.Count == 0)
        {
            throw new SSCWebException("Switch was not found: " + Request["id"]);
        }
        NetworkDevice device = devices[0];
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;
                BaseInfoTableModel baseInfo = new BaseInfoTableModel(this, policyManager.EnumeratePolicyOfTarget(switchId, ElementType.NetworkDevice));
                baseInfo.SetObject(device);
                serializerData.Add("baseinformationtable", new SSCObjectTableView() { tableModel = baseInfo });

                PortDetail[] ports = manager.EnumeratePortDetailByNetworkDeviceId(switchId);
                SSCTableModel portModel = device.Type == NetworkDeviceType.SwitchBlade
                    ? (SSCTableModel)new PortOfSwitchBladeTableModel(4, Request["id"]) : new PortOfGeneralSwitchTableModel(5, Request["id"]);
                portModel.SetObjects(ports, ports.Select(p => SSCUtility.GuidToString(p.DevicePort.Identifier)).ToArray());
                serializerData.Add("porttable", SSCUtility.CreateSSCTableView(portModel));

                DeviceVlan[] vlans = manager.EnumerateVLANBySwitchId(switchId).ToArray();
                VlanTableModel vlanModel = new VlanTableModel(5);
                vlanModel.SetObjects(vlans, vlans.Select(v => SSCUtility.GuidToString(v.Identifier)).ToArray());
                serializerData.Add("vlantable", SSCUtility.CreateSSCTableView(vlanModel));

                PrivateVlan[] privateVlans = manager.EnumeratePrivateVlanBySwitchId(switchId);
                PrivateVlanTableModel privateVlanModel = new PrivateVlanTableModel(this, 4);
                privateVlanModel.SetObjects(privateVlans, privateVlans.Select(v => SSCUtility.GuidToString(v.Identifier)).ToArray());
                serializerData.Add("privatevlantable", SSCUtility.CreateSSCTableView(privateVlanModel));
                break;
            case "vlanedit":
                // The VLAN's setting is NetworkSettingAction's VLAN edit dialog, which names a VLAN by its switch and its values.
                Guid vlanId = SSCUtility.StringToGuid(Request["vlanid"]);
                DeviceVlan vlan = manager.EnumerateVLANBySwitchId(switchId).FirstOrDefault(v => v.Identifier == vlanId);
                PrivateVlan privateVlan = vlan == null ? manager.EnumeratePrivateVlanBySwitchId(switchId).FirstOrDefault(v => v.Identifier == vlanId) : null;
                if (vlan == null && privateVlan == null)
                {
                    throw new SSCWebException("VLAN was not found: " + Request["vlanid"]);
                }
                vlan = vlan ?? new DeviceVlan { Identifier = privateVlan.Identifier, Name = privateVlan.Name, Type = VlanType.Private, VlanId = privateVlan.PrimaryId, SecondaryId = privateVlan.SecondaryId };
                serializerData.Add("switchtype", device.Type.ToString());
                serializerData.Add("switchname", device.Name);
                serializerData.Add("vlanname", vlan.Name);
                // A private VLAN by its pair of ids, as the dialog lists a distributed switch's private VLANs.
                serializerData.Add("vlanid", privateVlan != null ? string.Format("({0},{1})", privateVlan.PrimaryId, privateVlan.SecondaryId) : NetworkUtility.CreateVlanIdCell(vlan).text);
                serializerData.Add("vlantype", vlan.Type.ToString());
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }
}
