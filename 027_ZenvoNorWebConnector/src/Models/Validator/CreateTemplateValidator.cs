/*
 * Extension method that checks a v20140410 CreateTemplate request. It rejects a missing body and
 * requires a non-blank Name, Type and MasterVM. Cost is range-checked against 1 to 1000, and any
 * supplied custom property must have a name.
 */
using System;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base.v20140410;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class CreateTemplateValidator
    {
        /// <summary>
        /// v20140410版Request（CreateTemplate）をバリデートする
        /// </summary>
        /// <param name="model"></param>
        public static void Validate(this Requests.Jobs.v20140410.CreateTemplate model)
        {
            if (null == model)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.Name, "Name");
            Base.ValidateNotBlank(model.Type, "Type");
            Base.ValidateRange(model.Cost, "Cost", 1, 1000);
            Base.ValidateNotBlank(model.MasterVM, "MasterVM");

            // Properties is optional. Only when it has entries must each entry carry a non-blank
            // Name, and a failure is reported under "Properties.Name" rather than with an index.
            if(model.Properties.IsNotEmpty()){
                foreach (CustomProperty item in model.Properties)
                {
                    Base.ValidateNotBlank(item.Name, "Properties.Name");
                }
            }
        }
    }
}
