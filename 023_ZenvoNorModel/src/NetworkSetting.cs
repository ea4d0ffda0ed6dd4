/*
 * Groups a NIC number and a tag flag with references to firewall settings, IP address pools, a
 * network, router and VLAN definitions, and a virtual-tenant network setting. Only NicNumber and
 * TagType record changes through AddDiff. The arrays and object references are plain field
 * assignments, so replacing them or editing their contents leaves no recorded diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// NetworkSetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class NetworkSetting : ModelBase
    {
        private Guid m_Identifier;
        /// <summary>
        /// These arrays have no initializer and no lazy getter, unlike the collections in
        /// MonitoringSetting and NetworkProfile. Each one therefore reads null until it is
        /// assigned, including after deserialization when the data omits it.
        /// </summary>
        private FirewallSetting[] m_FirewallSettings;
        private IpAddressPool[] m_IpAddressPools;
        private Network m_Network;
        private int m_NicNumber;
        private RouterDefinition[] m_RouterDefinitions;
        private bool m_TagType;
        private VirtualTenantNetworkSetting m_VirtualTenantNetworkSetting;
        private VlanDefinition[] m_VlanDefinitions;

        /// <summary>
        /// Forwards to Identifier, so both serialized ids carry the same Guid and neither records a
        /// diff.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public FirewallSetting[] FirewallSettings
        {
            get { return m_FirewallSettings; }
            set { m_FirewallSettings = value; }
        }

        [DataMember]
        public IpAddressPool[] IpAddressPools
        {
            get { return m_IpAddressPools; }
            set { m_IpAddressPools = value; }
        }

        [DataMember]
        public Network Network
        {
            get { return m_Network; }
            set { m_Network = value; }
        }

        [DataMember]
        public int NicNumber
        {
            get { return m_NicNumber; }
            set
            {
                m_NicNumber = value;
                // The NIC number is stored without a range check, and its type text is
                // "System.Int32".
                if (this.IgnoreDiffFlag == false) AddDiff("NicNumber", this.m_NicNumber.GetType().FullName, this.m_NicNumber);
            }
        }

        [DataMember]
        public RouterDefinition[] RouterDefinitions
        {
            get { return m_RouterDefinitions; }
            set { m_RouterDefinitions = value; }
        }

        [DataMember]
        public bool TagType
        {
            get { return m_TagType; }
            set
            {
                m_TagType = value;
                // TagType is a bool, so GetType().FullName gives "System.Boolean" as its diff type
                // text.
                if (this.IgnoreDiffFlag == false) AddDiff("TagType", this.m_TagType.GetType().FullName, this.m_TagType);
            }
        }

        [DataMember]
        public VirtualTenantNetworkSetting VirtualTenantNetworkSetting
        {
            get { return m_VirtualTenantNetworkSetting; }
            set { m_VirtualTenantNetworkSetting = value; }
        }

        [DataMember]
        public VlanDefinition[] VlanDefinitions
        {
            get { return m_VlanDefinitions; }
            set { m_VlanDefinitions = value; }
        }
    }
}
