/*
 * Extension method that rejects a missing Collect request body with a bad-request error, then
 * requires a non-blank Type through the shared base validator.
 */
using System;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class CollectValidator
    {
        public static void Validate(this Collect model)
        {
            if (null == model)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.Type, "Type");
        }
    }
}
