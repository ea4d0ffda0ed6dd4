/*
 * Lists restriction groups for the v20151201 API, wrapping the logic layer's enumeration for the
 * given group in a RestrictionGroupList.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201;

namespace ZenvoNor.WebConnector.Api.RestrictionGroups
{
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class EnumerateRestrictionGroup : WebOperationBase<RestrictionGroupList>
    {
        public string Group { get; set; }

        public EnumerateRestrictionGroup(string group)
        {
            Group = group;
        }

        internal override RestrictionGroupList InvokeImpl()
        {
            Logger.Info("Group = {0}", Group);

            var RESTRICTIONGROUP_LOGIC = LogicFactory.Get<IRestrictionGroupLogic>();
            // Group is not checked here: a null or blank value reaches the logic layer as it is.
            return new RestrictionGroupList { RestrictionGroups = RESTRICTIONGROUP_LOGIC.EnumerateRestrictionGroupList(Group) };
        }
    }
}
