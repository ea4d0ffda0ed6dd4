/*
 * Turns a collect-job request into a single collection call and returns the job id. ExecuteJob
 * rejects a missing body, validates and logs it, parses Type into WebCollectType, and dispatches
 * to one Collect* method. Each of those logs and forwards to a Client call. The software, scenario
 * and script cases all go through CollectSoftware(ScenarioType) and differ only in the flag set
 * they pass. Only machine collection reads Targets, CollectTarget and Priority: it resolves the
 * designators to host details and refreshes the distinct machine ids. A type with no case falls
 * through to a bad-request exception.
 */
using System;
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
    /// PUT /v20140410/jobs/Collects
    /// </summary>
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    internal partial class Collect
        : ExecuteJobOperationBase {

        /// <summary>
        /// Request model.
        /// </summary>
        public Models.Requests.Jobs.v20140410.Collect Request { get; set; }
        /// <summary>
        /// Stores the body as given, even when it is null; ExecuteJob is where a missing body is
        /// rejected.
        /// </summary>
        public Collect(Models.Requests.Jobs.v20140410.Collect req) {
            Request = req;
        }

        /// <summary>
        /// Execute job internally.
        /// </summary>
        /// <returns>Job Id.</returns>
        protected override string ExecuteJob() {
            // Must come before the validator and the log lines, because both of them read members
            // of Request.
            if (Request == null) {
                throw new HttpBadRequestException("Missing request body.");
            }

            // validation
            Models.Validator.CollectValidator.Validate(Request);

            // log input
            this.Logger.Info("Type = {0}", Request.Type);
            // Targets is logged as one comma-joined string, so the names a and b appear as "[a,
            // b]".
            this.Logger.Info("Targets = [{0}]", Request.Targets.Join(", "));
            this.Logger.Info("CollectTarget = {0}", Request.CollectTarget);
            this.Logger.Info("Priority = {0}", Request.Priority);

            // which collect api to call...
            var collectType = Request.Type.ToEnum<WebCollectType>("Type");
            // Type is parsed by ToEnum using "Type" as the field name, and each case returns the
            // job id from its own Client call.
            switch (collectType) {
            case WebCollectType.All:
                return CollectAll();

            case WebCollectType.Storage:
                return CollectStorage();

            case WebCollectType.Switch:
                return CollectSwitch();

            case WebCollectType.LoadBalancer:
                return CollectLoadBalancer();

            case WebCollectType.Software:
                return CollectSoftware();

            case WebCollectType.Scenario:
                return CollectScenario();

            case WebCollectType.Script:
                return CollectScript();

            case WebCollectType.Group:
                return CollectGroup();

            case WebCollectType.Machine:
                return CollectMachine();

            case WebCollectType.VirtualManager:
                return CollectVirtualManager();

            case WebCollectType.Datacenter:
                return CollectDatacenter();

            case WebCollectType.VMServer:
                return CollectVMServer();

            case WebCollectType.DeploymentManager:
                return CollectDeploymentManager();
            }

            // Reached for any WebCollectType value that has no case above, so adding an enum
            // member also needs a case here.
            throw new HttpBadRequestException("Collect type not supported: " + Request.Type);
        }

        /// <summary>
        /// Collect everything.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectAll() {
            this.Logger.Info("CollectAll");
            // This case sends no targets, priority or scenario flags.
            return Client.CollectAll();
        }

        /// <summary>
        /// Collect storages only.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectStorage() {
            this.Logger.Info("CollectStorage");
            // The storage case takes no arguments from the request either.
            return Client.CollectStorage();
        }

        /// <summary>
        /// Collect switches only.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectSwitch() {
            this.Logger.Info("CollectSwitch");
            // Forwards with no arguments; the returned string is the job id.
            return Client.CollectSwitch();
        }

        /// <summary>
        /// Collect load balancers only.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectLoadBalancer() {
            this.Logger.Info("CollectLoadBalancer");
            // Same pattern as the other parameterless cases.
            return Client.CollectLoadBalancer();
        }

        /// <summary>
        /// Collect softwares only.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectSoftware() {
            // Combines all three ScenarioType flags with bitwise OR so that one call covers what
            // the Scenario and Script cases split between them.
            return CollectSoftware(ScenarioType.DeploymentManager | ScenarioType.Script | ScenarioType.LocalScript);
        }

        /// <summary>
        /// Collect scenario only.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectScenario() {
            // Passes only the DeploymentManager flag, which is a subset of the software case.
            return CollectSoftware(ScenarioType.DeploymentManager);
        }

        /// <summary>
        /// Collect script only.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectScript() {
            // Passes the two script flags and leaves out DeploymentManager, so this case plus
            // Scenario together equal Software.
            return CollectSoftware(ScenarioType.Script | ScenarioType.LocalScript);
        }

        /// <summary>
        /// Collect scenario or script.
        /// </summary>
        /// <param name="types">scenario types to collect</param>
        /// <returns>job id</returns>
        internal string CollectSoftware(ScenarioType types) {
            // Logs the combined flags as the enum's string form, then passes them through
            // unchanged.
            this.Logger.Info("CollectSoftware: type=[{0}]", types);
            return Client.CollectSoftware(types);
        }

        /// <summary>
        /// Collect machines.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectMachine() {
            // Targets required
            Models.Validator.BaseValidator.ValidateNotEmpty(Request.Targets, "Targets");

            // CollectTarget specified?
            var collectTarget = ((CollectTargetMap)Request.CollectTarget.ToEnum<WebCollectTarget>("CollectTarget"));
            // Like CollectTarget above, the parsed web enum is cast to the internal enum by its
            // underlying integer value, so the members of the two enums must keep matching
            // numbers.
            var priority = ((CollectPriority)Request.Priority.ToEnum<WebCollectPriority>("Priority"));

            // resolve target hosts...
            var host = LogicFactory.Get<IHostLogic>();

            // need machine Guids here...
            var hosts = host.EnumerateHostDetailByHostDesignator(Request.Targets, MachineType.None, true, false);
            // Logs the converted internal values, which are the ones actually sent to
            // RefreshMachine.
            this.Logger.Info("RefreshMachine: target={0}, priority={1}", collectTarget, priority);
            // Logs one line per resolved host detail before any deduplication.
            foreach (var e in hosts) {
                this.Logger.Info("  host = {0}", e);
            }

            // Distinct keeps one entry per machine id, so two designators that resolve to the same
            // machine produce a single id in the refresh request.
            return Client.RefreshMachine(
                hosts
                    .Select(e => e.MachineId)
                    .Distinct()
                    .ToArray(),
                collectTarget,
                priority,
                false
                );
        }

    } // internal class Collect : ExecuteJobOperationBase


} // namespace ZenvoNor.WebConnector.Api.Jobs
