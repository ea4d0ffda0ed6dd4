using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// ResourceEventInformation of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class ResourceEventInformation
    {
        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public ManagerType ManagerType { get; set; }

        [DataMember]
        public Guid MangerGuidOfPvm { get; set; }

        [DataMember]
        public string ProviderId { get; set; }

        [DataMember]
        public string ServerGroupName { get; set; }

        [DataMember]
        public ResourceEventDetailInformation Detail { get; set; }
    }
}
