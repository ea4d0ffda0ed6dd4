/*
 * Validates an ImportHost request. After the null-body check, FileID, Group and HostName must be
 * non-blank. The host, machine and network profiles are then passed to their own validators in
 * that order.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

using HostProfile = ZenvoNor.WebConnector.Models.Base.HostProfile;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class ImportHostValidator
    {
        public static void Validate(this ImportHost model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.FileID, "FileID");
            Base.ValidateNotBlank(model.Group, "Group");
            Base.ValidateNotBlank(model.HostName, "HostName");

            // HostProfile is cast to the Models.Base HostProfile type aliased above before
            // validation. The machine and network profiles use import-specific entry points
            // instead.
            HostProfileValidator.Validate((HostProfile)model.HostProfile);
            MachineProfileValidator.ValidateImportHostRequest(model.MachineProfile);
            NetworkProfilesValidator.ValidateImportHostRequest(model.NetworkProfiles);
        }
    }
}
