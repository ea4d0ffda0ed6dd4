using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Host profiles of groups and hosts: a target's profile as the host profile tab shows it, the
    /// named profiles it may take, and the taking of one. A target's profile taken from a named one
    /// carries that profile's name in its OS setting (NamedFlag, ProfileName); it has no profile name
    /// of its own, so it is not listed among the named ones.
    /// </summary>
    public static partial class HostProfileUtility
    {
        private static IProfileManager ProfileManager
        {
            get { return (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name); }
        }

        /// <summary>The named profile the profile is, or was taken from; null when none.</summary>
        private static CustomProfile FindNamedProfile(CustomProfile profile, IEnumerable<CustomProfile> namedProfiles)
        {
            if (profile == null)
            {
                return null;
            }
            OsCustomSetting os = profile.OsCustomSetting;
            foreach (CustomProfile named in namedProfiles)
            {
                if (named.Identifier == profile.Identifier
                    || (os != null && os.NamedFlag && named.ProfileName == os.ProfileName))
                {
                    return named;
                }
            }
            return null;
        }

        /// <summary>
        /// The profile's settings for the page (an empty profile for the OS type when there is
        /// none): the named profile it comes from ("profileid", "profilename"), its OS type, host
        /// name and account, its organization and licence, and its domain.
        /// </summary>
        public static Hashtable InitProfileInfo(CustomProfile profile, OperatingSystemType osType, ElementType type, Guid targetId)
        {
            CustomProfile named = FindNamedProfile(profile, ProfileManager.EnumerateReferenceHostProfile(targetId, type) ?? new CustomProfile[0]);
            OsCustomSetting os = (profile == null ? null : profile.OsCustomSetting) ?? new OsCustomSetting { OperatingSystemType = osType };
            OrganizedDefinition organized = (profile == null ? null : profile.OrganizedDefinition) ?? new OrganizedDefinition();
            OsCustomDefinition domain = (profile == null ? null : profile.OsCustomDefinition) ?? new OsCustomDefinition();

            Hashtable info = new Hashtable();
            info.Add("profileid", named == null ? string.Empty : SSCUtility.GuidToString(named.Identifier));
            info.Add("profilename", named == null ? string.Empty : named.ProfileName);
            info.Add("ostype", SSCUtility.ConvertEnumTypeToString(osType));
            info.Add("hostname", os.HostName ?? string.Empty);
            info.Add("defaultaccount", os.DefaultAccount ?? string.Empty);
            info.Add("owner", organized.Owner ?? string.Empty);
            info.Add("organization", organized.Organization ?? string.Empty);
            info.Add("productid", organized.ProductId ?? string.Empty);
            info.Add("timezone", organized.TimezoneCustomCode ?? string.Empty);
            info.Add("licensemode", SSCUtility.ConvertEnumTypeToString(organized.LicenseMode));
            info.Add("maxconnection", organized.MaxConnection);
            info.Add("domaintype", SSCUtility.ConvertEnumTypeToString(domain.DomainType));
            info.Add("networkname", domain.NetworkName ?? string.Empty);
            info.Add("domainaccount", domain.DomainAccount ?? string.Empty);
            info.Add("domainsuffix", domain.DomainSuffix ?? string.Empty);
            return info;
        }

        /// <summary>
        /// Gives the target the named profile's settings. The target keeps its own licence
        /// (organization) settings unless licenceInitializeByProfile, or it has none.
        /// </summary>
        public static void SetHostProfile(ElementType type, Guid targetId, Guid profileId, bool licenceInitializeByProfile)
        {
            IProfileManager manager = ProfileManager;
            CustomProfile named = manager.GetHostProfile(ElementType.CustomProfile, profileId);
            if (named == null)
            {
                return;
            }
            CustomProfile current = manager.GetHostProfile(type, targetId);
            CustomProfile profile = new CustomProfile();
            profile.OsCustomSetting = named.OsCustomSetting ?? new OsCustomSetting();
            profile.OsCustomSetting.NamedFlag = true;
            profile.OsCustomSetting.ProfileName = named.ProfileName;
            profile.OsCustomSetting.Source = ProfileSource.Group;
            profile.OsCustomDefinition = named.OsCustomDefinition;
            profile.AccountProfiles = named.AccountProfiles;
            profile.CustomProperties = named.CustomProperties;
            profile.FirstLogonCommands = named.FirstLogonCommands;
            profile.NetworkCustomDefinitions = named.NetworkCustomDefinitions;
            profile.OrganizedDefinition = licenceInitializeByProfile || current == null || current.OrganizedDefinition == null
                ? named.OrganizedDefinition : current.OrganizedDefinition;
            manager.SetHostProfile(type, targetId, profile, new Dictionary<string, bool>());
        }

        /// <summary>The OS types a host profile is made for (a VM server's hosts run a server OS), the given one selected.</summary>
        public static SSCMenu initOSTypeComboxinOperatingView(OperatingSystemType osType, ServerGroupType groupType)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = "ostypelistcombox";
            menu.name = "ostypelistcombox";
            List<OperatingSystemType> types = new List<OperatingSystemType> { OperatingSystemType.None, OperatingSystemType.WindowsServer };
            if (groupType != ServerGroupType.VMServer)
            {
                types.Add(OperatingSystemType.WindowsClient);
            }
            types.Add(OperatingSystemType.Linux);
            foreach (OperatingSystemType type in types)
            {
                SSCMenuItem item = new SSCMenuItem();
                item.action = SSCUtility.ConvertEnumTypeToString(type);
                item.name = SSCUtility.GetStringOperatingSystemType(type);
                item.selected = type == osType;
                menu.Add(item);
            }
            return menu;
        }

        /// <summary>The named profiles of the OS type that the target may take, the given one selected.</summary>
        public static SSCMenu InitHostProfileListCombox(OperatingSystemType osType, Guid selectedProfileId, Guid targetId, ElementType type)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = "hostprofilelistcombox";
            menu.name = "hostprofilelistcombox";
            AddNamedProfiles(menu, osType, selectedProfileId, targetId, type);
            return menu;
        }

        /// <summary>
        /// The named profiles of the OS type, then the group's models whose own host profile is of
        /// that OS type; the given profile selected.
        /// </summary>
        public static SSCMenu InitHostProfileAndModelListCombox(OperatingSystemType osType, Guid selectedProfileId, Guid targetId, ElementType type)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = "hostprofileandmodellistcombox";
            menu.name = "hostprofileandmodellistcombox";
            AddNamedProfiles(menu, osType, selectedProfileId, targetId, type);
            if (type == ElementType.ServerGroup)
            {
                IGroupManager groupManager = (IGroupManager)SSCUtility.GetManagerByType(typeof(IGroupManager).Name);
                foreach (ServerGroup model in groupManager.EnumerateSubGroup(targetId) ?? new ServerGroupCollection())
                {
                    CustomProfile profile = ProfileManager.GetHostProfile(ElementType.ServerGroup, model.Identifier);
                    if (profile != null && profile.OsCustomSetting != null && profile.OsCustomSetting.OperatingSystemType == osType)
                    {
                        SSCMenuItem item = new SSCMenuItem();
                        item.action = SSCUtility.GuidToString(model.Identifier);
                        item.name = model.Name;
                        menu.Add(item);
                    }
                }
            }
            return menu;
        }

        private static void AddNamedProfiles(SSCMenu menu, OperatingSystemType osType, Guid selectedProfileId, Guid targetId, ElementType type)
        {
            foreach (CustomProfile named in ProfileManager.EnumerateReferenceHostProfile(targetId, type) ?? new CustomProfile[0])
            {
                if (named.OsCustomSetting == null || named.OsCustomSetting.OperatingSystemType != osType)
                {
                    continue;
                }
                SSCMenuItem item = new SSCMenuItem();
                item.action = SSCUtility.GuidToString(named.Identifier);
                item.name = named.ProfileName;
                item.selected = named.Identifier == selectedProfileId;
                menu.Add(item);
            }
        }
    }
}
