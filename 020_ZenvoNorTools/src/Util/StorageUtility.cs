using System;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>Disk array and disk volume lookups of the storage commands.</summary>
    internal static class StorageUtility
    {
        /// <summary>
        /// The disk array named diskArrayName (and with the serial number, when one is given);
        /// count is how many arrays match, and the first of them is returned (null for none).
        /// </summary>
        public static DiskArray GetDiskArrayByName(string diskArrayName, string serialNumber, ref int count)
        {
            var arrays = Context.Instance.Proxy.EnumerateDiskArray()
                .Where(array => string.Equals(array.Name, diskArrayName, StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrEmpty(serialNumber) || string.Equals(array.SerialNumber, serialNumber, StringComparison.OrdinalIgnoreCase)))
                .ToList();
            count = arrays.Count;
            return arrays.FirstOrDefault();
        }

        /// <summary>The disk volumes of a disk array.</summary>
        public static DiskVolume[] EnumerateDiskVolumeByDiskArrayId(Guid diskArrayId)
        {
            return Context.Instance.Proxy.EnumerateDiskVolumeByDiskArray(new DiskArray { Identifier = diskArrayId });
        }
    }
}
