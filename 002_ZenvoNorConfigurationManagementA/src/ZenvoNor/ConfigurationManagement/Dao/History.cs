using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>TBL_GeneralParameter: the management server's settings, one Value per ParameterKey.</summary>
    public class GeneralParameter : TableDaoBase<Model.GeneralParameter>
    {
        /// <summary>The setting stored under the key, or null.</summary>
        public Model.GeneralParameter Read(string key)
        {
            return Query("ParameterKey = @p0", key).FirstOrDefault();
        }

        /// <summary>The setting's value as T, or the default when it is not stored.</summary>
        public T GetParameter<T>(string key, T defaultValue)
        {
            Model.GeneralParameter parameter = Read(key);
            if (parameter == null || parameter.Value == null)
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(parameter.Value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The history tables' common jobs: counting all rows and those older than a number of days.</summary>
    public abstract class HistoryDaoBase<T> : TableDaoBase<T> where T : Model.ModelBase, new()
    {
        protected abstract string DateColumn { get; }

        public int GetCount()
        {
            return Convert.ToInt32(Command("SELECT COUNT(*) FROM " + TableName).ExecuteScalar());
        }

        /// <summary>The rows older than the number of days.</summary>
        public int GetPastCount(int days)
        {
            return Convert.ToInt32(Command(string.Format("SELECT COUNT(*) FROM {0} WHERE {1} < @p0", TableName, DateColumn), DateTime.Now.AddDays(-days)).ExecuteScalar());
        }

        /// <summary>Up to count entries of the target (of the element type) after the entry baseId (all when empty), in the order.</summary>
        protected IEnumerable<T> EnumerateOfTarget(Guid targetId, ElementType type, Guid baseId, Model.SortOrder order, int count)
        {
            IEnumerable<T> rows = Query(string.Format("TargetId = @p0{0} ORDER BY {1} {2}",
                baseId == Guid.Empty ? "" : string.Format(" AND {0} {1} (SELECT {0} FROM {2} WHERE Identifier = @p1)", DateColumn, order == Model.SortOrder.Descending ? "<" : ">", TableName),
                DateColumn, order == Model.SortOrder.Descending ? "DESC" : "ASC"), targetId, baseId);
            return rows.Take(count).ToList();
        }

        protected IEnumerable<T> EnumerateBetween(DateTime max, DateTime min, Model.SortOrder order)
        {
            return Query(string.Format("{0} >= @p0 AND {0} <= @p1 ORDER BY {0} {1}", DateColumn, order == Model.SortOrder.Descending ? "DESC" : "ASC"),
                Adapter.Utility.ConvertDate(min), Adapter.Utility.ConvertDate(max));
        }
    }

    /// <summary>TBL_EventHistory: the events the management server received and the jobs they started.</summary>
    public class EventHistory : HistoryDaoBase<Model.EventHistory>
    {
        internal override Adapter.ElementTableAdapterBase<Model.EventHistory> CreateAdapter()
        {
            return new Adapter.EventHistoryTableAdapters.TBL_EventHistoryTableAdapter(Session);
        }

        protected override string DateColumn
        {
            get { return "AcceptDate"; }
        }

        public IEnumerable<Model.EventHistory> Enumerate(Guid targetId, ElementType type, Guid baseId, Model.SortOrder order, int count)
        {
            return EnumerateOfTarget(targetId, type, baseId, order, count);
        }

        public IEnumerable<Model.EventHistory> EnumerateByAcceptDate(DateTime maxDateTime, DateTime minDateTime, Model.SortOrder order)
        {
            return EnumerateBetween(maxDateTime, minDateTime, order);
        }

        /// <summary>Deletes the entry with the actions of its event and job (TBL_EventAction).</summary>
        public override int Delete(Guid id)
        {
            Model.EventHistory history = Read(id);
            if (history != null)
            {
                Command("DELETE FROM TBL_EventAction WHERE EventNumber = @p0 AND JobNumber = @p1", history.EventNumber, history.JobNumber).ExecuteNonQuery();
            }
            return base.Delete(id);
        }
    }

    /// <summary>TBL_ManagementLogHistory: the management server's operation log.</summary>
    public class ManagementLogHistory : HistoryDaoBase<Model.ManagementLogHistory>
    {
        protected override string DateColumn
        {
            get { return "EntryDate"; }
        }

        public IEnumerable<Model.ManagementLogHistory> Enumerate(Guid targetId, ElementType type, Guid baseId, Model.SortOrder order, int count)
        {
            return EnumerateOfTarget(targetId, type, baseId, order, count);
        }

        /// <summary>The entries between the dates at the level or above.</summary>
        public IEnumerable<Model.ManagementLogHistory> Enumerate(EventHistoryLevel level, DateTime maxDateTime, DateTime minDateTime, Model.SortOrder order)
        {
            return EnumerateBetween(maxDateTime, minDateTime, order).Where(h => LevelOf(h) >= (int)level).ToList();
        }

        private static int LevelOf(Model.ManagementLogHistory history)
        {
            EventHistoryLevel level;
            return Enum.TryParse(history.LogLevel, true, out level) ? (int)level : 0;
        }
    }

    /// <summary>TBL_MachineAccessHistory: the revisions of each machine's use, kept for charging.</summary>
    public class MachineAccessHistory : TableDaoBase<Model.MachineAccessHistory>
    {
        internal override Adapter.ElementTableAdapterBase<Model.MachineAccessHistory> CreateAdapter()
        {
            return new Adapter.MachineAccessHistoryTableAdapters.TBL_MachineAccessHistoryTableAdapter(Session);
        }

        /// <summary>The revisions of the machine, newest first, under its identifier (011 reads the
        /// newest).</summary>
        public Dictionary<Guid, List<Model.MachineAccessHistoryDetail>> EnumerateAll(Guid machineId)
        {
            var details = new List<Model.MachineAccessHistoryDetail>();
            foreach (Model.MachineAccessHistory history in Query("MachineId = @p0 ORDER BY Revision DESC", machineId))
            {
                details.Add(new Model.MachineAccessHistoryDetail { MachineAccessHistory = history });
            }
            return new Dictionary<Guid, List<Model.MachineAccessHistoryDetail>> { { machineId, details } };
        }

        /// <summary>Deletes the revisions that ended more than the number of days ago.</summary>
        public int Delete(int days)
        {
            return Command("DELETE FROM TBL_MachineAccessHistory WHERE RevisionEnd IS NOT NULL AND RevisionEnd < @p0", DateTime.Now.AddDays(-days)).ExecuteNonQuery();
        }

        /// <summary>Deletes the revisions that were charged.</summary>
        public int DeleteCharged()
        {
            return Command("DELETE FROM TBL_MachineAccessHistory WHERE Charged IS NOT NULL").ExecuteNonQuery();
        }

        /// <summary>Deletes the revisions of machines deleted more than the number of days ago.</summary>
        public int DeleteNoMachine(int days)
        {
            return Command("DELETE FROM TBL_MachineAccessHistory WHERE DeleteMachine IS NOT NULL AND DeleteMachine < @p0", DateTime.Now.AddDays(-days)).ExecuteNonQuery();
        }

        /// <summary>Deletes the revisions of the machines that no longer exist.</summary>
        public int DeleteNotAvailable()
        {
            return Command("DELETE FROM TBL_MachineAccessHistory WHERE DeleteMachine IS NOT NULL").ExecuteNonQuery();
        }

        /// <summary>Deletes every revision of a machine but its latest.</summary>
        public int DeleteOld()
        {
            return Command("DELETE FROM TBL_MachineAccessHistory WHERE Revision < (SELECT MAX(h.Revision) FROM TBL_MachineAccessHistory AS h WHERE h.MachineId = TBL_MachineAccessHistory.MachineId)").ExecuteNonQuery();
        }

        /// <summary>Counts of machines, histories and profiles, each in total, available and unavailable.</summary>
        public IEnumerable<Model.MachineHistorySummary> EnumerateSummary()
        {
            List<Model.MachineHistorySummary> summaries = new List<Model.MachineHistorySummary>();
            foreach (string[] kind in new[] { new[] { "Machine", "COUNT(DISTINCT MachineId)" }, new[] { "History", "COUNT(*)" }, new[] { "Profile", "COUNT(DISTINCT MachineProfileId)" } })
            {
                int available = Convert.ToInt32(Command(string.Format("SELECT {0} FROM TBL_MachineAccessHistory WHERE DeleteMachine IS NULL", kind[1])).ExecuteScalar());
                int unavailable = Convert.ToInt32(Command(string.Format("SELECT {0} FROM TBL_MachineAccessHistory WHERE DeleteMachine IS NOT NULL", kind[1])).ExecuteScalar());
                summaries.Add(new Model.MachineHistorySummary { Type = kind[0], Available = available, Unavailable = unavailable, Total = available + unavailable });
            }
            return summaries;
        }
    }
}
