using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20151201;
using ZenvoNor.WebConnector.Models.Requests.RestrictionGroups;
using ZenvoNor.WebConnector.Models.Responses.RestrictionGroups;
using ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201;

namespace ZenvoNor.WebConnector.Logics.Impl.v20151201
{
    /// <summary>
    /// Web API の配置制限グループ操作に関するロジッククラス
    /// </summary>
    internal partial class RestrictionGroupLogic
        : LogicBase, ILogic
    {
    }
}
