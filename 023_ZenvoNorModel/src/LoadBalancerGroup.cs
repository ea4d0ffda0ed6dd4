/*
 * Describes a load-balancing group: a virtual server name, address, port and protocol, a balance
 * type, a session type and a cookie. Every setter except Identifier and ElementId stores the value
 * first. Then, if IgnoreDiffFlag is false, it passes the property name, a type-name string and the
 * new value to ModelBase.AddDiff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// LoadBalancerGroup model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class LoadBalancerGroup : ModelBase
    {
        private string m_Cookie;
        private Guid m_Identifier;
        /// <summary>
        /// Held as a plain int while SessionType and VirtualProtocol use enums, so its diff type is
        /// "System.Int32".
        /// </summary>
        private int m_LoadBalanceType;
        private string m_Name;
        private SessionType m_SessionType;
        private System.Net.IPAddress m_VirtualIpAddress;
        private int m_VirtualPort;
        private ProtocolType m_VirtualProtocol;
        private string m_VirtualServerName;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public string Cookie
        {
            get { return m_Cookie; }
            set
            {
                m_Cookie = value;
                // Cookie may be null; the literal type name keeps the diff call from calling
                // GetType() on it.
                if (this.IgnoreDiffFlag == false) AddDiff("Cookie", "System.String", this.m_Cookie);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int LoadBalanceType
        {
            get { return m_LoadBalanceType; }
            set
            {
                m_LoadBalanceType = value;
                // Any int is accepted; no check ties the value to a known set of balance types.
                if (this.IgnoreDiffFlag == false) AddDiff("LoadBalanceType", this.m_LoadBalanceType.GetType().FullName, this.m_LoadBalanceType);
            }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public SessionType SessionType
        {
            get { return m_SessionType; }
            set
            {
                m_SessionType = value;
                // The property has the same name as its enum type, and the recorded type string is
                // the short "SessionType".
                if (this.IgnoreDiffFlag == false) AddDiff("SessionType", "SessionType", this.m_SessionType);
            }
        }

        [DataMember]
        public System.Net.IPAddress VirtualIpAddress
        {
            get { return m_VirtualIpAddress; }
            set
            {
                m_VirtualIpAddress = value;
                // The address is a reference and may be null; a null is recorded like any other
                // value.
                if (this.IgnoreDiffFlag == false) AddDiff("VirtualIpAddress", "System.Net.IPAddress", this.m_VirtualIpAddress);
            }
        }

        [DataMember]
        public int VirtualPort
        {
            get { return m_VirtualPort; }
            set
            {
                m_VirtualPort = value;
                // The port is any int: no check against 0 to 65535 happens here, so a value such
                // as 70000 is stored and recorded as it is.
                if (this.IgnoreDiffFlag == false) AddDiff("VirtualPort", this.m_VirtualPort.GetType().FullName, this.m_VirtualPort);
            }
        }

        [DataMember]
        public ProtocolType VirtualProtocol
        {
            get { return m_VirtualProtocol; }
            set
            {
                m_VirtualProtocol = value;
                // Records the short name "ProtocolType" for the enum value rather than a runtime
                // FullName.
                if (this.IgnoreDiffFlag == false) AddDiff("VirtualProtocol", "ProtocolType", this.m_VirtualProtocol);
            }
        }

        [DataMember]
        public string VirtualServerName
        {
            get { return m_VirtualServerName; }
            set
            {
                m_VirtualServerName = value;
                // Stored independently of VirtualIpAddress; nothing here resolves the name to the
                // address or checks that the two match.
                if (this.IgnoreDiffFlag == false) AddDiff("VirtualServerName", "System.String", this.m_VirtualServerName);
            }
        }
    }
}
