using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of VirtualNetworkScope
    /// </summary>
    [CollectionDataContract]
    public class VirtualNetworkScopeCollection : ModelCollection<VirtualNetworkScope>
    {
    }
}
