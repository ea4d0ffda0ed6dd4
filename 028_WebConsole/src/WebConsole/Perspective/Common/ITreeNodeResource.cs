using System.Collections.Generic;

namespace WebConsole.Perspective.Common
{
    /// <summary>What a kind of tree node opens (its page and the page's action) and the icons it shows by state.</summary>
    public interface ITreeNodeResource
    {
        string DetailUrl { get; }
        string DetailActionUrl { get; }
        IDictionary<string, string> TreeIcons { get; }
    }
}
