// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Requests.Jobs
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs")]
    public partial class PowerControlHost
    {
        /// <summary>
        /// A null Hosts list is omitted, while an empty list is written as an empty element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Hosts { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs")]
    public partial class CreateSnapshot
    {
        /// <summary>
        /// The hosts to snapshot. They are omitted when null, like every member here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Hosts { get; set; }
        /// <summary>
        /// The snapshot name, left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Snapshot { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs")]
    public partial class DeleteHost
    {
        /// <summary>
        /// The hosts to delete.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Hosts { get; set; }
        /// <summary>
        /// A false DeleteDisk is not written at all. A reader missing the member gets false, so the
        /// two cases read the same.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool DeleteDisk { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs")]
    public partial class DeleteSnapshot
    {
        /// <summary>
        /// The single host whose snapshots are deleted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Host { get; set; }
        /// <summary>
        /// The snapshot names, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Snapshots { get; set; }
        /// <summary>
        /// A false DeleteAll is omitted, and a missing element reads as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool DeleteAll { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs")]
    public partial class RevertSnapshot
    {
        /// <summary>
        /// Host and Snapshot name the snapshot to revert to, and each is omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Host { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Snapshot { get; set; }
    }

}
