// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225", ItemName = "ResourcePoolCompound")]
    public partial class ResourcePoolCompounds : List<ResourcePoolCompound>
    {
        public ResourcePoolCompounds() { }
        public ResourcePoolCompounds(IEnumerable<ResourcePoolCompound> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225")]
    public partial class ResourcePoolList
    {
        [DataMember(EmitDefaultValue = false)]
        public ResourcePoolCompounds ResourcePools { get; set; }
    }

}
