using System;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The disks of a VM to be made (from a template, a profile or an import): their type, datastore and slot boxes.</summary>
    public static partial class MachineProfileUtility
    {
        /// <summary>
        /// The disk's type: thin or thick, and for an extended disk also a raw disk (a LUN), the
        /// current one selected (each value a DiskType name).
        /// </summary>
        public static SSCMenu InitDiskTypeListComboBox(string id, DiskType current, DiskType diskKind)
        {
            return MachineUtility.DiskTypeMenu(id, current, diskKind == DiskType.ExtendedDisk
                ? new DiskType[] { DiskType.Thin, DiskType.Thick, DiskType.Raw_Physical, DiskType.Raw_Virtual } : new DiskType[] { DiskType.Thin, DiskType.Thick });
        }

        /// <summary>The VM server's datastores (each value the datastore's id, 32 digits, then its name), the first selected.</summary>
        public static SSCMenu InitDatastoreListComboBoxForCreateVM(string id, DiskPartitionCollection datastores)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = id;
            menu.name = id;
            foreach (DiskPartition datastore in datastores ?? new DiskPartitionCollection())
            {
                menu.Add(new SSCMenuItem { id = datastore.Identifier.ToString("N"), name = datastore.Name, action = datastore.Identifier.ToString("N") + datastore.Name, selected = menu.GetItemCount() == 0 });
            }
            return menu;
        }

        /// <summary>
        /// The extended disk of the tab (the profile's disk, else a new one) with its type, size,
        /// datastore (the disk's own selected) and a free slot; raw disks are offered when allowRaw.
        /// </summary>
        public static ExtendDiskInfo InitExtendDiskInfoForCreateVM(int tab, StorageProfile disk, DiskPartitionCollection datastores, Dictionary<string, List<string>> busNumberAndPositions, bool allowRaw)
        {
            DiskType type = disk == null ? DiskType.None : disk.DiskType;
            ExtendDiskInfo info = new ExtendDiskInfo();
            info.ExtendDiskTag = tab.ToString();
            info.ExtendDiskTagFlag = Guid.NewGuid().ToString();
            info.ExtendIsEmpty = disk == null ? "true" : "false";
            info.ExtendDiskType = InitDiskTypeListComboBox("extenddisktypeliscombobox" + tab, type, allowRaw ? DiskType.ExtendedDisk : DiskType.SystemDisk);
            info.IsExtendDiskIndependent = IsDiskIndependent(type);
            info.ExtendDiskSize = disk == null || disk.Size <= 0 ? string.Empty : disk.Size.ToString();
            info.ExtendDiskDatastore = InitDatastoreListComboBoxForCreateVM("extenddiskdatastoreliscombobox" + tab, datastores);
            if (disk != null && !string.IsNullOrEmpty(disk.Location))
            {
                foreach (SSCMenuItem item in info.ExtendDiskDatastore.menuitems ?? new SSCMenuItem[0])
                {
                    item.selected = item.name == disk.Location;
                }
            }
            string bus = disk == null ? string.Empty : disk.ControllerType.ToString() + disk.BusNumber;
            string position = disk == null ? string.Empty : disk.Position.ToString();
            if (disk != null && !busNumberAndPositions.ContainsKey(bus))
            {
                bus = string.Empty;
                position = string.Empty;
            }
            info.ExtendDiskBusNumber = GetExsitedBusNumberCombobox("extenddiskbusnumbercombobox" + tab, bus, busNumberAndPositions);
            info.ExtendDiskPosition = GetExsitedPositionCombobox("extenddiskpositioncombobox" + tab, bus, position, busNumberAndPositions);
            return info;
        }

        /// <summary>The current type with the flags given replaced by those of them the chosen type has.</summary>
        public static DiskType SetDiskType(DiskType current, DiskType chosen, params DiskType[] flags)
        {
            foreach (DiskType flag in flags)
            {
                current = (current & ~flag) | (chosen & flag);
            }
            return current;
        }

        /// <summary>The ISO images a VM of the host and model may mount (each value its id, 32 digits, then its name URL-encoded).</summary>
        public static List<SSCMenuItem> GetDevicePathListItemForDatastore(Guid hostId, Guid modelId, Guid resourcePoolId, Guid vmsId)
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            List<SSCMenuItem> items = new List<SSCMenuItem>();
            foreach (DatastoreFile file in manager.EnumerateISODatastoreFile(hostId, modelId, resourcePoolId, vmsId) ?? new DatastoreFile[0])
            {
                items.Add(new SSCMenuItem { name = file.Name, action = file.Identifier.ToString("N") + System.Web.HttpUtility.UrlEncode(file.Name) });
            }
            return items;
        }
    }
}
