// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406", ItemName = "Firewall")]
    public partial class Firewalls : List<Firewall>
    {
        public Firewalls() { }
        public Firewalls(IEnumerable<Firewall> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406")]
    public partial class FirewallList
    {
        [DataMember(EmitDefaultValue = false)]
        public Firewalls Firewalls { get; set; }
    }

}
