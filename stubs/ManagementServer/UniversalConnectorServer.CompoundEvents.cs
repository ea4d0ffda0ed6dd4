// Part of the management-server stand-in: a policy setting's compound event, kept as the core's
// policy analysis reads it (ZenvoNor.DataAccess.Policy): no EventId, and in its extended parameters
// the composition, the events that start it (A) and those looked for with it (B), as
// "ProviderId|EventId" joined by ";", the count that must have happened and the wait in seconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Policy = ZenvoNor.DataAccess.Policy;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The setting made the compound event of the events A and B (not stored: the caller saves the setting).</summary>
        public PolicySetting GetCompoundEvents(PolicySetting policySetting, string description, EventInfo[] EventList_A, EventInfo[] EventList_B, PolicyEventCompositType compositType, int waitTime, int happenedCount)
        {
            Func<EventInfo[], string> join = events => string.Join(";", (events ?? new EventInfo[0]).Select(e => e.ProviderId + "|" + e.EventId).ToArray());
            PolicySetting setting = policySetting ?? new PolicySetting();
            setting.ProviderId = null;
            setting.EventId = null;
            setting.Description = description;
            setting.ExtendedParameters[Policy.CompositTypeKey] = compositType.ToString();
            setting.ExtendedParameters[Policy.ResourceEventsKey] = join(EventList_A);
            setting.ExtendedParameters[Policy.CompoundEventsKey] = join(EventList_B);
            setting.ExtendedParameters[Policy.WaitTimeKey] = waitTime.ToString(CultureInfo.InvariantCulture);
            setting.ExtendedParameters[Policy.HappenedCountKey] = happenedCount.ToString(CultureInfo.InvariantCulture);
            return setting;
        }

        public CompoundEventsInfo ConvertCompoundEvents(PolicySetting policySetting)
        {
            return ConvertCompoundEventsInfo(policySetting);
        }

        /// <summary>The compound event of the setting (its stored extended parameters when the one given has none).</summary>
        public CompoundEventsInfo ConvertCompoundEventsInfo(PolicySetting policySetting)
        {
            Dictionary<string, string> parameters = policySetting.ExtendedParameters;
            if (!parameters.ContainsKey(Policy.CompositTypeKey))
            {
                PolicySetting stored = Read(t => t.GetDao<Dao.PolicySetting>().Read(policySetting.Identifier));
                if (stored == null || !stored.ExtendedParameters.ContainsKey(Policy.CompositTypeKey))
                {
                    throw NotFound("Compound event of the policy setting", policySetting.Identifier);
                }
                parameters = stored.ExtendedParameters;
            }
            Func<string, PolicySettingCollection> events = key =>
            {
                string text;
                parameters.TryGetValue(key, out text);
                PolicySettingCollection settings = new PolicySettingCollection();
                settings.AddRange((text ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(new[] { '|' }, 2))
                    .Select(pair => new PolicySetting { ProviderId = pair[0], EventId = pair.Length > 1 ? pair[1] : null }));
                return settings;
            };
            Func<string, int> number = key =>
            {
                string text;
                return parameters.TryGetValue(key, out text) ? Convert.ToInt32(text, CultureInfo.InvariantCulture) : 0;
            };
            return new CompoundEventsInfo
            {
                CompositType = (PolicyEventCompositType)Enum.Parse(typeof(PolicyEventCompositType), parameters[Policy.CompositTypeKey], true),
                ResourceEvents = events(Policy.ResourceEventsKey),
                CompoundEvents = events(Policy.CompoundEventsKey),
                WaitTime = number(Policy.WaitTimeKey),
                HappenedCount = number(Policy.HappenedCountKey),
            };
        }
    }
}
