/*
 * Writes log lines through one static DebugLog shared by all instances, with the method name
 * placed before the message. The active level is read from that same log object.
 */
using SystemProvisioning;

namespace ZenvoNor.WebConnector.Logger
{
    internal class PvmLogger : LoggerBase
    {
        private const string LogFileName = "WebConnector%d.log";

        private static readonly DebugLog Logger = new DebugLog(null, ProcID.WebConnector, LogFileName, null);

        public override DLevel DebugLogLevel => ((pvmLogger)Logger).DebugLogLevel;

        internal override void PutLogImpl(string className, string methodName, DLevel level, string message)
        {
            Logger.PutDebugLog(className, level, true, "{0} : {1}", methodName, message);
        }

    }
}
