using System.Collections.Generic;

namespace WebConsole.Perspective.Common
{
    /// <summary>A kind of tree node's pages and icons, as the container's "TreeResources" gives them (objects file).</summary>
    public class TreeNodeResource : ITreeNodeResource
    {
        private readonly Dictionary<string, string> treeIcons = new Dictionary<string, string>();

        public string DetailUrl { get; set; }

        public string DetailActionUrl { get; set; }

        public IDictionary<string, string> TreeIcons
        {
            get { return treeIcons; }
        }
    }
}
