/*
 * Handles a PUT that updates a placement restriction matching the body's designator or creates a
 * new one. The body is validated and logged, then turned into a designator whose target is filled
 * only for pinned restrictions. Equal and NotEqual restrictions must have a restriction group as
 * their source. After the save, restrictions are enabled for the group and the stored entry is
 * read back by the same designator, with 200 for an update and 201 for a create.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201;
using ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.PlacementRestrictions
{

    /// <summary>
    /// Update a PlacementRestriction or create new PlacementRestriction
    /// </summary>
    /// <remarks>
    /// OperationGroup: PlacementRestriction
    /// Verb: PUT
    /// </remarks>
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class UpdateOrCreatePlacementRestriction : WebOperationBase<PlacementRestriction>
    {
        public UpdateOrCreatePlacementRestriction(Models.Requests.PlacementRestrictions.v20151201.UpdateOrCreatePlacementRestriction req)
        {
            Request = req;
        }

        public Models.Requests.PlacementRestrictions.v20151201.UpdateOrCreatePlacementRestriction Request { get; set; }

        internal override PlacementRestriction InvokeImpl()
        {
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            // Validation runs before the body is logged or converted, so the ToEnum calls below
            // see validated strings.
            PlacementRestrictionValidator.Validate(Request);

            Logger.Info("Group = {0}", Request.Group);
            Logger.Info("Type = {0}", Request.Type);
            Logger.Info("Source = {0}", Request.Source);
            Logger.Info("SourceType = {0}", Request.SourceType);
            Logger.Info("Target = {0}", Request.Target);
            Logger.Info("TargetType = {0}", Request.TargetType);
            Logger.Info("Priority = {0}", Request.Priority);
            Logger.Info("Force = {0}", Request.Force);
            Logger.Info("Weak = {0}", Request.Weak);

            // The designator starts with no target and TargetType None; only the pinned branch
            // fills them.
            var designator = new RestrictionDesignator(Request.Group, Request.Source,
                Request.SourceType.ToEnum<WebRestrictionItemType>("SourceType"), null,
                WebRestrictionItemType.None);
            var type = Request.Type.ToEnum<RestrictionType>("Type");
            // For any non-pinned type, the body's Target and TargetType are ignored when matching
            // and reading back.
            if (type == RestrictionType.Pinned)
            {
                designator.Target = Request.Target;
                designator.TargetType = Request.TargetType.ToEnum<WebRestrictionItemType>("TargetType");
            }

            if (type == RestrictionType.Equal || type == RestrictionType.NotEqual)
            {
                // For example, Type Equal with SourceType other than RestrictionGroup throws
                // HttpInvalidRestrictionItemException naming the expected and the actual type.
                if (designator.SourceType != WebRestrictionItemType.RestrictionGroup)
                {
                    throw new HttpInvalidRestrictionItemException("Source",
                        WebRestrictionItemType.RestrictionGroup, designator.SourceType);
                }
            }

            var logic = LogicFactory.Get<IPlacementRestrictionLogic>();
            // A non-null entry means update; null means create.
            var entry = logic.FindPlacementRestriction(designator);
            if (entry != null)
            {
                Logger.Info("Update PlacementRestriction");
                logic.UpdatePlacementRestriction(entry, Request);
                HttpStatusCode = System.Net.HttpStatusCode.OK;
            }
            else
            {
                Logger.Info("Create PlacementRestriction");
                logic.CreatePlacementRestriction(designator, Request);
                HttpStatusCode = System.Net.HttpStatusCode.Created;
            }

            // Runs after both update and create, for the whole group named in the body.
            logic.EnablePlacementRestriction(Request.Group);

            // The read-back uses the same designator as the lookup, so it returns the entry just
            // saved.
            return logic.GetPlacementRestriction(designator);
        }
    }
}
