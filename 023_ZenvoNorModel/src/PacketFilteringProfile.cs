/*
 * Describes one filtering rule: source and destination addresses and ports, a protocol, a handling
 * type and a number, under a Guid identity. Setting any of these stores the value and, when
 * IgnoreDiffFlag is false, reports it to AddDiff by name. ElementId and Identifier share one field
 * and are never reported. Nothing checks ranges, so ports and the number take any int, including
 * negative ones, and addresses are kept as unparsed strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PacketFilteringProfile model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PacketFilteringProfile : ModelBase
    {
        /// <summary>
        /// Held as text, with no parsing or format check in the setter, so a null or malformed
        /// address is kept as given.
        /// </summary>
        private string m_DestinationIpAddress;
        private int m_DestinationPort;
        private TrafficHandlingType m_Handling;
        private Guid m_Identifier;
        private int m_Number;
        private ProtocolType m_Protocol;
        private string m_SourceIpAddress;
        private int m_SourcePort;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public string DestinationIpAddress
        {
            get { return m_DestinationIpAddress; }
            set
            {
                m_DestinationIpAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DestinationIpAddress", "System.String", this.m_DestinationIpAddress);
            }
        }

        [DataMember]
        public int DestinationPort
        {
            get { return m_DestinationPort; }
            set
            {
                m_DestinationPort = value;
                // The value recorded is the one just assigned, with System.Int32 as its type name.
                // Any limit on valid port numbers is left to callers.
                if (this.IgnoreDiffFlag == false) AddDiff("DestinationPort", this.m_DestinationPort.GetType().FullName, this.m_DestinationPort);
            }
        }

        [DataMember]
        public TrafficHandlingType Handling
        {
            get { return m_Handling; }
            set
            {
                m_Handling = value;
                // Unlike Protocol, the type name is read from the enum value itself through
                // GetType().FullName, so it is the enum's full type name rather than a fixed
                // literal.
                if (this.IgnoreDiffFlag == false) AddDiff("Handling", this.m_Handling.GetType().FullName, this.m_Handling);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int Number
        {
            get { return m_Number; }
            set
            {
                m_Number = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Number", this.m_Number.GetType().FullName, this.m_Number);
            }
        }

        [DataMember]
        public ProtocolType Protocol
        {
            get { return m_Protocol; }
            set
            {
                m_Protocol = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Protocol", "ProtocolType", this.m_Protocol);
            }
        }

        [DataMember]
        public string SourceIpAddress
        {
            get { return m_SourceIpAddress; }
            set
            {
                m_SourceIpAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SourceIpAddress", "System.String", this.m_SourceIpAddress);
            }
        }

        [DataMember]
        public int SourcePort
        {
            get { return m_SourcePort; }
            set
            {
                m_SourcePort = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SourcePort", this.m_SourcePort.GetType().FullName, this.m_SourcePort);
            }
        }
    }
}
