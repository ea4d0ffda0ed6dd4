/*
 * Fetches a single restriction group by name, optionally within a group. It requires only the
 * restriction group name and returns the logic layer's response model directly.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using GetRestrictionGroupResp = ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201.RestrictionGroup;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Api.RestrictionGroups
{
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class GetRestrictionGroup : WebOperationBase<GetRestrictionGroupResp>
    {
        public string RestrictionGroup { get; set; }

        public string Group { get; set; }

        public GetRestrictionGroup(string restrictionGroup, string group)
        {
            RestrictionGroup = restrictionGroup;
            Group = group;
        }

        internal override GetRestrictionGroupResp InvokeImpl()
        {
            // Only the restriction group name is checked; Group may be blank and is still passed
            // on.
            if (RestrictionGroup.IsBlank())
            {
                throw new HttpBadRequestException("Missing restrictionGroup parameter.");
            }

            Logger.Info("RestrictionGroup = {0}", RestrictionGroup);
            Logger.Info("Group = {0}", Group);

            var RESTRICTIONGROUP_LOGIC = LogicFactory.Get<IRestrictionGroupLogic>();
            // The group goes first and the restriction group name second, which is the reverse of
            // the constructor's order.
            return RESTRICTIONGROUP_LOGIC.GetRestrictionGroup(Group, RestrictionGroup);
        }
    }
}
