/*
 * Describes one VLAN on a device: its name, VlanType, primary and secondary int ids, a NetworkType
 * port-group kind and a ManagedStatus. Every setter except Identifier and ElementId stores the
 * value and, while IgnoreDiffFlag is false, hands AddDiff the member name, a type name and the
 * stored value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DeviceVlan model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DeviceVlan : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private VlanType m_Type;
        private int m_VlanId;
        private int m_SecondaryId;
        private NetworkType m_PortGroupType;
        private ManagedStatus m_ManagedStatus;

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
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public VlanType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "VlanType", this.m_Type);
            }
        }

        [DataMember]
        public int VlanId
        {
            get { return m_VlanId; }
            set
            {
                m_VlanId = value;
                // VlanId and SecondaryId take any int; no range is checked, and their type name
                // comes out as "System.Int32" from GetType().FullName.
                if (this.IgnoreDiffFlag == false) AddDiff("VlanId", this.m_VlanId.GetType().FullName, this.m_VlanId);
            }
        }

        [DataMember]
        public int SecondaryId
        {
            get { return m_SecondaryId; }
            set
            {
                m_SecondaryId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SecondaryId", this.m_SecondaryId.GetType().FullName, this.m_SecondaryId);
            }
        }

        /// <summary>
        /// The member is named PortGroupType but typed NetworkType; the literal passed to AddDiff
        /// is the enum name "NetworkType", while the first argument keeps the member name.
        /// </summary>
        [DataMember]
        public NetworkType PortGroupType
        {
            get { return m_PortGroupType; }
            set
            {
                m_PortGroupType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PortGroupType", "NetworkType", this.m_PortGroupType);
            }
        }

        /// <summary>
        /// ManagedStatus shares its name with its enum type, so both AddDiff string arguments read
        /// "ManagedStatus"; the first is the member and the second the type.
        /// </summary>
        [DataMember]
        public ManagedStatus ManagedStatus
        {
            get { return m_ManagedStatus; }
            set
            {
                m_ManagedStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedStatus", "ManagedStatus", this.m_ManagedStatus);
            }
        }
    }
}
