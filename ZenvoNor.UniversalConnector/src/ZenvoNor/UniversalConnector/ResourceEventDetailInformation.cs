using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// ResourceEventDetailInformation of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class ResourceEventDetailInformation
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public string[] Messages { get; set; }
    }
}
