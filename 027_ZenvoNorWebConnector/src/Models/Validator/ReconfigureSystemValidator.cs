/*
 * Checks a ReconfigureSystem request. Host and Target are always required. The remaining checks
 * depend on which target the request names.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class ReconfigureSystemValidator
	{
		public static void Validate(this ReconfigureSystem model)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// ModelHost
			model.Host.ValidateNotBlank("Host");

			// Target
			model.Target.ValidateNotBlank("Target");
			// Target is parsed only after the blank check, so that an empty value fails as missing
			// rather than as an unknown name.
			var tgt = model.Target.ToEnum<WebSystemConfigurationTarget>("Target");

			WebNetworkProfileRequest requestType;
			// Targets other than these three get no further checks.
			switch (tgt)
			{
				case WebSystemConfigurationTarget.HostName:
					// HostName
					model.HostName.ValidateNotBlank("HostName");
					break;

				case WebSystemConfigurationTarget.Password:
					// Password
					model.Password.ValidateNotBlank("Password");
					break;

				case WebSystemConfigurationTarget.IPAddress:
					// IPAddress
					model.IPAddress.ValidateNotNull("IPAddress");
					model.IPAddress.RequestType.ValidateNotBlank("IPAddress.RequestType");
					requestType = model.IPAddress.RequestType.ToEnum<WebNetworkProfileRequest>("IPAddress.RequestType");

					// Two separate switches are used. Add and Modify need a NIC number within the
					// configured bounds, while Delete needs the address to remove. Any other
					// request type passes without further checks.
					switch (requestType)
					{
						case WebNetworkProfileRequest.Add:
						case WebNetworkProfileRequest.Modify:
							model.IPAddress.NicNumber.ValidateRange("NetworkProfiles.NicNumber", Config.Min_MaxNicNumber, Config.Default.MaxNicNumber);
							break;
					}

					switch (requestType)
					{
						case WebNetworkProfileRequest.Delete:
							model.IPAddress.IPAddressMember.ValidateNotBlank("IPAddress.IPAddress");
							break;
					}
					break;
			}
		}
	}
}
