using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// The Hyper-V WMI layer: one cached scope a host manager and one cached cluster a cluster
    /// manager, shared by all operations of the process.
    /// </summary>
    internal partial class HyperVWMI
    {
        private static readonly HyperVWMI instance = new HyperVWMI();
        private readonly Dictionary<Guid, HyperVScope> scopes = new Dictionary<Guid, HyperVScope>();
        private readonly Dictionary<Guid, HyperVCluster> clusters = new Dictionary<Guid, HyperVCluster>();

        public static HyperVWMI Instance
        {
            get { return instance; }
        }

        /// <summary>The host's cached scope, made on first use (a host not stored yet gets one of its own until Rekey).</summary>
        public HyperVScope GetScope(Manager host)
        {
            if (host.Identifier == Guid.Empty)
            {
                return new HyperVScope(host);
            }
            lock (scopes)
            {
                HyperVScope scope;
                if (!scopes.TryGetValue(host.Identifier, out scope))
                {
                    scope = new HyperVScope(host);
                    scopes.Add(host.Identifier, scope);
                }
                return scope;
            }
        }

        public HyperVScope TryGetScope(Manager host)
        {
            lock (scopes)
            {
                HyperVScope scope;
                return scopes.TryGetValue(host.Identifier, out scope) ? scope : null;
            }
        }

        public void DeleteScope(Manager host)
        {
            lock (scopes)
            {
                scopes.Remove(host.Identifier);
            }
        }

        public HyperVCluster TryGetCluster(Manager cluster)
        {
            lock (clusters)
            {
                HyperVCluster found;
                return clusters.TryGetValue(cluster.Identifier, out found) ? found : null;
            }
        }

        /// <summary>The cluster's cached connection, made on first use.</summary>
        public HyperVCluster GetCluster(Manager manager)
        {
            lock (clusters)
            {
                HyperVCluster found;
                if (!clusters.TryGetValue(manager.Identifier, out found))
                {
                    found = new HyperVCluster { Manager = manager };
                    clusters.Add(manager.Identifier, found);
                }
                return found;
            }
        }

        /// <summary>Keeps the scope under its manager's identifier (given once the manager is stored).</summary>
        public void Rekey(HyperVScope scope)
        {
            lock (scopes)
            {
                foreach (KeyValuePair<Guid, HyperVScope> entry in new List<KeyValuePair<Guid, HyperVScope>>(scopes))
                {
                    if (entry.Value == scope)
                    {
                        scopes.Remove(entry.Key);
                    }
                }
                scopes[scope.Manager.Identifier] = scope;
            }
        }

        public void RemoveCluster(Manager cluster)
        {
            lock (clusters)
            {
                clusters.Remove(cluster.Identifier);
            }
        }
    }
}
