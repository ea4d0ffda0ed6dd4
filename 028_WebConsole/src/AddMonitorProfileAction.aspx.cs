/*
 * Serves the monitoring profile form through one action parameter, as the host profile form does,
 * but every check lives in FromForm. FromForm returns a message for a missing or taken name, an
 * unknown setting name or a bad interval, and Page_Load answers that message with status 400
 * before anything is saved. Settings travel as text: AddProfileInfo writes name=seconds pairs
 * joined by commas, and FromForm reads entries back. Each name is matched first against the
 * profile's current settings and then against the names the server knows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

/// <summary>
/// A named monitoring profile's form (Resource/Profile/AddMonitorProfile.aspx, opened by the monitoring
/// profile list's edit icon, editMonitorProfile, and by its Add): its name, description, resource pool
/// (public, or private to a group's tenant) and its monitoring settings, each a setting name the management
/// server knows (EnumerateMonitoringSettingNames, with its metric) and its interval (by default the one
/// EnumerateMonitoringInterval gives the name), written through CreateMonitoringProfile (addcommit) and
/// UpdateMonitoringProfile (editcommit); a setting kept keeps its thresholds.
/// </summary>
public partial class Resource_Profile_Action_AddMonitorProfileAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        IProfileManager profileManager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
        Guid profileId = SSCUtility.StringToGuid(Request["profileId"]);
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "showforadd":
                AddProfileInfo(serializerData, profileManager, null);
                break;
            case "showforedit":
                AddProfileInfo(serializerData, profileManager, profileManager.GetMonitoringProfileById(profileId));
                break;
            case "addcommit":
            case "editcommit":
                bool add = Request["action"] == "addcommit";
                // A new profile starts enabled. An edit starts from the stored profile, so kept
                // settings retain their thresholds and its other fields survive.
                MonitoringProfile profile = add ? new MonitoringProfile { Enabled = true } : profileManager.GetMonitoringProfileById(profileId);
                // On an error nothing is saved, and the profile's own fields are left unwritten,
                // because FromForm writes them only after every entry passes.
                string error = FromForm(profile, profileManager, add);
                if (error != null)
                {
                    Response.StatusCode = 400;
                    Response.Write(JsonSerializer.GetInstance().ToJson(new[] { new Hashtable { { "Message", error } } }));
                    return;
                }
                profile = add ? profileManager.CreateMonitoringProfile(profile) : profileManager.UpdateMonitoringProfile(profile);
                AddProfileInfo(serializerData, profileManager, profile);
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>Writes the form's values over the profile; answers what is wrong with them, or null.</summary>
    private string FromForm(MonitoringProfile profile, IProfileManager profileManager, bool add)
    {
        string name = Request["profilename"];
        // For an add, any profile with the name conflicts. For an edit, only a profile with a
        // different identifier conflicts, so a profile may keep its own name.
        if (string.IsNullOrEmpty(name) || profileManager.EnumerateReferenceMonitoringProfile().Any(p => p.Name == name && (add || p.Identifier != profile.Identifier)))
        {
            return string.IsNullOrEmpty(name) ? "The profile has no name." : "A profile named " + name + " exists.";
        }
        // Maps each setting name to its metric id; the next line maps each setting name to its
        // default interval in seconds.
        Dictionary<string, int> metrics = profileManager.EnumerateMonitoringSettingNames();
        Dictionary<string, int> intervals = profileManager.EnumerateMonitoringInterval();
        // The profile's current settings, matched by name so that an existing setting object,
        // thresholds included, is reused rather than rebuilt.
        MonitoringSetting[] kept = profile.MonitoringSettings ?? new MonitoringSetting[0];
        List<MonitoringSetting> settings = new List<MonitoringSetting>();
        // Each entry "name" or "name=interval in seconds", as the form lists them.
        foreach (string entry in SSCUtility.StringSplit(Request["settings"]))
        {
            // Splits on '=': "cpu=60" gives cpu and 60, "cpu" gives only cpu, and anything after a
            // second '=' is ignored.
            string[] parts = entry.Split('=');
            string settingName = parts[0].Trim();
            MonitoringSetting setting = kept.FirstOrDefault(s => s.Name == settingName);
            int interval;
            // A name must be on the profile already or known to the server. So a kept setting
            // passes even when the server no longer lists it.
            if (setting == null && !metrics.ContainsKey(settingName))
            {
                return "The management server knows no monitoring setting " + settingName + ".";
            }
            // NumberStyles.None allows only digits, with no sign, spaces or separators. "60"
            // passes; "+60", "1,000", "0" and values beyond int.MaxValue fail.
            if (parts.Length > 1 && !(int.TryParse(parts[1].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out interval) && interval > 0))
            {
                return "The interval of " + settingName + " is not a number of seconds.";
            }
            // A new setting gets the metric id for its name and the server's default interval, or
            // 300 seconds when the server gives none. metrics[settingName] cannot miss here,
            // because an unknown name has already returned above.
            setting = setting ?? new MonitoringSetting { Name = settingName, MetricId = metrics[settingName], Enabled = true, Interval = intervals.ContainsKey(settingName) ? intervals[settingName] : 300 };
            // Repeats the parse that has already passed. "cpu=60" sets 60, while "cpu" keeps the
            // kept or default interval.
            setting.Interval = parts.Length > 1 ? int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture) : setting.Interval;
            settings.Add(setting);
        }
        // Only here are the profile's fields written. Settings left out of the form are dropped,
        // because the array is replaced whole, in the form's order.
        profile.Name = name;
        profile.Description = Request["description"];
        profile.ResourcePoolType = MachineProfileUtility.StringToResourcePoolType(Request["publicType"]);
        // Keeps a tenant only for Dedicated, taken from the chosen group; other pools clear it.
        profile.TenantId = profile.ResourcePoolType == ResourcePoolType.Dedicated ? MachineProfileUtility.GetTenantIdByServerGroup(SSCUtility.StringToGuid(Request["selectedgroupCombox"])) : null;
        profile.MonitoringSettings = settings.ToArray();
        return null;
    }

    /// <summary>The profile's values for the form (an empty form for none), with the groups and the setting names offered.</summary>
    private void AddProfileInfo(Hashtable serializerData, IProfileManager profileManager, MonitoringProfile profile)
    {
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], profile == null ? (string)GetGlobalResourceObject("Messages", "Text_New") : profile.Name, "javascript:void(0);"));
        serializerData.Add("profileid", profile == null ? string.Empty : SSCUtility.GuidToString(profile.Identifier));
        serializerData.Add("profilename", profile == null ? string.Empty : profile.Name);
        serializerData.Add("description", profile == null ? string.Empty : profile.Description ?? string.Empty);
        // A new profile's form starts on the Shared pool.
        serializerData.Add("publicType", SSCUtility.ConvertEnumTypeToString(profile == null ? ResourcePoolType.Shared : profile.ResourcePoolType));
        serializerData.Add("selectedgroupCombox", MachineProfileUtility.InitSelectGroupCombox(profile != null && profile.ResourcePoolType == ResourcePoolType.Dedicated ? profile.TenantId : null));
        // For example, settings cpu at 60 and disk at 300 give "cpu=60,disk=300", the same entries
        // FromForm reads back.
        serializerData.Add("settings", string.Join(",", ((profile == null ? null : profile.MonitoringSettings) ?? new MonitoringSetting[0])
            .Select(s => s.Name + "=" + s.Interval.ToString(CultureInfo.InvariantCulture)).ToArray()));
        Dictionary<string, int> intervals = profileManager.EnumerateMonitoringInterval();
        // The names offered are sorted, each followed by its default interval when it has one: for
        // example, "cpu (60 s), disk".
        serializerData.Add("settingnames", string.Join(", ", profileManager.EnumerateMonitoringSettingNames().Keys.OrderBy(n => n)
            .Select(n => intervals.ContainsKey(n) ? n + " (" + intervals[n].ToString(CultureInfo.InvariantCulture) + " s)" : n).ToArray()));
    }
}
