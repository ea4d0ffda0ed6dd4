// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Base.v20140410
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20140410", ItemName = "CustomProperty")]
    public partial class CustomProperties : List<CustomProperty>
    {
        /// <summary>
        /// Each property is written as a "CustomProperty" element.
        /// </summary>
        public CustomProperties() { }
        public CustomProperties(IEnumerable<CustomProperty> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20140410")]
    public partial class CustomProperty
    {
        /// <summary>
        /// A null Name is not written. A reader that finds none leaves it null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        /// <summary>
        /// A null Value is left out the same way, so a property written with only a name reads back
        /// with Value null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Value { get; set; }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20140410", ItemName = "PackageOption")]
    public partial class PackageOptions : List<PackageOption>
    {
        /// <summary>
        /// Each item is written as a "PackageOption" element.
        /// </summary>
        public PackageOptions() { }
        public PackageOptions(IEnumerable<PackageOption> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20140410")]
    public partial class PackageOption
    {
        /// <summary>
        /// Package and Option are each omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Package { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Option { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20140410")]
    public partial class PortGroupDetail : ZenvoNor.WebConnector.Models.Base.v20131013.PortGroupDetail
    {
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20140410", ItemName = "PortGroupDetail")]
    public partial class PortGroups : List<PortGroupDetail>
    {
        /// <summary>
        /// Holds the PortGroupDetail of this namespace, which derives from the contract that
        /// carries SwitchType.
        /// </summary>
        public PortGroups() { }
        /// <summary>
        /// Copies the given port groups into a new list.
        /// </summary>
        public PortGroups(IEnumerable<PortGroupDetail> items) : base(items) { }
    }

}
