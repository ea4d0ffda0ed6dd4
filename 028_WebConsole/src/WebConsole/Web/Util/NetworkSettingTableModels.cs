using Resources;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// A network's VLAN definitions (the network settings page): switch, its kind (the page's own
    /// texts), VLAN name, VLAN id ("-" for none, "(primary,secondary)" for a private VLAN, as the
    /// page reads them back when saving) and VLAN type. The switch's, kind's and type's cells hold, as their
    /// displayValue, the switch name, kind and type as the save reads them ("vlandefs"), so the page sends the list back whole.
    /// </summary>
    public class VlanDefinitionListTableModel : SSCTableModel
    {
        private readonly SSCPage page;

        public VlanDefinitionListTableModel(SSCPage page, int columnCount) : base(columnCount)
        {
            this.page = page;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            VlanDefinition vlan = (VlanDefinition)obj;
            switch (column)
            {
                case 0:
                    SSCTableCell name = SSCTableCell.CreateTextCell(string.IsNullOrEmpty(vlan.SwitchName) ? Messages.Text_AllPhysicalSwitchItem : vlan.SwitchName);
                    name.displayValue = vlan.SwitchName;
                    return name;
                case 1:
                    string kind = vlan.SwitchType == NetworkDeviceType.VirtualSwitch ? "Text_VirtualSwitchItem"
                        : vlan.SwitchType == NetworkDeviceType.DistributedVirtualSwitch ? "Text_DistributedVirtualSwitchItem" : "Text_PhysicalSwitchItem";
                    SSCTableCell kindCell = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject(kind));
                    kindCell.displayValue = kind == "Text_PhysicalSwitchItem" && string.IsNullOrEmpty(vlan.SwitchName) ? "AllPhysicalSwitch" : vlan.SwitchType.ToString();
                    return kindCell;
                case 2:
                    return SSCTableCell.CreateTextCell(vlan.Name);
                case 3:
                    string id = vlan.Type == VlanType.Private ? "(" + vlan.PrimaryId + "," + vlan.SecondaryId + ")" : vlan.Type == VlanType.None ? "-" : vlan.PrimaryId.ToString();
                    SSCTableCell cell = SSCTableCell.CreateTextCell(id);
                    cell.SetSortValue(vlan.PrimaryId);
                    return cell;
                default:
                    SSCTableCell type = SSCTableCell.CreateTextCell(NetworkUtility.VlanTypeToString(vlan.Type));
                    type.displayValue = vlan.Type.ToString();
                    return type;
            }
        }
    }

    /// <summary>
    /// An address pool's ranges: name, first and last address, whether the range is left out of the
    /// pool, and (IPv4) whether its addresses are monitored and the public addresses they translate to. The last two
    /// cells hold, as their displayValue, the range's use ("include" or "exlude") and (IPv4) "monitored|public start|public end",
    /// as the save reads them ("iprangedefs", "ipv6rangedefs"), so the page sends the list back whole; the last cell opens the range's edit.
    /// </summary>
    public class IPRangeListTableModel : SSCTableModel
    {
        private readonly IpVersionType ipVersion;

        public IPRangeListTableModel(int columnCount, IpVersionType ipVersion) : base(columnCount)
        {
            this.ipVersion = ipVersion;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            IpAddressRange range = (IpAddressRange)obj;
            switch (column)
            {
                case 0:
                    return SSCTableCell.CreateTextCell(range.Name);
                case 1:
                    return SSCTableCell.CreateTextCell(range.StartAddress == null ? "" : range.StartAddress.ToString());
                case 2:
                    return SSCTableCell.CreateTextCell(range.EndAddress == null ? "" : range.EndAddress.ToString());
                case 3:
                    SSCTableCell use = SSCTableCell.CreateTextCell(range.Type == IpAddressRangeType.None ? Messages.Text_Exclude : Messages.Text_Enable);
                    use.displayValue = range.Type == IpAddressRangeType.None ? "exlude" : "include";
                    return use;
                default:
                    // The last cell is also the range's Edit (its values in the range fields, sent in its place), as the interface and route lists' are.
                    string edit = "javascript:showEditRangeDiv('" + (ipVersion == IpVersionType.IPv6 ? "ipv6rangelisttable" : "iprangelisttable") + "','" + System.Web.HttpUtility.JavaScriptStringEncode(range.Name) + "')";
                    if (ipVersion == IpVersionType.IPv6)
                    {
                        return SSCTableCell.CreateImageLinkCell("", edit, Images.Img_Property, Messages.Button_Edit);
                    }
                    bool isMonitored = (range.Type & IpAddressRangeType.Monitoring) == IpAddressRangeType.Monitoring;
                    string monitored = isMonitored ? Messages.ResourceManager.GetString("Text_ManagedStatus_Managed") : "";
                    string publicRange = range.PublicStartAddress == null ? "" : range.PublicStartAddress + "-" + range.PublicEndAddress;
                    SSCTableCell cell = SSCTableCell.CreateImageLinkCell((monitored + " " + publicRange).Trim(), edit, Images.Img_Property, Messages.Button_Edit);
                    cell.displayValue = string.Join("|", isMonitored ? "true" : "false", range.PublicStartAddress, range.PublicEndAddress);
                    return cell;
            }
        }
    }
}
