/*
 * Carries a NIC number, an IP version, a name-server type, three IP addresses and a profile
 * source, each set through its own property. Every setter except Identifier stores its value and
 * then, unless IgnoreDiffFlag is true, records it with AddDiff under the property's name. The
 * three address setters are independent of each other. Nothing here requires them to match
 * IpVersion or to be filled in order, and any of them may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// NetworkCustomDefinition model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class NetworkCustomDefinition : ModelBase
    {
        private Guid m_Identifier;
        private int m_NicNumber;
        private IpVersionType m_IpVersion;
        private NameServerType m_NameServerType;
        private System.Net.IPAddress m_PrimaryIpAddress;
        private System.Net.IPAddress m_SecondaryIpAddress;
        private System.Net.IPAddress m_TertiaryIpAddress;
        private ProfileSource m_Source;

        /// <summary>
        /// Reads and writes Identifier, so setting the element id records no diff, and both
        /// serialized ids carry the same Guid.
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
        public int NicNumber
        {
            get { return m_NicNumber; }
            set
            {
                m_NicNumber = value;
                // Stored as given with no range check. The diff type text comes from
                // GetType().FullName and is "System.Int32".
                if (this.IgnoreDiffFlag == false) AddDiff("NicNumber", this.m_NicNumber.GetType().FullName, this.m_NicNumber);
            }
        }

        [DataMember]
        public IpVersionType IpVersion
        {
            get { return m_IpVersion; }
            set
            {
                m_IpVersion = value;
                // Changing IpVersion does not touch the stored addresses, so an address of the
                // other family can remain after the switch.
                if (this.IgnoreDiffFlag == false) AddDiff("IpVersion", "IpVersionType", this.m_IpVersion);
            }
        }

        [DataMember]
        public NameServerType NameServerType
        {
            get { return m_NameServerType; }
            set
            {
                m_NameServerType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("NameServerType", "NameServerType", this.m_NameServerType);
            }
        }

        [DataMember]
        public System.Net.IPAddress PrimaryIpAddress
        {
            get { return m_PrimaryIpAddress; }
            set
            {
                m_PrimaryIpAddress = value;
                // The IPAddress object itself is passed to AddDiff with the literal type text
                // "System.Net.IPAddress". A null address is stored and recorded as null.
                if (this.IgnoreDiffFlag == false) AddDiff("PrimaryIpAddress", "System.Net.IPAddress", this.m_PrimaryIpAddress);
            }
        }

        [DataMember]
        public System.Net.IPAddress SecondaryIpAddress
        {
            get { return m_SecondaryIpAddress; }
            set
            {
                m_SecondaryIpAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SecondaryIpAddress", "System.Net.IPAddress", this.m_SecondaryIpAddress);
            }
        }

        [DataMember]
        public System.Net.IPAddress TertiaryIpAddress
        {
            get { return m_TertiaryIpAddress; }
            set
            {
                m_TertiaryIpAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TertiaryIpAddress", "System.Net.IPAddress", this.m_TertiaryIpAddress);
            }
        }

        [DataMember]
        public ProfileSource Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                // The type text "ProfileSource" is the enum's short name, as in the other enum
                // setters of this model.
                if (this.IgnoreDiffFlag == false) AddDiff("Source", "ProfileSource", this.m_Source);
            }
        }
    }
}
