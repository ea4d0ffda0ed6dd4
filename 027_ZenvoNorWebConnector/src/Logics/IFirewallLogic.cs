/*
 * Single lookup that returns the firewall list as the v20130406 Firewalls response model.
 */
using Firewalls = ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406.Firewalls;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IFirewallLogic : ILogic
    {
        /// <summary>
        /// ファイアウォール一覧を取得
        /// </summary>
        Firewalls EnumerateFirewall();
    }
}
