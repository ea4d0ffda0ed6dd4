/*
 * Extension method for an EvacuateHost request. A null body raises a bad-request error, and
 * SourceHostSystem must be non-blank; no other field is checked here.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class EvacuateHostValidator
    {
        public static void Validate(this EvacuateHost model)
        {
            if (null == model)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.SourceHostSystem, "SourceHostSystem");
        }
    }
}
