using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of RouterDefinition
    /// </summary>
    [CollectionDataContract]
    public class RouterDefinitionCollection : ModelCollection<RouterDefinition>
    {
    }
}
