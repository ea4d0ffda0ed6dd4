// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Jobs
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Jobs", ItemName = "Job")]
    public partial class Jobs : List<Job>
    {
        public Jobs() { }
        public Jobs(IEnumerable<Job> items) : base(items) { }
    }

}
