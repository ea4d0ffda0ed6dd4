/*
 * Checks an AssignDiskVolume request. The body must be present, disks must be named by Names or by
 * Numbers, Hosts must not be empty, and DiskArray must not be blank.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class AssignDiskVolumeValidator
	{
		public static void Validate(this AssignDiskVolume model)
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
