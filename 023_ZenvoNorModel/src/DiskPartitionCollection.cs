using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DiskPartition Collection
    /// </summary>
    [CollectionDataContract]
    public class DiskPartitionCollection : ModelCollection<DiskPartition>
    {
    }
}
