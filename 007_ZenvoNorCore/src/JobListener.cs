/*
 * Writes the core's job log lines through one shared DebugLog, each tagged with the source name
 * JobListener.
 */
using System;
using SystemProvisioning;

namespace ZenvoNor.Core
{
    /// <summary>The debug log of the core's job side (JobListener1.log).</summary>
    public static class JobListener
    {
        /// <summary>
        /// If this constructor throws, every later use of the class fails with
        /// TypeInitializationException.
        /// </summary>
        private static readonly DebugLog log = new DebugLog(null, ProcID.PROC_ID_EventManager, "JobListener%d.log", null);

        public static void Logger(DLevel level, string message)
        {
            log.PutDebugLog("JobListener", level, true, message);
        }

        public static void LoggerOfException(Exception exception)
        {
            // Logs at ERROR the full ToString text, which carries the type, message and stack
            // trace.
            log.PutDebugLog("JobListener", DLevel.ERROR, true, exception.ToString());
        }
    }
}
