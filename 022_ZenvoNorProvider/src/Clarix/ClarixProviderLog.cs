/*
 * Writes the Clarix storage provider's debug log (file pattern PvmClarix%d.log) and its usual log
 * through one static instance each, built in the static constructor. A logger that cannot be
 * created stays null, and its calls then do nothing; an error while writing is swallowed, so
 * logging never fails the caller. Each write locks its logger instance, so concurrent callers
 * write one at a time.
 */
using System;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    }

    public static class ClarixProviderLog
    {
        private const string CLARIX_LOGFILENAME = "PvmClarix%d.log";

        private static ZenvoNor.DebugLog debugLogInstance;
        private static ZenvoNor.UsualLog usualLogInstance;

        static ClarixProviderLog()
        {
            try
            {
                debugLogInstance = new ZenvoNor.DebugLog(
                    null, ZenvoNor.ProcID.StorageProvider,
                    CLARIX_LOGFILENAME, null);
            }
            catch
            {
                ;
            }

            // A separate try block means a failure creating the debug log does not keep the usual
            // log from being created.
            try
            {
                usualLogInstance = new ZenvoNor.UsualLog(
                    ZenvoNor.ProcID.StorageProvider);
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// デバッグログを出力する
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="level">デバッグレベル</param>
        /// <param name="msg">メッセージ</param>
        public static void DebugLog(string methodName, SystemProvisioning.DLevel level, string msg)
        {
            if (debugLogInstance != null)
            {
                lock (debugLogInstance)
                {
                    try
                    {
                        debugLogInstance.PutDebugLog(methodName, level, true, msg);
                    }
                    catch
                    {
                        ;
                    }
                }
            }

        }

        /// <summary>
        /// デバッグログを出力する（例外付き）
        /// </summary>
        public static void DebugLog(string methodName, SystemProvisioning.DLevel level, string msg, Exception e)
        {
            // Appends the exception's ToString (type, message and stack trace) after a space; a
            // null exception leaves only the message and a trailing space.
            DebugLog(methodName, level, msg + " " + e);
        }

        public static void UsualLog(ZenvoNor.ULevel level, string msg)
        {
            if (usualLogInstance != null)
            {
                lock (usualLogInstance)
                {
                    try
                    {
                        usualLogInstance.PutUsualLog(level, msg);
                    }
                    catch
                    {
                        ;
                    }
                }
            }
        }
    }

    static class ClarixProviderMutex
    {
        internal static object collect = new object();
    }
