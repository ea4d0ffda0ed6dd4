/*
 * Holds the logic shared by the loggers. Each public call checks the level, formats the message,
 * finds the calling class and method on the stack, and hands the result to PutLogImpl, which
 * subclasses implement. One static lock spans all instances, so the several lines of an exception
 * or a dump stay together even when loggers of different subclasses write at once. Exceptions
 * raised while logging are swallowed, except thread aborts.
 */
using SystemProvisioning;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Logger
{
    /// <summary>
    /// The attribute is inherited and Find searches inherited attributes, so frames of this class
    /// and of every subclass are skipped when the caller is located.
    /// </summary>
    [LoggerAttribute]
    internal abstract class LoggerBase : ILogger
    {
        #region Enables method

        private static readonly object syncRoot = new object();
        private static readonly Regex LineHeaderRegex = new Regex("^", RegexOptions.Multiline);

        public abstract DLevel DebugLogLevel { get; }
        internal abstract void PutLogImpl(string className, string methodName, DLevel level, string message);

        #endregion

        #region ILoggerの実装

        /// <summary>
        /// A message is written only when its level is at or below DebugLogLevel in DLevel's order.
        /// </summary>
        public bool Enabled(DLevel level)
        {
            return level <= DebugLogLevel;
        }

        public void Error(string format, params object[] args)
        {
            SyncPutLog(DLevel.ERROR, 1, format, args);
        }

        public void Warn(string format, params object[] args)
        {
            SyncPutLog(DLevel.WARN, 1, format, args);
        }

        public void Info(string format, params object[] args)
        {
            SyncPutLog(DLevel.INFO, 1, format, args);
        }

        public void Trace(string format, params object[] args)
        {
            SyncPutLog(DLevel.TRACE, 1, format, args);
        }

        public void Debug(string format, params object[] args)
        {
            SyncPutLog(DLevel.DEBUG, 1, format, args);
        }

        /// <summary>
        /// Writes the message, then up to three exceptions of the inner-exception chain, each
        /// indented two more spaces. With a chain four deep, the outer exception and the next two
        /// are written in full, and the third is followed by a snip marker in place of its inner
        /// exception.
        /// </summary>
        public void Exception(Exception e, string format, params object[] args)
        {
            const DLevel level = DLevel.ERROR;
            if (!Enabled(level)) return;

            const int depth = 1;

            lock (syncRoot)
            {
                PutLog(level, depth, format, args);
                if (e == null) return;
                const int MAX = 3;
                for (int f = 0; f < MAX; f++)
                {
                    string indent = new string(' ', f * 2);
                    PutLog(level, depth, indent + "Type       : {0}", e.GetType().Name);
                    PutLog(level, depth, indent + "Source     : {0}", e.Source);
                    PutLog(level, depth, indent + "Message    : {0}", e.Message);
                    if (e.StackTrace != null)
                    {
                        PutLog(level, depth, indent + "StackTrace :");
                        // Each stack-trace line is trimmed, which also drops the carriage return
                        // left behind by splitting on line feeds.
                        foreach (string s in e.StackTrace.Split('\n'))
                        {
                            PutLog(level, depth, indent + "  {0}", s.Trim());
                        }
                    }
                    if (e.InnerException == null) return;
                    PutLog(level, depth, indent + "InnerException :");
                    if (f + 1 < MAX)
                    {
                        e = e.InnerException;
                    }
                    else
                    {
                        PutLog(level, depth, indent + "  <Snip InnerException details>");
                        return;
                    }
                }
            }
        }

        public void DebugDump(object obj, string format, params object[] args)
        {
            if (!Config.Default.EnableDebugDump) return;
            DumpImpl(obj, DLevel.DEBUG, 1, format, args);
        }

        public void Dump(object obj, string format, params object[] args)
        {
            DumpImpl(obj, DLevel.TRACE, 1, format, args);
        }

        public void Dump(object obj, DLevel level, string format, params object[] args)
        {
            DumpImpl(obj, level, 1, format, args);
        }

        private void DumpImpl(object obj, DLevel level, int frameDepth, string format, params object[] args)
        {
            if (!Enabled(level)) return;

            lock (syncRoot)
            {
                try
                {
                    // With no arguments the format string is used as-is, so braces in it are never
                    // treated as placeholders.
                    var message = args.Length == 0 ? format : string.Format(format, args);
                    var dump = ObjectDumper.DumpToString(obj).TrimEnd('\r', '\n');
                    // The regex puts a tab at the start of every line of the dump. Trimming
                    // trailing line breaks first avoids a lone tab after the last line, so A: 1
                    // and B: 2 become two tab-indented lines under the message.
                    PutLog(level, frameDepth + 1, "{0}\n{1}", message, LineHeaderRegex.Replace(dump, "\t"));
                }
                catch (Exception)
                {
                    // ログを出力しようとして例外が発生しても何もできないので何もしない
                }
            }
        }

        private void SyncPutLog(DLevel level, int frameDepth, string format, params object[] args)
        {
            if (!Enabled(level)) return;

            lock (syncRoot)
            {
                PutLog(level, frameDepth + 1, format, args);
            }
        }

        private void PutLog(DLevel level, int frameDepth, string format, params object[] args)
        {
            if (!Enabled(level)) return;

            try
            {
                MethodBase me = GetMethod(frameDepth + 1);
                string className = me == null ? string.Empty : me.DeclaringType.Name;
                string methodName = me == null ? string.Empty : me.Name;
                string message = args.Length == 0 ? format : string.Format(format, args);
                PutLogImpl(className, methodName, level, message);
            }
            catch (ThreadAbortException)
            {
                // A thread abort is passed on; every other failure while writing the line is
                // dropped.
                throw;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts frameDepth + 1 frames up, since each logging layer adds one to the depth, and
        /// keeps climbing while the frame's method or its declaring type carries LoggerAttribute.
        /// Calls made from marked classes such as LoggerLogic are therefore reported under their
        /// own caller. Any failure during the walk, other than a thread abort, returns null, which
        /// PutLog turns into empty class and method names.
        /// </summary>
        internal MethodBase GetMethod(int frameDepth)
        {
            try
            {
                int n = frameDepth + 1;
                StackFrame stackFrame;
                MethodBase methodBase;
                while (true)
                {
                    stackFrame = new StackFrame(n);
                    methodBase = stackFrame.GetMethod();
                    if (!IsLoggerMethod(methodBase)) break;
                    n++;
                }
                return methodBase;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch
            {
            }
            return null;
        }

        private bool IsLoggerMethod(MethodBase m)
        {
            return LoggerAttribute.Find(m) != null || LoggerAttribute.Find(m.DeclaringType) != null;
        }

        #endregion
    }
}
