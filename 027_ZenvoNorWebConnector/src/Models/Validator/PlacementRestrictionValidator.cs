/*
 * Validates an UpdateOrCreatePlacementRestriction request. Group, Type, Source and SourceType must
 * be non-blank. Type is then parsed as a RestrictionType, which decides whether the target fields
 * are required or must be left blank.
 */
using System;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201;

namespace ZenvoNor.WebConnector.Models.Validator
{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class PlacementRestrictionValidator
    {
        public static void Validate(this UpdateOrCreatePlacementRestriction model)
        {
            if (model == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            Base.ValidateNotBlank(model.Group, "Group");
            Base.ValidateNotBlank(model.Type, "Type");
            Base.ValidateNotBlank(model.Source, "Source");
            Base.ValidateNotBlank(model.SourceType, "SourceType");

            // Type is parsed only after its non-blank check has run, with "Type" passed as the
            // parameter name.
            RestrictionType restrictionType = model.Type.ToEnum<RestrictionType>("Type");

            // A Pinned restriction needs Target and TargetType. A supplied Priority is
            // range-checked against 1 to 4, and a null Priority skips that check.
            if(restrictionType == RestrictionType.Pinned)
            {
                Base.ValidateNotBlank(model.Target, "Target");
                Base.ValidateNotBlank(model.TargetType, "TargetType");

                if(model.Priority != null)
                {
                    Base.ValidateRange(model.Priority.Value, "Priority", 1, 4);
                }
            }
            else
            {
                // Every non-Pinned type requires Target to be blank. TargetType and Priority are
                // not checked on this path.
                Base.ValidateBlank(model.Target, "Target");
            }
        }
    }
}
