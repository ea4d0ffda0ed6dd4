using System;
using Resources;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>Texts and cells of the network pages (VLANs and port groups).</summary>
    public static partial class NetworkUtility
    {
        /// <summary>The port group kind's text (Text_NetworkType_ and its name), else its name.</summary>
        public static string NetworkTypeToString(NetworkType type)
        {
            return Messages.ResourceManager.GetString("Text_NetworkType_" + type) ?? type.ToString();
        }

        /// <summary>The VLAN kind's text (Text_VlanType_ and its name), else its name.</summary>
        public static string VlanTypeToString(VlanType type)
        {
            return Messages.ResourceManager.GetString("Text_VlanType_" + type) ?? type.ToString();
        }

        /// <summary>The VLAN's id, "primary/secondary" for a private VLAN with a secondary id; sorted by the id.</summary>
        public static SSCTableCell CreateVlanIdCell(DeviceVlan vlan)
        {
            string text = vlan.Type == VlanType.Private && vlan.SecondaryId != 0 ? vlan.VlanId + "/" + vlan.SecondaryId : vlan.VlanId.ToString();
            SSCTableCell cell = SSCTableCell.CreateTextCell(text);
            cell.SetSortValue(vlan.VlanId);
            return cell;
        }

        /// <summary>A network device's kind: switch (general, blade, virtual), load balancer or firewall; else its name.</summary>
        public static string GetStringNetworkDeviceType(NetworkDeviceType type)
        {
            switch (type)
            {
                case NetworkDeviceType.GeneralSwitch:
                case NetworkDeviceType.SwitchBlade:
                case NetworkDeviceType.VirtualSwitch:
                case NetworkDeviceType.DistributedVirtualSwitch:
                    return Messages.Text_Switch;
                case NetworkDeviceType.LoadBalancer:
                    return Messages.Text_LoadBalancer;
                case NetworkDeviceType.Firewall:
                    return Messages.Text_Firewall;
                default:
                    return type.ToString();
            }
        }

        /// <summary>The load balancer group (through INetworkDeviceManager).</summary>
        public static LoadBalancerGroup QueryLoadBalancerGroup(Guid loadBalancerGroupId)
        {
            INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            return manager.QueryLoadBalancerGroup(loadBalancerGroupId);
        }

        /// <summary>A packet filter's protocol: all, else its name in capitals (TCP, UDP, ICMP).</summary>
        public static string GetProtocolType(ProtocolType protocol)
        {
            return protocol == ProtocolType.All ? Messages.Text_All : protocol.ToString().ToUpperInvariant();
        }

        /// <summary>A packet filter's handling: accept what it allows, drop what it denies.</summary>
        public static string GetHandleType(TrafficHandlingType handling)
        {
            return handling == TrafficHandlingType.Allow ? Messages.Text_Accept : Messages.Text_Drop;
        }

        /// <summary>Whether a ProgrammableFlow controller is registered (the pages then offer its virtual networks).</summary>
        public static bool IsPFCExist()
        {
            ILinkManagerManager manager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
            ManagerCollection controllers = manager.EnumerateManagerByType(ManagerType.ProgrammableFlowController);
            return controllers != null && controllers.Count > 0;
        }

        /// <summary>A switch's or load balancer's icon (a firewall's, else a switch's, for other devices).</summary>
        public static string GetSwitchAndLoadBalanceIcon(NetworkDevice device)
        {
            switch (device.Type)
            {
                case NetworkDeviceType.LoadBalancer:
                    return Images.Img_LoadBalancer;
                case NetworkDeviceType.Firewall:
                    return Images.Img_Firewall;
                default:
                    return Images.Img_Switch;
            }
        }

        /// <summary>Releases the selected network devices (ids as the page sends them): they are no longer managed and may be registered again.</summary>
        public static void ReleaseNwDevice(string selected)
        {
            Guid[] ids = SSCUtility.StringToGuidArray(selected);
            if (ids.Length == 0)
            {
                return;
            }
            INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            NetworkDeviceCollection devices = manager.QueryNetworkDevice(ids);
            foreach (NetworkDevice device in devices)
            {
                device.ManagedStatus = ManagedStatus.Discovered;
            }
            manager.UpdateNetworkDevice(devices.ToArray());
        }

        /// <summary>Collects the network devices of the page's action: load balancers, switches, else firewalls.</summary>
        public static string CollectNetworkDevice(string action)
        {
            INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            switch (action)
            {
                case "collectloadbalancer":
                    return manager.CollectLoadBalancer();
                case "collectswitch":
                    return manager.CollectSwitch();
                default:
                    return manager.CollectFirewall();
            }
        }

        /// <summary>The network device of the id the page sends; null when none.</summary>
        public static NetworkDevice GetLoadBalancer(string id)
        {
            INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            NetworkDeviceCollection devices = manager.QueryNetworkDevice(new Guid[] { SSCUtility.StringToGuid(id) });
            return devices == null || devices.Count == 0 ? null : devices[0];
        }

        /// <summary>The load balancer's groups.</summary>
        public static System.Collections.Generic.List<LoadBalancerGroup> GetLoadBalancerGroup(Guid loadBalancerId)
        {
            INetworkDeviceManager manager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            return new System.Collections.Generic.List<LoadBalancerGroup>(manager.EnumerateLoadBalancerGroupByLoadBalancerId(loadBalancerId));
        }

        /// <summary>
        /// The load balancer's groups, one row a group (its id the row's), maxRows a page: its name (opening the
        /// group's detail), virtual server, virtual IP address, port and protocol, load balancing.
        /// </summary>
        public static SSCTableView InitLbGroupListTable(System.Collections.Generic.List<LoadBalancerGroup> groups, int maxRows, int columnCount, string loadBalancerId)
        {
            System.Collections.Generic.List<string> rowIds = new System.Collections.Generic.List<string>();
            foreach (LoadBalancerGroup group in groups)
            {
                rowIds.Add(group.Identifier.ToString("N"));
            }
            LbGroupListTableModel model = new LbGroupListTableModel(columnCount, loadBalancerId);
            model.SetObjects(groups.ToArray(), rowIds.ToArray());
            model.Sort(0, true);
            return SSCUtility.CreateSSCTableView(model, maxRows);
        }

        private class LbGroupListTableModel : SSCTableModel
        {
            private readonly string loadBalancerId;

            public LbGroupListTableModel(int columnCount, string loadBalancerId) : base(columnCount)
            {
                this.loadBalancerId = loadBalancerId;
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                LoadBalancerGroup group = (LoadBalancerGroup)obj;
                switch (column)
                {
                    case 0:
                        string parameters = "'id':'" + group.Identifier.ToString("N") + "','lbid':'" + loadBalancerId + "'";
                        return SSCTableCell.CreateLinkCell(group.Name,
                            "javascript:openSettingView('Resource/Network/LoadBalancerGroupDetail.aspx','Resource/Network/Action/LoadBalancerGroupDetailAction.aspx',{parameters:{"
                            + parameters + "},actionParameters:{" + parameters + "}});");
                    case 1:
                        return SSCTableCell.CreateTextCell(group.VirtualServerName);
                    case 2:
                        return SSCTableCell.CreateTextCell(group.VirtualIpAddress == null ? "" : group.VirtualIpAddress.ToString());
                    case 3:
                        return SSCTableCell.CreateNumberCell(group.VirtualPort.ToString());
                    case 4:
                        return SSCTableCell.CreateTextCell(GetProtocolType(group.VirtualProtocol));
                    default:
                        return SSCTableCell.CreateTextCell(group.LoadBalanceType.ToString());
                }
            }
        }
    }
}
