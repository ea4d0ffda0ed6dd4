// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Monitoring
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Monitoring")]
    public partial class PerformanceDataList
    {
        [DataMember(EmitDefaultValue = false)]
        public PerformanceDatum Performances { get; set; }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Monitoring", ItemName = "PerformanceData")]
    public partial class PerformanceDatum : List<PerformanceData>
    {
        public PerformanceDatum() { }
        public PerformanceDatum(IEnumerable<PerformanceData> items) : base(items) { }
    }

}
