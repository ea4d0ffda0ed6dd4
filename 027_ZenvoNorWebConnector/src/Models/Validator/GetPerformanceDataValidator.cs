/*
 * Checks a performance-data request. The body must exist, and Host, StartTime, EndTime and
 * Interval must not be blank. Indicators and Statistics must both be non-empty lists with no blank
 * entry. Only presence is checked here; the time and interval strings are not parsed.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Monitoring;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class GetPerformanceDataValidator
    /// </summary>
    public static class GetPerformanceDataValidator
    {
        /// <summary>
        /// Validate request.
        /// </summary>
        /// <param name="model">The GetPerformanceData model.</param>
        public static void Validate(this GetPerformanceData model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            BaseValidator.ValidateNotBlank(model.Host, "Host");
            BaseValidator.ValidateNotBlank(model.StartTime, "StartTime");
            BaseValidator.ValidateNotBlank(model.EndTime, "EndTime");
            BaseValidator.ValidateNotBlank(model.Interval, "Interval");
            
            BaseValidator.ValidateNotEmpty(model.Indicators, "Indicators");
            // Each list gets the list-level check first and then a per-entry check, so an
            // Indicators list like [""] passes the first check and fails the second.
            model.Indicators.ForEach(e =>
            {
                BaseValidator.ValidateNotBlank(e, "Indicators");
            });
            
            BaseValidator.ValidateNotEmpty(model.Statistics, "Statistics");
            model.Statistics.ForEach(e =>
            {
                BaseValidator.ValidateNotBlank(e, "Statistics");
            });
        }
    }
}
