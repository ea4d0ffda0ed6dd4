/*
 * Tests the configuration DB data access layer against the shared pvminf database. Each test opens
 * a Transaction from Cmdb.Default or Cmdb.Maintenance and takes DAOs from it with GetDao. Tests
 * that call Commit make their rows visible to later transactions. Tests that do not commit rely on
 * disposal leaving nothing behind, which TransactionThatIsNotCommittedLeavesNothing asserts. The
 * tests cover concurrent reads of the connection setting, machine CRUD, extended parameters,
 * recursive group queries, server definitions, and maintenance diagnosis and relation cleanup.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Tests;

namespace ZenvoNor.ConfigurationManagement.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these tests never touch the
    /// database at the same moment.
    /// </summary>
    [Collection("pvminf")]
    public class DaoTests
    {
        /// <summary>
        /// Builds a machine that is not yet saved; its Identifier is only read after Create, and
        /// later asserts compare against the fixed "rack-1" Location.
        /// </summary>
        private static Model.Machine NewMachine(string name)
        {
            return new Model.Machine { Name = name, Uuid = Guid.NewGuid(), Location = "rack-1", Capacity = 4 };
        }

        [Fact]
        public void ConnectionSettingReadByThreadsAtOnce_IsTheRegistrysForEach()
        {
            // A concurrent bag, because all eight threads add to it at once; every wrong setting
            // or error message ends up here so the final assert shows it.
            var wrong = new System.Collections.Concurrent.ConcurrentBag<string>();
            // 8 threads times 50 reads gives 400 concurrent reads of the setting.
            var threads = Enumerable.Range(0, 8).Select(_ => new System.Threading.Thread(() =>
            {
                for (int i = 0; i < 50; i++)
                {
                    try
                    {
                        string setting = Properties.Settings.Default.pvminfConnectionString;
                        // Both the catalog and the user must appear, or the setting is counted as
                        // wrong.
                        if (!setting.Contains("Initial Catalog=pvminf") || !setting.Contains("User ID=sa"))
                        {
                            wrong.Add(setting);
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception is caught inside the worker, so it is recorded in the bag
                        // rather than escaping the thread where no assert would see it.
                        wrong.Add(e.Message);
                    }
                }
            })).ToList();
            // Every thread is started before any is joined, so the reads overlap.
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());

            Assert.Empty(wrong);
        }

        [Fact]
        public void MachineIsCreatedReadUpdatedAndDeleted()
        {
            // A unique name keeps rows left by other runs from matching.
            string name = "machine-" + Guid.NewGuid().ToString("N");
            Guid id;
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Model.Machine machine = NewMachine(name);
                tr.GetDao<Dao.Machine>().Create(machine);
                id = machine.Identifier;
                // Committing makes the row visible to the next, separate transaction.
                tr.Commit();
            }
            Assert.NotEqual(Guid.Empty, id);
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Dao.Machine dao = tr.GetDao<Dao.Machine>();
                Model.Machine read = dao.Read(id);
                Assert.Equal(name, read.Name);
                Assert.Equal("rack-1", read.Location);
                read.Location = "rack-2";
                // Update and Delete return the number of rows affected, 1 for this single machine.
                Assert.Equal(1, dao.Update(read));
                Assert.Equal("rack-2", dao.Read(id).Location);
                Assert.Equal(1, dao.Delete(read));
                Assert.Null(dao.Read(id));
                // The commit makes the delete permanent, so the test leaves no row.
                tr.Commit();
            }
        }

        [Fact]
        public void TransactionThatIsNotCommittedLeavesNothing()
        {
            Guid id;
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Model.Machine machine = NewMachine("rolled-back");
                tr.GetDao<Dao.Machine>().Create(machine);
                id = machine.Identifier;
                // The uncommitted row is visible inside its own transaction.
                Assert.NotNull(tr.GetDao<Dao.Machine>().Read(id));
            }
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                // The first transaction was disposed without Commit, so the id is not found.
                Assert.Null(tr.GetDao<Dao.Machine>().Read(id));
            }
        }

        [Fact]
        public void ExtendedParametersComeWithTheModelUnlessTheDaoTurnsThemOff()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Model.Machine machine = NewMachine("extended");
                machine.ExtendedParameters["Owner"] = "ops";
                Dao.Machine dao = tr.GetDao<Dao.Machine>();
                dao.Create(machine);
                Assert.Equal("ops", dao.Read(machine.Identifier).ExtendedParameters["Owner"]);
                // With the flag off, Read returns empty ExtendedParameters even though "Owner" was
                // stored.
                dao.ExtendedParameterFlag = false;
                Assert.Empty(dao.Read(machine.Identifier).ExtendedParameters);
            }
        }

        [Fact]
        public void GroupTreeIsReadThroughTheRecursiveQueries()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Dao.ServerGroup dao = tr.GetDao<Dao.ServerGroup>();
                Model.ServerGroup top = new Model.ServerGroup { Name = "top", Type = ServerGroupType.Category };
                dao.Create(top);
                Model.ServerGroup middle = new Model.ServerGroup { Name = "middle", ParentGroupId = top.Identifier, Type = ServerGroupType.Category };
                dao.Create(middle);
                Model.ServerGroup model = new Model.ServerGroup { Name = "model", ParentGroupId = middle.Identifier, Type = ServerGroupType.Group };
                dao.Create(model);

                // Enumerate returns direct children only, so "model", a grandchild, is absent.
                Assert.Equal(new[] { "middle" }, dao.Enumerate(top).Select(g => g.Name).ToArray());
                // EnumerateAll includes the start group and all descendants; the names are sorted
                // because the order is not asserted.
                Assert.Equal(new[] { "middle", "model", "top" }, dao.EnumerateAll(top).Select(g => g.Name).OrderBy(n => n).ToArray());
                // Only "model" is returned, not the category "middle" that lies between.
                Assert.Equal(new[] { "model" }, dao.EnumerateSubGroupAll(top).Select(g => g.Name).ToArray());
                // On a leaf, EnumerateAll returns just the group itself.
                Assert.Equal(new[] { "model" }, dao.EnumerateAll(model).Select(g => g.Name).ToArray());
                // The kind of a smart group's parent: a category is 5, a group 6.
                var adapter = new Adapter.PhysicalGroupTableAdapters.TBL_PhysicalGroupTableAdapter(tr);
                // The adapter is built on tr, the same transaction that holds these uncommitted
                // groups.
                Assert.Equal(new int?[] { 5, 6 }, new[] { top, model }.Select(g => adapter.GetGroupTypeForSmartGroup(g.Identifier)).ToArray());
            }
        }

        [Fact]
        public void ServerDefinitionIsFoundByItsMachineAndGroupAndKeepsItsPasswordUnlessAsked()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Model.Machine machine = NewMachine("defined");
                tr.GetDao<Dao.Machine>().Create(machine);
                Model.ServerGroup group = new Model.ServerGroup { Name = "owner", Type = ServerGroupType.Group };
                tr.GetDao<Dao.ServerGroup>().Create(group);
                Dao.ServerDefinition dao = tr.GetDao<Dao.ServerDefinition>();
                // With UsedFlag true, the definition is expected among EnumerateRunning's results.
                Model.ServerDefinition definition = new Model.ServerDefinition { HostName = "host01", MachineId = machine.Identifier, OwnerGroupId = group.Identifier, UsedFlag = true, Password = "secret" };
                dao.Create(definition);

                // Read has an overload by machine as well as by id.
                Assert.Equal(definition.Identifier, dao.Read(machine).Identifier);
                Assert.Equal(new[] { "host01" }, dao.Enumerate(group).Select(d => d.HostName).ToArray());
                Assert.Contains(dao.EnumerateRunning(), d => d.Identifier == definition.Identifier);

                definition.HostName = "host02";
                definition.Password = "changed";
                // Passing false leaves the stored password alone: the host name changes while
                // "secret" stays.
                dao.Update(definition, false);
                Model.ServerDefinition read = dao.Read(definition.Identifier);
                Assert.Equal("host02", read.HostName);
                Assert.Equal("secret", read.Password);
                dao.Delete(read);
                Assert.Null(dao.Read(machine));
            }
        }

        [Fact]
        public void MaintenanceDiagnosesTheDatabaseFilesAndCleansRelationsOfDeletedOwners()
        {
            // The passed LogAllocatedSize of 1.5 comes back as PreviousLogAllocatedSize.
            DiagnoseResult result = Cmdb.Maintenance.Diagnose(new DiagnoseResult { LogAllocatedSize = 1.5 });
            Assert.Equal("pvminf", result.DatabaseName);
            Assert.False(string.IsNullOrEmpty(result.DataName));
            Assert.False(string.IsNullOrEmpty(result.LogName));
            Assert.Equal(1.5, result.PreviousLogAllocatedSize);
            Assert.True(result.IsNormal);

            // This manager is never created, so the relation below has an owner missing from the
            // database.
            Model.Manager gone = new Model.Manager { Identifier = Guid.NewGuid() };
            Model.DiskArray array = new Model.DiskArray { Name = "related" };
            using (Transaction tr = Cmdb.Maintenance.GetTransaction())
            {
                tr.GetDao<Dao.DiskArray>().Create(array);
                tr.GetDao<Dao.DiskArray>().Connect(gone, new[] { array });
                Assert.Single(tr.GetDao<Dao.DiskArray>().Enumerate(gone));
                // Committed because CleanRelations works outside this transaction.
                tr.Commit();
            }
            try
            {
                // The check is at least 1, since relations of other deleted owners may be cleaned
                // too.
                Assert.True(Cmdb.Maintenance.CleanRelations() >= 1);
                using (Transaction tr = Cmdb.Maintenance.GetTransaction())
                {
                    Assert.Empty(tr.GetDao<Dao.DiskArray>().Enumerate(gone));
                    // Only the relation is removed; the disk array itself remains.
                    Assert.NotNull(tr.GetDao<Dao.DiskArray>().Read(array.Identifier));
                }
            }
            finally
            {
                // Runs even when the asserts fail, removing the committed array.
                using (Transaction tr = Cmdb.Maintenance.GetTransaction())
                {
                    tr.GetDao<Dao.DiskArray>().Delete(array.Identifier);
                    tr.Commit();
                }
            }
        }
    }
}
