using System;
using Resources;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>Texts of the operation log and job pages.</summary>
    public static partial class JobLogUtility
    {
        /// <summary>A log entry's level (EventHistoryLevel name) as text; a level of another name as it is.</summary>
        public static string GetGlobalizedLogLevel(ManagementLogHistory log)
        {
            EventHistoryLevel level;
            return Enum.TryParse(log.LogLevel, true, out level) ? GetGlobalizedLogLevel(level) : log.LogLevel;
        }

        /// <summary>Debug is detail, information and notice normal, critical fatal; warning and error by their names; others by their names.</summary>
        public static string GetGlobalizedLogLevel(EventHistoryLevel level)
        {
            switch (level)
            {
                case EventHistoryLevel.Debug:
                    return Messages.Text_LogLevel_Detail;
                case EventHistoryLevel.Information:
                case EventHistoryLevel.Notice:
                    return Messages.Text_LogLevel_Normal;
                case EventHistoryLevel.Warning:
                    return Messages.Text_LogLevel_Warning;
                case EventHistoryLevel.Error:
                    return Messages.Text_LogLevel_Error;
                case EventHistoryLevel.Critical:
                    return Messages.Text_LogLevel_Fatal;
                default:
                    return level.ToString();
            }
        }

        /// <summary>A job action's state (EventActionStatus) as text.</summary>
        public static string GetGlobalizedActionStatus(EventAction action)
        {
            switch (action.ActionStatus)
            {
                case EventActionStatus.Unexcuted:
                    return Messages.Text_ActionStatus_BeforeStart;
                case EventActionStatus.InProcess:
                    return Messages.Text_ActionStatus_Inprocess;
                case EventActionStatus.Success:
                case EventActionStatus.Completed:
                    return Messages.Text_ActionStatus_Success;
                case EventActionStatus.CompletedWithErrors:
                    return Messages.Text_ActionStatus_Warning;
                case EventActionStatus.Failure:
                    return Messages.Text_ActionStatus_Failure;
                case EventActionStatus.QueueError:
                    return Messages.Text_ActionStatus_AbnormalTermination;
                case EventActionStatus.Cancel:
                    return Messages.Text_ActionStatus_Cancel;
                default:
                    return Messages.Text_ActionStatus_Unknown;
            }
        }

        /// <summary>A job action's summary, as the management server wrote it.</summary>
        public static string GetSummaryText(EventAction action)
        {
            return action.Summary;
        }
    }
}
