/*
 * Deletes placement restrictions in one group matched by source and target, with a flag asking for
 * all matches. Only the group is required; every parameter is logged before the designator is
 * built. The deletion itself is left to the placement restriction logic, and the reply is 204 with
 * no body.
 */
using System.Net;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Api.PlacementRestrictions
{
    /// <summary>
    /// Delete a PlacementRestriction
    /// </summary>
    /// <remarks>
    /// OperationGroup: PlacementRestriction
    /// Verb: DELETE
    /// </remarks>
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class DeletePlacementRestriction : WebOperationBase<object>
    {
        public DeletePlacementRestriction(string group, string source, string sourceType,
            string target, string targetType, bool deleteAll)
        {
            Group = group;
            Source = source;
            SourceType = sourceType;
            Target = target;
            TargetType = targetType;
            DeleteAll = deleteAll;
        }

        public string Group { get; set; }
        public string Source { get; set; }
        public string SourceType { get; set; }
        public string Target { get; set; }
        public string TargetType { get; set; }
        public bool DeleteAll { get; set; }

        internal override object InvokeImpl()
        {
            // Group is the only parameter checked for blankness here; source and target values may
            // be empty.
            if (Group.IsBlank())
            {
                throw new HttpBadRequestException("Missing group parameter.");
            }

            Logger.Info("Group = {0}", Group);
            Logger.Info("Source = {0}", Source);
            Logger.Info("SourceType = {0}", SourceType);
            Logger.Info("Target = {0}", Target);
            Logger.Info("TargetType = {0}", TargetType);
            Logger.Info("DeleteAll = {0}", DeleteAll);

            // Both type strings go through SafeToEnum, labelled "sourcetype" and "targettype" for
            // its error text, before the designator is built.
            var designator = new RestrictionDesignator(Group, Source,
                SourceType.SafeToEnum<WebRestrictionItemType>("sourcetype"),
                Target,
                TargetType.SafeToEnum<WebRestrictionItemType>("targettype"));

            var logic = LogicFactory.Get<IPlacementRestrictionLogic>();
            // DeleteAll is passed through unchanged; how many entries it removes is decided by the
            // logic layer.
            logic.DeletePlacementRestriction(designator, DeleteAll);

            HttpStatusCode = HttpStatusCode.NoContent;
            // With 204 set, the null result is the empty response body.
            return null;
        }
    }
}
