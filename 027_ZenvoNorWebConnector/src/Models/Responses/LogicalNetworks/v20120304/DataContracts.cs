// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304")]
    public partial class LogicalNetwork : LogicalNetworkBase
    {
        [DataMember(EmitDefaultValue = false)]
        public string VLANID { get; set; }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304", ItemName = "LogicalNetwork")]
    public partial class LogicalNetworks : List<LogicalNetwork>
    {
        public LogicalNetworks() { }
        public LogicalNetworks(IEnumerable<LogicalNetwork> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304")]
    public partial class LogicalNetworkList
    {
        [DataMember(EmitDefaultValue = false)]
        public LogicalNetworks LogicalNetworks { get; set; }
    }

}
