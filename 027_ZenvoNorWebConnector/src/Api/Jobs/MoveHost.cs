using System.ServiceModel;
using System.ServiceModel.Web;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// PUT /v20140410/jobs/Movements/hostSystem
    /// </summary>
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    internal partial class MoveHost
        : ExecuteJobOperationBase {

        /// <summary>
        /// Request model.
        /// </summary>
        public Models.Requests.Jobs.v20140410.MoveHost Request { get; set; }
        /// <summary>
        /// Holds the bound request body, which can be null when the client sends none.
        /// </summary>
        public MoveHost(Models.Requests.Jobs.v20140410.MoveHost req) {
            Request = req;
        }

        /// <summary>
        /// Find VMServer.
        /// </summary>
        /// <param name="hostSystem">host desgiator</param>
        private Machine GetVMServer(string hostSystem)
        {
            // Unlike the lookup in EvacuateHost, this one does not screen out a blank designator
            // before calling the logic.
            var vms = LogicFactory.Get<IVmsLogic>();
            return vms.GetVMServer(hostSystem);
        }

    } // internal class MoveHost : ExecuteJobOperationBase


} // namespace ZenvoNor.WebConnector.Api.Jobs
