using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of CustomObjectNode
    /// </summary>
    [CollectionDataContract]
    public class CustomObjectNodeCollection : ModelCollection<CustomObjectNode>
    {
    }
}
