using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of RoutingDefinition
    /// </summary>
    [CollectionDataContract]
    public class RoutingDefinitionCollection : ModelCollection<RoutingDefinition>
    {
    }
}
