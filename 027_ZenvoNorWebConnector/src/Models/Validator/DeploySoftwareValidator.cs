/*
 * Validates a v20140410 DeploySoftware request, which must name its targets through Hosts, Group
 * or both.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Models.Validator
{
    public static class DeploySoftwareValidator
    {
        /// <summary>
        /// v20140410版Request（DeploySoftware）をバリデートする
        /// </summary>
        /// <param name="model"></param>
        public static void Validate(this Requests.Jobs.v20140410.DeploySoftware model)
        {
            if (null == model)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            // Empty Hosts with a blank Group is rejected. If Hosts has entries, Softwares must
            // have entries too. A request that uses only Group may leave Softwares empty, because
            // neither branch matches.
            if(model.Hosts.IsEmpty() && model.Group.IsBlank()) {
                throw new HttpArgumentNullException("Hosts or Group", null);
            } else if(model.Hosts.IsNotEmpty() && model.Softwares.IsEmpty()) {
                throw new HttpArgumentEmptyException("Softwares", model.Softwares);
            }
        }
    }
}
