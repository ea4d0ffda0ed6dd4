/*
 * Job lookups: one job detail typed by the caller, or several details from an array of job IDs.
 */
using ZenvoNor.Job;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Models.Responses.Jobs.DeleteMachine;
using ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IJobLogic : ILogic
    {
        /// <summary>
        /// T must derive from JobDetail and have a parameterless constructor.
        /// </summary>
        T GetJobDetail<T>( string jobId ) where T : Models.Responses.Jobs.JobDetail,new();

        JobDetails EnumerateJobDetailByIds( string[] jobIds );
    }
}
