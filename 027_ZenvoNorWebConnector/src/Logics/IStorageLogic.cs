using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using c = ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Responses.Storages;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20130406;
using r2 = ZenvoNor.WebConnector.Models.Responses.Storages.v20141225;
using mod = ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Contract for disk array, volume and storage pool queries. An array is named by both its name
    /// and serial number.
    /// </summary>
    public interface IStorageLogic : ILogic
    {
        /// <summary>
        /// Returns the older shape; the methods ending in 2 return the newer volume shape.
        /// </summary>
        DiskArrays EnumerateDiskArray();
        DiskVolumes EnumerateDiskVolume(string diskArrayName, string serialNumber);

        /// <summary>
        /// 指定のディスクアレイに紐付くディスクボリュームの情報一覧を返す
        /// </summary>
        r2.DiskVolumes EnumerateDiskVolume2(string diskArrayName, string serialNumber);

        /// <summary>
        /// 指定のディスクボリュームの情報一覧を返す
        /// </summary>
        r2.DiskVolume GetDiskVolume2(string diskArrayName, string serialNumber, string diskVolume);

        /// <summary>
        /// 指定のディスクアレイに紐付くディスクプールの情報一覧を返す
        /// </summary>
        StoragePools EnumerateStoragePool(string diskArrayName, string serialNumber);

        /// <summary>
        /// 指定のディスクプールの情報一覧を返す
        /// </summary>
        StoragePool GetStoragePool(string diskArrayName, string serialNumber, string storagePool);

        /// <summary>
        /// The one disk array of that name (and serial number, when given).
        /// </summary>
        mod.DiskArray FindDiskArray(string diskArrayName, string serialNumber);

        /// <summary>
        /// The storage pool of the disk array by name.
        /// </summary>
        mod.StoragePool FindStoragePool(mod.DiskArray array, string storagePool);

        /// <summary>
        /// The disk volumes of the disk array by names and numbers.
        /// </summary>
        System.Collections.Generic.IList<mod.DiskVolume> FindDiskVolumes(mod.DiskArray array, System.Collections.Generic.IEnumerable<string> names, System.Collections.Generic.IEnumerable<int> numbers);

        /// <summary>
        /// The machine profiles that connect (or disconnect) the disk volumes to the hosts' machines.
        /// </summary>
        mod.MachineProfile[] CreateDiskVolumeMachineProfiles(System.Collections.Generic.IEnumerable<HostModels> hosts, mod.DiskArray array, System.Collections.Generic.IList<mod.DiskVolume> volumes,
            ProfileRequest request, DiskType osType, int lun, System.Collections.Generic.IEnumerable<int> hbaNumbers, string exportIPAddress, System.Collections.Generic.IDictionary<string, string> parameters);
    }
}
