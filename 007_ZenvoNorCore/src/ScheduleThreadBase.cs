using System;
using System.Globalization;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Core
{
    /// <summary>
    /// Base of the management server's scheduled threads: each runs its pass every GetInterval()
    /// minutes (the GeneralParameter under intervalKey, else intervalDafaultMinute) and writes its
    /// debug log to &lt;logFileName&gt;1.log.
    /// </summary>
    public abstract class ScheduleThreadBase
    {
        protected string intervalKey;
        protected int intervalDafaultMinute;
        protected string logFileName;
        private DebugLog log;

        private DebugLog Log
        {
            get
            {
                if (log == null)
                {
                    log = new DebugLog(null, ProcID.PROC_ID_EventManager, logFileName + "%d.log", null);
                }
                return log;
            }
        }

        protected void Logger(DLevel level, string message)
        {
            Log.PutDebugLog(GetType().Name, level, true, message);
        }

        protected void LoggerOfException(Exception exception)
        {
            Log.PutDebugLog(GetType().Name, DLevel.ERROR, true, exception.ToString());
        }

        protected void LoggerClose()
        {
            log = null;
        }

        /// <summary>The minutes between passes: the stored value when it is a positive number, else the default.</summary>
        protected int GetInterval()
        {
            try
            {
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    Model.GeneralParameter parameter = transaction.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Read(intervalKey);
                    int minute;
                    if (parameter != null && int.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out minute) && minute > 0)
                    {
                        return minute;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerOfException(e);
            }
            return intervalDafaultMinute;
        }
    }
}
