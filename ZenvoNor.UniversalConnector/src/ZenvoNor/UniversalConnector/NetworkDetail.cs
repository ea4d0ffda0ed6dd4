using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// NetworkDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class NetworkDetail
    {
        [DataMember]
        public VlanDetail VlanDetail { get; set; }

        [DataMember]
        public IpAddressAssignment Assignment { get; set; }

        [DataMember]
        public IpAddressAssignment AssignmentIpv6 { get; set; }
    }
}
