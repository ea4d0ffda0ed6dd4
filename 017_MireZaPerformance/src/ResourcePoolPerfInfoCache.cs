/*
 * Holds the latest resource-pool compound data per identifier in a process-wide static dictionary
 * guarded by one lock object. Update stores or replaces an entry under the lock. Query returns an
 * entry only if its Time falls in a window of length interval, starting at the time
 * RmTime.CorrectedTime derives from the current UTC time. Otherwise it returns null, so the caller
 * has to fetch fresh data. ResourcePoolCompoundData pairs the compound with that Time, which
 * defaults to DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenvoNor.Model;
using MireZa.Performance;

namespace MireZa.Performance
{
    public class ResourcePoolPerfInfoCache
    {
        /// <summary>
        /// This dictionary is shared by all threads and callers. Every read and write below goes
        /// through the lock on obj.
        /// </summary>
        private static Dictionary<Guid, ResourcePoolCompoundData> ResourcePoolList = new Dictionary<Guid, ResourcePoolCompoundData>() ;
        private static object obj = new object();

        public static ResourcePoolCompoundData Query(Guid id, TimeSpan interval)
        {
            ServiceRegistry.Service.WriteTrace("ResourcePoolPerfInfoCache.Query", true, TraceLevel.Verbose);
            try
            {
                lock (obj)
                {
                    // An unknown identifier is a normal miss and returns null after a verbose log
                    // line.
                    if (!ResourcePoolList.ContainsKey(id))
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Identifier : {0} is not found.", id.ToString());
                        return null;
                    }
                    // The window is half-open, [fromTime, fromTime + interval). With fromTime T
                    // and a five-minute interval, an entry timed T + 4 minutes is returned, while
                    // one timed exactly T + 5 minutes or before T gives null.
                    DateTime fromTime = RmTime.CorrectedTime(DateTime.MinValue, DateTime.UtcNow, interval );
                    DateTime endTime = fromTime + interval;
                    DateTime getTime = ResourcePoolList[id].Time;
                    // An entry still holding the default DateTime.MinValue time falls before any
                    // later fromTime, so it reads as expired.
                    if (fromTime > getTime || getTime >= endTime)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Identifier : {0} is found. But GetTime is expired. ResourcePoolCompoundData.Time : {1} "
                            , id.ToString(), ResourcePoolList[id].Time);
                        return null;
                    }
                    return ResourcePoolList[id];
                }
            }
            finally
            {
                 // The finally block writes the exit trace on every path, including both early
                 // null returns.
                 ServiceRegistry.Service.WriteTrace("ResourcePoolCompoundDictionary.Query", false, TraceLevel.Verbose);
            }
        }

        public static void Update(Guid id, ResourcePoolCompoundData data)
        {
            ServiceRegistry.Service.WriteTrace("ResourcePoolPerfInfoCache.Update", true, TraceLevel.Verbose);
            lock (obj)
            {
                // The indexer assignment inserts or overwrites, so updating an existing identifier
                // replaces its data instead of throwing on a duplicate key.
                ResourcePoolList[id] = data;
            }
            ServiceRegistry.Service.WriteTrace("ResourcePoolPerfInfoCache.Update", false, TraceLevel.Verbose);
        }
    }

    public class ResourcePoolCompoundData
    {
        public ResourcePoolCompound ResourcePoolCompound;
        /// <summary>
        /// Until a caller sets it, Time holds DateTime.MinValue, which Query treats as outside the
        /// current window.
        /// </summary>
        public DateTime Time = DateTime.MinValue;
    }
}
