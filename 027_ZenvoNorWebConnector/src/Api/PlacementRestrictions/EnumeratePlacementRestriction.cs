/*
 * Lists the placement restrictions of one group, wrapping the logic layer's list in a
 * PlacementRestrictionList response.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201;

namespace ZenvoNor.WebConnector.Api.PlacementRestrictions
{
    /// <summary>
    /// Enumerate PlacementRestrictions of group.
    /// </summary>
    /// <remarks>
    /// OperationGroup: PlacementRestriction
    /// Verb: GET
    /// </remarks>
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class EnumeratePlacementRestriction : WebOperationBase<PlacementRestrictionList>
    {
        public EnumeratePlacementRestriction(string group)
        {
            Group = group;
        }

        public string Group { get; set; }

        /// <summary>
        /// Group is logged and passed on without any blank check, unlike the delete operation in
        /// the same group.
        /// </summary>
        internal override PlacementRestrictionList InvokeImpl()
        {
            Logger.Info("Group = {0}", Group);

            var logic = LogicFactory.Get<IPlacementRestrictionLogic>();
            var value = new PlacementRestrictionList
            {
                PlacementRestrictions = logic.EnumeratePlacementRestrictionList(Group)
            };
            return value;
        }
    }
}
