using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// CompoundEventsInfo of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class CompoundEventsInfo
    {
        [DataMember]
        public PolicyEventCompositType CompositType { get; set; }

        [DataMember]
        public List<PolicySetting> ResourceEvents { get; set; }

        [DataMember]
        public List<PolicySetting> CompoundEvents { get; set; }

        [DataMember]
        public int HappenedCount { get; set; }

        [DataMember]
        public int WaitTime { get; set; }
    }
}
