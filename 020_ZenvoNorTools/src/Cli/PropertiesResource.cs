namespace ZenvoNor.Tools.Properties
{
    /// <summary>
    /// The messages of ZenvoNor.Tools.Util.Resource under the name Properties.Resource, which
    /// some commands use.
    /// </summary>
    internal class Resource : ZenvoNor.Tools.Util.Resource
    {
    }
}
