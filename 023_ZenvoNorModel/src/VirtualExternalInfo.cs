using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualExternalInfo: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class VirtualExternalInfo
    {
        [DataMember]
        public NetworkDevice VirtualNode { get; set; }

        [DataMember]
        public Dictionary<DevicePort, DeviceVlan> OfsmapList { get; set; }
    }
}
