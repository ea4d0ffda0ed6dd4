using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// PortDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class PortDetail
    {
        [DataMember]
        public DevicePort DevicePort { get; set; }

        [DataMember]
        public Machine Machine { get; set; }

        [DataMember]
        public Parts Parts { get; set; }
    }
}
