/*
 * Starts a job that moves one or more VMs to a destination VM server. After validation and
 * logging, each SourceHosts designator is resolved to a VM machine. The source server is taken
 * from the first VM only, and the destination server is looked up by designator. An optional
 * datastore is resolved on that destination. MoveVirtualMachine receives the server ids, the VM
 * ids, the datastore id or Guid.Empty, and the request's flags unchanged.
 */
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;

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
        /// Stores the body without checking it; null is handled in ExecuteJob.
        /// </summary>
        public MoveHost(Models.Requests.Jobs.v20140410.MoveHost req) {
            Request = req;
        }

        /// <summary>
        /// Find VMServer.
        /// </summary>
        /// <param name="hostSystem">host desgiator</param>
        protected override string ExecuteJob() {
            // Must run before validation and logging, which both dereference Request.
            if (Request == null) {
                throw new HttpBadRequestException("Missing request body.");
            }

            // validation
            Models.Validator.MoveHostValidator.Validate(Request);

            // log input
            this.Logger.Info("SourceHosts = [{0}]", Request.SourceHosts.Join(", "));
            // Logs each destination field as received, before any lookup.
            this.Logger.Info("DestinationHostSystem = {0}", Request.DestinationHostSystem);
            this.Logger.Info("DestinationDatastore = {0}", Request.DestinationDatastore);
            // Logs the three move modes together on one line.
            this.Logger.Info("Migration = {0}, StorageMigration = {1}, Failover = {2}", Request.Migration, Request.StorageMigration, Request.Failover);

            // resolve the VMs, their VM server and the destination
            var hostLogic = LogicFactory.Get<IHostLogic>();
            // ToList resolves every designator once and in order. vms[0] on the next line needs at
            // least one source host.
            var vms = Request.SourceHosts.Select(e => hostLogic.GetVMByHostDesignator(e).Machine).ToList();
            // The VM server of the first VM alone is used as the source for the whole move.
            var source = LogicFactory.Get<IVmsLogic>().GetVMServer(vms[0]);
            // Unlike EvacuateHost, this helper has no blank check, so every call performs a
            // lookup.
            var destination = GetVMServer(Request.DestinationHostSystem);
            // A blank DestinationDatastore skips the lookup and leaves datastore null; otherwise
            // the datastore is looked up by name on the destination server.
            var datastore = Request.DestinationDatastore.IsBlank()
                ? null
                : LogicFactory.Get<IDatastoreLogic>().GetDatastore(destination, Request.DestinationDatastore);
            // Logs the resolved server names rather than the designators sent in the request.
            this.Logger.Info("Source VM server: {0}", source.Name);
            this.Logger.Info("Destination VM server: {0}", destination.Name);

            // The VM ids are sent in SourceHosts order, and a null datastore becomes Guid.Empty.
            return Client.MoveVirtualMachine(
                source.Identifier,
                destination.Identifier,
                vms.Select(e => e.Identifier).ToArray(),
                (datastore != null) ? datastore.Identifier : System.Guid.Empty,
                Request.Migration, // isMigrate
                Request.StorageMigration, // isMove
                Request.Failover,
                Request.AutoPowerOn,
                Request.MigrationWithSuspend,
                Request.MoveWithShutdown,
                Request.MoveOnlySystemDisk,
                Request.IgnorePlacementRule);
        } // MoveHost.ExecuteJob

        /// <summary>
        /// Resolves a designator through IVmsLogic on every call, with no blank short-circuit.
        /// </summary>
        private Machine GetVMServer(string hostSystem)
        {
            var vms = LogicFactory.Get<IVmsLogic>();
            return vms.GetVMServer(hostSystem);
        }

    } // internal class MoveHost : ExecuteJobOperationBase


} // namespace ZenvoNor.WebConnector.Api.Jobs
