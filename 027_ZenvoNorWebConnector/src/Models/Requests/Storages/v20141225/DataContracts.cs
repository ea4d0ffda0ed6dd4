// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Requests.Storages.v20141225
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Requests.Storages.v20141225")]
    public partial class UpdateStoragePoolProperty
    {
        /// <summary>The pool's tags (as its StoragePool answer lists them).</summary>
        [DataMember]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Tags { get; set; }
    }

}
