using System;
using System.Collections.Generic;
using ZenvoNor.WebConnector.Logger;

namespace ZenvoNor.WebConnector.Cache
{
    /// <summary>
    /// The configuration-database caches of one request, one of each type, made on first use;
    /// Purge drops them after a change.
    /// </summary>
    public class CmdbCacheFactory
    {
        private readonly Dictionary<Type, object> caches = new Dictionary<Type, object>();

        internal ILogger Logger { get; private set; }

        public CmdbCacheFactory(ILogger logger)
        {
            Logger = logger;
        }

        public T Of<T>() where T : new()
        {
            object cache;
            if (!caches.TryGetValue(typeof(T), out cache))
            {
                cache = new T();
                caches[typeof(T)] = cache;
            }
            return (T)cache;
        }

        public void Purge()
        {
            caches.Clear();
        }
    }
}
