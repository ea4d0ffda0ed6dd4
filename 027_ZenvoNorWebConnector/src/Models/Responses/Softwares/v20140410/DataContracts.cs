// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410", ItemName = "Software")]
    public partial class Softwares : List<Software>
    {
        /// <summary>
        /// Each item is written as a "Software" element.
        /// </summary>
        public Softwares() { }
        public Softwares(IEnumerable<Software> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410", ItemName = "TemplateDetail")]
    public partial class Templates : List<TemplateDetail>
    {
        /// <summary>
        /// Holds TemplateDetail items, each written as a "TemplateDetail" element.
        /// </summary>
        public Templates() { }
        public Templates(IEnumerable<TemplateDetail> items) : base(items) { }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410")]
    public partial class SoftwareList
    {
        /// <summary>
        /// A null list is omitted, so the response then has no Softwares element. An empty list is
        /// still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Softwares Softwares { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410")]
    public partial class TemplateList
    {
        /// <summary>
        /// The templates of the response, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Templates Templates { get; set; }
    }

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410")]
    public partial class DeployHistoryList
    {
        /// <summary>
        /// The deploy histories, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DeployHistories DeployHistories { get; set; }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410", ItemName = "string")]
    public partial class Packages : List<string>
    {
        /// <summary>
        /// Uses the same "string" item name as StringCollection, but it is a separate contract in
        /// this namespace.
        /// </summary>
        public Packages() { }
        /// <summary>
        /// Copies the given package names into a new list.
        /// </summary>
        public Packages(IEnumerable<string> items) : base(items) { }
    }

}
