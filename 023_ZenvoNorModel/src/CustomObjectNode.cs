/*
 * Holds a node's identifier, name and parent for data contract serialization. The Name and
 * ParentId setters pass each new value to AddDiff unless IgnoreDiffFlag is set. ElementId and
 * Identifier share one field that is never recorded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// CustomObjectNode model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class CustomObjectNode : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private Guid m_ParentId;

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
        public Guid ParentId
        {
            get { return m_ParentId; }
            set
            {
                m_ParentId = value;
                // The type name comes from the value at run time; for a Guid it is always
                // System.Guid, the same text CustomObject passes as a literal.
                if (this.IgnoreDiffFlag == false) AddDiff("ParentId", this.m_ParentId.GetType().FullName, this.m_ParentId);
            }
        }
    }
}
