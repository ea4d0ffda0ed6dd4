/*
 * Builds a virtual-view hierarchy straight in the configuration database and runs template,
 * machine, move and snapshot commands against it. The hierarchy is a VirtualCenter manager, a
 * datacenter, a VM server and one VM, tied together by relation rows. Change gives every seeding
 * or checking step its own committed unit of work, so the rows are in place before the commands
 * run. Relate writes the bare relation rows that the Dao Create calls here do not make. CreateVM
 * returns the VM's virtual-view path, which tests use bare or with the virtual: prefix, and its
 * 8-character name lets them find the seeded rows again.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The snapshot commands against the management server's stand-in, on a VM that pvminf holds
    /// (made through the Dao layer) under a vCenter, its datacenter and VM server, as the virtual
    /// view shows it.
    /// </summary>
    [Collection("console")]
    public class VirtualCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        /// <summary>Runs the change in a unit of work of its own (outside the in-process service's ambient transaction).</summary>
        internal static void Change(Action<Transaction> change)
        {
            // Suppressing the ambient transaction keeps this work out of any surrounding scope, so
            // it commits on its own. Commit is reached only when change returns, so an exception
            // leaves its work uncommitted.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                change(transaction);
                transaction.Commit();
            }
        }

        /// <summary>Inserts the relation row (upper, target) into TBL_&lt;relation&gt;Relation.</summary>
        internal static void Relate(Transaction t, string relation, Guid upperId, Guid targetId)
        {
            // The relation name fills both the table and the upper column: Manager gives
            // TBL_ManagerRelation with columns Identifier, ManagerId and TargetId. The command
            // joins the caller's connection and transaction, so the row belongs to that unit of
            // work.
            using (var command = new SqlCommand(string.Format("INSERT INTO TBL_{0}Relation (Identifier, {0}Id, TargetId) VALUES (@Id, @Upper, @Target)", relation), t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                command.Parameters.AddWithValue("@Upper", upperId);
                command.Parameters.AddWithValue("@Target", targetId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A VMware VM on an ESXi server of a datacenter that a vCenter manages; answers its virtual view path.</summary>
        internal static string CreateVM()
        {
            // Takes the first 8 of the 32 hex digits of a new GUID, so each call builds its own
            // hierarchy; every name below is derived from it.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(name);
            Change(t =>
            {
                var vcenter = new Manager { Type = ManagerType.VirtualCenter, HostName = "vc-" + name };
                t.GetDao<Dao.Manager>().Create(vcenter);
                var datacenter = new PhysicalGroup { Name = "dc" };
                t.GetDao<Dao.PhysicalGroup>().Create(datacenter);
                var vms = new Model.Machine { Name = "esx-" + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                var vm = new Model.Machine { Name = "vm-" + name, Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                t.GetDao<Dao.Machine>().Create(vms);
                t.GetDao<Dao.Machine>().Create(vm);
                // Three relation rows make the chain manager, datacenter, VM server, VM that the
                // returned path follows.
                Relate(t, "Manager", vcenter.Identifier, datacenter.Identifier);
                Relate(t, "PhysicalGroup", datacenter.Identifier, vms.Identifier);
                Relate(t, "Machine", vms.Identifier, vm.Identifier);
            });
            // With name ab12cd34 this returns vc-ab12cd34\dc\esx-ab12cd34\vm-ab12cd34, the path
            // without the virtual: prefix.
            return string.Format("vc-{0}\\dc\\esx-{0}\\vm-{0}", name);
        }

        [Fact]
        public void TemplatesOfAVMServerAreThoseOfItsVCenter_DeletedFromItsList()
        {
            using (new ManagementServer())
            {
                string vm = CreateVM();
                // The path starts with vc-, so characters 3 to 10 are the 8-character name:
                // vc-ab12cd34\... gives ab12cd34.
                string name = vm.Substring(3, 8);
                Change(t =>
                {
                    Manager vcenter = t.GetDao<Dao.Manager>().Enumerate().Single(m => m.HostName == "vc-" + name);
                    Model.Machine vms = t.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "esx-" + name);
                    // Adds an Esx-type manager installed on the VM server. Then it adds one
                    // template related to the VM server's VirtualCenter manager and another
                    // related to a second, unrelated VirtualCenter manager.
                    t.GetDao<Dao.Manager>().Create(new Manager { Type = ManagerType.Esx, HostName = "esx-" + name, InstalledMachineId = vms.Identifier });
                    var template = new Scenario { Name = "tpl-" + name, Type = ScenarioType.Template };
                    t.GetDao<Dao.Scenario>().Create(template);
                    Relate(t, "Manager", vcenter.Identifier, template.Identifier);
                    var other = new Manager { Type = ManagerType.VirtualCenter, HostName = "other-" + name };
                    t.GetDao<Dao.Manager>().Create(other);
                    var elsewhere = new Scenario { Name = "elsewhere-" + name, Type = ScenarioType.Template };
                    t.GetDao<Dao.Scenario>().Create(elsewhere);
                    Relate(t, "Manager", other.Identifier, elsewhere.Identifier);
                });
                string output, error;

                // The other manager's template is not among the VM server's templates, so it is
                // NotFound. The VM server's own template is deleted once, and the second delete
                // fails because it is gone.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "delete", "template", "elsewhere-" + name, "-vmserver", "esx-" + name));
                Assert.Equal(string.Format(Resource.NotFound, "TemplateName", "elsewhere-" + name), error.Trim());
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "delete", "template", "tpl-" + name, "-vmserver", "esx-" + name));
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "delete", "template", "tpl-" + name, "-vmserver", "esx-" + name));
            }
        }

        [Fact]
        public void AVMOffIsDeletedByItsPath_ARunningOneIsCountedFailed()
        {
            using (var server = new ManagementServer())
            {
                string vm = CreateVM();
                // The last path segment, vm-<name>, is the machine's name.
                string name = vm.Substring(vm.LastIndexOf('\\') + 1);
                // Each call sets the VM's running status in its own committed unit of work before
                // the next command runs.
                Action<RunningStatus> set = status => Change(t =>
                {
                    Model.Machine machine = t.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == name);
                    machine.RunningStatus = status;
                    t.GetDao<Dao.Machine>().Update(machine);
                });
                string output, error;

                set(RunningStatus.On);
                // A running VM still gives a successful exit code. The output, though, reports the
                // not-run action with the VM's name and counts 0 successes and 1 failure.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "delete", "machine", "-path", vm));
                Assert.Contains(string.Format(Resource.ExecuteExceptionNotAction, name), output);
                Assert.Contains(Resource.SuccessEnd + " : 0", output);
                Assert.Contains(Resource.FailureEnd + " : 1", output);

                // Off, it is deleted with what only it holds: its own disk, OS service and parts group with its part.
                set(RunningStatus.Off);
                Guid[] own = new Guid[4];
                // Seeds a disk partition, an OS service setting and a parts group holding one
                // part, all tied only to this VM. It keeps their identifiers for the check after
                // deletion.
                Change(t =>
                {
                    Model.Machine machine = t.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == name);
                    var disk = new DiskPartition { Name = "disk-" + name, Type = DiskType.Thin, Size = 40 };
                    var service = new OsServiceSetting { MachineId = machine.Identifier, Name = "W3SVC", StartupType = ServiceStartupType.Auto };
                    var hardware = new PartsGroup { Name = "hw-" + name };
                    var nic = new Parts { Name = "nic-" + name };
                    t.GetDao<Dao.DiskPartition>().Create(disk);
                    t.GetDao<Dao.OsServiceSetting>().Create(service);
                    t.GetDao<Dao.PartsGroup>().Create(hardware);
                    t.GetDao<Dao.Parts>().Create(nic);
                    Relate(t, "DiskPartition", disk.Identifier, machine.Identifier);
                    Relate(t, "PartsGroup", hardware.Identifier, machine.Identifier);
                    Relate(t, "PartsGroup", hardware.Identifier, nic.Identifier);
                    own = new[] { disk.Identifier, service.Identifier, hardware.Identifier, nic.Identifier };
                });
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "delete", "machine", "-path", vm), error);
                Assert.DoesNotContain(server.Client.EnumerateMachine(), m => m.Name == name);
                // new object[4] is four nulls, so all four reads must find nothing. The VM's own
                // disk, service, parts group and part were deleted along with it.
                Change(t => Assert.Equal(new object[4], new object[] { t.GetDao<Dao.DiskPartition>().Read(own[0]), t.GetDao<Dao.OsServiceSetting>().Read(own[1]), t.GetDao<Dao.PartsGroup>().Read(own[2]), t.GetDao<Dao.Parts>().Read(own[3]) }));
                // A third delete on the now missing path still exits with success and counts 0
                // successes and 0 failures.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "delete", "machine", "-path", vm));
                Assert.Contains(Resource.SuccessEnd + " : 0", output);
                Assert.Contains(Resource.FailureEnd + " : 0", output);
            }
        }

        /// <summary>move machine -datastore puts the VM onto the datastore of its VM server with its disks (profile show -type storage).</summary>
        [Fact]
        public void AVMMovedOntoADatastore_HasItsDiskThere()
        {
            using (var server = new ManagementServer())
            {
                string vm = CreateVM();
                string name = vm.Substring(3, 8);
                Change(t =>
                {
                    Model.Machine vms = t.GetDao<Dao.Machine>().Enumerate().Single(m => m.Name == "esx-" + name);
                    // Two datastore partitions, each of size 1 << 20 = 1048576, are related to the
                    // VM server. The VM's disks start on ds1, and ds2 is the move target.
                    foreach (string datastore in new[] { "ds1-", "ds2-" })
                    {
                        var partition = new DiskPartition { Name = datastore + name, Type = DiskType.DataStore, Size = 1 << 20 };
                        t.GetDao<Dao.DiskPartition>().Create(partition);
                        Relate(t, "DiskPartition", partition.Identifier, vms.Identifier);
                    }
                });
                // The VM's profile places a 3072 system disk and a 1024 extended disk on ds1. The
                // storage show lines are matched by size and location.
                server.Client.SetMachineProfile(ElementType.Machine, server.Client.EnumerateMachine().Single(m => m.Name == "vm-" + name).Identifier, new MachineProfile
                {
                    StorageProfiles = new[]
                    {
                        new StorageProfile { Type = StorageType.SystemDisk, Size = 3072, DiskType = DiskType.Thin, Location = "ds1-" + name },
                        new StorageProfile { Type = StorageType.ExtendedDisk, Size = 1024, DiskType = DiskType.Thin, Location = "ds1-" + name },
                    },
                });
                string output, error;

                // Within its own manager, only the system disk may be moved (the check compared the manager with a machine, so it was always refused).
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "move", "machine", "virtual:" + vm, "virtual:" + vm.Substring(0, vm.LastIndexOf('\\')), "-datastore", "ds2-" + name, "-onlysystemdisk"), error);
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "profile", "show", "virtual:" + vm, "-type", "storage"));
                Assert.Contains(",3072,ds2-" + name + ",", output);
                Assert.Contains(",1024,ds1-" + name + ",", output);

                // Without the flag, the same move takes the extended disk to ds2 as well.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "move", "machine", "virtual:" + vm, "virtual:" + vm.Substring(0, vm.LastIndexOf('\\')), "-datastore", "ds2-" + name), error);
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "profile", "show", "virtual:" + vm, "-type", "storage"));
                Assert.Contains(",1024,ds2-" + name + ",", output);
            }
        }

        [Fact]
        public void ASnapshotTakenIsRenamedThroughTheListAndDeleted()
        {
            using (new ManagementServer())
            {
                string vm = CreateVM();
                string output, error;
                // The snapshot is created as before and renamed to base; afterwards neither name
                // works. before is NotFound right after the rename, and base is NotFound once
                // deleted.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "snapshot", "create", "before", vm));
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "snapshot", "update", vm, "before", "-newname", "base"));

                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "snapshot", "update", vm, "before", "-newname", "other"));
                Assert.Equal(string.Format(Resource.NotFound, "SnapshotName", "before"), error.Trim());
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "snapshot", "delete", vm, "base"));
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "snapshot", "update", vm, "base", "-newname", "other"));
                Assert.Equal(string.Format(Resource.NotFound, "SnapshotName", "base"), error.Trim());
            }
        }
    }
}
