using System;
using System.Collections;
namespace MireZa.Performance {

    /// <summary>
    /// Reads collected or summary data of the condition set by InitCondition (the service's
    /// reader: the oldest and latest times can be bounded by a time).
    /// </summary>
    public interface IRMPfmDataReader {
        void InitCondition(PfmDataCondition con);
        Nullable<TimeSpan> SummaryInterval { get; }
        Nullable<DateTime> GetOldestDataTime();
        Nullable<DateTime> GetOldestDataTime(DateTime end);
        Nullable<DateTime> GetLatestDataTime();
        Nullable<DateTime> GetLatestDataTime(DateTime time);
        IList ReadByList(DateTime start, DateTime end);
        IDictionary ReadByDictionary(DateTime start, DateTime end);
        void Close();
    }
}
