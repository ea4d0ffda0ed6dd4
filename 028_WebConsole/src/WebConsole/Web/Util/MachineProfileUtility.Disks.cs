using System;
using System.Collections.Generic;
using System.Web;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The disks and custom parameters of a VM's profile as the VM pages edit them: the free disk
    /// slots (controller type and bus, e.g. "SCSI0", each with its free positions) and their
    /// combo boxes, the independent flag, the custom parameters' table and the posted ones.
    /// </summary>
    public static partial class MachineProfileUtility
    {
        /// <summary>Persistent or non-persistent (independent of snapshots).</summary>
        public static bool IsDiskIndependent(DiskType type)
        {
            return StorageUtility.IsIndependentDisk(type);
        }

        /// <summary>The disk type a combo box's value names (a DiskType name), none for no value.</summary>
        public static DiskType StringToExtendDiskType(string value)
        {
            return string.IsNullOrEmpty(value) ? DiskType.None : (DiskType)Enum.Parse(typeof(DiskType), value, true);
        }

        /// <summary>
        /// The free slots by controller and bus ("SCSI0" and its positions as text): the slots
        /// given, less those the disks use, the current disk's own slot kept free for it.
        /// </summary>
        public static Dictionary<string, List<string>> GetEnableBusNumberAndPositionDictionary(DeviceSlotInformation[] slots, StorageProfile[] usedDisks, StorageProfile currentDisk)
        {
            Dictionary<string, List<string>> free = new Dictionary<string, List<string>>();
            foreach (DeviceSlotInformation slot in slots ?? new DeviceSlotInformation[0])
            {
                string bus = slot.ControllerType.ToString() + slot.BusNumber;
                if (!free.ContainsKey(bus))
                {
                    free.Add(bus, new List<string>());
                }
                if (!free[bus].Contains(slot.Position.ToString()))
                {
                    free[bus].Add(slot.Position.ToString());
                }
            }
            foreach (StorageProfile disk in usedDisks ?? new StorageProfile[0])
            {
                List<string> positions;
                if (disk != currentDisk && free.TryGetValue(disk.ControllerType.ToString() + disk.BusNumber, out positions))
                {
                    positions.Remove(disk.Position.ToString());
                }
            }
            return free;
        }

        /// <summary>The controllers' buses with a free position, the one given selected (else the first).</summary>
        public static SSCMenu GetExsitedBusNumberCombobox(string id, string selectedBus, Dictionary<string, List<string>> busNumberAndPositions)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = id;
            menu.name = id;
            foreach (KeyValuePair<string, List<string>> bus in busNumberAndPositions)
            {
                if (bus.Value.Count > 0 || bus.Key == selectedBus)
                {
                    menu.Add(new SSCMenuItem { name = bus.Key, action = bus.Key, selected = bus.Key == selectedBus });
                }
            }
            if (string.IsNullOrEmpty(selectedBus) && menu.GetItemCount() > 0)
            {
                menu.GetItem(0).selected = true;
            }
            return menu;
        }

        /// <summary>The free positions of the bus given (else of the first bus), the one given selected.</summary>
        public static SSCMenu GetExsitedPositionCombobox(string id, string selectedBus, string selectedPosition, Dictionary<string, List<string>> busNumberAndPositions)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = id;
            menu.name = id;
            List<string> positions = null;
            if (string.IsNullOrEmpty(selectedBus))
            {
                foreach (KeyValuePair<string, List<string>> bus in busNumberAndPositions)
                {
                    if (bus.Value.Count > 0)
                    {
                        positions = bus.Value;
                        break;
                    }
                }
            }
            else
            {
                busNumberAndPositions.TryGetValue(selectedBus, out positions);
            }
            positions = new List<string>(positions ?? new List<string>());
            if (!string.IsNullOrEmpty(selectedPosition) && !positions.Contains(selectedPosition))
            {
                positions.Insert(0, selectedPosition);
            }
            foreach (string position in positions)
            {
                menu.Add(new SSCMenuItem { name = position, action = position, selected = position == selectedPosition });
            }
            return menu;
        }

        /// <summary>The custom parameters (name, value), one a row.</summary>
        public static SSCTableView InitParameterListTable(IList<CustomProperty> properties)
        {
            List<CustomProperty> rows = new List<CustomProperty>(properties ?? new CustomProperty[0]);
            ParameterListTableModel model = new ParameterListTableModel();
            model.SetObjects(rows.ToArray(), rows.ConvertAll(p => p.Name).ToArray());
            return SSCUtility.CreateSSCTableView(model, Math.Max(rows.Count, 1));
        }

        /// <summary>
        /// The custom parameters the form posts in "parameterArray" (entries "name|value" joined by
        /// commas, each part URL-encoded), for the target.
        /// </summary>
        public static List<CustomProperty> SetParameterSetting(Guid targetId)
        {
            List<CustomProperty> properties = new List<CustomProperty>();
            foreach (string entry in SSCUtility.StringSplit(HttpContext.Current.Request["parameterArray"]))
            {
                int bar = entry.IndexOf('|');
                properties.Add(new CustomProperty
                {
                    Name = HttpUtility.UrlDecode(bar < 0 ? entry : entry.Substring(0, bar)),
                    Value = bar < 0 ? string.Empty : HttpUtility.UrlDecode(entry.Substring(bar + 1)),
                    TargetId = targetId,
                    TargetType = ElementType.Machine,
                });
            }
            return properties;
        }

        private class ParameterListTableModel : SSCTableModel
        {
            public ParameterListTableModel() : base(2)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                CustomProperty property = (CustomProperty)obj;
                string text = column == 0 ? property.Name : property.Value;
                SSCTableCell cell = SSCTableCell.CreateTextCell(text, text);
                cell.SetSortValue(text);
                return cell;
            }
        }
    }
}
