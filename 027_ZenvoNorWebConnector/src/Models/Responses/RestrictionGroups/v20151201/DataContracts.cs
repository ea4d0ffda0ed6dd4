// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201", ItemName = "string")]
    public partial class HostDesignatorCollection : List<string>
    {
        public HostDesignatorCollection() { }
        public HostDesignatorCollection(IEnumerable<string> items) : base(items) { }
    }

}
