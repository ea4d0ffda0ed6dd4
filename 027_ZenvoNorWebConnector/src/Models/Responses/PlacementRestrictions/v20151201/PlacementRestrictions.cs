using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201
{
    /// <summary>
    /// 配置制約データベースの配列の定義です
    /// </summary>
    [CollectionDataContract(Name = "PlacementRestrictions", ItemName = "PlacementRestriction", Namespace = "ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201")]
    public class PlacementRestrictions : List<PlacementRestriction>
    {
    }
}
