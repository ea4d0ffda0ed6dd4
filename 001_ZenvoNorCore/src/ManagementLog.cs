using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// The management log and the event history of the configuration DB, as the core writes and
    /// trims them: one log line per event and job step, the events of a target since a time, and
    /// the housekeeping that keeps both tables within their limits.
    /// </summary>
    public static class ManagementLog
    {
        /// <summary>Writes one line of the management log about the event.</summary>
        public static void InformationLog(string eventNumber, EventHistoryLevel level, string message)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                ManagementLogHistory history = new ManagementLogHistory();
                history.EntryDate = DateTime.UtcNow;
                history.EventIndividualNumber = eventNumber;
                history.LogLevel = level.ToString();
                history.Message = message;
                transaction.GetDao<ConfigurationManagement.Dao.ManagementLogHistory>().Create(history);
                transaction.Commit();
            }
        }

        /// <summary>The events of the target accepted from one minute before the time on, oldest first.</summary>
        public static EventHistoryCollection EnumerateEventHistory(Guid targetId, DateTime since)
        {
            EventHistoryCollection histories = new EventHistoryCollection();
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                foreach (EventHistory history in transaction.GetDao<ConfigurationManagement.Dao.EventHistory>()
                    .EnumerateByAcceptDate(DateTime.UtcNow.AddDays(1), since.AddMinutes(-1), SortOrder.Ascending))
                {
                    if (history.TargetId == targetId)
                    {
                        histories.Add(history);
                    }
                }
            }
            return histories;
        }

        /// <summary>
        /// Deletes the oldest management log lines and events beyond the numbers to keep; gives the
        /// number of rows deleted.
        /// </summary>
        public static int MaintenanceHistory(int logHistoryMax, int eventHistoryMax)
        {
            int deleted = 0;
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                var logs = transaction.GetDao<ConfigurationManagement.Dao.ManagementLogHistory>();
                foreach (ManagementLogHistory history in logs.Enumerate().OrderByDescending(h => h.EntryDate).Skip(logHistoryMax).ToList())
                {
                    deleted += logs.Delete(history.Identifier);
                }
                var events = transaction.GetDao<ConfigurationManagement.Dao.EventHistory>();
                foreach (EventHistory history in events.Enumerate().OrderByDescending(h => h.AcceptDate).Skip(eventHistoryMax).ToList())
                {
                    deleted += events.Delete(history);
                }
                transaction.Commit();
            }
            return deleted;
        }

        /// <summary>
        /// The log limits the housekeeping reads (ULogSize rows, ULogDay days): stores 0 (no limit of
        /// its own, the defaults apply) for each that is not stored.
        /// </summary>
        public static void CheckGeneralParameter()
        {
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                var dao = transaction.GetDao<ConfigurationManagement.Dao.GeneralParameter>();
                foreach (string key in new[] { "ULogSize", "ULogDay" })
                {
                    if (dao.Read(key) == null)
                    {
                        dao.Create(new GeneralParameter() { ParameterKey = key, Value = "0" });
                    }
                }
                transaction.Commit();
            }
        }
    }
}
