/*
 * Reverts one virtual machine to a named snapshot and returns the string from the client call. The
 * request is validated, the host designator is resolved to a VM, and the snapshot is looked up by
 * name on that machine before the revert is requested.
 */
using System.Collections.Generic;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using Requests = ZenvoNor.WebConnector.Models.Requests.Jobs;
using Validator = ZenvoNor.WebConnector.Models.Validator.RevertSnapshotValidator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    internal class RevertSnapshot : ExecuteJobOperationBase
    {
        /// <summary>Get/Set the RevertSnapshot request</summary>
        public Requests.RevertSnapshot Request { get; set; }

        public RevertSnapshot(Requests.RevertSnapshot req)
        {
            this.Request = req;
        }

        protected override string ExecuteJob()
        {
            if (Request == null) throw new HttpBadRequestException("Missing request body.");

            Validator.Validate(Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var snapshotLogic = LogicFactory.Get<ISnapshotLogic>();

            var host = hostLogic.GetVMByHostDesignator(Request.Host);

            Logger.Info("Host = {0}", host);
            Logger.Info("Snapshot = {0}", Request.Snapshot);

            // The name sent to the client is the one on the snapshot found here, not the raw
            // request value.
            var snapshot = snapshotLogic.GetSnapshotByName(host.Machine, Request.Snapshot);

            return Client.RevertToSnapshotWithInfo(host.MachineId, snapshot.Name, ApiParameter);
        }

        /// <summary>
        /// Passed with every revert; holds only Sync=0.
        /// </summary>
        static Dictionary<string, int> ApiParameter = new Dictionary<string, int>()
        {
            { "Sync", 0 },
        };
    }

}
