// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Base.v20131013
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013", ItemName = "DatastoreDetail")]
    public partial class Datastores : List<DatastoreDetail>
    {
        /// <summary>
        /// This Datastores carries its own contract namespace, apart from the sibling class of the
        /// same name and item type.
        /// </summary>
        public Datastores() { }
        public Datastores(IEnumerable<DatastoreDetail> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013", ItemName = "DiskProfile")]
    public partial class DiskProfiles : List<DiskProfile>
    {
        /// <summary>
        /// This DiskProfiles is a different contract from the one in
        /// ZenvoNor.WebConnector.Models.Base. MachineProfile.Disks names this one by its full name.
        /// </summary>
        public DiskProfiles() { }
        public DiskProfiles(IEnumerable<DiskProfile> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013", ItemName = "IPAddressPool")]
    public partial class IPAddressPools : List<IPAddressPool>
    {
        /// <summary>
        /// Each pool is written as an "IPAddressPool" element.
        /// </summary>
        public IPAddressPools() { }
        public IPAddressPools(IEnumerable<IPAddressPool> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013", ItemName = "NetworkProfile")]
    public partial class NetworkProfiles : List<NetworkProfile>
    {
        /// <summary>
        /// A network profile list in this namespace, separate from the base namespace's
        /// NetworkProfiles.
        /// </summary>
        public NetworkProfiles() { }
        public NetworkProfiles(IEnumerable<NetworkProfile> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013", ItemName = "NetworkProfileRequest")]
    public partial class NetworkProfileRequests : List<NetworkProfileRequest>
    {
        /// <summary>
        /// Holds request items, not profiles, with each written as a "NetworkProfileRequest"
        /// element.
        /// </summary>
        public NetworkProfileRequests() { }
        public NetworkProfileRequests(IEnumerable<NetworkProfileRequest> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class MachineProfile : ZenvoNor.WebConnector.Models.Base.MachineProfileBase
    {
        /// <summary>
        /// With EmitDefaultValue false, a null Disks is left out of the XML, while an empty list is
        /// still written. A reader meeting no Disks element leaves the property null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfiles Disks { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013")]
    public partial class PortGroupDetail : ZenvoNor.WebConnector.Models.Base.v20121020.PortGroupDetail
    {
        /// <summary>
        /// Adds SwitchType to the inherited port group contract, and leaves it out of the output
        /// when it is null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string SwitchType { get; set; }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20131013", ItemName = "IPAddressDefinition")]
    public partial class IPAddressDefinitions : List<IPAddressDefinition>
    {
        /// <summary>
        /// Each item is written as an "IPAddressDefinition" element in this namespace.
        /// </summary>
        public IPAddressDefinitions() { }
        public IPAddressDefinitions(IEnumerable<IPAddressDefinition> items) : base(items) { }
    }

}
