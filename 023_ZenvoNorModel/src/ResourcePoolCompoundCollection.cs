using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ResourcePoolCompound Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class ResourcePoolCompoundCollection : List<ResourcePoolCompound>
    {
        /// <summary>The pools of an array, as ssc's update group takes a group's available pools.</summary>
        public static implicit operator ResourcePoolCompoundCollection(ResourcePoolCompound[] pools)
        {
            if (pools == null)
            {
                return null;
            }
            var collection = new ResourcePoolCompoundCollection();
            collection.AddRange(pools);
            return collection;
        }
    }
}
