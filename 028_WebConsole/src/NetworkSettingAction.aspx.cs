/*
 * Handles requests from the network settings page and answers each one with a single JSON object.
 * Page_Load resolves the network device manager and branches on the action parameter. Most
 * branches let a helper fill a Hashtable with combo boxes, tables and field values, which is then
 * serialized to the response. The save branch instead parses delimited strings posted by the
 * client (VLANs, IP ranges, firewall rules, virtual bridges, router interfaces and routes) into a
 * NetworkSetting and passes it to the manager for creation or update. The menu item actions built
 * here are the same delimited strings the save path later parses, so the two formats must change
 * together.
 */
#region Using


using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.Collections.Generic;
using WebConsole.Web.Util;
using ZenvoNor;
using WebConsole.Serialize;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Business;

#endregion Using

public partial class Resource_Network_Action_NetworkSettingAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Static logger named after the page class's short type name and shared by all requests to
    /// this page.
    /// </summary>
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Network_Action_NetworkSettingAction).Name);

    /// <summary>
    /// Device manager used by nearly every helper. It is assigned at the top of Page_Load, so
    /// helpers only work after that line has run. The as cast leaves it null if the registry
    /// returns some other type, and any later member call on it would then throw
    /// NullReferenceException.
    /// </summary>
    private INetworkDeviceManager nwDeviceManager;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resolved again for each request before the switch, because every branch below reads
        // nwDeviceManager, directly or through a helper.
        nwDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // Collects the reply keys. Each helper adds to it, and Hashtable.Add throws
        // ArgumentException on a repeated key, so no branch may add the same key twice.
        Hashtable serializerData = new Hashtable();

        // Selects the branch. A missing or unknown value matches no case, so an empty table is
        // serialized.
        string operation = Request["action"];
        
        switch (operation)
        {
            case "add": NetworkProfile np = new NetworkProfile();
                        // Fills the blank add form, optionally preloaded with one VLAN from a
                        // group's network pool.
                        AddNetwork(serializerData); 
                        break;

            // Loads the existing network named by the id parameter into the edit form.
            case "edit": ModifyNetwork(serializerData);
                         break;

            // Opens a fresh VLAN dialog with the all-physical-switch choice preselected.
            case "showdialog": InitVlanDefinitionSettingDialog(serializerData); 
                               break;

            // Fills the VLAN edit dialog from the switch type, switch name, VLAN type, VLAN id and
            // VLAN name of the row being edited.
            case "showeditvlandialog": InitVlanDefinitionEditDialog(serializerData); 
                    break;
            // The action name is switcchange and the client must send it exactly so. It refreshes
            // the dialog's lists after a different switch is chosen.
            case "switcchange": UpdateVlanDefinitionSettingDialog(serializerData);  
                                break;

            // Adds nothing to serializerData, so the reply to a save is an empty serialized table.
            // Parse errors and errors from the manager propagate out of Page_Load.
            case "save": SaveNetworkSetting(); 
                         break;
            case "changecontroller":
                // controllerid carries the controller GUID in its first 32 characters, as
                // InitControllerCombox builds it, and only that part is used. The VTN list starts
                // with no selection argument, although InitVTNCombox can still select one from
                // selectedControlerId. A value shorter than 32 characters makes Substring throw.
                serializerData.Add("vtncomobox", this.InitVTNCombox(SSCUtility.StringToGuid(Request["controllerid"].Substring(0, 32)), string.Empty));
                break;
            default: break;
        }

        // Runs for every action, including save and unrecognised ones.
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Add network setting and vlan definition setting to DB and AD server.
    /// </summary>
    private void AddNetworkSetting()
    {
        // The new network keeps Guid.Empty as its identifier, and every child built below (VLANs,
        // IP pools) copies that empty id as its NetworkId.
        ZenvoNor.Model.Network network = new ZenvoNor.Model.Network();
        network.Identifier = System.Guid.Empty;
        network.Name = Request["networkname"];
        // The tag is not stored on the model. It travels to CreateNetworkSetting as a separate
        // argument.
        string tag = Request["tag"];
        // Sets pool type and tenant on network in place. The returned value is the same object, so
        // it can be ignored.
        SetAllocationGroup(network);
        network.Description = Request["description"];

        //Creat vlan definition
        ZenvoNor.Model.VlanDefinition[] vlanDefinitions =  GetVlanDefinitions(network.Identifier);
       
        // Creat NetworkSetting
        ZenvoNor.Model.NetworkSetting networksetting = new ZenvoNor.Model.NetworkSetting();
        networksetting.Network = network;
        networksetting.VlanDefinitions = vlanDefinitions;

        // There are always two pools at fixed positions, index 0 for IPv4 and index 1 for IPv6,
        // and both are built even when the form left them empty. GetIPAddressPool throws when
        // ipsubnetmask is missing, because IPAddress.Parse rejects null.
        networksetting.IpAddressPools = new ZenvoNor.Model.IpAddressPool[2];
        networksetting.IpAddressPools[0] = GetIPAddressPool(network.Identifier);
        networksetting.IpAddressPools[1] = GetIPv6AddressPool(network.Identifier);

        //Create VirtualTenantNetworkSetting
        FirewallSetting firewalls = GetFirewallSetting();
        // A null from GetFirewallSetting means no firewall device was chosen, so the array itself
        // becomes null rather than empty.
        networksetting.FirewallSettings = firewalls != null ? new FirewallSetting[] { firewalls } : null;

        // An empty selection means no network virtualization, so no VTN setting and no router
        // definitions are built. Any non-empty value, whatever it is, picks the non-None
        // virtualization type and builds both.
        if (string.IsNullOrEmpty(Request["networkvirtual_select"]))
        {
            network.NetworkVirtualizationType = NetworkVirtualizationType.None;
            networksetting.VirtualTenantNetworkSetting = null;
        }
        else
        {
            network.NetworkVirtualizationType = NetworkVirtualizationType.ProgrammableFlow;
            networksetting.VirtualTenantNetworkSetting = this.GetVtnNetworksetting();
            networksetting.RouterDefinitions = this.GetRouterDefinition();
        }

        // Hands the finished setting and the tag to the manager, which persists them.
        nwDeviceManager.CreateNetworkSetting(networksetting, tag);
    }

    /// <summary>
    /// Builds the virtual tenant network part of a setting from the controller, VTN and virtual
    /// bridge fields of the request.
    /// </summary>
    private VirtualTenantNetworkSetting GetVtnNetworksetting()
    {
        VirtualTenantNetworkSetting vtnnetworksetting = new VirtualTenantNetworkSetting();
        if (!string.IsNullOrEmpty(Request["controller_select"]))
        {
            // controller_select holds a 32-character id followed by the URL-encoded host name, as
            // InitControllerCombox writes its action. For example, an id followed by core%20ctl
            // gives ControllerName core ctl. A value shorter than 32 characters makes Substring
            // throw ArgumentOutOfRangeException.
            vtnnetworksetting.ControllerId = SSCUtility.StringToGuid(Request["controller_select"].Substring(0, 32));
            vtnnetworksetting.ControllerName = HttpUtility.UrlDecode(Request["controller_select"].Substring(32));
        }
        else
        {
            vtnnetworksetting.ControllerId = System.Guid.Empty;
            vtnnetworksetting.ControllerName = string.Empty;
        }

        // The checkbox only has to be non-empty. When it is absent, VirtualTenantNetworkName is
        // null even if vtn_select carries a value.
        if (!string.IsNullOrEmpty(Request["vtncheckbox"]))
        {
            vtnnetworksetting.VirtualTenantNetworkName = Request["vtn_select"];
        }
        else
        {
            vtnnetworksetting.VirtualTenantNetworkName = null;
        }
        // vtnDefs is a comma-separated list of name|mode|vlanId entries. For example, vb1|1|100
        // gives Name vb1, the mapping mode whose numeric value is 1, and VlanId 100. An entry with
        // fewer than three parts makes the array indexer throw IndexOutOfRangeException.
        string vtndefs = Request["vtnDefs"];
        if (!string.IsNullOrEmpty(vtndefs))
        {
            string[] vbds = vtndefs.Split(',');

            List<VirtualBridgeDefinition> vbdefines = new List<VirtualBridgeDefinition>();
            foreach (string vt in vbds)
            {
                string[] tmp = vt.Split('|');
                VirtualBridgeDefinition d = new VirtualBridgeDefinition();
                
                d.Name = tmp[0];
                // Enum.ToObject accepts any integer, including one with no named member, so an
                // unknown mode number is passed through as is.
                d.MappingMode =(NetworkResourceMappingType)Enum.ToObject(typeof(NetworkResourceMappingType),SSCUtility.ParseStringToInt(tmp[1]));
                d.VlanId = SSCUtility.ParseStringToInt(tmp[2]);
                vbdefines.Add(d);
            }
            // When vtnDefs is empty, VirtualBridgeDefinitions is never assigned and keeps whatever
            // the new object holds.
            vtnnetworksetting.VirtualBridgeDefinitions =vbdefines.ToArray(); ;
        }

        return vtnnetworksetting;
    }

    /// <summary>
    /// Returns a one-element array: a single router built from the interface list, the routing
    /// list, routerName and defaultGateway.
    /// </summary>
    private RouterDefinition[] GetRouterDefinition()
    {
        List<RouterDefinition> rdflist = new List<RouterDefinition>();

        RouterDefinition rdf = new RouterDefinition();
        rdf.InterfaceList = this.ConvertToUcInterfaceList();
        rdf.RoutingList = this.ConvertToUcRoutingList();
        rdf.Name = Request["routerName"];

        // DefaultGateway is left unset when the field is empty. A non-empty value that is not an
        // address makes IPAddress.Parse throw FormatException.
        if (!string.IsNullOrEmpty(Request["defaultGateway"]))
        {
            rdf.DefaultGateway = IPAddress.Parse(Request["defaultGateway"]);
        }

        rdflist.Add(rdf);
        return rdflist.ToArray();
    }

    /// <summary>
    /// Parses intDefs, a comma-separated list of name|address/prefix|netmask|device entries, into
    /// interface profiles. An empty or missing field gives an empty array.
    /// </summary>
    private NetworkProfile[] ConvertToUcInterfaceList()
    {
        List<NetworkProfile> lsinterfacelist = new List<NetworkProfile>();
        string intdef = Request["intDefs"];
        if (!string.IsNullOrEmpty(intdef))
        {
            string[] intdefs = intdef.Split(',');
            foreach (string def in intdefs)
            {
                string[] d = def.Split('|');
                NetworkProfile np = new NetworkProfile();
                np.Name = d[0];
                np.IpAddress = IPAddress.Parse(d[1].Substring(0, d[1].IndexOf('/')));
                np.Netmask = IPAddress.Parse(d[2]);
                np.ConnectedDevice = d[3];

                lsinterfacelist.Add(np);
            }
        }
        return lsinterfacelist.ToArray();
    }

    /// <summary>
    /// Parses rouDefs, a comma-separated list of destination/prefix|netmask|nexthop entries. Empty
    /// input gives an empty array.
    /// </summary>
    private RoutingDefinition[] ConvertToUcRoutingList()
    {
        List<RoutingDefinition> lsroutingList = new List<RoutingDefinition>();
        string roudef = Request["rouDefs"];
        if (!string.IsNullOrEmpty(roudef))
        {
            string[] roudefs = roudef.Split(',');
            foreach (string route in roudefs)
            {
                string[] r = route.Split('|');
                RoutingDefinition rd = new RoutingDefinition();
                rd.DestinationAddress = IPAddress.Parse(r[0].Substring(0, r[0].IndexOf('/')));
                rd.Netmask = IPAddress.Parse(r[1]);
                rd.NextHopAddress = IPAddress.Parse(r[2]);

                lsroutingList.Add(rd);
            }
        }
        return lsroutingList.ToArray();
    }
    /// <summary>
    /// Get a firewall setting.
    /// </summary>
    /// <returns></returns>
    private FirewallSetting GetFirewallSetting()
    {
        string firewallPacketFilterDefs = Request["packetFilterRuleDefs"];
        FirewallSetting firewallsetting = new FirewallSetting();

        // With no firewall device selected the method returns null, and the callers turn that into
        // a null FirewallSettings array. Any posted packet filter rules are then ignored.
        if (string.IsNullOrEmpty(Request["firewalltypelist_select"]))
        {
            firewallsetting = null;
        }
        else
        {
            // Uses the same layout as the action of InitSelectFirewallCombox: 32 id characters,
            // then the URL-encoded device name. UrlDecode restores the name whether its spaces
            // arrived as + or as %20.
            firewallsetting.FirewallDeviceId = SSCUtility.StringToGuid(Request["firewalltypelist_select"].Substring(0, 32));
            firewallsetting.FirewallName = HttpUtility.UrlDecode(Request["firewalltypelist_select"].Substring(32));
            if (!string.IsNullOrEmpty(Request["firewallcheckbox"]))
            {
                firewallsetting.AddressTranslationFlag = true;
            }
            else
            {
                firewallsetting.AddressTranslationFlag = false;
            }
            // An empty packetFilterRuleDefs leaves an empty, non-null profile array.
            List<FirewallProfile> firewallProfileList = new List<FirewallProfile>();
            //Analysis packet filtering
            if (!string.IsNullOrEmpty(firewallPacketFilterDefs))
            {
                // Each comma-separated entry has eight |-separated fields: number, profile
                // reference, protocol, source address, source port, destination address,
                // destination port and handling.
                string[] firewallPacketFilterDef = firewallPacketFilterDefs.Split(',');

                foreach (string firewall in firewallPacketFilterDef)
                {
                    FirewallProfile firewallProfile = new FirewallProfile();
                    string[] firewallLine = firewall.Split('|');
                    PacketFilteringProfile pfProfile = new PacketFilteringProfile();
                    // int.Parse throws FormatException on an empty or non-numeric rule number,
                    // which aborts the whole save.
                    firewallProfile.Number = int.Parse(firewallLine[0]);
                    // A non-empty second field refers to an existing firewall profile by id and
                    // encoded name. Such a rule carries no inline filter and DirectFlag false.
                    // Fields 2 to 7 are not read in this case, so a reference entry needs only its
                    // first two fields.
                    if (!string.IsNullOrEmpty(firewallLine[1]))
                    {
                        firewallProfile.Identifier = SSCUtility.StringToGuid(firewallLine[1].Substring(0, 32));
                        pfProfile = null;
                        firewallProfile.Name = HttpUtility.UrlDecode(firewallLine[1].Substring(32));
                        firewallProfile.DirectFlag = false;
                    }
                    else
                    {
                        List<PacketFilteringProfile> lstpf = new List<PacketFilteringProfile>();
                        pfProfile.Protocol = (ProtocolType)Enum.ToObject(typeof(ProtocolType), SSCUtility.ParseStringToInt(firewallLine[2]));
                        pfProfile.SourceIpAddress = firewallLine[3];
                        pfProfile.SourcePort = SSCUtility.ParseStringToInt(firewallLine[4]);
                        pfProfile.DestinationIpAddress = firewallLine[5];
                        pfProfile.DestinationPort = SSCUtility.ParseStringToInt(firewallLine[6]);
                        pfProfile.Handling = (TrafficHandlingType)Enum.ToObject(typeof(TrafficHandlingType), SSCUtility.ParseStringToInt(firewallLine[7]));

                        lstpf.Add(pfProfile);
                        firewallProfile.PacketFilteringProfiles = lstpf.ToArray();
                        firewallProfile.Name = Resources.Messages.Text_UserDefine;
                        firewallProfile.DirectFlag = true;
                    }

                    firewallProfileList.Add(firewallProfile);
                }
            }
            firewallsetting.FirewallProfiles = firewallProfileList.ToArray();
            
        }
        return firewallsetting;
    }

    
    /// <summary>
    /// Sets the resource pool type and the tenant on the given network in place, and returns the
    /// same object.
    /// </summary>
    private ZenvoNor.Model.Network SetAllocationGroup(ZenvoNor.Model.Network network)
    {
        string publicType = Request["publicType"];
        // An empty publicType keeps the network's existing pool type, which on an edit is the type
        // loaded from storage.
        if (!string.IsNullOrEmpty(publicType))
        {
            ZenvoNor.ResourcePoolType poolType = MachineProfileUtility.StringToResourcePoolType(publicType);
            network.ResourcePoolType = poolType;
        }
        // For a dedicated pool, the tenant is looked up from the groupId server group when a group
        // id was posted, or when the stored extended parameters mark isDeletedGroup with the
        // string false. Otherwise TenantId keeps its current value. Any non-dedicated pool clears
        // the tenant to null.
        if (ResourcePoolType.Dedicated.Equals(network.ResourcePoolType))
        {
            if ((network.ExtendedParameters != null && network.ExtendedParameters.ContainsKey("isDeletedGroup") && (network.ExtendedParameters["isDeletedGroup"] == "false" )) || !string.IsNullOrEmpty(Request["groupId"]))
            {
                network.TenantId = MachineProfileUtility.GetTenantIdByServerGroup(SSCUtility.StringToGuid(Request["groupId"]));
            }
        }
        else
        {
            network.TenantId = null;
        }
        return network;
    }
    /// <summary>
    /// Update network setting and vlan definition setting to DB and AD server.
    /// </summary>
    private void  UpdateNetworkSetting()
    {      
        // The saved setting is loaded first, so any part this form does not send (for example
        // stored router definitions) is carried into the update.
        System.Guid actionNetworkId = SSCUtility.StringToGuid(Request["networkId"]);
        
        NetworkSetting networksetting = GetNetworkSetting(actionNetworkId);
        
        // A missing setting is replaced by an empty one, and a missing Network by one carrying the
        // requested id, so the steps below always have a network to fill.
        if (networksetting == null)
        {
            networksetting = new NetworkSetting();
        }

        // If only select VLAN, the network setting is null.
        if (networksetting.Network == null)
        {
            networksetting.Network = new ZenvoNor.Model.Network();
            networksetting.Network.Identifier = SSCUtility.StringToGuid(Request["networkId"]);
        }

        // Unlike the add path, the firewall setting gets the network id here, because the network
        // already exists.
        FirewallSetting firewalls = GetFirewallSetting();
        if (firewalls != null)
        {
            firewalls.NetworkId = networksetting.Network.Identifier;
            networksetting.FirewallSettings = new FirewallSetting[] { firewalls };
        }
        else
        {
            networksetting.FirewallSettings = null;
        }

        // Modify network
        ZenvoNor.Model.Network network = networksetting.Network;
        network.Name = Request["networkname"];
        string tag = Request["tag"];
        network.Description = Request["description"];
        // Runs after the name and description are set but before the checkbox check below. A
        // checked deleteResourceManagedId-checkbox therefore wins and leaves TenantId as an empty
        // string, not null.
        SetAllocationGroup(network);
        if ("checked".Equals(Request["deleteResourceManagedId-checkbox"]))
        {
            network.TenantId = "";
        }

        // Modify vlan definitions
        ZenvoNor.Model.VlanDefinition[] vlanDefinitions = GetVlanDefinitions(network.Identifier);

        networksetting.Network = network;
        networksetting.VlanDefinitions = vlanDefinitions;

        networksetting.IpAddressPools = new ZenvoNor.Model.IpAddressPool[2];
        networksetting.IpAddressPools[0] = GetIPAddressPool(network.Identifier);
        networksetting.IpAddressPools[1] = GetIPv6AddressPool(network.Identifier);
        // When no virtualization is chosen, RouterDefinitions is not assigned, so the value loaded
        // from storage is passed on unchanged.
        if (string.IsNullOrEmpty(Request["networkvirtual_select"]))
        {
            network.NetworkVirtualizationType = NetworkVirtualizationType.None;
            networksetting.VirtualTenantNetworkSetting = null;
        }
        else
        {
            network.NetworkVirtualizationType = NetworkVirtualizationType.ProgrammableFlow;
            networksetting.VirtualTenantNetworkSetting = this.GetVtnNetworksetting();
            networksetting.RouterDefinitions = this.GetRouterDefinition();
        }
        // The manager receives the merged setting and the tag, as in the create path.
        nwDeviceManager.UpdateNetworkSetting(networksetting, tag);
    }

    /// <summary>
    /// Parses vlandefs, a comma-separated list of
    /// switchname|switchtype|switchid|vlanname|vlanid|vlantype entries, into VLAN definitions tied
    /// to networkId. The result has one definition per entry, in posted order.
    /// </summary>
    private ZenvoNor.Model.VlanDefinition[] GetVlanDefinitions(Guid networkId)
    {
        string[] vlanDefs = new string[0];
        if (!string.IsNullOrEmpty(Request["vlandefs"]))
        {
            vlanDefs = SSCUtility.StringSplit(Request["vlandefs"], ',');
        }
        // Counts private VLAN entries across the whole list, so the first one can be marked
        // Community and every later one Isolated.
        int count = 0; 

        ZenvoNor.Model.VlanDefinition[] vlanDefinitions = new ZenvoNor.Model.VlanDefinition[vlanDefs.Length];
        for (int i = 0; i < vlanDefs.Length; ++i)
        {
            ZenvoNor.Model.VlanDefinition vlandefinition = new ZenvoNor.Model.VlanDefinition();
            // Plus signs become %2b before URL-decoding, because UrlDecode would otherwise read +
            // as a space. For example, a+b becomes a%2bb and decodes back to a+b.
            string[] vlandefinitionInfo = SSCUtility.StringSplit(vlanDefs[i].Replace("+", "%2b"),'|');
            string switchname = HttpUtility.UrlDecode(vlandefinitionInfo[0]);
            string switchtype = HttpUtility.UrlDecode(vlandefinitionInfo[1]);
            Guid switchid = SSCUtility.StringToGuid(HttpUtility.UrlDecode(vlandefinitionInfo[2]));
            string vlanname = HttpUtility.UrlDecode(vlandefinitionInfo[3]);
            string vlanid = HttpUtility.UrlDecode(vlandefinitionInfo[4]);

            int vlan_Id = 0;
            // A plain number becomes the primary id. A dash, an empty string or a bracketed
            // private pair leaves vlan_Id at 0. For example, 100 gives 100, while (100,200) is
            // left for the distributed switch branch below.
            if (!vlanid.Equals("-") && !vlanid.Equals("") && vlanid.IndexOf('(')== -1)
            {
                // Any other non-numeric text makes int.Parse throw FormatException.
                vlan_Id = int.Parse(vlanid);
            }
            vlandefinition.NetworkId = networkId;
            vlandefinition.Name = vlanname;
            switch (switchtype)
            {
                // All physical switches: a port VLAN with no switch name or switch type assigned.
                case "AllPhysicalSwitch":
                    vlandefinition.Type = VlanType.Port;
                    vlandefinition.PrimaryId = vlan_Id;
                    break;
                case "GeneralSwitch":
                // SwitchBlade shares the physical switch branch. The switch type is converted from
                // the posted type name, so GeneralSwitch and SwitchBlade each map to their own
                // device type.
                case "SwitchBlade":
                    vlandefinition.Type = VlanType.Port;
                    vlandefinition.PrimaryId = vlan_Id;
                    vlandefinition.SwitchName = switchname;
                    vlandefinition.SwitchType = (NetworkDeviceType)SSCUtility.ConvertStringToEnum(typeof(NetworkDeviceType), HttpUtility.UrlDecode(vlandefinitionInfo[1]));
                    break;
                case "DistributedVirtualSwitch":
                    // For distributed switches the sixth field is required and names the VLAN
                    // type; a missing field makes the indexer throw.
                    vlandefinition.Type = (VlanType)SSCUtility.ConvertStringToEnum(typeof(VlanType), HttpUtility.UrlDecode(vlandefinitionInfo[5]));
                    if (VlanType.Private.Equals(vlandefinition.Type))
                    {
                        count += 1;
                        // Unwraps the bracketed pair written by GetPrivateVlanId: (100,200)
                        // becomes 100,200, giving PrimaryId 100 and SecondaryId 200. A value
                        // without two numbers makes the indexer or int.Parse throw.
                        string vlanid1 = SSCUtility.StringSplit(vlanid.Substring(1, vlanid.Length - 2), ',')[0];
                        string vlanid2 = SSCUtility.StringSplit(vlanid.Substring(1, vlanid.Length - 2), ',')[1];
                        vlandefinition.PrimaryId = int.Parse(vlanid1);
                        vlandefinition.SecondaryId = int.Parse(vlanid2);
                        
                        // With two private entries in vlandefs, the first one posted becomes
                        // Community and the second Isolated, so the client's order decides the
                        // private VLAN type.
                        if (count == 1)
                        {
                            vlandefinition.PrivateType = PrivateVlanType.Community;
                        }
                        else
                        {
                            vlandefinition.PrivateType = PrivateVlanType.Isolated;
                        }
                    }
                    else
                    {
                        vlandefinition.PrimaryId = vlan_Id;
                        vlandefinition.PrivateType = PrivateVlanType.Unknown;
                    }

                    // The flags are combined, so the port group counts as both a virtual port
                    // group and a virtual machine network.
                    vlandefinition.PortGroupType = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine;
                    vlandefinition.SwitchName = switchname;
                    vlandefinition.SwitchType = NetworkDeviceType.DistributedVirtualSwitch;
                    break;
                case "VirtualSwitch":
                    vlandefinition.Type = (VlanType)SSCUtility.ConvertStringToEnum(typeof(VlanType), HttpUtility.UrlDecode(vlandefinitionInfo[5]));
                    vlandefinition.PortGroupType = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine;
                    // With VLAN type None, the primary id is never assigned.
                    if (vlandefinition.Type != VlanType.None)
                    {
                        vlandefinition.PrimaryId = vlan_Id;
                    }
                    vlandefinition.SwitchName = switchname;
                    vlandefinition.SwitchType = NetworkDeviceType.VirtualSwitch;
                    break;
                // An unrecognised switch type still yields an entry, carrying only the network id
                // and the name.
                default:
                    break;
            }
            vlanDefinitions[i] = vlandefinition;
        }
        return vlanDefinitions;
    }

    /// <summary>
    /// Builds the IPv4 pool from the pool name, subnet mask, gateway and range fields. The prefix
    /// length is fixed at 0 because IPv4 pools carry a mask instead.
    /// </summary>
    private ZenvoNor.Model.IpAddressPool GetIPAddressPool(Guid networkId)
    {
       
        ZenvoNor.Model.IpAddressPool ipPool = new ZenvoNor.Model.IpAddressPool();

        ipPool.Name = Request["ipaddresspoolname"];
        ipPool.NetworkId = networkId;
        // ipsubnetmask must hold a valid address; null or malformed input throws.
        ipPool.SubnetMask = IPAddress.Parse(Request["ipsubnetmask"]);
        ipPool.SubnetPrefixLength = 0;
        ipPool.IpVersion = IpVersionType.IPv4;

        string gateway = Request["ipgateway"];
        // An empty gateway gives a null Gateway instead of a parse error.
        if (string.IsNullOrEmpty(gateway))
        {
            ipPool.Gateway = null;
        }
        else
        {
            ipPool.Gateway = IPAddress.Parse(gateway);
        }
        ipPool.IpAddressRanges = GetIPRangeDefinitions();

        return ipPool;
    }
    /// <summary>
    /// IPv6 counterpart of GetIPAddressPool: the subnet mask is null, the prefix length comes from
    /// prefixlength, and the ranges come from ipv6rangedefs.
    /// </summary>
    private ZenvoNor.Model.IpAddressPool GetIPv6AddressPool(Guid networkId)
    {
        ZenvoNor.Model.IpAddressPool ipPool = new ZenvoNor.Model.IpAddressPool();

        ipPool.Name = Request["ipv6addresspoolname"];
        ipPool.NetworkId = networkId;
        ipPool.SubnetMask = null;
        ipPool.SubnetPrefixLength = SSCUtility.ParseStringToInt(Request["prefixlength"]);
        ipPool.IpVersion = IpVersionType.IPv6;
        string gateway = Request["ipv6gateway"];
        if (string.IsNullOrEmpty(gateway))
        {
            ipPool.Gateway = null;
        }
        else
        {
            ipPool.Gateway = IPAddress.Parse(gateway);
        }
        ipPool.IpAddressRanges = GetIPv6RangeDefinitions();
        return ipPool;
    }
    /// <summary>
    /// Parses iprangedefs, comma-separated entries of
    /// name|start|end|include|managed|publicstart|publicend, into one range per entry in posted
    /// order. Empty input gives an empty array.
    /// </summary>
    private ZenvoNor.Model.IpAddressRange[] GetIPRangeDefinitions()
    {
        string[] iprangeDefs = new string[0];
        if (!string.IsNullOrEmpty(Request["iprangedefs"]))
        {
            iprangeDefs = SSCUtility.StringSplit(Request["iprangedefs"], ',');
        }
        IpAddressRange[] ipRngeDefinitions = new IpAddressRange[iprangeDefs.Length];
        for (int i = 0; i < iprangeDefs.Length; i++)
        {
            IpAddressRange ipaddressRange = new IpAddressRange();
           
            string[] iprangedfInfo = SSCUtility.StringSplit(iprangeDefs[i], '|');
            // After decoding, any plus sign still present is replaced with the literal text %20. A
            // name posted as a%2bb therefore decodes to a+b and is stored as a%20b.
            string name = HttpUtility.UrlDecode(iprangedfInfo[0]).Replace("+", "%20");
            string startp = HttpUtility.UrlDecode(iprangedfInfo[1]);
            string endp = HttpUtility.UrlDecode(iprangedfInfo[2]);
            string include = HttpUtility.UrlDecode(iprangedfInfo[3]);
            // bool.Parse accepts only true or false, in any letter case, and throws on anything
            // else, including an empty field.
            bool bmanaged = bool.Parse(iprangedfInfo[4]);
            // Public addresses are used as posted, without URL-decoding, unlike the other fields.
            string publicstartp = iprangedfInfo[5];
            string publicendp = iprangedfInfo[6];
            
            ipaddressRange.Name = name;

            // An empty start leaves StartAddress unassigned, while an empty end is set to null
            // explicitly.
            if (!string.IsNullOrEmpty(startp))
            {
                ipaddressRange.StartAddress = IPAddress.Parse(startp);
            }
            
            ipaddressRange.EndAddress = null;
            if (!string.IsNullOrEmpty(endp))
            {
                ipaddressRange.EndAddress = IPAddress.Parse(endp);
            }
          
            // The include field decides the type. Only the exact string exlude gives None.
            // Otherwise a managed range gets Enable together with Monitoring, and any other range
            // gets plain Enable.
            ipaddressRange.Type = IpAddressRangeType.Enable;
            if ("exlude".Equals(include))
            {
                ipaddressRange.Type = IpAddressRangeType.None;
            }
            else if (bmanaged)
            {
                ipaddressRange.Type = IpAddressRangeType.Enable | IpAddressRangeType.Monitoring;
            }

            ipaddressRange.PublicStartAddress = null;
            ipaddressRange.PublicEndAddress = null;
            if (!string.IsNullOrEmpty(publicstartp))
            {
                ipaddressRange.PublicStartAddress = IPAddress.Parse(publicstartp);
            }
            if (!string.IsNullOrEmpty(publicendp))
            {
                ipaddressRange.PublicEndAddress = IPAddress.Parse(publicendp);
            }
            ipRngeDefinitions[i] = ipaddressRange;
        }
        return ipRngeDefinitions;
    }

    /// <summary>
    /// IPv6 counterpart that reads ipv6rangedefs. Only the first four fields are read, so IPv6
    /// ranges have no managed flag and no public addresses, and their type is Enable, or None for
    /// exlude.
    /// </summary>
    private ZenvoNor.Model.IpAddressRange[] GetIPv6RangeDefinitions()
    {
        string[] iprangeDefs = new string[0];
        if (!string.IsNullOrEmpty(Request["ipv6rangedefs"]))
        {
            iprangeDefs = SSCUtility.StringSplit(Request["ipv6rangedefs"], ',');
        }
        IpAddressRange[] ipRngeDefinitions = new IpAddressRange[iprangeDefs.Length];
        for (int i = 0; i < iprangeDefs.Length; i++)
        {
            IpAddressRange ipaddressRange = new IpAddressRange();

            string[] iprangedfInfo = SSCUtility.StringSplit(iprangeDefs[i], '|');
            string name = HttpUtility.UrlDecode(iprangedfInfo[0]).Replace("+", "%20");
            string startp = HttpUtility.UrlDecode(iprangedfInfo[1]);
            string endp = HttpUtility.UrlDecode(iprangedfInfo[2]);
            string include = HttpUtility.UrlDecode(iprangedfInfo[3]);

            ipaddressRange.Name = name;

            if (!string.IsNullOrEmpty(startp))
            {
                ipaddressRange.StartAddress = IPAddress.Parse(startp);
            }

            ipaddressRange.EndAddress = null;
            if (!string.IsNullOrEmpty(endp))
            {
                ipaddressRange.EndAddress = IPAddress.Parse(endp);
            }

            ipaddressRange.Type = IpAddressRangeType.Enable;
            if ("exlude".Equals(include))
            {
                ipaddressRange.Type = IpAddressRangeType.None;
            }
            ipRngeDefinitions[i] = ipaddressRange;
        }
        return ipRngeDefinitions;
    }

    /// <summary>
    /// Save network setting.
    /// </summary>
    private void SaveNetworkSetting()
    {
        // actiontype chooses create or update. Any other value saves nothing and raises no error.
        string actionType = Request["actiontype"];
        switch (actionType)
        {
            case "add" : AddNetworkSetting(); 
                            break;
            
            case "edit": UpdateNetworkSetting(); 
                            break;
            default: break;
        }
    }

    /// <summary>
    /// Update VlanDefinition setting dialog ,include switch name combobox vlan name combobox vlan type combobox
    /// </summary>
    /// <param name="serializerData">contain dialog information</param>
    private void UpdateVlanDefinitionSettingDialog(Hashtable serializerData)
    {
        // switchid is also passed to CreateVlanCombobox, which ignores it for the all-physical and
        // virtual switch types.
        string switchType = Request["switchtype"];
        Guid switchId = SSCUtility.StringToGuid(Request["switchid"]);
        String switchName = "";
        switch (switchType)
        {
            case "AllPhysicalSwitch":
                // A null name is serialized for the all-physical choice.
                switchName = null;
                break;
            case "GeneralSwitch":
                switchName = GetSwitchNameById(switchId);
                break;
            case "VirtualSwitch":
                // The virtual switch name comes from the network's stored VLAN definitions, not
                // from the switch id.
                Guid networkId = SSCUtility.StringToGuid(Request["networkId"]);
                switchName = GetVirtualSwitchName(networkId);
                break;
            case "DistributedVirtualSwitch":
                //The private vlan id combobox
                switchName = GetSwitchNameById(switchId);
                // Only distributed virtual switches get the private VLAN id list, with no entry
                // preselected.
                serializerData.Add("vlanidcombobox", CreatePrivateVlanIdCombobox(switchId, null));
                break;
            default:
                break;
        }
       
        serializerData.Add("switchname", switchName);
        serializerData.Add("vlancombobox", CreateVlanCombobox(switchId, switchType));
        // Passing null as the VLAN type lets CreateVlanTypeCombobox choose each switch type's
        // default item.
        serializerData.Add("vlantypecombobox", CreateVlanTypeCombobox(switchType, null));
    }

    /// <summary>
    /// Init VlanDefinition setting dialog ,include switch combobox vlan name combobox vlan type combobox
    /// </summary>
    /// <param name="serializerData">contain dialog information</param>
    private void InitVlanDefinitionSettingDialog(Hashtable serializerData)
    {
        // A new dialog starts on the all-physical choice, so the VLAN list holds every managed
        // port VLAN, and the empty switch id is not consulted.
        string switchType = "AllPhysicalSwitch";
        serializerData.Add("switchcombobox", CreateSwitchCombobox(switchType, null));
        serializerData.Add("vlancombobox", CreateVlanCombobox(System.Guid.Empty, switchType));
        serializerData.Add("vlantypecombobox", CreateVlanTypeCombobox(switchType, null));
    }

    /// <summary>
    /// Init Vlandefinition edit dialog ,include switch combobox vlan name combobox vlan type combobox
    /// </summary>
    /// <param name="serializerData">contain dialog information</param>
    private void InitVlanDefinitionEditDialog(Hashtable serializerData)
    {
        // switchtype must be supplied, because CreateVlanCombobox calls Equals on it and would
        // throw on null.
        string switchType = Request["switchtype"];
        string vlanType = Request["vlantype"];
        string vlanId = Request["vlanid"];
        string vlanName = Request["vlanname"];
        bool isSelectVlanFlag = false;

        serializerData.Add("switchcombobox", CreateSwitchCombobox(switchType, Request["switchname"]));
        serializerData.Add("vlantypecombobox", CreateVlanTypeCombobox(switchType, vlanType));
        // The id is looked up by name because the client sends only the switch name. Types other
        // than general and distributed switches get Guid.Empty.
        Guid switchId = GetSwitchIdByName(Request["switchname"], switchType);

        //if switchType equals "None", the switch have no VLAN list,so the VLAN List is set to none.
        WebConsole.Serialize.SSCMenu vlanCombo = this.CreateVlanCombobox(switchId, switchType);
        // Preselects the VLAN whose action fields match the edited row: field 1 against vlanid (a
        // missing id compares as empty), field 2 against vlanname and field 3 against vlantype.
        // The action fields are URL-encoded, so a name with a space matches only if vlanname
        // arrives in the same encoded form, such as vlan%20a.
        if (vlanCombo.menuitems != null ) 
        {
            if (switchType.Equals("AllPhysicalSwitch") || switchType.Equals("GeneralSwitch") || switchType.Equals("DistributedVirtualSwitch"))
            {
                foreach (WebConsole.Serialize.SSCMenuItem item in vlanCombo.menuitems)
                {
                    string[] items = item.action.Split('|');
                    string vlanidTemp = vlanId == null ? "" : vlanId;
                    if (items[1] == vlanidTemp && items[2] == vlanName && items[3] == vlanType)
                    {
                        isSelectVlanFlag = true;
                        item.selected = true;
                        break;
                    }
                }
            }            
        }
        // Tells the client whether the stored VLAN was found in the current list.
        serializerData.Add("isSelectVlanFlag", isSelectVlanFlag);
        serializerData.Add("vlancombobox", vlanCombo);

        // For a private VLAN, the stored (primary,secondary) text is preselected in the id list.
        // Other VLAN types get the same list with nothing selected.
        if (switchType == "DistributedVirtualSwitch")
        {
            if (vlanType == "Private")
            {
                serializerData.Add("vlanidcombobox", CreatePrivateVlanIdCombobox(switchId, vlanId));
            }
            else
            {
                serializerData.Add("vlanidcombobox", CreatePrivateVlanIdCombobox(switchId, null));
            }
        }
        // networkid names the network being edited; an empty id gives an empty name.
        serializerData.Add("existswitchname", GetVirtualSwitchName(SSCUtility.StringToGuid(Request["networkid"])));

    }

    /// <summary>
    /// Get switch id by switch name
    /// </summary>
    /// <param name="switchName">name of switch</param>
    /// <param name="switchType">type of switch</param>
    /// <returns>switch id</returns>
    private Guid GetSwitchIdByName(string switchName, string switchType)
    {
        // Returns the id of the first device whose name matches exactly. No match, or any other
        // switch type, gives Guid.Empty. The general switch lookup searches switch blades as well,
        // because GetPhysicalSwitch returns both.
        Guid switchId = Guid.Empty;
        switch (switchType)
        {
            case "GeneralSwitch":
                foreach (NetworkDevice switchitem in GetPhysicalSwitch())
                {
                    if (switchitem.Name == switchName)
                    {
                        switchId = switchitem.Identifier;
                        break;
                    }
                }
                break;
            case "DistributedVirtualSwitch":
                foreach (NetworkDevice switchitem in GetDistributedVirtualSwitch())
                {
                    if (switchitem.Name == switchName)
                    {
                        switchId = switchitem.Identifier;
                        break;
                    }
                }
                break;
            default:
                break;
        }
        return switchId;
    }

    /// <summary>
    /// Modify vlan definition setting dialog
    /// </summary>
    /// <param name="serializerData">The data that serializer will serialize to client.</param>
    private void ModifyNetwork(Hashtable serializerData)
    {
        // id must name an existing network, because the Network of the loaded setting is read
        // below without a null check.
        Guid networkId = SSCUtility.StringToGuid(Request["id"]);

        NetworkSetting networksetting = GetNetworkSetting(networkId);
        // The localized memo text feeds both the breadcrumb node path and the memo field.
        string memoText = (string)GetLocalResourceObject("Text_Memo_edit");

        serializerData.Add("action", "edit");
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], memoText, "javascript:void(0);"));
        
        SSCTableView vlanDefinitionListTableView = this.CreateVlanDefinitionListTableView(networksetting);       

        serializerData.Add("memo", memoText);
        serializerData.Add("networkname", networksetting.Network.Name);
        serializerData.Add("resourcemanagedid", networksetting.Network.TenantId);
        //add for delete server group id in network info
        if (networksetting.Network.ExtendedParameters != null && networksetting.Network.ExtendedParameters.ContainsKey("isDeletedGroup"))
        {
            serializerData.Add("isdeletedgroup", networksetting.Network.ExtendedParameters["isDeletedGroup"]);
        }

        serializerData.Add("description", networksetting.Network.Description);
        serializerData.Add("tag", this.GetTagByNetworkId(networkId));
        serializerData.Add("vlanlisttable", vlanDefinitionListTableView);
        serializerData.Add("networkId", Request["id"]);

        // Each pool fills either the IPv4 keys or the IPv6 keys, chosen by its version. A second
        // pool of the same version would make Hashtable.Add throw, because its keys already exist.
        if (networksetting.IpAddressPools != null && networksetting.IpAddressPools.Length > 0)
        {
            foreach (IpAddressPool ipPool in networksetting.IpAddressPools)
            {
                IPAddress gateway = ipPool.Gateway;
                if (IpVersionType.IPv4.Equals(ipPool.IpVersion))
                {
                    serializerData.Add("ipaddresspoolname", ipPool.Name);
                    serializerData.Add("ipsubnetmask", ipPool.SubnetMask.ToString());
                    if (gateway != null)
                    {
                        serializerData.Add("ipgateway", gateway.ToString());
                    }
                    else
                    {
                        serializerData.Add("ipgateway", "");
                    }
                    
                    serializerData.Add("iprangelisttable", CreateIPRangeListTableView(ipPool, IpVersionType.IPv4));
                }
                else
                {
                    serializerData.Add("ipv6addresspoolname", ipPool.Name);
                    serializerData.Add("prefixlength", ipPool.SubnetPrefixLength.ToString());
                    if (gateway != null)
                    {
                        serializerData.Add("ipv6gateway", gateway.ToString());
                    }
                    else
                    {
                        serializerData.Add("ipv6gateway", "");
                    }
                    serializerData.Add("ipv6rangelisttable", CreateIPRangeListTableView(ipPool, IpVersionType.IPv6));
                }
                 
            }
        }
        // A version with no stored pool still gets an empty range table, so the client receives
        // both tables.
        if (!serializerData.ContainsKey("iprangelisttable"))
        {
            serializerData.Add("iprangelisttable", CreateIPRangeListTableView(null, IpVersionType.IPv4));
        }
        if (!serializerData.ContainsKey("ipv6rangelisttable"))
        {
            serializerData.Add("ipv6rangelisttable", CreateIPRangeListTableView(null, IpVersionType.IPv6));
        }
        serializerData.Add("selectedgroupCombox", MachineProfileUtility.InitSelectGroupCombox(networksetting.Network.TenantId));
        serializerData.Add("scopeType", SSCUtility.ResourcePoolTypeToString(networksetting.Network.ResourcePoolType));

        // Only the first firewall setting is shown. Without one, the empty setting yields an empty
        // packet table, and addressTranslationFlag is not sent.
        FirewallSetting firewallsetting = new FirewallSetting();
        Guid selectFirewallId = Guid.Empty;
        if (networksetting.FirewallSettings != null && networksetting.FirewallSettings.Length > 0)
        {
            firewallsetting = networksetting.FirewallSettings[0];
            selectFirewallId = firewallsetting.FirewallDeviceId;
            serializerData.Add("addressTranslationFlag", firewallsetting.AddressTranslationFlag);
        }
        serializerData.Add("packetlisttable", this.ModifyPacketFiterTable(firewallsetting));
        // No profile is preselected in the firewall profile list.
        serializerData.Add("selectFirewallProfileCombox", this.InitSelectFirewallProfileCombox(Guid.Empty));
        serializerData.Add("selectFirewallCombox", this.InitSelectFirewallCombox(selectFirewallId));

        string selecttype = string.Empty;
        VirtualTenantNetworkSetting vtnSetting = new VirtualTenantNetworkSetting();
        // selectpfc is the action of the virtualization item in initNetworkVirtualCombox, so that
        // item is selected when the stored type matches.
        if (NetworkVirtualizationType.ProgrammableFlow.Equals(networksetting.Network.NetworkVirtualizationType))
        {
            selecttype = "selectpfc";
        }
        serializerData.Add("networkvirtualcombox", this.initNetworkVirtualCombox(selecttype));
        
        Guid controllerid = Guid.Empty;
        if (networksetting != null && networksetting.VirtualTenantNetworkSetting != null)
        {
            vtnSetting = networksetting.VirtualTenantNetworkSetting;
            controllerid = vtnSetting.ControllerId;
            // controllerid is passed by reference. If the stored id is empty, it is replaced with
            // the first listed controller's id before the VTN list is built for it.
            serializerData.Add("controllercomobox", this.InitControllerCombox(ref controllerid));
            if (!string.IsNullOrEmpty(vtnSetting.VirtualTenantNetworkName))
            {
                // selectedcontrolerid is the 32-digit N-format id followed by the VTN name, the
                // layout InitVTNCombox reads back from the selectedControlerId request field.
                serializerData.Add("selectedcontrolerid", controllerid.ToString("N") + vtnSetting.VirtualTenantNetworkName);
                serializerData.Add("showvtncheckbox", true);       
            }
            else
            {
                serializerData.Add("showvtncheckbox", false);
            }

            serializerData.Add("vtncomobox", this.InitVTNCombox(controllerid, vtnSetting.VirtualTenantNetworkName));
        }
        else
        {
            controllerid = Guid.Empty;
            serializerData.Add("controllercomobox", this.InitControllerCombox(ref controllerid));
            serializerData.Add("vtncomobox", this.InitVTNCombox(controllerid, string.Empty));
            serializerData.Add("showvtncheckbox", false);
        }
        serializerData.Add("virtualbridgetable", NetworkUtility.InitVirtualBridgeTable(networksetting, true));
        serializerData.Add("isvtnexist", NetworkUtility.IsPFCExist());

        // Only the first router definition is shown. Without one, the empty router gives an empty
        // name, an empty gateway and empty tables.
        RouterDefinition routerdefinition = new RouterDefinition();
        if (networksetting != null && networksetting.RouterDefinitions != null && networksetting.RouterDefinitions.Length > 0)
        {
            routerdefinition = networksetting.RouterDefinitions[0];
        }
        serializerData.Add("routerName", routerdefinition.Name);
        serializerData.Add("defaultGateway", routerdefinition.DefaultGateway != null ? routerdefinition.DefaultGateway.ToString() : "");
        serializerData.Add("intlisttable", Resource_Network_Action_NetworkSettingAction.InitIntlistTable(routerdefinition.InterfaceList));
        serializerData.Add("roulisttable", Resource_Network_Action_NetworkSettingAction.InitRoulistTable(routerdefinition.RoutingList));
    }

    /// <summary>
    /// Turns the firewall setting's profiles into an eight-column packet filter table. A setting
    /// without profiles gives an empty table.
    /// </summary>
    private SSCTableView ModifyPacketFiterTable(FirewallSetting firewallsetting)
    {
        List<FirewallPacketFilteringProfile> lstfwpProfile = new List<FirewallPacketFilteringProfile>();
        if (firewallsetting.FirewallProfiles != null)
        {
            lstfwpProfile = NetworkUtility.GetFirewallPacketFilteringProfiles(firewallsetting);
        }
        SSCTableView packetTableview =NetworkUtility.CreatePacketFilterTableModel(8, lstfwpProfile.ToArray());
        return packetTableview;
    }

    /// <summary>
    /// Add network setting
    /// </summary>
    /// <param name="serializerData">data that serializer will serialize to client</param>
    private void AddNetwork(Hashtable serializerData)
    {
        NetworkSetting networksetting = new NetworkSetting();
        // selectedVlanId preloads the form with a VLAN taken from the network pool of the groupid
        // group. Without it, the VLAN table starts empty.
        if (string.IsNullOrEmpty(Request["selectedVlanId"]))
        {
            networksetting.VlanDefinitions = new VlanDefinition[0];
        }
        else
        {
            Guid groupId = SSCUtility.StringToGuid(Request["groupid"]); 
            networksetting.VlanDefinitions = this.EnumerateVlanDefinitions(SSCUtility.StringToGuid(Request["selectedVlanId"]),groupId);            
        }

        string memoText = (string)GetLocalResourceObject("Text_Memo_add");
        serializerData.Add("action", "add");
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], memoText, "javascript:void(0);"));
        serializerData.Add("memo", memoText);
        serializerData.Add("isvtnexist", NetworkUtility.IsPFCExist());

        // Starts from an empty controller id. InitControllerCombox writes the first controller's
        // id back, so the VTN list shows that controller's VTNs.
        System.Guid controllerid = Guid.Empty;
        serializerData.Add("networkvirtualcombox", this.initNetworkVirtualCombox(string.Empty));
        serializerData.Add("controllercomobox", this.InitControllerCombox(ref controllerid));
        serializerData.Add("vtncomobox", this.InitVTNCombox(controllerid, string.Empty));
        serializerData.Add("virtualbridgetable", NetworkUtility.InitVirtualBridgeTable(networksetting, true));

        // The new setting's router list is checked the same way as in the edit path. When it holds
        // nothing, null is passed and both tables come out empty.
        serializerData.Add("intlisttable", InitIntlistTable(networksetting.RouterDefinitions != null && networksetting.RouterDefinitions.Length > 0 ? networksetting.RouterDefinitions[0].InterfaceList : null));
        serializerData.Add("roulisttable", Resource_Network_Action_NetworkSettingAction.InitRoulistTable(networksetting.RouterDefinitions != null && networksetting.RouterDefinitions.Length > 0 ? networksetting.RouterDefinitions[0].RoutingList : null));

        SSCTableView vlanDefinitionListTableView = this.CreateVlanDefinitionListTableView(networksetting);

        serializerData.Add("vlanlisttable", vlanDefinitionListTableView);
        serializerData.Add("iprangelisttable", CreateIPRangeListTableView(null, IpVersionType.IPv4));
        serializerData.Add("ipv6rangelisttable", CreateIPRangeListTableView(null, IpVersionType.IPv6));
        serializerData.Add("selectedgroupCombox", MachineProfileUtility.InitSelectGroupCombox(""));
        serializerData.Add("selectFirewallCombox", this.InitSelectFirewallCombox(Guid.Empty));
        serializerData.Add("selectFirewallProfileCombox", this.InitSelectFirewallProfileCombox(Guid.Empty));
        serializerData.Add("packetlisttable", this.InitPacketFiterTable());
    }

    /// <summary>
    /// init network profile combox
    /// </summary>
    /// <param name="selectid">contain combax slected item action</param>
    /// <returns></returns>
    private SSCMenu initNetworkVirtualCombox(string selectid)
    {
        // Holds two items: a not-set item with empty action and id, then the virtualization item
        // whose action is selectpfc. Only the second item's selected flag is set here, and it is
        // true only when selectid equals selectpfc. On save, any non-empty networkvirtual_select
        // counts as choosing virtualization.
        WebConsole.Serialize.SSCMenu networkvirtualCombox = new SSCMenu();
        networkvirtualCombox.id = "networkvirtual_select";
        WebConsole.Serialize.SSCMenuItem notSet = new SSCMenuItem();
        notSet.name = Resources.Messages.Text_Not_Setting;
        notSet.action = string.Empty;
        notSet.id = string.Empty;
        networkvirtualCombox.Add(notSet);

        WebConsole.Serialize.SSCMenuItem itemPfc = new WebConsole.Serialize.SSCMenuItem();
        itemPfc.name = (string)GetLocalResourceObject("Text_PFCItem");
        itemPfc.action = "selectpfc";
        itemPfc.id = "selectpfc";
        networkvirtualCombox.Add(itemPfc);
        if (itemPfc.action.Equals(selectid))
        {
            itemPfc.selected = true;
        }
        else
        {
            itemPfc.selected = false;
        }

        return networkvirtualCombox;
    }

    /// <summary>
    /// init controller combax 
    /// </summary>
    /// <param name="selectedId">selected controller id</param>
    /// <returns></returns>
    private SSCMenu InitControllerCombox(ref System.Guid selectedId)
    {
        WebConsole.Serialize.SSCMenu controllerCombox = new SSCMenu();
        controllerCombox.id = "controller_select";

        // Lists the managers of the controller type registered with the link manager, in the order
        // the manager returns them.
        ILinkManagerManager linkmgr = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        ManagerCollection clst = linkmgr.EnumerateManagerByType(ManagerType.ProgrammableFlowController);
        foreach (Manager c in clst)
        {
            WebConsole.Serialize.SSCMenuItem menuitem = new SSCMenuItem();
            menuitem.id = SSCUtility.GuidToString(c.Identifier);
            menuitem.name = c.HostName;
            // action is the id followed by the URL-encoded host name with + replaced by %20, and
            // GetVtnNetworksetting and the changecontroller action cut it at 32 characters. For a
            // host named core ctl, the tail is core%20ctl.
            menuitem.action = menuitem.id + System.Web.HttpUtility.UrlEncode(menuitem.name).Replace("+", "%20");
            Guid tempid = c.Identifier;
            if (tempid.Equals(selectedId))
            {
                menuitem.selected = true;
            }

            controllerCombox.Add(menuitem);
        }
        // When the caller passed Guid.Empty and menuitems is not null, the first item's id is
        // written back through the ref parameter, so the VTN list has a controller to use. No menu
        // item is marked selected in that case.
        Guid emptyid = Guid.Empty;
        if (emptyid.Equals(selectedId))
        {
            if (controllerCombox.menuitems != null)
            {
                selectedId = SSCUtility.StringToGuid(controllerCombox.menuitems[0].id);
            }
        }
        return controllerCombox;
    }
    /// <summary>
    /// init vtn combox
    /// </summary>
    /// <param name="controllerid">The Id of selected controller</param>
    /// <param name="selectvtnname">the vtn of selected</param>
    /// <returns></returns>
    private SSCMenu InitVTNCombox(System.Guid controllerid, string selectvtnname)
    {
        Guid selectedControlerId;

        // A posted selectedControlerId (id plus VTN name) overrides selectvtnname, but only when
        // its id part equals controllerid. For any other controller, the argument stands.
        if (!string.IsNullOrEmpty(Request["selectedControlerId"]))
        {
            selectedControlerId = SSCUtility.StringToGuid(Request["selectedControlerId"].Substring(0, 32));
            if (controllerid.Equals(selectedControlerId))
            {
                selectvtnname = Request["selectedControlerId"].Substring(32);
            }
        }
        WebConsole.Serialize.SSCMenu vtnCombox = new SSCMenu();
        vtnCombox.id = "vtn_select";

        Guid emptyid = Guid.Empty;
        // With no controller, the VTN menu stays empty.
        if (!emptyid.Equals(controllerid))
        {
            VirtualTenantNetwork[] vtns = nwDeviceManager.EnumerateVirtualTenantNetworkByControllerId(controllerid);
            // Sorted by name before any items are added, so the menu lists the VTNs in name order.
            Array.Sort(vtns, SSCComparison.CompareVTNByName);

            bool blnExist = false;
            foreach (VirtualTenantNetwork vtn in vtns)
            {
                WebConsole.Serialize.SSCMenuItem menuitem = new SSCMenuItem();
                menuitem.id = SSCUtility.GuidToString(vtn.Identifier);
                menuitem.name = vtn.Name;
                menuitem.action = vtn.Name;
                // The name comparison is exact and case-sensitive. The VTN name doubles as the
                // action posted back in vtn_select.
                if (vtn.Name.Equals(selectvtnname))
                {
                    menuitem.selected = true;
                    blnExist = true;
                }
                vtnCombox.Add(menuitem);
            }
            //If not select vtn of controller,then create a vtn with zero uuid
            if (!string.IsNullOrEmpty(selectvtnname) && !blnExist)
            {
                // A selected name that the controller no longer reports is kept as an extra
                // selected item with the empty-GUID id, so the stored VTN name still appears and
                // is posted back on save.
                WebConsole.Serialize.SSCMenuItem menuitem = new SSCMenuItem();
                menuitem.action = selectvtnname;
                menuitem.name = selectvtnname;
                menuitem.id = SSCUtility.GuidToString(Guid.Empty);
                menuitem.selected = true;
                vtnCombox.Add(menuitem);
            }
        }

        return vtnCombox;
    } 
    /// <summary>
    /// Init packet filter table
    /// </summary>
    /// <returns></returns>
    private SSCTableView InitPacketFiterTable()
    {
        // Uses the same eight-column layout as the edit path, with no rows.
        List<FirewallPacketFilteringProfile> lstfwp = new List<FirewallPacketFilteringProfile>();
        SSCTableView packetTableview = NetworkUtility.CreatePacketFilterTableModel(8, lstfwp.ToArray());
        return packetTableview;
    }

    /// <summary>
    /// init select firewall combox
    /// </summary>
    /// <param name="selectId">selected firewalld id</param>
    /// <returns></returns>
    private SSCMenu InitSelectFirewallCombox(Guid selectId)
    {
        SSCMenu selectFirewallCombox = new SSCMenu();
        selectFirewallCombox.id = "firewalltypelist_select";
        WebConsole.Serialize.SSCMenuItem itemFirewall = new SSCMenuItem();
        itemFirewall.action = itemFirewall.id;
        itemFirewall.name = Resources.Messages.Text_Not_Setting;
        // The not-set item comes first, ahead of the devices sorted by name.
        selectFirewallCombox.Add(itemFirewall);

        NetworkDeviceCollection deviceList = nwDeviceManager.EnumerateNetworkDeviceByType(NetworkDeviceType.Firewall);
        NetworkDevice[] deviceArray = deviceList.ToArray();
        Array.Sort(deviceArray, SSCComparison.CompareDeviceSwitchByName);
        foreach (NetworkDevice deviceitem in deviceArray)
        {
            WebConsole.Serialize.SSCMenuItem item = new SSCMenuItem();
            item.id = SSCUtility.GuidToString(deviceitem.Identifier);
            // action is the id followed by UrlEncode of the name, without the + to %20 step used
            // by the other menus. UrlDecode in GetFirewallSetting restores either form, so fw+a
            // and fw%20a both decode to fw a.
            item.action = item.id + HttpUtility.UrlEncode(deviceitem.Name);
            item.name = deviceitem.Name;
            if (deviceitem.Identifier.Equals(selectId))
            {
                item.selected = true;
            }
            else
            {
                item.selected = false;
            }

            selectFirewallCombox.Add(item);
        }
        return selectFirewallCombox;
    }

    /// <summary>
    /// init select firewall profile combox
    /// </summary>
    /// <param name="selectId">selected firewall profile id</param>
    /// <returns></returns>
    private SSCMenu InitSelectFirewallProfileCombox(Guid selectId)
    {
        SSCMenu selectFirewallProfileCombox = new SSCMenu();
        selectFirewallProfileCombox.id = "firewallprofilelist_select";
        // Lists every firewall profile sorted by name. Each action uses the id-plus-encoded-name
        // layout that GetFirewallSetting parses from a rule's second field.
        FirewallProfile[] flist = nwDeviceManager.EnumerateFireWallProfile();
        Array.Sort(flist, SSCComparison.CompareFwprofileByName);

        foreach (FirewallProfile f in flist)
        {
            WebConsole.Serialize.SSCMenuItem item = new SSCMenuItem();
            item.id = SSCUtility.GuidToString(f.Identifier);
            item.name = f.Name;
            item.action = item.id + HttpUtility.UrlEncode(item.name).Replace("+", "%20");
            string id = SSCUtility.GuidToString(f.Identifier);
            if (f.Identifier.Equals(selectId))
            {
                item.selected = true;
            }
            else
            {
                item.selected = false;
            }
            selectFirewallProfileCombox.Add(item);
        }
        return selectFirewallProfileCombox;
    }

    /// <summary>
    /// Rebuilds a VLAN definition for vlanId from the group's network pool. It finds the first pool
    /// entry whose device VLAN has that id, queries that entry's switch, and copies the VLAN and
    /// switch data. No pools or no match gives an empty array.
    /// </summary>
    private VlanDefinition[] EnumerateVlanDefinitions(Guid vlanId, Guid groupId)
    {
        List<VlanDefinition> retList = new List<VlanDefinition>();

        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager; 
        VlanDetail[] networkpools = groupManager.EnumerateNetworkPool(groupId);
        VlanDetail oldVlanDtl = null;
        if (networkpools != null && networkpools.Length > 0)
        {
            List<Guid> switchIdLst = new List<Guid>();
            foreach (VlanDetail networkpool in networkpools)
            {
                // Find out current VLAN.
                if (vlanId.Equals(networkpool.DeviceVlan.Identifier))
                {
                    switchIdLst.Add(networkpool.SwitchId);
                    oldVlanDtl = networkpool;
                    break;
                }
            }

            // switchIdLst holds at most one id, so the query asks for the matched switch only, or
            // for no switch when nothing matched.
            NetworkDeviceCollection switchlist = nwDeviceManager.QueryNetworkDevice(switchIdLst.ToArray());
            if (oldVlanDtl != null)
            {
                for (int j = 0; j < switchlist.Count; j++)
                {
                    // One definition is added for each returned device whose id equals the pool
                    // entry's switch id.
                    if (oldVlanDtl.SwitchId.Equals(switchlist[j].Identifier))
                    {                  
                        VlanDefinition vlandefinition = new VlanDefinition();
                        if (null != oldVlanDtl.Network)
                        {
                            vlandefinition.NetworkId = oldVlanDtl.Network.Identifier;
                        }
                        if (null != oldVlanDtl.DeviceVlan)
                        {
                            vlandefinition.Name = oldVlanDtl.DeviceVlan.Name;
                            vlandefinition.Type = oldVlanDtl.DeviceVlan.Type;
                            vlandefinition.PrimaryId = oldVlanDtl.DeviceVlan.VlanId;
                            vlandefinition.PortGroupType = oldVlanDtl.DeviceVlan.PortGroupType;
                            vlandefinition.SecondaryId = oldVlanDtl.DeviceVlan.SecondaryId;
                        }
                        vlandefinition.SwitchType = switchlist[j].Type;

                        // Virtual switch entries get an empty switch name; all other switch types
                        // keep the pool's switch name.
                        if (vlandefinition.SwitchType.Equals(NetworkDeviceType.VirtualSwitch))
                        {
                            vlandefinition.SwitchName = string.Empty;
                        }
                        else
                        {
                            vlandefinition.SwitchName = oldVlanDtl.SwitchName;
                        }

                        // The definition keeps the device VLAN's id as its identifier, which
                        // becomes its row id in the VLAN table.
                        vlandefinition.Identifier = vlanId;

                        retList.Add(vlandefinition);
                    }
                }
            }

        }
        return retList.ToArray();
    }

    #region CreateCombobox
   
    /// <summary>
    /// Create PrivateVlanId Combobox for modifing VlanId.
    /// </summary>
    private SSCMenu CreatePrivateVlanIdCombobox(Guid dvSwitchid,string selectVlanId)
    {
        // Each item's name, id and action are the same (primary,secondary) text, for example
        // (100,200), which GetVlanDefinitions later unwraps. selectVlanId selects by exact text
        // match; null or empty selects nothing.
        string[] vlanids = GetPrivateVlanId(dvSwitchid);
        SSCMenu vlanId = new SSCMenu();
        vlanId.id = "vlanidcombobox";
        foreach (string vid in vlanids)
        {
            SSCMenuItem vlanError = new SSCMenuItem();
            vlanError.name = vid;
            vlanError.id = vid;
            vlanError.action = vid;
            if (!string.IsNullOrEmpty(selectVlanId)&&selectVlanId==vlanError.action)
            {
                vlanError.selected = true;
            }
            vlanId.Add(vlanError); 
        }
        return vlanId;
    }

    /// <summary>
    /// Create VlanType Combobox
    /// </summary>
    /// <param name="switchtype">switch type</param>
    /// <param name="vlantype">vlan type</param>
    /// <returns></returns>
    private SSCMenu CreateVlanTypeCombobox(string switchtype, string vlantype)
    {
        SSCMenu vlanType = new SSCMenu();
        vlanType.id = "vlantypecombobox";

        // Items and default selection depend on the switch type, and an unknown type gives an
        // empty menu. Ids and actions are enum member names such as Vlan, which GetVlanDefinitions
        // converts back to the enum.
        switch (switchtype)
        {
            case "AllPhysicalSwitch":
            case "GeneralSwitch":
                WebConsole.Serialize.SSCMenuItem noneVlanType = new SSCMenuItem();
                noneVlanType.name = Resources.Messages.Text_VlanType_None;
                noneVlanType.id = VlanType.None.ToString();
                noneVlanType.action = VlanType.None.ToString();
                vlanType.Add(noneVlanType);

                WebConsole.Serialize.SSCMenuItem tagVlanType = new SSCMenuItem();
                tagVlanType.name = Resources.Messages.Text_VlanType_Vlan;
                tagVlanType.id = VlanType.Vlan.ToString();
                tagVlanType.action = VlanType.Vlan.ToString();
                // Physical switches ignore the vlantype argument and always preselect Vlan.
                tagVlanType.selected = true;    // Default select item.
                vlanType.Add(tagVlanType);
                break;
            case "VirtualSwitch":
                WebConsole.Serialize.SSCMenuItem noneVlanType1 = new SSCMenuItem();
                noneVlanType1.name = Resources.Messages.Text_VlanType_None;
                noneVlanType1.id = VlanType.None.ToString();
                noneVlanType1.action = VlanType.None.ToString();
                vlanType.Add(noneVlanType1);

                WebConsole.Serialize.SSCMenuItem tagVlanType1 = new SSCMenuItem();
                tagVlanType1.name = Resources.Messages.Text_VlanType_Vlan;
                tagVlanType1.id = VlanType.Vlan.ToString();
                tagVlanType1.action = VlanType.Vlan.ToString();
                vlanType.Add(tagVlanType1);

                // The virtual switch case reads vlantype from the request rather than from the
                // argument. It selects Vlan when the value equals that name and None otherwise;
                // the break skips the None default.
                if (!string.IsNullOrEmpty(Request["vlantype"]) && Request["vlantype"] == tagVlanType1.action)
                {
                    tagVlanType1.selected = true;
                    break;
                }

                noneVlanType1.selected = true;    // Default select item.
                break;
            case "DistributedVirtualSwitch":
                WebConsole.Serialize.SSCMenuItem noneVlanType2 = new SSCMenuItem();
                noneVlanType2.name = Resources.Messages.Text_VlanType_None;
                noneVlanType2.id = VlanType.None.ToString();
                noneVlanType2.action = VlanType.None.ToString();
                vlanType.Add(noneVlanType2);

                WebConsole.Serialize.SSCMenuItem tagVlanType2 = new SSCMenuItem();
                tagVlanType2.name = Resources.Messages.Text_VlanType_Vlan;
                tagVlanType2.id = VlanType.Vlan.ToString();
                tagVlanType2.action = VlanType.Vlan.ToString();
                vlanType.Add(tagVlanType2);

                WebConsole.Serialize.SSCMenuItem privateVlanType = new SSCMenuItem();
                privateVlanType.name = Resources.Messages.Text_VlanType_Private;
                privateVlanType.id = VlanType.Private.ToString();
                privateVlanType.action = VlanType.Private.ToString();
                vlanType.Add(privateVlanType);


                // Distributed switches select None for an empty value or None, Vlan for Vlan, and
                // Private for any other value.
                if (string.IsNullOrEmpty(vlantype) || vlantype == noneVlanType2.action)
                {
                    noneVlanType2.selected = true;
                }
                else if (vlantype == tagVlanType2.action)
                {
                    tagVlanType2.selected = true;
                }
                else
                {
                    privateVlanType.selected = true;
                }
               
                break;
            default:
                break;
        }

        return vlanType;
    }

    /// <summary>
    /// Create Vlan Combobox
    /// </summary>
    /// <param name="switchId">switch id</param>
    /// <param name="switchtype">switch type</param>
    /// <returns></returns>
    private SSCMenu CreateVlanCombobox(System.Guid switchId, string switchtype)
    {
        SSCMenu vlanName = new SSCMenu();
        vlanName.id = "vlancombobox";
        // Switch types without a VLAN list, such as the virtual switch, get a preselected None
        // item, and the switch below adds nothing else for them.
        if (!switchtype.Equals("AllPhysicalSwitch") && !switchtype.Equals("GeneralSwitch") && !switchtype.Equals("DistributedVirtualSwitch"))
        {
            WebConsole.Serialize.SSCMenuItem noVlan = new SSCMenuItem();
            noVlan.name = Resources.Messages.Text_None;
            noVlan.id = "None";
            noVlan.action = "None";
            noVlan.selected = true;
            vlanName.Add(noVlan);
        }

        ZenvoNor.Model.DeviceVlan[] vlanlist = new DeviceVlan[0]; ;
        switch (switchtype)
        {
            case "AllPhysicalSwitch":
                vlanlist = this.GetPortVlans();                
                break;
            case "DistributedVirtualSwitch":
                // Distributed switch VLANs are kept only when their port group flags include
                // VirtualMachine. A VLAN flagged VirtualPortGroup | VirtualMachine passes, while
                // one flagged VirtualPortGroup alone is dropped.
                vlanlist = GetVlansBySwichId(switchId);
                List<DeviceVlan> vlans = new List<DeviceVlan>();

                foreach (DeviceVlan v in vlanlist)
                {
                    if ((v.PortGroupType & NetworkType.VirtualMachine) == NetworkType.VirtualMachine)
                    {
                        vlans.Add(v);
                    }
                }

                vlanlist = vlans.ToArray();
                break;
            case "GeneralSwitch":
                vlanlist = GetVlansBySwichId(switchId);
                break;
            default:
                break;
        }
        foreach (ZenvoNor.Model.DeviceVlan obj in vlanlist)
        {
            WebConsole.Serialize.SSCMenuItem vlanitem = new SSCMenuItem();       
            vlanitem.name = obj.Name;
            vlanitem.id = SSCUtility.GuidToString(obj.Identifier);
            int value = obj.VlanId;
            value.ToString();
            // action is id|vlan id cell text|name|type, with the two middle fields URL-encoded and
            // every + then replaced by %20. A VLAN named vlan a of type Vlan whose cell text is
            // 100 gives id|100|vlan%20a|Vlan.
            vlanitem.action = string.Format("{0}|{1}|{2}|{3}", (SSCUtility.GuidToString(obj.Identifier)).ToString(),
                                                               HttpUtility.UrlEncode((string)NetworkUtility.CreateVlanIdCell(obj).text),
                                                               HttpUtility.UrlEncode(obj.Name),
                                                               obj.Type).Replace("+", "%20");
            vlanName.Add(vlanitem);
        }

        return vlanName;
    }

    /// <summary>
    /// Create Switch Combobox
    /// </summary>
    /// <param name="switchtype">switch type</param>
    /// <param name="switchname">switch name</param>
    /// <returns></returns>
    private SSCMenu CreateSwitchCombobox(string switchtype, string switchname)
    {
        SSCMenu switchCombobox = new SSCMenu();
        switchCombobox.id = "switchcombobox";

        WebConsole.Serialize.SSCMenuItem portSwitch = new SSCMenuItem();
        portSwitch.name = Resources.Messages.Text_AllPhysicalSwitchItem;
        portSwitch.id = "AllPhysicalSwitch";
        // Both fixed items put the empty GUID into an action of the form kind_id_type.
        portSwitch.action = string.Format("AllPhysicalSwitch_{0}_AllPhysicalSwitch", SSCUtility.GuidToString(Guid.Empty));
        switchCombobox.Add(portSwitch);

        WebConsole.Serialize.SSCMenuItem vswitch = new SSCMenuItem();
        vswitch.name = (string)GetLocalResourceObject("Text_VirtualSwitchItem");
        vswitch.id = "VirtualSwitch";
        vswitch.action = string.Format("VirtualSwitch_{0}_VirtualSwitch", SSCUtility.GuidToString(Guid.Empty));
        switchCombobox.Add(vswitch);

        WebConsole.Serialize.SSCMenuItem psw = new SSCMenuItem();
        psw.name = (string)GetLocalResourceObject("Text_PhysicalSwitchItem");
        // Physical and distributed switches are grouped under OptGroup items whose children are
        // the managed devices. A physical child's action is GeneralSwitch_id_type for both general
        // switches and switch blades, and the type name tells them apart.
        psw.menuItemType = "OptGroup";
        psw.id = "PhysicalSwitchOptGroup";
        ZenvoNor.Model.NetworkDevice[] psws = GetPhysicalSwitch();
        foreach (ZenvoNor.Model.NetworkDevice switchitem in psws)
        {            
            WebConsole.Serialize.SSCMenuItem psitem = new SSCMenuItem();
            psitem.name = switchitem.Name;
            psitem.id = SSCUtility.GuidToString(switchitem.Identifier);
            psitem.action = string.Format("GeneralSwitch_{0}_{1}", SSCUtility.GuidToString(switchitem.Identifier), switchitem.Type.ToString());
            psw.Add(psitem);
        }
        switchCombobox.Add(psw);

        WebConsole.Serialize.SSCMenuItem dvsw = new SSCMenuItem();
        dvsw.name = (string)GetLocalResourceObject("Text_DistributedVirtualSwitchItem");        
        dvsw.menuItemType = "OptGroup";
        dvsw.id = "DistributedVirtualSwitchOptGroup";
        ZenvoNor.Model.NetworkDevice[] dvsws = GetDistributedVirtualSwitch();
        foreach (ZenvoNor.Model.NetworkDevice dvswitchitem in dvsws)
        {
            WebConsole.Serialize.SSCMenuItem dvsitem = new SSCMenuItem();
            dvsitem.name = dvswitchitem.Name;
            dvsitem.id = SSCUtility.GuidToString(dvswitchitem.Identifier);
            dvsitem.action = string.Format("DistributedVirtualSwitch_{0}_{1}", SSCUtility.GuidToString(dvswitchitem.Identifier), dvswitchitem.Type.ToString());
            dvsw.Add(dvsitem);
        }
        switchCombobox.Add(dvsw);

        // The two fixed choices are selected by type, and grouped switches by exact name within
        // their group. Any other type falls back to the all-physical item. A grouped type with no
        // name match leaves nothing selected.
        switch (switchtype)
        {
            case "AllPhysicalSwitch":
                portSwitch.selected = true;
                break;
            case "VirtualSwitch":
                vswitch.selected = true;
                break;
            case "GeneralSwitch":
                foreach (WebConsole.Serialize.SSCMenuItem item in psw.menuitems)
                {
                    if (switchname == item.name)
                    {
                        item.selected = true;
                        break;
                    }
                }
                
                break;
            case "DistributedVirtualSwitch":
                foreach (WebConsole.Serialize.SSCMenuItem item in dvsw.menuitems)
                {
                    if (switchname == item.name)
                    {
                        item.selected = true;
                        break;
                    }
                }
                break;
            default:
                portSwitch.selected = true;
                break;
        }

        return switchCombobox;
    }
    #endregion

    /// <summary>
    /// Get tag by networkid
    /// </summary>
    /// <param name="NetworkId">networdk's id</param>
    /// <returns></returns>
    private string GetTagByNetworkId(System.Guid NetworkId)
    {
        string tag = nwDeviceManager.GetTagByNetworkId(NetworkId);
        // Null and empty tags both come back as an empty string, so the client never receives
        // null.
        if (tag != null && !string.IsNullOrEmpty(tag))
        {
            return tag;
        }
        return "";
    }

    #region VlanDefinitionSetting 
    /// <summary>
    /// Get privateVlan info by dvswitch Id 
    /// </summary>
    /// <param name="dvSwitchId">Distributed Virtual Switch of Id</param>
    /// <returns></returns>
    private string[] GetPrivateVlanId(System.Guid dvSwitchId)
    {
        
        PrivateVlan[] privateVlanArray = nwDeviceManager.EnumeratePrivateVlanBySwitchId(dvSwitchId);
        List<string> vlanIdList = new List<string>();
        foreach (PrivateVlan vlan in privateVlanArray)
        {

            // Each private VLAN becomes (primary,secondary); for example, primary 100 and
            // secondary 200 give (100,200).
            vlanIdList.Add(string.Format("({0},{1})", vlan.PrimaryId.ToString(), vlan.SecondaryId.ToString()));
        }
       
        return vlanIdList.ToArray();
    }

    /// <summary>
    /// Get virtual switch name 
    /// </summary>
    /// <param name="networkId">network of id</param>
    /// <returns></returns>
    private string GetVirtualSwitchName(Guid networkId)
    {
        // An empty network id, as for a network not yet saved, returns an empty name without
        // querying.
        if (Guid.Empty == networkId)
        {
            return "";
        }

        ZenvoNor.Model.NetworkSetting network = nwDeviceManager.QueryNetworkSetting(networkId);
        // Returns the name of the first virtual switch definition whose name is non-empty, or an
        // empty string when none has one.
        foreach (VlanDefinition v in network.VlanDefinitions)
        {
            if (v.SwitchType.Equals(NetworkDeviceType.VirtualSwitch) && !string.IsNullOrEmpty(v.SwitchName))
            {
                return v.SwitchName;
            }
        }
        return "";
    }

    /// <summary>
    /// Get switch name by switch Id 
    /// </summary>
    /// <param name="switchId">switch of Id</param>
    /// <returns></returns>
    private string GetSwitchNameById(Guid switchId)
    {
        ZenvoNor.Model.NetworkDeviceCollection switchlist = nwDeviceManager.QueryNetworkDevice(new System.Guid[] { switchId });
        // A name is returned only when exactly one device comes back; none or several give an
        // empty string.
        if (switchlist != null && switchlist.Count == 1)
        {
            return switchlist[0].Name;
        }

        return "";
    }

    /// <summary>
    /// Get all port vlans.
    /// </summary>
    /// <returns>port vlans</returns>
    private ZenvoNor.Model.DeviceVlan[] GetPortVlans()
    {
        List<ZenvoNor.Model.DeviceVlan> res = new List<ZenvoNor.Model.DeviceVlan>();

        ZenvoNor.Model.DeviceVlan[] allVlans = nwDeviceManager.EnumerateVlan();

        // Keeps only port-type VLANs whose status is Managed; these are the VLANs offered by the
        // all-physical choice.
        foreach (ZenvoNor.Model.DeviceVlan vlan in allVlans)
        {
            if (vlan.Type == VlanType.Port && vlan.ManagedStatus == ManagedStatus.Managed)
            {
                res.Add(vlan);
            }
        }

        return res.ToArray();
    }

    /// <summary>
    /// Get vlans by switchId
    /// </summary>
    /// <param name="switchId">switch Id</param>
    /// <returns></returns>
    private ZenvoNor.Model.DeviceVlan[] GetVlansBySwichId(System.Guid switchId)
    {
        return nwDeviceManager.EnumerateVLANBySwitchId(switchId).ToArray();
    }

    /// <summary>
    /// Get physical switch by different type
    /// </summary>
    /// <returns>NetworkDevice obj</returns>
    private ZenvoNor.Model.NetworkDevice[] GetPhysicalSwitch()
    {
        // General switches and switch blades together make up the physical switch group used by
        // the switch combo box and the name lookup.
        NetworkDeviceType[] types = { NetworkDeviceType.GeneralSwitch, NetworkDeviceType.SwitchBlade };
        return nwDeviceManager.EnumerateManagedNetworkDeviceByType(types);
    }

    /// <summary>
    /// Get distributed virtual switch 
    /// </summary>
    /// <returns>NetworkDevice obj</returns>
    private ZenvoNor.Model.NetworkDevice[] GetDistributedVirtualSwitch()
    {
        // Managed distributed virtual switches, for their option group and the name lookup.
        NetworkDeviceType[] types = { NetworkDeviceType.DistributedVirtualSwitch };
        return nwDeviceManager.EnumerateManagedNetworkDeviceByType(types);
    }

    /// <summary>
    /// Get virtual switch
    /// </summary>
    /// <returns>NetworkDevice obj</returns>
    private ZenvoNor.Model.NetworkDevice[] GetVirtualSwitch()
    {
        NetworkDeviceType[] types = { NetworkDeviceType.VirtualSwitch };
        return nwDeviceManager.EnumerateManagedNetworkDeviceByType(types);
    }

    /// <summary>
    /// Get networksetting data of network id
    /// </summary>
    /// <param name="networkId">the network id </param>
    /// <returns>retrun networksetting data of network id</returns>
    private ZenvoNor.Model.NetworkSetting GetNetworkSetting(System.Guid networkId)
    {
        return nwDeviceManager.QueryNetworkSetting(networkId);
    }       

    /// <summary>
    /// Create VlanDefinition list table view.
    /// </summary>
    /// <param name="networksetting">networkd setting obj</param>
    /// <returns>table list </returns>
    private SSCTableView CreateVlanDefinitionListTableView(ZenvoNor.Model.NetworkSetting networksetting)
    {
        // Five-column model that receives the page itself. Rows are keyed by each definition's
        // identifier in N format, 32 hex digits without hyphens. VlanDefinitions must not be null,
        // because setRowId reads its Length.
        VlanDefinitionListTableModel vlanDefinitionTableModel = new VlanDefinitionListTableModel(this, 5);
        vlanDefinitionTableModel.SetObjects(networksetting.VlanDefinitions, setRowId(networksetting.VlanDefinitions));
        SSCTableView vlanDefinitionListTableView = SSCUtility.CreateSSCTableView(vlanDefinitionTableModel);

       
        return vlanDefinitionListTableView;
    }
    #endregion

    #region IPRangeSetting
    private static string[] setRowId(ZenvoNor.Model.VlanDefinition[] vlanDefinitions)
    {
        // Row ids run parallel to the definitions by index; an empty array gives no rows.
        string[] rowIds = new string[vlanDefinitions.Length];
        for (int i = 0; i < vlanDefinitions.Length; ++i)
        {
            rowIds[i] = vlanDefinitions[i].Identifier.ToString("N");
        }
        return rowIds;
    }

    /// <summary>
    /// Create IPRange list table view.
    /// </summary>
    /// <param name="ipPool">ip pool</param>
    /// <returns></returns>
    private SSCTableView CreateIPRangeListTableView(ZenvoNor.Model.IpAddressPool ipPool, IpVersionType ipVersion)
    {
        // Five-column model for the given IP version. A null pool or a null range list leaves it
        // without rows, which is how the add form gets empty tables.
        IPRangeListTableModel ipRangtTableModel = new IPRangeListTableModel(5, ipVersion);
        if (ipPool!=null && ipPool.IpAddressRanges != null)
        {
            ipRangtTableModel.SetObjects(ipPool.IpAddressRanges, setRowId(ipPool.IpAddressRanges));
        }
        SSCTableView ipRangeListTableView = SSCUtility.CreateSSCTableView(ipRangtTableModel);
    
        return ipRangeListTableView;
    }
    private static string[] setRowId(ZenvoNor.Model.IpAddressRange[] ipAddressRanges)
    {
        // Applies the same N-format row id rule to IP ranges, index for index.
        string[] rowIds = new string[ipAddressRanges.Length];
        for (int i = 0; i < ipAddressRanges.Length; ++i)
        {
            rowIds[i] = ipAddressRanges[i].Identifier.ToString("N");
        }
        return rowIds;
    }
    #endregion

    #region "InitIntlistTable"
    /// <summary>
    /// Four-column interface table; null input gives an empty table.
    /// </summary>
    static private SSCTableView InitIntlistTable(IList<ZenvoNor.Model.NetworkProfile> lsnetworkprofile)
    {
        SSCTableView tableview = new SSCTableView();
        IntlistTableModel tablemodel = new IntlistTableModel(4);
        if (lsnetworkprofile != null)
        {
            tablemodel.SetObjects(lsnetworkprofile.ToArray(), GetIntlistRowId(lsnetworkprofile.ToArray()));
        }
        tableview = SSCUtility.CreateSSCTableView(tablemodel);
        return tableview;
    }

    /// <summary>
    /// Three-column route table, built the same way as the interface table.
    /// </summary>
    static private SSCTableView InitRoulistTable(IList<ZenvoNor.Model.RoutingDefinition> lsRoutingDefinition)
    {
        SSCTableView tableview = new SSCTableView();
        RoulistTableModel tablemodel = new RoulistTableModel(3);
        if (lsRoutingDefinition != null)
        {
            tablemodel.SetObjects(lsRoutingDefinition.ToArray(), GetRoulistRowId(lsRoutingDefinition.ToArray()));
        }
        tableview = SSCUtility.CreateSSCTableView(tablemodel);
        return tableview;
    }

    static private string[] GetIntlistRowId(ZenvoNor.Model.NetworkProfile[] lsInterfaceList)
    {
        // One row id per interface, in list order, so ids line up with the objects passed
        // alongside.
        List<String> iftids = new List<string>();

        foreach (ZenvoNor.Model.NetworkProfile np in lsInterfaceList)
        {
            iftids.Add(SSCUtility.GuidToString(np.Identifier));
        }
        return iftids.ToArray();
    }

    static private string[] GetRoulistRowId(ZenvoNor.Model.RoutingDefinition[] lsRoutingDefinition)
    {
        // One row id per route, in list order.
        List<String> routids = new List<String>();
        foreach (ZenvoNor.Model.RoutingDefinition np in lsRoutingDefinition)
        {
            routids.Add(SSCUtility.GuidToString(np.Identifier));
        }
        return routids.ToArray();
    }

    /// <summary>
    /// Renders interface profiles as name, address with prefix, connected device and an edit link.
    /// </summary>
    private class IntlistTableModel : SSCTableModel
    {
        /// <summary>
        /// This bracket implements creates a table model by specifying the number of columns
        /// targeted to be displayed in the table. 
        /// </summary>
        /// <param name="columnCount">specify a number of columns targeted to be displayed in the table.
        /// </param>
        public IntlistTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// This implementation does conversion of a object to a table cell.
        /// </summary>
        /// <returns></returns>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();

            // Objects of any other type yield an empty cell.
            ZenvoNor.Model.NetworkProfile item = obj as ZenvoNor.Model.NetworkProfile;
            if (item != null)
            {
                switch (column)
                {
                    case 0:
                        cell = SSCTableCell.CreateTextCell(item.Name);
                        cell.SetSortValue(item.Name);
                        break;
                    case 1:
                        // Column 1 shows address/prefix, where the prefix is whatever
                        // ChangeSubnetmaskToInt returns for the mask, while displayValue keeps the
                        // dotted mask. With no address, the text is empty.
                        string tmpip = "";
                        if (item.IpAddress != null)
                        {
                            tmpip =  item.IpAddress.ToString() + "/";
                            tmpip += SSCUtility.ChangeSubnetmaskToInt(item.Netmask != null ? item.Netmask.ToString() : "");
                        }
                        
                        cell = SSCTableCell.CreateTextCell(tmpip);
                        cell.SetSortValue(tmpip);
                        cell.displayValue = item.Netmask != null ? item.Netmask.ToString():"";
                        break;
                    case 2:
                        cell = SSCTableCell.CreateTextCell(item.ConnectedDevice);
                        cell.SetSortValue(item.ConnectedDevice);
                        break;
                    case 3:
                        // The edit link passes the identifier in N format to the client's
                        // showEditIntDiv function.
                        cell = SSCTableCell.CreateImageLinkCell("",
                                 "javascript:showEditIntDiv('" + item.Identifier.ToString("N") + "')",
                                 (string)HttpContext.GetGlobalResourceObject("Images", "Img_Property"),
                                 (string)HttpContext.GetGlobalResourceObject("Messages", "Button_Edit"));
                        cell.css = "center";
                        break;
                    default:
                        break;
                }
            }
            return cell;
        }
    }

    /// <summary>
    /// Renders routes as destination with prefix, next hop and an edit link.
    /// </summary>
    private class RoulistTableModel : SSCTableModel
    {
        /// <summary>
        /// This bracket implements creates a table model by specifying the number of columns
        /// targeted to be displayed in the table. 
        /// </summary>
        /// <param name="columnCount">specify a number of columns targeted to be displayed in the table.
        /// </param>
        public RoulistTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// This implementation does conversion of a object to a table cell.
        /// </summary>
        /// <returns></returns>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();

            ZenvoNor.Model.RoutingDefinition item = obj as ZenvoNor.Model.RoutingDefinition;
            if (item != null)
            {
                switch (column)
                {
                    case 0:
                        string tmpip = "";
                        // The destination column uses the same address/prefix text and dotted-mask
                        // displayValue as the interface table. With no destination, the text is
                        // empty.
                        if (item.DestinationAddress != null)
                        {
                            tmpip = item.DestinationAddress.ToString() + "/";
                            tmpip += SSCUtility.ChangeSubnetmaskToInt(item.Netmask != null ? item.Netmask.ToString() : "");
                            cell.SetSortValue(tmpip);
                        }

                        cell = SSCTableCell.CreateTextCell(tmpip);
                        cell.displayValue = item.Netmask != null ? item.Netmask.ToString() : "";
                        break;
                    case 1:
                        // A route without a next hop gets the empty cell created above.
                        if (item.NextHopAddress != null)
                        {
                            cell = SSCTableCell.CreateTextCell(item.NextHopAddress.ToString());
                            cell.SetSortValue(item.NextHopAddress.ToString());
                        }
                        break;
                    case 2:
                        // The edit link passes the identifier in N format to the client's
                        // showEditRouDiv function.
                        cell = SSCTableCell.CreateImageLinkCell("",
                                 "javascript:showEditRouDiv('" + item.Identifier.ToString("N") + "')",
                                 (string)HttpContext.GetGlobalResourceObject("Images", "Img_Property"),
                                 (string)HttpContext.GetGlobalResourceObject("Messages", "Button_Edit"));
                        cell.css = "center";
                        break;
                    default:
                        break;
                }
            }
            return cell;
        }
    }
    #endregion
}
