using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DiskPartition Collection
    /// </summary>
    [CollectionDataContract]
    public class DiskPartitionCollection : ModelCollection<DiskPartition>
    {
        /// <summary>The partitions as a list (ssc's create datastore takes a VM server's partitions as one; move and migrate machine as this collection).</summary>
        public static implicit operator List<DiskPartition>(DiskPartitionCollection partitions)
        {
            return partitions == null ? null : new List<DiskPartition>(partitions);
        }

        /// <summary>The partitions as an array (the web console sorts the datastores of a VM server this way).</summary>
        public DiskPartition[] ToArray()
        {
            return new List<DiskPartition>(this).ToArray();
        }
    }
}
