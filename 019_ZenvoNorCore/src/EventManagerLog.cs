using System;
using System.Net;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Core
{
    /// <summary>
    /// The SNMP trap manager's logs: its debug log (EventManager%d.log) and the operation log,
    /// the configuration DB's management log that the operator reads.
    /// </summary>
    internal static class EventManagerLog
    {
        private static readonly DebugLog log = new DebugLog(null, ProcID.PROC_ID_EventManager, "EventManager%d.log", null);

        internal static void DebugLog(string source, DLevel level, string message)
        {
            log.PutDebugLog(source, level, true, message);
        }

        internal static void ExceptionLog(string source, DLevel level, Exception exception)
        {
            log.PutDebugLog(source, level, true, exception.ToString());
        }

        internal static void OperationLog(SNMPTrap trap, string message, EventHistoryProviderIdType providerId)
        {
            OperationLog(trap, message, providerId, EventHistoryLevel.Information);
        }

        /// <summary>
        /// Writes one line of the management log about the trap's sender; a failure to write it is
        /// only put to the debug log.
        /// </summary>
        internal static void OperationLog(SNMPTrap trap, string message, EventHistoryProviderIdType providerId, EventHistoryLevel level)
        {
            try
            {
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    var history = new Model.ManagementLogHistory();
                    history.EntryDate = DateTime.Now;
                    history.LogLevel = level.ToString();
                    history.Message = message;
                    history.TargetInformation = providerId.ToString();
                    history.TargetIPAddress = trap.AgentAddress == null ? null : trap.AgentAddress.ToString();
                    transaction.GetDao<ConfigurationManagement.Dao.ManagementLogHistory>().Create(history);
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                ExceptionLog("EML.OperationLog", DLevel.ERROR, ex);
            }
        }

        /// <summary>
        /// A trap that stands for the manager itself in the operation log (no sender).
        /// </summary>
        internal static SNMPTrap makeTrapModelForOperationLog()
        {
            return new SNMPTrap { AgentAddress = IPAddress.Loopback, SourceAddress = IPAddress.Loopback };
        }
    }
}
