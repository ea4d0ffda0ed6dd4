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
    }
}
