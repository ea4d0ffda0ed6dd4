using System;
using System.Collections.Generic;
using ZenvoNor;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis {
    /// <summary>
    /// Log data processing.
    /// </summary>
    public static class SmisProviderLog {
        #region Constants

        private const string SMIS_LOGFILENAME = "PvmSmis.log";

        #endregion

        #region Private Variables

        private static DebugLog debugLogInstance;
        private static UsualLog usualLogInstance;

        #endregion

        #region Constructors and Destructors Methods

        /// <summary>
        /// Static Constructor.
        /// </summary>
        static SmisProviderLog() {
            try {
                debugLogInstance = new DebugLog(null, ProcID.StorageProvider, SMIS_LOGFILENAME);
            } catch {
            }

            try {
                usualLogInstance = new UsualLog(ProcID.StorageProvider);
            } catch {
            }
        }

        #endregion

        #region DebugLog Methods

#if !UNITTEST

        /// <summary>
        /// Output a DebugLog.
        /// </summary>
        /// <param name="methodName">
        /// A name to be specified by Operation or Provider will be used for this.
        /// </param>
        /// <param name="level">
        /// DebugLog.The level specified on construction is effective.
        /// If the level is lower than here specification, do not output.
        /// </param>
        /// <param name="msg">
        /// It is the massage contained in an output DebugLog.
        /// </param>
        public static void DebugLog(string methodName, DLevel level, string msg) {
            DebugLog(methodName, level, msg, null);
        }

        /// <summary>
        /// Output a DebugLog.
        /// </summary>
        /// <param name="methodName">
        /// A name to be specified by Operation or Provider will be used for this.
        /// </param>
        /// <param name="level">
        /// DebugLog.The level specified on construction is effective.
        /// If the level is lower than here specification, do not output.
        /// The construction is effective.
        /// </param>
        /// <param name="e">
        /// is set to a bracket of a massage.
        /// </param>
        public static void DebugLog(string methodName, DLevel level, Exception e) {
            DebugLog(methodName, level, null, e);
        }

        /// <summary>
        /// Output a DebugLog.
        /// </summary>
        /// <param name="methodName">
        /// Logging Method Name.
        /// A name to be specified by Operation or Provider will be used for this.
        /// </param>
        /// <param name="level">
        /// DebugLog.The level specified on construction is effective.
        /// If the level is lower than here specification, do not output.
        /// </param>
        /// <param name="msg">
        /// It is the massage contained in an output DebugLog.
        /// </param>
        /// <param name="e">
        /// is set to a bracket of a massage.
        /// </param>
        public static void DebugLog(string methodName, DLevel level, string msg, Exception e) {
            if (debugLogInstance == null) //If initialization has ended in failure, it does nothing.
                return;

            lock (debugLogInstance) {
                try {
                    List<string> buf = new List<string>();
                    if (!string.IsNullOrEmpty(msg)) {
                        // Divide the message into lines.
                        buf.AddRange(msg.Split('\n'));
                    }
                    if (e != null) {
                        // Divide the stack trace into lines.
                        buf.AddRange(e.ToString().Split('\n'));
                    }

                    // Output it at one line.
                    foreach (string line in buf) {
                        debugLogInstance.PutDebugLog(methodName, level, true, line.TrimEnd("\r\n".ToCharArray()));
                    }
                } catch {
                }
            }
        }

#endif
        #endregion

        #region UsualLog Methods

        /// <summary>
        /// Output a UsualLog.
        /// </summary>
        /// <param name="level">
        /// DebugLog.The level specified on construction is effective.
        /// If the level is lower than here specification, do not output.
        /// </param>
        /// <param name="msg">
        /// It is the massage contained in an output UsualLog.
        /// </param>
        public static void UsualLog(ULevel level, string msg) {
            if (usualLogInstance != null) {
                lock (usualLogInstance) {
                    try {
                        usualLogInstance.PutUsualLog(level, msg);
                    } catch {
                    }
                }
            }
        }

        #endregion
    }
}
