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
