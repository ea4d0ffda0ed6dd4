/*
 * Fetches one software entry by name, optionally narrowed to a deployment manager. The name is
 * required; both values go to the logic layer as a SoftwareDesignator.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;

namespace ZenvoNor.WebConnector.Api.Softwares
{
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    class GetSoftware : WebOperationBase<Software>
    {

        public string Software { get; set; }

        public string DeploymentManager { get; set; }

        public GetSoftware(string software, string dpm)
        {
            Software = software;
            DeploymentManager = dpm;
        }

        internal override Software InvokeImpl()
        {
            if (Software.IsBlank())
            {
                throw new HttpBadRequestException("Missing software parameter.");
            }

            Logger.Info("Software: {0}", Software);
            Logger.Info("DeploymentManager: {0}", DeploymentManager);

            var SOFTWARE = LogicFactory.Get<ISoftwareLogic>();
            // The deployment manager is not checked, so a blank value still goes into the
            // designator together with the required name.
            return SOFTWARE.GetSoftware(new SoftwareDesignator(Software, DeploymentManager));
        }
    }
}
