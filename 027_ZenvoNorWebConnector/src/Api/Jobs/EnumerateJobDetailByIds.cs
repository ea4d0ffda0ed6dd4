/*
 * Returns, wrapped in a JobDetailList, the details of several jobs whose IDs arrive as one
 * comma-separated string.
 */
using System;
using ZenvoNor.Multipurpose;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Responses;
using ZenvoNor.WebConnector.Models.Responses.v20121020;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406;
using ZenvoNor.WebConnector.Models.Responses.Jobs;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
    class EnumerateJobDetailByIds : WebOperationBase<Models.Responses.Jobs.v20130406.JobDetailList>
    {
        public string JobIds { get; set; }

        /// <summary>
        /// Overrides the base class's Logging flag to false; the IDs are still written once by the
        /// explicit Logger call below.
        /// </summary>
        protected override bool Logging
        {
            get { return false; }
        }

        public EnumerateJobDetailByIds(string jobIds)
        {
            this.JobIds = jobIds;
        }

        internal override Models.Responses.Jobs.v20130406.JobDetailList InvokeImpl()
        {
            if (this.JobIds.IsBlank())
            {
                throw new HttpBadRequestException("Missing id parameter.");
            }

            // Empty entries are dropped, so "a,,b," yields ["a","b"]. A string of only commas such
            // as ",," passes the blank check but splits to nothing, and the second check rejects
            // it with the same message.
            var idList = this.JobIds.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (idList.IsEmpty())
            {
                throw new HttpBadRequestException("Missing id parameter.");
            }

            this.Logger.Info("JobIds: {0}", JobIds);

            var jobLogic = LogicFactory.Get<IJobLogic>();
            return new JobDetailList() { JobDetails = jobLogic.EnumerateJobDetailByIds(idList) };
        }
    }
}
