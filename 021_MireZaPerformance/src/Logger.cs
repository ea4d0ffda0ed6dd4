/*
 * Writes timestamped, thread-tagged trace lines through System.Diagnostics.Trace into one
 * append-mode log file, and moves that file to a single backup once it grows past a size limit.
 * Start must run first. It records the paths and the limit and opens the file, and until opening
 * succeeds LogStatus stays false, so every write is skipped. Each write takes the lock on
 * typeof(Logger) and builds a line from a header, an optional call-depth marker and the formatted
 * text, then checks the file size. The TRACE symbol keeps the Trace calls in this file compiled
 * in.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace MireZa.Performance
{
    /// <summary>
    /// Writes trace messages to the log file.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// The stream and listener are created together in StartLogging and closed together in
        /// StopLogging; each rotation replaces both.
        /// </summary>
        private static FileStream _logStream;
        private static TextWriterTraceListener _textListener;
        private static string _logFileName;
        private static string _backupLogFileName;
        /// <summary>
        /// Size in bytes above which CheckFileSize rotates the file; a file of exactly this size is
        /// kept.
        /// </summary>
        private static uint _maxLogFileSize;

        /// <summary>
        /// Whether logging is active.
        /// </summary>
        public static bool LogStatus = false;

        /// <summary>
        /// Call depth shared by all threads, so entry and exit lines from concurrent threads move
        /// the same indent.
        /// </summary>
        private static int _Indent = 0;
        private static object _IndentLock = new object();

        /// <summary>
        /// Open the log file and attach it to the trace listeners.
        /// </summary>
        private static void StartLogging()
        {
            // Any failure while opening the file leaves LogStatus false, so later writes are
            // dropped instead of throwing.
            try
            {
                lock (typeof(Logger))
                {
                    _logStream = new FileStream(_logFileName, FileMode.Append);
                    _textListener = new TextWriterTraceListener(_logStream);
                    Trace.Listeners.Add(_textListener);
                    // AutoFlush flushes each line as it is written, so the file length read in
                    // CheckFileSize includes the line just written.
                    Trace.AutoFlush = true;
                    LogStatus = true;
                }
            }
            catch
            {
                LogStatus = false;
            }
        }

        /// <summary>
        /// Start logging.
        /// </summary>
        /// <param name="logFileName">log file name</param>
        /// <param name="backupLogFileName">backup log file name</param>
        /// <param name="maxLogFileSize">maximum size of the log file</param>
        public static void Start(string logFileName, string backupLogFileName, uint maxLogFileSize)
        {
            // Start holds the lock across StartLogging; the lock is reentrant on the same thread,
            // so the nested lock there does not block.
            lock (typeof(Logger))
            {
                _logFileName = logFileName;
                _backupLogFileName = backupLogFileName;
                _maxLogFileSize = maxLogFileSize;
                StartLogging();
            }
        }

        /// <summary>
        /// Detach and close the log file.
        /// </summary>
        private static void StopLogging()
        {
            lock (typeof(Logger))
            {
                // Skipped when opening failed, because then the listener and stream were never
                // created.
                if (LogStatus)
                {
                    Trace.Flush();
                    Trace.Listeners.Remove(_textListener);
                    _textListener.Close();
                    _logStream.Close();
                }
            }
        }

        /// <summary>
        /// End logging.
        /// </summary>
        public static void End()
        {
            try
            {
                // Exceptions from closing are swallowed, so a failing close never escapes into a
                // caller's finally block or into rotation.
                StopLogging();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Write a message and its trace.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="traceMessage">trace message</param>
        public static void TraceWriteLine(string message, string traceMessage)
        {
            lock (typeof(Logger))
            {
                if (LogStatus)
                {
                    string logString = GetLogHeader();
                    if (message != null)
                    {
                        logString += message;
                    }
                    if (traceMessage != null)
                    {
                        // The second part goes on its own line; Main passes an exception message
                        // here with its stack trace.
                        logString = logString + "\n" + traceMessage;
                    }
                    Trace.WriteLine(logString);
                    // The size check follows every write, so rotation is attempted right after the
                    // line that crosses the limit.
                    CheckFileSize();
                }
            }
        }

        /// <summary>
        /// Write a trace line.
        /// </summary>
        /// <param name="inflg">true on entering a method, false on leaving it, null otherwise</param>
        /// <param name="methodName">method name</param>
        /// <param name="format">string format</param>
        /// <param name="values">string format args</param>
        public static void TraceWriteLine(bool? inflg, string methodName, string format = null, params object[] values)
        {
            lock (typeof(Logger))
            {
                if (LogStatus)
                {
                    string logString = GetLogString(inflg, methodName, format, values);
                    Trace.WriteLine(logString);
                    CheckFileSize();
                }
            }
        }

        /// <summary>
        /// Line layout is the header, then the depth marker only when inflg has a value, then the
        /// method name, then the formatted text; null parts are left out.
        /// </summary>
        private static string GetLogString(bool? inflg, string methodName, string format, params object[] values)
        {
            string logString = GetLogHeader();
            if (inflg.HasValue)
            {
                logString += GetIndentString(inflg.Value);
            }
            if (methodName != null)
            {
                logString += methodName;
            }
            logString += GetFormatString(format, values);
            return logString;
        }

        /// <summary>
        /// Move the log file to the backup file when it grows too large.
        /// </summary>
        private static void CheckFileSize()
        {
            FileInfo logFile = new FileInfo(_logFileName);
            FileInfo backupFile = new FileInfo(_backupLogFileName);
            // With a 1048576-byte limit, a 1048577-byte file rotates, while a missing file or one
            // exactly at the limit returns at once.
            if (!logFile.Exists || logFile.Length <= _maxLogFileSize)
            {
                return;
            }

            // Up to three delete attempts, 500 ms apart; if all three fail, rotation is abandoned
            // and writing continues in the current file, which stays open.
            for (int retry = 0; ; retry++)
            {
                try
                {
                    if (backupFile.Exists)
                    {
                        backupFile.Delete();
                    }
                    break;
                }
                catch
                {
                    if (retry >= 2)
                    {
                        return;
                    }
                    Thread.Sleep(500);
                }
            }

            // The file is closed before MoveTo because the stream opened by StartLogging still
            // holds it.
            End();

            for (int retry = 0; ; retry++)
            {
                try
                {
                    // MoveTo needs the backup name to be free, which is why the old backup was
                    // deleted first. A relative backup name resolves against the process's current
                    // directory.
                    logFile.MoveTo(_backupLogFileName);
                    break;
                }
                catch
                {
                    if (retry >= 2)
                    {
                        // If the move fails three times, logging is reopened on the unrotated
                        // file.
                        break;
                    }
                    Thread.Sleep(500);
                }
            }

            // FileMode.Append creates a new empty file when the move succeeded; this runs while
            // the caller still holds the lock.
            StartLogging();
        }

        private static string GetLogHeader()
        {
            // The thread id is padded to six digits, so thread 7 gives " [000007] "; the date
            // format comes from the resources.
            return DateTime.Now.ToString(CommandStr.LoggingTimeFormatString) + Thread.CurrentThread.ManagedThreadId.ToString(" [000000] ");
        }

        private static string GetIndentString(bool inflg)
        {
            StringBuilder indent = new StringBuilder();
            lock (_IndentLock)
            {
                // On exit the depth is decremented before the prefix is built, so an exit line
                // lines up with its entry: enter A gives ">:", enter B gives "-->:", leave B gives
                // "--<:", leave A gives "<:".
                if (!inflg) _Indent--;
                for (int i = 0; i < _Indent; i++) indent.Append("--");
                if (inflg)
                {
                    _Indent++;
                    indent.Append(">:");
                }
                else
                {
                    indent.Append("<:");
                }
            }
            return indent.ToString();
        }

        private static string GetFormatString(string format, params object[] values)
        {
            string result = null;
            // A null format gives an empty string. With no values the format is returned
            // unformatted, so any braces in it are printed as they are.
            if (format == null)
            {
                result = string.Empty;
            }
            else if (values == null || values.Length == 0)
            {
                result = format;
            }
            else
            {
                try
                {
                    result = string.Format(format, values);
                }
                catch
                {
                    // When string.Format throws, for example on "x{1}" with one value 5, the raw
                    // format is kept and each value is appended, giving "x{1};arg0=5".
                    result = format;
                    for (int i = 0; i < values.Length; i++)
                    {
                        result += string.Format(";arg{0}={1}", i, values[i]);
                    }
                }
            }
            return result;
        }
    }
}
