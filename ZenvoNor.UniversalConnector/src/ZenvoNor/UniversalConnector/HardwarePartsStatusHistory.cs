using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// HardwarePartsStatusHistory of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class HardwarePartsStatusHistory
    {
        [DataMember]
        public Guid MachineId { get; set; }

        [DataMember]
        public string PartsName { get; set; }

        [DataMember]
        public HardwarePartsState Status { get; set; }

        [DataMember]
        public DateTime Date { get; set; }
    }
}
