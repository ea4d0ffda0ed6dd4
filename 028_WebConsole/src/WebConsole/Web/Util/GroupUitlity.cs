using System.Collections.Generic;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;

namespace WebConsole.Web.Util
{
    /// <summary>The Operating perspective's group lists (categories and groups of the group view).</summary>
    public static partial class GroupUitlity
    {
        /// <summary>One row a group (its id the row's), shown by maxRows rows; see GroupListTableModel for the columns.</summary>
        public static SSCTableView CreateGroupListTableView(TreeNodeItem[] groups, int maxRows)
        {
            groups = groups ?? new TreeNodeItem[0];
            List<string> rowIds = new List<string>();
            foreach (TreeNodeItem group in groups)
            {
                rowIds.Add(group.Guid.ToString("N"));
            }
            GroupListTableModel model = new GroupListTableModel();
            model.SetObjects(groups, rowIds.ToArray());
            return SSCUtility.CreateSSCTableView(model, maxRows);
        }
    }
}
