using System;
using System.Diagnostics;
using ZenvoNor.WebConnector.Models.Responses.Jobs;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The progress of a job as ProgressLogic reports it.
    /// </summary>
    public interface IProgressLogic : ILogic
    {
        JobProgress MakeJobProgress(JobDetail job, Payloads payload);
    }

    /// <summary>
    /// A job's state with the time it has run and the node it works on.
    /// </summary>
    public class JobProgress
    {
        public JobDetail JobDetail { get; set; }
        public TimeSpan Elapsed { get; set; }
        public bool IsProgress { get; set; }
        public int Percent { get; set; }
        public Guid NodeId { get; set; }
        public string NodeNameOnCmdb { get; set; }
        public string NodeNameOnDmServer { get; set; }
    }

    /// <summary>
    /// What the caller hands on with a job: its stopwatch and the node it works on.
    /// </summary>
    public class Payloads
    {
        public Stopwatch Stopwatch { get; set; }
        public Guid NodeId { get; set; }
        public string NodeNameOnCmdb { get; set; }
        public string NodeNameOnDmServer { get; set; }
    }
}
