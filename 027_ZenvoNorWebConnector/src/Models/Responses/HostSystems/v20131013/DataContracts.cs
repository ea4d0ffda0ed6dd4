// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013", ItemName = "HostSystemDetail")]
    public partial class HostSystems : List<HostSystemDetail>
    {
        public HostSystems() { }
        public HostSystems(IEnumerable<HostSystemDetail> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013")]
    public partial class HostSystemList
    {
        [DataMember(EmitDefaultValue = false)]
        public HostSystems HostSystems { get; set; }
    }

}
