/*
 * Returns performance data for one host given in the request body. The host is resolved first, and
 * its owner group selects a monitoring profile. If monitoring is disabled for that profile, the
 * response is 204 with no body. Otherwise an endpoint built from the profile and a node path built
 * for the host's server definition feed the query specs. The series fetched with those specs is
 * then converted into the response list.
 */
using System.Net;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.Monitoring;
using ZenvoNor.WebConnector.Models.Responses.Monitoring;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Monitoring
{
    /// <summary>
    /// Get performance data
    /// </summary>
    /// <remarks>
    /// OperationGroup: Monitoring
    /// Verb: Put
    /// </remarks>
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    class GetPerformanceData : WebOperationBase<PerformanceDataList>
    {
        public GetPerformanceData(Models.Requests.Monitoring.GetPerformanceData req)
        {
            Request = req;
        }

        public Models.Requests.Monitoring.GetPerformanceData Request { get; set; }

        internal override PerformanceDataList InvokeImpl()
        {
            // A missing body is rejected before the validator runs.
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            GetPerformanceDataValidator.Validate(Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var groupLogic = LogicFactory.Get<IGroupLogic>();
            var monitoringLogic = LogicFactory.Get<IMonitoringLogic>();

            var model = hostLogic.GetHostDetailByHostDesignator(Request.Host);
            Logger.Info("Host = {0}", model);

            // The profile is chosen by the host's owner group, not by the host itself.
            var profile = monitoringLogic.GetMonitoringProfileByGroupId(model.ServerDefinition.OwnerGroupId);
            if (!monitoringLogic.IsMonitoringEnabled(profile))
            {
                // The group's full path is fetched only to make the warning readable.
                var path = groupLogic.GetGroupFullPath(model.ServerDefinition.OwnerGroupId);
                Logger.Warn("Performance monitoring not enabled: {0} (group={1})", Request.Host, path);
                HttpStatusCode = HttpStatusCode.NoContent;
                // Returning null together with 204 tells the caller that no data exists because
                // monitoring is off; no query is sent.
                return null;
            }

            var endPoint = new SysmonEndPoint(profile);
            // The node path depends on both the endpoint and the host's server definition, and it
            // is logged so the query target can be traced.
            var path2 = monitoringLogic.MakeSysmonNodePath(endPoint, model.ServerDefinition);
            Logger.Info("Sysmon nodepath = {0}", path2);

            var specs = monitoringLogic.CreateQuerySpecs(endPoint, path2, Request);
            var result = monitoringLogic.GetPerformanceDataSeries(endPoint, specs);
            // The requested host designator, not the resolved model, is passed on to label the
            // converted data.
            return monitoringLogic.ConvertPerformanceData(Request.Host, result);
        }
    }
}
