namespace ZenvoNor.Tools.Properties
{
    /// <summary>
    /// The messages of ZenvoNor.Tools.Resource under the name Properties.Resource, which some
    /// commands use.
    /// </summary>
    internal class Resource : ZenvoNor.Tools.Resource
    {
    }
}

namespace ZenvoNor.Tools.Util
{
    /// <summary>
    /// The messages of ZenvoNor.Tools.Resource under the name Util.Resource, which some commands
    /// use.
    /// </summary>
    internal class Resource : ZenvoNor.Tools.Resource
    {
    }
}

namespace ZenvoNor.Tools
{
    /// <summary>
    /// ZenvoNor.Tools.Util.Utility under the name that the commands' namespaces reach first
    /// (before the model's ZenvoNor.Utility).
    /// </summary>
    internal class Utility : ZenvoNor.Tools.Util.Utility
    {
    }
}
