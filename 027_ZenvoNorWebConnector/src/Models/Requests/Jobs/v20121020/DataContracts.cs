// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20121020
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20121020")]
    public partial class DeleteTemplate
    {
        [DataMember(EmitDefaultValue = false)]
        public string Template { get; set; }
    }

}
