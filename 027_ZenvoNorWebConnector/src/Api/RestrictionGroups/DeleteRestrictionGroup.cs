/*
 * Deletes a restriction group named in the route. The optional owning group is passed to the logic
 * layer together with it. On success it answers 204 No Content with an empty body.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using System;
using System.Net;

namespace ZenvoNor.WebConnector.Api.RestrictionGroups
{
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class DeleteRestrictionGroup : WebOperationBase<Object>
    {
        public string RestrictionGroup { get; set; }

        public string Group { get; set; }

        public DeleteRestrictionGroup(string restrictionGroup, string group)
        {
            RestrictionGroup = restrictionGroup;
            Group = group;
        }

        /// <summary>
        /// Only the restriction group name is required. Group is logged and passed through
        /// unchecked, so it may be blank.
        /// </summary>
        internal override object InvokeImpl()
        {
            if (RestrictionGroup.IsBlank())
            {
                throw new HttpBadRequestException("Missing restrictionGroup parameter.");
            }

            Logger.Info("RestrictionGroup = {0}", RestrictionGroup);
            Logger.Info("Group = {0}", Group);

            var RESTRICTIONGROUP_LOGIC = LogicFactory.Get<IRestrictionGroupLogic>();
            RESTRICTIONGROUP_LOGIC.DeleteRestrictionGroup(Group, RestrictionGroup);

            HttpStatusCode = HttpStatusCode.NoContent;
            return null;
        }
    }
}
