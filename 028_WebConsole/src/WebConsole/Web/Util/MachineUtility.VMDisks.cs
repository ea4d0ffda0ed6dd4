using System;
using System.Collections.Generic;
using Resources;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>A VM's hypervisor kind and its disks as the VM edit page shows them.</summary>
    public static partial class MachineUtility
    {
        /// <summary>The machine type's hypervisor (VMware, HyperV, Xen, Kvm), which the page posts back as a MachineType name.</summary>
        public static string GetVirtualMachineType(MachineType type)
        {
            foreach (MachineType hypervisor in new MachineType[] { MachineType.VMware, MachineType.HyperV, MachineType.Xen, MachineType.Kvm })
            {
                if ((type & hypervisor) == hypervisor)
                {
                    return hypervisor.ToString();
                }
            }
            return MachineType.Unknown.ToString();
        }

        public static bool IsDiffCloneVM(MachineSubType subType)
        {
            return (subType & MachineSubType.DiffClone) == MachineSubType.DiffClone;
        }

        /// <summary>
        /// The system disk's type: differencing for a differential clone, else the disk's own thin or thick (the VM edit replaces
        /// only a disk's format flags with the type chosen, so it turns neither into the other), thin or thick for a disk of neither.
        /// </summary>
        public static SSCMenu InitSystemDiskTypeListComboBox(string id, DiskType current, MachineType vmType, bool isDiffClone)
        {
            DiskType own = current & (DiskType.Thin | DiskType.Thick);
            return DiskTypeMenu(id, current, isDiffClone ? new DiskType[] { DiskType.Differencing }
                : own == DiskType.Thin || own == DiskType.Thick ? new DiskType[] { own } : new DiskType[] { DiskType.Thin, DiskType.Thick });
        }

        /// <summary>A new extended disk's type: thin or thick, or a raw disk (a LUN) on VMware.</summary>
        public static SSCMenu InitNewExtendDiskTypeListComboBox(string id, MachineType vmType)
        {
            return ExtendDiskTypeMenu(id, vmType, DiskType.None, false);
        }

        /// <summary>
        /// An extended disk's type: thin or thick, or a raw disk on VMware; only the disk's own one when asked (an existing disk in
        /// the VM edit, which replaces only a disk's format flags with the type chosen), thin or thick for a disk of none.
        /// </summary>
        private static SSCMenu ExtendDiskTypeMenu(string id, MachineType vmType, DiskType current, bool ownTypeOnly)
        {
            DiskType[] types = (vmType & MachineType.VMware) == MachineType.VMware
                ? new DiskType[] { DiskType.Thin, DiskType.Thick, DiskType.Raw_Physical, DiskType.Raw_Virtual } : new DiskType[] { DiskType.Thin, DiskType.Thick };
            DiskType own = current & (DiskType.Thin | DiskType.Thick | DiskType.Raw_Physical | DiskType.Raw_Virtual);
            return DiskTypeMenu(id, current, !ownTypeOnly ? types : Array.IndexOf(types, own) >= 0 ? new DiskType[] { own } : new DiskType[] { DiskType.Thin, DiskType.Thick });
        }

        /// <summary>A disk type box of the types given (each value a DiskType name), those the current type has selected.</summary>
        internal static SSCMenu DiskTypeMenu(string id, DiskType current, DiskType[] types)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = id;
            menu.name = id;
            foreach (DiskType type in types)
            {
                menu.Add(new SSCMenuItem { action = Enum.GetName(typeof(DiskType), type), name = StorageUtility.GetDiskTypeMessagesByDiskType(type), selected = (current & type) == type });
            }
            return menu;
        }

        /// <summary>The i-th extended disk of the VM with its type (only its own for a disk the VM has, ownTypeOnly), independence, size, datastore, file, LUN and slot (its own kept free for it).</summary>
        public static ExtendDiskInfomation InitExtendDiskInfo(StorageProfile[] disks, int i, DeviceSlotInformation[] slots, LunSetting[] luns, MachineType vmType, bool ownTypeOnly = false)
        {
            StorageProfile disk = disks[i];
            string tag = (i + 1).ToString();
            ExtendDiskInfomation info = new ExtendDiskInfomation();
            info.Identifier = disk.Identifier;
            info.ExtendDiskTagFlag = disk.Identifier.ToString();
            info.ExtendDiskType = ExtendDiskTypeMenu("extdisktypecombobox" + tag, vmType, disk.DiskType, ownTypeOnly);
            info.IsExtendDiskIndependent = StorageUtility.IsIndependentDisk(disk.DiskType);
            info.ExtendDiskModelType = StorageUtility.InitDiskIndependentTypeListComboBox("extdiskindependenttypecombobox" + tag, disk.DiskType);
            info.ExtendDiskSize = disk.Size.ToString();
            info.ExtDiskDatastore = string.IsNullOrEmpty(disk.Location) ? Messages.Symbol_None : disk.Location;
            info.ExtendDiskfile = string.IsNullOrEmpty(disk.Name) ? Messages.Symbol_None : disk.Name;
            foreach (LunSetting lun in luns ?? new LunSetting[0])
            {
                if (!string.IsNullOrEmpty(disk.UniqueId) && disk.UniqueId == lun.UniqueId)
                {
                    info.ExtendDiskTargetLun = lun.Name;
                }
            }
            string bus = disk.ControllerType.ToString() + disk.BusNumber;
            Dictionary<string, List<string>> free = MachineProfileUtility.GetEnableBusNumberAndPositionDictionary(slots, disks, disk);
            info.ExtendDiskBusNumber = MachineProfileUtility.GetExsitedBusNumberCombobox("extenddiskbusnumbercombobox" + tag, bus, free);
            info.ExtendDiskPosition = MachineProfileUtility.GetExsitedPositionCombobox("extenddiskpositioncombobox" + tag, bus, disk.Position.ToString(), free);
            return info;
        }

        /// <summary>The VM's free disk slots by controller and bus, for a disk moved to another bus.</summary>
        public static Dictionary<string, List<string>> GetExtendDiskBusNumberAndPosition(Guid vmId)
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            return MachineProfileUtility.GetEnableBusNumberAndPositionDictionary(manager.EnumerateDeviceSlots(vmId), null, null);
        }
    }
}
