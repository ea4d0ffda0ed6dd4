/*
 * Snapshot of a tree node tagged as added, deleted or updated, produced by
 * SSCTreeNode.GetTreeNodeDiffInfo. The constructor copies the node's scalar fields, so later edits
 * to those fields on the source don't reach it. The children list, however, is shared by
 * reference, so an added or deleted entry carries its subtree.
 */
using System;

namespace WebConsole.Serialize
{
    public class SSCTreeUpdateNode : SSCTreeNode
    {
        private SSCTreeUpdateNodeType NodeTypeField;
        /// <summary>
        /// Stays -1 unless the node was added; in that case it holds the node's position among the
        /// new parent's children.
        /// </summary>
        private int indexOfAddedNodeField = -1;
        /// <summary>
        /// The enum name as text, for example Added, set from NodeType in the constructor.
        /// </summary>
        private string stringNodeTypeField = string.Empty;

        [SerializeAttribute(true)]
        public SSCTreeUpdateNodeType NodeType
        {
            get
            {
                return NodeTypeField;
            }
            set
            {
                NodeTypeField = value;
            }
        }

        [SerializeAttribute(true)]
        public int IndexOfAddedNode
        {
            get
            {
                return indexOfAddedNodeField;
            }
            set
            {
                indexOfAddedNodeField = value;
            }
        }

        [SerializeAttribute(true)]
        public string StringNodeType
        {
            get
            {
                return stringNodeTypeField;
            }
            set
            {
                stringNodeTypeField = value;
            }
        }

        public SSCTreeUpdateNode(SSCTreeNode node,
            SSCTreeUpdateNodeType nodeType, int index)
        {
            id = node.id;
            action = node.action;
            actionType = node.actionType;
            delayLoad = node.delayLoad;
            enable = node.enable;
            icon = node.icon;
            openicon = node.openicon;
            Status = node.Status;
            target = node.target;
            text = node.text;
            title = node.title;
            Value = node.Value;
            hasStatusChange = node.hasStatusChange;
            // parentId comes from the Parent link that Add sets, not from the source node's
            // parentId property. A node with no Parent, or whose parent has a null id, gets
            // Guid.Empty in N format.
            if (node.Parent != null && node.Parent.id != null)
            {
                parentId = node.Parent.id;
            }
            else
            {
                Guid guid = Guid.Empty;
                parentId = guid.ToString("N");
            }
            children = node.children;
            IndexOfAddedNode = index;
            NodeType = nodeType;
            StringNodeType = NodeType.ToString();
        }
    }
}
