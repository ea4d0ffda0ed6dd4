/*
 * Returns the firewalls enumerated by the firewall logic, wrapped in a FirewallList, without
 * reading any request parameter.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406;

namespace ZenvoNor.WebConnector.Api.Firewalls
{
	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
	class EnumerateFirewall : WebOperationBase<FirewallList>
	{
		internal override FirewallList InvokeImpl()
		{
			IFirewallLogic firewallLogic = LogicFactory.Get<IFirewallLogic>();
			return new FirewallList() { Firewalls = firewallLogic.EnumerateFirewall() };
		}
	}
}
