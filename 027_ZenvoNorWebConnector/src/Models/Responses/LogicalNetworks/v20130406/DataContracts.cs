// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406", ItemName = "LogicalNetwork")]
    public partial class LogicalNetworks : List<LogicalNetwork>
    {
        public LogicalNetworks() { }
        public LogicalNetworks(IEnumerable<LogicalNetwork> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406")]
    public partial class LogicalNetworkList
    {
        [DataMember(EmitDefaultValue = false)]
        public LogicalNetworks LogicalNetworks { get; set; }
    }

}
