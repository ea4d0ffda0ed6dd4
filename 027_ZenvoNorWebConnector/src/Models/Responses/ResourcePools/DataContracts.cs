// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.ResourcePools
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.ResourcePools")]
    public partial class ResourcePoolList
    {
        [DataMember(EmitDefaultValue = false)]
        public ResourcePoolCompounds ResourcePools { get; set; }
    }

}
