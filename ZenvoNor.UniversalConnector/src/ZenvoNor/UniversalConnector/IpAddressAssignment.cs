using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// IpAddressAssignment of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class IpAddressAssignment
    {
        [DataMember]
        public int Total { get; set; }

        [DataMember]
        public int Assigned { get; set; }

        [DataMember]
        public double Ratio { get; set; }
    }
}
