/*
 * Holds one virtual bridge's key, name, mapping mode and VlanId for data-contract serialization,
 * and is carried in arrays by VirtualTenantNetworkSetting. Name, MappingMode and VlanId call
 * AddDiff with the new value after storing it unless IgnoreDiffFlag is true; Identifier, and
 * ElementId, which forwards to it, never do.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualBridgeDefinition model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class VirtualBridgeDefinition : ModelBase
    {
        private Guid m_Identifier;
        private NetworkResourceMappingType m_MappingMode;
        private string m_Name;
        private int m_VlanId;

        /// <summary>
        /// Reads and writes Identifier, so setting the key through either name records nothing.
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
        public NetworkResourceMappingType MappingMode
        {
            get { return m_MappingMode; }
            set
            {
                m_MappingMode = value;
                // Unlike the other enum members in these files, the type name here is the enum's
                // namespace-qualified GetType().FullName rather than a short literal.
                if (this.IgnoreDiffFlag == false) AddDiff("MappingMode", this.m_MappingMode.GetType().FullName, this.m_MappingMode);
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
        public int VlanId
        {
            get { return m_VlanId; }
            set
            {
                m_VlanId = value;
                // VlanId accepts any int and records its type name as System.Int32; no range is
                // checked here.
                if (this.IgnoreDiffFlag == false) AddDiff("VlanId", this.m_VlanId.GetType().FullName, this.m_VlanId);
            }
        }
    }
}
