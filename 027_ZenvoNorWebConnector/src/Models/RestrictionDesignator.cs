/*
 * Holds a restriction entry: a group, a source item with its type, and an optional target with its
 * type. ToString prints a source-only or a source-to-target form.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Models
{
    public class RestrictionDesignator
    {
        public string Group { get; set; }

        public string Source { get; private set; }
        public WebRestrictionItemType SourceType { get; private set; }

        public string Target { get; set; }
        public WebRestrictionItemType TargetType { get; set; }

        public RestrictionDesignator(string group, string source, WebRestrictionItemType sourceType,
            string target=null, WebRestrictionItemType targetType = WebRestrictionItemType.None)
        {
            Group = group;
            Source = source;
            SourceType = sourceType;
            // A blank target leaves both Target and TargetType unset, so a given targetType is
            // ignored. Both can still be set later through their public setters.
            if (target.IsNotBlank())
            {
                Target = target;
                TargetType = targetType;
            }
        }

        public override string ToString()
        {
            // The form depends on TargetType, not on Target, so a target given with type None is
            // printed as source-only.
            if (TargetType == WebRestrictionItemType.None)
            {
                return string.Format("<Restriction: {0} ({1})>", Source, SourceType);
            }
            else
            {
                return string.Format("<Restriction: {0} ({1}) => {2} ({3})>",
                    Source, SourceType, Target, TargetType);
            }
        }
    }
}
