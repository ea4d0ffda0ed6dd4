using System;
using System.Linq;
using System.Threading;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Model = ZenvoNor.Model;

namespace ZenvoNor.Core.Tests
{
    /// <summary>
    /// The CMDB housekeeping thread as the server runs it: one pass, then aborted in its sleep.
    /// </summary>
    [Collection("core")]
    public class MaintenanceCmdbTests
    {
        [Fact]
        public void APassDeletesChargedAccessHistoryDiagnosesTheDatabaseAndCleansRelations()
        {
            DateTime start = DateTime.UtcNow.AddSeconds(-1);
            Model.MachineAccessHistory charged = new Model.MachineAccessHistory { MachineId = Guid.NewGuid(), MachineName = "m", Revision = 1, Entry = DateTime.Now, Charged = DateTime.Now };
            Model.Manager gone = new Model.Manager { Identifier = Guid.NewGuid() };
            Model.DiskArray array = new Model.DiskArray { Name = "related" };
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                transaction.GetDao<Dao.MachineAccessHistory>().Create(charged);
                transaction.GetDao<Dao.DiskArray>().Create(array);
                transaction.GetDao<Dao.DiskArray>().Connect(gone, new[] { array });
                transaction.Commit();
            }

            Thread thread = new Thread(new MaintenanceCmdb(false).Invoke);
            thread.Start();
            Model.EventHistory diagnosis = null;
            for (DateTime end = DateTime.UtcNow.AddSeconds(60); diagnosis == null && DateTime.UtcNow < end; Thread.Sleep(500))
            {
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    diagnosis = transaction.GetDao<Dao.EventHistory>().EnumerateByAcceptDate(DateTime.UtcNow.AddMinutes(1), start, Model.SortOrder.Ascending)
                        .FirstOrDefault(h => h.ProviderId == "Scheduler" && h.JobStatus == EventHistorySituation.Completed);
                }
            }
            thread.Abort();
            thread.Join();

            Assert.NotNull(diagnosis);
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                Assert.Null(transaction.GetDao<Dao.MachineAccessHistory>().Read(charged.Identifier));
                Assert.Empty(transaction.GetDao<Dao.DiskArray>().Enumerate(gone));
                Assert.NotNull(transaction.GetDao<Dao.GeneralParameter>().Read("ULogSize"));
            }
        }
    }
}
