using System;
using SystemProvisioning;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// One level of the VMware provider's debug log ("VMwareProvider1.log"): each call writes one
    /// line at this level, and Log returns the message so that it can be thrown on.
    /// </summary>
    public class LoggerAdapter
    {
        private static readonly object LogLock = new object();
        private static DebugLog debugLog;
        private readonly DLevel level;

        internal LoggerAdapter(DLevel level)
        {
            this.level = level;
        }

        private static DebugLog DebugLog
        {
            get
            {
                lock (LogLock)
                {
                    if (debugLog == null)
                    {
                        debugLog = new DebugLog(null, ProcID.PROC_ID_Provider_Common, "VMwareProvider%d.log", null);
                        debugLog.DebugLogLevel = DLevel.DEBUG;
                    }
                    return debugLog;
                }
            }
        }

        public string Log(string message)
        {
            try
            {
                DLevel shifted = (DLevel)System.Math.Min((int)this.level + Logger.LevelShift.Current, (int)DLevel.VERBOSE);
                DebugLog.PutDebugLog("VMwareProvider", shifted, true, "{0}", message);
            }
            catch (Exception)
            {
                // The log is not the operation: a log that cannot be written is left.
            }
            return message;
        }

        public string Log(string format, params object[] args)
        {
            return this.Log(string.Format(format, args));
        }

        public void Trace1(string format, params object[] args) { this.Log(format, args); }
        public void Trace5(string format, params object[] args) { this.Log(format, args); }
        public void Error(string message) { this.Log(message); }
        public void Exception(Exception ex) { this.Log(ex.ToString()); }

        /// <summary>
        /// Logs the failure and throws it.
        /// </summary>
        public void Fail(string message)
        {
            throw new OperationInternalException(this.Log(message));
        }

        public void AssertNotNull(object value, string name)
        {
            if (value == null)
            {
                this.Fail(name + " is null");
            }
        }
    }
}
