/*
 * Serves template lookups for v20140410 to v20151201. It keeps the parent's name check and logging
 * and overrides only the lookup, so it calls the software logic's second template call.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;

namespace ZenvoNor.WebConnector.Api.Templates
{
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    class GetTemplate2 : GetTemplate
    {
        public GetTemplate2(string template, string image, string hostSystem) : base(template, image, hostSystem) { }

        internal override TemplateDetailBase GetTemplateImpl()
        {
            var SOFTWARE = LogicFactory.Get<ISoftwareLogic>();
            return SOFTWARE.GetTemplate2(Template, Image, HostSystem);
        }
    }
}
