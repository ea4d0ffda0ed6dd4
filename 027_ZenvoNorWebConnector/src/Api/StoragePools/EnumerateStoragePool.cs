/*
 * Answers the storage pool listing for one disk array: the array name and serial number set by the
 * constructor are passed unchanged to the storage logic, and its result is wrapped in a
 * StoragePoolList.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20130406;

namespace ZenvoNor.WebConnector.Api.StoragePools
{
	/// <summary>
	/// Lists the storage pools of a disk array, named as in EnumerateDiskVolume.
	/// </summary>
	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
	class EnumerateStoragePool : WebOperationBase<StoragePoolList>
	{
		public string DiskArray { get; set; }
		public string SerialNumber { get; set; }

		public EnumerateStoragePool(string diskArray, string serialNumber)
		{
			DiskArray = diskArray;
			SerialNumber = serialNumber;
		}

		internal override StoragePoolList InvokeImpl()
		{
			IStorageLogic storageLogic = LogicFactory.Get<IStorageLogic>();
			return new StoragePoolList() { StoragePools = storageLogic.EnumerateStoragePool(DiskArray, SerialNumber) };
		}
	}
}
