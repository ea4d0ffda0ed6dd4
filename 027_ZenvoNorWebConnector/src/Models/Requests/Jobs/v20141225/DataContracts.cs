// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    public partial class CreateHostBase
    {
        [DataMember(EmitDefaultValue = false)]
        public string HostName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Group { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Template { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ResourcePool { get; set; }
    }

}
