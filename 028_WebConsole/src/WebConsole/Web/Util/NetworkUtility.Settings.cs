/*
 * Builds the network settings page's two tables from model objects.
 * GetFirewallPacketFilteringProfiles flattens a firewall setting into
 * FirewallPacketFilteringProfile rows, one per rule or per named profile.
 * CreatePacketFilterTableModel hands these rows to PacketFilterTableModel together with ids from
 * PacketFilterRowId. InitVirtualBridgeTable does the same for a tenant network's bridges with
 * VirtualBridgeTableModel. Each row id is a '|'-joined string of that row's fields in a fixed
 * order, so any change to a field order must be made in the id and wherever it is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Resources;
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The network settings page's tables: the packet filter rules of a network's firewall and the
    /// virtual bridges of its virtual tenant network. Each row's id is the row as the page posts it
    /// back when saving (packetFilterRuleDefs, vtnDefs).
    /// </summary>
    public static partial class NetworkUtility
    {
        /// <summary>The firewall setting's profiles, one row a rule given on the network, one row a stored profile it names.</summary>
        public static List<FirewallPacketFilteringProfile> GetFirewallPacketFilteringProfiles(FirewallSetting firewallSetting)
        {
            List<FirewallPacketFilteringProfile> rows = new List<FirewallPacketFilteringProfile>();
            // firewallSetting must not be null, while a null profile array counts as empty.
            // Profiles are taken in ascending Number, so all rows of profile 1 come before those
            // of profile 2.
            foreach (FirewallProfile profile in (firewallSetting.FirewallProfiles ?? new FirewallProfile[0]).OrderBy(p => p.Number))
            {
                // A directly given profile yields one row per rule. If DirectFlag is set and the
                // rule array is empty, the profile yields no row at all.
                if (profile.DirectFlag && profile.PacketFilteringProfiles != null)
                {
                    rows.AddRange(profile.PacketFilteringProfiles.Select(rule => new FirewallPacketFilteringProfile { Profile = profile, PacketFilter = rule }));
                }
                else
                {
                    // Any other profile, or a direct one whose rule array is null, yields a single
                    // row with PacketFilter left null. The table shows such a row by its profile
                    // name.
                    rows.Add(new FirewallPacketFilteringProfile { Profile = profile });
                }
            }
            return rows;
        }

        /// <summary>The rules: number, profile, protocol, source address and port, destination address and port, handling.</summary>
        public static SSCTableView CreatePacketFilterTableModel(int columnCount, FirewallPacketFilteringProfile[] rows)
        {
            PacketFilterTableModel model = new PacketFilterTableModel(columnCount);
            // rows must not be null. Each id comes from PacketFilterRowId, in the same order as
            // the rows.
            model.SetObjects(rows, rows.Select(PacketFilterRowId).ToArray());
            return SSCUtility.CreateSSCTableView(model);
        }

        /// <summary>
        /// Builds eight '|'-separated fields: number, profile, protocol, source address, source
        /// port, destination address, destination port and handling.
        /// </summary>
        private static string PacketFilterRowId(FirewallPacketFilteringProfile row)
        {
            PacketFilteringProfile rule = row.PacketFilter;
            // The profile field is filled only for named-profile rows: the id's string followed by
            // the URL-encoded name. Each '+' is turned into %20, so spaces read as %20, and
            // encoding also turns a '|' in the name into %7c so it cannot split the id. Example:
            // number 3 and name "Web In" give "3|" + id + "Web%20In||||||".
            string profile = rule == null ? SSCUtility.GuidToString(row.Profile.Identifier) + HttpUtility.UrlEncode(row.Profile.Name ?? "").Replace("+", "%20") : string.Empty;
            // A rule row leaves the profile field empty and writes Protocol and Handling as their
            // int values. The addresses go in unencoded.
            return rule == null
                ? string.Join("|", row.Profile.Number.ToString(), profile, "", "", "", "", "", "")
                : string.Join("|", row.Profile.Number.ToString(), profile, ((int)rule.Protocol).ToString(), rule.SourceIpAddress, rule.SourcePort.ToString(),
                    rule.DestinationIpAddress, rule.DestinationPort.ToString(), ((int)rule.Handling).ToString());
        }

        private class PacketFilterTableModel : SSCTableModel
        {
            public PacketFilterTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                // rule is null for a named-profile row, so every rule column shows empty text for
                // that row.
                FirewallPacketFilteringProfile row = (FirewallPacketFilteringProfile)obj;
                PacketFilteringProfile rule = row.PacketFilter;
                switch (column)
                {
                    case 0:
                        return SSCTableCell.CreateNumberCell(row.Profile.Number.ToString());
                    case 1:
                        // A rule row shows the user-defined label in place of a profile name.
                        return SSCTableCell.CreateTextCell(rule == null ? row.Profile.Name : Messages.Text_UserDefine);
                    case 2:
                        return SSCTableCell.CreateTextCell(rule == null ? "" : GetProtocolType(rule.Protocol));
                    case 3:
                        return SSCTableCell.CreateTextCell(rule == null ? "" : rule.SourceIpAddress);
                    case 4:
                        return SSCTableCell.CreateTextCell(rule == null ? "" : rule.SourcePort.ToString());
                    case 5:
                        return SSCTableCell.CreateTextCell(rule == null ? "" : rule.DestinationIpAddress);
                    case 6:
                        return SSCTableCell.CreateTextCell(rule == null ? "" : rule.DestinationPort.ToString());
                    default:
                        // Column 7, and any later column, shows the handling.
                        return SSCTableCell.CreateTextCell(rule == null ? "" : GetHandleType(rule.Handling));
                }
            }
        }

        /// <summary>The virtual bridges of the network's virtual tenant network: name, mapping, VLAN id, and an edit link when editable.</summary>
        public static SSCTableView InitVirtualBridgeTable(NetworkSetting networkSetting, bool editable)
        {
            // A null setting, a null tenant network setting or a null bridge array all give an
            // empty table.
            VirtualBridgeDefinition[] bridges = (networkSetting == null || networkSetting.VirtualTenantNetworkSetting == null ? null
                : networkSetting.VirtualTenantNetworkSetting.VirtualBridgeDefinitions) ?? new VirtualBridgeDefinition[0];
            // The fourth column is the edit link, so the table has it only when editable.
            VirtualBridgeTableModel model = new VirtualBridgeTableModel(editable ? 4 : 3);
            // The row id is name, mapping mode as an int and VLAN id, joined by '|'. A bridge
            // "vb1" with mapping value 1 and VLAN 100 gives "vb1|1|100".
            model.SetObjects(bridges, bridges.Select(b => b.Name + "|" + (int)b.MappingMode + "|" + b.VlanId).ToArray());
            return SSCUtility.CreateSSCTableView(model);
        }

        private class VirtualBridgeTableModel : SSCTableModel
        {
            public VirtualBridgeTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                VirtualBridgeDefinition bridge = (VirtualBridgeDefinition)obj;
                switch (column)
                {
                    case 0:
                        return SSCTableCell.CreateTextCell(bridge.Name);
                    case 1:
                        // This column shows the mapping mode's enum name, while the row id carries
                        // its int value.
                        return SSCTableCell.CreateTextCell(bridge.MappingMode.ToString());
                    case 2:
                        return SSCTableCell.CreateNumberCell(bridge.VlanId.ToString());
                    default:
                        // The name is JavaScript-string-encoded, so quotes or backslashes in it
                        // cannot end the string literal passed to showEditVbDiv.
                        SSCTableCell cell = SSCTableCell.CreateImageLinkCell("", "javascript:showEditVbDiv('" + HttpUtility.JavaScriptStringEncode(bridge.Name) + "')",
                            Resources.Images.Img_Property, Messages.Button_Edit);
                        // Only the link cell gets the center style.
                        cell.css = "center";
                        return cell;
                }
            }
        }
    }
}
