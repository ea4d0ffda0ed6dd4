/*
 * Drives the host's template, host-system, export and import jobs over HTTP, against data that the
 * constructor builds again for each test. The constructor uses the management server's WCF client
 * to make a VirtualCenter manager, its datacenter, a VM server and an empty VM on that server. It
 * then writes a category, a group and a host named master, bound to that VM, straight through the
 * Cmdb Dao layer. Every test names that host by its path cat-<name>/grp/master, sends JSON to the
 * host, and checks the answer or reads the rows back through Cmdb or the client.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The template, export and import jobs through the host over HTTP, on a VM of a vCenter's VM
    /// server that the management server's stand-in added, assigned to a host.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class TemplateJobTests
    {
        private readonly HostFixture host;
        private readonly UniversalConnectorServerClient client;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own 32-hex-digit
        /// suffix. All the names below carry it, which is what lets the Single lookups find exactly
        /// one row.
        /// </summary>
        private readonly string name = Guid.NewGuid().ToString("N");

        public TemplateJobTests(HostFixture host)
        {
            this.host = host;
            client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            client.CreateManager(new Model.Manager { HostName = "vc-" + name, Type = ManagerType.VirtualCenter }, Guid.NewGuid());
            // The result of CreateManager is not used here, so the new manager's Identifier is
            // found again by its unique host name.
            var vcenter = client.EnumerateManagerByType(ManagerType.VirtualCenter).Single(m => m.HostName == "vc-" + name);
            client.CreateDataCenter(new Model.PhysicalGroup { Name = "dc-" + name }, vcenter.Identifier);
            // The manager has only the datacenter just made, so Single picks it, and the VM server
            // is added into it.
            client.AddVMServer(new Model.Manager { HostName = "esx-" + name }, client.EnumerateDataCenterByManagerId(vcenter.Identifier).Single().Identifier);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // The VM server is read back as a Machine row by its name, to get the Identifier
                // that CreateEmptyVirtualMachine places the VM on.
                var vms = transaction.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "esx-" + name);
                client.CreateEmptyVirtualMachine(new Model.Machine { Name = "vm-" + name }, vms.Identifier, null, 0);
            }
            // The category is made first, with Guid.Empty as its parent, and grp is made under it;
            // this gives the cat-<name>/grp prefix of every host path in these tests.
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup("cat-" + name, ServerGroupType.Category, Guid.Empty).Identifier);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var vm = transaction.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "vm-" + name);
                // The host master is bound to the VM through MachineId, and the export, template
                // and host-system tests all reach the VM through this row.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "master", OwnerGroupId = group.Identifier, MachineId = vm.Identifier });
                transaction.Commit();
            }
        }

        [Fact]
        public void ATemplateMadeOfTheMasterVMIsListedUntilDeleted()
        {
            // The master VM is named by the host's path (category/group/host), not by the VM's own
            // name, and the POST's whole response goes to AssertJobFinished.
            host.AssertJobFinished(host.Send("POST", "jobs/createtemplate", json: "{\"Name\":\"tpl-" + name + "\",\"Type\":\"DiskClone\",\"MasterVM\":\"cat-" + name + "/grp/master\",\"Cost\":1}"));
            // Send answers a tuple of status code, content type and body text; only the body is
            // searched here.
            var templates = host.Send("GET", "templates");
            Assert.Contains("tpl-" + name, templates.Item3);

            // The same request with Type Copy instead of DiskClone is refused outright with 400,
            // so no job is checked for it.
            var badType = host.Send("POST", "jobs/createtemplate", json: "{\"Name\":\"x-" + name + "\",\"Type\":\"Copy\",\"MasterVM\":\"cat-" + name + "/grp/master\",\"Cost\":1}");
            Assert.Equal(HttpStatusCode.BadRequest, badType.Item1);

            host.AssertJobFinished(host.Send("POST", "jobs/deletetemplate", json: "{\"Template\":\"tpl-" + name + "\"}"));
            Assert.DoesNotContain("tpl-" + name, host.Send("GET", "templates").Item3);
            // A second delete of the same template, which is now gone, answers 404 rather than a
            // job.
            Assert.Equal(HttpStatusCode.NotFound, host.Send("POST", "jobs/deletetemplate", json: "{\"Template\":\"tpl-" + name + "\"}").Item1);
        }

        [Fact]
        public void ATemplatesOSNameIsOneAMachineOfItsTypeCarries_KeptAsItsCode()
        {
            // The OS name carries the test's suffix, so exactly one OS name entry matches it at
            // the Single lookup after the job.
            string os = "Windows Server 2016 " + name;
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // The master VM, a Windows server's host, carries the OS (as a collect records it).
                var vm = transaction.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "vm-" + name);
                // The host row is found through its MachineId, because the host name master is
                // reused by every test instance.
                var master = transaction.GetDao<Dao.ServerDefinition>().Enumerate().Single(h => h.MachineId == vm.Identifier);
                master.OperatingSystem = OperatingSystemType.WindowsServer;
                transaction.GetDao<Dao.ServerDefinition>().Update(master);
                transaction.GetDao<Dao.InstalledSoftware>().Create(new Model.InstalledSoftware { Name = os, Type = SoftwareType.OperatingSystem, TargetId = vm.Identifier });
                transaction.Commit();
            }
            // The {0} is swapped in with Replace rather than string.Format, because the JSON's own
            // braces would make Format throw.
            string request = "{\"Name\":\"os-" + name + "\",\"Type\":\"DiskClone\",\"MasterVM\":\"cat-" + name + "/grp/master\",\"Cost\":1,\"HostProfile\":{\"OSType\":\"{0}\",\"OSName\":\"" + os + "\"}}";

            // Asking for Linux while the master carries a WindowsServer OS is refused with 400;
            // only the matching type, on the next line, runs to a finished job.
            Assert.Equal(HttpStatusCode.BadRequest, host.Send("POST", "jobs/createtemplate", json: request.Replace("{0}", "Linux")).Item1);
            host.AssertJobFinished(host.Send("POST", "jobs/createtemplate", json: request.Replace("{0}", "WindowsServer")));

            // The job recorded the OS name as an entry under WindowsServer with its own code, and
            // Single finds that entry by the unique name.
            int code = client.EnumerateOsNameInformation(OperatingSystemType.WindowsServer).Single(i => i.OsName == os).OsNameCode;
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var template = transaction.GetDao<Dao.Scenario>().Enumerate().Single(t => t.Name == "os-" + name);
                // The template is a Scenario row, and its host profile keeps that code, not the
                // name text, as OperatingSystemNameCode.
                Assert.Equal(code, client.GetHostProfile(ElementType.Scenario, template.Identifier).OsCustomSetting.OperatingSystemNameCode);
            }
        }

        [Fact]
        public void AVMServerThatIsAHostIsReadAsAHostSystem()
        {
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var vms = transaction.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "esx-" + name);
                // The master host's group is found by matching on the VM's name. The Guid.Empty
                // check short-circuits, so Read is never called for hosts bound to no machine.
                var group = transaction.GetDao<Dao.ServerDefinition>().Enumerate().Single(h => h.HostName == "master" && h.MachineId != Guid.Empty
                    && transaction.GetDao<Dao.Machine>().Read(h.MachineId).Name == "vm-" + name).OwnerGroupId;
                // A second host, esx, is bound to the VM server's own machine in the same group,
                // which makes that VM server reachable as a host system by host path.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "esx", OwnerGroupId = group, MachineId = vms.Identifier });
                transaction.Commit();
            }

            var response = host.Send("GET", "hostsystems/cat-" + name + "/grp/esx");

            // The body is the failure message, so a non-200 answer shows why it failed.
            Assert.True(response.Item1 == HttpStatusCode.OK, response.Item3);
            // The host-system answer carries the VM server machine's name, esx-<name>, and not
            // only the host name esx.
            Assert.Contains("esx-" + name, response.Item3);
        }

        [Fact]
        public void AVMIsExportedToAFolderAndAnOvfUploadedIsImportedAsAHost()
        {
            // Exporting the master as Ovf answers with a FileID, which names the folder the VM was
            // exported to.
            var export = host.Send("POST", "jobs/exporthost", json: "{\"Host\":\"cat-" + name + "/grp/master\",\"Type\":\"Ovf\"}");
            host.AssertJobFinished(export);
            Assert.Matches("\"FileID\":\"[^\"]+\"", export.Item3);

            // The import target is a top-level group with no ParentGroupId, so the import names it
            // as imp-<name> with no category in front.
            var group = new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "imp-" + name, Type = ServerGroupType.General };
            client.CreateGroupAndModel(group,
                new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container });
            // The fileid is left empty and the body is a minimal OVF envelope sent as raw bytes;
            // the answer carries the FileID that the import then uses.
            var upload = host.Send("POST", "files?fileid=&file=vm.ovf", json: "<Envelope><VirtualHardwareSection><Item><ResourceType>3</ResourceType><VirtualQuantity>2</VirtualQuantity></Item></VirtualHardwareSection></Envelope>", contentType: "application/octet-stream");
            Assert.True(upload.Item1 == HttpStatusCode.OK || upload.Item1 == HttpStatusCode.Created, upload.Item3);
            // Group 1 of the match is the quoted FileID value taken from the JSON answer.
            string fileId = System.Text.RegularExpressions.Regex.Match(upload.Item3, "\"FileID\":\"([^\"]+)\"").Groups[1].Value;

            // The software of the host, with its package's command option and its files' owner.
            var software = new Model.Scenario { Name = "app-" + name, ManagedName = "app-" + name, Type = ScenarioType.Application };
            // The scenario and its image point at each other. The image needs the scenario's
            // Identifier, which its Create sets, and the scenario then takes the image's
            // Identifier through an Update, all in one transaction.
            var package = new Model.ScenarioImage { Name = "pkg" };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Scenario>().Create(software);
                package.ScenarioId = software.Identifier;
                transaction.GetDao<Dao.ScenarioImage>().Create(package);
                software.ScenarioImageId = package.Identifier;
                transaction.GetDao<Dao.Scenario>().Update(software);
                transaction.Commit();
            }
            // The software entry names the application and its package pkg, with -q as the
            // package's command option and app as owner of /opt/app; the checks at the end read
            // both back.
            host.AssertJobFinished(host.Send("POST", "jobs/importhost", json: "{\"FileID\":\"" + fileId + "\",\"Group\":\"imp-" + name + "\",\"HostName\":\"imported\",\"HostSystem\":\"esx-" + name + "\","
                + "\"Softwares\":[{\"Name\":\"app-" + name + "\",\"Point\":\"OnlineHost\",\"Type\":\"Application\",\"SoftwareSetting\":{\"PackageOptions\":[{\"Package\":\"pkg\",\"Option\":\"-q\"}]},"
                + "\"FilePermissionSetting\":{\"DeployPath\":\"/opt/app\",\"UserName\":\"app\"}}]}"));
            Assert.Contains("imported", host.Send("GET", "groups/imp-" + name).Item3);
            Model.ServerDefinition imported;
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // The imported host is picked by name and by the new group's Identifier, since the
                // name imported alone is not unique.
                imported = transaction.GetDao<Dao.ServerDefinition>().Enumerate().Single(h => h.HostName == "imported" && h.OwnerGroupId == group.Identifier);
            }
            // Both settings are read back for the new host and the application at the OnlineHost
            // point, which is the Point the import request gave.
            Assert.Equal("-q", client.EnumerateCommandOptions(imported.Identifier, software.Identifier, ScenarioPoint.OnlineHost).SoftwareImageDetailList.Single().CommandOption);
            Assert.Equal("app", client.GetFilePermission(imported.Identifier, software.Identifier, ScenarioPoint.OnlineHost).UserName);
        }
    }
}
