/*
 * Recursive tree node for serialization: NodeData carries one StorageTopology row, NodeStatus and
 * NodeType describe the node, and NestedNodeList holds child nodes of the same type, each with its
 * own row and children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// StorageTopologyHierarchy: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class StorageTopologyHierarchy
    {
        /// <summary>
        /// Plain auto-property with no change recording; it stays null until a caller assigns an
        /// array.
        /// </summary>
        [DataMember]
        public StorageTopologyHierarchy[] NestedNodeList { get; set; }

        [DataMember]
        public StorageTopology NodeData { get; set; }

        [DataMember]
        public NodeStatus NodeStatus { get; set; }

        [DataMember]
        public StorageTopologyNodeType NodeType { get; set; }
    }
}
