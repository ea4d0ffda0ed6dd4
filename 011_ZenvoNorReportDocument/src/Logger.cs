/*
 * Writes leveled log entries through one shared DebugLog, created once in the static constructor,
 * and tags each entry with the name of the class that called Info, Warning, Error, Trace or
 * Verbose. Each public method forwards to Output, which finds the caller on the stack, formats the
 * message and writes it. If DebugLog could not be created, or anything throws while writing, the
 * entry is dropped and no exception reaches the caller.
 */
using System.Diagnostics;
using SystemProvisioning;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// ログ出力を処理します。
    /// </summary>
    internal static class Logger
    {
        /// <summary>
        /// ログ出力クラス。
        /// </summary>
        private static DebugLog debugLog;

        /// <summary>
        /// ログ出力クラス名。
        /// </summary>
        private static string loggerClassName;
               
        /// <summary>
        /// 静的コンストラクター。
        /// </summary>
        static Logger()
        {
            debugLog = null;                  
            // Output compares against this name to skip frames that belong to this class and reach
            // the real caller.
            loggerClassName = typeof(Logger).Name;

            try
            {
                // Any failure here is swallowed, which leaves debugLog null so that every later
                // call to Output returns without writing.
                debugLog = new DebugLog((PvmLog_RegInfo)null, ProcID.ReportDocument, "ReportDocument%d.log", (string)null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// INFOレベルのログを出力します。
        /// </summary>
        /// <param name="messageFormat">メッセージの書式文字列または文字列。</param>
        /// <param name="args">オブジェクトの書式設定に使用する引数の配列</param>
        public static void Info(string messageFormat, params object[] args)
        {
            Output(DLevel.CustomerInfo, messageFormat, args);
        }

        /// <summary>
        /// WARNINGレベルのログを出力します。
        /// </summary>
        /// <param name="messageFormat">メッセージの書式文字列または文字列。</param>
        /// <param name="args">オブジェクトの書式設定に使用する引数の配列</param>
        public static void Warning(string messageFormat, params object[] args)
        {
            Output(DLevel.Warning, messageFormat, args);
        }

        /// <summary>
        /// ERRORレベルのログを出力します。
        /// </summary>
        /// <param name="messageFormat">メッセージの書式文字列または文字列。</param>
        /// <param name="args">オブジェクトの書式設定に使用する引数の配列</param>
        public static void Error(string messageFormat, params object[] args)
        {
            Output(DLevel.Error, messageFormat, args);
        }

        /// <summary>
        /// ERRORレベルのログを出力します。
        /// </summary>
        /// <param name="exception">例外</param>
        public static void Error(System.Exception exception)
        {
            // The exception text is used as the format string with no arguments, so any brace in
            // it must form a valid placeholder; otherwise string.Format throws and the catch in
            // Output drops the entry.
            Output(DLevel.Error, exception.ToString());
        }

        /// <summary>
        /// TRACEレベルのログを出力します。
        /// </summary>
        /// <param name="messageFormat">メッセージの書式文字列または文字列。</param>
        /// <param name="args">オブジェクトの書式設定に使用する引数の配列</param>
        public static void Trace(string messageFormat, params object[] args)
        {
            Output(DLevel.Trace, messageFormat, args);
        }

        /// <summary>
        /// VERBOSEレベルのログを出力します。
        /// </summary>
        /// <param name="messageFormat">メッセージの書式文字列または文字列。</param>
        /// <param name="args">オブジェクトの書式設定に使用する引数の配列</param>
        public static void Verbose(string messageFormat, params object[] args)
        {
            Output(DLevel.Verbose, messageFormat, args);
        }

        /// <summary>
        /// ログを出力します。
        /// </summary>
        /// <param name="level">ログレベル</param>
        /// <param name="messageFormat">メッセージの書式文字列または文字列。</param>
        /// <param name="args">オブジェクトの書式設定に使用する引数の配列</param>
        private static void Output(DLevel level, string messageFormat, params object[] args)
        {
            if (debugLog == null)
            {
                return;
            }

            try
            {
                // 呼び出したメソッドが存在するクラスの名前を取得する
                StackFrame stackFrame = new StackFrame(1);
                // Frame 1 is the method that called Output, which is one of this class's public
                // methods when the call goes through them.
                string callingClassName = stackFrame.GetMethod().DeclaringType.Name;
                if (callingClassName == loggerClassName)
                {
                    // Steps one frame further up to the method that called the public logging
                    // method, so the entry is attributed to that class and not to Logger.
                    stackFrame = new StackFrame(2);
                    callingClassName = stackFrame.GetMethod().ReflectedType.Name;
                }
                // The message is formatted inside the try, so placeholders that do not match args
                // cost the entry rather than throwing; the text is prefixed with the level in
                // brackets.
                debugLog.PutDebugLog(callingClassName, level, true, $"[{level}] {string.Format(messageFormat, args)}");
            }
            catch
            {
            }
        }

    }
}
