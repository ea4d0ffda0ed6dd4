/*
 * Checks a power-control request: the body must be present, Hosts must be a non-empty list, and
 * each host entry must pass the not-blank check. Only the host list is examined.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class PowerControlHostValidator
    /// </summary>
    public static class PowerControlHostValidator
    {
        /// <summary>
        /// Validate request.
        /// </summary>
        /// <param name="model">The PowerControlHost model.</param>
        public static void Validate(this PowerControlHost model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            BaseValidator.ValidateNotEmpty(model.Hosts, "Hosts");
            // Each entry is checked on its own, so a list such as ["a", ""] fails on its second
            // entry.
            model.Hosts.ForEach(e =>
            {
                BaseValidator.ValidateNotBlank(e, "Hosts");
            });
        }
    }
}
