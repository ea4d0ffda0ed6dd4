/*
 * Extension method for a RevertSnapshot request. A null body raises a bad-request error, then Host
 * and Snapshot must both be non-blank, with Host checked first.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class RevertSnapshotValidator
    {
        public static void Validate(this RevertSnapshot model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.Host, "Host");
            Base.ValidateNotBlank(model.Snapshot, "Snapshot");
        }
    }
}
