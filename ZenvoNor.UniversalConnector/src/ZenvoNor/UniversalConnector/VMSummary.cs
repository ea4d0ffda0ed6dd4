using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// VMSummary of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class VMSummary
    {
        [DataMember]
        public ServerDefinition Host { get; set; }

        [DataMember]
        public ServiceProfile ServiceProfile { get; set; }

        [DataMember]
        public MachineDetail VMDetail { get; set; }
    }
}
