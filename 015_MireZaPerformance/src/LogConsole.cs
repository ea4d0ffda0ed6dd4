/*
 * Wraps the shared Logger in an instance that opens a size-limited log file with an "_old"
 * companion name, writes start and stop banners, and filters each record by trace level before
 * writing it. The constructor copies the file name, size limit and level from the settings object
 * and immediately calls Init. End writes the closing banner and stops logging. Every write path
 * checks _IsError, which a failure in starting, stopping or writing through Logger sets and
 * nothing clears, so after such a failure the instance goes silent instead of throwing. WriteTrace
 * keeps a shared _Indent counter so nested enter/exit pairs show their call depth.
 */
using System;
using Caltetix.RemoteMonitor.CommDataBase;
using System.Diagnostics;
using System.Windows.Forms;

namespace MireZa.Performance
{
    /// <summary>
    /// ログ機能の提供クラス
    /// 
    /// 差し替え箇所です。
    /// </summary>
    public class LogConsole: MarshalByRefObject
    {
        /// <summary>
        /// デバック用ログファイル名
        /// </summary>
        private string              _DebugLogFileName;
        /// <summary>
        /// ログファイルサイズ
        /// </summary>
        private uint                _DebugLogFileMaxSize;
        /// <summary>
        /// 記録するログのレベル
        /// </summary>
        private TraceLevel          _DebugLogLevel;

        /// <summary>
        /// インデント
        /// </summary>
        private int                 _Indent = 0;

        /// <summary>
        /// エラーフラグ
        /// </summary>
        private bool _IsError = false;

        /// <summary>
        /// コンストラクタ
        /// 空なので使用しないでほしい。
        /// </summary>
        private LogConsole()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LogConsole(ToolsInitializedData data)
        {
            // The settings object must be non-null. The fields are private and have no setters, so
            // these three values stay fixed for the life of the instance.
            _DebugLogFileName = data.DebugLogFileName;
            _DebugLogFileMaxSize = data.DebugLogFileMaxSize;
            _DebugLogLevel = data.DebugLogLevel;

            //ログの初期化
            Init();
        }

        # region ログ初期化・終了処理

        /// <summary>
        /// ロギングの初期化
        /// </summary>
        private void Init()
        {
            try
            {
                // ログ初期化
                String LogFolderPath = CommonSettingUtility.GetLogPath();
                // The companion name goes before the last dot, so "debug.log" gives
                // "debug_old.log" and "a.b.log" gives "a.b_old.log". A name with no dot gets the
                // suffix at the end, so "debug" gives "debug_old".
                String _OldLogFileName;
                if (_DebugLogFileName.IndexOf(".") >= 0)
                {
                    _OldLogFileName = 
                        _DebugLogFileName.Insert(_DebugLogFileName.LastIndexOf("."), "_old");
                }
                else
                {
                    _OldLogFileName = _DebugLogFileName + "_old";
                }
                // Each path is the log folder joined to a bare file name with a backslash. Logger
                // receives both paths, the size limit and the level.
                Logger.StartLogging(
                    LogFolderPath + @"\" + _DebugLogFileName, 
                    LogFolderPath + @"\" + _OldLogFileName, 
                    _DebugLogFileMaxSize, _DebugLogLevel);
            }
            catch (Exception)
            {
                // A failure here sets _IsError, which then blocks the start banner and every later
                // write. This includes a null _DebugLogFileName throwing in IndexOf or GetLogPath
                // throwing.
                _IsError = true;
            }

            // The banner has its own try block. A failed start skips it through _IsError, and a
            // failure while writing it still sets the flag for later calls.
            try
            {
                if (!_IsError)
                {
                    // ログ開始時刻を記録
                    Logger.TraceWriteLine(String.Format("********** Start Logging [Version:{2}] [Time:{0}] [Level:{1}] **********"
                        , DateTime.Now.ToString(RmtoolStr.LoggingTimeFormatString)
                        , _DebugLogLevel
                        , Application.ProductVersion));
                }
            }
            catch (Exception)
            {
                _IsError = true;
            }
        }
        /// <summary>
        /// ロギングの終了処理
        /// </summary>
        public void End()
        {
            // The stop banner is skipped once _IsError is set, but StopLogging in the finally
            // block runs regardless, so End still stops logging after earlier failures.
            try
            {
                if (!_IsError)
                {
                    // ログ終了時刻を記録
                    Logger.TraceWriteLine(String.Format("********** Stop Logging [Version:{1}] [Time:{0}] **********"
                        , DateTime.Now.ToString(RmtoolStr.LoggingTimeFormatString)
                        , Application.ProductVersion));
                }
            }
            catch (Exception)
            {
                _IsError = true;
            }
            finally
            {
                // ログクローズ
                try
                {
                    Logger.StopLogging();
                }
                catch (Exception)
                {
                    _IsError = true;
                }
            }
        }

        #endregion

        #region 出力処理
        #region WriteLine

