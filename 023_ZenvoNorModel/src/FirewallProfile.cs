/*
 * Describes a firewall profile with a name, a description, a number, a flag and an array of packet
 * filtering profiles, built on ModelBase like the other models. Scalar setters store the value and
 * then pass it to AddDiff when IgnoreDiffFlag is false. Identifier, ElementId and
 * PacketFilteringProfiles store without recording anything.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// FirewallProfile model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class FirewallProfile : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private string m_Description;
        private int m_Number;
        private bool m_DirectFlag;
        /// <summary>
        /// Holds the array reference handed in by the caller and is null until set.
        /// </summary>
        private PacketFilteringProfile[] m_PacketFilteringProfiles;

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
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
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
        public bool DirectFlag
        {
            get { return m_DirectFlag; }
            set
            {
                m_DirectFlag = value;
                // The runtime type gives "System.Boolean" as the recorded type name.
                if (this.IgnoreDiffFlag == false) AddDiff("DirectFlag", this.m_DirectFlag.GetType().FullName, this.m_DirectFlag);
            }
        }

        [DataMember]
        public PacketFilteringProfile[] PacketFilteringProfiles
        {
            get { return m_PacketFilteringProfiles; }
            // Replacing the array records no diff. Replacing an element inside the array passes
            // through no setter of this class at all, so neither change reaches AddDiff.
            set { m_PacketFilteringProfiles = value; }
        }
    }
}
