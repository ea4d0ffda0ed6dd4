/*
 * Runs table-level Dao operations inside single Cmdb.Default transactions that are never
 * committed, so nothing written outlives the test. Each test writes rows, then reads them back
 * through listings and relations within the same transaction. The tests cover the disk
 * array–controller–volume chain with its LUN relation and paged event history. They also cover
 * reading a general parameter with a default, access history whose optional dates stay null, and
 * how a refused insert surfaces as DataAccessException.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Tests;

namespace ZenvoNor.ConfigurationManagement.Tests
{
    [Collection("pvminf")]
    public class TableDaoTests
    {
        [Fact]
        public void DiskVolumeIsBoundToItsControllerReadUpdatedAndDeleted()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                // The GUID in the serial number keeps this array distinct from every other array
                // the tests create.
                Model.DiskArray array = new Model.DiskArray { Name = "array", SerialNumber = "SN-" + Guid.NewGuid().ToString("N") };
                tr.GetDao<Dao.DiskArray>().Create(array);
                Model.DiskController controller = new Model.DiskController { Name = "ctl0", DiskArrayId = array.Identifier };
                tr.GetDao<Dao.DiskController>().Create(controller);
                Dao.DiskVolume dao = tr.GetDao<Dao.DiskVolume>();
                Model.DiskVolume volume = new Model.DiskVolume { Name = "vol0", Number = 7, DiskArrayId = array.Identifier };
                dao.Create(volume);

                // Connect stores a controller–volume relation carrying LUN 3. DiskVolumeRelation
                // reads that relation back, keyed by volume and then controller.
                dao.Connect(controller, volume, 3);
                Assert.Equal(new[] { "vol0" }, dao.EnumerateBelong(controller).Select(v => v.Name).ToArray());
                Assert.Equal(3, tr.GetDao<Dao.DiskVolumeRelation>().Read(volume.Identifier, controller.Identifier).Lun);
                // Enumerate(array) finds volumes by their DiskArrayId, apart from the controller
                // relation. DiskArray.Read(controller) follows the controller's DiskArrayId back
                // to its array.
                Assert.Equal(new[] { "vol0" }, dao.Enumerate(array).Select(v => v.Name).ToArray());
                Assert.Equal("array", tr.GetDao<Dao.DiskArray>().Read(controller).Name);

                volume.Name = "vol0-renamed";
                dao.Update(volume);
                Assert.Equal("vol0-renamed", dao.Read(volume.Identifier).Name);

                // Disconnect takes a list of volumes and removes only the relations; the volume
                // row is deleted separately afterwards.
                dao.Disconnect(controller, new[] { volume });
                Assert.Empty(dao.EnumerateBelong(controller));
                Assert.Null(tr.GetDao<Dao.DiskVolumeRelation>().Read(volume.Identifier, controller.Identifier));
                dao.Delete(volume);
                Assert.Null(dao.Read(volume.Identifier));
            }
        }

        [Fact]
        public void EventHistoryEntriesAreListedForTheirTargetNewestFirst()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Dao.EventHistory dao = tr.GetDao<Dao.EventHistory>();
                // GetCount includes rows from other tests and runs, so every count is checked
                // relative to this starting value.
                int before = dao.GetCount();
                Guid target = Guid.NewGuid();
                DateTime now = DateTime.Now;
                // Creates three entries that are 3, 2 and 0 days old, named E3, E2 and E0.
                foreach (int daysAgo in new[] { 3, 2, 0 })
                {
                    dao.Create(new Model.EventHistory { TargetId = target, EventNumber = "E" + daysAgo, Message = "m", AcceptDate = now.AddDays(-daysAgo) });
                }
                Assert.Equal(before + 3, dao.GetCount());
                // With Guid.Empty as the start and Descending order, the newest two come back: E0,
                // then E2.
                Assert.Equal(new[] { "E0", "E2" }, dao.Enumerate(target, ElementType.ServerInfo, Guid.Empty, Model.SortOrder.Descending, 2).Select(e => e.EventNumber).ToArray());
                Model.EventHistory newest = dao.Enumerate(target, ElementType.ServerInfo, Guid.Empty, Model.SortOrder.Descending, 1).Single();
                // Passing the newest entry's Identifier as the start lists what follows it in the
                // same order. E0 is left out and E2, E3 follow, even though the limit of 5 is
                // larger than what remains.
                Assert.Equal(new[] { "E2", "E3" }, dao.Enumerate(target, ElementType.ServerInfo, newest.Identifier, Model.SortOrder.Descending, 5).Select(e => e.EventNumber).ToArray());
                // At least 2 are expected, matching E2 and E3, the entries older than one day.
                // Other rows may raise the count.
                Assert.True(dao.GetPastCount(1) >= 2);

                newest.Message = "handled";
                newest.DetailId = "report-7";
                dao.Update(newest);
                Model.EventHistory read = dao.Read(newest.Identifier);
                Assert.Equal(new[] { "handled", "report-7" }, new[] { read.Message, read.DetailId });
                dao.Delete(newest);
                // One of the three new entries is deleted, so the count ends at before + 2.
                Assert.Equal(before + 2, dao.GetCount());
            }
        }

        [Fact]
        public void GeneralParameterIsReadAsItsTypeOrTheDefault()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Dao.GeneralParameter dao = tr.GetDao<Dao.GeneralParameter>();
                string key = "Key" + Guid.NewGuid().ToString("N");
                // A missing key yields the default 90. Once the key holds the string "30", the
                // same call returns the int 30, the type of the default.
                Assert.Equal(90, dao.GetParameter(key, 90));
                dao.Create(new Model.GeneralParameter { ParameterKey = key, Value = "30" });
                Assert.Equal(30, dao.GetParameter(key, 90));
                // Read gives the stored value unconverted, as the string "30".
                Assert.Equal("30", dao.Read(key).Value);
            }
        }

        [Fact]
        public void AccessHistoryWithDatesNeverSetIsStoredSummarisedAndDeleted()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Dao.MachineAccessHistory dao = tr.GetDao<Dao.MachineAccessHistory>();
                // The Available figure of the "History" summary row grows by one per stored
                // history. It is compared against this starting value.
                int before = dao.EnumerateSummary().Single(s => s.Type == "History").Available;
                Model.MachineAccessHistory history = new Model.MachineAccessHistory { MachineId = Guid.NewGuid(), MachineName = "m", Revision = 1, Entry = DateTime.Now };
                dao.Create(history);

                Model.MachineAccessHistory read = dao.Read(history.Identifier);
                Assert.Equal("m", read.MachineName);
                // RevisionStart and DeleteMachine were never set and come back as null, not as a
                // default date.
                Assert.Null(read.RevisionStart);
                Assert.Null(read.DeleteMachine);
                Assert.Equal(before + 1, dao.EnumerateSummary().Single(s => s.Type == "History").Available);

                // Delete returns 1 for the single history row removed.
                Assert.Equal(1, dao.Delete(history));
                Assert.Null(dao.Read(history.Identifier));
            }
        }

        [Fact]
        public void RefusedWriteIsADataAccessExceptionNamingTheErrorNumber()
        {
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                Model.DiskArray array = new Model.DiskArray { Name = "first" };
                tr.GetDao<Dao.DiskArray>().Create(array);
                // Creating a second array with the first one's Identifier is refused, and the
                // exception message begins with the database's error number.
                DataAccessException e = Assert.Throws<DataAccessException>(() => tr.GetDao<Dao.DiskArray>().Create(new Model.DiskArray { Identifier = array.Identifier, Name = "second" }));
                Assert.StartsWith("2627", e.Message);

                // A partition is shown to a server definition once: the second relation is refused the same way.
                Guid definition = Guid.NewGuid();
                Model.DiskPartition partition = new Model.DiskPartition { Name = "p0" };
                tr.GetDao<Dao.DiskPartition>().Create(partition);
                tr.GetDao<Dao.LogicalDiskRelation>().Create(new Model.LogicalDiskRelation(definition, partition.Identifier, 0, "0", false, -1));
                // A second relation for the same definition, but with another partition, is
                // accepted. So the refusal below comes from repeating the partition, not the
                // definition.
                tr.GetDao<Dao.LogicalDiskRelation>().Create(new Model.LogicalDiskRelation(definition, Guid.NewGuid(), 1, "0", false, -1));
                e = Assert.Throws<DataAccessException>(() => tr.GetDao<Dao.LogicalDiskRelation>().Create(new Model.LogicalDiskRelation(definition, partition.Identifier, 2, "0", false, -1)));
                Assert.StartsWith("2627", e.Message);
                // The refused third insert leaves the first relation untouched, still at DiskIndex
                // 0.
                Assert.Equal(0, tr.GetDao<Dao.LogicalDiskRelation>().Read(definition, partition.Identifier).DiskIndex);
            }
        }
    }
}
