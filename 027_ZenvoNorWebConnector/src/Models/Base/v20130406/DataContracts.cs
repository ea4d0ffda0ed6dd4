// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Base.v20130406
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20130406", ItemName = "PacketFilteringRule")]
    public partial class PacketFilteringRules : List<PacketFilteringRule>
    {
        public PacketFilteringRules() { }
        public PacketFilteringRules(IEnumerable<PacketFilteringRule> items) : base(items) { }
    }

}
