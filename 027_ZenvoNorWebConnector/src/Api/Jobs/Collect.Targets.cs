/*
 * Turns a collect job request's target strings into the identifiers the client's collect calls
 * take, and returns the job id that call gives back. Every entry point first rejects an empty
 * target list before resolving anything. Groups resolve by path through the group logic,
 * datacenters by manager/datacenter path against the configuration database, and virtual,
 * deployment and VM server managers by name or host. All manager kinds end in CollectManagers,
 * which drops duplicate manager ids, so two targets served by one manager start one collection. An
 * unknown virtual manager or datacenter throws a not-found exception before any collect call is
 * made.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenvoNor.ConfigurationManagement;
using TreeNodeItem = ZenvoNor.DataAccess.TreeNodeItem;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    internal partial class Collect
    {
        /// <summary>
        /// Collect the groups named by their paths, with the collect target and priority of the request.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectGroup() {
            // Checked first, so a request with no targets fails on that before the collect target
            // or priority strings are parsed.
            Models.Validator.BaseValidator.ValidateNotEmpty(Request.Targets, "Targets");
            // The request strings are parsed into the web enums and then cast to the model enums;
            // an enum-to-enum cast carries the numeric value, so both enums must agree on their
            // values.
            var collectTarget = ((CollectTargetMap)Request.CollectTarget.ToEnum<WebCollectTarget>("CollectTarget"));
            var priority = ((CollectPriority)Request.Priority.ToEnum<WebCollectPriority>("Priority"));

            var logic = LogicFactory.Get<IGroupLogic>();
            // Duplicate paths are dropped before lookup, so each group is resolved and collected
            // once; each node copies the group's parent id, name, identifier, description, type
            // and subtype.
            var items = Request.Targets.Distinct().Select(path => logic.GetServerGroup(path))
                .Select(g => new TreeNodeItem(g.ParentGroupId, g.Name, g.Identifier, g.Description, g.Type, g.SubType, null))
                .ToArray();
            this.Logger.Info("CollectGroup: target={0}, priority={1}", collectTarget, priority);
            return Client.CollectGroup(items, collectTarget, priority);
        }

        /// <summary>
        /// Collect the virtual managers named by their host names (or addresses).
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectVirtualManager() {
            Models.Validator.BaseValidator.ValidateNotEmpty(Request.Targets, "Targets");
            // All managers are read once and materialized, so each target's lookup below scans
            // this list instead of calling the client again.
            var managers = Client.EnumerateVirtualTop().AsSafeEnumerable().ToList();
            return CollectManagers(Request.Targets.Distinct().Select(name =>
            {
                // The first manager whose host name matches ignoring case, or whose address text
                // matches exactly, wins. Select is lazy, so this lookup and its throw run only
                // when CollectManagers enumerates the sequence.
                var manager = managers.FirstOrDefault(m => IsNamed(m, name));
                if (manager == null) {
                    throw new HttpVirtualManagerNotFoundException(name);
                }
                return manager;
            }));
        }

        /// <summary>
        /// Collect the datacenters named by their virtual view paths (manager/datacenter).
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectDatacenter() {
            Models.Validator.BaseValidator.ValidateNotEmpty(Request.Targets, "Targets");
            var managers = Client.EnumerateVirtualTop().AsSafeEnumerable().ToList();
            var items = new List<TreeNodeItem>();
            using (var session = Cmdb.Default.GetTransaction()) {
                // Each target is split into a manager name and a datacenter name; every lookup
                // shares one transaction, and the first unknown name throws, so nothing is
                // collected unless all targets resolve.
                foreach (var designator in PathDesignator.Create(Request.Targets, PathDesignatorType.Virtual)) {
                    var manager = managers.FirstOrDefault(m => IsNamed(m, designator.VirtualManagerName));
                    if (manager == null) {
                        throw new HttpVirtualManagerNotFoundException(designator.VirtualManagerName);
                    }
                    // Only physical groups under the found manager are searched, keeping the first
                    // DataCenter-typed one whose name matches ignoring case; e.g. "vc1/DC-East"
                    // finds a datacenter named "dc-east" under vc1.
                    var datacenter = session.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Enumerate(manager)
                        .FirstOrDefault(g => g.Type == PhysicalGroupType.DataCenter && string.Equals(g.Name, designator.DatacenterName, StringComparison.OrdinalIgnoreCase));
                    if (datacenter == null) {
                        throw new HttpDatacenterNotFoundException(designator.DatacenterName);
                    }
                    // The manager's identifier becomes the node's parent, which places the
                    // datacenter under its manager in the collected tree.
                    items.Add(new TreeNodeItem(manager.Identifier, datacenter.Name, datacenter.Identifier, datacenter.Description, datacenter.Type, null));
                }
            }
            this.Logger.Info("CollectResource: [{0}]", items.Select(e => e.Name).Join(", "));
            return Client.CollectResource(items.ToArray());
        }

        /// <summary>
        /// Collect the VM servers (host designators or manager names) through the managers that hold them.
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectVMServer() {
            Models.Validator.BaseValidator.ValidateNotEmpty(Request.Targets, "Targets");
            var vmsLogic = LogicFactory.Get<IVmsLogic>();
            var managerLogic = LogicFactory.Get<IManagerLogic>();
            // Each target resolves to a VM server and then to the manager that holds it; several
            // servers under one manager collapse to one id in CollectManagers.
            return CollectManagers(Request.Targets.Distinct().Select(e => managerLogic.GetVMServerManagerByVMServer(vmsLogic.GetVMServer(e))));
        }

        /// <summary>
        /// Collect the deployment managers named by their host names (or addresses).
        /// </summary>
        /// <returns>job id</returns>
        internal string CollectDeploymentManager() {
            Models.Validator.BaseValidator.ValidateNotEmpty(Request.Targets, "Targets");
            var logic = LogicFactory.Get<IManagerLogic>();
            // Each distinct target resolves through the manager logic to its deployment manager.
            return CollectManagers(Request.Targets.Distinct().Select(e => logic.GetDpmManager(e)));
        }

        private string CollectManagers(IEnumerable<Manager> managers) {
            // Enumerating here runs the callers' lazy lookups, so a failed lookup stops before
            // logging or collecting; Distinct then merges managers reached by different targets,
            // e.g. ids [A, A, B] send [A, B].
            var ids = managers.Select(m => m.Identifier).Distinct().ToArray();
            this.Logger.Info("CollectManager: [{0}]", ids.Join(", "));
            return Client.CollectManager(ids);
        }

        /// <summary>
        /// The address is compared by its ToString text, so only that exact textual form matches;
        /// the null check keeps a manager without an address from matching through it.
        /// </summary>
        private static bool IsNamed(Manager manager, string name) {
            return string.Equals(manager.HostName, name, StringComparison.OrdinalIgnoreCase)
                || (manager.IpAddress != null && manager.IpAddress.ToString() == name);
        }
    }
}
