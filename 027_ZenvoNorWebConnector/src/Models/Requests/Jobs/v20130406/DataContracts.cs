// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406")]
    public partial class ExportHost
    {
        /// <summary>
        /// The host to export. It is left out of the XML when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Host { get; set; }
        /// <summary>
        /// Type is likewise omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406")]
    public partial class ImportHostBase
    {
        /// <summary>
        /// Every member of this contract is a string left out when null, so a request carries only
        /// the fields that were set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string FileID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Group { get; set; }
        /// <summary>
        /// HostName and VMName are separate members, each written only when set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string HostName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string VMName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HostSystem { get; set; }
        /// <summary>
        /// The datastore, left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Datastore { get; set; }
        /// <summary>
        /// The resource pool, left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ResourcePool { get; set; }
    }

}
