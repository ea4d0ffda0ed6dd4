/*
 * Provides the Symmetrix provider's exception types, a static logging facade and a shared lock
 * object. The log class creates its debug and usual log writers once, in the static constructor,
 * and swallows any failure to create them. Each log call then writes under a lock on its writer,
 * and the message is dropped when the writer is missing or the write throws.
 */
using System;
using SystemProvisioning;


namespace ZenvoNor.Provider.Symmetrix
{
    public class SymcliRetryOverException : Exception
    {
        public SymcliRetryOverException()
        {
        }
    }

    public class SymcliErrorException : Exception
    {
        /// <summary>
        /// Only the int constructor sets this; the message constructor leaves it at 0.
        /// </summary>
        private int errId;

        public int ErrId
        {
            get { return this.errId; }
        }

        public SymcliErrorException(int errId)
        {
            this.errId = errId;
        }
        /// <summary>
        /// Initializes a new instance of the SymcliErrorException class.
        /// </summary>
        /// <param name="msg">message string</param>
        public SymcliErrorException(string msg)
            : base(msg)
        {
        }

    }

    public static class SymmetrixProviderLog
    {
        private const string SYMMETRIX_LOGFILENAME = "PvmSymmetrix%d.log";

        private static ZenvoNor.DebugLog debugLogInstance;
        private static ZenvoNor.UsualLog usualLogInstance;

        /// <summary>
        /// When a writer cannot be created its field stays null, and the matching log method then
        /// does nothing.
        /// </summary>
        static SymmetrixProviderLog()
        {
            try
            {
                debugLogInstance = new ZenvoNor.DebugLog(
                    null, ZenvoNor.ProcID.SymmetrixProivder,
                    SYMMETRIX_LOGFILENAME, null);
            }
            catch
            {
                ;
            }

            try
            {
                usualLogInstance = new ZenvoNor.UsualLog(
                    ZenvoNor.ProcID.SymmetrixProivder);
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
                // Locking on the writer serializes writes from concurrent threads; an exception
                // from the write is swallowed.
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

        public static void UsualLog(ZenvoNor.ULevel level, string msg)
        {
            if (usualLogInstance != null)
            {
                // Uses the same pattern as DebugLog: skipped when the writer is null, serialized
                // by a lock, with failures ignored.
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

    static class SymmetrixProviderMutex
    {
        /// <summary>
        /// A shared object for callers to lock on; nothing in this file locks it.
        /// </summary>
        internal static object collect = new object();
    }
}
