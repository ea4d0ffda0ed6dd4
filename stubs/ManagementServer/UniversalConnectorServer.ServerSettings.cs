// Part of the management-server stand-in: settings the management server keeps among its environment
// settings (TBL_GeneralParameter, one row per key): the disabled features, the disabled events, the
// users' graph settings and the management servers of the group; and the checks a client asks of it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private const string DisabledFeatureKey = "DisabledFeature.";
        private const string DisabledEventKey = "DisabledEvent.";
        private const string GraphSettingKey = "GraphSetting.";
        private const string ManagementServerKey = "ManagementServer.";

        /// <summary>The stored settings whose key starts with the prefix, by the rest of the key.</summary>
        private static Dictionary<string, GeneralParameter> Settings(Transaction t, string prefix)
        {
            return t.GetDao<Dao.GeneralParameter>().Enumerate().Where(p => p.ParameterKey != null && p.ParameterKey.StartsWith(prefix, StringComparison.Ordinal))
                .GroupBy(p => p.ParameterKey.Substring(prefix.Length)).ToDictionary(g => g.Key, g => g.First());
        }

        private static void SetSetting(Transaction t, string key, string value)
        {
            Dao.GeneralParameter dao = t.GetDao<Dao.GeneralParameter>();
            GeneralParameter stored = dao.Read(key);
            if (value == null)
            {
                if (stored != null)
                {
                    dao.Delete(stored);
                }
            }
            else if (stored == null)
            {
                dao.Create(new GeneralParameter { ParameterKey = key, Value = value });
            }
            else
            {
                stored.Value = value;
                dao.Update(stored);
            }
        }

        /// <summary>Disables the feature (function, component, machine type flags) for the machine (all machines for Guid.Empty), or enables it again.</summary>
        public void ControlFeature(Guid machineIdentifier, SSCSupportFeatures funcValue, bool enable)
        {
            Change(t =>
            {
                string name = machineIdentifier == Guid.Empty ? null : ReadMachine(t, machineIdentifier).Name;
                SetSetting(t, DisabledFeatureKey + machineIdentifier.ToString("N") + "." + ((int)funcValue).ToString(CultureInfo.InvariantCulture), enable ? null : name ?? string.Empty);
            });
        }

        /// <summary>The features disabled for the machine (every disabled feature for Guid.Empty).</summary>
        public NotSupportedFeature[] GetDisabledFeature(Guid machineId)
        {
            return Read(t => Settings(t, DisabledFeatureKey).Select(s => s.Key.Split('.'))
                .Where(k => machineId == Guid.Empty || new Guid(k[0]) == machineId)
                .Select(k => new NotSupportedFeature
                {
                    Identifier = new Guid(k[0]),
                    MachineName = Settings(t, DisabledFeatureKey)[k[0] + "." + k[1]].Value,
                    NotSupportValue = (SSCSupportFeatures)int.Parse(k[1], CultureInfo.InvariantCulture),
                }).ToArray());
        }

        private static string EventKey(EventInfo info)
        {
            return DisabledEventKey + string.Join("|", info.ProviderId ?? string.Empty, info.EventSource ?? string.Empty, info.EventId ?? string.Empty);
        }

        /// <summary>The events (by provider, source and id, with their category) of the event history.</summary>
        public EventInfo[] EnumerateEventInfoList()
        {
            return Read(t => t.GetDao<Dao.EventHistory>().Enumerate().Where(e => !string.IsNullOrEmpty(e.DetailId))
                .Select(e => new { e.ProviderId, e.ProviderName, e.DetailId, e.EventCategory }).Distinct().ToList()
                .Select(e => new EventInfo { ProviderId = e.ProviderId, EventSource = e.ProviderName, EventId = e.DetailId, Category = (EventCategory)e.EventCategory }).ToArray());
        }

        /// <summary>The disabled events with how each is disabled.</summary>
        public Dictionary<EventInfo, DisableEventType> EnumerateDisableEvents()
        {
            return Read(t => Settings(t, DisabledEventKey).ToDictionary(s =>
            {
                string[] parts = s.Key.Split('|');
                return new EventInfo { ProviderId = parts[0], EventSource = parts[1], EventId = parts[2] };
            }, s => (DisableEventType)int.Parse(s.Value.Value, CultureInfo.InvariantCulture)));
        }

        public void UpdateDisableEvent(EventInfo[] providerEventList, DisableEventType type)
        {
            Change(t =>
            {
                foreach (EventInfo info in providerEventList ?? new EventInfo[0])
                {
                    SetSetting(t, EventKey(info), ((int)type).ToString(CultureInfo.InvariantCulture));
                }
            });
        }

        /// <summary>
        /// Disables the events of the event history's entries of the numbers, or of the operation log's entries
        /// of the ids (the operating log's Disable sends its checked rows' ids).
        /// </summary>
        public void UpdateDisableEventByNumber(string[] eventNumberList, DisableEventType type)
        {
            Change(t =>
            {
                List<EventHistory> history = t.GetDao<Dao.EventHistory>().Enumerate().ToList();
                foreach (string eventNumber in eventNumberList ?? new string[0])
                {
                    Guid logId;
                    ManagementLogHistory log = Guid.TryParse(eventNumber, out logId) ? t.GetDao<Dao.ManagementLogHistory>().Read(logId) : null;
                    EventHistory entry = history.FirstOrDefault(e => e.EventNumber == (log == null ? eventNumber : log.EventIndividualNumber));
                    if (entry == null)
                    {
                        throw NotFound("Event", eventNumber);
                    }
                    SetSetting(t, EventKey(new EventInfo { ProviderId = entry.ProviderId, EventSource = entry.ProviderName, EventId = entry.DetailId }), ((int)type).ToString(CultureInfo.InvariantCulture));
                }
            });
        }

        public void DeleteDisableEvent(EventInfo[] providerEventList)
        {
            Change(t =>
            {
                foreach (EventInfo info in providerEventList ?? new EventInfo[0])
                {
                    SetSetting(t, EventKey(info), null);
                }
            });
        }

        private static string GraphKey(SettingCondition condition)
        {
            condition = condition ?? new SettingCondition();
            return GraphSettingKey + string.Join("|", condition.UserID, condition.GraphID, condition.GUID, condition.ResourcePoolId, condition.HostID, condition.ModelID, condition.PerfInfo);
        }

        /// <summary>The graph setting stored for the first of the conditions that has one, or null.</summary>
        public GraphSetting GetGraphSetting(SettingCondition[] settingConditions)
        {
            return Read(t =>
            {
                foreach (SettingCondition condition in settingConditions ?? new SettingCondition[0])
                {
                    GeneralParameter stored = t.GetDao<Dao.GeneralParameter>().Read(GraphKey(condition));
                    if (stored != null)
                    {
                        using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(stored.Value)))
                        {
                            return new GraphSetting { SettingCondition = condition, Setting = (Setting)new DataContractSerializer(typeof(Setting)).ReadObject(stream) };
                        }
                    }
                }
                return null;
            });
        }

        /// <summary>Stores each graph setting under its condition.</summary>
        public void SaveGraphSetting(GraphSetting[] graphSettings)
        {
            Change(t =>
            {
                foreach (GraphSetting setting in graphSettings ?? new GraphSetting[0])
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        new DataContractSerializer(typeof(Setting)).WriteObject(stream, setting.Setting ?? new Setting());
                        SetSetting(t, GraphKey(setting.SettingCondition), System.Text.Encoding.UTF8.GetString(stream.ToArray()));
                    }
                }
            });
        }

        public void DeleteGraphSetting(SettingCondition[] settingConditions)
        {
            Change(t =>
            {
                foreach (SettingCondition condition in settingConditions ?? new SettingCondition[0])
                {
                    SetSetting(t, GraphKey(condition), null);
                }
            });
        }

        /// <summary>The management servers of the group (by display name, with their address); their status is not known here.</summary>
        public ManagementServerInformation[] EnumerateManagementServer()
        {
            return Read(t => Settings(t, ManagementServerKey).Select(s => new ManagementServerInformation
            {
                DisplayName = s.Key,
                Url = Uri.IsWellFormedUriString(s.Value.Value, UriKind.Absolute) ? new Uri(s.Value.Value) : null,
                ConnectStatus = ConnectionStatus.Unknown.ToString(),
            }).ToArray());
        }

        public void DeleteManagementServer(string[] managementServerNameList)
        {
            Change(t =>
            {
                Dictionary<string, GeneralParameter> servers = Settings(t, ManagementServerKey);
                foreach (string name in managementServerNameList ?? new string[0])
                {
                    if (!servers.ContainsKey(name))
                    {
                        throw NotFound("Management server", name);
                    }
                    SetSetting(t, ManagementServerKey + name, null);
                }
            });
        }

        /// <summary>Changes the address of the management server of the display name (no account or password is recorded for one here, so updatePassword changes nothing).</summary>
        public void UpdateManagementServer(ManagementServerInformation managementServerInformation, bool updatePassword)
        {
            Change(t =>
            {
                if (!Settings(t, ManagementServerKey).ContainsKey(managementServerInformation.DisplayName ?? string.Empty))
                {
                    throw NotFound("Management server", managementServerInformation.DisplayName);
                }
                SetSetting(t, ManagementServerKey + managementServerInformation.DisplayName, managementServerInformation.Url == null ? string.Empty : managementServerInformation.Url.ToString());
            });
        }

        /// <summary>Whether each manager collects every target it manages.</summary>
        public void UpdateRefreshAllTarget(Dictionary<Guid, bool> managerRefreshInfo)
        {
            Change(t =>
            {
                foreach (KeyValuePair<Guid, bool> entry in managerRefreshInfo ?? new Dictionary<Guid, bool>())
                {
                    Manager manager = t.GetDao<Dao.Manager>().Read(entry.Key);
                    if (manager == null)
                    {
                        throw NotFound("Manager", entry.Key);
                    }
                    manager.RefreshAllTarget = entry.Value;
                    t.GetDao<Dao.Manager>().Update(manager);
                }
            });
        }

        /// <summary>Whether the password is the stored one of the user account (the only kind of target that has one here).</summary>
        public bool CheckPassword(ElementType modelType, Guid targetId, string oldPassword)
        {
            UserAccount account = Read(t => t.GetDao<Dao.UserAccount>().Read(targetId));
            if (account == null)
            {
                throw NotFound(modelType.ToString(), targetId);
            }
            return account.Password == ZenvoNor.Encoding.Encode(oldPassword ?? string.Empty);
        }

        /// <summary>Whether the signed-in user may open the machine's screen: the stand-in keeps no sign-in session, and every initial role may (as CheckOperationAuthority).</summary>
        public bool CheckScreenAuthority(Guid machineId)
        {
            Read(t => ReadMachine(t, machineId));
            return true;
        }

        /// <summary>The machine's power draw: pvminf records none (it is measured out of band), so it is not known (null).</summary>
        public double? GetWattage(Guid machineIdentifier)
        {
            Read(t => ReadMachine(t, machineIdentifier));
            return null;
        }

        /// <summary>
        /// A test mail with the mail settings given (the environment settings' names: SMTPServer, SMTP_port,
        /// SMTP_Send_password, SMTP_userName, SMTP_password, MailFrom, MailTo). It goes nowhere: the settings are
        /// checked and answered as the mail server would refuse them (a fault with its reply), else it is accepted.
        /// </summary>
        public void SendTestMail(Dictionary<string, string> settings)
        {
            Func<string, string> value = key => settings != null && settings.ContainsKey(key) ? (settings[key] ?? string.Empty).Trim() : string.Empty;
            int port;
            string refusal = null;
            if (Uri.CheckHostName(value("SMTPServer")) == UriHostNameType.Unknown)
            {
                refusal = "The SMTP server is not valid: '" + value("SMTPServer") + "'.";
            }
            else if (value("SMTP_port").Length > 0 && (!int.TryParse(value("SMTP_port"), NumberStyles.None, CultureInfo.InvariantCulture, out port) || port < 1 || port > 65535))
            {
                refusal = "The SMTP port is not valid: '" + value("SMTP_port") + "'.";
            }
            else if (string.Equals(value("SMTP_Send_password"), "true", StringComparison.OrdinalIgnoreCase) && (value("SMTP_userName").Length == 0 || value("SMTP_password").Length == 0))
            {
                refusal = "535 5.7.8 Authentication credentials invalid";
            }
            else if (!IsMailAddress(value("MailFrom")))
            {
                refusal = "501 5.1.7 Bad sender address syntax: '" + value("MailFrom") + "'";
            }
            else if (value("MailTo").Split(',', ';').Any(to => !IsMailAddress(to.Trim())))
            {
                refusal = "501 5.1.3 Bad recipient address syntax: '" + value("MailTo") + "'";
            }
            if (refusal != null)
            {
                throw new FaultException<ExecuteException>(new ExecuteException { Message = refusal }, refusal);
            }
        }

        private static bool IsMailAddress(string address)
        {
            try
            {
                return address.Length > 0 && new System.Net.Mail.MailAddress(address).Address == address;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
