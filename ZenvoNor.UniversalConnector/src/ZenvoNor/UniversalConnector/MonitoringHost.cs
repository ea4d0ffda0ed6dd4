using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// MonitoringHost of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class MonitoringHost
    {
        [DataMember]
        public MachineDetail machineDetail { get; set; }

        [DataMember]
        public ServerDefinition serverDefinition { get; set; }

        [DataMember]
        public MonitoringProfile monitoringProfile { get; set; }

        [DataMember]
        public Dictionary<string, string> variables { get; set; }
    }
}
