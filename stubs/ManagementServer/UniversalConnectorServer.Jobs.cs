// Part of the management-server stand-in: the jobs' history, read from the event history
// (TBL_EventHistory, one row per job with its number, dates, situation and message), with their
// actions (TBL_EventAction), and the operation log (TBL_ManagementLogHistory). The stand-in runs no
// job itself: those it accepts are recorded there as finished.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using JobDetail = ZenvoNor.UniversalConnector.JobDetail;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The jobs' details, each with its actions (all read at once).</summary>
        private static JobDetail[] JobDetails(Transaction t, IEnumerable<EventHistory> jobs)
        {
            ILookup<string, EventAction> actions = t.GetDao<Dao.EventAction>().Enumerate().ToLookup(a => a.EventNumber + "\n" + a.JobNumber);
            return jobs.Select(e =>
            {
                EventActionCollection list = new EventActionCollection();
                list.AddRange(actions[e.EventNumber + "\n" + e.JobNumber]);
                return new JobDetail
                {
                    JobNumber = e.JobNumber,
                    AcceptDate = e.AcceptDate,
                    JobUpdateDate = e.JobUpdateDate,
                    Situation = e.Situation,
                    Message = e.Message,
                    TargetInformation = e.TargetInformation,
                    EventActionList = list,
                };
            }).ToArray();
        }

        private static IEnumerable<EventHistory> Jobs(Transaction t)
        {
            return t.GetDao<Dao.EventHistory>().Enumerate().Where(e => !string.IsNullOrEmpty(e.JobNumber)).ToList();
        }

        /// <summary>The jobs of the event history updated at or after the time.</summary>
        public JobDetail[] EnumerateJobDetailLastUpdate(DateTime lastUpdateTime)
        {
            return Read(t => JobDetails(t, Jobs(t).Where(e => e.JobUpdateDate >= lastUpdateTime)));
        }

        /// <summary>
        /// The jobs accepted in the days from the time (before it when days is negative, after it
        /// else; from DateTime.MaxValue, the last days up to now), beyond the job of the id when one is given, newest first.
        /// </summary>
        public JobDetail[] EnumerateJobDetail(Guid guid, DateTime dateTime, int days, Dictionary<string, string> search)
        {
            return Read(t =>
            {
                List<EventHistory> jobs = Jobs(t).ToList();
                EventHistory from = jobs.FirstOrDefault(e => e.Identifier == guid);
                DateTime start = from != null ? from.AcceptDate : dateTime == DateTime.MaxValue ? DateTime.Now : dateTime;
                DateTime end = start.AddDays(dateTime == DateTime.MaxValue ? -Math.Abs(days) : days);
                DateTime low = days < 0 ? end : start, high = days < 0 ? start : end;
                return JobDetails(t, jobs.Where(e => e.AcceptDate >= low && e.AcceptDate <= high && e != from).OrderByDescending(e => e.AcceptDate));
            });
        }

        /// <summary>The jobs of the target, newest first, older than the base entry when one is given; up to maxCount, all when it is 0.</summary>
        public JobDetail[] EnumerateJobHistoryByModel(Guid identifier, string name, ElementType type, Guid baseId, bool periodFlag, int maxCount)
        {
            return Read(t => JobDetails(t, t.GetDao<Dao.EventHistory>().Enumerate(identifier, type, baseId, SortOrder.Descending, int.MaxValue)
                .Where(e => !string.IsNullOrEmpty(e.JobNumber)).Take(maxCount > 0 ? maxCount : int.MaxValue).ToList()));
        }

        /// <summary>The newest job updated within the interval (or since the date given).</summary>
        public LatestJobInformation EnumerateLatestJob(TimeSpan interval, int count, DateTime? jobUpdateDate, DateTime? actionUpdateDate)
        {
            DateTime since = jobUpdateDate ?? DateTime.Now - interval;
            EventHistory latest = Read(t => Jobs(t).Where(e => e.JobUpdateDate >= since).OrderByDescending(e => e.JobUpdateDate).FirstOrDefault());
            return new LatestJobInformation { JobNumber = latest == null ? null : latest.JobNumber };
        }

        /// <summary>The job of the newest log entry (since the date given).</summary>
        public LatestJobInformation EnumerateLatestLogHistory(int count, DateTime? updateDate)
        {
            ManagementLogHistory latest = Read(t => t.GetDao<Dao.ManagementLogHistory>().Enumerate()
                .Where(l => updateDate == null || l.EntryDate >= updateDate).OrderByDescending(l => l.EntryDate).FirstOrDefault());
            return new LatestJobInformation { JobNumber = latest == null ? null : latest.JobNumber };
        }

        /// <summary>Cancels the job: the stand-in's jobs have all finished, so a known one cannot be cancelled any more.</summary>
        public void CancelJob(string jobId)
        {
            EventHistory job = Read(t => Jobs(t).FirstOrDefault(e => e.JobNumber == jobId));
            if (job == null)
            {
                throw NotFound("Job", jobId);
            }
            string message = string.Format("The job {0} has finished ({1}) and is not cancelled.", jobId, job.Situation);
            throw new FaultException<ExecuteException>(new ExecuteException { Message = message }, message);
        }

        /// <summary>The actions of the event history entry.</summary>
        public EventAction[] EnumerateEventActionByEventHistoryId(Guid eventHistoryIdentifier)
        {
            return Read(t =>
            {
                EventHistory history = t.GetDao<Dao.EventHistory>().Read(eventHistoryIdentifier);
                if (history == null)
                {
                    throw NotFound("Event", eventHistoryIdentifier);
                }
                return t.GetDao<Dao.EventAction>().Enumerate(history).ToArray();
            });
        }

        /// <summary>
        /// The operation log at the level or above in the days from the time (before it when days
        /// is negative, after it else; from DateTime.MaxValue, the last days up to now), beyond the entry of the id, from the time on;
        /// with a search key, the entries whose message holds it (any case).
        /// </summary>
        public ManagementLogHistoryCollection EnumerateLogHistory(Guid guid, DateTime dateTime, int days, EventHistoryLevel level, Dictionary<string, string> search)
        {
            string key;
            if (search == null || !search.TryGetValue("SearchKey", out key) || key == null)
            {
                key = string.Empty;
            }
            return Read(t =>
            {
                DateTime start = dateTime == DateTime.MaxValue ? DateTime.Now : dateTime;
                DateTime end = start.AddDays(dateTime == DateTime.MaxValue ? -Math.Abs(days) : days);
                ManagementLogHistoryCollection logs = new ManagementLogHistoryCollection();
                bool back = end < start;
                logs.AddRange(t.GetDao<Dao.ManagementLogHistory>().Enumerate(level, back ? start : end, back ? end : start, back ? SortOrder.Descending : SortOrder.Ascending)
                    .Where(l => l.Identifier != guid && (l.Message ?? string.Empty).IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0));
                return logs;
            });
        }

        /// <summary>The log of the event's number at the level or above, oldest first (all dates the database holds: DateTime.MaxValue overflows the Dao's rounding).</summary>
        public ManagementLogHistory[] EnumerateLogHistoryByEventNumber(EventHistoryLevel level, string eventNumber)
        {
            return Read(t => t.GetDao<Dao.ManagementLogHistory>().Enumerate(level, System.Data.SqlTypes.SqlDateTime.MaxValue.Value, System.Data.SqlTypes.SqlDateTime.MinValue.Value, SortOrder.Ascending)
                .Where(l => l.EventIndividualNumber == eventNumber).ToArray());
        }

        /// <summary>The log of the jobs named by their index numbers (JobIndexNumber, JobSubIndexNumber of the event history), all dates the database holds.</summary>
        public ManagementLogHistory[] EnumerateLogHistoryByJobNumber(EventHistoryLevel level, KeyValuePair<int, int>[] jobNumber)
        {
            return Read(t =>
            {
                List<KeyValuePair<int, int>> pairs = (jobNumber ?? new KeyValuePair<int, int>[0]).ToList();
                HashSet<string> wanted = new HashSet<string>(Jobs(t).Where(e => pairs.Contains(new KeyValuePair<int, int>(e.JobIndexNumber, e.JobSubIndexNumber))).Select(e => e.JobNumber));
                return t.GetDao<Dao.ManagementLogHistory>().Enumerate(level, System.Data.SqlTypes.SqlDateTime.MaxValue.Value, System.Data.SqlTypes.SqlDateTime.MinValue.Value, SortOrder.Ascending)
                    .Where(l => wanted.Contains(l.JobNumber)).ToArray();
            });
        }

        /// <summary>The log of the target at the level or above, newest first, older than the base entry when one is given.</summary>
        public ManagementLogHistory[] EnumerateLogHistoryByModel(Guid identifier, string name, ElementType type, Guid baseId, bool periodFlag, int maxCount, EventHistoryLevel level)
        {
            return Read(t => t.GetDao<Dao.ManagementLogHistory>().Enumerate(identifier, type, baseId, SortOrder.Descending, int.MaxValue)
                .Where(l => { EventHistoryLevel logged; return Enum.TryParse(l.LogLevel, true, out logged) ? logged >= level : level <= EventHistoryLevel.None; })
                .Take(maxCount > 0 ? maxCount : int.MaxValue).ToArray());
        }
    }
}
