using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// LatestJobInformation of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class LatestJobInformation
    {
        [DataMember]
        public string JobNumber { get; set; }
    }
}
