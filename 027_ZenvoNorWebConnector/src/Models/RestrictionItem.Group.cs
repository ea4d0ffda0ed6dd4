using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Models
{
    public partial class RestrictionItem
    {
        /// <summary>
        /// The restriction group the item stands for, when Type is RestrictionGroup.
        /// </summary>
        public ZenvoNor.Model.RestrictionGroup RestrictionGroup { get; set; }

        public RestrictionItem(ZenvoNor.Model.RestrictionGroup restrictionGroup)
        {
            RestrictionGroup = restrictionGroup;
            Type = WebRestrictionItemType.RestrictionGroup;
        }
    }
}
