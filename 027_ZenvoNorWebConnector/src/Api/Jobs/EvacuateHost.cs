/*
 * Evacuates a VM server by starting a failover job. The body is validated and logged, and
 * MoveWithShutdown defaults to true when it is omitted. The source and destination are resolved as
 * VM servers by host designator, then FailoverVMServer is called with several fixed flags. A blank
 * destination resolves to null, is logged as "auto select", and is sent as Guid.Empty.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// PUT /v20140410/jobs/Evacuations
    /// </summary>
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    internal class EvacuateHost
        : ExecuteJobOperationBase {

        /// <summary>
        /// Request model.
        /// </summary>
        public Models.Requests.Jobs.v20140410.EvacuateHost Request { get; set; }
        /// <summary>
        /// Keeps the body as passed in; a null body is rejected in ExecuteJob.
        /// </summary>
        public EvacuateHost(Models.Requests.Jobs.v20140410.EvacuateHost req) {
            Request = req;
        }

        /// <summary>
        /// Execute job internally.
        /// </summary>
        /// <returns>Job Id.</returns>
        protected override string ExecuteJob() {
            // Checked first because the validator and every log line after it read Request.
            if (Request == null) {
                throw new HttpBadRequestException("Missing request body.");
            }

            // validation
            Models.Validator.EvacuateHostValidator.Validate(Request);

            // log input
            this.Logger.Info("SourceHostSystem = {0}", Request.SourceHostSystem);
            this.Logger.Info("DestinationHostSystem = {0}", Request.DestinationHostSystem);
            this.Logger.Info("MigrationWithSuspend = {0}", Request.MigrationWithSuspend);
            this.Logger.Info("MoveWithShutdown = {0}", Request.MoveWithShutdown);
            this.Logger.Info("MoveAll = {0}", Request.MoveAll);

            // default MoveWithShutdown
            if (Request.MoveWithShutdown == null) {
                // The default is written back into the request. This guarantees that
                // MoveWithShutdown.Value in the failover call has a value.
                this.Logger.Info("Set MoveWithShutdown = true by default");
                Request.MoveWithShutdown = true;
            }

            // resolve target VM server
            var source = GetVMServer(Request.SourceHostSystem);
            // Yields null when DestinationHostSystem is blank, because GetVMServer short-circuits
            // on blank input.
            var destination = GetVMServer(Request.DestinationHostSystem);

            // The source name is dereferenced directly, unlike the destination, which is
            // null-checked on the next line.
            this.Logger.Info("Source VM server: {0}", source.Name);
            // A null destination is logged as "auto select" instead of a name.
            this.Logger.Info("Destination VM server: {0}", (destination != null) ? destination.Name : "auto select"); // 指定しないのは可

            // The destination is sent as Guid.Empty when it was not given. MoveAll is passed in
            // the force position and MigrationWithSuspend in the quick-migration position.
            return Client.FailoverVMServer(
                source.Identifier, // VMServerGuid
                (destination != null)
                    ? destination.Identifier
                    : Guid.Empty,
                true, // IsSetAffinity = true;
                false, // isRegularly = false;
                true, // isUseSpareMachineByTagName = true;
                Request.MoveAll, // Force
                Request.MigrationWithSuspend, // useQuickMigration
                Request.MoveWithShutdown.Value, // shutdownOrPowerOff
                false // always deployment = false;
                );
        } // EvacuateHost.ExecuteJob

        /// <summary>
        /// Find VMServer.
        /// </summary>
        /// <param name="hostSystem">host desgiator</param>
        /// <returns>null if empty.</returns>
        private Machine GetVMServer(string hostSystem)
        {
            // A blank designator returns null instead of performing a lookup; callers read null as
            // "not specified".
            if (hostSystem.IsBlank()) {
                return null;
            }

            var vms = LogicFactory.Get<IVmsLogic>();
            // Resolves the designator through IVmsLogic.
            return vms.GetVMServer(hostSystem);
        }

    } // internal class EvacuateHost : ExecuteJobOperationBase


} // namespace ZenvoNor.WebConnector.Api.Jobs
