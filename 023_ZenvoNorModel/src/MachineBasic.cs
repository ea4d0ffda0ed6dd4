/*
 * Plain data contract of five auto-properties with no change tracking, as it does not derive from
 * ModelBase; Uptime and BootTime are separate values and are not computed from each other.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineBasic: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class MachineBasic
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public TimeSpan Uptime { get; set; }

        [DataMember]
        public OperatingSystemStatus OperatingSystemStatus { get; set; }

        [DataMember]
        public PowerStatus PowerStatus { get; set; }

        [DataMember]
        public DateTime BootTime { get; set; }
    }
}
