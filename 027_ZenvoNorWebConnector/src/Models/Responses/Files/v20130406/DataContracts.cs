// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Files.v20130406
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Files.v20130406")]
    public partial class File
    {
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Path { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long Size { get; set; }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Files.v20130406", ItemName = "File")]
    public partial class Files : List<File>
    {
        public Files() { }
        public Files(IEnumerable<File> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Files.v20130406")]
    public partial class FileList
    {
        [DataMember(EmitDefaultValue = false)]
        public string FileID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Files Files { get; set; }
    }

}
