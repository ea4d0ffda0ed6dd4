using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// HostConfigInfo of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class HostConfigInfo
    {
        [DataMember]
        public Guid Identifier { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public System.Net.IPAddress IpAddress { get; set; }

        [DataMember]
        public Dictionary<Guid, string> ResourceInfo { get; set; }
    }
}
