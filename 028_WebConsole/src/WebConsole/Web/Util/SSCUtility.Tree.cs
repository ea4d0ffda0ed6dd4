using WebConsole.Plugins;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.DataAccess;

namespace WebConsole.Web.Util
{
    /// <summary>What the pages read of the current perspective's tree.</summary>
    public static partial class SSCUtility
    {
        /// <summary>
        /// The kind of element the node of the current perspective's tree stands for: a group of
        /// the group view, a machine group, else a machine; Unknown for a node the tree does not
        /// hold or that no management-server item stands behind.
        /// </summary>
        public static ElementType GetTreeNodeTypeById(string id)
        {
            DefaultTreeView view = GetDefaultTreeView();
            SSCTree tree = view == null ? null : view[DefaultTreeView.TreeModel] as SSCTree;
            SSCTreeNode node = tree == null ? null : tree.GetTreeNodeById(id);
            TreeNodeItem item = node == null ? null : node.Value as TreeNodeItem;
            if (item == null)
            {
                return ElementType.Unknown;
            }
            if (item.GroupType != ServerGroupType.Unknown)
            {
                return ElementType.ServerGroup;
            }
            if (item.PhysicalGroupType != PhysicalGroupType.Unknown)
            {
                return ElementType.PhysicalGroup;
            }
            return item.ManagerType == ManagerType.Unknown ? ElementType.Machine : ElementType.Unknown;
        }
    }
}
