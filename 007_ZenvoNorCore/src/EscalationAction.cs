using System;
using System.Diagnostics;
using SystemProvisioning;

namespace ZenvoNor.Core
{
    /// <summary>The escalations the core sends outside itself: an entry in the OS event log.</summary>
    public static class EscalationAction
    {
        private const string Source = "ZenvoNor";

        /// <summary>Writes the message to the OS application log under the event id; the frame is the job's step that asks for it, if any.</summary>
        public static void RequestEventLogEntry(ActionFrame frame, string message, EventLogEntryType type, int eventId)
        {
            try
            {
                if (!EventLog.SourceExists(Source))
                {
                    EventLog.CreateEventSource(Source, "Application");
                }
                EventLog.WriteEntry(Source, message, type, eventId);
            }
            catch (Exception e)
            {
                JobListener.Logger(DLevel.WARN, "event log entry " + eventId + " not written: " + e.Message);
            }
        }
    }
}
