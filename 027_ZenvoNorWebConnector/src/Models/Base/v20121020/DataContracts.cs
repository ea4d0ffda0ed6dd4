// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Base.v20121020
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020", ItemName = "DatastoreDetail")]
    public partial class Datastores : List<DatastoreDetail>
    {
        /// <summary>
        /// Datastores also exists in a sibling namespace with the same item name. Only the contract
        /// namespace tells their XML apart.
        /// </summary>
        public Datastores() { }
        /// <summary>
        /// Copies the given details into a new list.
        /// </summary>
        public Datastores(IEnumerable<DatastoreDetail> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020", ItemName = "IPAddressRange")]
    public partial class IPAddressRanges : List<IPAddressRange>
    {
        /// <summary>
        /// Each range is written as an "IPAddressRange" element.
        /// </summary>
        public IPAddressRanges() { }
        public IPAddressRanges(IEnumerable<IPAddressRange> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020", ItemName = "LUNDetail")]
    public partial class LUNs : List<LUNDetail>
    {
        /// <summary>
        /// LUNs and LUNs2 differ in item type and in element name, "LUNDetail" against
        /// "LUNDetail2", so their XML items carry different element names.
        /// </summary>
        public LUNs() { }
        public LUNs(IEnumerable<LUNDetail> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020", ItemName = "LUNDetail2")]
    public partial class LUNs2 : List<LUNDetail2>
    {
        /// <summary>
        /// Holds LUNDetail2 items only.
        /// </summary>
        public LUNs2() { }
        public LUNs2(IEnumerable<LUNDetail2> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020", ItemName = "PortGroupDetail2")]
    public partial class PortGroups2 : List<PortGroupDetail2>
    {
        /// <summary>
        /// Each item is written as a "PortGroupDetail2" element.
        /// </summary>
        public PortGroups2() { }
        public PortGroups2(IEnumerable<PortGroupDetail2> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020", ItemName = "VirtualSwitch")]
    public partial class VirtualSwitches : List<VirtualSwitch>
    {
        /// <summary>
        /// Holds the VirtualSwitch contract of this namespace, with each item written as a
        /// "VirtualSwitch" element.
        /// </summary>
        public VirtualSwitches() { }
        /// <summary>
        /// Copies the given switches into a new list.
        /// </summary>
        public VirtualSwitches(IEnumerable<VirtualSwitch> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020")]
    public partial class VirtualSwitch
    {
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20121020")]
    public partial class NIC
    {
    }

}
