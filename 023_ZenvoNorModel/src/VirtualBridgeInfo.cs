using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualBridgeInfo: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class VirtualBridgeInfo
    {
        [DataMember]
        public VirtualBridgeDefinition Bridge { get; set; }

        [DataMember]
        public DevicePort[] InterfaceList { get; set; }

        [DataMember]
        public DeviceVlan[] VlanList { get; set; }
    }
}
