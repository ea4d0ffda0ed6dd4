/*
 * Checks a reconfigure request. It must carry a machine profile or network profiles, and each part
 * is then checked under the reconfigure rules. Machine errors are reported before network errors.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class ReconfigureHostValidator
    /// </summary>
    public static class ReconfigureHostValidator
    {
        /// <summary>
        /// Validate request.
        /// </summary>
        /// <param name="model">The ReconfigureHost model.</param>
        public static void Validate(this ReconfigureHost model)
        {
            // Machine-profile emptiness ignores Properties, so a request carrying only custom
            // properties and no network profiles is rejected here.
            if (model.MachineProfile.IsEmpty() && model.NetworkProfiles.IsEmpty())
            {
                throw new HttpBadRequestException("Missing reconfigure request.");
            }

            model.MachineProfile.ValidateReconfigureHostRequest();
            model.NetworkProfiles.ValidateReconfigureHostRequest();
        }
    }
}
