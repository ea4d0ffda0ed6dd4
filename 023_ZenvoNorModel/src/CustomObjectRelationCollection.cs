using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of CustomObjectRelation
    /// </summary>
    [CollectionDataContract]
    public class CustomObjectRelationCollection : ModelCollection<CustomObjectRelation>
    {
    }
}
