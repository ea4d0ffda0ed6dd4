/*
 * Answers the software list for v20140410 to v20151201 by wrapping the software logic's
 * enumeration in a SoftwareList.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;

namespace ZenvoNor.WebConnector.Api.Softwares
{
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    class EnumerateSoftware : WebOperationBase<SoftwareList>
    {
        internal override SoftwareList InvokeImpl()
        {
            var SOFTWARE = LogicFactory.Get<ISoftwareLogic>();
            return new SoftwareList() { Softwares = SOFTWARE.EnumerateSoftwareList() };
        }
    }
}
