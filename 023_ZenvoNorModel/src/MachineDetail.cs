/*
 * Holds host name, address text and an IPAddress, a nested Machine, and owner and server group
 * Guids and names with a ServerGroupSubType. Each scalar setter writes its field and then, unless
 * IgnoreDiffFlag is true, hands AddDiff the property name, a type string and the new value;
 * Identifier, ElementId and Machine are never reported.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineDetail model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class MachineDetail : ModelBase
    {
        private Guid m_Identifier;
        private string m_Address;
        private string m_HostName;
        private System.Net.IPAddress m_IpAddress;
        private Machine m_Machine;
        private Guid m_OwnerGroupId;
        private string m_OwnerGroupName;
        private Guid m_ServerGroupId;
        private string m_ServerGroupName;
        private ServerGroupSubType m_ServerGroupSubType;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            // ElementId is the ModelBase override and forwards to Identifier, so both members
            // share m_Identifier.
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public string Address
        {
            get { return m_Address; }
            set
            {
                m_Address = value;
                // Address is a string separate from IpAddress; neither setter parses or updates
                // the other.
                if (this.IgnoreDiffFlag == false) AddDiff("Address", "System.String", this.m_Address);
            }
        }

        [DataMember]
        public string HostName
        {
            get { return m_HostName; }
            set
            {
                m_HostName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("HostName", "System.String", this.m_HostName);
            }
        }

        [DataMember]
        public System.Net.IPAddress IpAddress
        {
            get { return m_IpAddress; }
            set
            {
                m_IpAddress = value;
                // IPAddress is a class, so null is possible; the literal System.Net.IPAddress type
                // string avoids calling GetType() on it, which would throw for null.
                if (this.IgnoreDiffFlag == false) AddDiff("IpAddress", "System.Net.IPAddress", this.m_IpAddress);
            }
        }

        [DataMember]
        public Machine Machine
        {
            get { return m_Machine; }
            // The nested Machine is stored by reference with no AddDiff call, so replacing it or
            // changing its members is not recorded here.
            set { m_Machine = value; }
        }

        [DataMember]
        public Guid OwnerGroupId
        {
            get { return m_OwnerGroupId; }
            set
            {
                m_OwnerGroupId = value;
                // Guid setters take GetType().FullName, which is System.Guid; assigning Guid.Empty
                // is recorded like any other value.
                if (this.IgnoreDiffFlag == false) AddDiff("OwnerGroupId", this.m_OwnerGroupId.GetType().FullName, this.m_OwnerGroupId);
            }
        }

        [DataMember]
        public string OwnerGroupName
        {
            get { return m_OwnerGroupName; }
            set
            {
                m_OwnerGroupName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("OwnerGroupName", "System.String", this.m_OwnerGroupName);
            }
        }

        [DataMember]
        public Guid ServerGroupId
        {
            get { return m_ServerGroupId; }
            set
            {
                m_ServerGroupId = value;
                // Owner and server group ids and names are independent fields; setting an id does
                // not look up or change the matching name.
                if (this.IgnoreDiffFlag == false) AddDiff("ServerGroupId", this.m_ServerGroupId.GetType().FullName, this.m_ServerGroupId);
            }
        }

        [DataMember]
        public string ServerGroupName
        {
            get { return m_ServerGroupName; }
            set
            {
                m_ServerGroupName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ServerGroupName", "System.String", this.m_ServerGroupName);
            }
        }

        [DataMember]
        public ServerGroupSubType ServerGroupSubType
        {
            get { return m_ServerGroupSubType; }
            set
            {
                m_ServerGroupSubType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ServerGroupSubType", "ServerGroupSubType", this.m_ServerGroupSubType);
            }
        }
    }
}
