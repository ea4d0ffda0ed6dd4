/*
 * Looks up one job's details by id through the job logic and returns them, rejecting a blank id as
 * a bad request.
 */
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Jobs;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    internal class GetJobDetail : WebOperationBase<JobDetail>
    {
        /// <summary>Get/Set the job id</summary>
        public string JobId { get; set; }

        /// <summary>Get log enable</summary>
        protected override bool Logging
        {
            // Whether this operation logs is read from the GetJob_EnableLog setting each time the
            // property is accessed.
            get { return Config.Default.GetJob_EnableLog; }
        }

        public GetJobDetail(string jobId)
        {
            JobId = jobId;
        }

        internal override JobDetail InvokeImpl()
        {
            // The check runs before the job logic is fetched, so a blank id never reaches the
            // lookup.
            if (JobId.IsBlank()) throw new HttpBadRequestException("Missing JobId parameter.");

            var logic = LogicFactory.Get<IJobLogic>();
            var job = logic.GetJobDetail<JobDetail>(JobId);

            return job;
        }
    }

}
