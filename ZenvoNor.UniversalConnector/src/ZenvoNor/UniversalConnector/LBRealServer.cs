using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// LBRealServer of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class LBRealServer
    {
        [DataMember]
        public Guid HostId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IpAddressDefinition IpAddress { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public int Capacity { get; set; }
    }
}
