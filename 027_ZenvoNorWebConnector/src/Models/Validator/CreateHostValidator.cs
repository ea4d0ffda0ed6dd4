/*
 * Checks a CreateHost request. Group and HostName are always required. Template and HostProfile
 * are skipped only on the manual-install path. MachineProfile and NetworkProfiles are checked
 * last.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class CreateHostValidator
	{
		public static void Validate(this CreateHost model, ApiVersion ver)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// Group
			model.Group.ValidateNotBlank("Group");

			// HostName
			model.HostName.ValidateNotBlank("HostName");

			bool noInstallConfiguration;
			// The numeric value of the ApiVersion enum is compared with 20140410. With
			// InstallManually set at an older version, the code takes the else branch and still
			// requires a Template.
			if (((int) ver >= 20140410) && model.InstallManually)
			{
				// v2014.04.10以降でのみInstallManuallyが有効。
				noInstallConfiguration = false;
			}
			else
			{
				// Template
				model.Template.ValidateNotBlank("Template");

				// ModelHostProfile
				HostProfileValidator.Validate(model.HostProfile);
				// This flag is false on the manual path and true otherwise, and it is passed on to
				// MachineProfileValidator.
				noInstallConfiguration = true;
			}

			// MachineProfile
			MachineProfileValidator.ValidateCreateHostRequest(model.MachineProfile, noInstallConfiguration);

			// NetworkProfiles
			NetworkProfilesValidator.ValidateCreateHostRequest(model.NetworkProfiles);
		}
	}
}
