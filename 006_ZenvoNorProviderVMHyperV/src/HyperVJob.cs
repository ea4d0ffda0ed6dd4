using System;
using System.Management;
using System.Threading;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// The job (Msvm_ConcreteJob) a Hyper-V method started when it answered JOB_STARTED: read
    /// again until it ends, then its state and error.
    /// </summary>
    internal class HyperVJob : HyperVWMIBase
    {
        private const int PollInterval = 500;

        private readonly ManagementScope scope;
        private readonly ManagementPath path;

        internal HyperVJob(ManagementScope scope, string jobPath)
        {
            this.scope = scope;
            this.path = new ManagementPath(jobPath);
        }

        internal ushort JobState { get; private set; }
        internal ushort ErrorCode { get; private set; }
        internal string ErrorDescription { get; private set; }

        /// <summary>Whether the job has ended (completed, terminated, killed or failed).</summary>
        internal bool IsFinished
        {
            get { return JobState >= JOB_STATE_COMPLETED; }
        }

        internal void Refresh()
        {
            using (ManagementObject job = new ManagementObject(scope, path, null))
            {
                JobState = GetValue<ushort>(job, PROPERTY_JOB_STATE);
                ErrorCode = GetValue<ushort>(job, PROPERTY_ERROR_CODE);
                ErrorDescription = GetString(job, PROPERTY_ERROR_DESCRIPTION);
            }
        }

        /// <summary>
        /// Waits for the job to end, at most timeout milliseconds (Timeout.Infinite: no limit), and
        /// returns its state (JOB_STATE_COMPLETED when it succeeded; a state below it when the wait
        /// ended first).
        /// </summary>
        internal ushort WaitForCompleted(int timeout)
        {
            DateTime end = timeout == Timeout.Infinite ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(timeout);
            Refresh();
            while (!IsFinished && DateTime.Now < end)
            {
                Thread.Sleep(PollInterval);
                Refresh();
            }
            Debug.Log("Job {0}: state {1}, error {2} {3}", path.Path, JobState, ErrorCode, ErrorDescription);
            return JobState;
        }

        /// <summary>Asks the host to stop the job.</summary>
        internal void Cancel()
        {
            using (ManagementObject job = new ManagementObject(scope, path, null))
            {
                ManagementBaseObject input = job.GetMethodParameters("RequestStateChange");
                input["RequestedState"] = (ushort)4; // Terminate
                job.InvokeMethod("RequestStateChange", input, null);
            }
        }

        /// <summary>The job a method's output names, or null when it completed at once.</summary>
        internal static HyperVJob FromOutput(ManagementScope scope, ManagementBaseObject output)
        {
            string jobPath = GetString(output, PROPERTY_JOB);
            return string.IsNullOrEmpty(jobPath) ? null : new HyperVJob(scope, jobPath);
        }
    }
}
