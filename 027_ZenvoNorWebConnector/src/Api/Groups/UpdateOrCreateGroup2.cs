/*
 * Specializes the group update-or-create operation for the two listed API versions, accepting
 * updates only for general or category groups and reading group details through the group logic's
 * third detail lookup.
 */
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using Models = ZenvoNor.WebConnector.Models;
using Req = ZenvoNor.WebConnector.Models.Requests.Groups.v20130406;
using Res = ZenvoNor.WebConnector.Models.Responses.Groups;

namespace ZenvoNor.WebConnector.Api.Groups
{
    [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
    class UpdateOrCreateGroup2 : UpdateOrCreateGroup
    {
        public UpdateOrCreateGroup2(string group, Req.UpdateOrCreateGroup req) : base(group, req) { }

        internal override void EnsureUpdateGroup(ServerGroup g)
        {
            // Any other group type makes the update fail with a conflict exception carrying the
            // group name, type and subtype.
            if (g.Type != ServerGroupType.General && g.Type != ServerGroupType.Category)
            {
                throw new HttpGroupConflictException(Group, g.Type, g.SubType);
            }
        }

        internal override Models.Responses.Groups.GroupDetail GetGroupDetail(string group)
        {
            var tmpLogic = LogicFactory.Get<Logics.IGroupLogic>();
            return tmpLogic.GetGroupDetail3(group);
        }
    }
}
