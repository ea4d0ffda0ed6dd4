/*
 * Serializable tree that holds a root node and a selected value, finds nodes by id, and turns two
 * snapshots into a flat list of changes. GetTreeNodeById walks depth-first from the root field.
 * GetTreeDiffInfo hands both roots to SSCTreeNode.GetTreeNodeDiffInfo, which fills the list that
 * GetTreeDiffInfo creates and returns.
 */
using System.Collections.Generic;
using System;

namespace WebConsole.Serialize
{
    public class SSCTree : SSCDataType
    {
        private SSCTreeNode rootnodeField;
        private string selectedField;

        [SerializeAttribute(true)]
        public SSCTreeNode rootnode
        {
            get
            {
                return this.rootnodeField;
            }
            set
            {
                this.rootnodeField = value;
            }
        }

        [SerializeAttribute(true)]
        public string selected
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }

        /// <summary>
        /// Gets the tree node by id.
        /// </summary>
        /// <param name="id">The id.</param>
        public SSCTreeNode GetTreeNodeById(string id)
        {
            return GetTreeNodeById(id, rootnodeField);
        }

        /// <summary>
        /// Gets the tree node by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="root">The root.</param>
        private SSCTreeNode GetTreeNodeById(string id, SSCTreeNode root)
        {
            // A null id throws even when the tree is empty, because this check comes before the
            // root test.
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            if (root == null)
            {
                return null;
            }
            // The search is pre-order: the node itself first, then each child subtree in list
            // order. If ids repeat, the first match in that order wins.
            if (id.Equals(root.id))
            {
                return root;
            }
            if (root.children != null && root.children.Count > 0)
            {
                foreach (SSCTreeNode node in root.children)
                {
                    SSCTreeNode res = GetTreeNodeById(id, node);
                    if (res != null)
                    {
                        return res;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Returns an empty list when either tree is null, so a whole tree that appears or
        /// disappears is not reported as added or deleted. Otherwise the two roots are compared
        /// with index 0.
        /// </summary>
        public static List<SSCTreeUpdateNode> GetTreeDiffInfo
            (SSCTree oldTree, SSCTree newTree)
        {
            List<SSCTreeUpdateNode> nodeDiffList = new List<SSCTreeUpdateNode>();

            if (oldTree != null && newTree != null)
            {
                SSCTreeNode.GetTreeNodeDiffInfo(oldTree.rootnode,
                    newTree.rootnode, nodeDiffList, 0);
            }

            return nodeDiffList;
        }
    }
}
