/*
 * Runs one power action (startup, shutdown, reboot, suspend or power off) on a set of hosts and
 * returns the string from the matching client call. The action comes from the RequestType given to
 * the constructor, not from the request body. Hosts are resolved from their designators, and all
 * their machine ids go in a single call.
 */
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Requests.Jobs;
using ZenvoNor.WebConnector.Models.Validator;
using Requests = ZenvoNor.WebConnector.Models.Requests.Jobs;
using Validator = ZenvoNor.WebConnector.Models.Validator.PowerControlHostValidator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    internal class PowerControlHost : ExecuteJobOperationBase
    {
        /// <summary>Get/Set the PowerControlHost request</summary>
        public Requests.PowerControlHost Request { get; set; }

        /// <summary>Get/Set the type of request</summary>
        public RequestType RequestType { get; set; }

        public PowerControlHost(Requests.PowerControlHost req, RequestType type)
        {
            this.Request = req;
            this.RequestType = type;
        }

        protected override string ExecuteJob()
        {
            if (Request == null) throw new HttpBadRequestException("Missing request body.");

            Validator.Validate(Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();

            // Hosts are resolved and logged before the action is checked. An unsupported
            // RequestType is therefore rejected only after the host lookup has run.
            var hosts = hostLogic.EnumerateHostDetailByHostDesignator(Request.Hosts, true);
            foreach (var host in hosts)
            {
                Logger.Info("Host = {0}", host);
            }
            Logger.Info("RequestType = {0}", RequestType);

            var machineIds = hosts.Select(e => e.MachineId).ToArray();

            switch (RequestType)
            {
                case RequestType.Startup:
                    return Client.StartupMachine(machineIds);
                case RequestType.Shutdown:
                    return Client.ShutdownMachine(machineIds);
                case RequestType.Reboot:
                    return Client.RebootMachine(machineIds);
                case RequestType.Suspend:
                    return Client.SuspendMachine(machineIds);
                case RequestType.PowerOff:
                    return Client.PowerOffMachine(machineIds);
                // Any RequestType other than the five handled cases becomes an HTTP bad request
                // naming the type.
                default:
                    throw new HttpBadRequestException("Not supported request: " + RequestType);
            }
        }
    }

}
