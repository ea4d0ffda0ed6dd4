/*
 * Answers the host-system list for versions v20121020 to v20130406 by putting the VM logic's first
 * enumeration into the v20121020 response list.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.HostSystems
{
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20130406)]
    class EnumerateHostSystem : WebOperationBase<object>
    {
        internal override object InvokeImpl()
        {
            var VM_LOGIC = LogicFactory.Get<IVmsLogic>();
            return new Models.Responses.HostSystems.v20121020.HostSystemList() { HostSystems = VM_LOGIC.EnumerateHostSystemList() };
        }
    }
}
