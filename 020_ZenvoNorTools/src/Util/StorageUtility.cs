using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The storage pool of a disk array with the pool id; count is how many match, and the
        /// first of them is returned (null for none).
        /// </summary>
        public static StoragePool GetStoragePool(DiskArray diskArray, string poolId, ref int count)
        {
            var pools = (Context.Instance.Proxy.EnumerateStoragePoolForResourceByDiskArrayId(diskArray.Identifier) ?? new StoragePool[0])
                .Where(pool => string.Equals(pool.PoolId, poolId, StringComparison.OrdinalIgnoreCase))
                .ToList();
            count = pools.Count;
            return pools.FirstOrDefault();
        }

        /// <summary>
        /// The disk volume of a disk array with the number (on arrays that number their volumes)
        /// and the name, where given; count is how many match, and the first is returned (null
        /// for none).
        /// </summary>
        public static DiskVolume GetDiskVolume(DiskArray diskArray, int? number, string name, bool numbered, ref int count)
        {
            var volumes = EnumerateDiskVolumeByDiskArrayId(diskArray.Identifier)
                .Where(volume => (number == null || (numbered && volume.Number == number.Value))
                    && (string.IsNullOrEmpty(name) || string.Equals(volume.Name, name, StringComparison.OrdinalIgnoreCase)))
                .ToList();
            count = volumes.Count;
            return volumes.FirstOrDefault();
        }

        /// <summary>The datastores of a virtual machine server by name (the first of a name).</summary>
        public static Dictionary<string, DiskPartition> EnumerateDataStoreByVMServerId(Guid vmServerId)
        {
            var datastores = new Dictionary<string, DiskPartition>();
            foreach (DiskPartition partition in Context.Instance.Proxy.EnumerateDiskPartitionByMachineId(vmServerId) ?? new DiskPartitionCollection())
            {
                if ((partition.Type & DiskType.DataStore) == DiskType.DataStore && !string.IsNullOrEmpty(partition.Name) && !datastores.ContainsKey(partition.Name))
                {
                    datastores.Add(partition.Name, partition);
                }
            }
            return datastores;
        }

        /// <summary>
        /// A virtual machine uses the disk volume as a raw device mapping through the machine:
        /// one of the machine's partitions on the volume is a raw (RDM) disk that a virtual
        /// machine holds.
        /// </summary>
        public static bool IsRdmUsingDisk(ZenvoNor.Model.Machine machine, DiskVolume disk)
        {
            Guid[] rdms = Context.Instance.Proxy.EnumerateDiskPartitionByMachineId(machine.Identifier)
                .Where(partition => partition.DiskVolumeId == disk.Identifier && (partition.Type & DiskType.Rdm) == DiskType.Rdm)
                .Select(partition => partition.Identifier)
                .ToArray();
            if (rdms.Length == 0)
            {
                return false;
            }
            var users = Context.Instance.Proxy.EnumerateVirtualMachineByDiskPartitionId(rdms);
            return users != null && users.Values.Any(vms => vms != null && vms.Length > 0);
        }
    }
}
