using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// SmartGroupDetail: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class SmartGroupDetail
    {
        [DataMember]
        public SmartGroupCondition Condition { get; set; }

        [DataMember]
        public PhysicalGroup Group { get; set; }

        [DataMember]
        public string ParentPath { get; set; }
    }
}
