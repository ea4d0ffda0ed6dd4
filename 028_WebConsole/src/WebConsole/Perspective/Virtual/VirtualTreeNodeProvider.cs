using System;
using WebConsole.Perspective.Common;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;

namespace WebConsole.Perspective.Virtual
{
    /// <summary>
    /// The Virtual perspective's tree: its root, and under it the management server's nodes of the
    /// VirtualView at every depth.
    /// </summary>
    public class VirtualTreeNodeProvider : SSCTreeNodeProvider
    {
        /// <summary>Fixed id of the root, stable across requests.</summary>
        public static readonly string RootNode_Id = Resource.TreeNodeIdUtility.GetNodeIdByType((int)ViewType.VirtualView + 100);

        public override SSCTree CreateTree()
        {
            SSCTreeNode root = NodeMaker.CreateTreeNode(ViewType.VirtualView, "Root");
            root.id = RootNode_Id;
            root.text = Resources.Messages.TreeNode_Virtual_Root;
            CreateTreeByView(ViewType.VirtualView, root);
            NodeFilter(root);
            return new SSCTree { rootnode = root };
        }
    }
}
