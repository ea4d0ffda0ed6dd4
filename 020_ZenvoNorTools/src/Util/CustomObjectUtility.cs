using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>
    /// The objects that the custom object commands name: custom objects (those of a device, a
    /// network device or disk array, stand for it by its DeviceId), machines and racks of the
    /// resource view, disk volumes as "array\volume".
    /// </summary>
    internal static class CustomObjectUtility
    {
        /// <summary>The custom object (of no device) named name, ignoring case; Guid.Empty when none or several.</summary>
        public static Guid GetCustomObjectId(string name)
        {
            var objects = (Context.Instance.Proxy.EnumerateCustomObjectAll() ?? new ZenvoNor.Model.CustomObject[0])
                .Where(co => co.DeviceId == Guid.Empty && string.Equals(co.Name, name, StringComparison.OrdinalIgnoreCase))
                .ToList();
            return objects.Count == 1 ? objects[0].Identifier : Guid.Empty;
        }

        /// <summary>
        /// The machine or rack of the resource view that name names (a path when it holds "\",
        /// else the only node of that kind with the name); Guid.Empty when none or several.
        /// </summary>
        public static Guid GetTargetId(string name, ModelName type)
        {
            TreeNodeItem[] items = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.ResourceView) ?? new TreeNodeItem[0];
            Func<TreeNodeItem, bool> isType = item => type == ModelName.Rack
                ? item.PhysicalGroupType == PhysicalGroupType.Rack
                : item.MachineType != MachineType.Unknown;
            List<TreeNodeItem> found;
            if (name.IndexOf('\\') >= 0)
            {
                int count;
                TreeNodeItem item = Utility.GetTargetTreeNodeItem(ViewType.ResourceView, items, name, out count);
                found = (item == null || count != 1) ? new List<TreeNodeItem>() : new List<TreeNodeItem> { item };
            }
            else
            {
                found = items.Where(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            found = found.Where(isType).ToList();
            return found.Count == 1 ? found[0].Guid : Guid.Empty;
        }

        /// <summary>
        /// The ids of the objects that names name, by name or id ignoring case: a custom object's
        /// own id, or its device's id; with diskVolume, "array\volume" names a disk volume of
        /// the disk array.
        /// </summary>
        public static Guid[] GetTargetId(List<string> names, bool diskVolume)
        {
            var objects = Context.Instance.Proxy.EnumerateCustomObjectAll() ?? new ZenvoNor.Model.CustomObject[0];
            var ids = new List<Guid>();
            foreach (string name in names)
            {
                string[] parts = name.Split('\\');
                if (diskVolume && parts.Length == 2)
                {
                    int count = 0;
                    DiskArray array = StorageUtility.GetDiskArrayByName(parts[0], null, ref count);
                    if (count == 1)
                    {
                        ids.AddRange(StorageUtility.EnumerateDiskVolumeByDiskArrayId(array.Identifier)
                            .Where(volume => string.Equals(volume.Name, parts[1], StringComparison.OrdinalIgnoreCase))
                            .Select(volume => volume.Identifier));
                    }
                    continue;
                }
                ids.AddRange(objects
                    .Where(co => string.Equals(co.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(co.Identifier.ToString(), name, StringComparison.OrdinalIgnoreCase))
                    .Select(co => co.DeviceId == Guid.Empty ? co.Identifier : co.DeviceId));
            }
            return ids.Distinct().ToArray();
        }

        /// <summary>The element type of a resource of the kind; child: a disk array's "array\volume" is a disk volume.</summary>
        public static ElementType GetElementType(ModelName type, bool child)
        {
            switch (type)
            {
                case ModelName.Machine:
                    return ElementType.Machine;
                case ModelName.Rack:
                    return ElementType.PhysicalGroup;
                case ModelName.NetworkDevice:
                    return ElementType.NetworkDevice;
                case ModelName.DiskArray:
                    return child ? ElementType.DiskVolume : ElementType.DiskArray;
                default:
                    return ElementType.CustomObject;
            }
        }
    }
}
