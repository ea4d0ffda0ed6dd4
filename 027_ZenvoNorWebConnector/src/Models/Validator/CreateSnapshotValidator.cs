/*
 * Checks a create-snapshot request: the body must be present, Hosts must be a non-empty list with
 * no blank entry, and Snapshot must not be blank. Validation stops at the first failing check.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class CreateSnapshotValidator
    /// </summary>
    public static class CreateSnapshotValidator
    {
        /// <summary>
        /// Validate request.
        /// </summary>
        /// <param name="model">The CreateSnapshot model.</param>
        public static void Validate(this CreateSnapshot model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            BaseValidator.ValidateNotEmpty(model.Hosts, "Hosts");
            // Each host entry is checked on its own, so a list such as ["a", ""] passes the
            // list-level check above but fails here on its second entry.
            model.Hosts.ForEach(e =>
            {
                BaseValidator.ValidateNotBlank(e, "Hosts");
            });
            BaseValidator.ValidateNotBlank(model.Snapshot, "Snapshot");
        }
    }
}
