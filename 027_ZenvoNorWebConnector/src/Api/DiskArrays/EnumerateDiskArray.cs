/*
 * Answers the disk array listing request by taking the storage logic from the logic factory and
 * wrapping its enumeration in a DiskArrayList response.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20130406;

namespace ZenvoNor.WebConnector.Api.DiskArrays
{
	/// <summary>
	/// Lists all disk arrays; takes no parameters.
	/// </summary>
	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
	class EnumerateDiskArray : WebOperationBase<DiskArrayList>
	{
		internal override DiskArrayList InvokeImpl()
		{
			IStorageLogic storageLogic = LogicFactory.Get<IStorageLogic>();
			return new DiskArrayList() { DiskArrays = storageLogic.EnumerateDiskArray() };
		}
	}
}
