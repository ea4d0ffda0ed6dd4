/*
 * Gives each caller an ILogger that writes one line per call to System.Diagnostics.Trace.
 * GetLogger names the logger after the type's short name. Each level method passes its level text
 * to Write, which formats the message, optionally finds the calling method two frames up, and
 * writes timestamp, level, name, method and text as one line.
 */
using System;
using System.Diagnostics;

namespace ZenvoNor.Gui.Logger
{
    /// <summary>
    /// A console's log: format-style lines per level, written under the logger's name.
    /// </summary>
    public interface ILogger
    {
        /// <summary>Whether each line also names the calling method.</summary>
        bool OutputMethodName { get; set; }
        void Trace(string format, params object[] args);
        void Debug(string format, params object[] args);
        void Info(string format, params object[] args);
        void Warn(string format, params object[] args);
        void Error(string format, params object[] args);
        void Exception(Exception e, string format, params object[] args);
    }

    /// <summary>
    /// Hands out loggers that write to System.Diagnostics.Trace (its listeners decide where).
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// A single shared instance. GetLogger keeps no state, so each call returns a new logger.
        /// </summary>
        public static LogManager Default { get; } = new LogManager();

        public ILogger GetLogger(Type type)
        {
            return new TraceLogger(type.Name);
        }

        sealed class TraceLogger : ILogger
        {
            readonly string name;
            /// <summary>
            /// On by default, so every line costs a stack frame lookup unless it is switched off.
            /// </summary>
            public bool OutputMethodName { get; set; } = true;
            public TraceLogger(string name) { this.name = name; }

            public void Trace(string format, params object[] args) { Write("TRACE", format, args); }
            public void Debug(string format, params object[] args) { Write("DEBUG", format, args); }
            public void Info(string format, params object[] args) { Write("INFO", format, args); }
            public void Warn(string format, params object[] args) { Write("WARN", format, args); }
            public void Error(string format, params object[] args) { Write("ERROR", format, args); }
            public void Exception(Exception e, string format, params object[] args)
            {
                // Writes two lines: the message, then the exception's own text.
                Write("ERROR", format, args);
                // The exception is passed as the argument of "{0}", so braces inside its text are
                // not read as format items.
                Write("ERROR", "{0}", new object[] { e });
            }

            void Write(string level, string format, object[] args)
            {
                // With no args the format is written as is, so literal braces need no escaping.
                // With args, string.Format throws on a malformed format.
                var text = args == null || args.Length == 0 ? format : string.Format(format, args);
                // Frame 0 is Write, frame 1 the level method and frame 2 its caller. The false
                // argument skips file and line lookup.
                var method = OutputMethodName ? new StackFrame(2, false).GetMethod() : null;
                // "O" gives a round-trip timestamp. A line reads like "… INFO MainWindow.OnLoad:
                // text", without ".OnLoad" when method names are off.
                System.Diagnostics.Trace.WriteLine(string.Format("{0:O} {1} {2}{3}: {4}", DateTime.Now, level, name,
                    method == null ? "" : "." + method.Name, text));
            }
        }
    }
}
