/*
 * Runs the snapshot, console screenshot, host deletion and evacuation jobs through the host over
 * HTTP, on VMs written straight into the configuration database. CreateVMHost, which other test
 * classes also use, makes a category, a group and a host bound to a new VM in one transaction, and
 * answers the host's path for the requests to name. Relate writes relation rows by plain SQL,
 * linking a datacenter to its VM servers and a VM server to its VM. The evacuation test then reads
 * the VM's relation row back the same way.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The virtual machine jobs through the host over HTTP, on VMs of pvminf (made through the Dao
    /// layer) that the management server's stand-in changes.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class VirtualMachineTests
    {
        private readonly HostFixture host;

        public VirtualMachineTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>A host named h1 in category/grp that runs a new VMware VM; answers the host's path.</summary>
        internal static string CreateVMHost(out Model.Machine vm)
        {
            // A fresh category name per call keeps each h1 apart, since grp and h1 are the same in
            // every call.
            string category = "cat-" + Guid.NewGuid().ToString("N");
            var group = GroupTests.CreateGroup("grp", ServerGroupType.General, GroupTests.CreateGroup(category, ServerGroupType.Category, Guid.Empty).Identifier);
            vm = new Model.Machine { Name = "vm-" + category, Uuid = Guid.NewGuid(), Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(vm);
                // Both Creates share one transaction, and vm's Identifier, filled in by its
                // Create, is what binds h1 to it.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier, MachineId = vm.Identifier });
                transaction.Commit();
            }
            return category + "/grp/h1";
        }

        [Fact]
        public void ASnapshotTakenIsListedForItsDeletionAndGoneAfterIt()
        {
            Model.Machine vm;
            string path = CreateVMHost(out vm);

            // All three requests are sent before any check, so the repeated delete runs whatever
            // the first two answered.
            var taken = host.Send("POST", "jobs/createsnapshot", json: "{\"Hosts\":[\"" + path + "\"],\"Snapshot\":\"before-update\"}");
            var deleted = host.Send("POST", "jobs/deletesnapshot", json: "{\"Host\":\"" + path + "\",\"Snapshots\":[\"before-update\"]}");
            var again = host.Send("POST", "jobs/deletesnapshot", json: "{\"Host\":\"" + path + "\",\"Snapshots\":[\"before-update\"]}");

            Assert.True(taken.Item1 == HttpStatusCode.OK || taken.Item1 == HttpStatusCode.Accepted, taken.Item3);
            // The accepted snapshot answer names a job, whose id starts with JOB-.
            Assert.Contains("JOB-", taken.Item3);
            Assert.True(deleted.Item1 == HttpStatusCode.OK || deleted.Item1 == HttpStatusCode.Accepted, deleted.Item3);
            // The second delete finds no snapshot left and answers 204 instead of a job.
            Assert.Equal(HttpStatusCode.NoContent, again.Item1);
        }

        [Fact]
        public void AVMsConsoleScreenshotIsAPngOfTheSizeAsked()
        {
            Model.Machine vm;
            string path = CreateVMHost(out vm);

            var screenshot = host.Send("GET", "console/screenshots/" + path + "?width=64&height=48");

            Assert.Equal(HttpStatusCode.OK, screenshot.Item1);
            // Item2 of Send's answer is the content type.
            Assert.Equal("image/png", screenshot.Item2);
            // The PNG's header chunk: 64 (0x40) wide, 48 (0x30) high.
            Assert.Contains("IHDR\0\0\0\u0040\0\0\0\u0030", screenshot.Item3);
        }

        [Fact]
        public void DeletingAHostThatRunsAVMDeletesTheVMAndTheHost()
        {
            Model.Machine vm;
            string path = CreateVMHost(out vm);
            Guid definition;
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // The host row is read by its machine, and its Identifier is kept for the check
                // that the row is gone.
                definition = transaction.GetDao<Dao.ServerDefinition>().Read(vm).Identifier;
            }

            var deleted = host.Send("POST", "jobs/deletehost", json: "{\"Hosts\":[\"" + path + "\"]}");

            // Both 200 and 202 count as accepted, and the rows are checked straight after.
            Assert.True(deleted.Item1 == HttpStatusCode.OK || deleted.Item1 == HttpStatusCode.Accepted, deleted.Item3);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.Machine>().Read(vm.Identifier));
                Assert.Null(transaction.GetDao<Dao.ServerDefinition>().Read(definition));
            }
        }

        [Fact]
        public void EvacuatingAVMServerMovesItsRunningVMsToTheOtherServerOfItsDatacenter()
        {
            // An 8-hex-digit suffix, shared by the datacenter, both servers and the VM.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(name);
            Model.Machine source = null, destination = null, vm = null;
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var datacenter = new Model.PhysicalGroup { Name = "dc-" + name };
                transaction.GetDao<Dao.PhysicalGroup>().Create(datacenter);
                foreach (string server in new[] { "esx1-", "esx2-" })
                {
                    // Each server is a VMServer machine with an Esx manager installed on it, and
                    // each is related to the datacenter.
                    var machine = new Model.Machine { Name = server + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                    transaction.GetDao<Dao.Machine>().Create(machine);
                    transaction.GetDao<Dao.Manager>().Create(new Model.Manager { Type = ManagerType.Esx, HostName = server + name, InstalledMachineId = machine.Identifier });
                    Relate(transaction, "PhysicalGroup", datacenter.Identifier, machine.Identifier);
                    // The ?? keeps the first server, esx1, as source, while destination ends as
                    // the last one, esx2.
                    source = source ?? machine;
                    destination = machine;
                }
                vm = new Model.Machine { Name = "vm-" + name, Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
                transaction.GetDao<Dao.Machine>().Create(vm);
                // The VM is related to esx1 through TBL_MachineRelation, with MachineId being the
                // server and TargetId the VM; the check after the job reads this row.
                Relate(transaction, "Machine", source.Identifier, vm.Identifier);
                transaction.Commit();
            }

            var evacuated = host.Send("POST", "jobs/evacuatehost", json: "{\"SourceHostSystem\":\"esx1-" + name + "\"}");

            Assert.True(evacuated.Item1 == HttpStatusCode.OK || evacuated.Item1 == HttpStatusCode.Accepted, evacuated.Item3);
            using (var transaction = Cmdb.Default.GetTransaction())
            using (var command = new SqlCommand("SELECT MachineId FROM TBL_MachineRelation WHERE TargetId = @Id", transaction.Connection, transaction.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", vm.Identifier);
                // The row's MachineId must now be esx2, the only other server in the datacenter.
                // If no row is left, the cast of the null result throws instead of failing the
                // assertion.
                Assert.Equal(destination.Identifier, (Guid)command.ExecuteScalar());
            }
        }

        internal static void Relate(Transaction transaction, string relation, Guid upperId, Guid targetId)
        {
            // The table and Id column names come from relation; for example, Machine gives
            // TBL_MachineRelation (Identifier, MachineId, TargetId). The values go in as
            // parameters, with a new Guid for Identifier, on the caller's connection and
            // transaction so that the caller's Commit covers the row.
            using (var command = new SqlCommand(string.Format("INSERT INTO TBL_{0}Relation (Identifier, {0}Id, TargetId) VALUES (@Id, @Upper, @Target)", relation), transaction.Connection, transaction.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                command.Parameters.AddWithValue("@Upper", upperId);
                command.Parameters.AddWithValue("@Target", targetId);
                command.ExecuteNonQuery();
            }
        }
    }
}
