using System;
using System.Collections.Generic;
using System.Linq;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// A policy's event handling (PolicyHandleAction): the events the management server knows, by
    /// category (as the server names it) and provider, and the actions a handler may order.
    /// </summary>
    public static partial class PolicyUtility
    {
        private static List<EventInfo> eventInfos = new List<EventInfo>();

        private static IPolicyManager PolicyManager
        {
            get { return (IPolicyManager)SSCUtility.GetManagerByType(typeof(IPolicyManager).Name); }
        }

        /// <summary>Reads the events the management server knows.</summary>
        public static void InitEventInfoMap()
        {
            eventInfos = new List<EventInfo>(PolicyManager.EnumerateEventInfoList() ?? new EventInfo[0]);
        }

        /// <summary>The category's text (its name), as the category box shows and sends it.</summary>
        public static string GetCategory(EventCategory category)
        {
            return Enum.GetName(typeof(EventCategory), category);
        }

        /// <summary>Every category's text, Unknown first.</summary>
        public static List<string> GetAllStrEventCategory()
        {
            return Enum.GetValues(typeof(EventCategory)).Cast<EventCategory>().Distinct().Select(GetCategory).ToList();
        }

        /// <summary>The category of the text; Unknown for a text no category has.</summary>
        public static EventCategory ConvertStringToCategory(string category)
        {
            return Enum.GetValues(typeof(EventCategory)).Cast<EventCategory>().FirstOrDefault(c => GetCategory(c) == category);
        }

        /// <summary>The category of the event; Unknown for an event the server does not know.</summary>
        public static EventCategory GetCategoryByEventId(string eventId)
        {
            EventInfo info = GetEventInfoByEventID(eventId);
            return info == null ? EventCategory.Unknown : info.Category;
        }

        /// <summary>The events of the category.</summary>
        public static List<EventInfo> GetEventIdByCategroy(string category)
        {
            return eventInfos.Where(e => GetCategory(e.Category) == category).ToList();
        }

        /// <summary>The providers of the category's events, each once.</summary>
        public static List<string> GetProviderByCategoryStr(string category)
        {
            return GetEventIdByCategroy(category).Select(e => e.ProviderId).Distinct().ToList();
        }

        /// <summary>The category's events of the provider.</summary>
        public static List<EventInfo> GetEventIdByCategroyProvider(string category, string provider)
        {
            return GetEventIdByCategroy(category).Where(e => e.ProviderId == provider).ToList();
        }

        /// <summary>The event of the id, or null.</summary>
        public static EventInfo GetEventInfoByEventID(string eventId)
        {
            return eventInfos.FirstOrDefault(e => e.EventId == eventId);
        }

        /// <summary>The actions a handler may order (the server's action templates).</summary>
        public static List<PolicyActionOrder> GetAllPolicyActionOrder()
        {
            return new List<PolicyActionOrder>(PolicyManager.EnumeratePolicyActionOrder() ?? new PolicyActionOrder[0]);
        }

        /// <summary>The action template of the action id, or null.</summary>
        public static PolicyActionOrder GetPolicyActionOrderByPolicyActionId(Guid policyActionId)
        {
            return GetAllPolicyActionOrder().FirstOrDefault(o => o.PolicyAction.Identifier == policyActionId);
        }
    }
}
