// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Storages.v20130406
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20130406", ItemName = "DiskArray")]
    public partial class DiskArrays : List<DiskArray>
    {
        /// <summary>
        /// Each array is written as a "DiskArray" element.
        /// </summary>
        public DiskArrays() { }
        public DiskArrays(IEnumerable<DiskArray> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20130406", ItemName = "DiskVolume")]
    public partial class DiskVolumes : List<DiskVolume>
    {
        /// <summary>
        /// Each volume is written as a "DiskVolume" element.
        /// </summary>
        public DiskVolumes() { }
        /// <summary>
        /// Copies the given volumes into a new list.
        /// </summary>
        public DiskVolumes(IEnumerable<DiskVolume> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20130406")]
    public partial class DiskArrayList
    {
        /// <summary>
        /// The disk arrays of the response. They are omitted when null, so a reader then leaves
        /// DiskArrays null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DiskArrays DiskArrays { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20130406")]
    public partial class DiskVolumeList
    {
        /// <summary>
        /// The disk volumes of the response, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DiskVolumes DiskVolumes { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20130406")]
    public partial class StoragePoolList
    {
        /// <summary>
        /// The storage pools of the response, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public StoragePools StoragePools { get; set; }
    }

}
