/*
 * Table model that turns each group node into four cells: a link to the group's selected action
 * (with the category image for categories), its kind label, its machine total and its description.
 * Every cell gets a sort value. The name and count cases return early so that the shared text
 * fallback at the end does not replace their own sort values.
 */
using Resources;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.DataAccess;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Groups of the group view (TreeNodeItem): name linking to the group's detail, kind (tenant,
    /// category or group), its machines' count, description.
    /// </summary>
    public class GroupListTableModel : SSCTableModel
    {
        /// <summary>
        /// Four columns: name, kind, machine count, description.
        /// </summary>
        public GroupListTableModel() : base(4)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            TreeNodeItem group = (TreeNodeItem)obj;
            SSCTableCell cell;
            switch (column)
            {
                case 0:
                    // Only categories get the image link; tenants count as categories here, and
                    // other groups get a plain link.
                    cell = group.GroupType == ServerGroupType.Category
                        ? SSCTableCell.CreateImageLinkCell(group.Name, SSCUtility.GetActionSelectedUrlByGuid(group.Guid), Images.Img_Category, group.Name)
                        : SSCTableCell.CreateLinkCell(group.Name, SSCUtility.GetActionSelectedUrlByGuid(group.Guid));
                    cell.SetSortValue(group.Name);
                    return cell;
                case 1:
                    cell = SSCTableCell.CreateTextCell(GetKind(group));
                    break;
                case 2:
                    cell = SSCTableCell.CreateTextCell(group.GroupMachineSummary == null ? string.Empty : group.GroupMachineSummary.Total.ToString());
                    // Sorting by the number puts 10 after 9. A missing summary shows as empty but
                    // sorts as 0.
                    cell.SetSortValue(group.GroupMachineSummary == null ? 0 : group.GroupMachineSummary.Total);
                    return cell;
                default:
                    cell = SSCTableCell.CreateTextCell(group.Description ?? string.Empty);
                    break;
            }
            cell.SetSortValue(cell.text);
            return cell;
        }

        private static string GetKind(TreeNodeItem group)
        {
            if (group.GroupType != ServerGroupType.Category)
            {
                return Messages.Text_GroupType_General;
            }
            // Tenant applies only to a category whose subtype is Organization; any non-category is
            // a general group.
            return group.ServerGroupSubType == ServerGroupSubType.Organization ? Messages.Text_GroupType_Tenant : Messages.Text_GroupType_Category;
        }
    }
}
