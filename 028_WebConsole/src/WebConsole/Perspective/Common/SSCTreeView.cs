using System.Collections.Generic;
using System.Linq;
using WebConsole.Plugins;
using WebConsole.Serialize;

namespace WebConsole.Perspective.Common
{
    /// <summary>A perspective's tree view whose nodes the pages look up by id.</summary>
    public class SSCTreeView : DefaultTreeView
    {
        /// <summary>The node of the view's tree with the id; null when the tree holds none.</summary>
        public SSCTreeViewNode GetTreeNode(string id)
        {
            SSCTree tree = this[TreeModel] as SSCTree;
            SSCTreeNode node = tree == null ? null : tree.GetTreeNodeById(id);
            return node == null ? null : new SSCTreeViewNode(node);
        }
    }

    /// <summary>A node of an SSCTreeView as the pages walk it: its children typed.</summary>
    public class SSCTreeViewNode
    {
        private readonly SSCTreeNode node;

        public SSCTreeViewNode(SSCTreeNode node)
        {
            this.node = node;
        }

        public IEnumerable<SSCTreeNode> children
        {
            get { return node.children.Cast<SSCTreeNode>(); }
        }
    }
}
