using System;

namespace WebConsole.Perspective.Resource
{
    /// <summary>
    /// Ids of the trees' fixed nodes, which no management-server item stands for: the "N" form of
    /// a Guid whose first field is the node's type number, so a page and the tree name the same
    /// node by its type.
    /// </summary>
    public static class TreeNodeIdUtility
    {
        /// <summary>The resource tree's fixed nodes named by the pages.</summary>
        public enum NodeType
        {
            ResourceTreeTop = 0
        }

        public static string GetNodeIdByType(int type)
        {
            return new Guid(type, 0, 0, new byte[8]).ToString("N");
        }

        /// <summary>The id of the fixed node of the type's number.</summary>
        public static string GetNodeIdByType(Enum type)
        {
            return GetNodeIdByType(Convert.ToInt32(type));
        }

        /// <summary>The id of the node of the model's node type: the folder at the top, where racks and smart groups stand, is the machines node.</summary>
        public static string GetNodeIdByType(ZenvoNor.NodeType type)
        {
            return type == ZenvoNor.NodeType.Folder ? GetNodeIdByType(ResourceTreeNodeType.Machine) : GetNodeIdByType((int)type);
        }
    }
}
