/*
 * Checks a CloneHost request. The body must be present, and Host, VMName, HostSystem and Datastore
 * must each be non-blank.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class CloneHostValidator
	{
		public static void Validate(this CloneHost model)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// Host
			model.Host.ValidateNotBlank("Host");

			// VMName
			model.VMName.ValidateNotBlank("VMName");

			// HostSystem
			model.HostSystem.ValidateNotBlank("HostSystem");

			// Datastore
			model.Datastore.ValidateNotBlank("Datastore");
		}
	}
}
