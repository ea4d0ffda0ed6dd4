/*
 * Checks a delete-snapshot request. Host must always be given, and a list of snapshot names is
 * required unless the request asks to delete all snapshots.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class DeleteSnapshotValidator
    /// </summary>
    public static class DeleteSnapshotValidator
    {
        /// <summary>
        /// Validate request.
        /// </summary>
        /// <param name="model">The DeleteSnapshot model.</param>
        public static void Validate(this DeleteSnapshot model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            BaseValidator.ValidateNotBlank(model.Host, "Host");
            // An empty Snapshots list with DeleteAll set needs nothing more, so validation stops
            // here. If DeleteAll is set but names are still sent, those names are checked below
            // like any other request.
            if (model.Snapshots.IsEmpty() && model.DeleteAll)
            {
                return;
            }

            BaseValidator.ValidateNotEmpty(model.Snapshots, "Snapshots");
            model.Snapshots.ForEach(e =>
            {
                BaseValidator.ValidateNotBlank(e, "Snapshots");
            });
        }
    }
}
