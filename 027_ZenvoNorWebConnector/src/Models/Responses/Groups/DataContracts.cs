// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Groups
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Groups", ItemName = "Host")]
    public partial class Hosts : List<Host>
    {
        public Hosts() { }
        public Hosts(IEnumerable<Host> items) : base(items) { }
    }

}
