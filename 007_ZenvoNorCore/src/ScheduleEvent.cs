using System;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// An event the scheduler raises itself (a diagnosis, a cleanup): it stands in the event history
    /// from CreateEventHistory until FinishEventHistory, and the management log lines of its work
    /// carry its EventNumber.
    /// </summary>
    public class ScheduleEvent : EventBase
    {
        private static long count;
        private readonly string name;
        private readonly string source;
        private EventHistory history;

        public ScheduleEvent(string name, string source)
        {
            this.name = name;
            this.source = source;
            EventNumber = string.Format("SE{0:yyyyMMddHHmmss}-{1}", DateTime.UtcNow, Interlocked.Increment(ref count));
        }

        public string EventNumber { get; private set; }

        public void CreateEventHistory()
        {
            history = new EventHistory();
            history.EventNumber = EventNumber;
            history.AcceptDate = DateTime.UtcNow;
            history.OccurredDate = history.AcceptDate;
            history.ProviderId = "Scheduler";
            history.Message = name;
            history.TargetInformation = source;
            history.JobStatus = EventHistorySituation.None;
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.EventHistory>().Create(history);
                transaction.Commit();
            }
        }

        /// <summary>Marks the event's history entry completed, with the message.</summary>
        public void FinishEventHistory(string message)
        {
            if (history == null)
            {
                return;
            }
            history.Message = message;
            history.JobStatus = EventHistorySituation.Completed;
            history.JobUpdateDate = DateTime.UtcNow;
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.EventHistory>().Update(history);
                transaction.Commit();
            }
        }
    }
}
