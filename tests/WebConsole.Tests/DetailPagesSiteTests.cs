using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The pages that the first commit's links name and no file held (a switch with its ports and VLANs, a template's image, the host and monitoring profiles' forms, a machine's status detail, a virtual tenant network's), through the site in front of the management server's stand-in.</summary>
    public class DetailPagesSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public DetailPagesSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>editHostProfile's form: Add writes a named host profile, Save changes it, each read back by the list and the form; a second profile of its name is refused.</summary>
        [Fact]
        public void HostProfileForm_AddsAndSavesANamedProfile_ReadBackByTheList()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "hpf-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Profile/Action/AddHostProfileAction.aspx?profilename=" + name + "&publicType=Shared&defaultaccount=root&organization=Org&action=";

            site.Read(page + "addcommit&ostype=WindowsServer&hostname=web01", cookies);
            CustomProfile added = data.EnumerateHostProfile().Single(p => p.ProfileName == name);
            made.Add(() => data.DeleteHostProfile(new[] { added.Identifier }));
            HttpWebResponse again = site.Get(page + "addcommit&ostype=Linux&hostname=web03", cookies);
            site.Read(page + "editcommit&ostype=Linux&hostname=web02&profileId=" + added.Identifier.ToString("N"), cookies);
            string shown = site.Read(page + "showforedit&profileId=" + added.Identifier.ToString("N"), cookies);

            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            Assert.Contains("\"hostname\":\"web02\"", shown);
            Assert.Contains("\"organization\":\"Org\"", shown);
            string list = site.Read("Resource/Profile/Action/HostProfileListAction.aspx?action=show", cookies);
            Assert.Contains("\"text\":\"" + name + "\"", list);
            CustomProfile saved = data.GetHostProfile(ElementType.CustomProfile, added.Identifier);
            Assert.Equal(OperatingSystemType.Linux, saved.OsCustomSetting.OperatingSystemType);
            Assert.Equal("web02", saved.OsCustomSetting.HostName);
        }

        /// <summary>editMonitorProfile's form: Save writes the profile's description and settings (a known setting added at its interval, another's interval changed, a third dropped), read back by the list; a setting the server knows not is refused.</summary>
        [Fact]
        public void MonitorProfileForm_SavesTheSettings_ReadBackByTheList()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            MonitoringProfile profile = data.CreateMonitoringProfile(new MonitoringProfile { Name = "mpf-" + tag, Enabled = true, MonitoringSettings = new[] {
                new MonitoringSetting { Name = "cpu-" + tag, Interval = 300, Enabled = true }, new MonitoringSetting { Name = "disk-" + tag, Interval = 1800, Enabled = true } } });
            made.Add(() => data.DeleteMonitoringProfile(new[] { profile.Identifier }));
            MonitoringProfile other = data.CreateMonitoringProfile(new MonitoringProfile { Name = "mpo-" + tag, Enabled = true, MonitoringSettings = new[] { new MonitoringSetting { Name = "mem-" + tag, Interval = 60, Enabled = true } } });
            made.Add(() => data.DeleteMonitoringProfile(new[] { other.Identifier }));
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Profile/Action/AddMonitorProfileAction.aspx?profileId=" + profile.Identifier.ToString("N") + "&profilename=mpf-" + tag + "&publicType=Shared&action=";

            string shown = site.Read(page + "showforedit", cookies);
            HttpWebResponse unknown = site.Get(page + "editcommit&settings=" + Uri.EscapeDataString("disk-" + tag + ",bogus-" + tag), cookies);
            site.Read(page + "editcommit&description=edited&settings=" + Uri.EscapeDataString("disk-" + tag + "=3600,mem-" + tag), cookies);

            Assert.Contains("\"settings\":\"cpu-" + tag + "=300,disk-" + tag + "=1800\"", shown);
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            MonitoringProfile saved = data.QueryMonitoringProfile(profile.Identifier);
            Assert.Equal("edited", saved.Description);
            Assert.Equal(new[] { "disk-" + tag + " 3600", "mem-" + tag + " 60" }, saved.MonitoringSettings.Select(s => s.Name + " " + s.Interval));
            Assert.Contains("\"text\":\"edited\"", site.Read("Resource/Profile/Action/MonitorProfileListAction.aspx?action=show", cookies));
        }

        /// <summary>A machine's "(Status detail)": its hardware status and the state of each part the management server keeps for it; a machine it does not hold answers its fault.</summary>
        [Fact]
        public void StatusDetail_ShowsTheStatesOfTheMachinesParts()
        {
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "sd-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed, HardwareStatus = HardwareStatus.Degraded };
            // As the VMware provider records them when it investigates a VM server.
            machine.ExtendedParameters["HardwarePartsStatus.HostCPUStatus"] = "Enabled";
            machine.ExtendedParameters["HardwarePartsStatus.DiskStatus"] = "Disabled";
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Delete(machine)));
            CookieContainer cookies = site.LogIn();

            string shown = site.Read("Operating/Action/StatusDetailAction.aspx?action=show&id=" + machine.Identifier.ToString("N"), cookies);
            HttpWebResponse unknown = site.Get("Operating/Action/StatusDetailAction.aspx?action=show&id=" + Guid.NewGuid().ToString("N"), cookies);

            Assert.Contains("\"machinename\":\"" + machine.Name + "\"", shown);
            Assert.Contains("\"hardwarestatus\":\"Degraded\"", shown);
            Assert.Matches("\"text\":\"DiskStatus\".*\"text\":\"Disabled\".*\"text\":\"HostCPUStatus\".*\"text\":\"Enabled\"", shown);
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
        }

        /// <summary>An image of a linked-clone template, as its image list in the Virtual view opens it (the template's page under its VM server's path): the image, the template it is of and the VMs made from it; an image the server does not hold answers its fault.</summary>
        [Fact]
        public void ImageDetail_ShowsTheImageItsTemplateAndTheVMsMadeFromIt()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine master = VirtualSiteTests.CreateVM(name);
            made.Add(() => VirtualSiteTests.DeleteVM(master));
            Machine vmServerMachine = data.GetVMServerMachineByVMMachineId(master.Identifier).Machine;
            Guid vmServer = vmServerMachine.Identifier;
            var template = new Scenario { Name = "tpl-" + name, Type = ScenarioType.Template | ScenarioType.LinkedClone, MachineId = master.Identifier };
            VirtualSiteTests.Change(t => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Scenario>().Create(template));
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                foreach (ScenarioImage added in data.EnumerateScenarioImageOfTemplate(template.Identifier).Keys)
                {
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.ScenarioImage>().Delete(added.Identifier);
                }
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Scenario>().Delete(template.Identifier);
            }));
            made.Add(() => AreaSiteTests.DeleteJobs(template.Identifier, null));
            data.AddImage(template.Identifier, new ScenarioImage { Name = "img-" + name, SnapshotName = "snap-" + name, Location = "ds-" + name }, Guid.Empty, vmServer, master.Identifier, true);
            ScenarioImage image = data.EnumerateScenarioImageOfTemplate(template.Identifier).Keys.Single();
            data.CloneVirtualMachine("clone-" + name, template.Identifier, vmServer, Guid.Empty);
            made.Add(() => AreaSiteTests.DeleteJobs(Guid.Empty, "clone-" + name));
            CookieContainer cookies = site.LogIn();
            string page = "Virtual/Action/ImageDetailAction.aspx?action=show&templateId=" + template.Identifier.ToString("N") + "&parentid=" + vmServer.ToString("N") + "&id=";

            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Virtual", cookies);
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);
            string templatePage = site.Read("Resource/Software/Action/TemplateDetailAction.aspx?action=show&id=" + template.Identifier.ToString("N") + "&parentid=" + vmServer.ToString("N"), cookies);
            string shown = site.Read(page + image.Identifier.ToString("N"), cookies);
            HttpWebResponse unknown = site.Get(page + Guid.NewGuid().ToString("N"), cookies);

            string templatePath = templatePage.Substring(templatePage.IndexOf("\"nodepath\"", StringComparison.Ordinal));
            Assert.Matches("\"name\":\"" + vmServerMachine.Name + "\".*\"name\":\"tpl-" + name + "\"", templatePath.Substring(0, templatePath.IndexOf(']')));
            Assert.Contains("\"imagename\":\"img-" + name + "\"", shown);
            Assert.Contains("\"snapshotname\":\"snap-" + name + "\"", shown);
            Assert.Contains("\"isdefault\":true", shown);
            Assert.Contains("\"vmserver\":\"" + vmServerMachine.Name + "\"", shown);
            Assert.Matches("\"createtime\":\\d+", shown);
            Assert.Contains("\"templatename\":\"tpl-" + name + "\"", shown);
            Assert.Contains("clone-" + name, shown.Substring(shown.IndexOf("\"vmlist\"", StringComparison.Ordinal)));
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
        }

        /// <summary>
        /// A switch whose port Gi0/1 is connected to a machine's NIC, with a VLAN on that port and a private VLAN (port Gi0/2 is free);
        /// what its deletes take: its VLANs (and the jobs they record), ports, the machine with its NIC and parts group.
        /// </summary>
        private NetworkDevice CreateSwitch(string name, out Machine machine, out DevicePort connected, out DeviceVlan vlan)
        {
            var data = new ManagementServer.UniversalConnectorServer();
            var device = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "sw-" + name, Type = NetworkDeviceType.GeneralSwitch, ManagedStatus = ManagedStatus.Managed };
            DevicePort[] ports = { new DevicePort { Name = "Gi0/1-" + name, ParentId = device.Identifier, TagType = true }, new DevicePort { Name = "Gi0/2-" + name, ParentId = device.Identifier } };
            Machine nicHolder = new Machine { Identifier = Guid.NewGuid(), Name = "pm-" + name, ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
            var group = new PartsGroup();
            var nic = new Parts { Type = PartsType.Nic, Location = "1" };
            Action<ZenvoNor.ConfigurationManagement.Transaction, string, string, Guid, Guid> relate = (t, table, column, owner, target) =>
            {
                using (var command = new System.Data.SqlClient.SqlCommand(string.Format("INSERT INTO TBL_{0}Relation (Identifier, {1}, TargetId) VALUES (@Id, @Owner, @Target)", table, column), t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                    command.Parameters.AddWithValue("@Owner", owner);
                    command.Parameters.AddWithValue("@Target", target);
                    command.ExecuteNonQuery();
                }
            };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.NetworkDevice>().Create(device);
                Array.ForEach(ports, port => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.DevicePort>().Create(port));
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(nicHolder);
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.PartsGroup>().Create(group);
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Parts>().Create(nic);
                relate(t, "PartsGroup", "PartsGroupId", group.Identifier, nicHolder.Identifier);
                relate(t, "PartsGroup", "PartsGroupId", group.Identifier, nic.Identifier);
                relate(t, "Port", "PortId", ports[0].Identifier, nic.Identifier);
            });
            made.Add(() =>
            {
                data.DeleteVLAN(data.EnumerateVLANBySwitchId(device.Identifier).Select(v => v.Identifier).Concat(data.EnumeratePrivateVlanBydvSwitchId(device.Identifier).Select(v => v.Identifier)).ToArray(), device.Identifier);
                AreaSiteTests.DeleteJobs(device.Identifier, null);
                VirtualSiteTests.Change(t =>
                {
                    foreach (string relation in new[] { "DELETE FROM TBL_PortRelation WHERE PortId = @Id", "DELETE FROM TBL_PartsGroupRelation WHERE PartsGroupId = @Id" })
                    {
                        using (var command = new System.Data.SqlClient.SqlCommand(relation, t.Connection, t.DbTransaction))
                        {
                            command.Parameters.AddWithValue("@Id", relation.Contains("PortId") ? ports[0].Identifier : group.Identifier);
                            command.ExecuteNonQuery();
                        }
                    }
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Parts>().Delete(nic.Identifier);
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.PartsGroup>().Delete(group.Identifier);
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Delete(nicHolder);
                    Array.ForEach(ports, port => t.GetDao<ZenvoNor.ConfigurationManagement.Dao.DevicePort>().Delete(port.Identifier));
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.NetworkDevice>().Delete(device.Identifier);
                });
            });
            vlan = new DeviceVlan { Name = "v100-" + name, Type = VlanType.Vlan, VlanId = 100 };
            data.CreateVLAN(vlan, new[] { ports[0] }, device.Identifier);
            data.CreatePrivateVlan(new PrivateVlan { Name = "pv-" + name, PrimaryId = 300, SecondaryId = 301, PrivateType = PrivateVlanType.Isolated }, device.Identifier);
            machine = nicHolder;
            connected = ports[0];
            return device;
        }

        /// <summary>A switch's page lists its ports with the machine on each, its VLANs and private VLANs; a VLAN's edit opens its setting (NetworkSettingAction's VLAN edit dialog) with the VLAN found among its switch's; an unknown VLAN answers a fault.</summary>
        [Fact]
        public void SwitchDetail_ListsItsPortsMachinesAndVlans_AVlansEditOpensItsSetting()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine machine;
            DevicePort port;
            DeviceVlan vlan;
            NetworkDevice device = CreateSwitch(name, out machine, out port, out vlan);
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Network/Action/SwitchDetailAction.aspx?id=" + device.Identifier.ToString("N") + "&action=";

            string shown = site.Read(page + "show", cookies);
            string edit = site.Read(page + "vlanedit&vlanid=" + vlan.Identifier.ToString("N"), cookies);
            HttpWebResponse unknown = site.Get(page + "vlanedit&vlanid=" + Guid.NewGuid().ToString("N"), cookies);
            string setting = site.Read("Resource/Network/Action/NetworkSettingAction.aspx?action=showeditvlandialog&switchtype=GeneralSwitch&switchname=sw-" + name
                + "&vlanname=v100-" + name + "&vlanid=100&vlantype=Vlan", cookies);

            Assert.Matches("Gi0/1-" + name + "[^]]*pm-" + name + "[^]]*NIC 1", shown);
            Assert.Contains("\"text\":\"Gi0/2-" + name + "\"", shown);
            Assert.Contains("vlanEditClick('" + vlan.Identifier.ToString("N") + "')", shown);
            Assert.Contains("\"text\":\"Isolated\"", shown);
            Assert.Contains("\"switchname\":\"sw-" + name + "\"", edit);
            Assert.Contains("\"vlantype\":\"Vlan\"", edit);
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
            Assert.Contains("\"isSelectVlanFlag\":true", setting);
        }

        /// <summary>
        /// The network form's VTN menu (a ProgrammableFlowController's VTNs, each item's id the VTN's) opens VTNDetail, whose action shows the VTN
        /// with its controller, its bridge with its VLAN and the router interface connected to it, its router's interfaces, and the controller's switch
        /// that holds the bridge's VLAN with its port on it (not a switch of no controller); a VTN that two networks name is one, with the bridges of
        /// both; a VTN that is none answers a fault.
        /// </summary>
        [Fact]
        public void VTNDetail_OpenedFromTheNetworkFormsVTNMenu_ShowsItsBridgeRouterAndExternalNode()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine machine;
            DevicePort port;
            DeviceVlan vlan;
            NetworkDevice device = CreateSwitch(name, out machine, out port, out vlan);
            var pfc = new Manager { Type = ManagerType.ProgrammableFlowController, HostName = "pfc-" + name };
            // The switch is one the controller manages (its external node); a switch of no controller holds VLAN 100 too.
            Machine otherMachine;
            DevicePort otherPort;
            DeviceVlan otherVlan;
            CreateSwitch(name + "-other", out otherMachine, out otherPort, out otherVlan);
            VirtualSiteTests.Change(t => { t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>().Create(pfc); VirtualSiteTests.Relate(t, "Manager", pfc.Identifier, device.Identifier); });
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                using (var command = new System.Data.SqlClient.SqlCommand("DELETE FROM TBL_ManagerRelation WHERE ManagerId = @Id", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Id", pfc.Identifier);
                    command.ExecuteNonQuery();
                }
                t.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>().Delete(pfc);
            }));
            CookieContainer cookies = site.LogIn();
            string form = "Resource/Network/Action/NetworkSettingAction.aspx?action=";
            string controller = pfc.Identifier.ToString("N") + "pfc-" + name;
            site.Read(form + "save&actiontype=add&networkname=net-" + name + "&ipsubnetmask=255.255.255.0&networkvirtual_select=selectpfc&controller_select=" + controller
                + "&vtncheckbox=true&vtn_select=vtn-" + name + "&vtnDefs=" + Uri.EscapeDataString("vb-" + name + "|2|100") + "&routerName=r-" + name
                + "&intDefs=" + Uri.EscapeDataString("if-" + name + "|10.9.0.1/24|255.255.255.0|vb-" + name), cookies);
            // A second network of the same VTN, with one more bridge and no router.
            site.Read(form + "save&actiontype=add&networkname=net2-" + name + "&ipsubnetmask=255.255.255.0&networkvirtual_select=selectpfc&controller_select=" + controller
                + "&vtncheckbox=true&vtn_select=vtn-" + name + "&vtnDefs=" + Uri.EscapeDataString("vb2-" + name + "|2|200"), cookies);
            Guid[] networks = data.EnumerateNetworkSetting().Where(s => s.Network.Name.EndsWith("-" + name)).Select(s => s.Network.Identifier).ToArray();
            made.Add(() => data.DeleteNetwork(networks));

            string menu = site.Read(form + "changecontroller&controllerid=" + controller, cookies);
            MatchCollection items = Regex.Matches(menu, "\\{[^{}]*\"name\":\"vtn-" + name + "\"[^{}]*\\}");
            string network = Regex.Match(items[0].Value, "\"id\":\"([0-9a-f]{32})\"").Groups[1].Value;
            Match opens = Regex.Match(site.Read("console.js", cookies), "function openVTNDetail\\(button\\) \\{[^}]*select\\[name='vtn_select'\\][^}]*\\}[^}]*openSettingView\\(\"([^\"]+)\", null, \\{ parameters: \\{ id: id, parentId");
            string page = site.Read(opens.Groups[1].Value, cookies);
            var shown = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(site.Read(Regex.Match(page, "data-action=\"([^\"]+)\"").Groups[1].Value + "?action=show&id=" + network, cookies));
            HttpWebResponse none = site.Get("Resource/Network/Action/VTNDetailAction.aspx?action=show&id=" + Guid.NewGuid().ToString("N"), cookies);
            // A table's rows, each its cells' texts joined by "|", a row's child rows (a bridge's or router's interfaces, a node's ports) after it.
            Func<object, IEnumerable<string>> rows = null;
            rows = list => ((System.Collections.IEnumerable)list ?? new object[0]).Cast<Dictionary<string, object>>().SelectMany(r => new[] { string.Join("|",
                ((System.Collections.IEnumerable)r["cells"]).Cast<Dictionary<string, object>>().Select(c => (string)c["text"])) }.Concat(rows(r["childNodes"])));
            Func<string, string[]> table = key => rows(((Dictionary<string, object>)((Dictionary<string, object>)shown[key])["tableModel"])["rows"]).ToArray();

            Assert.Equal(1, items.Count);
            Assert.Contains(networks, n => n.ToString("N") == network);
            Assert.Contains("openVTNDetail(this)", site.Read("Resource/Network/NetworkSetting.aspx", cookies));
            Assert.Equal("Resource/Network/VTNDetail.aspx", opens.Groups[1].Value);
            Assert.Contains("data-key=\"routertable\"", page);
            Assert.Equal(new[] { "Name|vtn-" + name, "Destination Assignment|pfc-" + name }, table("TenantNetworktable"));
            Assert.Equal(3, table("bridgetable").Length);
            Assert.Contains("vb-" + name + "|100|;||if-" + name, string.Join(";", table("bridgetable")));
            Assert.Contains("vb2-" + name + "|200|", table("bridgetable"));
            Assert.Equal(new[] { "r-" + name + "|||", "|if-" + name + "|10.9.0.1/24|" }, table("routertable"));
            Assert.Equal(new[] { "sw-" + name + "||" }, table("externaltable").Where(r => r.StartsWith("sw-" + name)));
            Assert.Equal("|Gi0/1-" + name + "|100", table("externaltable")[Array.IndexOf(table("externaltable"), "sw-" + name + "||") + 1]);
            Assert.Equal(HttpStatusCode.InternalServerError, none.StatusCode);
        }

        /// <summary>A port of a switch, as its page's port list opens it: its name and tagging and the machine connected with its NIC; an unknown port answers a fault.</summary>
        [Fact]
        public void PortDetail_ShowsThePortAndTheMachineOnIt()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine machine;
            DevicePort port;
            DeviceVlan vlan;
            NetworkDevice device = CreateSwitch(name, out machine, out port, out vlan);
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Network/Action/PortDetailAction.aspx?action=show&parentId=" + device.Identifier.ToString("N") + "&id=";

            string shown = site.Read(page + port.Identifier.ToString("N"), cookies);
            HttpWebResponse unknown = site.Get(page + Guid.NewGuid().ToString("N"), cookies);

            Assert.Contains("\"portname\":\"Gi0/1-" + name + "\"", shown);
            Assert.Contains("\"tagged\":true", shown);
            Assert.Matches("pm-" + name + "[^]]*NIC 1", shown);
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
        }
    }
}
