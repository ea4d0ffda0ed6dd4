using System;
using System.Collections;
using System.Web;
using Resources;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>A VM's profile as the import wizard shows it and takes its second page back.</summary>
    public static partial class MachineProfileUtility
    {
        /// <summary>
        /// The system disk's type, size and datastore (the VM server's datastores and the choice of
        /// a datastore by tag, whose value is 32 zeros and "tag") of the profile's disks.
        /// </summary>
        public static Hashtable InitDiskInfo(StorageProfile[] disks, DiskPartitionCollection datastores, DeviceSlotInformation[] slots)
        {
            StorageProfile system = Array.Find(disks ?? new StorageProfile[0], d => d.Type == StorageType.SystemDisk);
            Hashtable info = new Hashtable();
            info.Add("systemDiskType", InitDiskTypeListComboBox("systemdisktypeliscombobox", system == null ? DiskType.None : system.DiskType, DiskType.SystemDisk));
            info.Add("systemDiskSize", system == null || system.Size <= 0 ? string.Empty : system.Size.ToString());
            SSCMenu datastoreMenu = InitDatastoreListComboBoxForCreateVM("systemdiskdatastoreliscombobox", datastores);
            datastoreMenu.Add(new SSCMenuItem { name = Messages.Text_TagSet, action = Guid.Empty.ToString("N") + "tag" });
            info.Add("systemDiskDatastore", datastoreMenu);
            info.Add("systemDiskTagFlag", "tag");
            return info;
        }

        /// <summary>The CPUs, memory and the NICs' networks of the wizard's second page, where it posts them.</summary>
        public static void UpdateMachineProfileSettingForVMImport(MachineProfile profile)
        {
            HttpRequest request = HttpContext.Current.Request;
            profile.CpuProfile = profile.CpuProfile ?? new ResourceAllocationBase();
            profile.MemoryProfile = profile.MemoryProfile ?? new ResourceAllocationBase();
            SetAllocation(profile.CpuProfile, request, "cpunumber", "cpulimit", "cpureservation", "cpusharevaluemanually", "cpusharevaluecheck");
            SetAllocation(profile.MemoryProfile, request, "memorysize", "memorylimit", "memoryreservation", "memorysharevaluemanually", "memorysharevaluecheck");
            foreach (NetworkProfile nic in profile.NetworkProfiles ?? new NetworkProfile[0])
            {
                string network = request["virtualnetworkliscombox" + nic.IndexId];
                if (network != null)
                {
                    nic.ConnectedDevice = network;
                }
            }
        }

        private static void SetAllocation(ResourceAllocationBase allocation, HttpRequest request, string quantity, string limit, string reservation, string weight, string presetWeight)
        {
            int value;
            if (int.TryParse(request[quantity], out value))
            {
                allocation.VirtualQuantity = value;
            }
            if (int.TryParse(request[limit], out value))
            {
                allocation.Limit = value;
            }
            if (int.TryParse(request[reservation], out value))
            {
                allocation.Reservation = value;
            }
            if (int.TryParse(request[weight], out value) || int.TryParse(request[presetWeight], out value))
            {
                allocation.Weight = value;
            }
        }

        /// <summary>An extended disk tab's number and identifier from its id ("extend-2_" and the identifier).</summary>
        public static void GetTabIndexAndIdentifierFromInput(string input, ref int index, ref Guid identifier)
        {
            string[] parts = (input ?? string.Empty).Split('_');
            string[] tab = parts[0].Split('-');
            index = SSCUtility.ParseStringToInt(tab[tab.Length - 1]);
            identifier = parts.Length > 1 ? SSCUtility.StringToGuid(parts[1]) : Guid.Empty;
        }

        /// <summary>The controller type and bus of a bus box's value (the type's name and one digit, e.g. "SCSI0"); none given leaves both.</summary>
        public static void GetBusNumberAndControlTypeFromInput(string input, ref int busNumber, ref ControllerType controllerType)
        {
            if (!string.IsNullOrEmpty(input) && input.Length > 1)
            {
                busNumber = int.Parse(input.Substring(input.Length - 1));
                controllerType = (ControllerType)Enum.Parse(typeof(ControllerType), input.Substring(0, input.Length - 1), true);
            }
        }
    }
}
