using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.InstanceCache
{
    /// <summary>
    /// The events the listener accepted in the last hour, by the Uuid of their target, so that the
    /// policy analysis finds a target's compound events without reading the event history.
    /// </summary>
    public static class EventCache
    {
        private static readonly TimeSpan keep = TimeSpan.FromHours(1);
        private static readonly List<KeyValuePair<Guid, EventHistory>> events = new List<KeyValuePair<Guid, EventHistory>>();

        public static void Add(Guid uuid, EventHistory history)
        {
            lock (events)
            {
                events.RemoveAll(e => e.Value.AcceptDate < DateTime.UtcNow - keep);
                events.Add(new KeyValuePair<Guid, EventHistory>(uuid, history));
            }
        }

        /// <summary>The target's events accepted from one minute before the time on, oldest first.</summary>
        public static EventHistory[] GetEventHistory(Guid uuid, DateTime since)
        {
            lock (events)
            {
                return events.Where(e => e.Key == uuid && e.Value.AcceptDate >= since.AddMinutes(-1)).Select(e => e.Value).ToArray();
            }
        }
    }
}
