// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406")]
    public partial class ExportJobDetail : ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail
    {
        [DataMember(EmitDefaultValue = false)]
        public string FileID { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406")]
    public partial class JobDetailList
    {
        [DataMember(EmitDefaultValue = false)]
        public ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406.JobDetails JobDetails { get; set; }
    }

}
