using System;
using System.Collections.Generic;
using System.Web;
using Spring.Context;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Perspective.Common
{
    /// <summary>The pages and icons of the trees' nodes, from the node maker's TreeResources by "View.Kind".</summary>
    public static class SSCTreeUtil
    {
        /// <summary>
        /// The resource of a node of the view: the kind of the management server's item or network
        /// device behind it (SSCTreeNodeProvider.GetNodeKind), of a node type (its name), of a software group, else of the root.
        /// </summary>
        public static ITreeNodeResource GetTreeResource(ViewType viewType, object nodeValue)
        {
            TreeNodeItem item = nodeValue as TreeNodeItem;
            NetworkDevice device = nodeValue as NetworkDevice;
            string kind = item != null ? SSCTreeNodeProvider.GetNodeKind(item) : device != null ? SSCTreeNodeProvider.GetNodeKind(device)
                : nodeValue is Enum ? nodeValue.ToString() : nodeValue is SSCNode ? SSCTreeNodeProvider.SoftwareGroupKind : "Root";
            ITreeNodeResource resource = GetResource(viewType + "." + kind);
            if (resource == null)
            {
                throw new InvalidOperationException("No tree resource for " + viewType + "." + kind);
            }
            return resource;
        }

        /// <summary>
        /// The resource of an object that the page of the list node lists and the tree holds no node of
        /// ("View.Kind.Item"): the kind a software group's node type (e.g. TemplateGroup), else that of
        /// any software group, or a fixed node's type (e.g. CustomObjectGroupTop).
        /// </summary>
        public static ITreeNodeResource GetListItemResource(ViewType viewType, SSCTreeNode listNode)
        {
            object value = listNode == null ? null : listNode.Value;
            SSCNode group = value as SSCNode;
            string kind = viewType + "." + (group != null ? group.NodeType.ToString() : Convert.ToString(value)) + ".Item";
            ITreeNodeResource resource = GetResource(kind) ?? (group != null ? GetResource(viewType + "." + SSCTreeNodeProvider.SoftwareGroupKind + ".Item") : null);
            if (resource == null)
            {
                throw new InvalidOperationException("No tree resource for " + kind);
            }
            return resource;
        }

        private static ITreeNodeResource GetResource(string key)
        {
            IApplicationContext context = HttpContext.Current.Application["AppContext"] as IApplicationContext;
            SSCTreeNodeMaker maker = context.GetObject("NodeMaker") as SSCTreeNodeMaker;
            ITreeNodeResource resource;
            return maker != null && maker.TreeResources.TryGetValue(key, out resource) ? resource : null;
        }
    }
}
