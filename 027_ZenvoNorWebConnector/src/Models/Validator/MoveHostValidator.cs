/*
 * Validates a v20140410 MoveHost request. It needs a non-empty list of non-blank SourceHosts, a
 * non-blank destination host system, and at least one enabled move method.
 */
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class MoveHostValidator
    {
        public static void Validate(this Requests.Jobs.v20140410.MoveHost model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            // The list as a whole is checked before its entries are walked. Each blank entry is
            // then reported under the list's name, "SourceHosts".
            Base.ValidateNotEmpty(model.SourceHosts, "SourceHosts");
            model.SourceHosts.ForEach(
                e =>
                {
                    Base.ValidateNotBlank(e, "SourceHosts");
                }
            );

            Base.ValidateNotBlank(model.DestinationHostSystem, "DestinationHostSystem");

            // For example, Migration=false, StorageMigration=false and Failover=true passes, but
            // all three false throws an invalid-argument error.
            if (model.Migration == false &&
                model.StorageMigration == false &&
                model.Failover == false)
            {
                throw new HttpInvalidArgumentException("Move methods (Migration, StorageMigration, Failover) all false.");
            }
        }
    }
}
