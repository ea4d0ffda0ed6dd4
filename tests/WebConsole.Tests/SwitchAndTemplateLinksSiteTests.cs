using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>Links of the switch and template pages as a user follows them: a VLAN's setting whose switch menu is changed, a template's image in the Resource view.</summary>
    public class SwitchAndTemplateLinksSiteTests : IClassFixture<ServedSiteFixture>, IDisposable
    {
        private readonly ServedSiteFixture site;
        /// <summary>The deletes of what the test made.</summary>
        private readonly List<Action> made = new List<Action>();

        public SwitchAndTemplateLinksSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        public void Dispose()
        {
            made.Reverse();
            made.ForEach(delete => delete());
        }

        /// <summary>A managed switch with a port and a VLAN on it; its delete takes the VLAN (and the jobs it records), the port and the switch.</summary>
        private NetworkDevice CreateSwitch(string name, int vlanId)
        {
            var data = new ManagementServer.UniversalConnectorServer();
            var device = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "sw-" + name, Type = NetworkDeviceType.GeneralSwitch, ManagedStatus = ManagedStatus.Managed };
            var port = new DevicePort { Name = "Gi0/1-" + name, ParentId = device.Identifier, TagType = true };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.NetworkDevice>().Create(device);
                t.GetDao<Dao.DevicePort>().Create(port);
            });
            made.Add(() =>
            {
                data.DeleteVLAN(data.EnumerateVLANBySwitchId(device.Identifier).Select(v => v.Identifier).ToArray(), device.Identifier);
                AreaSiteTests.DeleteJobs(device.Identifier, null);
                VirtualSiteTests.Change(t =>
                {
                    t.GetDao<Dao.DevicePort>().Delete(port.Identifier);
                    t.GetDao<Dao.NetworkDevice>().Delete(device.Identifier);
                });
            });
            data.CreateVLAN(new DeviceVlan { Name = "v" + vlanId + "-" + name, Type = VlanType.Vlan, VlanId = vlanId }, new[] { port }, device.Identifier);
            return device;
        }

        /// <summary>
        /// A VLAN's setting, as a switch page's VLAN edit opens it: its switch menu's change sends switcchange (the page's menus
        /// sent nothing), which answers the VLANs of the switch chosen by its item ("kind_id_type").
        /// </summary>
        [Fact]
        public void VlanSetting_ASwitchChosenInItsMenu_ListsThatSwitchsVlans()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            NetworkDevice first = CreateSwitch(name + "a", 100);
            NetworkDevice other = CreateSwitch(name + "b", 200);
            CookieContainer cookies = site.LogIn();
            string action = "Resource/Network/Action/NetworkSettingAction.aspx?action=";

            string page = site.Read("Resource/Network/VlanSetting.aspx", cookies);
            string dialog = site.Read(action + "showeditvlandialog&switchtype=GeneralSwitch&switchname=sw-" + name + "a&vlanname=v100-" + name + "a&vlanid=100&vlantype=Vlan", cookies);
            string item = "GeneralSwitch_" + other.Identifier.ToString("N") + "_GeneralSwitch";
            string changed = site.Read(action + "switcchange&switchtype=GeneralSwitch&switchid=" + other.Identifier.ToString("N"), cookies);

            Assert.Contains("onchange=\"chooseVlan(event.target)\"", page);
            Assert.Contains("\"action\":\"" + item + "\"", dialog);
            Assert.Contains("\"name\":\"v200-" + name + "b\"", changed);
            Assert.DoesNotContain("v100-" + name + "a", changed);
        }

        /// <summary>
        /// A template's page in the Resource view, opened from the template group's list, stands under the group's node (its path was
        /// empty, as the Resource tree holds no node of a template); its image's name opens the image's page under the group's node
        /// (it selected the image in the Resource tree, which holds no node of it: 500 "Software was not found"), also after a make
        /// default (which rebuilt the links with no node, as the Resource view sends none).
        /// </summary>
        [Fact]
        public void TemplateDetail_InTheResourceView_StandsUnderTheGroupsNode_ItsImageOpensTheImagesPage()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine master = VirtualSiteTests.CreateVM(name);
            made.Add(() => VirtualSiteTests.DeleteVM(master));
            Guid vmServer = data.GetVMServerMachineByVMMachineId(master.Identifier).Machine.Identifier;
            var template = new Scenario { Name = "tpl-" + name, Type = ScenarioType.Template | ScenarioType.LinkedClone, MachineId = master.Identifier };
            VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Create(template));
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                foreach (ScenarioImage added in data.EnumerateScenarioImageOfTemplate(template.Identifier).Keys)
                {
                    t.GetDao<Dao.ScenarioImage>().Delete(added.Identifier);
                }
                t.GetDao<Dao.Scenario>().Delete(template.Identifier);
            }));
            made.Add(() => AreaSiteTests.DeleteJobs(template.Identifier, null));
            data.AddImage(template.Identifier, new ScenarioImage { Name = "img-" + name, SnapshotName = "snap-" + name, Location = "ds-" + name }, Guid.Empty, vmServer, master.Identifier, true);
            string image = data.EnumerateScenarioImageOfTemplate(template.Identifier).Keys.Single().Identifier.ToString("N");
            string groupId = new Guid((int)NodeType.TemplateGroup, (short)NodeType.SoftwareGroupTop, 0, new byte[8]).ToString("N");
            CookieContainer cookies = site.LogIn();

            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Resource", cookies);
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);
            site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + groupId, cookies);
            string templatePage = site.Read("Resource/Software/Action/TemplateDetailAction.aspx?action=show&id=" + template.Identifier.ToString("N"), cookies);
            string changed = site.Read("Resource/Software/Action/TemplateDetailAction.aspx?action=setdefault&id=" + template.Identifier.ToString("N") + "&imageId=" + image, cookies);
            string shown = site.Read("Virtual/Action/ImageDetailAction.aspx?action=show&templateId=" + template.Identifier.ToString("N") + "&parentid=" + groupId + "&id=" + image, cookies);

            Assert.Contains("openSettingView('Virtual/ImageDetail.aspx','Virtual/Action/ImageDetailAction.aspx',{parameters:{'action' : 'show','templateId':'"
                + template.Identifier.ToString("N") + "','parentid':'" + groupId + "','id': '" + image + "'}", templatePage);
            Assert.Contains("'parentid':'" + groupId + "','id': '" + image + "'", changed);
            Assert.Contains("\"imagename\":\"img-" + name + "\"", shown);
            Func<string, string> path = answer => answer.Substring(answer.IndexOf("\"nodepath\"", StringComparison.Ordinal)).Split(']')[0];
            Assert.Matches("\"id\":\"" + groupId + "\".*\"name\":\"tpl-" + name + "\"", path(templatePage));
            Assert.Matches("\"id\":\"" + groupId + "\".*\"name\":\"tpl-" + name + "\".*\"name\":\"img-" + name + "\"", path(shown));
        }
    }
}
