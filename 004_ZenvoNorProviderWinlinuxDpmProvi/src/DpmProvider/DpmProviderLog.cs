/*
 * Writes the DPM provider's trace, error and manager lines to one shared debug log,
 * PvmDpmProvider.log, each tagged with the calling function's name. Begin and End bracket a
 * function at TRACE level, while Error and Exception write at ERROR level.
 */
using System;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.DpmProvider
{
    /// <summary>The DPM provider's debug log (PvmDpmProvider.log).</summary>
    internal static class DpmProviderLog
    {
        private static readonly DebugLog log = new DebugLog(null, ProcID.PROC_ID_Provider_Common, "PvmDpmProvider.log");

        public static void Begin(string function)
        {
            log.PutDebugLog(function, DLevel.TRACE, true, "Begin");
        }

        public static void End(string function)
        {
            log.PutDebugLog(function, DLevel.TRACE, true, "End");
        }

        public static void Error(string function, string message)
        {
            log.PutDebugLog(function, DLevel.ERROR, true, message);
        }

        public static void Manager(string function, Manager manager)
        {
            // Logs the manager's identifier, IP address and type, separated by spaces; the manager
            // must not be null.
            log.PutDebugLog(function, DLevel.INFO, true, "Manager: {0} {1} {2}", manager.Identifier, manager.IpAddress, manager.Type);
        }

        public static void Exception(string function, Exception e)
        {
            log.PutDebugLog(function, DLevel.ERROR, true, e.ToString());
        }
    }
}
