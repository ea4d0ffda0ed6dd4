/*
 * Validates a v20131013 PortGroup request. Name, Switch, SwitchType and HostSystem are required in
 * that order, while VLANID is optional.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class PortGroupValidator
    {
        public static void Validate(this Requests.Jobs.v20131013.PortGroup model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.Name, "Name");
            Base.ValidateNotBlank(model.Switch, "Switch");
            Base.ValidateNotBlank(model.SwitchType, "SwitchType");
            Base.ValidateNotBlank(model.HostSystem, "HostSystem");

            // A blank VLANID skips validation entirely. Only a supplied value goes to the base
            // VLANID check.
            if (model.VLANID.IsNotBlank())
            {
                Base.ValidateVLANID(model.VLANID, "VLANID");
            }
        }
    }
}
