using System;
using System.Collections.Generic;
using System.Web;
using Spring.Context;
using ZenvoNor.DataAccess;

namespace WebConsole.Perspective.Common
{
    /// <summary>The pages and icons of the trees' nodes, from the node maker's TreeResources by "View.Kind".</summary>
    public static class SSCTreeUtil
    {
        /// <summary>
        /// The resource of a node of the view: the kind of the management server's item behind
        /// it (SSCTreeNodeProvider.GetNodeKind), of a node type (its name), of a software group, else of the root.
        /// </summary>
        public static ITreeNodeResource GetTreeResource(ViewType viewType, object nodeValue)
        {
            TreeNodeItem item = nodeValue as TreeNodeItem;
            string kind = item != null ? SSCTreeNodeProvider.GetNodeKind(item) : nodeValue is Enum ? nodeValue.ToString()
                : nodeValue is ZenvoNor.UniversalConnector.SSCNode ? SSCTreeNodeProvider.SoftwareGroupKind : "Root";
            IApplicationContext context = HttpContext.Current.Application["AppContext"] as IApplicationContext;
            SSCTreeNodeMaker maker = context.GetObject("NodeMaker") as SSCTreeNodeMaker;
            ITreeNodeResource resource;
            if (maker == null || !maker.TreeResources.TryGetValue(viewType + "." + kind, out resource))
            {
                throw new InvalidOperationException("No tree resource for " + viewType + "." + kind);
            }
            return resource;
        }
    }
}
