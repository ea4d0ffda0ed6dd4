using System;
using System.Collections;
using System.Web;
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
            SSCTreeNode node = GetSelectTreeNode(id);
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

        /// <summary>The management server's item behind the node of the current perspective's tree with the id; null when none.</summary>
        public static TreeNodeItem GetTreeNodeItemByNodeId(string id)
        {
            SSCTreeNode node = GetSelectTreeNode(id);
            return node == null ? null : node.Value as TreeNodeItem;
        }

        /// <summary>The id of the parent of the node of the current perspective's tree with the id; null when none.</summary>
        public static string GetParentIdFromTree(string id)
        {
            SSCTreeNode node = GetSelectTreeNode(id);
            return node == null || node.Parent == null ? null : node.Parent.id;
        }

        /// <summary>The node of the current perspective's tree with the id; null when the tree holds none.</summary>
        public static SSCTreeNode GetSelectTreeNode(string id)
        {
            DefaultTreeView view = GetDefaultTreeView();
            SSCTree tree = view == null ? null : view[DefaultTreeView.TreeModel] as SSCTree;
            return tree == null ? null : tree.GetTreeNodeById(id);
        }

        /// <summary>The view of the current perspective (Operating is the group view); NONE for a perspective of no view.</summary>
        public static ViewType GetViewTypeByCurrentPerspective()
        {
            IPerspectiveManager manager = HttpContext.Current.Session["PerspectiveManager"] as IPerspectiveManager;
            switch (manager.CurrentPerspective.Name)
            {
                case "Operating":
                    return ViewType.GroupView;
                case "Virtual":
                    return ViewType.VirtualView;
                case "Resource":
                    return ViewType.ResourceView;
                case "Portal":
                    return ViewType.PortalView;
                case "Monitor":
                    return ViewType.MonitoringView;
                case "Control":
                    return ViewType.ControlView;
                default:
                    return ViewType.NONE;
            }
        }

        /// <summary>Each kept table that lists the object shows the page of its row from now on.</summary>
        public static void UpdateTablePositionInSession(Guid id)
        {
            string rowId = id.ToString("N");
            foreach (DictionaryEntry entry in new Hashtable(DetailView))
            {
                SSCTableView view = entry.Value as SSCTableView;
                if (view == null || view.tableModel == null || view.tableModel.rows == null || view.maxRows <= 0)
                {
                    continue;
                }
                int index = Array.FindIndex(view.tableModel.rows, row => row != null && rowId.Equals(row.rowId, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    DetailView[PositionPrefix + entry.Key] = index / view.maxRows;
                }
            }
        }

        /// <summary>
        /// The nodes from the root down to the node with the id in the perspective's tree (the
        /// current perspective's, the one whose tree is built); null when that tree holds no such node.
        /// </summary>
        public static SSCTreeNode[] GetTreeFullPatchTreeNodes(string perspectiveName, string id)
        {
            IPerspectiveManager manager = HttpContext.Current.Session["PerspectiveManager"] as IPerspectiveManager;
            if (manager == null || manager.CurrentPerspective == null || manager.CurrentPerspective.Name != perspectiveName)
            {
                return null;
            }
            SSCTreeNode node = GetSelectTreeNode(id);
            if (node == null)
            {
                return null;
            }
            System.Collections.Generic.List<SSCTreeNode> path = new System.Collections.Generic.List<SSCTreeNode>();
            for (; node != null; node = node.Parent)
            {
                path.Insert(0, node);
            }
            return path.ToArray();
        }
    }
}
