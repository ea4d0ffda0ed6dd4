/*
 * Starts a job that deletes the template named in the request and returns the job ID. A missing
 * body or a blank Template name is rejected as a bad request before any lookup. The name is
 * resolved to a template through ISoftwareLogic, and its identifier is sent to
 * Client.DeleteTemplate as a one-element array.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20121020;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Utils;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20151201)]
    partial class DeleteTemplate : ExecuteJobOperationBase
    {
        public Models.Requests.Jobs.v20121020.DeleteTemplate Request { get; set; }

        public DeleteTemplate(Models.Requests.Jobs.v20121020.DeleteTemplate req)
        {
            this.Request = req;
        }

        /// <summary>
        /// The template of that name with its images.
        /// </summary>
        protected override string ExecuteJob()
        {
            if (this.Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }
            BaseValidator.ValidateNotBlank(this.Request.Template, "Template");

            this.Logger.Info("Template = {0}", this.Request.Template);

            var template = LogicFactory.Get<ISoftwareLogic>().GetTemplate(this.Request.Template);
            return Client.DeleteTemplate(new[] { template.Identifier });
        }
    }
}
