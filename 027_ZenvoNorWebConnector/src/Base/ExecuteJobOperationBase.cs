/*
 * Runs a job-starting operation and turns its job id into the response. A null id with status
 * NoContent returns null, and a null id otherwise throws HttpInternalServerErrorException. A real
 * id sets Accepted, loads the JobDetail and dumps it through the logger logic.
 */
using System.Net;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Jobs;

namespace ZenvoNor.WebConnector.Base {
  internal abstract class ExecuteJobOperationBase : WebOperationBase<JobDetail> {
    protected abstract string ExecuteJob();

    internal override JobDetail InvokeImpl() {
      string jobId = ExecuteJob();

      if (jobId == null && HttpStatusCode == HttpStatusCode.NoContent) {
        // no update
        return null;
      }

      if (jobId == null) {
        throw new HttpInternalServerErrorException("Job execution error.");
      }

      HttpStatusCode = HttpStatusCode.Accepted;
      JobDetail detail = GetJobDetail(jobId);

      var logger = LogicFactory.Get<ILoggerLogic>();
      logger.DumpJobDetail(detail);

      return detail;
    }

    protected virtual JobDetail GetJobDetail(string jobId) {
      var jobLogic = LogicFactory.Get<IJobLogic>();
      return jobLogic.GetJobDetail<JobDetail>(jobId);
    }
  }
}
