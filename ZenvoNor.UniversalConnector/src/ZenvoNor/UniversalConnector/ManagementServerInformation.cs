using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// ManagementServerInformation of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class ManagementServerInformation
    {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public Uri Url { get; set; }

        [DataMember]
        public string ConnectStatus { get; set; }

        [DataMember]
        public GroupMachineSummary GroupSummary { get; set; }
    }
}
