/*
 * Creates or updates a restriction group named in the route, using a validated request body that
 * carries the group, a name and a host list. The name is looked up with no group. A match is
 * updated and answered with 200 OK, otherwise a new group is created and answered with 201
 * Created. Both paths then read the result back from the logic layer.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using UpdateOrCreateRestrictionGroupReq = ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201.UpdateOrCreateRestrictionGroup;
using UpdateOrCreateRestrictionGroupResp = ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201.RestrictionGroup;
using System.Net;
using ZenvoNor.WebConnector.Models.Validator;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Api.RestrictionGroups
{
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class UpdateOrCreateRestrictionGroup : WebOperationBase<UpdateOrCreateRestrictionGroupResp>
    {
        public string RestrictionGroup { get; set; }

        public UpdateOrCreateRestrictionGroupReq Request { get; set; }

        public UpdateOrCreateRestrictionGroup(string restrictionGroup, UpdateOrCreateRestrictionGroupReq req)
        {
            RestrictionGroup = restrictionGroup;
            Request = req;
        }

        internal override UpdateOrCreateRestrictionGroupResp InvokeImpl()
        {
            if (RestrictionGroup.IsBlank())
            {
                throw new HttpBadRequestException("Missing restrictionGroup parameter.");
            }

            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            // Validation runs before any logging or lookup, so a rejected body writes nothing.
            RestrictionGroupValidator.Validate(Request);

            Logger.Info("RestrictionGroup = {0}", RestrictionGroup);
            Logger.Info("Group = {0}", Request.Group);
            Logger.Info("Name = {0}", Request.Name);
            if (Request.Hosts.IsEmpty())
            {
                Logger.Info("Hosts = <empty>");
            }
            else
            {
                Logger.Info("Hosts:");
                foreach (var h in Request.Hosts)
                {
                    Logger.Info("  Host = {0}", h);
                }
            }

            var RESTRICTIONGROUP_LOGIC = LogicFactory.Get<IRestrictionGroupLogic>();
            // Null is passed for the group, so the match is by restriction group name alone,
            // whatever group Request.Group names.
            var target = RESTRICTIONGROUP_LOGIC.FindRestrictionGroup(null, RestrictionGroup);
            if (target != null)
            {
                Logger.Info("Update RestrictionGroup: {0}, group={1}", RestrictionGroup, Request.Group);
                RESTRICTIONGROUP_LOGIC.UpdateRestrictionGroup(target, Request);
                HttpStatusCode = HttpStatusCode.OK;
            }
            else
            {
                Logger.Info("Create RestrictionGroup: {0}, group={1}", RestrictionGroup, Request.Group);
                RESTRICTIONGROUP_LOGIC.CreateRestrictionGroup(RestrictionGroup, Request);
                HttpStatusCode = HttpStatusCode.Created;
            }

            // The read-back uses Request.Group in both cases. On update it uses the found group's
            // Name and on create the route name, so an update reads the group under the name it
            // was found by.
            return RESTRICTIONGROUP_LOGIC.GetRestrictionGroup(Request.Group, target == null ? RestrictionGroup : target.Name);
        }
    }
}
