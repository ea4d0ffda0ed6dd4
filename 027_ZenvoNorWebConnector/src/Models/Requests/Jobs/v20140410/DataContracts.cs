// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410")]
    public partial class CreateTemplate
    {
        /// <summary>
        /// Every member is omitted when it holds its default value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string MasterVM { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Snapshot { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Image { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HostSystem { get; set; }
        /// <summary>
        /// A Cost of 0 is not written, and a reader sees a missing Cost as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Cost { get; set; }
        /// <summary>
        /// FixedReplica and EnableVMMode are omitted when false and read back as false when
        /// missing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool FixedReplica { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool EnableVMMode { get; set; }
        /// <summary>
        /// Its type comes from another model namespace, named in full.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.v20121020.TemplateHostProfile HostProfile { get; set; }
        /// <summary>
        /// Properties is a CustomProperties list, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.v20140410.CustomProperties Properties { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410")]
    public partial class ReconfigureHost
    {
        /// <summary>
        /// The host to reconfigure.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Host { get; set; }
        /// <summary>
        /// The machine profile, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile MachineProfile { get; set; }
        /// <summary>
        /// Holds NetworkProfileRequests, not NetworkProfiles, despite the member's name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfileRequests NetworkProfiles { get; set; }
    }

}