        /// <summary>
        /// ログに指定した書式文字列を書き込む。
        /// </summary>
        /// <param name="format">ログに書き込む書式指定文字列</param>
        /// <param name="values">書式設定オブジェクト0個または複数</param>
        public void WriteLine(string format, params object[] values)
        {
            // 記録レコードレベルの指定がないのでInfoで出力する
            WriteLine(TraceLevel.Info, format, values);
        }
        /// <summary>
        /// ログに指定した書式文字列を書き込む。
        /// </summary>
        /// <param name="level">記録レコードレベル</param>
        /// <param name="format">ログに書き込む書式指定文字列</param>
        /// <param name="values">書式設定オブジェクト0個または複数</param>
        public void WriteLine(TraceLevel level, string format, params object[] values)
        {
            // Formatting happens before any level check. A format string with more placeholders
            // than values, such as "{1}" with one value, throws into the outer catch, and the
            // record is dropped without setting _IsError.
            String log_writeline = "";

            try
            {
                // 書式の適用
                log_writeline = String.Format(format, values);

                string nowtime = Logger.CurrentTimeString();

                try
                {
                    // Each case writes only when the matching TSwitch flag is true, so Logger's
                    // switch decides whether the record is kept. TraceLevel.Off and any other
                    // value fall to the default case and write nothing.
                    if (!_IsError)
                    {
                        // 記録レコードのレベルに応じてログに記録
                        switch (level)
                        {
                            case TraceLevel.Error:
                                Logger.TraceWriteLineIf(Logger.TSwitch.TraceError, nowtime + log_writeline);
                                break;
                            case TraceLevel.Warning:
                                Logger.TraceWriteLineIf(Logger.TSwitch.TraceWarning, nowtime + log_writeline);
                                break;
                            case TraceLevel.Info:
                                Logger.TraceWriteLineIf(Logger.TSwitch.TraceInfo, nowtime + log_writeline);
                                break;
                            case TraceLevel.Verbose:
                                Logger.TraceWriteLineIf(Logger.TSwitch.TraceVerbose, nowtime + log_writeline);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                    _IsError = true;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region WriteTrace

        /// <summary>
        /// トレース開始・終了時のログを記録
        /// </summary>
        /// <param name="place">メソッド名</param>
        /// <param name="inflg">開始:true 終了:false</param>
        public void WriteTrace(string place, bool inflg)
        {
            // 記録レコードはInfo
            this.WriteTrace(place, inflg, TraceLevel.Info);
        }
        /// <summary>
        /// トレース開始・終了時のログを記録
        /// </summary>
        /// <param name="format">メソッド名の書式指定文字列</param>
        /// <param name="inflg">開始:true 終了:false</param>
        /// <param name="level">記録レコードレベル</param>
        /// <param name="values">書式設定オブジェクト0個または複数</param>
        public void WriteTrace(string format, bool inflg, TraceLevel level, params object[] values)
        {
            // The short overload passes the method name as the format string with no values. A
            // name containing braces therefore throws in String.Format, and the line is dropped
            // before _Indent changes.
            String log_writeline = "";

            try
            {
                // 書式の適用
                string place = String.Format(format, values);

                // The lock keeps the update of _Indent and the prefix built from it consistent
                // when several threads trace through the same instance.
                lock (this)
                {
                    // インデントを計算
                    int i;
                    // Exits decrement before the dashes are counted, and entries increment after.
                    // Entering Foo then Bar writes ">:Foo" and "-->:Bar"; leaving Bar then Foo
                    // writes "--<:Bar" and "<:Foo", returning _Indent to 0.
                    if (inflg == false)
                    {
                        _Indent--;
                    }
                    // An exit without a matching entry drives _Indent below zero. The loop then
                    // adds no dashes, and later entries print fewer dashes until entries and exits
                    // balance again.
                    for (i = 0; i < _Indent; i++)
                    {
                        log_writeline += ("--");
                    }
                    if (inflg == true)
                    {
                        _Indent++;
                        log_writeline += (">:");
                    }
                    else
                    {
                        log_writeline += ("<:");
                    }
                    log_writeline += (place);
                }

                string nowtime = Logger.CurrentTimeString();
                try
                {
                    // Unlike WriteLine, here the level picks which Logger method is called rather
                    // than which switch flag is tested.
                    if (!_IsError)
                    {
                        // 記録レコードのレベルに応じてログに記録
                        switch (level)
                        {
                            case TraceLevel.Error:
                                Logger.TraceError(nowtime + log_writeline);
                                break;
                            case TraceLevel.Warning:
                                Logger.TraceWarning(nowtime + log_writeline);
                                break;
                            case TraceLevel.Info:
                                Logger.TraceInfo(nowtime + log_writeline);
                                break;
                            case TraceLevel.Verbose:
                                Logger.TraceVerbose(nowtime + log_writeline);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                    _IsError = true;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion
    }
}
