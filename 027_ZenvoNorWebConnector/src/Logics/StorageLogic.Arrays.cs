/*
 * Reads disk arrays, storage pools and disk volumes from the management server and maps them onto
 * web response types. Every lookup first resolves the array through FindDiskArray, which demands
 * exactly one match, and then fetches that array's pools from the client. Array sizes are sums
 * over its pools. Volumes show their pool by name, using an identifier-to-name map built from the
 * same pool list.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using mod = ZenvoNor.Model;
using r2 = ZenvoNor.WebConnector.Models.Responses.Storages.v20141225;

namespace ZenvoNor.WebConnector.Logics
{
    using Models.Responses.Storages.v20130406;

    /// <summary>
    /// The disk arrays, their storage pools and disk volumes as the management server holds them.
    /// A disk array is named by its name and, where names repeat, its serial number; its sizes are
    /// the sums over its storage pools.
    /// </summary>
    public partial class StorageLogic
    {
        public DiskArrays EnumerateDiskArray()
        {
            var result = new DiskArrays();
            foreach (var array in Client.EnumerateDiskArray().AsSafeEnumerable())
            {
                // Each array costs one pool call; its four sizes are the sums of its pools' limit,
                // usage, physical and consumed sizes.
                var size = SumPools(EnumerateModelPools(array));
                result.Add(new DiskArray
                {
                    Name = array.Name,
                    SerialNumber = array.SerialNumber,
                    Type = array.Type,
                    LimitSize = size.Size,
                    AllocatedSize = size.Usage,
                    PhysicalCapacity = size.PhysicalSize,
                    ConsumedSize = size.ConsumedSize,
                });
            }
            return result;
        }

        public StoragePools EnumerateStoragePool(string diskArrayName, string serialNumber)
        {
            var pools = new StoragePools();
            // The pools keep the order the client returns them in.
            pools.AddRange(EnumerateModelPools(FindDiskArray(diskArrayName, serialNumber)).Select(ToStoragePool));
            return pools;
        }

        public StoragePool GetStoragePool(string diskArrayName, string serialNumber, string storagePool)
        {
            // Pool names are compared exactly, and the first pool with that name is taken.
            var pool = EnumerateModelPools(FindDiskArray(diskArrayName, serialNumber)).FirstOrDefault(e => e.Name == storagePool);
            if (pool == null)
            {
                throw new HttpStoragePoolNotFoundException(diskArrayName, serialNumber, storagePool);
            }
            return ToStoragePool(pool);
        }

        internal TList EnumerateDiskVolumeInternal<TList, TItem>(string diskArrayName, string serialNumber, Impl.v20130406.DiskVolumeLogic logic, bool withTags)
            where TList : List<TItem>, new()
            where TItem : DiskVolume
        {
            var array = FindDiskArray(diskArrayName, serialNumber);
            // ToDictionary throws if two pools share an identifier.
            var poolNames = EnumerateModelPools(array).ToDictionary(e => e.Identifier, e => e.Name);
            var list = new TList();
            list.AddRange(Client.EnumerateDiskVolumeByDiskArray(array).AsSafeEnumerable()
                .Select(e => (TItem)ToDiskVolume(e, poolNames, logic, withTags)));
            return list;
        }

        internal T GetDiskVolumeInternal<T>(string diskArrayName, string serialNumber, string diskVolume, Impl.v20130406.DiskVolumeLogic logic, bool withTags)
            where T : DiskVolume
        {
            var array = FindDiskArray(diskArrayName, serialNumber);
            // The volume is found before the pool map is built, so a missing volume costs no pool
            // call.
            var volume = Client.EnumerateDiskVolumeByDiskArray(array).AsSafeEnumerable().FirstOrDefault(e => e.Name == diskVolume);
            if (volume == null)
            {
                throw new HttpDiskVolumeNotFoundException(diskArrayName, serialNumber, diskVolume, null);
            }
            var poolNames = EnumerateModelPools(array).ToDictionary(e => e.Identifier, e => e.Name);
            return (T)ToDiskVolume(volume, poolNames, logic, withTags);
        }

        /// <summary>
        /// The one disk array of that name (and serial number, when given).
        /// </summary>
        public mod.DiskArray FindDiskArray(string diskArrayName, string serialNumber)
        {
            // A blank serial number matches any array. Two arrays of the same name with no serial
            // number give a count of 2 and the same not-found error as none.
            var arrays = Client.EnumerateDiskArray().AsSafeEnumerable()
                .Where(e => e.Name == diskArrayName && (serialNumber.IsBlank() || e.SerialNumber == serialNumber))
                .ToList();
            if (arrays.Count != 1)
            {
                throw new HttpDiskArrayNotFoundException(diskArrayName, serialNumber);
            }
            return arrays[0];
        }

        private IEnumerable<mod.StoragePool> EnumerateModelPools(mod.DiskArray array)
        {
            return Client.EnumerateStoragePoolForResourceByDiskArrayId(array.Identifier).AsSafeEnumerable();
        }

        private static StorageSize SumPools(IEnumerable<mod.StoragePool> pools)
        {
            var size = new StorageSize();
            foreach (var pool in pools)
            {
                size.Size += pool.Size;
                size.Usage += pool.Usage;
                size.PhysicalSize += pool.PhysicalSize;
                size.ConsumedSize += pool.ConsumedSize;
            }
            return size;
        }

        private static StoragePool ToStoragePool(mod.StoragePool pool)
        {
            return new StoragePool
            {
                Name = pool.Name,
                PoolType = pool.Type.ToString(),
                DiskType = pool.DiskStandardType,
                RAID = pool.RaidType,
                LimitSize = pool.Size,
                AllocatedSize = pool.Usage,
                PhysicalCapacity = pool.PhysicalSize,
                ConsumedSize = pool.ConsumedSize,
                DiskVolumeCount = pool.DiskVolumeCount,
                Tags = pool.Tag.ToTagCollection(),
            };
        }

        private static DiskVolume ToDiskVolume(mod.DiskVolume volume, IDictionary<System.Guid, string> poolNames, Impl.v20130406.DiskVolumeLogic logic, bool withTags)
        {
            // The logic creates the volume object, so the concrete type returned depends on the
            // logic passed in.
            var result = logic.CreateDiskVolume();
            result.Name = volume.Name;
            result.Number = volume.Number;
            result.UniqueId = volume.UniqueId;
            result.StoragePool = poolNames.SafeGetValue(volume.StoragePoolId);
            result.Shared = volume.SharedFlag;
            // Used is true only when the extended parameter HostUsedFlag reads exactly "1".
            result.Used = volume.ExtendedParameters.SafeGetValue("HostUsedFlag") == "1";
            result.Size = volume.Size;
            // Tags are set only on request, and the cast requires the logic to have created an
            // r2.DiskVolume; otherwise it throws InvalidCastException.
            if (withTags)
            {
                ((r2.DiskVolume)result).Tags = volume.Tag.ToTagCollection();
            }
            return result;
        }
    }
}
