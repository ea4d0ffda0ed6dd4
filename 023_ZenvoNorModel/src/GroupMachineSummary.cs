/*
 * Carries seven serializable counters as auto-properties with no ModelBase base, so setting one
 * records no diff and each stays 0 until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// GroupMachineSummary: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class GroupMachineSummary
    {
        /// <summary>
        /// Total is set on its own; nothing in this type computes it from the other counters.
        /// </summary>
        [DataMember]
        public int Total { get; set; }

        [DataMember]
        public int Normal { get; set; }

        [DataMember]
        public int Warning { get; set; }

        [DataMember]
        public int Error { get; set; }

        [DataMember]
        public int Unknown { get; set; }

        [DataMember]
        public int Maintenance { get; set; }

        [DataMember]
        public int Execute { get; set; }
    }
}
