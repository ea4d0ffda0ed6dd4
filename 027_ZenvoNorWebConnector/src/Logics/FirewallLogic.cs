using ZenvoNor.WebConnector.Accessors;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Extensions;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Base.v20151201;
using ZenvoNor.WebConnector.Models.Requests;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Firewall operations, available through the logic interfaces.
    /// </summary>
    public partial class FirewallLogic : LogicBase, IFirewallLogic, ILogic
    {
    }
}
