// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Hosts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Hosts", ItemName = "Snapshot")]
    public partial class Snapshots : List<Snapshot>
    {
        public Snapshots() { }
        public Snapshots(IEnumerable<Snapshot> items) : base(items) { }
    }

}
