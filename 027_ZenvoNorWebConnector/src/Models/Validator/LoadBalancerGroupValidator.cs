/*
 * Validates an UpdateOrCreateLoadBalancerGroup request; which checks run depends on the update
 * flag the caller passes.
 */
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class LoadBalancerGroupValidator
    {
        public static void Validate(this Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup model, bool update)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            // Only creation (update false) requires VirtualServer and RealServer to be non-null.
            // An update may omit both, leaving only the null-body check.
            if (update == false)
            {
                Base.ValidateNotNull(model.VirtualServer, "VirtualServer");
                Base.ValidateNotNull(model.RealServer, "RealServer");
            }
        }
    }
}
