using System;
using WebConsole.Perspective.Common;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;

namespace WebConsole.Perspective.Portal
{
    /// <summary>
    /// The Portal perspective's tree: its root, and under it the management server's nodes of the
    /// PortalView at every depth.
    /// </summary>
    public class PortalTreeNodeProvider : SSCTreeNodeProvider
    {
        /// <summary>Fixed id of the root, stable across requests.</summary>
        public static readonly string RootNode_Id = Resource.TreeNodeIdUtility.GetNodeIdByType((int)ViewType.PortalView + 100);

        public override SSCTree CreateTree()
        {
            SSCTreeNode root = NodeMaker.CreateTreeNode(ViewType.PortalView, "Root");
            root.id = RootNode_Id;
            root.text = Resources.Messages.TreeNode_Portal_Root;
            CreateTreeByView(ViewType.PortalView, root);
            NodeFilter(root);
            return new SSCTree { rootnode = root };
        }
    }
}
