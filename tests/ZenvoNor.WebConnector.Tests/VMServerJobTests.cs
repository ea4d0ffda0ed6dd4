/*
 * Runs the jobs that put a host's VM onto a VM server (clone, create, import and move), plus the
 * host-system search, through the host over HTTP. For each test, the constructor makes a
 * VirtualCenter manager with one datacenter and two VM servers, esx1-<name> and esx2-<name>. Each
 * VM server has its own datastore, and a VM on esx1 is run by host h1 in cat-<name>/grp. The tests
 * send jobs that name esx2 as the target, then look at what esx2 holds through the client, finding
 * it with the VMServer helper.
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
    /// The jobs that place a host's VM on a VM server (clone, move), through the host over HTTP, on two VM servers of
    /// a vCenter's datacenter, each with a datastore, that the management server's stand-in added.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class VMServerJobTests
    {
        private readonly HostFixture host;
        private readonly UniversalConnectorServerClient client;
        /// <summary>
        /// A fresh suffix per test instance. The VMServer lookups and every Single over esx2's VMs
        /// depend on it to keep the names apart from other tests.
        /// </summary>
        private readonly string name = Guid.NewGuid().ToString("N");
        /// <summary>
        /// The VM row read back after creation; the move and export tests use its Identifier.
        /// </summary>
        private readonly Model.Machine vm;
        /// <summary>
        /// Kept so that later groups can be made beside grp, under the same category, through its
        /// ParentGroupId.
        /// </summary>
        private readonly Model.ServerGroup group;

        public VMServerJobTests(HostFixture host)
        {
            this.host = host;
            client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            client.CreateManager(new Model.Manager { HostName = "vc-" + name, Type = ManagerType.VirtualCenter }, Guid.NewGuid());
            var vcenter = client.EnumerateManagerByType(ManagerType.VirtualCenter).Single(m => m.HostName == "vc-" + name);
            client.CreateDataCenter(new Model.PhysicalGroup { Name = "dc-" + name }, vcenter.Identifier);
            // The manager was just made, so Single finds only this datacenter.
            var datacenter = client.EnumerateDataCenterByManagerId(vcenter.Identifier).Single();
            foreach (string server in new[] { "esx1-", "esx2-" })
            {
                client.AddVMServer(new Model.Manager { HostName = server + name }, datacenter.Identifier);
                // Each datastore is created on the VM server just added, which is read back by
                // name through VMServer for its Identifier. Its name carries the server's prefix,
                // so ds-esx1-<name> belongs to esx1 only.
                client.CreateDatastore(VMServer(server).Identifier, new Model.StorageProfile { Name = "ds-" + server + name, Size = 100 });
            }
            // The VM starts on esx1, which leaves esx2 empty, and the tests count on esx2 holding
            // only what their job put there.
            client.CreateEmptyVirtualMachine(new Model.Machine { Name = "vm-" + name }, VMServer("esx1-").Identifier, null, 0);
            group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup("cat-" + name, ServerGroupType.Category, Guid.Empty).Identifier);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                vm = transaction.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "vm-" + name);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = vm.Identifier });
                transaction.Commit();
            }
        }

        /// <summary>
        /// Reads a VM server's Machine row by its prefix plus the suffix, in a transaction opened
        /// only for that read; Single throws if there is no such row.
        /// </summary>
        private Model.Machine VMServer(string server)
        {
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == server + name);
            }
        }

        [Fact]
        public void CloneHostMakesTheNamedVMOnTheVMServer()
        {
            // The clone goes to esx2 and its datastore, while the original VM stays on esx1.
            host.AssertJobFinished(host.Send("POST", "jobs/clonehost", json: "{\"Host\":\"cat-" + name + "/grp/h1\",\"VMName\":\"clone-" + name + "\",\"HostSystem\":\"esx2-" + name + "\",\"Datastore\":\"ds-esx2-" + name + "\"}"));

            // esx2 held no VM before, so the one VM now there is the clone, and its name must be
            // the VMName asked for.
            var clone = client.EnumerateMachineByVMServerMachineId(VMServer("esx2-").Identifier).Single();
            Assert.Equal("clone-" + name, clone.Name);
        }

        [Fact]
        public void CreateHostInstalledManuallyMakesAnEmptyVMOnTheVMServerThatTheNewHostRuns()
        {
            // The new group shares grp's parent, the category, so its path is cat-<name>/vmgrp;
            // its model is a VM container group.
            var vmGroup = new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "vmgrp", Type = ServerGroupType.General, ParentGroupId = group.ParentGroupId };
            client.CreateGroupAndModel(vmGroup, new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container });

            // InstallManually makes an empty VM on esx2 rather than a copy of any host.
            host.AssertJobFinished(host.Send("POST", "jobs/createhost", json: "{\"Group\":\"cat-" + name + "/vmgrp\",\"HostName\":\"manual\",\"VMName\":\"empty-" + name + "\","
                + "\"InstallManually\":true,\"HostSystem\":\"esx2-" + name + "\",\"Datastore\":\"ds-esx2-" + name + "\"}"));

            var empty = client.EnumerateMachineByVMServerMachineId(VMServer("esx2-").Identifier).Single();
            Assert.Equal("empty-" + name, empty.Name);
            // The new host manual is bound to that empty VM through its MachineId.
            Assert.Equal(empty.Identifier, client.EnumerateServerDefinitionOfGroup(vmGroup.Identifier).Single(h => h.HostName == "manual").MachineId);
        }

        [Fact]
        public void AnExportedHostIsImportedFromItsFileOntoAnotherVMServer()
        {
            var vmGroup = new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "vmgrp", Type = ServerGroupType.General, ParentGroupId = group.ParentGroupId };
            client.CreateGroupAndModel(vmGroup, new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container });

            // The VM has 4 CPUs and 3072 MB, as its reconfiguration leaves it.
            client.ChangeMachineConfiguration(new[] { vm.Identifier }, new Model.MachineProfile { CpuProfile = new Model.ResourceAllocationBase { VirtualQuantity = 4 }, MemoryProfile = new Model.ResourceAllocationBase { VirtualQuantity = 3072 } });
            // And a disk of 40 MB.
            var disk = new Model.DiskPartition { Name = "Hard disk 1", Size = 40 };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.DiskPartition>().Create(disk);
                // The disk is tied to the VM by a TBL_DiskPartitionRelation row, written with
                // plain SQL on the same connection and transaction as the Dao's Create, so both
                // commit together.
                using (var command = new System.Data.SqlClient.SqlCommand("INSERT INTO TBL_DiskPartitionRelation (Identifier, DiskPartitionId, TargetId) VALUES (NEWID(), @Partition, @Machine)", transaction.Connection, transaction.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Partition", disk.Identifier);
                    command.Parameters.AddWithValue("@Machine", vm.Identifier);
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            // The host view must list the 40 MB disk before export, so that the export has a disk
            // to carry.
            Assert.Matches("\"Disks\":\\[\\{[^}]*\"Size\":40", host.Send("GET", "hosts/cat-" + name + "/grp/h1").Item3);
            var exported = host.Send("POST", "jobs/exporthost", json: "{\"Host\":\"cat-" + name + "/grp/h1\",\"Type\":\"Ovf\"}");
            host.AssertJobFinished(exported);
            string fileId = System.Text.RegularExpressions.Regex.Match(exported.Item3, "\"FileID\":\"([^\"]+)\"").Groups[1].Value;
            // The exported folder holds a descriptor named after the VM, vm-<name>.ovf.
            Assert.Contains("vm-" + name + ".ovf", host.Send("GET", "files/" + fileId).Item3);

            // The import makes a new VM, imported-<name>, on esx2 for the new host imported in
            // vmgrp.
            host.AssertJobFinished(host.Send("POST", "jobs/importhost", json: "{\"FileID\":\"" + fileId + "\",\"Group\":\"cat-" + name + "/vmgrp\",\"HostName\":\"imported\","
                + "\"VMName\":\"imported-" + name + "\",\"HostSystem\":\"esx2-" + name + "\",\"Datastore\":\"ds-esx2-" + name + "\"}"));
            Assert.Equal("imported-" + name, client.EnumerateMachineByVMServerMachineId(VMServer("esx2-").Identifier).Single().Name);
            string imported = host.Send("GET", "hosts/cat-" + name + "/vmgrp/imported").Item3;
            // CPU count, memory size and disk size (4, 3072 and 40) all come through the file from
            // the reconfigured VM.
            Assert.Contains("\"CPU\":{\"Count\":4,", imported);
            Assert.Contains("\"Memory\":{\"Size\":3072,", imported);
            Assert.Matches("\"Disks\":\\[\\{[^}]*\"Size\":40", imported);
            // The first export's file is deleted before the second export reuses the fileId
            // variable.
            host.Send("DELETE", "files/" + fileId);

            // Exported again, the imported VM's descriptor holds its disk.
            exported = host.Send("POST", "jobs/exporthost", json: "{\"Host\":\"cat-" + name + "/vmgrp/imported\",\"Type\":\"Ovf\"}");
            host.AssertJobFinished(exported);
            fileId = System.Text.RegularExpressions.Regex.Match(exported.Item3, "\"FileID\":\"([^\"]+)\"").Groups[1].Value;
            // The descriptor is now named after the imported VM, and its Disk element keeps
            // capacity 40.
            Assert.Matches("<ovf:Disk [^>]*ovf:capacity=\"40\"", host.Send("GET", "files/" + fileId + "/download?file=imported-" + name + ".ovf").Item3);
            host.Send("DELETE", "files/" + fileId);
            // Both VMs, the original on esx1 and the imported one (the only VM on esx2), are
            // deleted in one call.
            client.DeleteVirtualMachine(new[] { vm.Identifier, client.EnumerateMachineByVMServerMachineId(VMServer("esx2-").Identifier).Single().Identifier }, true);
        }

        [Fact]
        public void MoveHostPutsItsVMOnTheDestinationVMServer()
        {
            // SourceHosts takes a list of host paths, here only h1, and Migration is set to true.
            host.AssertJobFinished(host.Send("POST", "jobs/movehost", json: "{\"SourceHosts\":[\"cat-" + name + "/grp/h1\"],\"DestinationHostSystem\":\"esx2-" + name + "\",\"DestinationDatastore\":\"ds-esx2-" + name + "\",\"Migration\":true}"));

            // The VM's VM server is read back through the VM's Identifier and must now be esx2.
            Assert.Equal("esx2-" + name, client.GetVMServerMachineByVMMachineId(vm.Identifier).Machine.Name);
        }

        [Fact]
        public void AVMServersSearchListsItsVMsByTheirVirtualViewPath()
        {
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // esx1's own machine is made a host in grp, so the query can name it by the host
                // path cat-<name>/grp/esx1.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "esx1", OwnerGroupId = group.Identifier, MachineId = VMServer("esx1-").Identifier });
                transaction.Commit();
            }

            var response = host.Send("GET", "hosts?q=hostsystem:cat-" + name + "/grp/esx1");

            Assert.True(response.Item1 == HttpStatusCode.OK, response.Item3);
            // The JSON answer escapes each slash as \/, so the expected path (manager, datacenter,
            // VM server, VM) is written with those backslashes.
            Assert.Contains("\"VirtualViewPath\":\"virtual:vc-" + name + "\\/dc-" + name + "\\/esx1-" + name + "\\/vm-" + name + "\"", response.Item3);
        }

        [Fact]
        public void ADatastoreThatTheVMServerLacksIsNotFound()
        {
            // ds-esx1-<name> exists, but on esx1, so naming it as a datastore for esx2 gets 404
            // rather than a job.
            var response = host.Send("POST", "jobs/clonehost", json: "{\"Host\":\"cat-" + name + "/grp/h1\",\"VMName\":\"c\",\"HostSystem\":\"esx2-" + name + "\",\"Datastore\":\"ds-esx1-" + name + "\"}");
            Assert.Equal(HttpStatusCode.NotFound, response.Item1);
        }
    }
}
