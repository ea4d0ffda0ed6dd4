using System;
using System.Diagnostics;
using System.Globalization;
using ZenvoNor;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// The command line's log: the debug log (log/ssc/ssc1.log beside the program) and the console.
    /// StartMessage/CompleteMessage trace the calling method into the debug log.
    /// </summary>
    internal class Logger
    {
        private const string DefaultCaption = "ssc";

        private static readonly DebugLog debugLog = new DebugLog(null, ProcID.PROCID_COM, "ssc%d.log", "ssc");

        /// <summary>Writes "Start" and the calling method to the debug log.</summary>
        public void StartMessage()
        {
            DebugLogging("Start " + CallerName(), DefaultCaption);
        }

        /// <summary>Writes "Complete" and the calling method to the debug log.</summary>
        public void CompleteMessage()
        {
            DebugLogging("Complete " + CallerName(), DefaultCaption);
        }

        /// <summary>Writes a line to the console and to the debug log.</summary>
        public void ConsoleWriteLine(string format, params object[] args)
        {
            string message = (args == null || args.Length == 0)
                ? format
                : string.Format(CultureInfo.CurrentCulture, format, args);
            Console.WriteLine(message);
            DebugLogging(message, DefaultCaption);
        }

        public static void DebugLogging(string message)
        {
            DebugLogging(message, DefaultCaption);
        }

        public static void DebugLogging(string message, string caption)
        {
            try
            {
                debugLog.PutDebugLog(caption, LogLevel.TRACE, true, message);
            }
            catch (System.IO.IOException)
            {
                // The debug log never stops a command.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private static string CallerName()
        {
            var method = new StackFrame(2, false).GetMethod();
            return method == null ? string.Empty : method.DeclaringType.Name + "." + method.Name;
        }
    }
}
