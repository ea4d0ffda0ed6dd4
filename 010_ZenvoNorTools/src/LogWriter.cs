/*
 * Turns method-entry, method-exit, exception and error events into formatted debug-log lines.
 * Every public entry point builds a string of the form "[method] HEADER..." and passes it to the
 * private DebugLog, which writes it through one shared static DebugLog instance under the module
 * name "CmdbConfig". Start and End log at TRACE unless a level is given, while Exception and Error
 * always log at ERROR.
 */
using System;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// ログ出力クラスです。
    /// </summary>
    public class LogWriter
     {
        # region 固定値
            private const string moduleName = "CmdbConfig";
        # endregion
        # region メンバ変数
            /// <summary>
            /// A single static logger is created when the type initializes and is shared by all
            /// calls.
            /// </summary>
            private static DebugLog debugLog = new DebugLog(null, ProcID.PROCID_COM, "CmdbConfig%d.log", "CMDB");
        # endregion

        /// <summary>
        /// デバッグログを出力します。
        /// </summary>
        /// <param name="strMsg">ログメッセージ</param>
        /// <param name="traceLevel">ログレベル</param>
        private static void DebugLog(string strMsg, LogLevel traceLevel)
        {
            // The module name and the fixed true flag are the same for every line written by this
            // class.
            debugLog.PutDebugLog(moduleName, traceLevel, true, strMsg);
        }

        /// <summary>
        /// メソッド開始時のデバッグログを出力します。
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        internal static void Start(string methodName)
        {
            string message = string.Empty;
            LogLevel traceLevel = LogLevel.TRACE;

            // With the empty message, the line still ends in a colon, e.g. "[Load] START:".
            LogWriter.Start(methodName, message, traceLevel);
        }

        /// <summary>
        /// メソッド開始時のデバッグログを出力します。
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="message">メッセージ</param>
        /// <param name="traceLevel">ログレベル</param>
        internal static void Start(string methodName, string message, LogLevel traceLevel)
        {
            // LogHeader values are formatted by their enum names, e.g. "[Save] START:begin".
            DebugLog(String.Format("[{0}] {1}:{2}", methodName, LogHeader.START, message), traceLevel);
        }

        /// <summary>
        /// メソッド終了時のデバッグログを出力します。
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        internal static void End(string methodName)
        {
            LogLevel traceLevel = LogLevel.TRACE;

            LogWriter.End(methodName, traceLevel);
        }

        /// <summary>
        /// メソッド終了時のデバッグログを出力します。
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="traceLevel">ログレベル</param>
        internal static void End(string methodName, LogLevel traceLevel)
        {
            // Produces e.g. "[Save] END", with no message part.
            DebugLog(String.Format("[{0}] {1}", methodName, LogHeader.END), traceLevel);
        }

        /// <summary>
        /// 例外処理が行われた時のデバッグログを出力します。
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="ex">Exception オブジェクト</param>
        public static void Exception(string methodName, Exception ex)
        {
            // ex must not be null, since Message is read without a check.
            DebugLog(String.Format("[{0}] {1}:Message={2}", methodName, LogHeader.EXCEPTION, ex.Message), LogLevel.ERROR);
            // StackTrace is null for an exception object that was never thrown. In that case only
            // the message line is written.
            if( ex.StackTrace != null )
            {
                DebugLog(String.Format("[{0}] {1}:StackTrace={2}", methodName, LogHeader.EXCEPTION, ex.StackTrace), LogLevel.ERROR);
            }
        }

        /// <summary>
        /// エラー処理が行われた時のデバッグログを出力します。
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="message">エラーメッセージ</param>
        public static void Error(string methodName, string message)
        {
            // Same format as the exception line, but with the ERROR header and a caller-supplied
            // text instead of an exception message.
            DebugLog(String.Format("[{0}] {1}:Message={2}", methodName, LogHeader.ERROR, message), LogLevel.ERROR);
        }
    }
}
