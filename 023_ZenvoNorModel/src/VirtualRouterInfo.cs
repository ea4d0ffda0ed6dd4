using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualRouterInfo: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class VirtualRouterInfo
    {
        [DataMember]
        public RouterDefinition Router { get; set; }

        [DataMember]
        public DevicePort[] InterfaceList { get; set; }
    }
}
