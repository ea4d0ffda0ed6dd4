/*
 * Holds a physical group's name, description, type, Uuid, managed status, node type and node
 * capability under a Guid identity. Each of those setters writes its field and then, when
 * IgnoreDiffFlag is false, reports the property name, a type name and the new value to AddDiff.
 * ElementId forwards to Identifier, and neither of them records a diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PhysicalGroup model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PhysicalGroup : ModelBase
    {
        /// <summary>
        /// This is the single backing field for both ElementId and Identifier.
        /// </summary>
        private Guid m_Identifier;
        private string m_Name;
        private string m_Description;
        private PhysicalGroupType m_Type;
        private Guid m_Uuid;
        private ManagedStatus m_ManagedStatus;
        private NodeType m_NodeType;
        private NodeCapability m_NodeCapability;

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
                // There is no equality check before AddDiff, so reassigning the same name still
                // adds a diff entry.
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
        public PhysicalGroupType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // The type name is recorded as PhysicalGroupType, so the property name and the
                // type name differ in the diff.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "PhysicalGroupType", this.m_Type);
            }
        }

        [DataMember]
        public Guid Uuid
        {
            get { return m_Uuid; }
            set
            {
                m_Uuid = value;
                // The type name comes from the Guid value, giving System.Guid.
                if (this.IgnoreDiffFlag == false) AddDiff("Uuid", this.m_Uuid.GetType().FullName, this.m_Uuid);
            }
        }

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

        [DataMember]
        public NodeType NodeType
        {
            get { return m_NodeType; }
            set
            {
                m_NodeType = value;
                // Here the enum's literal type name equals the property name, NodeType, so the
                // first two AddDiff arguments read the same.
                if (this.IgnoreDiffFlag == false) AddDiff("NodeType", "NodeType", this.m_NodeType);
            }
        }

        [DataMember]
        public NodeCapability NodeCapability
        {
            get { return m_NodeCapability; }
            set
            {
                m_NodeCapability = value;
                // NodeCapability is set and recorded separately from NodeType; neither setter
                // reads or changes the other.
                if (this.IgnoreDiffFlag == false) AddDiff("NodeCapability", "NodeCapability", this.m_NodeCapability);
            }
        }
    }
}
