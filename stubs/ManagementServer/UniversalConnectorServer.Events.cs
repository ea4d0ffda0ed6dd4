// Part of the management-server stand-in: the events it receives and their history (TBL_EventHistory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>
        /// Records each event in the history: accepted now, numbered after the highest number, its target the
        /// group or host the sender names, its report id its DetailId; and its entry in the operation log.
        /// A disabled event (the operating log's Disable) is not recorded.
        /// </summary>
        public void SendEvent(ResourceEventInformation[] resourceEventInformationList)
        {
            Change(t =>
            {
                Dao.EventHistory dao = t.GetDao<Dao.EventHistory>();
                int number = dao.Enumerate().Select(e => { int n; return int.TryParse(e.EventNumber, NumberStyles.None, CultureInfo.InvariantCulture, out n) ? n : 0; }).DefaultIfEmpty(0).Max();
                foreach (ResourceEventInformation information in resourceEventInformationList ?? new ResourceEventInformation[0])
                {
                    ResourceEventDetailInformation detail = information.Detail ?? new ResourceEventDetailInformation();
                    if (t.GetDao<Dao.GeneralParameter>().Read(EventKey(new EventInfo { ProviderId = information.ProviderId, EventSource = information.ManagerType.ToString(), EventId = detail.Id })) != null)
                    {
                        continue;
                    }
                    EventHistory history = new EventHistory
                    {
                        AcceptDate = DateTime.Now,
                        OccurredDate = detail.Time == DateTime.MinValue ? DateTime.Now : detail.Time,
                        EventNumber = (++number).ToString("D8", CultureInfo.InvariantCulture),
                        Message = string.Join(Environment.NewLine, detail.Messages ?? new string[0]),
                        ProviderId = information.ProviderId,
                        ProviderName = information.ManagerType.ToString(),
                        ProviderType = (int)information.ManagerType,
                        TargetId = information.MangerGuidOfPvm,
                        TargetInformation = information.HostName ?? information.ServerGroupName,
                        DetailId = detail.Id,
                    };
                    dao.Create(history);
                    t.GetDao<Dao.ManagementLogHistory>().Create(new ManagementLogHistory
                    {
                        EntryDate = history.AcceptDate, EventIndividualNumber = history.EventNumber, EventType = EventHistoryNumberType.UniversalConnectorEvent, TargetId = history.TargetId,
                        TargetInformation = history.TargetInformation, LogLevel = EventHistoryLevel.Information.ToString(), Message = history.Message,
                    });
                }
            });
        }

        /// <summary>
        /// The events accepted up to baseDate, newest first, from the index on; only those of the targets when identifiers are given,
        /// and those the filters keep (a message that holds the text, any case, or does not).
        /// </summary>
        public EventHistory[] EnumerateEventHistory(DateTime baseDate, int index, EventFilter[] filterList, Guid[] identifierList)
        {
            foreach (EventFilter filter in filterList ?? new EventFilter[0])
            {
                if (filter.Target != EventFilterType.Summary || (filter.Formula != ConditionFormulaType.Match && filter.Formula != ConditionFormulaType.NotMatch))
                {
                    throw Unserved("EnumerateEventHistory with the filter " + filter.Target + " " + filter.Formula);
                }
            }
            return Read(t => t.GetDao<Dao.EventHistory>().EnumerateByAcceptDate(baseDate, System.Data.SqlTypes.SqlDateTime.MinValue.Value, SortOrder.Descending)
                .Where(e => identifierList == null || identifierList.Length == 0 || identifierList.Contains(e.TargetId))
                .Where(e => (filterList ?? new EventFilter[0]).All(f => ((e.Message ?? string.Empty).IndexOf(Convert.ToString(f.Value, CultureInfo.InvariantCulture) ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0) == (f.Formula == ConditionFormulaType.Match)))
                .Skip(Math.Max(index, 0)).ToArray());
        }

        public EventHistory[] EnumerateEventHistoryOfTarget(Guid targetId, ElementType type)
        {
            return Read(t => t.GetDao<Dao.EventHistory>().Enumerate(targetId, type, Guid.Empty, SortOrder.Descending, int.MaxValue).ToArray());
        }

        public EventHistory GetEventHistoryByEventNumber(string eventNumber)
        {
            EventHistory history = Read(t => t.GetDao<Dao.EventHistory>().Enumerate().FirstOrDefault(e => e.EventNumber == eventNumber));
            if (history == null)
            {
                throw NotFound("Event", eventNumber);
            }
            return history;
        }

        /// <summary>Marks each event confirmed or not.</summary>
        public void UpdateEventConfirmed(KeyValuePair<Guid, bool>[] confirmed)
        {
            Change(t =>
            {
                Dao.EventHistory dao = t.GetDao<Dao.EventHistory>();
                foreach (KeyValuePair<Guid, bool> entry in confirmed ?? new KeyValuePair<Guid, bool>[0])
                {
                    EventHistory history = dao.Read(entry.Key);
                    if (history == null)
                    {
                        throw NotFound("Event", entry.Key);
                    }
                    history.Confirmed = entry.Value;
                    dao.Update(history);
                }
            });
        }
    }
}
