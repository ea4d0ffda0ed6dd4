/*
 * Checks a DeleteDiskVolume request. The body must be present, disks must be named by Names or by
 * Numbers, and DiskArray must not be blank. Unlike assign and release, Hosts is not checked.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class DeleteDiskVolumeValidator
	{
		public static void Validate(this DeleteDiskVolume model)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// ModelNames
			if (model.Names.IsEmpty() && model.Numbers.IsEmpty())
				throw new HttpArgumentNullException("Names and Numbers", null);

			// ModelDiskArray
			model.DiskArray.ValidateNotBlank("DiskArray");
		}
	}
}
