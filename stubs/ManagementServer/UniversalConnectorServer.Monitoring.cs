// Part of the management-server stand-in: what the resource monitor service monitors (the groups and
// resource pools whose enabled monitoring profile names that monitor, the running hosts of groups with their machine,
// profile and custom properties) and the alive monitoring settings (TBL_GeneralParameter, one
// parameter per setting, under its environment setting's key as ssc update environment names it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The enabled monitoring profile set on the target, or null.</summary>
        private static MonitoringProfile EnabledProfile(Transaction t, Guid targetId)
        {
            MonitoringProfile profile = WithSettings(t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(targetId));
            return profile != null && profile.Enabled ? profile : null;
        }

        /// <summary>
        /// The enabled monitoring profile set on the target when it names one of the resource monitors
        /// (SysmonPerfManagerName, the monitor's address as ssc and the consoles set it), or null.
        /// </summary>
        private static MonitoringProfile MonitorsProfile(Transaction t, Guid targetId, string[] managerNameList)
        {
            MonitoringProfile profile = EnabledProfile(t, targetId);
            string monitor;
            return profile != null && profile.ExtendedParameters.TryGetValue("SysmonPerfManagerName", out monitor)
                && (managerNameList ?? new string[0]).Contains(monitor, StringComparer.OrdinalIgnoreCase) ? profile : null;
        }

        /// <summary>The groups whose enabled monitoring profile names one of the resource monitors, with the profile.</summary>
        public Dictionary<ServerGroup, MonitoringProfile> EnumerateMonitoringGroup(string[] managerNameList)
        {
            return Read(t =>
            {
                Dictionary<ServerGroup, MonitoringProfile> groups = new Dictionary<ServerGroup, MonitoringProfile>();
                foreach (ServerGroup group in t.GetDao<Dao.ServerGroup>().Enumerate().ToList())
                {
                    MonitoringProfile profile = MonitorsProfile(t, group.Identifier, managerNameList);
                    if (profile != null)
                    {
                        groups.Add(group, profile);
                    }
                }
                return groups;
            });
        }

        /// <summary>The resource pools whose enabled monitoring profile names one of the resource monitors, with the profile.</summary>
        public Dictionary<ResourcePoolCompound, MonitoringProfile> EnumerateMonitoringResourcePool(string[] managerNameList)
        {
            return Read(t =>
            {
                Dictionary<ResourcePoolCompound, MonitoringProfile> pools = new Dictionary<ResourcePoolCompound, MonitoringProfile>();
                foreach (ResourcePoolCompound pool in t.GetDao<Dao.ResourcePoolCompound>().Enumerate().ToList())
                {
                    MonitoringProfile profile = MonitorsProfile(t, pool.Identifier, managerNameList);
                    if (profile != null)
                    {
                        pools.Add(pool, profile);
                    }
                }
                return pools;
            });
        }

        /// <summary>
        /// The hosts of the groups, each with the detail of the machine it runs on (none when it runs
        /// on none), its monitoring profile (else its group's) and its custom properties as variables.
        /// </summary>
        public MonitoringHost[] EnumerateMonitoringHostByGroupIds(Guid[] groupIds)
        {
            return Read(t =>
            {
                List<MonitoringHost> hosts = new List<MonitoringHost>();
                foreach (Guid groupId in (groupIds ?? new Guid[0]).Distinct())
                {
                    foreach (ServerDefinition host in t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, groupId)).ToList())
                    {
                        Machine machine = host.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(host.MachineId);
                        MachineDetail detail = null;
                        if (machine != null)
                        {
                            detail = NewDetail(t, machine);
                            Detail(t, host, detail);
                        }
                        hosts.Add(new MonitoringHost
                        {
                            serverDefinition = host,
                            machineDetail = detail,
                            monitoringProfile = WithSettings(t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(host.Identifier)) ?? WithSettings(t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(groupId)),
                            variables = t.GetDao<Dao.CustomProperty>().Enumerate(host.Identifier).Where(p => !string.IsNullOrEmpty(p.Name))
                                .GroupBy(p => p.Name).ToDictionary(p => p.Key, p => p.First().Value),
                        });
                    }
                }
                return hosts.ToArray();
            });
        }

        /// <summary>The environment settings' keys (as ssc update environment names them) of the alive monitoring's members named otherwise.</summary>
        private static readonly Dictionary<string, string> SettingKeys = new Dictionary<string, string>
        {
            { "EnablePingMonitor", "EnablePingMonitoring" }, { "EnablePortMonitor", "EnablePortMonitoring" }, { "EnableVmsMonitor", "EnableVMSMonitor" },
        };

        private static string SettingKey(PropertyInfo property)
        {
            return SettingKeys.ContainsKey(property.Name) ? SettingKeys[property.Name] : property.Name;
        }

        /// <summary>The settings as stored, one general parameter per property under its environment setting's key (those never stored keep their default).</summary>
        private static T ReadSettings<T>() where T : new()
        {
            T settings = new T();
            Read(t =>
            {
                foreach (PropertyInfo property in typeof(T).GetProperties().Where(p => p.CanWrite))
                {
                    GeneralParameter parameter = t.GetDao<Dao.GeneralParameter>().Read(SettingKey(property));
                    if (parameter != null && parameter.Value != null)
                    {
                        property.SetValue(settings, Convert.ChangeType(parameter.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
                    }
                }
                return settings;
            });
            return settings;
        }

        /// <summary>Stores the settings a client sends (its data members; the others it cannot send).</summary>
        private static void WriteSettings<T>(T settings)
        {
            Change(t =>
            {
                Dao.GeneralParameter dao = t.GetDao<Dao.GeneralParameter>();
                foreach (PropertyInfo property in typeof(T).GetProperties().Where(p => p.CanRead && p.IsDefined(typeof(System.Runtime.Serialization.DataMemberAttribute), false)))
                {
                    string value = Convert.ToString(property.GetValue(settings, null), CultureInfo.InvariantCulture);
                    GeneralParameter parameter = dao.Read(SettingKey(property));
                    if (parameter == null)
                    {
                        dao.Create(new GeneralParameter { Identifier = Guid.NewGuid(), ParameterKey = SettingKey(property), Value = value });
                    }
                    else
                    {
                        parameter.Value = value;
                        dao.Update(parameter);
                    }
                }
            });
        }

        public RegularAliveMonitoringConfiguration GetRegularAliveMonitoringConfiguration()
        {
            return ReadSettings<RegularAliveMonitoringConfiguration>();
        }

        public void UpdateRegularAliveMonitoringConfiguration(RegularAliveMonitoringConfiguration conf)
        {
            WriteSettings(conf);
        }

        public BmcAliveMonitoringConfiguration GetBmcAliveMonitoringConfiguration()
        {
            return ReadSettings<BmcAliveMonitoringConfiguration>();
        }

        public void UpdateBmcAliveMonitoringConfiguration(BmcAliveMonitoringConfiguration conf)
        {
            WriteSettings(conf);
        }
    }
}
