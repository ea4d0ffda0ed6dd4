/*
 * Serves the template list for v20140410 to v20151201 by overriding InvokeImpl to use the second
 * template enumeration and the v20140410 list.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;

namespace ZenvoNor.WebConnector.Api.Templates
{
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    class EnumerateTemplate2 : EnumerateTemplate
    {
        internal override object InvokeImpl()
        {
            var SOFTWARE = LogicFactory.Get<ISoftwareLogic>();
            return new TemplateList() { Templates = SOFTWARE.EnumerateTemplateList2() };
        }
    }
}
