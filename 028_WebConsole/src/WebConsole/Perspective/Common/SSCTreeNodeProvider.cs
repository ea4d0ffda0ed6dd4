using System.Collections.Generic;
using System.Web;
using Spring.Context;
using WebConsole.Plugins;
using WebConsole.Serialize;

namespace WebConsole.Perspective.Common
{
    /// <summary>
    /// Base of the perspectives' tree providers: nodes come from the node maker (the container's
    /// "NodeMaker", which knows each node's page), and NodeFilter drops what the provider's
    /// filter hides.
    /// </summary>
    public abstract class SSCTreeNodeProvider : ITreeNodeProvider
    {
        private ITreeNodeFilter treeNodeFilter;

        /// <summary>Hides nodes from the tree; none set hides nothing.</summary>
        public ITreeNodeFilter TreeNodeFilter
        {
            get { return treeNodeFilter; }
            set { treeNodeFilter = value; }
        }

        /// <summary>The container's "NodeMaker"; outside a request, or without one, a maker with no pages.</summary>
        public static SSCTreeNodeMaker NodeMaker
        {
            get
            {
                IApplicationContext context = HttpContext.Current == null ? null : HttpContext.Current.Application["AppContext"] as IApplicationContext;
                SSCTreeNodeMaker maker = null;
                if (context != null)
                {
                    try
                    {
                        maker = context.GetObject("NodeMaker") as SSCTreeNodeMaker;
                    }
                    catch (System.ArgumentException)
                    {
                    }
                }
                return maker ?? new SSCTreeNodeMaker();
            }
        }

        public abstract SSCTree CreateTree();

        /// <summary>Removes from under node every node the filter hides, at any depth.</summary>
        protected void NodeFilter(SSCTreeNode node)
        {
            if (treeNodeFilter == null || node == null || node.children == null)
            {
                return;
            }
            foreach (SSCTreeNode child in new List<object>(ToList(node.children)).ConvertAll(c => (SSCTreeNode)c))
            {
                if (treeNodeFilter.IsFiltered(child))
                {
                    node.Remove(child);
                }
                else
                {
                    NodeFilter(child);
                }
            }
        }

        private static List<object> ToList(System.Collections.IList items)
        {
            List<object> list = new List<object>();
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }
    }
}
