/*
 * Adds and edits networks through the network settings action page and compares what the page
 * shows and what the connector stores. Lists such as VLANs, address ranges and router interfaces
 * are sent as URL-escaped strings, with rows separated by "," and fields by "|". The second test
 * reads the edit page's table JSON, rebuilds those strings the way the page would, and saves them
 * back to check that unchanged entries survive. Each test deletes its network in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>A network added and changed through the network settings page.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void NetworkSetting_AddsANetworkWithItsAddressPool_ShownAndSavedAgainByItsPage()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // An eight-hex-digit suffix keeps the name unique while leaving room for the "-2"
            // rename.
            string name = "net-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Network/Action/NetworkSettingAction.aspx?";
            Assert.Contains("Add Network", site.Read(page + "action=add", cookies));

            // One address range (name, first and last address, use, monitored flag, then two empty
            // public addresses) and one VLAN on all physical switches are reused for both the add
            // and the edit.
            string form = "&description=front&ipaddresspoolname=pool-" + name + "&ipsubnetmask=255.255.255.0&ipgateway=10.1.0.1"
                + "&iprangedefs=" + Uri.EscapeDataString("r1|10.1.0.10|10.1.0.20|include|true||")
                + "&vlandefs=" + Uri.EscapeDataString("-|AllPhysicalSwitch|" + Guid.Empty.ToString("N") + "|v100|100|Vlan");
            site.Read(page + "action=save&actiontype=add&networkname=" + name + form, cookies);
            // The page's answer is not checked; the network is found by its unique name through
            // the connector, and Single fails if it was not saved.
            NetworkSetting added = data.EnumerateNetworkSetting().Single(s => s.Network.Name == name);
            try
            {
                string shown = site.Read(page + "action=edit&id=" + added.Network.Identifier.ToString("N"), cookies);
                Assert.Contains("pool-" + name, shown);
                Assert.Contains("10.1.0.20", shown);
                Assert.Contains("v100", shown);

                // Editing with the same form but a new name renames the network in place under its
                // identifier.
                site.Read(page + "action=save&actiontype=edit&networkId=" + added.Network.Identifier.ToString("N") + "&networkname=" + name + "-2" + form, cookies);
                Assert.Contains(name + "-2", site.Read(page + "action=edit&id=" + added.Network.Identifier.ToString("N"), cookies));
                // The description sent with the form is stored as well as the name.
                Assert.Equal("front", data.QueryNetworkSetting(added.Network.Identifier).Network.Description);
            }
            finally
            {
                data.DeleteNetwork(new[] { added.Network.Identifier });
            }
        }
        [Fact]
        public void NetworkSetting_EditSendingItsListsAsThePageReadsThem_KeepsTheOtherEntries()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "net-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CookieContainer cookies = new CookieContainer();
            // Logs in directly through the login action with the fixture's credentials instead of
            // calling LogIn.
            site.Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies);
            // Shared base of both saves: a router named r1 is selected, and each call appends its
            // action type and lists.
            string page = "Resource/Network/Action/NetworkSettingAction.aspx?action=save&networkname=" + name + "&ipsubnetmask=255.255.255.0&ipaddresspoolname=p1&networkvirtual_select=selectpfc&routerName=r1";
            // Adds two VLANs (one on all physical switches, one on virtual switch vs1), two router
            // interfaces and two ranges, the first with public addresses.
            site.Read(page + "&actiontype=add&vlandefs=" + Uri.EscapeDataString("-|AllPhysicalSwitch||v100|100|Vlan,vs1|VirtualSwitch||v200|200|Vlan")
                + "&intDefs=" + Uri.EscapeDataString("if1|10.0.0.1/24|255.255.255.0|sw1,if2|10.0.1.1/24|255.255.255.0|sw2")
                + "&iprangedefs=" + Uri.EscapeDataString("r1|10.0.0.10|10.0.0.20|include|true|192.0.2.10|192.0.2.20,r2|10.0.0.30|10.0.0.40|exlude|false||"), cookies);
            Guid id = data.EnumerateNetworkSetting().Single(s => s.Network.Name == name).Network.Identifier;
            try
            {
                // The VLAN rows as the page sends them back (switch name, kind, id, VLAN name, id, type), their kind and type from the cells' displayValue.
                var shown = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(site.Read("Resource/Network/Action/NetworkSettingAction.aspx?action=edit&id=" + id.ToString("N"), cookies));
                // Returns each row's cell list for a named table in the edit page's JSON.
                Func<string, IEnumerable<IList>> cells = key => ((IList)((Dictionary<string, object>)((Dictionary<string, object>)shown[key])["tableModel"])["rows"])
                    .Cast<Dictionary<string, object>>().Select(r => (IList)r["cells"]);
                // A missing or null field becomes "", so empty public addresses still produce
                // their empty fields.
                Func<object, string, string> cell = (c, field) => (string)((Dictionary<string, object>)c)[field] ?? "";
                // The third field, the switch id, is sent empty, as the page leaves it.
                string vlans = string.Join(",", cells("vlanlisttable").Select(c => string.Join("|", new[] { cell(c[0], "displayValue"), cell(c[1], "displayValue"), "",
                    cell(c[2], "text"), cell(c[3], "text"), cell(c[4], "displayValue") }.Select(Uri.EscapeDataString))));
                // The address ranges likewise (name, addresses, use, monitored flag and public addresses), the last two from the cells' displayValue.
                string ranges = string.Join(",", cells("iprangelisttable").Select(c => string.Join("|", new[] { cell(c[0], "text"), cell(c[1], "text"), cell(c[2], "text"),
                    cell(c[3], "displayValue") }.Concat(cell(c[4], "displayValue").Split('|')).Select(Uri.EscapeDataString))));
                // The two interfaces have different onclick handlers, so each row opens its own
                // entry.
                Assert.Equal(2, cells("intlisttable").Select(c => cell(c[3], "onclick")).Distinct().Count());

                // Only interface if1 changes, to a new address and device, while the VLANs and
                // ranges go back unchanged.
                site.Read(page + "&actiontype=edit&networkId=" + id.ToString("N") + "&vlandefs=" + Uri.EscapeDataString(vlans) + "&iprangedefs=" + Uri.EscapeDataString(ranges)
                    + "&intDefs=" + Uri.EscapeDataString("if1|10.0.0.5/24|255.255.255.0|sw9,if2|10.0.1.1/24|255.255.255.0|sw2"), cookies);
                NetworkSetting saved = data.QueryNetworkSetting(id);
                // The VLAN on all physical switches is stored as type Port with no switch, while
                // the virtual-switch VLAN keeps its switch name and type.
                Assert.Equal(new[] { "v100 Port", "v200 Vlan vs1 VirtualSwitch" },
                    saved.VlanDefinitions.Select(v => v.Name + " " + v.Type + (v.SwitchName == null ? "" : " " + v.SwitchName + " " + v.SwitchType)));
                // The first range keeps its Enable and Monitoring flags and public end address;
                // the second stays type None with no public end.
                Assert.Equal(new[] { "r1 Enable, Monitoring 192.0.2.20", "r2 None " }, saved.IpAddressPools.Single(p => p.IpVersion == IpVersionType.IPv4).IpAddressRanges
                    .Select(r => r.Name + " " + r.Type + " " + r.PublicEndAddress));
                // The edited interface takes the new address without its prefix length and the new
                // device; the other interface is unchanged.
                Assert.Equal(new[] { "if1 10.0.0.5 sw9", "if2 10.0.1.1 sw2" }, saved.RouterDefinitions[0].InterfaceList.Select(i => i.Name + " " + i.IpAddress + " " + i.ConnectedDevice));
            }
            finally
            {
                data.DeleteNetwork(new[] { id });
            }
        }
    }
}
