/*
 * Writes the NetApp provider's debug and usual logs through two shared instances created once by
 * the static constructor. If creating either one fails, it stays null and calls that use it do
 * nothing. Every write swallows its own exceptions, so logging through this class does not throw.
 */
using System;
using System.Collections.Generic;
using ZenvoNor;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    public static class NetAppProviderLog
    {
        private static DebugLog debugLogInstance = null;
        private static UsualLog usualLogInstance = null;
        private const string NETAPPSTORAGE_LOGFILENAME = "PvmNetApp%d.log";

        /// <summary>
        /// static constructor of NetAppProviderLog class
        /// </summary>
        static NetAppProviderLog()
        {
            // debug-log instance
            try
            {
                debugLogInstance = new DebugLog(null, ProcID.NETAPPSTORAGEPROVIDER,
                    NETAPPSTORAGE_LOGFILENAME, null);
            }
            catch { }
            try
            {
                usualLogInstance = new UsualLog(ProcID.NETAPPSTORAGEPROVIDER);
            }
            catch { }
        }

        /// <summary>
        /// Put debug-log
        /// </summary>
        /// <param name="methodName">method name</param>
        /// <param name="level">debug-log level</param>
        /// <param name="msg">logging message</param>
        public static void DebugLog(string methodName, DLevel level, string msg)
        {
            DebugLog(methodName, level, msg, null);
        }

        /// <summary>
        /// Put debug-log for using the Exception
        /// </summary>
        /// <param name="methodName">method name</param>
        /// <param name="level">debug-log level</param>
        /// <param name="e">target Exception</param>
        public static void DebugLog(string methodName, DLevel level, Exception e)
        {
            DebugLog(methodName, level, null, e);
        }

        /// <summary>
        /// Writes the message first and then the exception's text, each split on '\n' so that every
        /// line becomes a separate log entry. A null or empty message is skipped; with neither a
        /// message nor an exception, nothing is written.
        /// </summary>
        public static void DebugLog(string methodName, DLevel level, string msg, Exception e)
        {
            if (debugLogInstance == null) return;
            // The lock keeps the lines of one call together when several threads log at once.
            lock (debugLogInstance)
            {
                try
                {
                    List<string> list = new List<string>();
                    if (!string.IsNullOrEmpty(msg))
                    {
                        list.AddRange(msg.Split('\n'));
                    }
                    if (e != null)
                    {
                        list.AddRange(e.ToString().Split('\n'));
                    }
                    foreach (string str in list)
                    {
                        debugLogInstance.PutDebugLog(methodName, level, true, str);
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Serialized on the instance like the debug log; does nothing if the usual log could not
        /// be created.
        /// </summary>
        public static void UsualLog(ULevel level, string msg)
        {
            if (usualLogInstance != null)
            {
                lock (usualLogInstance)
                {
                    try
                    {
                        usualLogInstance.PutUsualLog(level, msg);
                    }
                    catch { }
                }
            }
        }

    }
}
