using System;
using System.Linq;
using System.Net;
using Xunit;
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
            string name = "net-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies));
            string page = "Resource/Network/Action/NetworkSettingAction.aspx?";
            Assert.Contains("Add Network", Read(page + "action=add", cookies));

            string form = "&description=front&ipaddresspoolname=pool-" + name + "&ipsubnetmask=255.255.255.0&ipgateway=10.1.0.1"
                + "&iprangedefs=" + Uri.EscapeDataString("r1|10.1.0.10|10.1.0.20|include|true||")
                + "&vlandefs=" + Uri.EscapeDataString("-|AllPhysicalSwitch|" + Guid.Empty.ToString("N") + "|v100|100|Vlan");
            Read(page + "action=save&actiontype=add&networkname=" + name + form, cookies);
            NetworkSetting added = data.EnumerateNetworkSetting().Single(s => s.Network.Name == name);
            try
            {
                string shown = Read(page + "action=edit&id=" + added.Network.Identifier.ToString("N"), cookies);
                Assert.Contains("pool-" + name, shown);
                Assert.Contains("10.1.0.20", shown);
                Assert.Contains("v100", shown);

                Read(page + "action=save&actiontype=edit&networkId=" + added.Network.Identifier.ToString("N") + "&networkname=" + name + "-2" + form, cookies);
                Assert.Contains(name + "-2", Read(page + "action=edit&id=" + added.Network.Identifier.ToString("N"), cookies));
                Assert.Equal("front", data.QueryNetworkSetting(added.Network.Identifier).Network.Description);
            }
            finally
            {
                data.DeleteNetwork(new[] { added.Network.Identifier });
            }
        }
    }
}
