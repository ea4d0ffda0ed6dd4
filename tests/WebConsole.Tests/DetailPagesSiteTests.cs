using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The pages that the first commit's links name and no file held (issue 52: a switch with its ports and VLANs, a template's image, the host and monitoring profiles' forms, a machine's status detail), through the site in front of the management server's stand-in.</summary>
    public class DetailPagesSiteTests : IClassFixture<ServedSiteFixture>, IDisposable
    {
        private readonly ServedSiteFixture site;
        /// <summary>The deletes of what the test made.</summary>
        private readonly List<Action> made = new List<Action>();

        public DetailPagesSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        public void Dispose()
        {
            made.Reverse();
            made.ForEach(delete => delete());
        }

        private string Read(string path, CookieContainer cookies)
        {
            using (StreamReader reader = new StreamReader(site.Get(path, cookies).GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private CookieContainer LogIn()
        {
            CookieContainer cookies = new CookieContainer();
            Assert.Equal("{\"access\":true}", Read("Login.aspx?action=login&userName=" + ServedSiteFixture.UserName + "&password=" + ServedSiteFixture.Password, cookies).Trim());
            return cookies;
        }

        /// <summary>editHostProfile's form: Add writes a named host profile, Save changes it, each read back by the list and the form; a second profile of its name is refused.</summary>
        [Fact]
        public void HostProfileForm_AddsAndSavesANamedProfile_ReadBackByTheList()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "hpf-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CookieContainer cookies = LogIn();
            string page = "Resource/Profile/Action/AddHostProfileAction.aspx?profilename=" + name + "&publicType=Shared&defaultaccount=root&organization=Org&action=";

            Read(page + "addcommit&ostype=WindowsServer&hostname=web01", cookies);
            CustomProfile added = data.EnumerateHostProfile().Single(p => p.ProfileName == name);
            made.Add(() => data.DeleteHostProfile(new[] { added.Identifier }));
            HttpWebResponse again = site.Get(page + "addcommit&ostype=Linux&hostname=web03", cookies);
            Read(page + "editcommit&ostype=Linux&hostname=web02&profileId=" + added.Identifier.ToString("N"), cookies);
            string shown = Read(page + "showforedit&profileId=" + added.Identifier.ToString("N"), cookies);

            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            Assert.Contains("\"hostname\":\"web02\"", shown);
            Assert.Contains("\"organization\":\"Org\"", shown);
            string list = Read("Resource/Profile/Action/HostProfileListAction.aspx?action=show", cookies);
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
            CookieContainer cookies = LogIn();
            string page = "Resource/Profile/Action/AddMonitorProfileAction.aspx?profileId=" + profile.Identifier.ToString("N") + "&profilename=mpf-" + tag + "&publicType=Shared&action=";

            string shown = Read(page + "showforedit", cookies);
            HttpWebResponse unknown = site.Get(page + "editcommit&settings=" + Uri.EscapeDataString("disk-" + tag + ",bogus-" + tag), cookies);
            Read(page + "editcommit&description=edited&settings=" + Uri.EscapeDataString("disk-" + tag + "=3600,mem-" + tag), cookies);

            Assert.Contains("\"settings\":\"cpu-" + tag + "=300,disk-" + tag + "=1800\"", shown);
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            MonitoringProfile saved = data.QueryMonitoringProfile(profile.Identifier);
            Assert.Equal("edited", saved.Description);
            Assert.Equal(new[] { "disk-" + tag + " 3600", "mem-" + tag + " 60" }, saved.MonitoringSettings.Select(s => s.Name + " " + s.Interval));
            Assert.Contains("\"text\":\"edited\"", Read("Resource/Profile/Action/MonitorProfileListAction.aspx?action=show", cookies));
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
            CookieContainer cookies = LogIn();

            string shown = Read("Operating/Action/StatusDetailAction.aspx?action=show&id=" + machine.Identifier.ToString("N"), cookies);
            HttpWebResponse unknown = site.Get("Operating/Action/StatusDetailAction.aspx?action=show&id=" + Guid.NewGuid().ToString("N"), cookies);

            Assert.Contains("\"machinename\":\"" + machine.Name + "\"", shown);
            Assert.Contains("\"hardwarestatus\":\"Degraded\"", shown);
            Assert.Matches("\"text\":\"DiskStatus\".*\"text\":\"Disabled\".*\"text\":\"HostCPUStatus\".*\"text\":\"Enabled\"", shown);
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
        }

        /// <summary>An image of a linked-clone template, as its image list opens it: the image, the template it is of and the VMs made from it; an image the server does not hold answers its fault.</summary>
        [Fact]
        public void ImageDetail_ShowsTheImageItsTemplateAndTheVMsMadeFromIt()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine master = VirtualSiteTests.CreateVM(name);
            made.Add(() => VirtualSiteTests.DeleteVM(master));
            Guid vmServer = data.GetVMServerMachineByVMMachineId(master.Identifier).Machine.Identifier;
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
            data.AddImage(template.Identifier, new ScenarioImage { Name = "img-" + name, SnapshotName = "snap-" + name, Location = "ds-" + name }, Guid.Empty, vmServer, master.Identifier, true);
            ScenarioImage image = data.EnumerateScenarioImageOfTemplate(template.Identifier).Keys.Single();
            data.CloneVirtualMachine("clone-" + name, template.Identifier, vmServer, Guid.Empty);
            CookieContainer cookies = LogIn();
            string page = "Virtual/Action/ImageDetailAction.aspx?action=show&templateId=" + template.Identifier.ToString("N") + "&parentid=" + vmServer.ToString("N") + "&id=";

            string shown = Read(page + image.Identifier.ToString("N"), cookies);
            HttpWebResponse unknown = site.Get(page + Guid.NewGuid().ToString("N"), cookies);

            Assert.Contains("\"imagename\":\"img-" + name + "\"", shown);
            Assert.Contains("\"snapshotname\":\"snap-" + name + "\"", shown);
            Assert.Contains("\"isdefault\":true", shown);
            Assert.Contains("\"templatename\":\"tpl-" + name + "\"", shown);
            Assert.Contains("clone-" + name, shown.Substring(shown.IndexOf("\"vmlist\"", StringComparison.Ordinal)));
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
        }
    }
}
