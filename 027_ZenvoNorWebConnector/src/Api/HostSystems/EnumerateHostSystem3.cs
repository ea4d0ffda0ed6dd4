/*
 * Serves the host-system list for v20140410 to v20151201: it overrides InvokeImpl to use the third
 * VM enumeration and the v20140410 list.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.HostSystems
{
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    class EnumerateHostSystem3 : EnumerateHostSystem2
    {
        internal override object InvokeImpl()
        {
            var VM_LOGIC = LogicFactory.Get<IVmsLogic>();
            return new Models.Responses.HostSystems.v20140410.HostSystemList() { HostSystems = VM_LOGIC.EnumerateHostSystemList3() };
        }
    }
}
