// Part of the management-server stand-in: the jobs' history, read from the event history
// (TBL_EventHistory, one row per job with its number, dates, situation and message). The stand-in
// runs no jobs itself; the history holds those recorded there.
using System;
using System.Linq;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The jobs of the event history updated at or after the time.</summary>
        public JobDetail[] EnumerateJobDetailLastUpdate(DateTime lastUpdateTime)
        {
            return Read(t => t.GetDao<Dao.EventHistory>().Enumerate()
                .Where(e => !string.IsNullOrEmpty(e.JobNumber) && e.JobUpdateDate >= lastUpdateTime)
                .Select(e => new JobDetail
                {
                    JobNumber = e.JobNumber,
                    AcceptDate = e.AcceptDate,
                    JobUpdateDate = e.JobUpdateDate,
                    Situation = e.Situation,
                    Message = e.Message,
                    TargetInformation = e.TargetInformation,
                })
                .ToArray());
        }
    }
}
