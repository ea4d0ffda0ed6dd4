/*
 * Answers the template list for v20121020 to v20131013 by wrapping the software logic's first
 * template enumeration.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.Templates
{
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20131013)]
    class EnumerateTemplate : WebOperationBase<object>
    {
        internal override object InvokeImpl()
        {
            var SOFTWARE = LogicFactory.Get<ISoftwareLogic>();
            return new Models.Responses.Softwares.v20121020.TemplateList() { Templates = SOFTWARE.EnumerateTemplateList() };
        }
    }
}
