using System;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The state of the management server's jobs (JobLogic.cs, which declares this class empty,
    /// is left out). A job that the server still lists (GetJobList) is running; one that it no
    /// longer lists has ended, and its entry in the job history tells whether it failed
    /// (situation Error) and carries its times and message.
    /// </summary>
    public class JobLogic : LogicBase, IJobLogic
    {
        public T GetJobDetail<T>(string jobId) where T : JobDetail, new()
        {
            var running = Client.GetJobList(jobId);
            bool isRunning = running != null && running.Values.Any(e => e != null && e.Length > 0);
            var history = Client.EnumerateJobDetailLastUpdate(DateTime.MinValue);
            var entry = history == null ? null : history.FirstOrDefault(e => e.JobNumber == jobId);
            if (!isRunning && entry == null)
            {
                throw new HttpJobNotFoundException(jobId);
            }

            bool failed = !isRunning && entry.Situation == EventHistorySituation.Error.ToString();
            var job = new Models.Responses.Jobs.Job
            {
                Id = jobId,
                Completed = !isRunning,
                Failed = failed,
                StartTime = entry == null ? null : entry.AcceptDate.ToRfc3339String(),
                EndTime = isRunning ? null : entry.JobUpdateDate.ToRfc3339String(),
                Error = failed ? entry.Message : null,
                Summary = entry == null ? null : entry.TargetInformation,
                Progress = isRunning ? 0 : 100,
            };
            return new T { Id = jobId, Completed = job.Completed, Failed = failed, Jobs = new Jobs { job } };
        }

        public JobDetails EnumerateJobDetailByIds(string[] jobIds)
        {
            var details = new JobDetails();
            details.AddRange(jobIds.Select(e => GetJobDetail<JobDetail>(e)));
            return details;
        }
    }
}
