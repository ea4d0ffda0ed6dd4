/*
 * Implements IJobLogManager as a thin layer over the inherited WcfClient proxy: each member calls
 * the proxy operation of the same name with its arguments and returns the result. A FaultException
 * from the service is rethrown as SSCException, while other exceptions propagate unwrapped. The
 * two disable-event methods that take a List turn it into an array first and pass that array to
 * the proxy.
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
    public class JobLogManager : AbstractManager, IJobLogManager
    {
        #region IJobLogManager メンバ

        /// <summary>
        /// Both dates are nullable and are passed on as given, so a null date reaches the service
        /// unchanged.
        /// </summary>
        public LatestJobInformation EnumerateLatestJob(TimeSpan interval, int count, DateTime? updateDate, DateTime? actionUpdateDate) {
            try {
                return WcfClient.EnumerateLatestJob(interval, count, updateDate, actionUpdateDate);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Shares the LatestJobInformation result type with EnumerateLatestJob but takes no
        /// interval or action update date.
        /// </summary>
        public LatestJobInformation EnumerateLatestLogHistory(int count, DateTime? updateDate) {
            try {
                return WcfClient.EnumerateLatestLogHistory(count, updateDate);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// All seven arguments are forwarded in order; periodFlag, maxCount and level are not
        /// range-checked here.
        /// </summary>
        public ManagementLogHistory[] EnumerateLogHistoryByModel(Guid identifier, String name, ElementType type, Guid baseId, Boolean periodFlag, int maxCount, EventHistoryLevel level) {
            try {
                return WcfClient.EnumerateLogHistoryByModel(identifier, name, type, baseId, periodFlag, maxCount, level);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Same arguments as EnumerateLogHistoryByModel without the level, returning job details
        /// instead of log history.
        /// </summary>
        public JobDetail[] EnumerateJobHistoryByModel(Guid identifier, String name, ElementType type, Guid baseId, bool periodFlag, int maxCount) {
            try {
                return WcfClient.EnumerateJobHistoryByModel(identifier, name, type, baseId, periodFlag, maxCount);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public ManagementLogHistoryCollection EnumerateLogHistory(Guid guid, DateTime dateTime, int days,EventHistoryLevel level, Dictionary<string, string> search)
        {
            // This empty collection is always overwritten by the proxy result or discarded when
            // the fault is rethrown, so the method returns exactly what the proxy returned, null
            // included.
            ManagementLogHistoryCollection logList = new ManagementLogHistoryCollection();
            try
            {
                logList = WcfClient.EnumerateLogHistory(guid, dateTime, days, level, search);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new SSCException(ex);
            }
            return logList;
        }

        /// <summary>
        /// Identifies events by number strings, where UpdateDisableEvent takes EventInfo objects.
        /// </summary>
        public void UpdateDisableEventByNumber(String[] eventNumList, DisableEventType disableEventType) {
            try {
                WcfClient.UpdateDisableEventByNumber(eventNumList, disableEventType);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public void UpdateDisableEvent(List<EventInfo> eventInfoList, DisableEventType disableEventType) {
            try {
                // A null list makes ToArray throw NullReferenceException before any service call,
                // and it escapes unwrapped because only FaultException is caught.
                WcfClient.UpdateDisableEvent(eventInfoList.ToArray(), disableEventType);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The result maps each EventInfo to its DisableEventType, the same pairing the update
        /// methods send.
        /// </summary>
        public Dictionary<EventInfo, DisableEventType> EnumerateDisableEvents() {
            try {
                return WcfClient.EnumerateDisableEvents();
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public void DeleteDisableEvent(List<EventInfo> eventInfoList) {
            try {
                // As in UpdateDisableEvent, a null list fails at ToArray before the service is
                // called.
                WcfClient.DeleteDisableEvent(eventInfoList.ToArray());
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public JobDetail[] EnumerateJobDetail(Guid guid, DateTime dateTime, int days, Dictionary<string, string> search) {
            try {
                return WcfClient.EnumerateJobDetail(guid, dateTime, days, search);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The job id is a string here, unlike the Guid identifiers the other members take.
        /// </summary>
        public void CancelJob(string jobId)
        {
            try
            {
                WcfClient.CancelJob(jobId);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new SSCException(ex);
            }
        }


        /// <summary>
        /// Takes only a timestamp, with no count or filter arguments.
        /// </summary>
        public JobDetail[] EnumerateJobDetailLastUpdate(DateTime lastUpdateTime) {
            try {
                return WcfClient.EnumerateJobDetailLastUpdate(lastUpdateTime);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The filter and identifier arrays are forwarded as given together with the base date and
        /// index; no paging is computed here.
        /// </summary>
        public EventHistory[] EnumerateEventHistory(DateTime baseDate, int index, EventFilter[] filterList, Guid[] identifierList) {
            try {
                return WcfClient.EnumerateEventHistory(baseDate, index, filterList, identifierList);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Each pair sends a Guid with the bool to store for it; the array is forwarded unchanged.
        /// </summary>
        public void UpdateEventConfirmed(KeyValuePair<Guid, bool>[] confirmed) {
            try {
                WcfClient.UpdateEventConfirmed(confirmed);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public EventHistory GetEventHistoryByEventNumber(String eventNumber) {
            try {
                return WcfClient.GetEventHistoryByEventNumber(eventNumber);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public EventAction[] EnumerateEventActionByEventHistoryId(Guid eventHistoryIdentifier) {
            try {
                return WcfClient.EnumerateEventActionByEventHistoryId(eventHistoryIdentifier);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public ManagementLogHistory[] EnumerateLogHistoryByEventNumber(EventHistoryLevel level, string eventNumber) {
            try {
                return WcfClient.EnumerateLogHistoryByEventNumber(level, eventNumber);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Job numbers are passed as integer pairs; the array goes to the service unchanged.
        /// </summary>
        public ManagementLogHistory[] EnumerateLogHistoryByJobNumber(EventHistoryLevel level, KeyValuePair<int, int>[] jobnumberList) {
            try {
                return WcfClient.EnumerateLogHistoryByJobNumber(level, jobnumberList);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public EventHistory[] EnumerateEventHistoryOfTarget(Guid TargetId, ElementType type) {
            try {
                return WcfClient.EnumerateEventHistoryOfTarget(TargetId, type);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        #endregion
    }
}
