using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The named machine profiles' page (AddMachineProfileAction): a profile's settings as the page
    /// shows them, and a profile added or changed from the page's form (profilename, description,
    /// publicType Shared or Dedicated with the group of selectedgroupCombox, cpu, memory in MB,
    /// disksize in MB, the extended disks' rows, networks: the networks the NICs connect to, comma-separated in NIC order).
    /// </summary>
    public static partial class MachineProfileUtility
    {
        /// <summary>The bus numbers and positions an extended disk may take.</summary>
        private const int BusNumbers = 4;
        private const int Positions = 16;

        private static IProfileManager ProfileManager
        {
            get { return (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name); }
        }

        /// <summary>The group of the tenant among the groups, or null.</summary>
        public static ServerGroup GetServerGroupByTenantId(string tenantId, ServerGroup[] groups)
        {
            return string.IsNullOrEmpty(tenantId) ? null : groups.FirstOrDefault(g => g.TenantId == tenantId);
        }

        /// <summary>The resource pool kind of its name or its text (Shared for neither).</summary>
        public static ResourcePoolType StringToResourcePoolType(string type)
        {
            foreach (ResourcePoolType value in Enum.GetValues(typeof(ResourcePoolType)))
            {
                if (string.Equals(value.ToString(), type, StringComparison.OrdinalIgnoreCase) || SSCUtility.ResourcePoolTypeToString(value) == type)
                {
                    return value;
                }
            }
            return ResourcePoolType.Shared;
        }

        /// <summary>The tenant of the group among those a dedicated resource may belong to; null for none.</summary>
        public static string GetTenantIdByServerGroup(Guid groupId)
        {
            ServerGroup group = GetAvailableGroup().FirstOrDefault(g => g.Identifier == groupId);
            return group == null ? null : group.TenantId;
        }

        /// <summary>The groups a dedicated profile may belong to, the tenant's selected.</summary>
        public static SSCMenu InitSelectGroupCombox(string tenantId)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = "selectedgroupCombox";
            foreach (ServerGroup group in GetAvailableGroup())
            {
                menu.Add(CreateItem(SSCUtility.GuidToString(group.Identifier), group.Name, !string.IsNullOrEmpty(tenantId) && group.TenantId == tenantId));
            }
            return menu;
        }

        /// <summary>The named machine profiles by name.</summary>
        public static List<MachineProfile> GetNamedMachineProfileList()
        {
            return (ProfileManager.EnumerateNamedMachineProfile() ?? new MachineProfile[0]).OrderBy(p => p.ProfileName).ToList();
        }

        /// <summary>The profiles to start a new one from (none first, selected).</summary>
        public static SSCMenu GetNamedMachineProfileCombox(List<MachineProfile> profiles)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = "selectedProfileCombox";
            menu.Add(CreateItem(string.Empty, Resources.Messages.Text_Not_Setting, true));
            foreach (MachineProfile profile in profiles)
            {
                menu.Add(CreateItem(SSCUtility.GuidToString(profile.Identifier), profile.ProfileName, false));
            }
            return menu;
        }

        /// <summary>The profile's settings (an empty form for none), with the networks of the group.</summary>
        public static Hashtable InitProfileInfo(MachineProfile profile, ElementType type, Guid groupId, Guid modelId)
        {
            ComputerSystemProfile system = (profile == null ? null : profile.ComputerSystemProfile) ?? new ComputerSystemProfile { ResourcePoolType = ResourcePoolType.Shared };
            StorageProfile[] disks = (profile == null ? null : profile.StorageProfiles) ?? new StorageProfile[0];
            Hashtable info = new Hashtable();
            info.Add("profileid", profile == null ? string.Empty : SSCUtility.GuidToString(profile.Identifier));
            info.Add("profilename", profile == null ? string.Empty : profile.ProfileName);
            info.Add("description", system.Description ?? string.Empty);
            info.Add("publicType", SSCUtility.ConvertEnumTypeToString(system.ResourcePoolType));
            info.Add("groupid", groupId == Guid.Empty ? string.Empty : SSCUtility.GuidToString(groupId));
            info.Add("cpu", profile == null || profile.CpuProfile == null ? string.Empty : profile.CpuProfile.VirtualQuantity.ToString(CultureInfo.InvariantCulture));
            info.Add("memory", profile == null || profile.MemoryProfile == null ? string.Empty : profile.MemoryProfile.VirtualQuantity.ToString(CultureInfo.InvariantCulture));
            info.Add("disksize", disks.Length == 0 ? string.Empty : disks[0].Size.ToString(CultureInfo.InvariantCulture));
            info.Add("extenddisks", disks.Skip(1).Select((d, i) => ProfileDisk(i + 1, d, d.BusNumber * Positions + d.Position)).ToArray());
            Dictionary<NetworkType, string[]> networks = null;
            if (groupId != Guid.Empty)
            {
                INetworkDeviceManager networkManager = (INetworkDeviceManager)SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name);
                networks = networkManager.EnumerateVirtualNetworkNameByGroupInfo(groupId, Guid.Empty);
            }
            info.Add("networkInfo", InitNetworkInfo(profile, networks));
            return info;
        }

        /// <summary>The profile's NICs with the networks they connect to, and the networks to choose from.</summary>
        public static Hashtable InitNetworkInfo(MachineProfile profile, Dictionary<NetworkType, string[]> networkList)
        {
            Hashtable info = new Hashtable();
            info.Add("networks", ((profile == null ? null : profile.NetworkProfiles) ?? new NetworkProfile[0]).OrderBy(n => n.IndexId).Select(n => n.ConnectedDevice ?? string.Empty).ToArray());
            info.Add("networknames", (networkList ?? new Dictionary<NetworkType, string[]>()).SelectMany(p => p.Value ?? new string[0]).Distinct().ToArray());
            return info;
        }

        /// <summary>The extended disks (all but the first) of the group's machine profile, each with its bus number and position.</summary>
        public static List<ExtendDiskInfomationList> GetExtendDiskBusNumberAndPosition(ElementType type, Guid targetId, Guid modelId)
        {
            List<ExtendDiskInfomationList> list = new List<ExtendDiskInfomationList>();
            StorageProfile[] disks = GroupDisks(type, targetId, modelId);
            for (int i = 1; i < disks.Length; i++)
            {
                ExtendDiskInfomation disk = new ExtendDiskInfomation();
                disk.Identifier = disks[i].Identifier;
                disk.ExtendDiskSize = disks[i].Size.ToString(CultureInfo.InvariantCulture);
                disk.ExtendDiskBusNumber = CreateNumberMenu("extenddiskbusnumber" + i, BusNumbers, disks[i].BusNumber);
                disk.ExtendDiskPosition = CreateNumberMenu("extenddiskposition" + i, Positions, disks[i].Position);
                list.Add(new ExtendDiskInfomationList { Index = i, ExtendDisk = disk });
            }
            return list;
        }

        /// <summary>
        /// The form's row of the extended disk of the number: its kind, and the number's slot among those the group's disks
        /// and the system disk (bus 0, position 0) leave free, so that the form's new disks, numbered after its own, take different ones.
        /// </summary>
        public static ExtendDiskInfo InitExtendDiskInfo(int diskNumber, ElementType type, Guid targetId, Guid modelId)
        {
            HashSet<int> used = new HashSet<int>(GroupDisks(type, targetId, modelId).Select(d => d.BusNumber * Positions + d.Position));
            int slot = Enumerable.Range(1, BusNumbers * Positions - 1).Where(s => !used.Contains(s)).Skip(Math.Max(diskNumber - 1, 0)).FirstOrDefault();
            return ProfileDisk(diskNumber, null, slot);
        }

        /// <summary>The form's row of an extended disk (none: a new one) of the number: its size, whether it is independent and how, its slot (the page's disk rows, as a VM's).</summary>
        private static ExtendDiskInfo ProfileDisk(int number, StorageProfile disk, int slot)
        {
            ExtendDiskInfo row = new ExtendDiskInfo();
            row.Identifier = disk == null ? Guid.NewGuid() : disk.Identifier;
            row.ExtendDiskTagFlag = SSCUtility.GuidToString(row.Identifier);
            row.ExtendDiskSize = disk == null ? string.Empty : disk.Size.ToString(CultureInfo.InvariantCulture);
            row.ExtendDiskType = StorageUtility.InitDiskIndependentTypeListComboBox("extenddisktype" + number, disk == null ? DiskType.None : disk.DiskType);
            row.IsExtendDiskIndependent = disk != null && IsDiskIndependent(disk.DiskType);
            row.ExtendDiskBusNumber = CreateNumberMenu("extenddiskbusnumber" + number, BusNumbers, slot / Positions);
            row.ExtendDiskPosition = CreateNumberMenu("extenddiskposition" + number, Positions, slot % Positions);
            return row;
        }

        /// <summary>The extended disks of the form's rows (tabIndexs "extdisk-N_..." in their order, each with its fields suffixed N), numbered from 1.</summary>
        private static List<StorageProfile> FormDisks(HttpRequest request)
        {
            List<StorageProfile> disks = new List<StorageProfile>();
            foreach (string row in SSCUtility.StringSplit(request["tabIndexs"]))
            {
                string n = row.Split('_')[0].Split('-').Last();
                disks.Add(new StorageProfile
                {
                    IndexId = disks.Count + 1, Type = StorageType.ExtendedDisk, Size = int.Parse(request["extenddisksize" + n], CultureInfo.InvariantCulture),
                    DiskType = string.IsNullOrEmpty(request["checkbox-isextenddiskindependent" + n]) ? DiskType.None : StringToExtendDiskType(request["extenddisktype" + n]),
                    BusNumber = int.Parse(request["extenddiskbusnumber" + n], CultureInfo.InvariantCulture), Position = int.Parse(request["extenddiskposition" + n], CultureInfo.InvariantCulture),
                });
            }
            return disks;
        }

        /// <summary>Adds the named profile of the page's form, or answers why not.</summary>
        public static void AddMachineProfile()
        {
            HttpResponse response = HttpContext.Current.Response;
            string name = HttpContext.Current.Request["profilename"];
            if (string.IsNullOrEmpty(name) || GetNamedMachineProfileList().Any(p => p.ProfileName == name))
            {
                response.StatusCode = 400;
                response.Write(JsonSerializer.GetInstance().ToJson(new[] { new Hashtable { { "Message", string.IsNullOrEmpty(name) ? "The profile has no name." : "A profile named " + name + " exists." } } }));
                return;
            }
            MachineProfile profile = FromForm(new MachineProfile());
            ProfileManager.CreateNamedMachineProfile(profile);
            response.Write(" ");
        }

        /// <summary>Writes the page's form over the named profile.</summary>
        public static void UpdateMachineProfile(Guid profileId)
        {
            ProfileManager.UpdateNamedMachineProfile(FromForm(ProfileManager.GetNamedMachineProfileById(profileId)));
        }

        private static MachineProfile FromForm(MachineProfile profile)
        {
            HttpRequest request = HttpContext.Current.Request;
            profile.ProfileName = request["profilename"] ?? profile.ProfileName;
            ResourcePoolType poolType = StringToResourcePoolType(request["publicType"]);
            ServerGroup group = GetAvailableGroup().FirstOrDefault(g => g.Identifier == SSCUtility.StringToGuid(request["selectedgroupCombox"]));
            profile.ComputerSystemProfile = profile.ComputerSystemProfile ?? new ComputerSystemProfile();
            profile.ComputerSystemProfile.NamedFlag = true;
            profile.ComputerSystemProfile.ProfileName = profile.ProfileName;
            profile.ComputerSystemProfile.Description = request["description"];
            profile.ComputerSystemProfile.ResourcePoolType = poolType;
            profile.ComputerSystemProfile.TenantId = poolType == ResourcePoolType.Dedicated && group != null ? group.TenantId : null;
            profile.CpuProfile = string.IsNullOrEmpty(request["cpu"]) ? null : new ResourceAllocationBase { VirtualQuantity = int.Parse(request["cpu"], CultureInfo.InvariantCulture) };
            profile.MemoryProfile = string.IsNullOrEmpty(request["memory"]) ? null : new ResourceAllocationBase { VirtualQuantity = int.Parse(request["memory"], CultureInfo.InvariantCulture) };
            List<StorageProfile> disks = FormDisks(request);
            profile.StorageProfiles = string.IsNullOrEmpty(request["disksize"]) && disks.Count == 0 ? null
                : new[] { new StorageProfile { IndexId = 0, Size = string.IsNullOrEmpty(request["disksize"]) ? 0 : int.Parse(request["disksize"], CultureInfo.InvariantCulture) } }.Concat(disks).ToArray();
            profile.NetworkProfiles = SSCUtility.StringSplit(request["networks"]).Select((network, i) => new NetworkProfile { IndexId = i + 1, ConnectedDevice = network }).ToArray();
            return profile;
        }

        private static StorageProfile[] GroupDisks(ElementType type, Guid targetId, Guid modelId)
        {
            IVMManager vmManager = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
            MachineProfile profile = targetId == Guid.Empty ? null : vmManager.GetMachineProfile(type, targetId, modelId);
            return (profile == null ? null : profile.StorageProfiles) ?? new StorageProfile[0];
        }

        private static SSCMenu CreateNumberMenu(string id, int count, int selected)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = id;
            for (int i = 0; i < count; i++)
            {
                string number = i.ToString(CultureInfo.InvariantCulture);
                menu.Add(CreateItem(number, number, i == selected));
            }
            return menu;
        }

        private static SSCMenuItem CreateItem(string action, string name, bool selected)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.action = action;
            item.name = name;
            item.selected = selected;
            return item;
        }
    }
}
