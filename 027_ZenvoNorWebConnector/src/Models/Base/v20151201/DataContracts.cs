// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Base.v20151201
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20151201", ItemName = "DeploySoftwareSetting")]
    public partial class DeploySoftwareSettings : List<DeploySoftwareSetting>
    {
        public DeploySoftwareSettings() { }
        public DeploySoftwareSettings(IEnumerable<DeploySoftwareSetting> items) : base(items) { }
    }

    [CollectionDataContract(Namespace = "ZenvoNor.WebConnector.Models.Base.v20151201", ItemName = "Permission")]
    public partial class Permissions : List<Permission>
    {
        public Permissions() { }
        public Permissions(IEnumerable<Permission> items) : base(items) { }
    }

}
