/*
 * Checks a delete-host request: the body must be present, and Hosts must be a non-empty list in
 * which every entry passes the not-blank check.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class DeleteHostValidator
    /// </summary>
    public static class DeleteHostValidator
    {
        /// <summary>
        /// Validate request.
        /// </summary>
        /// <param name="model">The DeleteHost model.</param>
        public static void Validate(this DeleteHost model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            BaseValidator.ValidateNotEmpty(model.Hosts, "Hosts");
            // A list such as [""] passes the list-level check above but fails here on its single
            // entry.
            model.Hosts.ForEach(e =>
            {
                BaseValidator.ValidateNotBlank(e, "Hosts");
            });
        }
    }
}
