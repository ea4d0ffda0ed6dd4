/*
 * Writes the iSM CLI's error and detail traces to one shared debug log. Writes are serialized by
 * locking the log object, and any failure to write is swallowed, so tracing never throws to the
 * caller.
 */
using System;
using SystemProvisioning;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>The iSM CLI's trace: the storage provider's debug log (PvmiSMCLI.log).</summary>
    internal static class iSMCLILog
    {
        private static readonly DebugLog log = new DebugLog(null, ProcID.StorageProvider, "PvmiSMCLI.log");

        public static void TraceError(string name, string message)
        {
            TraceError(name, message, null);
        }

        public static void TraceError(string name, string message, Exception e)
        {
            // When an exception is given, its ToString text follows the message on a new line.
            Put(name, DLevel.ERROR, e == null ? message : message + Environment.NewLine + e);
        }

        public static void TraceDetail(string name, string message)
        {
            Put(name, DLevel.DEBUG, message);
        }

        private static void Put(string name, DLevel level, string message)
        {
            try
            {
                lock (log)
                {
                    log.PutDebugLog(name, level, true, message);
                }
            }
            catch
            {
            }
        }
    }
}
