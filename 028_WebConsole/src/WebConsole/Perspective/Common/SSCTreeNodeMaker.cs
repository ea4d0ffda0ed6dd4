using System.Collections.Generic;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;

namespace WebConsole.Perspective.Common
{
    /// <summary>
    /// Makes the tree's nodes: a node of a perspective's tree opens the page its kind names,
    /// given as "View.Kind" (e.g. "MonitoringView.Dashboard") in NodeUrls (objects file).
    /// </summary>
    public class SSCTreeNodeMaker
    {
        private readonly Dictionary<string, string> nodeUrls = new Dictionary<string, string>();

        public IDictionary<string, string> NodeUrls
        {
            get { return nodeUrls; }
        }

        private readonly Dictionary<string, ITreeNodeResource> treeResources = new Dictionary<string, ITreeNodeResource>();

        /// <summary>What each kind of node opens and shows, by "View.Kind" (SSCTreeUtil).</summary>
        public IDictionary<string, ITreeNodeResource> TreeResources
        {
            get { return treeResources; }
        }

        /// <summary>A node of the kind; its id and text are the kind until the provider sets them.</summary>
        public SSCTreeNode CreateTreeNode(ViewType viewType, string nodeKind)
        {
            SSCTreeNode node = new SSCTreeNode();
            node.id = nodeKind;
            node.text = nodeKind;
            node.enable = true;
            string url;
            if (nodeUrls.TryGetValue(viewType + "." + nodeKind, out url))
            {
                node.action = url;
            }
            return node;
        }
    }
}
