/*
 * Serves the host-system list for v20131013: it overrides the parent's InvokeImpl to use the
 * second VM enumeration and the v20131013 list.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.HostSystems
{
    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
    class EnumerateHostSystem2 : EnumerateHostSystem
    {
        internal override object InvokeImpl()
        {
            var VM_LOGIC = LogicFactory.Get<IVmsLogic>();

            return new Models.Responses.HostSystems.v20131013.HostSystemList() { HostSystems = VM_LOGIC.EnumerateHostSystemList2() };
        }
    }
}
