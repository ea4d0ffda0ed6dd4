/*
 * Serializable tree node holding display data (text, icons, link action, target), an untyped
 * Value, a Status, a parent link and an untyped child list. Add keeps the parent link in step with
 * the children; getParentsChain and SSCTreeUpdateNode's parentId depend on that link. Equals
 * compares only a subset of fields. GetTreeNodeDiffInfo uses Equals to decide which id-matched
 * nodes count as updated, and also records added and deleted children into a shared list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebConsole.Serialize
{
    public class SSCTreeNode : SSCDataType
    {
        private string idField;
        private string nameField;
        private string actionField;
        private string titleField;
        private string targetField;
        private string openIconField;
        private string iconField;
        /// <summary>
        /// Nodes start enabled. children starts as an empty ArrayList, so callers can Add without
        /// creating the list first.
        /// </summary>
        private bool enableField = true;
        private IList childrenField = new ArrayList();
        /// <summary>
        /// Set only by Add; the children setter and Remove leave it unchanged.
        /// </summary>
        private SSCTreeNode parent = null;
        private object value = null;
        private TreeNodeStatus status;
        private string actionTypeField;
        private string parentIdField;
        private bool delayLoadField;
        private bool hasStatusChangeField = false;

        [SerializeAttribute(true)]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// Only id, icon, text, title and hasStatusChange take part. A change to action, target,
        /// enable, openicon or the children alone does not make the diff report a node as updated.
        /// Nodes of different runtime types are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            SSCTreeNode node = (SSCTreeNode)obj;

            return object.Equals(id, node.id)
                && object.Equals(icon, node.icon)
                && object.Equals(text, node.text)
                && object.Equals(title, node.title)
                && object.Equals(hasStatusChange, node.hasStatusChange);
        }

        /// <summary>
        /// Combines the same five fields as Equals, using the empty string's hash for a null icon,
        /// text or title, so nodes that compare equal also hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode()
                ^ ((icon == null) ? string.Empty.GetHashCode() : icon.GetHashCode())
                ^ ((text == null) ? string.Empty.GetHashCode() : text.GetHashCode())
                ^ ((title == null) ? string.Empty.GetHashCode() : title.GetHashCode())
                ^ hasStatusChange.GetHashCode();
        }

        [SerializeAttribute(true)]
        public string text
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [SerializeAttribute(true)]
        public string action
        {
            get
            {
                return this.actionField;
            }
            set
            {
                this.actionField = value;
            }
        }

        [SerializeAttribute(true)]
        public string title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        [SerializeAttribute(true)]
        public string target
        {
            get
            {
                return this.targetField;
            }
            set
            {
                this.targetField = value;
            }
        }

        [SerializeAttribute(true)]
        public string openicon
        {
            get
            {
                return this.openIconField;
            }
            set
            {
                this.openIconField = value;
            }
        }

        [SerializeAttribute(true)]
        public string icon
        {
            get
            {
                return this.iconField;
            }
            set
            {
                this.iconField = value;
            }
        }

        [SerializeAttribute(true)]
        public bool enable
        {
            get
            {
                return this.enableField;
            }
            set
            {
                this.enableField = value;
            }
        }

        /// <summary>
        /// Holds SSCTreeNode entries as plain objects, and the diff casts them back. Assigning a
        /// new list does not set each child's Parent.
        /// </summary>
        [SerializeAttribute(true)]
        public IList children
        {
            get
            {
                return this.childrenField;
            }
            set
            {
                this.childrenField = value;
            }
        }

        public SSCTreeNode Parent
        {
            get
            {
                return this.parent;
            }
        }

        public object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        public TreeNodeStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        /// <summary>
        /// The only place Parent is set. Nodes attached any other way have no Parent, which affects
        /// getParentsChain and the parentId of SSCTreeUpdateNode.
        /// </summary>
        public void Add(SSCTreeNode child)
        {
            this.children.Add(child);
            child.parent = this;
        }

        /// <summary>
        /// ArrayList removes by Equals, so the first child matching on id, icon, text, title and
        /// hasStatusChange is removed. The removed child's Parent link is left in place.
        /// </summary>
        public void Remove(SSCTreeNode child)
        {
            this.children.Remove(child);
        }

        [SerializeAttribute(true)]
        public string actionType
        {
            get { return actionTypeField; }
            set { actionTypeField = value; }
        }

        [SerializeAttribute(true)]
        public string parentId
        {
            get { return parentIdField; }
            set { parentIdField = value; }
        }

        [SerializeAttribute(true)]
        public bool delayLoad
        {
            get { return delayLoadField; }
            set { delayLoadField = value; }
        }

        [SerializeAttribute(true)]
        public bool hasStatusChange
        {
            get { return hasStatusChangeField; }
            set { hasStatusChangeField = value; }
        }

        /// <summary>
        /// Appends to nodeDiffList the changes that turn oldNode's subtree into newNode's. index is
        /// the node's position among its new parent's children and is kept only for added nodes;
        /// updated and deleted entries get -1. An added or deleted entry carries the node's
        /// children, so it stands for its whole subtree, and the walk does not go below it.
        /// </summary>
        public static void GetTreeNodeDiffInfo(SSCTreeNode oldNode,
            SSCTreeNode newNode, List<SSCTreeUpdateNode> nodeDiffList, int index)
        {
            // error handle
            if (newNode == null && oldNode == null)
            {
                return;
            }

            // added node
            if (newNode != null && oldNode == null)
            {
                nodeDiffList.Add(new SSCTreeUpdateNode(newNode,
                    SSCTreeUpdateNodeType.Added, index));
                return;
            }

            // deleted node
            if (newNode == null && oldNode != null)
            {
                nodeDiffList.Add(new SSCTreeUpdateNode(oldNode,
                    SSCTreeUpdateNodeType.Deleted, -1));
                return;
            }
            // in other situation ,newNode and oldNode can not be null

            if (!newNode.id.Equals(oldNode.id))
            {
                return;
            }

            // compare updated info
            if (!newNode.Equals(oldNode))
            {
                nodeDiffList.Add(new SSCTreeUpdateNode(newNode,
                    SSCTreeUpdateNodeType.Updated, -1));
            }

            if ((newNode.children == null || newNode.children.Count == 0)
                && (oldNode.children == null || oldNode.children.Count == 0))
            {
                // no children on either side, no need to do any more comparison
            }
            else if (newNode.children != null && newNode.children.Count > 0
                && (oldNode.children == null || oldNode.children.Count == 0))
            {
                // Every child is new, so each is recorded as Added with its position.
                for (int i = 0; i < newNode.children.Count; i++)
                {
                    SSCTreeNode newChildNode = newNode.children[i] as SSCTreeNode;
                    GetTreeNodeDiffInfo(null, newChildNode, nodeDiffList, i);
                }
            }

            else if ((newNode.children == null || newNode.children.Count == 0)
                && oldNode.children != null && oldNode.children.Count > 0)
            {
                // Every child is gone, so each is recorded as Deleted.
                foreach (SSCTreeNode oldChildNode in oldNode.children)
                {
                    GetTreeNodeDiffInfo(oldChildNode, null, nodeDiffList, -1);
                }
            }
            // new node and old node have child
            else
            {
                // Both sides have children, so each new child is matched by id against the old
                // children. Example: old [A, B], new [B, C]. B matches old index 1 and is compared
                // recursively. C reaches the last old child without a match and is Added at index
                // 1. Afterwards A is not in matchNode and is Deleted. Entries come out in
                // new-child order first, then deletions in old-child order.
                List<string> matchNode = new List<string>();

                // every new node
                for (int i = 0; i < newNode.children.Count; i++)
                {
                    SSCTreeNode newChildNode = newNode.children[i] as SSCTreeNode;

                    // every old node
                    for (int j = 0; j < oldNode.children.Count; j++)
                    {
                        SSCTreeNode oldChildNode = oldNode.children[j] as SSCTreeNode;
                        if (newChildNode.id.Equals(oldChildNode.id))
                        {
                            matchNode.Add(newChildNode.id);
                            GetTreeNodeDiffInfo(oldChildNode, newChildNode, nodeDiffList, i);
                            break;
                        }
                        else
                        {
                            // Reaching the last old child here means none matched, because a match
                            // breaks out of the loop before this point.
                            if (j == (oldNode.children.Count - 1))
                            {
                                // new node
                                GetTreeNodeDiffInfo(null, newChildNode, nodeDiffList, i);
                            }

                        }
                    }
                }

                foreach (SSCTreeNode oldChildNode in oldNode.children)
                {
                    if (!matchNode.Contains(oldChildNode.id))
                    {
                        //deleted node
                        GetTreeNodeDiffInfo(oldChildNode, null, nodeDiffList, -1);
                    }
                }

            }

        }

        /// <summary>
        /// Collects ids from this node up to the root, self first: for C under B under A, the list
        /// becomes [C, B, A]. The climb stops at a node with no Parent, so it only reaches
        /// ancestors joined through Add.
        /// </summary>
        public void getParentsChain(List<string> chain)
        {
            chain.Add(id);
            if (Parent != null)
            {
                Parent.getParentsChain(chain);
            }
        }
    }
}
