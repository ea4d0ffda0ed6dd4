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
        public PolicySettingCollection ResourceEvents { get; set; }

        [DataMember]
        public PolicySettingCollection CompoundEvents { get; set; }

        [DataMember]
        public int HappenedCount { get; set; }

        [DataMember]
        public int WaitTime { get; set; }
    }
}
