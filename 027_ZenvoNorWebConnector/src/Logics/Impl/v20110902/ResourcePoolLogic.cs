/*
 * Turns CMDB resource pool models into response models. CreateResourcePoolCompoundFromCmdbModel
 * hands off to ConvertResourcePoolCompound. That method gathers the identifiers of the root pool
 * and its sub pools and fetches their assigned groups with one call to IResourcePoolLogic. It then
 * passes those groups to the overload that also takes them. The other helpers map one pool or LUN
 * summary to a Resource entry, and map a resource type to a display name or unit.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20110902
{
    using Base;
    using Base.Extensions;
    using Cache;
    using ConfigurationManagement;
    using global::DataAccess;
    using CommunicationMiddleware.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Model = ZenvoNor.Model;
    using Models = WebConnector.Models;
    using PvmLogWrapper;

    /// <summary>
    /// Provides operations to extract resource pool information.
    /// </summary>
    internal partial class ResourcePoolLogic : LogicBase
    {
        /// <summary>
        /// Creates a data set of the specified resource pool along with its sub pools.
        /// </summary>
        public virtual T CreateResourcePoolCompoundFromCmdbModel<T>(Model.ResourcePoolCompound root, IEnumerable<Model.ResourcePoolCompound> subs, bool includeResourcePool) where T : Models.Responses.ResourcePools.ResourcePoolCompound, new()
        {
            // Virtual, so a subclass can change how the compound is built; this base version only
            // delegates to the conversion.
            return ConvertResourcePoolCompound<T>(root, subs, includeResourcePool);
        }

        /// <summary>
        /// Converts <see cref="Model.ResourcePoolCompound"/> to the formal model.
        /// </summary>
        public T ConvertResourcePoolCompound<T>(Model.ResourcePoolCompound c, IEnumerable<Model.ResourcePoolCompound> subs, bool includeResourcePool) where T : Models.Responses.ResourcePools.ResourcePoolCompound, new()
        {
            var finder = LogicFactory.Get<IResourcePoolLogic>();
            // The root identifier always comes first. When subs is null, only the root pool's
            // groups are requested.
            var list = new List<Guid>();
            list.Add(c.Identifier);
            if (subs != null)
            {
                list.AddRange(subs.Select(e => e.Identifier));
            }
            // A single lookup covers the root and every sub pool, so each pool does not need its
            // own query.
            var groups = finder.GetAssignedGroups(list);
            return ConvertResourcePoolCompound<T>(c, subs, includeResourcePool, groups);
        }

        internal Models.Responses.ResourcePools.Resource ConvertResourcePool(string name, Model.ResourcePool src)
        {
            // The caller supplies the name, and the unit comes from GetResourceUnit. Unused is
            // clamped at zero: Capacity 100 with CurrentlyConsumed 120 gives 0 rather than -20.
            return new Models.Responses.ResourcePools.Resource
            {
                Name = name,
                Unit = GetResourceUnit(src.Type),
                Capacity = src.Capacity,
                Reserved = src.Reserved,
                Consumed = src.CurrentlyConsumed,
                ActuallyUsed = src.Used,
                Unused = Math.Max(0, src.Capacity - src.CurrentlyConsumed),
            };
        }

        internal Models.Responses.ResourcePools.Resource ConvertLunSummary(Model.LunSummary src)
        {
            // The unit is built from the LUN size. LunSize 50 formats as "50GB". The D format
            // specifier only accepts integral values.
            return new Models.Responses.ResourcePools.Resource
            {
                Name = "LUN",
                Unit = string.Format("{0:D}GB", src.LunSize),
                Capacity = src.Capacity,
                Reserved = src.Reserved,
                Consumed = src.CurrentlyConsumed,
                ActuallyUsed = src.Used,
                Unused = Math.Max(0, src.Capacity - src.CurrentlyConsumed),
            };
        }

        internal string GetResourceName(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Processor:
                    return "CPU";
                case ResourceType.Vcpu:
                    return "vCPU";
                case ResourceType.Memory:
                    return "Memory";
                case ResourceType.LogicalDisk:
                    return "Storage";
                case ResourceType.ComputerSystem:
                    return "VM";
                // Any type without a case here gets a null name, so callers must handle null.
                default:
                    return null;
            }
        }

        internal string GetResourceUnit(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Processor:
                    return "MHz";
                case ResourceType.Memory:
                    return "MB";
                case ResourceType.LogicalDisk:
                    return "MB";
                // Only Processor, Memory and LogicalDisk have units. Vcpu and ComputerSystem get a
                // null unit, even though GetResourceName gives them names.
                default:
                    return null;
            }
        }
    }
}
