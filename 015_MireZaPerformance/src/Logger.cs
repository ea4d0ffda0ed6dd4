/*
 * Writes log lines to one file through System.Diagnostics.Trace and rotates that file to a single
 * backup once it grows past a size limit. StartLogging opens the file in append mode and adds a
 * TextWriterTraceListener to Trace.Listeners. StopLogging removes the listener and closes it and
 * the stream. Every write method takes the same lock on the Logger type, returns early unless
 * logging has been started, writes, and then calls CheckFileSize. CheckFileSize stops logging,
 * moves the file to the backup name and starts logging again. All state is static and shared by
 * every caller.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace MireZa.Performance
{
	/// <summary>
	/// ログを出力するためのLoggerクラス
	/// </summary>
	public class Logger
	{
		/// <summary>
		/// ログファイルのStream
		/// </summary>
		private static FileStream _logStream;

		/// <summary>
		/// ログファイル出力用のTextWriterTraceListener
		/// </summary>
		private static TextWriterTraceListener _textListener;

		/// <summary>
		/// トレースを出力するかどうかの設定
		/// </summary>
		public static TraceSwitch TSwitch;

		/// <summary>
		/// ログファイル名
		/// </summary>
		private static string _logFileName;

		/// <summary>
		/// バックアップログファイル名
		/// </summary>
		private static string _backupLogFileName;

		/// <summary>
		/// 最大ログファイルサイズ
		/// </summary>
		private static uint _maxLogFileSize;

		/// <summary>
		/// ログ出力中かどうか
		/// </summary>
		private static bool _isLogging = false;

		/// <summary>
		/// Loggerクラスの初期化を行います
		/// </summary>
		static Logger()
		{
			//TSwitchを作成する
			//トレースは出力しない
			TSwitch = new TraceSwitch("LoggerSwitch", "Logger Tracing");
			// Setting Level after construction overrides any level the switch took from
			// configuration, so TraceError, TraceWarning, TraceInfo and TraceVerbose write nothing
			// until a caller raises it.
			TSwitch.Level = TraceLevel.Off;
		}

		/// <summary>
		/// ログファイルの出力を開始します
		/// TraceSwitchのデフォルトはTraceLevel.Off
		/// </summary>
		/// <param name="LogFileName">ログファイル名</param>
		/// <param name="BackupLogFileName">バックアップログファイル名</param>
		/// <param name="MaxLogFileSize">最大ログファイルサイズ(Byte)</param>
		public static void StartLogging(string LogFileName, string BackupLogFileName, uint MaxLogFileSize)
		{
			//LoggerクラスをLock
			lock (typeof(Logger))
			{
				// The arguments are checked before the _isLogging test, so bad arguments throw
				// LoggerException even while logging is already running.
				if ((LogFileName == null) || (BackupLogFileName == null) || (MaxLogFileSize == 0))
					throw new LoggerException("Invalid log file setting.");

				//ログを出力中の場合は再初期化しない
				if (_isLogging)
					return;

				// A second call made while logging returns before this point, so its names and
				// size are ignored until StopLogging runs. CheckFileSize reopens the file with
				// these stored values.
				_logFileName = LogFileName;
				_backupLogFileName = BackupLogFileName;
				_maxLogFileSize = MaxLogFileSize;

				//ファイルStreamをオープンする
				_logStream = new FileStream(_logFileName, FileMode.Append);

				//TextWriterTraceListenerの作成
				_textListener = new TextWriterTraceListener(_logStream);

				//TextWriterTraceListenerをTraceListenerCollectionに追加する
				//すぐに出力するためAutoFlush=true
				Trace.Listeners.Add(_textListener);
				// AutoFlush pushes each Trace write to the stream at once, so the file length that
				// CheckFileSize reads from disk right after a write includes that write.
				Trace.AutoFlush = true;

				// Set only after the stream and listener exist, so a failure to open the file
				// leaves the logger stopped and a later StartLogging can try again.
				_isLogging = true;
			}
		}

		/// <summary>
		/// ログファイルの出力を開始します
		/// </summary>
		/// <param name="LogFileName">ログファイル名</param>
		/// <param name="BackupLogFileName">バックアップログファイル名</param>
		/// <param name="MaxLogFileSize">最大ログファイルサイズ(Byte)</param>
		/// <param name="Level">TraceSwitchのレベル</param>
		public static void StartLogging(string LogFileName, string BackupLogFileName, uint MaxLogFileSize,
										TraceLevel Level)
		{
			//LoggerクラスをLock
			lock (typeof(Logger))
			{
				if ((LogFileName == null) || (BackupLogFileName == null) || (MaxLogFileSize == 0))
					throw new LoggerException("Invalid log file setting.");

				//ログを出力中の場合は再初期化しない
				if (_isLogging)
					return;

				_logFileName = LogFileName;
				_backupLogFileName = BackupLogFileName;
				_maxLogFileSize = MaxLogFileSize;

				//ファイルStreamをオープンする
				_logStream = new FileStream(_logFileName, FileMode.Append);

				//TextWriterTraceListenerの作成
				_textListener = new TextWriterTraceListener(_logStream);

				//TextWriterTraceListenerをTraceListenerCollectionに追加する
				//すぐに出力するためAutoFlush=true
				Trace.Listeners.Add(_textListener);
				Trace.AutoFlush = true;

				// Only this overload sets the level. Rotation reopens the file through the
				// three-argument overload, which does not touch the switch, so the level chosen
				// here stays in force.
				TSwitch.Level = Level;
				_isLogging = true;
			}
		}

		/// <summary>
		/// ログファイルの出力を終了します
		/// </summary>
		public static void StopLogging()
		{
			//LoggerクラスをLock
			lock (typeof(Logger))
			{
				//ログを出力中でない場合は終了しない
				if (!_isLogging)
					return;

				// Flushing before the listener is removed writes out any buffered text. The
				// listener is closed before the stream it writes to.
				Trace.Flush();

				//TraceListenerCollectionから削除する
				Trace.Listeners.Remove(_textListener);
				_textListener.Close();
				_logStream.Close();

				// Once this is cleared, every write method returns at its _isLogging check without
				// writing.
				_isLogging = false;
			}
		}

		/// <summary>
		/// 指定したメッセージをログファイルに出力します
		/// </summary>
		/// <param name="Message">出力するメッセージ文字列</param>
		public static void TraceWriteLine(string Message)
		{
			//LoggerクラスをLock
			try
			{
				// The lock serialises each write with its size check, so two threads cannot rotate
				// at the same time. CheckFileSize calls StopLogging and StartLogging, which take
				// the same lock again; Monitor locks are reentrant for the thread that holds them.
				lock (typeof(Logger))
				{
					//ログを出力中でない場合は終了しない
					if (!_isLogging)
						return;

					// This method ignores TSwitch and writes whenever logging is on.
					// Trace.WriteLine sends the text to every listener in Trace.Listeners, not
					// only to the file.
					Trace.WriteLine(Message);

					//ファイルサイズを超えたらログローテート
					CheckFileSize();
				}
			}
			catch (Exception ex)
			{
				// Any failure, including one raised during rotation, is rethrown as
				// LoggerException carrying only the original message text.
				throw new LoggerException(ex.Message);
			}
		}

		/// <summary>
		/// 指定したメッセージをログファイルに出力します
		/// </summary>
		/// <param name="Condition">メッセージを出力するかどうか</param>
		/// <param name="Message">出力するメッセージ文字列</param>
		public static void TraceWriteLineIf(bool Condition, string Message)
		{
			//LoggerクラスをLock
			try
			{
				lock (typeof(Logger))
				{
					//ログを出力中でない場合は終了しない
					if (!_isLogging)
						return;

					// When Condition is false nothing is written, but CheckFileSize still runs.
					Trace.WriteLineIf(Condition, Message);

					//ファイルサイズを超えたらログローテート
					CheckFileSize();
				}
			}
			catch (Exception ex)
			{
				throw new LoggerException(ex.Message);
			}
		}

		/// <summary>
		/// 指定したエラーメッセージをログファイルに出力します
		/// </summary>
		/// <param name="Message">出力するメッセージ文字列</param>
		public static void TraceError(string Message)
		{
			//LoggerクラスをLock
			try
			{
				lock (typeof(Logger))
				{
					//ログを出力中でない場合は終了しない
					if (!_isLogging)
						return;

					// TraceError is true for level Error and above. For example, at Warning this
					// method and TraceWarning write, while TraceInfo and TraceVerbose do nothing.
					if (TSwitch.TraceError)
					{
						Trace.WriteLine(Message);

						//ファイルサイズを超えたらログローテート
						CheckFileSize();
					}
				}
			}
			catch (Exception ex)
			{
				throw new LoggerException(ex.Message);
			}
		}

		/// <summary>
		/// 指定したwarningメッセージをログファイルに出力します
		/// </summary>
		/// <param name="Message">出力するメッセージ文字列</param>
		public static void TraceWarning(string Message)
		{
			//LoggerクラスをLock
			try
			{
				lock (typeof(Logger))
				{
					//ログを出力中でない場合は終了しない
					if (!_isLogging)
						return;

					if (TSwitch.TraceWarning)
					{
						Trace.WriteLine(Message);

						//ファイルサイズを超えたらログローテート
						CheckFileSize();
					}
				}
			}
			catch (Exception ex)
			{
				throw new LoggerException(ex.Message);
			}
		}

		/// <summary>
		/// 指定した情報メッセージをログファイルに出力します
		/// </summary>
		/// <param name="Message">出力するメッセージ文字列</param>
		public static void TraceInfo(string Message)
		{
			//LoggerクラスをLock
			try
			{
				lock (typeof(Logger))
				{
					//ログを出力中でない場合は終了しない
					if (!_isLogging)
						return;

					if (TSwitch.TraceInfo)
					{
						Trace.WriteLine(Message);

						//ファイルサイズを超えたらログローテート
						CheckFileSize();
					}
				}
			}
			catch (Exception ex)
			{
				throw new LoggerException(ex.Message);
			}
		}

		/// <summary>
		/// 指定した情報メッセージをログファイルに出力します
		/// </summary>
		/// <param name="Message">出力するメッセージ文字列</param>
		public static void TraceVerbose(string Message)
		{
			//LoggerクラスをLock
			try
			{
				lock (typeof(Logger))
				{
					//ログを出力中でない場合は終了しない
					if (!_isLogging)
						return;

					// Verbose is the highest level, so only TraceLevel.Verbose lets this method
					// write.
					if (TSwitch.TraceVerbose)
					{
						Trace.WriteLine(Message);

						//ファイルサイズを超えたらログローテート
						CheckFileSize();
					}
				}
			}
			catch (Exception ex)
			{
				throw new LoggerException(ex.Message);
			}
		}

		/// <summary>
		/// ログファイルのサイズをチェックし,
		/// ファイルサイズを超えていたらログローテートを行います
		/// </summary>
		private static void CheckFileSize()
		{
			//ログファイルの情報を取得する
			FileInfo logFileInfo = new FileInfo(_logFileName);
			// Rotation needs a length strictly greater than the limit. With a limit of 1000 bytes,
			// a 1000-byte file stays; a write that takes it to 1040 triggers rotation. The file
			// can therefore exceed the limit by one message.
			FileInfo backupLogFileInfo = new FileInfo(_backupLogFileName);

			//ファイルが存在しない場合は終了
			if (!logFileInfo.Exists)
				return;

			//ログファイル名が最大ファイルサイズを超えている場合
			if (logFileInfo.Length > _maxLogFileSize)
			{
				//指定した名前のログファイルが存在していたら、削除する
				for (int i = 0; i < 3; i++)
				{
					// The old backup is removed first because FileInfo.MoveTo throws when the
					// target name already exists. Each step is tried up to three times, with 500
					// ms between tries.
					try
					{
						if (backupLogFileInfo.Exists)
						{
							backupLogFileInfo.Delete();
						}
						break;
					}
					catch
					{
						if (i >= 2)
						{
							throw;
						}
						System.Threading.Thread.Sleep(500);
					}
				}
				//ログファイルを閉じる
				StopLogging();

				//ログファイル名を指定した名前に変更
				for (int i = 0; i < 3; i++)
				{
					try
					{
						// StopLogging has already closed the logger's own stream, so that stream
						// does not hold the file open during the rename.
						logFileInfo.MoveTo(_backupLogFileName);
						break;
					}
					catch
					{
						if (i >= 2)
						{
							// If the third move fails, logging is still stopped, so later write
							// calls return early until StartLogging is called again.
							throw;
						}
						System.Threading.Thread.Sleep(500);
					}
				}
				
				//ログファイル出力を開始する
				StartLogging(_logFileName, _backupLogFileName, _maxLogFileSize);
			}
		}

		/// <summary>
		/// 現在日時の文字列を返す
		/// </summary>
		/// <returns>現在日時の文字列</returns>
		public static String CurrentTimeString()
		{
			DateTime dateTime = DateTime.Now;
			// In the custom format " [000000] " the zeros pad the managed thread id to six digits
			// and the spaces and brackets are copied as written, so thread 12 gives " [000012] "
			// after the time text.
			String timeStr = dateTime.ToString(RmtoolStr.LoggingTimeFormatString)
				+ System.Threading.Thread.CurrentThread.ManagedThreadId.ToString(" [000000] ");

			return timeStr;
		}
	} 
}
