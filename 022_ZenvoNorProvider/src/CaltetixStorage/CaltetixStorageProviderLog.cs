using System;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>The iStorage provider's debug log (PvmCaltetixStorage%d.log); logging never fails an operation.</summary>
    public static class CaltetixStorageProviderLog
    {
        private static ZenvoNor.DebugLog debugLogInstance;

        static CaltetixStorageProviderLog()
        {
            try
            {
                debugLogInstance = new ZenvoNor.DebugLog(null, ZenvoNor.ProcID.StorageProvider, "PvmCaltetixStorage%d.log", null);
            }
            catch
            {
            }
        }

        public static void DebugLog(string methodName, DLevel level, string msg)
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
                    }
                }
            }
        }

        public static void DebugLog(string methodName, DLevel level, string msg, Exception e)
        {
            DebugLog(methodName, level, msg + " " + e);
        }
    }

    /// <summary>
    /// Locks the provider's operations share: adddel serialises changes of an array's logical disks
    /// and LD sets, collect the reading of an array into the configuration database, OpeLockObj the
    /// IOPS settings.
    /// </summary>
    static class CaltetixStorageProviderMutex
    {
        internal static object adddel = new object();
        internal static object collect = new object();
        internal static object OpeLockObj = new object();
    }

    /// <summary>The text of an iSM API error code, a format of the code ({0}), the call ({1}) and its resource ({2}).</summary>
    public class CaltetixStorageProviderIBError
    {
        public string GetMessage(int ismErrorCode)
        {
            string reason;
            switch (ismErrorCode)
            {
                case -1: reason = "a parameter is not valid"; break;
                case -3: case -11: reason = "the disk array is not registered in iSM"; break;
                case -4: case -36: reason = "iSM's tables are being updated"; break;
                case -6: reason = "no such entry"; break;
                case -9: reason = "a configuration is running on the disk array"; break;
                case -18: reason = "it is set already"; break;
                case -31: reason = "it is defined already or beyond what can be defined"; break;
                case -78: case -79: reason = "the disk array's access control for volume sets is not available"; break;
                case Wrapper.SMWrapperAPIConstants.RC_COMMUNICATE_SUBSM:
                case Wrapper.SMWrapperAPIConstants.RC_COMMUNICATE_ANYERR: reason = "the iSM storage manager cannot be reached"; break;
                default: reason = "error"; break;
            }
            return "iSM error {0} in {1} ({2}): " + reason + ".";
        }
    }
}
