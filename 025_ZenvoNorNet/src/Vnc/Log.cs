/*
 * Routes the VNC library's log calls to whatever ILogger is set in Logger, and silently drops them
 * while it is null. Every level method and Write call Put. Put looks two stack frames up to name
 * the calling method as "Type.Method", turns each message into a string (null becomes an empty
 * string) and passes the level, that name and the strings to the logger.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenvoNor.Util.Log;

namespace ZenvoNor.Net.Vnc
{
	/// <summary>
	/// The VNC library's log: each call goes to <see cref="Logger"/> (nothing when it is null)
	/// under the calling method's name.
	/// </summary>
	public static class Log
	{
		public static ILogger Logger { get; set; }

		public static void Trace(params object[] messages) { Put(Loglevel.Trace, messages); }
		public static void Debug(params object[] messages) { Put(Loglevel.Debug, messages); }
		public static void Info(params object[] messages) { Put(Loglevel.Info, messages); }
		public static void Warn(params object[] messages) { Put(Loglevel.Warn, messages); }
		public static void Error(params object[] messages) { Put(Loglevel.Error, messages); }

		/// <summary>
		/// string.Format runs before Put, so the formatting cost is paid and a bad format throws
		/// even when Logger is null.
		/// </summary>
		public static void TraceFormat(string format, params object[] args) { Put(Loglevel.Trace, string.Format(format, args)); }
		public static void DebugFormat(string format, params object[] args) { Put(Loglevel.Debug, string.Format(format, args)); }
		public static void InfoFormat(string format, params object[] args) { Put(Loglevel.Info, string.Format(format, args)); }

		public static void Write(Loglevel level, params object[] messages) { Put(level, messages); }

		/// <summary>
		/// NoInlining keeps Put as its own frame. For Foo.Bar → Log.Info → Put, frame 0 is Put,
		/// frame 1 is Info and frame 2 is Foo.Bar.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static void Put(Loglevel level, params object[] messages)
		{
			// Logger is copied into a local once, so a change to it from another thread cannot
			// cause a null call between the check and the write.
			var logger = Logger;
			if (logger == null)
				return;
			var method = new StackFrame(2, false).GetMethod();
			var name = method == null ? string.Empty : method.DeclaringType.Name + "." + method.Name;
			logger.Write(level, name, messages.Select(e => e == null ? string.Empty : e.ToString()).ToArray());
		}
	}
}
