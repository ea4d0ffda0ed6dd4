using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.DiskVolumes
{
	/// <summary>
	/// Lists the disk volumes of a disk array, named by the array and, where names repeat, its
	/// serial number.
	/// </summary>
	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20140410)]
	class EnumerateDiskVolume : WebOperationBase<object>
	{
		public string DiskArray { get; set; }
		public string SerialNumber { get; set; }

		public EnumerateDiskVolume(string diskArray, string serialNumber)
		{
			DiskArray = diskArray;
			SerialNumber = serialNumber;
		}

		internal override object InvokeImpl()
		{
			IStorageLogic storageLogic = LogicFactory.Get<IStorageLogic>();
			return new Models.Responses.Storages.v20130406.DiskVolumeList() { DiskVolumes = storageLogic.EnumerateDiskVolume(DiskArray, SerialNumber) };
		}
	}

	/// <summary>
	/// From 2014-12-25 the volumes carry the newer disk volume model.
	/// </summary>
	[SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
	class EnumerateDiskVolume2 : EnumerateDiskVolume
	{
		public EnumerateDiskVolume2(string diskArray, string serialNumber) : base(diskArray, serialNumber) { }

		internal override object InvokeImpl()
		{
			IStorageLogic storageLogic = LogicFactory.Get<IStorageLogic>();
			return new Models.Responses.Storages.v20141225.DiskVolumeList() { DiskVolumes = storageLogic.EnumerateDiskVolume2(DiskArray, SerialNumber) };
		}
	}
}
