using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// CustomObjectDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class CustomObjectDetail
    {
        [DataMember]
        public CustomObject CustomObject { get; set; }

        [DataMember]
        public CustomObjectNodeDetail[] NodeDetailList { get; set; }

        [DataMember]
        public RelationSetting[] RelationSetting { get; set; }
    }
}
