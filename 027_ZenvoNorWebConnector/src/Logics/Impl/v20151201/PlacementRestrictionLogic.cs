using ZenvoNor.Common;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20151201;
using ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions;
using ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions;


namespace ZenvoNor.WebConnector.Logics.Impl.v20151201
{
    /// <summary>
    ///  Web API の配置制限に関するロジッククラス
    /// </summary>
    internal partial class PlacementRestrictionLogic
        :LogicBase, ILogic
    {
    }
}
