// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304", ItemName = "LoadBalancer")]
    public partial class LoadBalancers : List<LoadBalancer>
    {
        public LoadBalancers() { }
        public LoadBalancers(IEnumerable<LoadBalancer> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304")]
    public partial class LoadBalancerList
    {
        [DataMember(EmitDefaultValue = false)]
        public LoadBalancers LoadBalancers { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304")]
    public partial class LoadBalancerGroupList
    {
        [DataMember(EmitDefaultValue = false)]
        public LoadBalancerGroups LoadBalancerGroups { get; set; }
    }

}
