/*
 * Fetches a template by name, optionally with an image and host system, for v20121020 to
 * v20131013. InvokeImpl requires the name, logs all three values, and hands off to the virtual
 * GetTemplateImpl.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;

namespace ZenvoNor.WebConnector.Api.Templates
{
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20131013)]
    class GetTemplate : WebOperationBase<TemplateDetailBase>
    {
        public string Template { get; set; }

        public string Image { get; set; }

        public string HostSystem { get; set; }

        public GetTemplate(string template, string image, string hostSystem)
        {
            Template = template;
            Image = image;
            HostSystem = hostSystem;
        }

        internal override TemplateDetailBase InvokeImpl()
        {
            if (Template.IsBlank())
            {
                throw new HttpBadRequestException("Missing template parameter.");
            }

            Logger.Info("Name: {0}", Template);
            Logger.Info("Image: {0}", Image);
            Logger.Info("HostSystem: {0}", HostSystem);

            return GetTemplateImpl();
        }

        /// <summary>
        /// Lookup hook that subclasses override, which lets them change the call while keeping the
        /// name check and logging in InvokeImpl.
        /// </summary>
        internal virtual TemplateDetailBase GetTemplateImpl()
        {
            var SOFTWARE = LogicFactory.Get<ISoftwareLogic>();
            return SOFTWARE.GetTemplate(Template, Image, HostSystem);
        }
    }
}
