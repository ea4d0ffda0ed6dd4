// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20131013
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20131013")]
    public partial class PortGroup
    {
        [DataMember(EmitDefaultValue = false)]
        public string HostSystem { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Switch { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string SwitchType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string VLANID { get; set; }
    }

}
