using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// DeleteMachineAccountSpec of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class DeleteMachineAccountSpec
    {
        [DataMember]
        public Guid MachineId { get; set; }

        [DataMember]
        public Guid[] MachineAccountIds { get; set; }
    }
}
