// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013")]
    public partial class HostSearchResultList
    {
        [DataMember(EmitDefaultValue = false)]
        public HostSearchResults Hosts { get; set; }
    }

}
