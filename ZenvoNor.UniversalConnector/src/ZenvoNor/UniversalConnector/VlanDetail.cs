using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// VlanDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class VlanDetail
    {
        [DataMember]
        public DeviceVlan DeviceVlan { get; set; }

        [DataMember]
        public Network Network { get; set; }

        [DataMember]
        public Guid SwitchId { get; set; }

        [DataMember]
        public string SwitchName { get; set; }
    }
}
