// Data contracts of the web API that the connector's files use and no file of it declared;
// members are those the files read and write.
namespace ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201")]
    public partial class PlacementRestrictionList
    {
        [DataMember(EmitDefaultValue = false)]
        public PlacementRestrictions PlacementRestrictions { get; set; }
    }

}
