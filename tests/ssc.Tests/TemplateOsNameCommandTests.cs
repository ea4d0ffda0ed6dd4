/*
 * Tests create, export and import of templates through Ssc.Run against a ManagementServer, on rows
 * written through VirtualCommandTests.Change and linked with VirtualCommandTests.Relate. The first
 * test builds a chain from a VirtualCenter manager through a datacenter and a VM server to a VM.
 * The VM hosts a WindowsServer host and carries an installed OS. A template from the VM is refused
 * when -ostype does not match that OS, and is accepted with WindowsServer; its profile then keeps
 * the server's code for the OS name and a time zone code. The second test builds a template with
 * an image, exports it to a zip, deletes it and imports it again.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// create template's OS name (-ostype, -osname) and time zone (-timezone, by its name) against the management server's stand-in, on an OS a machine of pvminf carries;
    /// a template exported and imported again.
    /// </summary>
    [Collection("console")]
    public class TemplateOsNameCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void CreateTemplate_TakesAnOsNameOfItsTypeThatAMachineCarries_KeepingItsCode_AndTheTimeZonesIndex()
        {
            using (var server = new ManagementServer())
            {
                string name = Guid.NewGuid().ToString("N").Substring(0, 8);
                ZenvoNor.Tests.MadeRows.Note(name);
                // The run's name in the OS name keeps the lookup by name below to a single entry.
                string osName = "Windows Server 2019 " + name;
                var software = new InstalledSoftware { Name = osName, Type = SoftwareType.OperatingSystem };
                // One transaction writes the manager, datacenter, VM server, VM and datastore and
                // links them, so the path below resolves.
                VirtualCommandTests.Change(t =>
                {
                    var vcenter = new Manager { Type = ManagerType.VirtualCenter, HostName = "vc-" + name };
                    var datacenter = new PhysicalGroup { Name = "dc" };
                    var vms = new Model.Machine { Name = "esx-" + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                    var vm = new Model.Machine { Name = "vm-" + name, Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                    var datastore = new DiskPartition { Name = "ds-" + name, Type = DiskType.DataStore, Size = 1 << 20 };
                    t.GetDao<Dao.Manager>().Create(vcenter);
                    t.GetDao<Dao.PhysicalGroup>().Create(datacenter);
                    t.GetDao<Dao.Machine>().Create(vms);
                    t.GetDao<Dao.Machine>().Create(vm);
                    t.GetDao<Dao.DiskPartition>().Create(datastore);
                    // The Esx manager installed on the VM server is what -vmserver names.
                    t.GetDao<Dao.Manager>().Create(new Manager { Type = ManagerType.Esx, HostName = "esx-" + name, InstalledMachineId = vms.Identifier });
                    VirtualCommandTests.Relate(t, "Manager", vcenter.Identifier, datacenter.Identifier);
                    VirtualCommandTests.Relate(t, "PhysicalGroup", datacenter.Identifier, vms.Identifier);
                    VirtualCommandTests.Relate(t, "Machine", vms.Identifier, vm.Identifier);
                    VirtualCommandTests.Relate(t, "DiskPartition", datastore.Identifier, vms.Identifier);
                    // The VM is a Windows server's host, and carries the OS.
                    t.GetDao<Dao.ServerDefinition>().Create(new ServerDefinition { HostName = "web-" + name, MachineId = vm.Identifier, OperatingSystem = OperatingSystemType.WindowsServer });
                    // The VM's identifier is known only once it has been created, so the
                    // software's target is set here.
                    software.TargetId = vm.Identifier;
                    t.GetDao<Dao.InstalledSoftware>().Create(software);
                });
                // Each path segment is a name from the Relate chain, from the VirtualCenter host
                // down to the VM.
                string path = string.Format("vc-{0}\\dc\\esx-{0}\\vm-{0}", name);
                string output, error;
                try
                {
                    // The OS name is carried by the VM under WindowsServer, so asking for it as
                    // Linux is refused.
                    Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "create", "template", path, "-name", "tpl-" + name, "-cost", "1", "-type", "full",
                        "-vmserver", "esx-" + name, "-datastore", "ds-" + name, "-ostype", "Linux", "-osname", osName));

                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "create", "template", path, "-name", "tpl-" + name, "-cost", "1", "-type", "full",
                        "-vmserver", "esx-" + name, "-datastore", "ds-" + name, "-ostype", "WindowsServer", "-osname", osName, "-timezone", "(UTC+09:00) Osaka, Sapporo, Tokyo"), error);
                    Scenario template = null;
                    VirtualCommandTests.Change(t => template = t.GetDao<Dao.Scenario>().Enumerate().Single(s => s.Name == "tpl-" + name));
                    // The code the server lists for this OS name under WindowsServer, which the
                    // template's profile has to keep.
                    OsNameInformation known = server.Client.EnumerateOsNameInformation(OperatingSystemType.WindowsServer).Single(i => i.OsName == osName);
                    CustomProfile profile = server.Client.GetHostProfile(ElementType.Scenario, template.Identifier);
                    Assert.Equal(known.OsNameCode, profile.OsCustomSetting.OperatingSystemNameCode);
                    // The time zone is given by its display name and stored as this code.
                    Assert.Equal("235", profile.OrganizedDefinition.TimezoneCustomCode);
                }
                finally
                {
                    // Only the installed software row is removed here, even when an assertion
                    // fails.
                    VirtualCommandTests.Change(t => t.GetDao<Dao.InstalledSoftware>().Delete(software));
                }
            }
        }

        [Fact]
        public void ExportTemplate_WritesAPackageThatImportTemplateTakesBack()
        {
            using (new ManagementServer())
            {
                string name = Guid.NewGuid().ToString("N").Substring(0, 8);
                ZenvoNor.Tests.MadeRows.Note(name);
                // A folder unique to the run receives the exported package and is deleted in the
                // finally block.
                string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "template-" + name);
                System.IO.Directory.CreateDirectory(folder);
                VirtualCommandTests.Change(t =>
                {
                    var vcenter = new Manager { Type = ManagerType.VirtualCenter, HostName = "vc-" + name };
                    var datacenter = new PhysicalGroup { Name = "dc" };
                    var vms = new Model.Machine { Name = "esx-" + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                    var datastore = new DiskPartition { Name = "ds-" + name, Type = DiskType.DataStore, Size = 1 << 20 };
                    var esx = new Manager { Type = ManagerType.Esx, HostName = "esx-" + name };
                    t.GetDao<Dao.Manager>().Create(vcenter);
                    t.GetDao<Dao.PhysicalGroup>().Create(datacenter);
                    t.GetDao<Dao.Machine>().Create(vms);
                    t.GetDao<Dao.DiskPartition>().Create(datastore);
                    // Set once the VM server exists, so the Esx manager points at its identifier.
                    esx.InstalledMachineId = vms.Identifier;
                    t.GetDao<Dao.Manager>().Create(esx);
                    VirtualCommandTests.Relate(t, "Manager", vcenter.Identifier, datacenter.Identifier);
                    VirtualCommandTests.Relate(t, "PhysicalGroup", datacenter.Identifier, vms.Identifier);
                    VirtualCommandTests.Relate(t, "DiskPartition", datastore.Identifier, vms.Identifier);
                    // Cost 7 is checked after import to show that the package carried it.
                    var template = new Scenario { Name = "tpl-" + name, Type = ScenarioType.Template, Cost = 7 };
                    t.GetDao<Dao.Scenario>().Create(template);
                    // Linking the template to the Esx manager is what lets -vmserver find it for
                    // export and delete.
                    VirtualCommandTests.Relate(t, "Manager", esx.Identifier, template.Identifier);
                    var image = new ScenarioImage { Name = "img-" + name, ScenarioId = template.Identifier };
                    t.GetDao<Dao.ScenarioImage>().Create(image);
                    // The image needs the template's identifier and the template points back at
                    // the image, so the template is written twice.
                    template.ScenarioImageId = image.Identifier;
                    t.GetDao<Dao.Scenario>().Update(template);
                });
                string output, error;
                try
                {
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "export", "template", "tpl-" + name, "-vmserver", "esx-" + name, "-path", folder), error);
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "delete", "template", "tpl-" + name, "-vmserver", "esx-" + name), error);

                    // Export names the package after the template; import takes it with a VM
                    // server and a datastore.
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "import", "template", System.IO.Path.Combine(folder, "tpl-" + name + ".zip"), "esx-" + name, "ds-" + name), error);
                    Scenario imported = null;
                    // Read back through the Dao layer, since only the name identifies the imported
                    // template.
                    VirtualCommandTests.Change(t => imported = t.GetDao<Dao.Scenario>().Enumerate().Single(s => s.Name == "tpl-" + name));
                    Assert.Equal(7, imported.Cost);
                    VirtualCommandTests.Change(t => Assert.Equal("img-" + name, t.GetDao<Dao.ScenarioImage>().Read(imported.ScenarioImageId).Name));
                    // The imported template is deleted through the command, which also shows it is
                    // linked to the VM server again.
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "delete", "template", "tpl-" + name, "-vmserver", "esx-" + name), error);
                }
                finally
                {
                    // Deletes the package folder and its contents whatever the outcome.
                    System.IO.Directory.Delete(folder, true);
                }
            }
        }
    }
}
