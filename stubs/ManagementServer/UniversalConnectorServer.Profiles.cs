// Part of the management-server stand-in: the profiles of groups and hosts (TBL_MachineProfile with its
// parts, TBL_CustomProfile with its OS setting, TBL_MonitoringProfile), a group's optimized-placement options, machines'
// maintenance mode, and the job list (the stand-in runs no jobs).
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>Writes the target's profile: over the one it has, else as a new one related to it by TargetId.</summary>
        private static T SetProfile<T, TDao>(Transaction t, Guid targetId, T profile)
            where T : ModelBase, new()
            where TDao : Dao.ProfileDaoBase<T>, new()
        {
            TDao dao = t.GetDao<TDao>();
            T stored = dao.ReadByTargetId(targetId);
            if (stored != null)
            {
                profile.ElementId = stored.ElementId;
                dao.Update(profile);
                return profile;
            }
            profile.ElementId = Guid.Empty;
            dao.Create(profile);
            Relate(t, typeof(T).Name, "TargetId", targetId, profile.ElementId);
            return profile;
        }

        private const string MachineProfilePartsKey = "MachineProfileParts";

        /// <summary>Keeps the profile's parts (no column holds them) among its extended parameters.</summary>
        private static MachineProfile KeepParts(MachineProfile profile)
        {
            profile.ExtendedParameters[MachineProfilePartsKey] = ToXml(new MachineProfile
            {
                ComputerSystemProfile = profile.ComputerSystemProfile, CpuProfile = profile.CpuProfile, MemoryProfile = profile.MemoryProfile,
                StorageProfiles = profile.StorageProfiles, NetworkProfiles = profile.NetworkProfiles, CustomSettingProfile = profile.CustomSettingProfile,
            });
            return profile;
        }

        /// <summary>The profile with its parts kept with it (null stays null).</summary>
        private static MachineProfile WithParts(MachineProfile profile)
        {
            string xml;
            if (profile != null && profile.ExtendedParameters.TryGetValue(MachineProfilePartsKey, out xml))
            {
                MachineProfile parts = FromXml<MachineProfile>(xml);
                profile.ComputerSystemProfile = parts.ComputerSystemProfile;
                profile.CpuProfile = parts.CpuProfile;
                profile.MemoryProfile = parts.MemoryProfile;
                profile.StorageProfiles = parts.StorageProfiles;
                profile.NetworkProfiles = parts.NetworkProfiles;
                profile.CustomSettingProfile = parts.CustomSettingProfile;
                profile.ExtendedParameters.Remove(MachineProfilePartsKey);
            }
            if (profile != null && profile.ComputerSystemProfile == null && !string.IsNullOrEmpty(profile.ProfileName))
            {
                // A named profile's system part names it.
                profile.ComputerSystemProfile = new ComputerSystemProfile { NamedFlag = true, ProfileName = profile.ProfileName };
            }
            if (profile != null && profile.ComputerSystemProfile != null)
            {
                // The system part is the profile's own record (the profile list names a profile by it).
                profile.ComputerSystemProfile.Identifier = profile.Identifier;
            }
            return profile;
        }

        /// <summary>The machine profile of the group or host, or null.</summary>
        public MachineProfile GetMachineProfile(ElementType type, Guid targetId, Guid modelId)
        {
            return WithParts(Read(t => t.GetDao<Dao.MachineProfile>().ReadByTargetId(targetId)));
        }

        public void SetMachineProfile(ElementType type, Guid targetId, MachineProfile machineProfile)
        {
            Change(t => SetProfile<MachineProfile, Dao.MachineProfile>(t, targetId, KeepParts(machineProfile)));
        }

        private const string OsCustomSettingKey = "OsCustomSetting";

        private const string OrganizedDefinitionKey = "OrganizedDefinition";

        /// <summary>Keeps the profile's OS setting and its organization's (no column holds them) among its extended parameters.</summary>
        private static CustomProfile KeepOsSetting(CustomProfile profile)
        {
            profile.ExtendedParameters[OsCustomSettingKey] = profile.OsCustomSetting == null ? "" : ToXml(profile.OsCustomSetting);
            profile.ExtendedParameters[OrganizedDefinitionKey] = profile.OrganizedDefinition == null ? "" : ToXml(profile.OrganizedDefinition);
            return profile;
        }

        /// <summary>The profile with its OS setting and its organization's kept with it (null stays null).</summary>
        private static CustomProfile WithOsSetting(CustomProfile profile)
        {
            string xml;
            if (profile != null && profile.ExtendedParameters.TryGetValue(OsCustomSettingKey, out xml))
            {
                profile.OsCustomSetting = string.IsNullOrEmpty(xml) ? null : FromXml<OsCustomSetting>(xml);
                profile.ExtendedParameters.Remove(OsCustomSettingKey);
            }
            if (profile != null && profile.ExtendedParameters.TryGetValue(OrganizedDefinitionKey, out xml))
            {
                profile.OrganizedDefinition = string.IsNullOrEmpty(xml) ? null : FromXml<OrganizedDefinition>(xml);
                profile.ExtendedParameters.Remove(OrganizedDefinitionKey);
            }
            return profile;
        }

        /// <summary>The host profile of the group or host (of type CustomProfile: the named profile itself), or null.</summary>
        public CustomProfile GetHostProfile(ElementType type, Guid targetId)
        {
            return WithOsSetting(Read(t => type == ElementType.CustomProfile ? t.GetDao<Dao.CustomProfile>().Read(targetId) : t.GetDao<Dao.CustomProfile>().ReadByTargetId(targetId)));
        }

        public CustomProfile SetHostProfile(ElementType type, Guid targetId, CustomProfile hostProfile, Dictionary<string, bool> updatePasswords)
        {
            CustomProfile written = null;
            Change(t => written = SetProfile<CustomProfile, Dao.CustomProfile>(t, targetId, KeepOsSetting(hostProfile)));
            return WithOsSetting(written);
        }

        private const string MonitoringSettingsKey = "MonitoringSettings";

        /// <summary>
        /// Keeps the profile's monitoring settings (no table holds them) among its extended parameters, and
        /// its resource monitor account's password encoded, as its readers decode it: a password the client
        /// sends with SysmonPerfUpdatePassword true (as typed, by ssc and the web connector) is encoded and
        /// the flag cleared; otherwise the password is the stored one that the client read.
        /// </summary>
        private static MonitoringProfile KeepSettings(MonitoringProfile profile)
        {
            profile.ExtendedParameters[MonitoringSettingsKey] = ToXml(profile.MonitoringSettings ?? new MonitoringSetting[0]);
            string update;
            if (profile.ExtendedParameters.TryGetValue("SysmonPerfUpdatePassword", out update) && string.Equals(update, "true", StringComparison.OrdinalIgnoreCase))
            {
                string password;
                profile.ExtendedParameters.TryGetValue("SysmonPerfAccountPassword", out password);
                profile.ExtendedParameters["SysmonPerfAccountPassword"] = ZenvoNor.Encoding.Encode(password ?? string.Empty);
                profile.ExtendedParameters["SysmonPerfUpdatePassword"] = false.ToString();
            }
            return profile;
        }

        /// <summary>The profile with the monitoring settings kept with it (null stays null).</summary>
        private static MonitoringProfile WithSettings(MonitoringProfile profile)
        {
            string xml;
            if (profile != null && profile.ExtendedParameters.TryGetValue(MonitoringSettingsKey, out xml))
            {
                profile.MonitoringSettings = string.IsNullOrEmpty(xml) ? new MonitoringSetting[0] : FromXml<MonitoringSetting[]>(xml);
                profile.ExtendedParameters.Remove(MonitoringSettingsKey);
            }
            return profile;
        }

        /// <summary>The names of the monitoring settings the profiles hold, each with its metric's id.</summary>
        public Dictionary<string, int> EnumerateMonitoringSettingNames()
        {
            Dictionary<string, int> names = new Dictionary<string, int>();
            foreach (MonitoringSetting setting in EnumerateReferenceMonitoringProfile().SelectMany(p => p.MonitoringSettings ?? new MonitoringSetting[0]))
            {
                if (!string.IsNullOrEmpty(setting.Name))
                {
                    names[setting.Name] = setting.MetricId;
                }
            }
            return names;
        }

        /// <summary>The named monitoring profiles a group or host may take: those of no tenant and those of its group's tenant.</summary>
        public MonitoringProfile[] EnumerateAvailableMonitoringProfile(Guid targetId, ElementType targetType)
        {
            return Read(t =>
            {
                ServerGroup group = targetType == ElementType.ServerDefinition ? ReadGroup(t, ReadHost(t, targetId).OwnerGroupId) : ReadGroup(t, targetId);
                return NamedMonitoringProfiles(t)
                    .Where(p => string.IsNullOrEmpty(p.TenantId) || p.TenantId == group.TenantId)
                    .Select(WithSettings).ToArray();
            });
        }

        /// <summary>The monitoring profile of the group or host (a host of none takes over its group's), or null.</summary>
        public MonitoringProfile GetMonitoringProfile(ElementType type, Guid targetId)
        {
            return WithSettings(Read(t =>
            {
                MonitoringProfile profile = t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(targetId);
                ServerDefinition host = profile == null && type == ElementType.ServerDefinition ? t.GetDao<Dao.ServerDefinition>().Read(targetId) : null;
                return host == null ? profile : t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(host.OwnerGroupId);
            }));
        }

        public MonitoringProfile SetMonitoringProfile(ElementType type, Guid targetId, MonitoringProfile monitorProfile)
        {
            MonitoringProfile written = null;
            Change(t => written = SetProfile<MonitoringProfile, Dao.MonitoringProfile>(t, targetId, KeepSettings(monitorProfile)));
            return WithSettings(written);
        }

        public MonitoringProfile CreateMonitoringProfile(MonitoringProfile monitorProfile)
        {
            return WithSettings(CreateProfile<MonitoringProfile, Dao.MonitoringProfile>(KeepSettings(monitorProfile)));
        }

        /// <summary>The named monitoring profiles (those a group or host takes a copy of), without the copies (a target's, by its TargetId).</summary>
        private static List<MonitoringProfile> NamedMonitoringProfiles(Transaction t)
        {
            HashSet<Guid> copies = new HashSet<Guid>();
            using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT Identifier FROM TBL_MonitoringProfile WHERE TargetId IS NOT NULL AND TargetId <> @Empty", t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Empty", Guid.Empty);
                using (System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        copies.Add(reader.GetGuid(0));
                    }
                }
            }
            return t.GetDao<Dao.MonitoringProfile>().Enumerate().Where(p => !string.IsNullOrEmpty(p.Name) && !copies.Contains(p.Identifier)).ToList();
        }

        /// <summary>The named monitoring profiles (those a group or host takes a copy of).</summary>
        public MonitoringProfile[] EnumerateReferenceMonitoringProfile()
        {
            return Read(t => NamedMonitoringProfiles(t).Select(WithSettings).ToArray());
        }

        public void DeleteMonitoringProfile(Guid[] monitorProfileIdList)
        {
            DeleteProfiles<MonitoringProfile, Dao.MonitoringProfile>(monitorProfileIdList);
        }

        private static T CreateProfile<T, TDao>(T profile) where T : ModelBase, new() where TDao : Dao.ProfileDaoBase<T>, new()
        {
            profile.ElementId = Guid.Empty;
            Change(t => t.GetDao<TDao>().Create(profile));
            return profile;
        }

        private static T UpdateProfile<T, TDao>(T profile) where T : ModelBase, new() where TDao : Dao.ProfileDaoBase<T>, new()
        {
            Change(t =>
            {
                if (t.GetDao<TDao>().Read(profile.ElementId) == null)
                {
                    throw NotFound("Profile", profile.ElementId);
                }
                t.GetDao<TDao>().Update(profile);
            });
            return profile;
        }

        private static T QueryProfile<T, TDao>(Guid id) where T : ModelBase, new() where TDao : Dao.ProfileDaoBase<T>, new()
        {
            T profile = Read(t => t.GetDao<TDao>().Read(id));
            if (profile == null)
            {
                throw NotFound("Profile", id);
            }
            return profile;
        }

        private static void DeleteProfiles<T, TDao>(Guid[] ids) where T : ModelBase, new() where TDao : Dao.ProfileDaoBase<T>, new()
        {
            Change(t =>
            {
                foreach (Guid id in ids ?? new Guid[0])
                {
                    if (t.GetDao<TDao>().Delete(id) == 0)
                    {
                        throw NotFound("Profile", id);
                    }
                }
            });
        }

        /// <summary>The named machine profiles (those with a profile name).</summary>
        public MachineProfile[] EnumerateNamedMachineProfile()
        {
            return Read(t => t.GetDao<Dao.MachineProfile>().Enumerate().Where(p => !string.IsNullOrEmpty(p.ProfileName)).Select(WithParts).ToArray());
        }

        public MachineProfile CreateNamedMachineProfile(MachineProfile machineProfile)
        {
            return WithParts(CreateProfile<MachineProfile, Dao.MachineProfile>(KeepParts(machineProfile)));
        }

        public MachineProfile UpdateNamedMachineProfile(MachineProfile machineProfile)
        {
            return WithParts(UpdateProfile<MachineProfile, Dao.MachineProfile>(KeepParts(machineProfile)));
        }

        public MachineProfile GetNamedMachineProfileById(Guid namedMachineProfileId)
        {
            return WithParts(QueryProfile<MachineProfile, Dao.MachineProfile>(namedMachineProfileId));
        }

        public void DeleteNamedMachineProfile(Guid[] machineProfileIdList)
        {
            DeleteProfiles<MachineProfile, Dao.MachineProfile>(machineProfileIdList);
        }

        /// <summary>The named host profiles (those with a profile name).</summary>
        public CustomProfile[] EnumerateHostProfile()
        {
            return Read(t => t.GetDao<Dao.CustomProfile>().Enumerate().Where(p => !string.IsNullOrEmpty(p.ProfileName)).Select(WithOsSetting).ToArray());
        }

        public CustomProfile CreateHostProfile(CustomProfile hostProfile, Dictionary<string, bool> updatePasswords)
        {
            return WithOsSetting(CreateProfile<CustomProfile, Dao.CustomProfile>(KeepOsSetting(hostProfile)));
        }

        public CustomProfile UpdateHostProfile(CustomProfile hostProfile, Dictionary<string, bool> updatePasswords)
        {
            return WithOsSetting(UpdateProfile<CustomProfile, Dao.CustomProfile>(KeepOsSetting(hostProfile)));
        }

        public void DeleteHostProfile(Guid[] hostProfileIdList)
        {
            DeleteProfiles<CustomProfile, Dao.CustomProfile>(hostProfileIdList);
        }

        public MonitoringProfile QueryMonitoringProfile(Guid targetProfileId)
        {
            return WithSettings(QueryProfile<MonitoringProfile, Dao.MonitoringProfile>(targetProfileId));
        }

        public MonitoringProfile UpdateMonitoringProfile(MonitoringProfile monitorProfile)
        {
            return WithSettings(UpdateProfile<MonitoringProfile, Dao.MonitoringProfile>(KeepSettings(monitorProfile)));
        }

        /// <summary>Keeps the options among the group's extended parameters, where the group's readers look for them.</summary>
        public void SetOptimizedPlacement(Guid groupIdentifier, Dictionary<string, string> optimizedOption)
        {
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, groupIdentifier);
                foreach (KeyValuePair<string, string> option in optimizedOption ?? new Dictionary<string, string>())
                {
                    group.ExtendedParameters[option.Key] = option.Value;
                }
                t.GetDao<Dao.ServerGroup>().Update(group);
            });
        }

        /// <summary>Sets the machines' maintenance mode; answers the machines set.</summary>
        public Guid[] SetMaintenanceMode(Guid[] machineIdentifierList, MaintenanceStatus maintenanceStatus)
        {
            Change(t =>
            {
                foreach (Guid id in machineIdentifierList ?? new Guid[0])
                {
                    Machine machine = ReadMachine(t, id);
                    machine.MaintenanceStatus = maintenanceStatus;
                    t.GetDao<Dao.Machine>().Update(machine);
                }
            });
            return machineIdentifierList ?? new Guid[0];
        }

        /// <summary>The running jobs of the number: the stand-in starts no jobs, so there are none.</summary>
        public Dictionary<string, JobInfo[]> GetJobList(string jobId)
        {
            return new Dictionary<string, JobInfo[]>();
        }
    }
}
