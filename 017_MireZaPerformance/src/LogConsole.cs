/*
 * Writes service log lines to a rotating log file through Logger and, when the debug console is
 * on, forwards the same text to every registered remote console over .NET Remoting. The
 * constructor opens the log right away and End closes it, so End must be the last call. A failure
 * to start or write the file sets _IsError, which stops later file writes but not console
 * forwarding. Failures are reported through ServiceRegistry.Service.Notify and are not thrown.
 * Console URIs sit in one list guarded by lock(this), and a console that fails with a network or
 * remoting error is dropped from that list.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Net.Sockets;

namespace MireZa.Performance
{
	public class LogConsole : MarshalByRefObject
	{
		private bool _UseDebugConsole;
		private string _DebugLogFileName;
		private uint _DebugLogFileMaxSize;
		private TraceLevel _DebugLogLevel;
		private uint _DebugLogFileMaxCount;
		/// <summary>
		/// Base URIs of remote consoles, each extended with a fixed path in WriteLineUri.
		/// Duplicates are kept, and Remove drops only the first match.
		/// </summary>
		private ArrayList _ConsoleUris;
		/// <summary>
		/// Once set, nothing in this class clears it, so file logging stays off for the life of the
		/// object.
		/// </summary>
		private bool _IsError;

		/// <summary>
		/// Hidden so an instance can only be built from InitializedData.
		/// </summary>
		private LogConsole()
		{
		}

		public LogConsole(InitializedData data)
		{
			_UseDebugConsole = data.UseDebugConsole;
			_DebugLogFileName = data.DebugLogFileName;
			// 1024*1024*1024 = 1,073,741,824 bytes, so each file can reach 1 GiB. The level and
			// file count below are fixed here and are not read from data.
			_DebugLogFileMaxSize = 1024 * 1024 * 1024;
			_DebugLogLevel = TraceLevel.Verbose;
			_DebugLogFileMaxCount = 1000;
			_ConsoleUris = new ArrayList();
			Init();
		}

		private void Init()
		{
			try
			{
				string logPath = CommonSettingUtility.GetLogPath();
				// The file path is the log directory and the configured file name joined by a
				// backslash. If this throws, _IsError is set and the start banner below is
				// skipped.
				Logger.StartLogging(logPath + "\\" + _DebugLogFileName, _DebugLogFileMaxSize, _DebugLogLevel, _DebugLogFileMaxCount);
			}
			catch (Exception e)
			{
				_IsError = true;
				ServiceRegistry.Service.Notify((int)EventLogEntryID.FailedStartLogViaErrorMessage, e.Message);
			}
			try
			{
				if (!_IsError)
					Logger.TraceWriteLine(String.Format("********** Start Logging [Version:{2}] [Time:{0}] [Level:{1}] **********",
													DateTime.Now.ToString(RmServer.LoggingTimeFormatString),
													_DebugLogLevel,
													Application.ProductVersion));
			}
			catch (Exception e)
			{
				_IsError = true;
				ServiceRegistry.Service.Notify((int)EventLogEntryID.FailedWriteLogViaErrorMessage, e.Message);
			}
		}
		public void End()
		{
			try
			{
				if (!_IsError)
					Logger.TraceWriteLine(String.Format("********** Stop Logging [Version:{1}] [Time:{0}] **********",
													DateTime.Now.ToString(RmServer.LoggingTimeFormatString),
													Application.ProductVersion));
			}
			catch (Exception e)
			{
				_IsError = true;
				ServiceRegistry.Service.Notify((int)EventLogEntryID.FailedWriteLogViaErrorMessage, e.Message);
			}
			finally
			{
				try
				{
					Logger.StopLogging();
				}
				catch (Exception e)
				{
					_IsError = true;
					ServiceRegistry.Service.Notify((int)EventLogEntryID.FailedStopLogViaErrorMessage, e.Message);
				}
			}
		}

		public void AddConsoleUri(string uri)
		{
			lock (this)
			{
				_ConsoleUris.Add(uri);
			}
		}

		public void RemoveConsoleUri(string uri)
		{
			lock (this)
			{
				_ConsoleUris.Remove(uri);
			}
		}

		public void WriteLine(TraceLevel level, bool? inflg, string format, params object[] values)
		{
			bool isTraceLevel = false;
			// When file logging has failed, isTraceLevel stays false and only the console path can
			// still run.
			if (!_IsError)
			{
				isTraceLevel = Logger.CheckTraceLevel(level);
			}
			try
			{
				string str = null;
				// The text is formatted once and shared by the file and the console, and only when
				// one of them will use it.
				if (isTraceLevel || _UseDebugConsole)
				{
					str = Logger.GetLogString(level, inflg, format, values);
				}
				if (isTraceLevel)
				{
					try
					{
						Logger.TraceWriteLine(str);
					}
					catch (Exception e)
					{
						_IsError = true;
						ServiceRegistry.Service.Notify((int)EventLogEntryID.FailedWriteLogViaErrorMessage, e.Message);
					}
				}
				if (_UseDebugConsole)
				{
					lock (this)
					{
						// Monitor locks are re-entrant, so the thread can take lock(this) here and
						// again inside WriteAllConsole without blocking.
						WriteAllConsole(str);
					}
				}
			}
			catch (Exception e)
			{
				// Catches errors from GetLogString and from console forwarding. File write errors
				// are handled in the inner catch.
				ServiceRegistry.Service.Notify((int)EventLogEntryID.FailedWriteLog, e.Message, GetType());
			}
		}

		public void WriteLine(string format, params object[] values)
		{
			WriteLine(TraceLevel.Info, null, format, values);
		}
		public void WriteLine(TraceLevel level, string format, params object[] values)
		{
			WriteLine(level, null, format, values);
		}

		public void WriteTrace(string place, bool inflg)
		{
			WriteLine(TraceLevel.Info, inflg, place);
		}
		public void WriteTrace(string format, bool inflg, TraceLevel level, params object[] values)
		{
			WriteLine(level, inflg, format, values);
		}

		private void WriteLineUri(string uri, string str)
		{
			RemoteConsole obj = (RemoteConsole)Activator.GetObject(typeof(RemoteConsole), uri + "/SystemMonitorPerformance/RemoteConsole");
			obj.WriteLine(str + "\n");
		}
		private void WriteAllConsole(string str)
		{
			ArrayList errors = new ArrayList();
			lock (this)
			{
				foreach (string uri in _ConsoleUris)
				{
					try
					{
						WriteLineUri(uri, str);
					}
					catch (Exception e)
					{
						// Any other exception type is ignored, and that URI stays registered.
						if (e is SocketException ||
							e is RemotingException ||
							e is ConnectionException)
						{
							errors.Add(uri);
						}
					}
				}
				// Failed URIs are removed before the warnings are written. The recursive WriteLine
				// below can forward to consoles again, so this order keeps it from retrying the
				// dead URIs.
				foreach (string uri in errors)
				{
					_ConsoleUris.Remove(uri);
				}
				foreach (string uri in errors)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,																			"LogConsole.WriteAllConsole",																			String.Format("Connection Error. [Uri:{0}]", uri));
				}
			}
		}

	}
}
