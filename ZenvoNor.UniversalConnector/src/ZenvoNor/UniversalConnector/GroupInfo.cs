using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// GroupInfo of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class GroupInfo
    {
        [DataMember]
        public Guid Identifier { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
