// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410")]
    public partial class LogicalNetworkList
    {
        [DataMember(EmitDefaultValue = false)]
        public LogicalNetworks LogicalNetworks { get; set; }
    }

}
