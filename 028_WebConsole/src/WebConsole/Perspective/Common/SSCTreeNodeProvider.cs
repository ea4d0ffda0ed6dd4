using WebConsole.Plugins;
using WebConsole.Serialize;

namespace WebConsole.Perspective.Common
{
    /// <summary>Base of the perspectives' tree providers.</summary>
    public abstract class SSCTreeNodeProvider : ITreeNodeProvider
    {
        public abstract SSCTree CreateTree();
    }
}
