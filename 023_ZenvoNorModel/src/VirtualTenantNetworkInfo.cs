using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualTenantNetworkInfo: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class VirtualTenantNetworkInfo
    {
        [DataMember]
        public List<VirtualBridgeDefinition> VirtualBridgeList { get; set; }

        [DataMember]
        public List<string> VirtualNodeList { get; set; }

        [DataMember]
        public List<string> VirtualRouterList { get; set; }

        [DataMember]
        public VirtualTenantNetwork VirtualTenantNetwork { get; set; }
    }
}
