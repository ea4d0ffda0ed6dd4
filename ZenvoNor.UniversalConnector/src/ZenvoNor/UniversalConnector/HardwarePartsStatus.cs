using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// HardwarePartsStatus of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class HardwarePartsStatus
    {
        [DataMember]
        public Guid MachineId { get; set; }

        [DataMember]
        public string PartsName { get; set; }

        [DataMember]
        public HardwarePartsState Status { get; set; }
    }
}
