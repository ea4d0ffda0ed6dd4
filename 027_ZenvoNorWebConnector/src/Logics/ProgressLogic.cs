/*
 * Turns a job detail and its request payload into a JobProgress snapshot. The class carries the
 * Logger attribute, so LoggerBase skips its frames when it looks for the caller.
 */
using ZenvoNor.WebConnector.Accessors;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Extensions;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Models.Requests;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Properties;
using System;

namespace ZenvoNor.WebConnector.Logics
{
    [Logger]
    public class ProgressLogic : LogicBase, IProgressLogic
    {
        #region 関数

        public JobProgress MakeJobProgress(JobDetail job, Payloads payload)
        {
            JobProgress progress = new JobProgress();
            progress.JobDetail = job;
            // Elapsed is zero when the payload has no stopwatch. Percent is PercentNum divided by
            // 100, so 100 becomes 1.
            progress.Elapsed = payload.Stopwatch?.Elapsed ?? TimeSpan.Zero;
            progress.IsProgress = !job.Completed;
            progress.Percent = job.PercentNum / 100;
            progress.NodeId = payload.NodeId;
            progress.NodeNameOnCmdb = payload.NodeNameOnCmdb;
            progress.NodeNameOnDmServer = payload.NodeNameOnDmServer;
            return progress;
        }

        #endregion
    }
}
