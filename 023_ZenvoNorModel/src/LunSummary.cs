/*
 * Plain data contract of five long counters with auto-properties and no change tracking, since it
 * does not derive from ModelBase; each reads 0 until set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// LunSummary: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class LunSummary
    {
        [DataMember]
        public long Capacity { get; set; }

        [DataMember]
        public long CurrentlyConsumed { get; set; }

        [DataMember]
        public long LunSize { get; set; }

        [DataMember]
        public long Reserved { get; set; }

        [DataMember]
        public long Used { get; set; }
    }
}
