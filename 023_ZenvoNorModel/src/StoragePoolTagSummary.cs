/*
 * Carries per-tag storage pool size and usage figures plus the disk arrays involved. Unlike the
 * other models it has no ModelBase parent, so assignments record nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// StoragePoolTagSummary: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class StoragePoolTagSummary
    {
        [DataMember]
        public long ConsumedSize { get; set; }

        /// <summary>
        /// Defaults to null until assigned.
        /// </summary>
        [DataMember]
        public DiskArray[] DiskArrayList { get; set; }

        [DataMember]
        public long MaxVolumeSize { get; set; }

        [DataMember]
        public long PhysicalSize { get; set; }

        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public string TagName { get; set; }

        [DataMember]
        public long Usage { get; set; }
    }
}
