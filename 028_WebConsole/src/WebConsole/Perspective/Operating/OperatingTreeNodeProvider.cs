using System;
using WebConsole.Perspective.Common;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;

namespace WebConsole.Perspective.Operating
{
    /// <summary>
    /// The Operating perspective's tree: its root, and under it the management server's nodes of the
    /// GroupView at every depth.
    /// </summary>
    public class OperatingTreeNodeProvider : SSCTreeNodeProvider
    {
        /// <summary>Fixed id of the root, stable across requests.</summary>
        public static readonly string RootNode_Id = Resource.TreeNodeIdUtility.GetNodeIdByType((int)ViewType.GroupView + 100);

        public override SSCTree CreateTree()
        {
            SSCTreeNode root = NodeMaker.CreateTreeNode(ViewType.GroupView, "Root");
            root.id = RootNode_Id;
            root.text = Resources.Messages.TreeNode_Operating_Root;
            CreateTreeByView(ViewType.GroupView, root);
            NodeFilter(root);
            return new SSCTree { rootnode = root };
        }
    }
}
