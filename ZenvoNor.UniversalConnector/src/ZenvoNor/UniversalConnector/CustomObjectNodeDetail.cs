using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// CustomObjectNodeDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class CustomObjectNodeDetail
    {
        [DataMember]
        public CustomObjectNode CustomObjectNode { get; set; }

        [DataMember]
        public RelationSetting[] RelationSetting { get; set; }
    }
}
