/*
 * Validates an UpdateDiskVolume request. A null body raises a bad-request error, and DiskArray
 * must be non-blank; it is the only field checked.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class UpdateDiskVolumeValidator
    {
        public static void Validate(this UpdateDiskVolume model)
        {
            if (null == model)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.DiskArray, "DiskArray");
        }
    }
}
