/*
 * Builds a web resource pool node from a model compound, recursing into the given sub pools with
 * the same options and group map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using Model = ZenvoNor.Model;
using Models = ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Logics.Impl.v20110902
{
    internal partial class ResourcePoolLogic
    {
        /// <summary>
        /// The pool's name, type and over-commit, the groups given it, its resources (each known
        /// kind, and a root pool's LUNs) when asked for, and its sub pools.
        /// </summary>
        internal virtual T ConvertResourcePoolCompound<T>(Model.ResourcePoolCompound c, IEnumerable<Model.ResourcePoolCompound> subs,
            bool includeResourcePool, Dictionary<Guid, Models.Base.StringCollection> assignedGroups)
            where T : Models.Responses.ResourcePools.ResourcePoolCompound, new()
        {
            // The pool and LUN reads below go through the IResourcePoolLogic the factory returns.
            var finder = LogicFactory.Get<IResourcePoolLogic>();
            Models.Base.StringCollection groups;
            // Groups are looked up by the pool's Identifier; a null map or a missing key yields an
            // empty collection, never null.
            var r = new T
            {
                Name = c.Name,
                Type = c.ResourcePoolType.ToString(),
                OverCommit = c.OverCommit,
                Groups = assignedGroups != null && assignedGroups.TryGetValue(c.Identifier, out groups) ? groups : new Models.Base.StringCollection(),
                Resources = new Models.Responses.ResourcePools.Resources(),
                SubResourcePools = new Models.Responses.ResourcePools.ResourcePoolCompounds(),
            };
            if (includeResourcePool)
            {
                // Pool kinds for which GetResourceName returns null are skipped, and the name it
                // returns labels the converted entry.
                r.Resources.AddRange(finder.GetLatestResourcePools(c).AsSafeEnumerable()
                    .Where(e => GetResourceName(e.Type) != null).Select(e => ConvertResourcePool(GetResourceName(e.Type), e)));
                // LUN summaries are added only for a root pool, after its other resources.
                if (c.IsRootResourcePool())
                {
                    r.Resources.AddRange(finder.GetLunSummary(c).AsSafeEnumerable().Select(ConvertLunSummary));
                }
            }
            foreach (var sub in subs.AsSafeEnumerable())
            {
                // Each sub pool is converted with null subs, so its own SubResourcePools stays
                // empty and no deeper level is added.
                r.SubResourcePools.Add(ConvertResourcePoolCompound<T>(sub, null, includeResourcePool, assignedGroups));
            }
            return r;
        }
    }
}
