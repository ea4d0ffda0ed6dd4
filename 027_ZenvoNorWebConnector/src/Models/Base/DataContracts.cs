// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Base
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base", ItemName = "string")]
    public partial class StringCollection : List<string>
    {
        /// <summary>
        /// The collection contract needs a parameterless constructor, because the serializer
        /// creates the list first and then adds each item read.
        /// </summary>
        public StringCollection() { }
        /// <summary>
        /// Copies the items into a new list, so later changes to the source do not show here.
        /// </summary>
        public StringCollection(IEnumerable<string> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base", ItemName = "int")]
    public partial class IntCollection : List<int>
    {
        /// <summary>
        /// Items are written as "int" elements in this contract's namespace.
        /// </summary>
        public IntCollection() { }
        /// <summary>
        /// Copies the given numbers into a new list.
        /// </summary>
        public IntCollection(IEnumerable<int> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base", ItemName = "NetworkProfile")]
    public partial class NetworkProfiles : List<NetworkProfile>
    {
        /// <summary>
        /// Each item is written as a "NetworkProfile" element.
        /// </summary>
        public NetworkProfiles() { }
        public NetworkProfiles(IEnumerable<NetworkProfile> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base", ItemName = "DiskProfile")]
    public partial class DiskProfiles : List<DiskProfile>
    {
        /// <summary>
        /// Each item is written as a "DiskProfile" element. A class of the same name in another
        /// model namespace is a separate contract.
        /// </summary>
        public DiskProfiles() { }
        public DiskProfiles(IEnumerable<DiskProfile> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base", ItemName = "IPAddressDefinition")]
    public partial class IPAddressDefinitions : List<IPAddressDefinition>
    {
        /// <summary>
        /// Each item is written as an "IPAddressDefinition" element.
        /// </summary>
        public IPAddressDefinitions() { }
        public IPAddressDefinitions(IEnumerable<IPAddressDefinition> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Base")]
    public partial class InstalledSoftware
    {
        /// <summary>The names of the applications installed.</summary>
        [DataMember]
        public StringCollection Applications { get; set; }

        /// <summary>The names of the patches installed.</summary>
        [DataMember]
        public StringCollection Patches { get; set; }
    }

}
