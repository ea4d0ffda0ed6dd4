/*
 * Describes an address pool on a network: a name, the owning network's id, the IP version, a
 * subnet mask and prefix length, a gateway and an array of address ranges. Scalar setters store
 * the value and then report it to AddDiff unless IgnoreDiffFlag is true. Identifier, ElementId and
 * IpAddressRanges change with no diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// IpAddressPool model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class IpAddressPool : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private Guid m_NetworkId;
        private IpVersionType m_IpVersion;
        private System.Net.IPAddress m_SubnetMask;
        private int m_SubnetPrefixLength;
        private System.Net.IPAddress m_Gateway;
        /// <summary>
        /// Holds the caller's array reference and is null until set.
        /// </summary>
        private IpAddressRange[] m_IpAddressRanges;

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
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                // The name is stored as given; nothing here checks it for uniqueness or null.
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public Guid NetworkId
        {
            get { return m_NetworkId; }
            set
            {
                m_NetworkId = value;
                // Links the pool to a network and is tracked, unlike Identifier; it is recorded as
                // "System.Guid".
                if (this.IgnoreDiffFlag == false) AddDiff("NetworkId", this.m_NetworkId.GetType().FullName, this.m_NetworkId);
            }
        }

        [DataMember]
        public IpVersionType IpVersion
        {
            get { return m_IpVersion; }
            set
            {
                m_IpVersion = value;
                if (this.IgnoreDiffFlag == false) AddDiff("IpVersion", "IpVersionType", this.m_IpVersion);
            }
        }

        [DataMember]
        public System.Net.IPAddress SubnetMask
        {
            get { return m_SubnetMask; }
            set
            {
                m_SubnetMask = value;
                // A null mask is accepted and recorded, because the type name is a literal rather
                // than a GetType() call.
                if (this.IgnoreDiffFlag == false) AddDiff("SubnetMask", "System.Net.IPAddress", this.m_SubnetMask);
            }
        }

        [DataMember]
        public int SubnetPrefixLength
        {
            get { return m_SubnetPrefixLength; }
            set
            {
                m_SubnetPrefixLength = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SubnetPrefixLength", this.m_SubnetPrefixLength.GetType().FullName, this.m_SubnetPrefixLength);
            }
        }

        [DataMember]
        public System.Net.IPAddress Gateway
        {
            get { return m_Gateway; }
            set
            {
                m_Gateway = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Gateway", "System.Net.IPAddress", this.m_Gateway);
            }
        }

        [DataMember]
        public IpAddressRange[] IpAddressRanges
        {
            get { return m_IpAddressRanges; }
            // Replacing the ranges array, or an element in it, never reaches AddDiff, so range
            // changes do not appear among the recorded diffs.
            set { m_IpAddressRanges = value; }
        }
    }
}
