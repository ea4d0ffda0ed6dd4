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

        /// <summary>Disables the events of the event history's entries of the numbers.</summary>
        public void UpdateDisableEventByNumber(string[] eventNumberList, DisableEventType type)
        {
            Change(t =>
            {
                List<EventHistory> history = t.GetDao<Dao.EventHistory>().Enumerate().ToList();
                foreach (string eventNumber in eventNumberList ?? new string[0])
                {
                    EventHistory entry = history.FirstOrDefault(e => e.EventNumber == eventNumber);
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
        /// Sends a test mail with the mail settings given (the environment settings' names:
        /// SMTPServer, SMTP_port, SMTP_userName, SMTP_password, SMTP_EnableSsl, MailFrom, MailTo).
        /// </summary>
        public void SendTestMail(Dictionary<string, string> settings)
        {
            Func<string, string> value = key => settings != null && settings.ContainsKey(key) ? settings[key] : null;
            try
            {
                using (System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(value("SMTPServer"), int.Parse(value("SMTP_port") ?? "25", CultureInfo.InvariantCulture)))
                {
                    client.EnableSsl = string.Equals(value("SMTP_EnableSsl"), "true", StringComparison.OrdinalIgnoreCase);
                    if (!string.IsNullOrEmpty(value("SMTP_userName")))
                    {
                        client.Credentials = new System.Net.NetworkCredential(value("SMTP_userName"), value("SMTP_password"));
                    }
                    client.Send(value("MailFrom"), value("MailTo"), "Test mail", "A test mail of the management server.");
                }
            }
            catch (Exception e)
            {
                throw new FaultException<ExecuteException>(new ExecuteException { Message = e.Message }, e.Message);
            }
        }
    }
}
