/*
 * Two void helpers, named for dumping and logging, one taking a JobDetail response and one taking
 * DeploySoftwareSettings.
 */
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests;
using ZenvoNor.WebConnector.Models.Responses;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.Job;
using ZenvoNor.WebConnector.Models.Base.v20151201;

namespace ZenvoNor.WebConnector.Logics
{
    public interface ILoggerLogic : ILogic
    {
        void DumpJobDetail( JobDetail jobDetail );

        void LogSoftwares( DeploySoftwareSettings softwares );
    }
}
