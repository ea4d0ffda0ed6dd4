/*
 * StartLogging opens the file for appending and sets the limits. TraceWriteLine writes and flushes
 * each line and rolls the file once it reaches the size limit. StopLogging closes the file, and
 * lines written after that are dropped. Every state change and write takes lockObject, but
 * CheckTraceLevel reads the level without taking it.
 */
namespace MireZa.Performance
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Text;

	/// <summary>
	/// The service's debug log: one file, rolled over into numbered copies at its size limit,
	/// written only for the levels the service configuration lets through.
	/// </summary>
	public static class Logger
	{
		private static object lockObject = new object();
		private static StreamWriter _writer;
		private static string _fileName;
		private static long _maxSize;
		private static long _maxCount;
		private static TraceLevel _level = TraceLevel.Info;

		public static void StartLogging(string fileName, long maxSize, TraceLevel level, long maxCount)
		{
			lock (lockObject)
			{
				_fileName = fileName;
				_maxSize = maxSize;
				_maxCount = maxCount;
				_level = level;
				// FileShare.ReadWrite lets other processes open the log while it is being written.
				_writer = new StreamWriter(new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8);
			}
		}

		public static void StopLogging()
		{
			lock (lockObject)
			{
				if (_writer != null)
				{
					_writer.Close();
					_writer = null;
				}
			}
		}

		public static void ResetLogInfo(TraceLevel level, long maxSize, long maxCount)
		{
			lock (lockObject)
			{
				_level = level;
				_maxSize = maxSize;
				_maxCount = maxCount;
			}
		}

		public static bool CheckTraceLevel(TraceLevel level)
		{
			// TraceLevel runs Off, Error, Warning, Info, Verbose: with the level at Warning, Error
			// and Warning lines pass, and Info and Verbose lines do not.
			return level != TraceLevel.Off && level <= _level;
		}

		/// <summary>
		/// A log line: time, thread, level, ">" entering or "&lt;" leaving a place, the text.
		/// </summary>
		public static string GetLogString(TraceLevel level, bool? inflg, string format, params object[] values)
		{
			string text = values == null || values.Length == 0 ? format : string.Format(format, values);
			string mark = inflg.HasValue ? (inflg.Value ? "> " : "< ") : "";
			return string.Format("{0} [{1}] {2} {3}{4}", DateTime.Now.ToString(RmServer.LoggingTimeFormatString),
				System.Threading.Thread.CurrentThread.ManagedThreadId, level, mark, text);
		}

		public static void TraceWriteLine(string line)
		{
			lock (lockObject)
			{
				if (_writer == null)
					return;
				_writer.WriteLine(line);
				_writer.Flush();
				// The check runs after the write, so the file can exceed the limit by its last
				// line; a limit of 0 or less never rolls.
				if (_maxSize > 0 && _writer.BaseStream.Length >= _maxSize)
					Roll();
			}
		}

		private static void Roll()
		{
			_writer.Close();
			// With three copies kept, name.2 becomes name.3 and name.1 becomes name.2, each
			// replacing any older file, and the current file then becomes name.1. With 0 copies
			// the current file is deleted.
			for (long i = _maxCount - 1; i >= 1; i--)
			{
				string from = _fileName + "." + i;
				string to = _fileName + "." + (i + 1);
				if (File.Exists(from))
				{
					if (File.Exists(to))
						File.Delete(to);
					File.Move(from, to);
				}
			}
			if (_maxCount >= 1)
			{
				if (File.Exists(_fileName + ".1"))
					File.Delete(_fileName + ".1");
				File.Move(_fileName, _fileName + ".1");
			}
			else
			{
				File.Delete(_fileName);
			}
			_writer = new StreamWriter(new FileStream(_fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8);
		}
	}
}
