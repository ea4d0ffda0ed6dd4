using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// UpdateMachineAccountSpec of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class UpdateMachineAccountSpec
    {
        [DataMember]
        public Guid MachineId { get; set; }

        [DataMember]
        public Guid MachineAccountId { get; set; }

        [DataMember]
        public MachineAccount Account { get; set; }

        [DataMember]
        public KeyValuePair<Protocol, bool>[] ProtocolList { get; set; }

        [DataMember]
        public bool IsForce { get; set; }

        [DataMember]
        public TargetRange TargetRange { get; set; }
    }
}
