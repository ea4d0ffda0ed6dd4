/*
 * Writes the Hyper-V provider's log lines through one shared DebugLog, with a ready Logger for
 * each level. Log formats the message, finds the calling method one stack frame up, and prefixes
 * the level, class and method. A missing log or any failure drops the line silently.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using SystemProvisioning;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>The levels of the Hyper-V provider's debug log.</summary>
    public enum DLevel
    {
        Error,
        Warning,
        Information,
        Trace,
        Debug,
        TraceAll,
    }

    /// <summary>
    /// The Hyper-V provider's debug log (HyperVProvider.log): one logger a level, each line naming
    /// the class and method that wrote it.
    /// </summary>
    internal class Logger
    {
        /// <summary>
        /// Built once at type initialization. It is null when the DebugLog constructor throws,
        /// which makes every Log call return at once.
        /// </summary>
        private static readonly DebugLog log = CreateLog();

        public static readonly Logger Error = new Logger(DLevel.Error);
        public static readonly Logger Warning = new Logger(DLevel.Warning);
        public static readonly Logger Info = new Logger(DLevel.Information);
        public static readonly Logger Trace = new Logger(DLevel.Trace);
        public static readonly Logger Debug = new Logger(DLevel.Debug);
        public static readonly Logger TraceAll = new Logger(DLevel.TraceAll);

        private readonly DLevel level;

        public Logger(DLevel level)
        {
            this.level = level;
        }

        private static DebugLog CreateLog()
        {
            try
            {
                return new DebugLog(null, ProcID.PROC_ID_Provider_Common, "HyperVProvider%d.log", null);
            }
            catch
            {
                // Without a log file the provider still runs; its lines are dropped.
                return null;
            }
        }

        public void Log(string format, params object[] args)
        {
            if (log == null)
            {
                return;
            }
            try
            {
                // Frame 1 is whoever called Log, so a wrapper around Log would be named here
                // instead of its caller.
                MethodBase caller = new StackFrame(1).GetMethod();
                string source = caller.DeclaringType == null ? "" : caller.DeclaringType.Name;
                // With no arguments the text is used as it is, so braces in it need no doubling.
                string message = args == null || args.Length == 0 ? format : string.Format(format, args);
                // The message goes in as the argument to "{0}", so its braces are not parsed
                // again. For example, an Info call from a method Start of HyperVVM writes
                // "[Information] HyperVVM.Start : text".
                log.PutDebugLog(source, ToDLevel(level), true, "{0}", string.Format("[{0}] {1}.{2} : {3}", level, source, caller.Name, message));
            }
            catch
            {
                // do nothing
            }
        }

        private static SystemProvisioning.DLevel ToDLevel(DLevel level)
        {
            switch (level)
            {
                case DLevel.Error: return SystemProvisioning.DLevel.ERROR;
                case DLevel.Warning: return SystemProvisioning.DLevel.WARN;
                case DLevel.Information: return SystemProvisioning.DLevel.INFO;
                case DLevel.Trace: return SystemProvisioning.DLevel.TRACE;
                case DLevel.Debug: return SystemProvisioning.DLevel.DEBUG;
                // TraceAll and any unlisted value map to VERBOSE.
                default: return SystemProvisioning.DLevel.VERBOSE;
            }
        }
    }
}
