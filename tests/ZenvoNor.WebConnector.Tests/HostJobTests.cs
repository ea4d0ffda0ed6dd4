/*
 * Runs the host-related jobs end to end against the shared HostFixture. Each test seeds pvminf,
 * either directly through Cmdb transactions or through the host's own group routes. It then calls
 * a jobs route and reads the outcome back from the database or from the host's GET routes. Host
 * paths take the form category/group/hostname, matching how the seeded groups nest. The
 * reconfigure test is one scenario whose steps depend on the disk slots left by the steps before,
 * so their order cannot change.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The host jobs through the host over HTTP, on the hosts of pvminf that the management
    /// server's stand-in changes.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class HostJobTests
    {
        /// <summary>
        /// The one HostFixture of the collection, injected by xUnit; its host process and database
        /// outlive each test, which is why every test below builds its names from a fresh Guid.
        /// </summary>
        private readonly HostFixture host;

        public HostJobTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void DeleteHostWithNoMachineDeletesItsDefinitionAndSkipsAnUnknownOne()
        {
            // A Guid suffix keeps the category unique, since every test of the run shares one
            // database.
            string category = "cat-" + Guid.NewGuid().ToString("N");
            // Makes a General group "grp" under a new Category whose parent is the empty Guid,
            // giving the path category/grp that the request below addresses.
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);
            // The definition has no MachineId, so only the definition row is at stake in the
            // delete.
            var definition = new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // Committed before the request so the separate host process can see the row.
                transaction.GetDao<Dao.ServerDefinition>().Create(definition);
                transaction.Commit();
            }

            // Two host paths: h1 exists and "none" does not, so the request must succeed while
            // skipping the unknown one.
            var response = host.Send("POST", "jobs/deletehost", json: "{\"Hosts\":[\"" + category + "/grp/h1\",\"" + category + "/grp/none\"]}");

            // A 204 shows the whole request succeeded despite the unknown path in it.
            Assert.Equal(HttpStatusCode.NoContent, response.Item1);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // A null read shows the definition row is gone.
                Assert.Null(transaction.GetDao<Dao.ServerDefinition>().Read(definition.Identifier));
            }
        }

        [Fact]
        public void AReconfiguredVMShowsItsNewCpusAndMemory()
        {
            string category = "cat-" + Guid.NewGuid().ToString("N");
            // Category and group are made through the host's own PUT routes, so the group carries
            // the VM machine type and Linux OS type.
            host.Send("PUT", "groups/" + category, json: "{\"Type\":\"Category\"}");
            host.Send("PUT", "groups/" + category + "/web", json: "{\"Type\":\"Group\",\"MachineType\":\"VM\",\"OSType\":\"Linux\"}");
            var vm = new Model.Machine { Name = "vm-" + category, Uuid = Guid.NewGuid(), Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // Finds the group made by the PUT above; "web" alone matches groups from other
                // runs, so the parent's name must also equal this run's category.
                var group = transaction.GetDao<Dao.ServerGroup>().Enumerate().Single(g => g.Name == "web" && transaction.GetDao<Dao.ServerGroup>().Read(g.ParentGroupId) != null && transaction.GetDao<Dao.ServerGroup>().Read(g.ParentGroupId).Name == category);
                transaction.GetDao<Dao.Machine>().Create(vm);
                // MachineId ties host h1 to the VM, so jobs on category/web/h1 act on this
                // machine.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = vm.Identifier });
                transaction.Commit();
            }

            // AssertJobFinished requires a 200 or 202 and a job that reads back as completed; this
            // first reconfigure sets 2 CPUs and 2048 memory and adds a thin extended disk of size
            // 40.
            host.AssertJobFinished(host.Send("POST", "jobs/reconfigurehost", json: "{\"Host\":\"" + category + "/web/h1\",\"MachineProfile\":{\"CPU\":{\"Count\":2,\"Share\":\"normal\"},\"Memory\":{\"Size\":2048,\"Share\":\"normal\"},"
                + "\"Disks\":[{\"RequestType\":\"Add\",\"Type\":\"ExtendedDisk\",\"DiskType\":\"Thin\",\"Size\":40}]}}"));

            string detail = host.Send("GET", "hosts/" + category + "/web/h1").Item3;
            Assert.Contains("\"CPU\":{\"Count\":2", detail);
            Assert.Contains("\"Memory\":{\"Size\":2048", detail);
            // [^}]* cannot cross a closing brace, so Size 40 must sit in the first disk object
            // listed.
            Assert.Matches("\"Disks\":\\[\\{[^}]*\"Size\":40", detail);
            // Given a second disk, then reconfigured again, it keeps both, each on a slot of its own.
            host.AssertJobFinished(host.Send("POST", "jobs/reconfigurehost", json: "{\"Host\":\"" + category + "/web/h1\",\"MachineProfile\":{\"Disks\":[{\"RequestType\":\"Add\",\"Type\":\"ExtendedDisk\",\"DiskType\":\"Thin\",\"Size\":50}]}}"));
            // Its cost changed as ssc changes it (sending only what changes), it keeps its disks as they were.
            new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address)).ChangeMachineConfiguration(new[] { vm.Identifier },
                new Model.MachineProfile { ComputerSystemProfile = new Model.ComputerSystemProfile { Cost = 9, Request = ProfileRequest.Modify }, StorageProfiles = new Model.StorageProfile[0] });
            // Only the CPU count is sent; the checks below show both disks survived the second
            // reconfigure and the cost change.
            host.AssertJobFinished(host.Send("POST", "jobs/reconfigurehost", json: "{\"Host\":\"" + category + "/web/h1\",\"MachineProfile\":{\"CPU\":{\"Count\":4,\"Share\":\"normal\"}}}"));
            detail = host.Send("GET", "hosts/" + category + "/web/h1").Item3;
            Assert.Contains("\"CPU\":{\"Count\":4", detail);
            // The first disk added sits in slot SCSI:0:0 and the second in SCSI:0:1, and the type
            // reads back in lower case.
            Assert.Matches("\"DeviceSlot\":\"SCSI:0:0\",\"Type\":\"extendeddisk\"[^}]*\"Size\":40", detail);
            Assert.Matches("\"DeviceSlot\":\"SCSI:0:1\",\"Type\":\"extendeddisk\"[^}]*\"Size\":50", detail);
            // The second resized, the VM holds both disks as its own: its export lists them at their sizes.
            host.AssertJobFinished(host.Send("POST", "jobs/reconfigurehost", json: "{\"Host\":\"" + category + "/web/h1\",\"MachineProfile\":{\"Disks\":[{\"DeviceSlot\":\"SCSI:0:1\",\"RequestType\":\"Modify\",\"Type\":\"ExtendedDisk\",\"DiskType\":\"Thin\",\"Size\":80}]}}"));
            // The export is itself a job; its response body carries the FileID of the exported
            // files.
            var exported = host.Send("POST", "jobs/exporthost", json: "{\"Host\":\"" + category + "/web/h1\",\"Type\":\"Ovf\"}");
            host.AssertJobFinished(exported);
            string fileId = System.Text.RegularExpressions.Regex.Match(exported.Item3, "\"FileID\":\"([^\"]+)\"").Groups[1].Value;
            // (?s) lets .* span line breaks, so disk0 at capacity 40 must come before disk1 at 80
            // in the exported .ovf, showing the resize from 50 to 80.
            Assert.Matches("(?s)diskId=\"disk0\" ovf:capacity=\"40\".*diskId=\"disk1\" ovf:capacity=\"80\"", host.Send("GET", "files/" + fileId + "/download?file=" + vm.Name + ".ovf").Item3);
            // Removes the exported file from the host once it has been checked.
            host.Send("DELETE", "files/" + fileId);
            // Its first disk deleted and another added, the new one takes the freed first slot and is listed first, in the order of the slots.
            host.AssertJobFinished(host.Send("POST", "jobs/reconfigurehost", json: "{\"Host\":\"" + category + "/web/h1\",\"MachineProfile\":{\"Disks\":[{\"DeviceSlot\":\"SCSI:0:0\",\"RequestType\":\"Delete\",\"Type\":\"ExtendedDisk\",\"DiskType\":\"Thin\"}]}}"));
            // This add follows the delete that freed SCSI:0:0, so the new disk of size 60 is
            // expected to land there.
            host.AssertJobFinished(host.Send("POST", "jobs/reconfigurehost", json: "{\"Host\":\"" + category + "/web/h1\",\"MachineProfile\":{\"Disks\":[{\"RequestType\":\"Add\",\"Type\":\"ExtendedDisk\",\"DiskType\":\"Thin\",\"Size\":60}]}}"));
            // Slot 0:0 with size 60 must be listed before slot 0:1 with size 80.
            Assert.Matches("(?s)\"DeviceSlot\":\"SCSI:0:0\"[^}]*\"Size\":60.*\"DeviceSlot\":\"SCSI:0:1\"[^}]*\"Size\":80", host.Send("GET", "hosts/" + category + "/web/h1").Item3);
            // Deleted: the delete of its host takes the VM and the host, then its groups.
            host.AssertJobFinished(host.Send("POST", "jobs/deletehost", json: "{\"Hosts\":[\"" + category + "/web/h1\"],\"DeleteDisk\":true}"));
            // Child group first, then its category, once the host is gone.
            host.Send("DELETE", "groups/" + category + "/web");
            host.Send("DELETE", "groups/" + category);
        }

        [Fact]
        public void EvacuateHostRefusesAVMServerNamedByNoHostOrManager()
        {
            string category = "cat-" + Guid.NewGuid().ToString("N");
            GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);

            // A category/group/host path whose host does not exist.
            var byPath = host.Send("POST", "jobs/evacuatehost", json: "{\"SourceHostSystem\":\"" + category + "/grp/none\"}");
            // A name with no slashes, so it cannot be read as a category/group/host path.
            var byManager = host.Send("POST", "jobs/evacuatehost", json: "{\"SourceHostSystem\":\"esx-" + category + "\"}");

            Assert.Equal(HttpStatusCode.NotFound, byPath.Item1);
            // The path case answers a generic message, while the bare-name case echoes the unknown
            // name back.
            Assert.Contains("Host not found", byPath.Item3);
            Assert.Equal(HttpStatusCode.NotFound, byManager.Item1);
            Assert.Contains("esx-" + category, byManager.Item3);
        }
    }
}
