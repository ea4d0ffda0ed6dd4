/*
 * Groups one VirtualTenantNetwork with arrays of its bridges, routers and external nodes for
 * serialization; plain auto-properties that record no changes and stay null until assigned.
 */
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
        public VirtualTenantNetwork VirtualTenantNetwork { get; set; }

        [DataMember]
        public VirtualBridgeInfo[] VirtualBridgeList { get; set; }

        [DataMember]
        public VirtualRouterInfo[] VirtualRouterList { get; set; }

        [DataMember]
        public VirtualExternalInfo[] VirtualNodeList { get; set; }
    }
}
