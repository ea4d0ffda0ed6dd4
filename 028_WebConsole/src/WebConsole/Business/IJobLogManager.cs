/*
 * Declares the job, log and event history contract. It covers the latest jobs and logs, history by
 * model, by date span, by event number or by job number, disabled events, event confirmation and
 * job cancel. Date-based reads take either a start date with a day count or a single last-update
 * time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZenvoNor;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using System.Collections.Generic;
using WebConsole.Web.Util;
using ZenvoNor.Common;

namespace WebConsole.Business
{
    /// <summary>The operations of JobLogManager that the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IJobLogManager
    {
        /// <summary>
        /// updateDate and actionUpdateDate are nullable, so a caller may pass null for either one.
        /// </summary>
        LatestJobInformation EnumerateLatestJob(TimeSpan interval, int count, DateTime? updateDate, DateTime? actionUpdateDate);
        LatestJobInformation EnumerateLatestLogHistory(int count, DateTime? updateDate);
        ManagementLogHistory[] EnumerateLogHistoryByModel(Guid identifier, String name, ElementType type, Guid baseId, Boolean periodFlag, int maxCount, EventHistoryLevel level);
        JobDetail[] EnumerateJobHistoryByModel(Guid identifier, String name, ElementType type, Guid baseId, bool periodFlag, int maxCount);
        /// <summary>
        /// dateTime and days set the span. search is a string-to-string dictionary of filter
        /// values, and level sets the history level.
        /// </summary>
        ManagementLogHistoryCollection EnumerateLogHistory(Guid guid, DateTime dateTime, int days,EventHistoryLevel level, Dictionary<string, string> search);
        void UpdateDisableEventByNumber(String[] eventNumList, DisableEventType disableEventType);
        /// <summary>
        /// The second of two ways to disable events: this one takes EventInfo objects, while
        /// UpdateDisableEventByNumber takes event number strings. Both take a DisableEventType.
        /// </summary>
        void UpdateDisableEvent(List<EventInfo> eventInfoList, DisableEventType disableEventType);
        /// <summary>
        /// Keys are EventInfo objects, so keys taken from this result can be handed to
        /// DeleteDisableEvent.
        /// </summary>
        Dictionary<EventInfo, DisableEventType> EnumerateDisableEvents();
        void DeleteDisableEvent(List<EventInfo> eventInfoList);
        JobDetail[] EnumerateJobDetail(Guid guid, DateTime dateTime, int days, Dictionary<string, string> search);
        void CancelJob(string jobId);
        JobDetail[] EnumerateJobDetailLastUpdate(DateTime lastUpdateTime);
        EventHistory[] EnumerateEventHistory(DateTime baseDate, int index, EventFilter[] filterList, Guid[] identifierList);
        /// <summary>
        /// Each pair carries an event history id and the confirmed flag for it.
        /// </summary>
        void UpdateEventConfirmed(KeyValuePair<Guid, bool>[] confirmed);
        EventHistory GetEventHistoryByEventNumber(String eventNumber);
        EventAction[] EnumerateEventActionByEventHistoryId(Guid eventHistoryIdentifier);
        ManagementLogHistory[] EnumerateLogHistoryByEventNumber(EventHistoryLevel level, string eventNumber);
        /// <summary>
        /// Each entry of jobnumberList pairs two ints.
        /// </summary>
        ManagementLogHistory[] EnumerateLogHistoryByJobNumber(EventHistoryLevel level, KeyValuePair<int, int>[] jobnumberList);
        EventHistory[] EnumerateEventHistoryOfTarget(Guid TargetId, ElementType type);
    }
}
