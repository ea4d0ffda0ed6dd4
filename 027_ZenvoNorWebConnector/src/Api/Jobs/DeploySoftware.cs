/*
 * Starts a software distribution job either for a whole group or for a list of hosts, chosen by
 * whether the request names any hosts. ExecuteJob validates and logs the request, then hands off
 * to DeploySoftwareToGroup or DeploySoftwareToHosts. Each of these makes one client call and
 * returns its result. The host path also builds scenario options and an information dictionary.
 * The group path passes only the group identifier with the Force and Sequential flags.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410;
using ZenvoNor.WebConnector.Models.Validator;
using Requests = ZenvoNor.WebConnector.Models.Requests.Jobs;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    internal partial class DeploySoftware : ExecuteJobOperationBase
    {
        /// <summary>Get/Set the DeploySoftware request</summary>
        public Requests.v20140410.DeploySoftware Request { get; set; }

        public DeploySoftware(Requests.v20140410.DeploySoftware req)
        {
            this.Request = req;
        }

        protected override string ExecuteJob()
        {
            if (Request == null) throw new HttpBadRequestException("Missing request body.");

            DeploySoftwareValidator.Validate(Request);

            Logger.Info("Hosts = [{0}]", Request.Hosts.Join(", "));
            Logger.Info("Group = {0}", Request.Group);
            Logger.Info("PackageResult = {0}", Request.PackageResult);
            Logger.Info("Force = {0}", Request.Force);
            Logger.Info("Sequential = {0}", Request.Sequential);

            LogSoftwares(Request.Softwares);

            // An empty host list selects the group path, so Request.Group is used only there.
            // Softwares and PackageResult are logged but are not passed by the group call.
            if (Request.Hosts.IsEmpty())
            {
                return DeploySoftwareToGroup();
            }
            else
            {
                return DeploySoftwareToHosts();
            }
        }

        /// <summary>
        /// Execute 'DeploySoftware' to group.
        /// This method is accessible for testability.
        /// </summary>
        internal string DeploySoftwareToGroup()
        {
            var groupLogic = LogicFactory.Get<IGroupLogic>();
            var group = groupLogic.GetGroup(Request.Group);
            Logger.Info("DistributeSoftwareToMachinesInGroup: group={0} ({1}), force={2}, seq={3}",
                group.Name, group.Identifier, Request.Force, Request.Sequential);

            var jobId = Client.DistributeSoftwareToMachinesInGroup(group.Identifier, Request.Force, Request.Sequential);
            return jobId;
        }

        /// <summary>
        /// Execute 'DeploySoftware' to Hosts.
        /// This method is accessible for testability.
        /// </summary>
        internal string DeploySoftwareToHosts()
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            // Every resolved host is logged before its machine id is taken, and the ids keep the
            // order returned by the host logic.
            var hosts = hostLogic.EnumerateHostDetailByHostDesignator(Request.Hosts, MachineType.None, true, false);

            Logger.Info("DistributeSoftwareToMachines: seq={0}", Request.Sequential);
            foreach (var host in hosts)
            {
                Logger.Info("  Host = {0}", host);
            }

            var machineIds = hosts.Select(e => e.MachineId).ToArray();

            var jobId = Client.DistributeSoftwareWithOption(machineIds, CreateScenarioAndOptions(), CreateInformation());

            return jobId;
        }

        /// <summary>
        /// Builds the run settings for the hosts path. RunningInterval is always 0, and
        /// Multiplicity is set to 1 only when Sequential is true. Example: Sequential=true gives
        /// {RunningInterval:0, Multiplicity:1}; false gives just {RunningInterval:0}, leaving
        /// Multiplicity unset.
        /// </summary>
        private Dictionary<string, int> CreateInformation()
        {
            var information = new Dictionary<string, int>();
            information["RunningInterval"] = 0;
            if (Request.Sequential)
            {
                information["Multiplicity"] = 1;
            }

            return information;
        }

        /// <summary>
        /// Only writes the requested software list to the log and changes nothing. Each entry logs
        /// its own "Softwares:" heading, then its name and deployment manager. After that it logs
        /// every package/option pair, or an empty marker when it has no package options.
        /// </summary>
        private void LogSoftwares(Models.Requests.Jobs.v20140410.Softwares softwares)
        {
            if (softwares.IsEmpty())
            {
                Logger.Info("Softwares = []");
                return;
            }
            foreach (var soft in softwares)
            {
                Logger.Info("Softwares:");
                Logger.Info("  Name = {0}", soft.Name);
                Logger.Info("  DeploymentManager = {0}", soft.DeploymentManager);
                if (soft.PackageOptions.IsEmpty())
                {
                    Logger.Info("  PackageOptions = []");
                }
                else
                {
                    Logger.Info("  PackageOptions:");
                    foreach (var opt in soft.PackageOptions)
                    {
                        Logger.Info("    Package = {0}, Option = {1}", opt.Package, opt.Option);
                    }
                }
            }
        }
    }

}
