/*
 * Describes one address assignment on a network interface: the address, mask, prefix length,
 * gateway, IP version and NIC numbers, plus a monitoring flag. Every setter except Identifier and
 * ElementId stores the value, then hands it to ModelBase.AddDiff when IgnoreDiffFlag is false. The
 * address fields are independent: nothing here derives the mask from the prefix length or checks
 * that the addresses match IpVersion.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// IpAddressDefinition model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class IpAddressDefinition : ModelBase
    {
        /// <summary>
        /// The three System.Net.IPAddress fields hold references and start as null.
        /// </summary>
        private System.Net.IPAddress m_Gateway;
        private Guid m_Identifier;
        private System.Net.IPAddress m_IpAddress;
        private IpVersionType m_IpVersion;
        private bool m_Monitoring;
        private System.Net.IPAddress m_NetMask;
        private int m_NicIndex;
        private int m_NicNumber;
        private int m_SubnetPrefixLength;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public System.Net.IPAddress Gateway
        {
            get { return m_Gateway; }
            set
            {
                m_Gateway = value;
                // IPAddress is a reference type, so its type name is written as a literal;
                // GetType() on a null Gateway would throw.
                if (this.IgnoreDiffFlag == false) AddDiff("Gateway", "System.Net.IPAddress", this.m_Gateway);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public System.Net.IPAddress IpAddress
        {
            get { return m_IpAddress; }
            set
            {
                m_IpAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("IpAddress", "System.Net.IPAddress", this.m_IpAddress);
            }
        }

        [DataMember]
        public IpVersionType IpVersion
        {
            get { return m_IpVersion; }
            set
            {
                m_IpVersion = value;
                // Records the short enum name "IpVersionType"; the stored addresses are not
                // checked against the new version.
                if (this.IgnoreDiffFlag == false) AddDiff("IpVersion", "IpVersionType", this.m_IpVersion);
            }
        }

        [DataMember]
        public bool Monitoring
        {
            get { return m_Monitoring; }
            set
            {
                m_Monitoring = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Monitoring", this.m_Monitoring.GetType().FullName, this.m_Monitoring);
            }
        }

        [DataMember]
        public System.Net.IPAddress NetMask
        {
            get { return m_NetMask; }
            set
            {
                m_NetMask = value;
                // NetMask and SubnetPrefixLength are set separately. Setting SubnetPrefixLength to
                // 24 leaves NetMask untouched and records only that one diff, so the two agree
                // only if the caller sets both.
                if (this.IgnoreDiffFlag == false) AddDiff("NetMask", "System.Net.IPAddress", this.m_NetMask);
            }
        }

        [DataMember]
        public int NicIndex
        {
            get { return m_NicIndex; }
            set
            {
                m_NicIndex = value;
                // NicIndex and NicNumber are two separate ints, each recorded as "System.Int32";
                // setting one leaves the other unchanged.
                if (this.IgnoreDiffFlag == false) AddDiff("NicIndex", this.m_NicIndex.GetType().FullName, this.m_NicIndex);
            }
        }

        [DataMember]
        public int NicNumber
        {
            get { return m_NicNumber; }
            set
            {
                m_NicNumber = value;
                if (this.IgnoreDiffFlag == false) AddDiff("NicNumber", this.m_NicNumber.GetType().FullName, this.m_NicNumber);
            }
        }

        [DataMember]
        public int SubnetPrefixLength
        {
            get { return m_SubnetPrefixLength; }
            set
            {
                m_SubnetPrefixLength = value;
                // The prefix length is stored without a range check, so any int, including a
                // negative one, passes through to AddDiff.
                if (this.IgnoreDiffFlag == false) AddDiff("SubnetPrefixLength", this.m_SubnetPrefixLength.GetType().FullName, this.m_SubnetPrefixLength);
            }
        }
    }
}
