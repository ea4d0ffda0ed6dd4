/*
 * Logging contract built on the DLevel type from SystemProvisioning: a level query, format-string
 * methods for each severity, exception logging, and dumps of whole objects.
 */
using SystemProvisioning;
using System.Diagnostics;

namespace ZenvoNor.WebConnector.Logger
{
    public interface ILogger
    {
        DLevel DebugLogLevel { get; }
        /// <summary>
        /// Lets callers test a level before building arguments for Debug or Dump.
        /// </summary>
        bool Enabled(DLevel level);

        void Error(string format, params object[] args);
        void Warn(string format, params object[] args);
        void Info(string format, params object[] args);
        void Trace(string format, params object[] args);
        void Debug(string format, params object[] args);
        void Exception(System.Exception e, string format, params object[] args);

        /// <summary>
        /// DebugDump and both Dump overloads take the object to write plus a format string; the
        /// last Dump also takes an explicit DLevel.
        /// </summary>
        void DebugDump(object obj, string format, params object[] args);
        void Dump(object obj, string format, params object[] args);
        void Dump(object obj, DLevel level, string format, params object[] args);
    }
}
