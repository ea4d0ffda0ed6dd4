using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator
{
	/// <summary>
	/// Same rule as assign: Names or Numbers, plus Hosts and DiskArray.
	/// </summary>
	public static class ReleaseDiskVolumeValidator
	{
		public static void Validate(this ReleaseDiskVolume model)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// ModelNames
			if (model.Names.IsEmpty() && model.Numbers.IsEmpty())
				throw new HttpArgumentNullException("Names and Numbers", null);

			// ModelHosts
			model.Hosts.ValidateNotEmpty("Hosts");

			// ModelDiskArray
			model.DiskArray.ValidateNotBlank("DiskArray");
		}
	}
}
